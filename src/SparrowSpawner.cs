/*
 * Any trigger entry spawns a sparrow through RadishManager, then destroys the spawner so it fires
 * once.
 */
using UnityEngine;


public class SparrowSpawner : MonoBehaviour
{
    public float positionY;
    public float speed = -5f;
    void OnTriggerEnter( Collider collider )
    {
        SingletonMonoBehaviour<RadishManager>.Instance.InstantiateSparrow( speed, positionY );
        Destroy( gameObject );
    }
}
