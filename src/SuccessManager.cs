/*
 * Runs the stage-clear result screen. Awake widens the canvas to the screen's aspect, writes the
 * stage label and clear time, and sets the fade-out to return to StageSelect. Start fills two
 * native ad slots if ads have loaded, shows the first-clear hair effect once, and plays voices.
 * Sharing hides the ads and buttons for one frame, captures the screen into persistentDataPath,
 * waits until the file exists, then opens ShareDialog additively. Leaving goes through the review
 * dialog, a transition animation, or the canvas Close trigger.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;

public class SuccessManager : SingletonMonoBehaviour<SuccessManager>
{
	public SceneChanger sceneChanger;
	public FadeEventReceiver fadeEventReceiver;
	[FormerlySerializedAs("radishHeight")]
	public Text timeRecordText;
	public GameObject updateTimeRecord;
	public GameObject nativeAdObject;
	public GameObject ButtonNext;
	public GameObject ButtonShare;
	public Image nativeAdImageL;
	public Image nativeAdImageR;
	public Text nativeAdTextL;
	public Text nativeAdTextR;
	public Animator canvasAnimator;
	public Animator transitionAnimator;
	public GameObject hairEffect;
	
	public string shareImageFileName = "radish.png";
	
	protected void Awake()
	{
		var rect = GetComponent<RectTransform>();
		var size = rect.sizeDelta;
		// The height is fixed at 1136 and the width follows the screen aspect: 1080x1920 gives
		// about 639, and 1125x2436 gives about 524.6.
		size.x = 1136f * ((float)Screen.width / Screen.height);
		rect.sizeDelta = size;
		
		updateTimeRecord.SetActive(GameManager.Instance.UpdateTimeRecord);
		// A record of 75.5 seconds prints as 01'15"500 after the stage label.
		timeRecordText.text = string.Format("{0} {1}", GameManager.Instance.StageData.StageNumberingH, GameManager.Instance.TimeRecord.ToTimeString());
		fadeEventReceiver.FadeOutCallback = () =>
		{
			sceneChanger.ImmidiateChangeScene("StageSelect");
		};
	}

	protected void Start()
	{
		// ネイティブ広告のセット・表示
		if(AdManager.Instance.LoadedNativeSuccessAd)
		{
			nativeAdObject.SetActive (true);
			updatePRWindow ();
		} else {
			nativeAdObject.SetActive(false);
		}

		RadishManager.Instance.wigSpriteRender.enabled = false;

		// The first-clear flag is consumed, so the effect shows once.
		if (LocalCacheManager.Exists (Const.StageClearFirst)) {
			hairEffect.SetActive (true);
			LocalCacheManager.Remove (Const.StageClearFirst);
		}

		StartCoroutine(successVoice());
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		// If ads were shown, updatePRWindow has cleared the loaded flag, so loading is restarted
		// for the next result screen.
		if (nativeAdObject.activeSelf && ! AdManager.Instance.LoadedNativeSuccessAd) {
			AdManager.Instance.restartNativeSuccessAd ();
		}
	}

	public void OnShare ()
	{
		AnalyticsManager.Share (GameManager.Instance.StageData);

		CaptureScreenshot ();
	}
	
	public void CaptureScreenshot()
	{
		StartCoroutine (_CaptureScreenshot());
	}
	
	IEnumerator _CaptureScreenshot()
	{
		// This local name is the one deleted, saved and captured.
		var shareImageFileName = "hage.png";
		var imagePath = string.Format("{0}/{1}", Application.persistentDataPath, shareImageFileName);
		
		// The old file is deleted first so the WaitUntil below waits for the new capture, not a
		// stale file.
		if(File.Exists(imagePath))
		{
			File.Delete(imagePath);
		}
		
		yield return null;
		
		LocalCacheManager.Save(Const.ScreenshotPathTag, imagePath);
		StartCoroutine(Screenshot(()=>{
			// On mobile, Unity writes a relative screenshot name under persistentDataPath, which
			// matches imagePath.
			Application.CaptureScreenshot(shareImageFileName);
		}));

		// Checked every frame, because the file is written after the capture call returns.
		yield return new WaitUntil (() => {
			return	File.Exists(imagePath);
		});
		
		SceneManager.LoadScene ("ShareDialog", LoadSceneMode.Additive);
	}

	IEnumerator Screenshot(Action act)
	{
		// ネイティブ広告非表示
		var adActive = nativeAdObject.activeSelf;
		nativeAdObject.SetActive (false);
		// 次へボタン移動
		var next_y = ButtonNext.transform.position.y;
		// The Next button is moved off-screen rather than hidden; its y is restored after the
		// capture.
		ButtonNext.transform.SetPositionY (-100);
		//　シェアボタン非表示
		ButtonShare.SetActive (false);
		// 全レイヤー描画処理終了を待つ
		yield return new WaitForEndOfFrame ();
		// 実行
		act();
		// The UI stays hidden for one more frame after the capture before it is restored.
		yield return null;
		// ネイティブ広告表示
		nativeAdObject.SetActive (adActive);
		//　次へボタン位置を戻す
		ButtonNext.transform.SetPositionY (next_y);
		// シェアボタン表示
		ButtonShare.SetActive (true);
	}

	public void ShowNativeAd() {
	}

	public void ChangeSceneStageSelectOrReview()
	{
		// The review dialog appears from stage number 10 on, unless it has been disabled.
		if(DataManager.Exists(Const.ReviewDisableTag) || SingletonMonoBehaviour<GameManager>.Instance.StageData.StageNumbering < 10)
		{
			ChangeSceneStageSelect();
		} else {
			SceneManager.LoadScene("ReviewDialog", LoadSceneMode.Additive);
		}
	}
	
	public void ChangeSceneStageSelect()
	{
		EventSystem.current.enabled = false;
		// After a skip, the Close trigger always fires. Otherwise the last stage, or every
		// ManzaiShowRequirementsClearCount-th clear (for example clear 10 with a count of 5),
		// starts the transition animation instead.
		if (!LocalCacheManager.Exists (Const.StageSkipIndexTag)) {
			if (SingletonMonoBehaviour<GameManager>.Instance.StageData.IsLastStage 
				|| GameDataManager.TotalClearCount % Const.ManzaiShowRequirementsClearCount == 0) {
				transitionAnimator.SetTrigger ("start");
				return;
			}
		}
		canvasAnimator.SetTrigger("Close");
	}

	public void ChangeSceneLoadingStage()
	{
		sceneChanger.ImmidiateChangeScene("LoadingStage");
	}

	/***
	 * @brief ネイティブ広告(リザルト)画像を設定する
	 *
	 ***/
	void updatePRWindow () {
		// タイトルの設定
		nativeAdTextL.text = "[PR]" + AdManager.NativeSuccessAdObject[0].AdTitle;
		// Each sprite covers the whole ad texture with a bottom-left pivot.
		nativeAdImageL.sprite =  Sprite.Create( AdManager.NativeSuccessAdObject[0].AdImage, new Rect(0.0f, 0.0f, AdManager.NativeSuccessAdObject[0].AdImage.width, AdManager.NativeSuccessAdObject[0].AdImage.height), Vector2.zero);
		AdManager.NativeSuccessAdObject[0].setClickListener (nativeAdImageL.gameObject);

		nativeAdTextR.text = "[PR]" + AdManager.NativeSuccessAdObject[1].AdTitle;
		nativeAdImageR.sprite = Sprite.Create( AdManager.NativeSuccessAdObject[1].AdImage, new Rect(0.0f, 0.0f, AdManager.NativeSuccessAdObject[1].AdImage.width, AdManager.NativeSuccessAdObject[1].AdImage.height), Vector2.zero);
		AdManager.NativeSuccessAdObject[1].setClickListener (nativeAdImageR.gameObject);

		// 処理が終了したのでロードを終了する
		SingletonMonoBehaviour<AdManager>.Instance.LoadedNativeSuccessAd = false;
	}

	IEnumerator successVoice()
	{
		yield return new WaitForSeconds(0.7f);
		SoundManager.Instance.PlaySE("Sounds/SE/voice/se_saitou_ore");
		yield return new WaitForSeconds(3.6f);
		// The record voice plays 4.3 s in, and only when a new time record is shown.
		if (updateTimeRecord.activeSelf) {
			SoundManager.Instance.PlaySE ("Sounds/SE/voice/se_takashi_record");
		}
	}
}
