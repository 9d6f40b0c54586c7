/*
 * An asset of rows, each pairing a manzaiDataId with a ratio and min and max requirement values.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManzaiLotteryData : ScriptableObject
{
	[System.Serializable]
	public class Param
	{
		public int manzaiDataId;
		public float ratio;
		public int minRequirements;
		public int maxRequirements;
	}
	
	public List<Param> param = new List<Param> ();
}
