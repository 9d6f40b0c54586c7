/*
 * Runs a loading interlude. Either two speakers' lines advance one tap at a time while a gauge
 * fills, or, when the stored stage end index equals 99, a movie plays instead. Start chooses the
 * mode; in line mode it draws a weighted lottery of talk sheets for the next stage index, marks
 * the chosen one as shown and fills the native ad if one is loaded. OnEndOpening moves `state` to
 * Loading or MoviePlayWaiting. From then on Update acts as a state machine. A tap in LoadEnd or
 * MovieEnd starts the closing transition and sets Transition, which Update no longer handles.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;
using System.Collections.Generic;
using System.Collections;

public class LoadingStageManager : MonoBehaviour
{
    /// <summary>
    /// Speak compares each line's animationName with these names to add canvas effects or delayed
    /// reactions on top of the speaker's trigger.
    /// </summary>
    private static readonly string ANIMATION_NAME_POSE = "TrademarkPose";
    private static readonly string ANIMATION_NAME_TUKKOMI = "SudouTukkomi";
    private static readonly string ANIMATION_NAME_LAUGH = "SpeakLaugh";

    private static readonly string MANZAI_STATUS_START = "漫才中";
    private static readonly string MANZAI_STATUS_END = "漫才終わり";

    public MediaPlayerCtrl mediaPlayerController;
    public Animator transitionAnimator;
    public Animator canvasAnimator;
    public RectTransform gaugeImage;

    public Animator saitoAnimator;
    public Text saitoText;

    public Animator sudoAnimator;
    public Text sudoText;

    public Animator windowAnimator;

    // NativeLoadingAd
    public Image nativeAdImage;
    public Text nativeAdText;

    public Text manzaiStatus;

    /// <summary>
    /// Set once in Start and read in OnEndOpening to choose between the movie path and the line
    /// path.
    /// </summary>
    private bool isShowManzaiMovie;
    /// <summary>
    /// True only in line mode when a native ad was already loaded; OnEndOpening uses it to reveal
    /// the ad image one frame later.
    /// </summary>
    private bool isLoadedNativeAd;

    // State Manegement
    private LoadingStageState state;

    // テキストデータ
    private List<TalkData.Param> talkDataList;

    // 現在のトークインデックス
    private int talkIndex;

    // ゲージの横方向の長さ
    private float gaugeWidth;

    // ゲージにかかっているコルーチン
    private Coroutine updateGaugeCoroutine;

    // 抽選データ
    public struct LotteryData<T>
    {
        // 合計値
        public float ratio;

        // セリフのシートデータ
        public T data;
    }

    /// <summary>
    /// Pairs the ManzaiData row with the talk sheet at the same position, manzaiDataId - 1, so both
    /// ids are treated as 1-based and in the same order.
    /// </summary>
    public struct TalkDataSet
    {
        // 何を元に話す漫才か
        public ManzaiData.Param manzaiData;

        // セリフの内容
        public TalkData.Sheet sheetData;
    }

    #region MonoBehaviour methods

    /// <summary>
    /// The full width must be read before it is zeroed, because UpdateGauge scales toward fractions
    /// of it. sizeDelta is a Vector2 struct, so the modified copy has to be assigned back.
    /// </summary>
    void Awake()
    {
        // ゲージの横方向の長さを保存
        gaugeWidth = gaugeImage.sizeDelta.x;
        // 横方向の長さ0
        var size = gaugeImage.sizeDelta;
        gaugeImage.sizeDelta = size.SetX(0f);

        // 広告イメージの非表示
        nativeAdImage.gameObject.SetActive(false);
    }

    void Start()
    {
        manzaiStatus.text = LoadingStageManager.MANZAI_STATUS_START;

        // トランジションを戻す
        transitionAnimator.SetTrigger("End");

        // 漫才ムービーを見る条件が満たされているかどうか
        isShowManzaiMovie = LocalCacheManager.Load<int>(Const.StageEndIndexTag, 0) == 99;
        
        if (!isShowManzaiMovie)
        {
            // The lottery is for the stage after the stored index: a stored 4 keeps entries whose
            // minRequirements <= 5 <= maxRequirements.
            var list = CreateLotteryList(LocalCacheManager.Load<int>(Const.StageEndIndexTag, 0) + 1);
            var chooseData = ChooseData(list);
            talkDataList = chooseData.sheetData.list;

            // 見たことにする
            GameDataManager.AddShowedManzaiIndex(chooseData.manzaiData.id);

            // NativeAdの読み込みが完了してるならロードする
            if (SingletonMonoBehaviour<AdManager>.Instance.LoadedNativeLoadingAd)
            {
                isLoadedNativeAd = true;
                nativeAdText.text = string.Format("[PR]{0}", AdManager.NativeLoadingAdObject.AdTitle);
                // The sprite covers the whole ad texture, with its pivot at the bottom-left
                // (Vector2.zero).
                nativeAdImage.sprite = Sprite.Create(AdManager.NativeLoadingAdObject.AdImage, new Rect(0, 0, AdManager.NativeLoadingAdObject.AdImage.width, AdManager.NativeLoadingAdObject.AdImage.height), Vector2.zero);

                // Adを押せるように初期化
                AdManager.NativeLoadingAdObject.setClickListener(nativeAdImage.gameObject);

                // 次のNativeAdの読み込みを開始
                SingletonMonoBehaviour<AdManager>.Instance.restartNativeLoadingAd();
            }
        }
    }
    /// <summary>
    /// リストを作る
    /// </summary>
    /// <param name="stageIndex"></param>
    private List<LotteryData<TalkDataSet>> CreateLotteryList(int stageIndex)
    {
        // All three tables are loaded on every call, and the shown-count list is reloaded once for
        // each eligible entry.
        var manzaiData = Resources.Load<ManzaiData>("ExcelData/ManzaiData");
        var lotteryData = Resources.Load<ManzaiLotteryData>("ExcelData/ManzaiLotteryData");
        var talkData = Resources.Load<TalkData>("ExcelData/LoadingStageData");

        var list = new List<LotteryData<TalkDataSet>>();

        var total = 0f;
        // Each eligible entry stores the running total of weights so far, so the list ascends, as
        // ChooseData requires. For example, ratios 2 and 1 with shown counts 1 and 0 give weights
        // 2/2=1 and 1/1=1, and totals 1 and 2.
        for (int i = 0; i < lotteryData.param.Count; i++)
        {
            var param = lotteryData.param[i];

            if (stageIndex >= param.minRequirements && stageIndex <= param.maxRequirements)
            {
                // 当選確率は毎回表示した回数分分母が大きくなっていくことで、不思議なことが連続することを防ぐ
                total += param.ratio / (1 + GameDataManager.LoadShowedManzaiIndexList()[param.manzaiDataId]);

                var talkDataSet = new TalkDataSet();
                talkDataSet.manzaiData = manzaiData.param[param.manzaiDataId - 1];
                talkDataSet.sheetData = talkData.sheets[param.manzaiDataId - 1];

                LotteryData<TalkDataSet> data;
                data.ratio = total;
                data.data = talkDataSet;
                list.Add(data);
            }
        }

        // This list may be empty when no entry covers stageIndex; ChooseData's Last() throws on an
        // empty list.
        return list;
    }
    /// <summary>
    /// データを抽選する
    /// </summary>
    /// <param name="list"></param>
    private T ChooseData<T>(List<LotteryData<T>> list)
    {
        // Random.Range over floats includes both ends, so every draw is at most the last running
        // total and the last entry matches it. With totals 1 and 3, a draw of 0.5 picks the first
        // and 2.2 the second, so each chance is proportional to its weight; a draw exactly on a
        // boundary goes to the lower entry.
        var ratio = Random.Range(0f, list.Last().ratio);

        var data = default(T);
        foreach (var elem in list)
        {
            if (ratio <= elem.ratio)
            {
                data = elem.data;
                break;
            }
        }

        return data;
    }

    void Update()
    {
        switch (state)
        {
            // The status text is compared first so that it is written once, not every frame.
            case LoadingStageState.LoadEnd:
            case LoadingStageState.MovieEnd:
                // 漫才の状態表示を漫才終わりに
                if (manzaiStatus.text != LoadingStageManager.MANZAI_STATUS_END)
                {
                    manzaiStatus.text = LoadingStageManager.MANZAI_STATUS_END;
                }

                // タップしたら、閉じるトランジション実行
                if (Input.GetMouseButtonUp(0))
                {
                    transitionAnimator.SetTrigger("start");
                    // Transition has no case below, so later taps are ignored.
                    state = LoadingStageState.Transition;
                }
                break;

            case LoadingStageState.Loading:

                // クリックしたら次のセリフへ
                if (Input.GetMouseButtonDown(0) && talkIndex < talkDataList.Count)
                {
                    // ズームエンドのフラグがfalseならtrueにしてズーム強調を外す
                    if (!canvasAnimator.GetBool("ZoomEnd"))
                    {
                        canvasAnimator.SetBool("ZoomEnd", true);
                    }

                    // Post-increment shows the line at the old index and leaves talkIndex as the
                    // number of lines shown. With 4 lines, the first tap moves the gauge to 1/4 of
                    // its width.
                    var talkParam = talkDataList[talkIndex++];
                    Speak(talkParam);

                    // LoadingWait ignores taps until the wait callback returns to Loading, or to
                    // LoadEnd after the last line.
                    state = LoadingStageState.LoadingWait;
                    // 最低でも0.3秒待つ
                    var waitTime = Mathf.Max(talkParam.interval, 0.3f);
                    this.CallWaitForSeconds(waitTime, () =>
                    {
                        if (talkIndex >= talkDataList.Count)
                        {
                            state = LoadingStageState.LoadEnd;
                        }
                        else
                        {
                            state = LoadingStageState.Loading;
                        }
                    });

                    // 前の処理が残っていたら停止
                    if (updateGaugeCoroutine != null)
                    {
                        StopCoroutine(updateGaugeCoroutine);
                    }

                    // ゲージをインターバル計算させる
                    updateGaugeCoroutine = StartCoroutine(UpdateGauge((float)talkIndex / talkDataList.Count, waitTime));
                }
                break;

            case LoadingStageState.MoviePlayWaiting:
                // クリックしたらロード画面を切り替えて移行
                if (Input.GetMouseButtonUp(0))
                {
                    // The sequence is: scale the parent up over 0.5 s, then load the movie, pause
                    // BGM and play once it is ready. At the end, unpause BGM, scale the parent to
                    // zero (z kept at 1), then set MovieEnd and hide the player.
                    mediaPlayerController.gameObject.SetActive(true);

                    // ムービーをズームで表示
                    // 拡大してからムービー再生開始
                    mediaPlayerController.transform.parent.GetComponent<LocalScaleTo>().ChangeLocalScale(Vector3.one, 0.5f, () =>
                    {
                        // ムービー再生準備を行い、漫才ムービー再生開始
                        mediaPlayerController.Load("ManzaiMovie.mp4");
                        SingletonMonoBehaviour<SoundManager>.Instance.PauseBGM();
                        mediaPlayerController.OnReady += mediaPlayerController.Play;
                        mediaPlayerController.OnEnd += () =>
                        {
                            // 漫才の状態表示を漫才終わりに
                            manzaiStatus.text = LoadingStageManager.MANZAI_STATUS_END;

                            // ロード画面の演出、遷移準備
                            SingletonMonoBehaviour<SoundManager>.Instance.UnPauseBGM();

                            var parent = mediaPlayerController.transform.parent;

                            // ムービーをズームしてから非表示
                            parent.GetComponent<LocalScaleTo>().ChangeLocalScale(Vector3.zero.SetZ(1f), 0.5f, () =>
                            {
                                state = LoadingStageState.MovieEnd;
                                mediaPlayerController.gameObject.SetActive(false);
                            }, EasingType.Linear);
                        };
                    }, EasingType.Linear);

                    // The state changes at once, before the zoom finishes, so only one tap
                    // registers the OnReady and OnEnd handlers.
                    state = LoadingStageState.MoviePlaying;
                }
                break;

            default:
                break;
        }
    }
    
    public void OnEndOpening()
    {
        // ウィンドウを開くアニメーション
        windowAnimator.SetTrigger("Open");

        // 漫才ムービーの再生準備が整っているなら、タップ待機
        if (isShowManzaiMovie)
        {
            // Taps are handled only after this point; until OnEndOpening runs, Update does nothing
            // with them.
            state = LoadingStageState.MoviePlayWaiting;
        }
        else
        {
            // 漫才ムービーが再生できないなら、ロード画面処理
            state = LoadingStageState.Loading;

            // Adをロードする前に初期化すると、Adが前の広告がちらっと映り込むので次のフレームで処理
            if (isLoadedNativeAd)
            {
                this.CallWaitForOneFrame(()=> {
                    nativeAdImage.gameObject.SetActive(true);
                });
            }

            // ズームアウト
            canvasAnimator.SetTrigger("AdStart");
        }
    }

    private void Speak(TalkData.Param talkData)
    {
        // A pose line triggers its canvas animation and clears ZoomEnd, so the next tap in Update
        // sets ZoomEnd again and drops the zoom emphasis.
        if (talkData.animationName == LoadingStageManager.ANIMATION_NAME_POSE)
        {
            canvasAnimator.SetTrigger(talkData.animationName);
            canvasAnimator.SetBool("ZoomEnd", false);
        }

        // A speakCharacter matching none of these cases shows nothing. "Double" sends the same
        // trigger and the same text to both speakers.
        switch (talkData.speakCharacter)
        {
            case "Saito":
                Speak(saitoAnimator, saitoText, talkData);

                if (talkData.animationName == LoadingStageManager.ANIMATION_NAME_LAUGH)
                {
                    StartCoroutine(DelayLaugh(0.3f));
                }
                break;

            case "Sudo":
                Speak(sudoAnimator, sudoText, talkData);

                // The flash starts immediately, and saitoAnimator's "Tukkomi" reaction follows 0.1
                // s later. Laughs trigger the canvas "Laugh" after 0.3 s.
                if (talkData.animationName == LoadingStageManager.ANIMATION_NAME_TUKKOMI)
                {
                    canvasAnimator.SetTrigger("Flash");
                    StartCoroutine(DelaySTukkomi(0.1f));
                }
                else if (talkData.animationName == LoadingStageManager.ANIMATION_NAME_LAUGH)
                {
                    StartCoroutine(DelayLaugh(0.3f));
                }
                break;

            case "Double":
                Speak(saitoAnimator, saitoText, talkData);
                Speak(sudoAnimator, sudoText, talkData);
                break;
        }
    }

    private void Speak(Animator animator, Text text, TalkData.Param talkData)
    {
        animator.SetTrigger(talkData.animationName);
        text.text = talkData.serif;
    }

    /// <summary>
    /// The timer is normalised from 0 to 1 over interval seconds using smoothDeltaTime. At 60 fps a
    /// 0.3 s interval takes about 18 frames. Mathf.Lerp clamps t, so the last frame lands exactly
    /// on toWidth even if the timer overshoots. The interval is at least 0.3, so it never divides
    /// by zero.
    /// </summary>
    private IEnumerator UpdateGauge(float to, float interval)
    {
        var timer = 0f;
        var size = gaugeImage.sizeDelta;
        var fromWidth = size.x;
        var toWidth = gaugeWidth * to;

        // 狙いの時間になるまでループ
        while (timer < 1f)
        {
            // 経過時間を計算
            timer += Time.smoothDeltaTime / interval;

            // 経過率に合わせてゲージをLerp(補間)
            size.x = Mathf.Lerp(fromWidth, toWidth, timer);
            gaugeImage.sizeDelta = size;

            yield return null;
        }
    }

    private IEnumerator DelayLaugh(float delay)
    {
        yield return new WaitForSeconds(delay);

        canvasAnimator.SetTrigger("Laugh");
    }

    private IEnumerator DelaySTukkomi(float delay)
    {
        yield return new WaitForSeconds(delay);

        saitoAnimator.SetTrigger("Tukkomi");
    }

    #endregion

    #region Button methods

    public void OnChangeSceneStageSelect()
    {
        // アニメーションを使ってロードシーンに遷移したフラグ
        LocalCacheManager.Save(Const.TransitionFromLoadingStageTag, true);
        // The flag is saved before the load so it is already stored when the StageSelect scene
        // starts.
        SceneManager.LoadScene("StageSelect");
    }
    
    #endregion
}
