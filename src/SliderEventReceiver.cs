/*
 * Plays the set sound effect from the Sounds/SE folder each time the attached Slider's value
 * changes; the new value itself is ignored.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Slider))]
public class SliderEventReceiver : MonoBehaviour
{
	public string onClickPlaySEFilename;
	
	void Awake()
	{
		GetComponent<Slider> ().onValueChanged.AddListener (delegate (float value) {
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(string.Format("Sounds/SE/{0}", onClickPlaySEFilename));
		});
	}
}
