/*
 * Wraps a List or a Dictionary so that Unity's serializer can handle it. The dictionary form is
 * split into parallel key and value lists before serializing, and the dictionary is rebuilt from
 * those lists afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Serialization<T>  
{
	[SerializeField]
	List<T> target;

	public Serialization( List<T> target)
	{
		this.target = target;
	}

	public List<T> ToList() { return target; }
}

[System.Serializable]
public class Serialization<TKey, TValue> : ISerializationCallbackReceiver
{
	[SerializeField]
	List<TKey> keys;

	[SerializeField]
	List<TValue> values;

	Dictionary<TKey, TValue> target;

	public Serialization(Dictionary<TKey, TValue> target)
	{
		this.target = target;
	}

	public Dictionary<TKey,TValue> ToDictionary() { return target; }

	public void OnBeforeSerialize()
	{
		keys = new List<TKey>(target.Keys);
		values = new List<TValue>(target.Values);
	}

	public void OnAfterDeserialize()
	{
		// Extra entries in the longer list are dropped, and a duplicate key makes Add throw.
		int count = System.Math.Min( keys.Count, values.Count);
		target = new Dictionary<TKey, TValue>(count);
		
		for( var i = 0; i < count; i++ ) 
		{
			target.Add(keys[i], values[i]);
		}
	}
}
