/*
 * Starts the scene's fade-in; the fade animator's end event reaches FadeEventReceiver.EndFadeIn.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class FadeManager : SingletonMonoBehaviour<FadeManager>
{
	/// <summary>
	/// delay秒後にフェードインを始める
	/// </summary>
	public void FadeIn(float delay)
	{
		this.CallWaitForSeconds(delay, () => GetComponent<Animator>().SetTrigger("FadeIn"));
	}
}
