/*
 * Copies the sortingOrder field to the particle renderer on Awake and on every inspector change.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleSystemSortingOrder : MonoBehaviour
{
	public int sortingOrder;
	
	void Awake()
	{
		GetComponent<ParticleSystemRenderer>().sortingOrder = sortingOrder;
	}

	void OnValidate()
	{
		GetComponent<ParticleSystemRenderer>().sortingOrder = sortingOrder;
	}
}
