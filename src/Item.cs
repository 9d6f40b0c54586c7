/*
 * Base for pickups that start a status ailment of type T. When a collider whose name contains
 * StageSaitou enters, the pickup disables its own trigger so it fires once, finds the scene object
 * named exactly like T, gives it effectHeight and lets the subclass set it up and start it in
 * Invocation.
 */
using UnityEngine;


public abstract class Item<T> : MonoBehaviour where T : StatusAilment
{
    public string materialName = "trap_dark";
    public Texture2D texture;
    [Range( 0, 3 )]
    public int level = 0;
    ItemLevel itemlevel;
    public Animator itemAnimator;

    [Header( "効果持続距離" )]
    public float effectHeight = 10f;

    void Start()
    {
        transform.AddPositionZ( -7f );

        // Levels above zero get a level badge from RadishManager's prefab; the prefab's position
        // is reused as the badge's local offset under this item.
        if( level > 0 ){
            itemlevel = Instantiate( SingletonMonoBehaviour<RadishManager>.Instance.itemLevelPrefab );
            itemlevel.Initialize( level );
            Vector3 pos = itemlevel.transform.position;
            itemlevel.transform.parent = transform;
            itemlevel.transform.localPosition = pos;
        }
    }

    void OnTriggerEnter( Collider collider )
    {
        if( !collider.name.Contains( "StageSaitou" ) ) return;
        GetComponent<Collider>().enabled = false;
        if( itemlevel ) itemlevel.gameObject.SetActive( false );
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "Sounds/SE/se_ojyamaGet" );
        GameObject.Find( typeof( T ).Name ).transform.FindComponent<T>( t => {
            t.effectHeight = effectHeight;
            Invocation( t );
        });

        itemAnimator.SetTrigger( "appear" );
    }

    protected abstract void Invocation( T target );
}
