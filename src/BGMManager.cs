/*
 * Plays one fixed background track through SoundManager, from the Sounds/BGM path.
 */
using UnityEngine;

public class BGMManager : SingletonMonoBehaviour<BGMManager> {

	// Use this for initialization
	void Awake () {
	
	}
	
	public void playBGM() {
		string bgmName = "bgm_trendy";
		SoundManager.Instance.PlayBGM ("Sounds/BGM/"+bgmName);
	}
}
