/*
 * Plays a sound effect on every click of the attached Button, using the set filename under the
 * Sounds/SE folder.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Button))]
public class ButtonEventReceiver : MonoBehaviour
{
	public string onClickPlaySEFilename;

	void Awake()
	{
		GetComponent<Button> ().onClick.AddListener (delegate {
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(string.Format("Sounds/SE/{0}", onClickPlaySEFilename));
		});
	}
}
