/*
 * Plays the title opening. The climb object starts hidden; the first frame it becomes active,
 * Update starts three climb triggers 0.8 s apart, and saitouActive keeps that from happening
 * again. EndTitleAnimation fires the canvas start trigger.
 */
using System.Collections;
using UnityEngine;

public class TitleManager : MonoBehaviour {

	public Animator openingAnimator;
	public Animator canvasAnimator;
	public Animator saitouAnimator;
	public GameObject activeObject;
	bool saitouActive;
	
	// Use this for initialization
	void Start () {
		openingAnimator.enabled = true;
		
		activeObject.SetActive (false);
	}
	
	void Update(){
		if (! saitouActive && activeObject.activeSelf) {
			saitouActive = true;
			StartCoroutine (_climb ());
		}
	}
	
	IEnumerator _climb()
	{
		yield return null;
		saitouAnimator.SetTrigger ("climb");
		yield return new WaitForSeconds (0.8f);
		saitouAnimator.SetTrigger ("climb");
		yield return new WaitForSeconds (0.8f);
		saitouAnimator.SetTrigger ("climb");
	}
	
	public void EndTitleAnimation()
	{
		canvasAnimator.SetTrigger ("start");
	}
}
