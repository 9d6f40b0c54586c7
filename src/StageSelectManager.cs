/*
 * Drives the stage-select map. It puts the horizontal scroll at the saved stage, then reads
 * one-shot cache flags left by the previous scene (stage cleared, stage skipped, arrived from
 * LoadingStage) to choose which clear or appear animation to play and where to auto-scroll once
 * the fade-in ends. Input is blocked by disabling the EventSystem during fades and scripted
 * scrolls, and is turned back on from fade or scroll callbacks. Scroll targets are normalized: a
 * stage index divided by StageCount - 1, plus the pixel limits of scrollOverLeft divided by the
 * content width. A looping coroutine plays a random voice every 8.5 seconds, and Escape opens a
 * quit dialog.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StageSelectManager : SingletonMonoBehaviour<StageSelectManager>
{
	public SceneChanger sceneChanger;
	public EventSystem eventSystem;
	public FadeEventReceiver fadeEventReceiver;
	public InfiniteScroll infiniteScroll;
	public ScrollRect scrollRect;
	public TransformShaker shaker;
	public GameObject canvasOverrap;
	public Transform[] grounds;
	public Animator maskAnimator;
	public Animator transitionAnimator;
	public Button micButton;
	public ScrollOverLeft scrollOverLeft;
	bool isScrolling;
	Coroutine coroutine;
	/// <summary>
	/// Order matters: TrendyVoice only picks from the first N entries, so later entries unlock with
	/// more clears.
	/// </summary>
	static readonly string[] voices = {"se_takashi_stage1", "se_takashi_stage2", "se_saitou_stage", "se_saitou_father" };
	/// <summary>
	/// Seconds since the quit dialog was last opened. It starts at 0, so Escape does nothing for
	/// the first second of the scene and for one second after each dialog.
	/// </summary>
	float viewDialogInterval;
	
	protected void Awake()
	{
		// Nothing below runs when CheckInstance returns true.
		if (CheckInstance()) return;

		// The flag is removed as soon as it is read, so only this one arrival skips the normal
		// fade-in path; input stays disabled here.
		if(LocalCacheManager.Exists (Const.TransitionFromLoadingStageTag))
		{
			LocalCacheManager.Remove(Const.TransitionFromLoadingStageTag);
			maskAnimator.SetTrigger("TransitionFromLoadingStage");
			transitionAnimator.SetTrigger("End");
			eventSystem.enabled = false;
		} else {
			eventSystem.enabled = false;
			// On a normal entry, input comes back only when the fade-in callback fires.
			fadeEventReceiver.FadeInCallback = () =>
			{
				eventSystem.enabled = true;
			};
		}
	}

	protected void Start()
	{
		SingletonMonoBehaviour<AdManager>.Instance.showBanner();

		StartCoroutine (LateStart());
		StartCoroutine(voiceLoop());
		
		// Before the last stage is Cleared the right overscroll is zeroed, so OnScrollToEnd and
		// TransitionToLoadingStage add nothing past the last stage.
		var lastStage = GameDataManager.LastStage().StageState;
		if (lastStage >= StageState.Cleared)
			micButton.gameObject.SetActive(true);
		else
			scrollOverLeft.limitRight = 0;
		
		micButton.onClick.AddListener(TransitionToLoadingStage);
	}
	
	IEnumerator LateStart()
	{
		// Example with 20 stages and saved index 5: the position is 5/19 ≈ 0.263 and the next
		// position is 6/19 ≈ 0.316.
		var index = LocalCacheManager.Load (Const.SelectStageTag, GameDataManager.FirstViewStageData ()).Index;
		var horizontalNormalizedPosition = (float)index / (GameDataManager.GameData.StageCount - 1);
		var nextHorizontalNormalizedPosition = (float)(index+1) / (GameDataManager.GameData.StageCount - 1);

		scrollRect.horizontalNormalizedPosition = horizontalNormalizedPosition;

		yield return null;
		SingletonMonoBehaviour<FadeManager>.Instance.FadeIn(0);

		// Each flag is removed on read, so its animation plays only once.
		if(LocalCacheManager.Exists (Const.StageClearIndexTag))
		{
			var clearStageIndex = LocalCacheManager.Load<int>(Const.StageClearIndexTag);
			LocalCacheManager.Remove(Const.StageClearIndexTag);
			
			// Clamped to the last index. Clearing stage 19 of 20 gives min(20, 19) = 19, which
			// equals clearStageIndex and falls into the else branch, so only the clear animation
			// replays.
			var nextNodeIndex = Mathf.Min(clearStageIndex + 1, GameDataManager.GameData.StageCount - 1);
			var clearNode = infiniteScroll.GetItem(clearStageIndex).GetComponent<StageNode>();
			clearNode.clearEffect.SetActive(false);
			// The overlay stays up until ScrollNextNode or ClearOverride turns it off.
			canvasOverrap.SetActive(true);
			eventSystem.enabled = false;
			
			if(clearStageIndex < nextNodeIndex && !LocalCacheManager.Exists(Const.StageClearOverrideFlagTag))
			{
				clearNode.wig.enabled = true;
				fadeEventReceiver.FadeInCallback = ()=>{
					eventSystem.enabled = true;
					clearNode.PlayAnimationClear();
					
					var stageNode = infiniteScroll.GetItem(nextNodeIndex).GetComponent<StageNode>();
					// The scroll target comes from the saved select index + 1, not from
					// nextNodeIndex.
					StartCoroutine(ScrollNextNode(stageNode, 2.5f, 0.5f, nextHorizontalNormalizedPosition));
				};
			} else {
				LocalCacheManager.Remove(Const.StageClearOverrideFlagTag);
				fadeEventReceiver.FadeInCallback = ()=>{
					eventSystem.enabled = true;
					StartCoroutine(ClearOverride(clearNode));
				};
			}
		} else if(LocalCacheManager.Exists(Const.StageSkipIndexTag)) {
			canvasOverrap.SetActive(true);
			// A skip opens the node after the skipped one. It scrolls with no delay and, unlike
			// the clear path, the index is not clamped.
			var nextNodeIndex = LocalCacheManager.Load<int>(Const.StageSkipIndexTag) + 1;
			LocalCacheManager.Remove(Const.StageSkipIndexTag);
			eventSystem.enabled = false;
			fadeEventReceiver.FadeInCallback = ()=>{
				eventSystem.enabled = true;
				
				var stageNode = infiniteScroll.GetItem(nextNodeIndex).GetComponent<StageNode>();
				StartCoroutine(ScrollNextNode(stageNode, 0, 0.5f, nextHorizontalNormalizedPosition));
			};
		}
	}
	
	protected void Update()
	{
		// A tap cancels only the scrolls stored in coroutine (OnScrollToBegin/End). Their callback
		// then never runs, so input is re-enabled here. ScrollNextNode is never stored, so it
		// cannot be cancelled.
		if(isScrolling && Input.GetMouseButtonDown(0) && coroutine != null)
		{
			StopCoroutine(coroutine);
			isScrolling = false;
			eventSystem.enabled = true;
		}
		// The name equals "Option" only while the additive Option scene is loaded, so Escape is
		// ignored over the settings screen.
		var sceneName = SceneManager.GetSceneByName("Option").name;
		if (sceneName == "Option") return;
		
		if(Input.GetKey(KeyCode.Escape) && viewDialogInterval > 1d){
			DialogManager.Instance.SetLabel("OK","キャンセル","Close");
			DialogManager.Instance.ShowSelectDialog(
				"ハゲにしがみつくハゲ",
				"終了しますか？",
				(bool result) =>{
					if(result == true){
						Application.Quit();
					}
				}
			);
			viewDialogInterval = 0f;
			return;
		}
		viewDialogInterval += Time.deltaTime;
	}
	
	IEnumerator ScrollNextNode(StageNode stageNode, float delay, float duration, float to)
	{
		yield return new WaitForSeconds(delay);
		
		var from = scrollRect.horizontalNormalizedPosition;
		var t = 0f;
		while (t < 1)
		{
			// t moves by frame time over duration, so duration 0.5 gives about half a second. The
			// last step can pass 1, which Lerp clamps.
			t += Time.smoothDeltaTime / duration;
			scrollRect.horizontalNormalizedPosition = Mathf.Lerp(from, to, t);
			yield return null;
		}

		stageNode.PlayAnimationAppear();
		shaker.Shake();
		
		yield return new WaitForSeconds(1);
		// The overlay is released one second after the appear animation and the shake start.
		canvasOverrap.SetActive(false);
	}

	public void OnScrollToBegin()
	{
		if (isScrolling) return;
		
		eventSystem.enabled = false;
		var rect = scrollRect.content.sizeDelta;
		// limitLeft is converted from pixels to a normalized offset before the start. With
		// limitLeft 200 and width 4000, to = -0.05.
		var to = -scrollOverLeft.limitLeft / rect.x;
		coroutine = StartCoroutine(ScrollTo(2, to, ()=>{
			eventSystem.enabled = true;
		}));
	}

	public void OnScrollToEnd()
	{
		if (isScrolling) return;
		
		eventSystem.enabled = false;
		var firstView = GameDataManager.FirstViewStageData().Index;
		// The end target is the first-view stage. The right overscroll is added only once the last
		// stage is cleared.
		var to = (float)firstView / (GameDataManager.GameData.StageCount - 1);
		if(GameDataManager.LastStage().IsCleared)
		{
			var rect = scrollRect.content.sizeDelta;
			to += scrollOverLeft.limitRight / rect.x;
		}
		coroutine = StartCoroutine(ScrollTo(2, to, ()=>{
			eventSystem.enabled = true;
		}));
	}

	/// <summary>
	/// A plain linear scroll. It has no isScrolling flag and no callback, so Update cannot cancel
	/// it.
	/// </summary>
	IEnumerator ScrollTo(float duration, float to)
	{
		var from = scrollRect.horizontalNormalizedPosition;
		var t = 0f;
		while (t < 1)
		{
			t += Time.smoothDeltaTime / duration;
			scrollRect.horizontalNormalizedPosition = Mathf.Lerp(from, to, t);
			yield return null;
		}
	}

	IEnumerator ScrollTo(float maxDuration, float to, Action callback)
	{
		isScrolling = true;
		var from = scrollRect.horizontalNormalizedPosition;
		
		// Already at the target: it waits one frame, then still resets isScrolling and runs the
		// callback.
		if (Mathf.Approximately(from, to))
		{
			yield return null;
		}
		else
		{
			var t = 0f;
			// Duration scales with distance. A full-width move takes maxDuration; a 0.25 move with
			// max 2 takes Lerp(0.5, 2, 0.25) = 0.875 s.
			var duration = Mathf.Lerp(0.5f, maxDuration, Mathf.Abs(from - to));
			while (t < 1)
			{
				t += Time.smoothDeltaTime / duration;
				var sigmoid = 1 / (1 + Mathf.Exp(-Mathf.Lerp(-10, 10, t)));
				scrollRect.horizontalNormalizedPosition = Mathf.Lerp(from, to, sigmoid);
				yield return null;
			}
			scrollRect.horizontalNormalizedPosition = to;
		}
		
		isScrolling = false;
		callback();
	}
	
	IEnumerator ClearOverride(StageNode clearNode)
	{
		clearNode.PlayAnimationClear ();
		yield return new WaitForSeconds (2);
		canvasOverrap.SetActive(false);
	}

	public void OpenSettings()
	{
		SceneManager.LoadScene("Option", LoadSceneMode.Additive);
	}
	
	public void OpenAppliStoreDialog() {
		SceneManager.LoadScene ("AppliStoreDialog", LoadSceneMode.Additive);
	}
	
	void TransitionToLoadingStage()
	{
		LocalCacheManager.Save (Const.StageEndIndexTag, GameDataManager.GameData.StageCount - 1);
		eventSystem.enabled = false;
		var rect = scrollRect.content.sizeDelta;
		// Targets past the right end by the overscroll width while the fade-out runs.
		var to = 1 + scrollOverLeft.limitRight / rect.x;
		StartCoroutine(ScrollTo(0.3f, to));

		// The scene changes only from the fade-out callback, after the fade completes.
		fadeEventReceiver.Animator.SetTrigger("FadeOut");
		fadeEventReceiver.FadeOutCallback = () =>
		{
			sceneChanger.ImmidiateChangeScene("LoadingStage");
		};
	}

	IEnumerator voiceLoop()
	{
		while(true)
		{
			yield return new WaitForSeconds(8.5f);
			TrendyVoice();
		}
	}
	
	void TrendyVoice()
	{
		var voiceCount = 1;
		var clearCount = GameDataManager.TotalClearCount;
		// Up to 3 clears allow 1 voice, 4–8 allow 2, 9–18 allow 3, and 19 or more allow all 4.
		if(clearCount > 18) voiceCount = voices.Length;
		else if(clearCount > 8) voiceCount = 3;
		else if(clearCount > 3) voiceCount = 2;
		// The integer Range excludes the upper bound, so the index stays below voiceCount.
		var lotteryIndex = UnityEngine.Random.Range (0, voiceCount);
		SoundManager.Instance.PlaySE("Sounds/SE/voice/"+voices[lotteryIndex]);
	}

    public override void OnDestroy()
    {
        base.OnDestroy();
        // The banner is closed only if an AdManager instance still exists.
        if (SingletonMonoBehaviour<AdManager>.ExistsInstance) {
            SingletonMonoBehaviour<AdManager>.Instance.closeBanner();
        }
    }
}
