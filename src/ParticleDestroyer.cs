/*
 * Waits for the largest startLifetime among the particle systems that FindComponent and
 * FindAllChildComponent visit, then destroys its GameObject.
 */
using UnityEngine;
using System.Collections;

public class ParticleDestroyer : MonoBehaviour
{
	IEnumerator Start()
	{
		var interval = 0f;

		transform.FindComponent<ParticleSystem> (ps => {
			interval = Mathf.Max(ps.startLifetime, interval);
		});

		transform.FindAllChildComponent<ParticleSystem> (ps => {
			interval = Mathf.Max(ps.startLifetime, interval);
		});

		yield return new WaitForSeconds(interval);
		Destroy(gameObject);
	}
}
