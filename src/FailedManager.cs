/*
 * Runs the stage-failed screen. Awake shows a rectangle ad, and shows the skip button only when a
 * movie ad is ready and the current stage allows skipping. Retry and stage-select buttons hand a
 * scene change to the fade receiver instead of changing scene at once. The skip button plays a
 * reward movie ad and routes its statuses to MovieRewardCallback. A stage skip is granted only
 * when FinishedPlaying arrives before AdClose, and it then goes either to the loading stage
 * animation or straight to stage select.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class FailedManager : MonoBehaviour
{
    public SceneChanger sceneChanger;
    public FadeEventReceiver fadeEventReceiver;
    public Camera canvasCamera;
    public RectTransform rectangleTransform;
    public Button skipButton;
    public Animator loadingStageTransitionAnimator;

    /// <summary>
    /// Cleared by OnSkip, set by the FinishedPlaying status and read at AdClose, so closing an ad
    /// that never played to the end grants no skip.
    /// </summary>
    private bool finishedPlayingFlag;

    #region MonoBehaviour methods

    void Awake()
    {
        // 四角広告の表示
        SingletonMonoBehaviour<AdManager>.Instance.showRectangle();

        // 広告の状態に合わせて、スキップボタンの表示を切り替え
        skipButton.gameObject.SetActive(SingletonMonoBehaviour<AdManager>.Instance.isReadyMovieAd() && SingletonMonoBehaviour<GameManager>.Instance.StageData.IsSkippable);
    }

    void Start()
    {
        StartCoroutine(FailedVoice());
    }

    #endregion

    #region Button methods

    public void OpenDeveloperStore()
    {
        AnalyticsManager.DeveloperStore(SingletonMonoBehaviour<GameManager>.Instance.StageData);

        // 公式サイトへ遷移
        Application.OpenURL(Const.DeveloperURL);
    }

    public void OnStageSelect()
    {
        // This only stores the scene change; it runs when the fade receiver invokes
        // FadeOutCallback. The rectangle ad is closed right away, before the fade.
        fadeEventReceiver.FadeOutCallback = () =>
        {
            sceneChanger.ImmidiateChangeScene("StageSelect");
        };

        // 四角広告の削除
        SingletonMonoBehaviour<AdManager>.Instance.closeRectangle();
    }

    public void OnRetry()
    {
        // Reloads the "Stage" scene. GameManager's StageData is not touched here, so the same
        // stage is retried.
        fadeEventReceiver.FadeOutCallback = () =>
        {
            sceneChanger.ImmidiateChangeScene("Stage");
        };

        // 四角広告の削除
        SingletonMonoBehaviour<AdManager>.Instance.closeRectangle();
    }

    // ステージスキップダイアログの表示
    public void OpenSkip()
    {
        // Pairs with CloseSkip: the rectangle ad is hidden while the skip dialog is open and shown
        // again when it closes.
        SingletonMonoBehaviour<AdManager>.Instance.closeRectangle();
    }

    // ステージスキップダイアログの非表示
    public void CloseSkip()
    {
        SingletonMonoBehaviour<AdManager>.Instance.showRectangle();
    }

    // 動画広告の再生
    public void OnSkip()
    {
        // 動画広告が読み込めていないなら処理を終了
        if (!SingletonMonoBehaviour<AdManager>.Instance.isReadyMovieAd()) return;

        // Reset before the ad starts so that a FinishedPlaying from an earlier ad cannot carry
        // over into this one.
        finishedPlayingFlag = false;
        // Statuses for this ad are delivered with this gameObject registered, and
        // MovieRewardCallback below handles them.
        SingletonMonoBehaviour<AdManager>.Instance.setMovieRewardCallback(gameObject);
        SingletonMonoBehaviour<AdManager>.Instance.playMovieAd();
    }
    
    #endregion
    /// <summary>
    /// 動画広告コールバック
    /// </summary>
    /// <param name="state"></param>
    void MovieRewardCallback(AdManager.RAD_MovieStatus state)
    {
        switch (state)
        {
            // 動画の再生を終了（この後、広告は閉じられます）
            case AdManager.RAD_MovieStatus.FinishedPlaying:
                finishedPlayingFlag = true;
                break;

            // 広告が閉じられた時に、最後まで再生していればステージスキップ
            case AdManager.RAD_MovieStatus.AdClose:
                if (finishedPlayingFlag)
                {
                    // The loading stage is shown for the last stage, or when totalClearCount is an
                    // exact multiple of the constant, which includes a count of 0.
                    SingletonMonoBehaviour<GameManager>.Instance.StageSkip((int totalClearCount) =>
                    {
                        // 最終ステージならロード画面を挟む
                        if (SingletonMonoBehaviour<GameManager>.Instance.StageData.IsLastStage || totalClearCount % Const.ManzaiShowRequirementsClearCount == 0)
                        {
                            loadingStageTransitionAnimator.SetTrigger("start");
                            // Disabling the current EventSystem stops further UI input while the
                            // transition animation plays.
                            EventSystem.current.enabled = false;
                        }
				// そうじゃなければステージセレクトへ遷移
				else
                        {
                            SceneManager.LoadScene("StageSelect");
                        }
                    });
                }
                break;

            // 動画の再生に失敗（この後、広告は閉じられます）
            case AdManager.RAD_MovieStatus.FailedPlaying:
                // The flag stays false here, so the AdClose that follows skips nothing.
                break;

            default:
                break;
        }
    }

    public void OnTransitionToLoadingStage()
    {
        // Loads the scene that LoadingStageManager drives.
        SceneManager.LoadScene("LoadingStage");
    }
    
    private IEnumerator FailedVoice()
    {
        // Holds the game-over voice back for one second after Start.
        yield return new WaitForSeconds(1f);

        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("Sounds/SE/voice/se_takashi_gameover1");
    }

}
