/*
 * An asset of named sheets. Each sheet is an ordered list of lines giving a speaker, an animation
 * name, text, an interval and a sound effect name.
 */
using System.Collections.Generic;
using UnityEngine;

public class TalkData : ScriptableObject
{
	[System.Serializable]
	public class Param
	{
		public string speakCharacter;
		public string animationName;
		public string serif;
		public float interval;
		public string seName;
	}
	
	/// <summary>
	/// シートデータ
	/// </summary>
	[System.Serializable]
	public class Sheet
	{
		public string name = string.Empty;
		public List<Param> list = new List<Param> ();
	}
	
	
	/// <summary>
	/// シートリスト
	/// </summary>
	public List<Sheet> sheets = new List<Sheet> ();
}
