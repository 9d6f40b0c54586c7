/*
 * Handles the end events of the lose-result animation. The first hides the object, removes the
 * main camera's AudioListener, sets its orthographic size to 5.675 and loads Stage additively. The
 * second calls GameManager.EndTitleAnimation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TransitionManager : MonoBehaviour {

	///「敗」を回収するためのオブジェクト
	public GameObject obj;
	/// Mainカメラ
	public Camera mainCamera;

	// 失敗リザルトが終了時に呼ばれる
	public void endEventTransitionStart() {
		// 非表示にする (「敗」オブジェクト)
		if (obj) {
			obj.SetActive(false);
		}
		// Mainカメラの設定を戻す
		if (mainCamera) {
			Destroy (mainCamera.gameObject.GetComponent<AudioListener> ());
			mainCamera.orthographicSize = 5.675f;
		}

		//ゲームシーンに移行
		SceneManager.LoadScene("Stage",LoadSceneMode.Additive);
	}
	// アニメーション終了時に呼ばれる
	public void endEventTransitionEnd() {
		// 画面遷移
		SingletonMonoBehaviour<GameManager>.Instance.EndTitleAnimation ();
	}
}
