/*
 * An asset holding a list of skit entries, each with an id and a name.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManzaiData : ScriptableObject
{
	[System.Serializable]
	public class Param
	{
		public int id;
		public string name;
	}
	
	public List<Param> param = new List<Param> ();
}
