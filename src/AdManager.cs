/*
 * Drives the ads of two SDKs from one singleton component: i-mobile banner, rectangle,
 * interstitial and native ads, and maio video ads. Awake keeps only the Instance copy. It
 * registers the i-mobile spots, wires the maio events, and starts a coroutine that requests native
 * ads after the splash screen. i-mobile readiness and native results come back through callbacks
 * that set flags or fill the static native ad fields, which other code reads through the Loaded
 * properties. Playing a video pauses sound and time; the finish, close and failure handlers
 * restore them and report to the object given to setMovieRewardCallback. Every SDK identifier
 * comes from getAdConst, which picks development or release values by build type.
 */
using UnityEngine;
using System.Collections;

public class AdManager : SingletonMonoBehaviour<AdManager>
{
    /// <summary>
    /// 広告関連パラメータの列挙型
    /// </summary>
    private enum RAD_CONST {
        IMobilePublisherId,     //広告会社発行のパブリッシャーID
        IMobileMediaId,         //広告会社発行のメディアID
        IMobileSpotIdBanner,    //広告会社発行のバナースポットID
        IMobileSpotIdRectangle, //広告会社発行のレクタングルスポットID
        IMobileSpotIdInterstitial,  //広告会社発行のインタースティシャルスポットID
        IMobileSpotIdNativeSuccessAd,     //広告会社発行のネイティブ広告スポットID(成功)
        IMobileSpotIdNativeLoadingAd,     //広告会社発行のネイティブ広告スポットID(ローディング)

        MaioMediaId,        //maioのメディアID
    }
    
    // maioの広告取得成功時の挙動を切り分けるためのenumです 
    public enum RAD_MovieStatus
    {
        /// <summary>
        /// States passed to the callback object's MovieRewardCallback; of these, only
        /// FinishedPlaying and AdClose are ever sent by this class.
        /// </summary>
        NotPrepared,
        PrepareSuccess,
        StartPlaying,
        FinishedPlaying,
        FailedPlaying,
        AdClose,
    }
    
    /// <summary>
    /// i-mobile SDK広告用 変数
    /// </summary>
    private int iMobileViewBannerId;
    /// <summary>
    /// View ids returned by the SDK show calls. 0 means the view has not been created yet, so the
    /// show methods create it then and only toggle visibility afterwards.
    /// </summary>
    private int iMobileViewRectangleId;
    /// <summary>
    /// Set by imobileSdkAdsSpotDidReady when the interstitial spot reports ready and cleared by
    /// each show, so one ready notice allows one show.
    /// </summary>
    private bool iMobileViewInterstitialReady;


    /// <summary>
    /// Native view ids written through the ref argument of _setNativeAdCallback; 0 means no data
    /// request has been made for that spot yet.
    /// </summary>
    private int iMobileNativeSuccessAdViewId;
    private int iMobileNativeLoadingAdViewId;
    
    /// <summary>
    /// Filled by the native ad callbacks: two success ads to match requestAdCount 2, and one
    /// loading ad. They stay null until the callbacks run.
    /// </summary>
    public static IMobileNativeAdObject[] NativeSuccessAdObject = new IMobileNativeAdObject[2];
    public static IMobileNativeAdObject NativeLoadingAdObject = null;

    /// <summary>
    /// maio広告用 変数
    /// </summary>
    private GameObject callbackObj;//広告再生後のコールバックの返し先のオブジェクト
    /// <summary>
    /// Polled in Update, which resets each of its flags after handling it.
    /// </summary>
    private MaioBridgeListener listener = new MaioBridgeListener();//maioのハンドルオブジェクト


    private bool nativeSuccessAdLoaded;
    private bool nativeLoadingAdLoaded;

    private void Awake ()
    {
        // A duplicate component destroys only itself and returns before initialization, so SDK
        // setup runs only on the Instance component.
        if ( this != Instance)
        {
            Destroy(this);
            return;
        }
        InitializeAds();
        InitializeMovieAds();
        StartCoroutine(initNativeAd());
    }
    
    // Use this for initialization
    private void Start ()
    {
    }
    
    // Update is called once per frame
    private void Update ()
    {
        // maioに必要な毎フレーム呼ぶ挙動。
        // ゲームイベントの取得が終了した瞬間に、そのイベントによる挙動を実行させるよう変更しています。
        if (listener.FinishFlag) 
        {
            // Only one listener flag is handled per frame, in the order finish, close, failed; a
            // close raised in the same frame as a finish waits for the next frame. Update runs on
            // the main thread, unlike the SDK event handlers noted in InitializeMovieAds.
            MaioOnFinishedAd();
            listener.FinishFlag = false;
        }
        else if (listener.CloseFlag)
        {
            MaioOnClosedAd();
            listener.CloseFlag = false;
        }
        else if (listener.FailedFlag)
        {
            MaioOnFailed();
            listener.FailedFlag = false;
        }      
    }

#region i-mobile

    /// <summary>
    /// イメディアブ広告用の初期化を行う、エディタ上(かつDevelopment Buildチェック時)はテスト広告が表示
    /// </summary>
    public void InitializeAds()
    {
        // The observer is named by GameObject name; the ICommonAdObserver region below holds the
        // methods that receive its notices.
        IMobileSdkAdsUnityPlugin.addObserver(this.gameObject.name);

        //Interstitial広告の初期設定
        IMobileSdkAdsUnityPlugin.registerFullScreen(getAdConst(RAD_CONST.IMobilePublisherId), getAdConst(RAD_CONST.IMobileMediaId), getAdConst(RAD_CONST.IMobileSpotIdInterstitial));
        // Each spot is registered with the publisher and media ids before start is called on it;
        // the same pair of calls repeats for the banner and the rectangle.
        IMobileSdkAdsUnityPlugin.start(getAdConst(RAD_CONST.IMobileSpotIdInterstitial));

        //Inline Banner広告の初期設定
        IMobileSdkAdsUnityPlugin.registerInline(getAdConst(RAD_CONST.IMobilePublisherId), getAdConst(RAD_CONST.IMobileMediaId), getAdConst(RAD_CONST.IMobileSpotIdBanner));
        IMobileSdkAdsUnityPlugin.start(getAdConst(RAD_CONST.IMobileSpotIdBanner));

        //Inline Rectangle広告の初期設定
        IMobileSdkAdsUnityPlugin.registerInline(getAdConst(RAD_CONST.IMobilePublisherId), getAdConst(RAD_CONST.IMobileMediaId), getAdConst(RAD_CONST.IMobileSpotIdRectangle));
        IMobileSdkAdsUnityPlugin.start(getAdConst(RAD_CONST.IMobileSpotIdRectangle));
    }
    
    /// <summary>
    /// インタースティシャル表示用
    /// </summary>
    public void showInterstitial()
    {
        // Does nothing until the SDK has reported the interstitial spot ready.
        if (iMobileViewInterstitialReady)
        {
            IMobileSdkAdsUnityPlugin.show(getAdConst(RAD_CONST.IMobileSpotIdInterstitial));
            iMobileViewInterstitialReady = false;
        }
    }
    
    #region ICommonAdObserver
    //広告のコールバック用
    
    void imobileSdkAdsSpotDidReady(string spotId)
    {
        // Matches when the reported spot id contains the interstitial id, so ready notices from
        // other spots change nothing.
        if (spotId.IndexOf(getAdConst(RAD_CONST.IMobileSpotIdInterstitial)) != -1 )
        {
            iMobileViewInterstitialReady = true;
        }
    }
    

    /// <summary>
    /// Close notices are received but need no action here.
    /// </summary>
    void imobileSdkAdsSpotDidClose(string spotId)
    {
    }
    #endregion
    
    
    /// <summary>
    /// バナー広告を表示
    /// </summary>
    public void showBanner()
    {
        // The first call creates the bottom-centred banner and keeps its view id; later calls only
        // make that view visible again.
        if (iMobileViewBannerId == 0)
        {
            iMobileViewBannerId = IMobileSdkAdsUnityPlugin.show(
                getAdConst(RAD_CONST.IMobileSpotIdBanner),
                IMobileSdkAdsUnityPlugin.AdType.Banner,
                IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER,
                IMobileSdkAdsUnityPlugin.AdValignPosition.BOTTOM,
                true); // true = 背景を表示する / false = バナー単体で表示する
        }
        else
        {
            IMobileSdkAdsUnityPlugin.setVisibility(iMobileViewBannerId, true);
        }
    }

    /// <summary>
    /// バナーを非表示にする
    /// </summary>
    public void closeBanner()
    {
        // Hides the view by id without destroying it, so showBanner can show it again.
        IMobileSdkAdsUnityPlugin.setVisibility(iMobileViewBannerId, false);
    }

    /// <summary>
    /// レクタングル表示
    /// </summary>
    public void showRectangle()
    {
        if (iMobileViewRectangleId == 0)
        {
            // 以下解像度と表示位置をimobile公式の計算式に合わせました
            // とりあえずこれで全解像度に対応できるはず・・・
            // i-mobile公式の計算式URL：http://dev.i-mobile.co.jp/doc/sdk/faq.html#enablebg

            int w = LocalCacheManager.Load(Const.DefaultScreenHalfWidthTag, Screen.width >> 1) << 1;
            // w and h are the cached half screen size doubled, defaulting to the current size;
            // halving and shifting back drops an odd pixel, e.g. a default width of 1081 becomes
            // 540 and then 1080.
            int h = LocalCacheManager.Load(Const.DefaultScreenHalfHeightTag, Screen.height >> 1) << 1;
            // i-mobileのAPIを使って、iosの解像度の時はカンバスの幅と高さをセットして
            // それ以外の場合は、スクリーン幅と段階的にカンバスの高さをセットして戻り値としてリターン
            float canvasWidth = IMobileSdkAdsUnityPlugin.getImobileScreenWidth(w);
            float canvasHeight = IMobileSdkAdsUnityPlugin.getImobileScreenHeight(h);
            //広告自体の元の幅
            float originalWidth = 300;
            // The ad is laid out at its base size of 300 by 250 canvas units.
            float originalHeight = 250;
            //レターボックスの大きさを計算
            float rate = (float)Screen.height / h;
            // rate compares the live screen height with the cached one. With equal heights, rate
            // is 1 and the last factor is 1, so a canvas height of 568 gives a letterBoxHeight of
            // 250. With rate 0.5 the factor is 1 - 0.5*0.5 = 0.75.
            float letterBoxHeight = originalHeight * (canvasHeight / 568) * (1 - (1 - rate) * rate);
            //広告の位置を計算
            int ax = (int)(canvasWidth / 2 - originalWidth / 2);
            // Centres the ad on the canvas and moves it down by half the letterbox height; a 320
            // by 568 canvas with rate 1 gives ax 160-150 = 10 and ay 284-125+125 = 284.
            int ay = (int)(canvasHeight / 2 - originalHeight / 2+ letterBoxHeight/2);
            // Unlike the banner, the rectangle is placed at explicit coordinates; the returned id
            // is reused by later calls and by closeRectangle.
            iMobileViewRectangleId = IMobileSdkAdsUnityPlugin.show(getAdConst(RAD_CONST.IMobileSpotIdRectangle),IMobileSdkAdsUnityPlugin.AdType.Rectangle, ax,ay );
        }
        else
        {
            IMobileSdkAdsUnityPlugin.setVisibility(iMobileViewRectangleId, true);
        }
    }
    
    /// <summary>
    /// レクタングルを非表示にする
    /// </summary>
    public void closeRectangle()
    {
        IMobileSdkAdsUnityPlugin.setVisibility(iMobileViewRectangleId, false);
    }

#endregion
    
    
#region Native Ad

    /// <summary>
    /// ネイティブ広告の初期化
    /// </summary>
    IEnumerator initNativeAd()
    {
        // Native requests wait until the splash screen has ended and then two more seconds;
        // WaitForSeconds counts scaled time, so the delay stalls while timeScale is 0.
        yield return new WaitWhile (() => Application.isShowingSplashScreen);
        yield return new WaitForSeconds(2);

        startNativeSuccessAd();
        startNativeLoadingAd();
    }
    
    /// <summary>
    /// ネイティブ成功広告のスタート
    /// </summary>
    private void startNativeSuccessAd()
    {
        var spot_id_s = RAD_CONST.IMobileSpotIdNativeSuccessAd;
        // 詳細条件指定パラメータをセット
        var nativeAdParams = new IMobileNativeAdParams();
        // Two ads, to match the two slots of NativeSuccessAdObject that the callback fills.
        nativeAdParams.requestAdCount = 2;
        
        // ネイティブ広告スポット登録
        IMobileSdkAdsUnityPlugin.registerInline(getAdConst(RAD_CONST.IMobilePublisherId), getAdConst(RAD_CONST.IMobileMediaId),getAdConst(spot_id_s));
        IMobileSdkAdsUnityPlugin.start(getAdConst(spot_id_s));
        
        // 通知先コールバックメソッドをセットし、広告取得
        _setNativeAdCallback((IMobileNativeAdObject[] adArray) =>
        {
            // コールバック成功時に通知するコールバックメソッド          
            NativeSuccessAdObject[0] = adArray[0];
            NativeSuccessAdObject[1] = adArray[1];
            LoadedNativeSuccessAd = true;
            // Once the ads are stored the spot is stopped; restartNativeSuccessAd repeats this
            // whole method to fetch again.
            IMobileSdkAdsUnityPlugin.stop(getAdConst(spot_id_s));
            
        }, nativeAdParams, ref this.iMobileNativeSuccessAdViewId,spot_id_s);
    }
    /// <summary>
    /// ネイティブローディング広告のスタート
    /// </summary>
    private void startNativeLoadingAd()
    {
        var spot_id_l = RAD_CONST.IMobileSpotIdNativeLoadingAd;
        
        // 詳細条件指定パラメータをセット
        var nativeAdParams = new IMobileNativeAdParams();
        // One ad fills the single NativeLoadingAdObject slot.
        nativeAdParams.requestAdCount = 1;
        
        // ネイティブ広告スポット登録
        IMobileSdkAdsUnityPlugin.registerInline(getAdConst(RAD_CONST.IMobilePublisherId), getAdConst(RAD_CONST.IMobileMediaId),getAdConst(spot_id_l));
        IMobileSdkAdsUnityPlugin.start(getAdConst(spot_id_l));
        
        // 通知先コールバックメソッドをセットし、広告取得
        _setNativeAdCallback((IMobileNativeAdObject[] adArray) =>
        {
            // コールバック成功時に通知するコールバックメソッド
            NativeLoadingAdObject = adArray[0];
            LoadedNativeLoadingAd = true;
            // After this stop, restartNativeLoadingAd only calls start again, without registering
            // the spot or setting the callback anew.
            IMobileSdkAdsUnityPlugin.stop(getAdConst(spot_id_l));
        }, nativeAdParams, ref this.iMobileNativeLoadingAdViewId,spot_id_l);
    }
    

    public void restartNativeSuccessAd () {
        // Re-registers and restarts the spot; because the view id is no longer 0,
        // _setNativeAdCallback swaps the callback instead of issuing a new data request.
        startNativeSuccessAd ();
    }
    
    public void restartNativeLoadingAd () {
        IMobileSdkAdsUnityPlugin.start(getAdConst(RAD_CONST.IMobileSpotIdNativeLoadingAd));
    }

    /// <summary>
    /// Set true by the success callback; this class never sets it back to false.
    /// </summary>
    public bool LoadedNativeSuccessAd {
        get {
            return this.nativeSuccessAdLoaded;
        }
        set {
            this.nativeSuccessAdLoaded = value;
        }
    }

    /// <summary>
    /// Set true by the loading callback and, like LoadedNativeSuccessAd, never reset here.
    /// </summary>
    public bool LoadedNativeLoadingAd {
        get {
            return this.nativeLoadingAdLoaded;
        }
        set {
            this.nativeLoadingAdLoaded = value;
        }
    }
    
    /// <summary>
    /// ネイティブ広告用 コールバック set関数
    /// </summary>
    /// <param name="callBack">コールバック呼び出しメソッド</param>
    /// <param name="adParams">パラメータ指定</param>
    private void _setNativeAdCallback(System.Action<IMobileNativeAdObject[]> callBack, IMobileNativeAdParams adParams, ref int viewId, RAD_CONST spotId)
    {
        // With a 0 id, getNativeAdData starts a request and its returned id is written back
        // through ref; any later call only replaces the callback on that existing view.
        if (viewId == 0)
        {
            viewId = IMobileSdkAdsUnityPlugin.getNativeAdData(getAdConst(spotId), adParams, callBack, true);
        } else {
            IMobileSdkAdsUnityPlugin.replaceCallBack(viewId, callBack);
        }
    }

#endregion

#region maio

    // maio動画広告関連
    private void InitializeMovieAds()
    {
        // イベントハンドラの登録。必須では無いが、イベントの確認をしたい場合はイベントハンドラを登録します
        // イベント処理はSDK管理のスレッドで実行されます。
        Maio.OnInitialized += () => Debug.Log("Maio.OnInitialized");
        Maio.OnChangedCanShow += (zoneId, newValue) =>
        {
            Debug.Log(string.Format("Maio.OnChangedCanShow('{0}', {1})", zoneId, newValue));
        };
        Maio.OnStartAd += (zoneId) =>
        {
            Debug.Log(string.Format("Maio.OnStartAd('{0}')", zoneId));
        };
        //maioのイベントがイベントハンドラで取れなかったのでbridgeで回避
        Maio.OnFinishedAd += (zoneId, playtime, skipped, rewardParam) =>
        {
            Debug.Log(string.Format("Maio.OnFinishedAd('{0}', {1}, {2}, '{3}')", zoneId, playtime, skipped, rewardParam));
            // Only plays that were not skipped report FinishedPlaying from here; Update can also
            // call MaioOnFinishedAd when the listener sets FinishFlag.
            if (!skipped) MaioOnFinishedAd();
        };
        Maio.OnClickedAd += (zoneId) =>
        {
            Debug.Log(string.Format("Maio.OnClickedAd('{0}')", zoneId));
        };
        Maio.OnClosedAd += (zoneId) =>
        {
            Debug.Log(string.Format("Maio.OnClosedAd('{0}')", zoneId));
            // Close and failure are also reported through the listener flags handled in Update.
            MaioOnClosedAd();
        };
        Maio.OnFailed += (zoneId, reason) =>
        {
            Debug.Log(string.Format("Maio.OnFailed('{0}', {1}", zoneId, reason));
            MaioOnFailed();
        };

        // テストモードに設定します(Init前に設定する必要があります)
        Maio.SetAdTestMode(Debug.isDebugBuild);
        // maio SDKの初期化
        Maio.Start(getAdConst(RAD_CONST.MaioMediaId), listener);
    }
    
    public void MaioOnFinishedAd()
    {
        if(callbackObj != null) {
            // Without a callback object set, the finish goes unreported.
            callbackObj.SendMessage("MovieRewardCallback",RAD_MovieStatus.FinishedPlaying);
        }
    }

    public void MaioOnClosedAd()
    {
        // Undoes playMovieAd: the orientation goes back to portrait, BGM is replayed and timeScale
        // is set back to 1, and then AdClose is reported.
        Screen.orientation = ScreenOrientation.Portrait;
        SoundManager.Instance.ReplayBGM ();
        Time.timeScale = 1.0f;
        if (callbackObj != null) {
            callbackObj.SendMessage ("MovieRewardCallback",RAD_MovieStatus.AdClose);
        }
    }

    public void MaioOnFailed()
    {
        // Restores the same state as a close, but unpauses BGM instead of replaying it and sends
        // no message to the callback object.
        Screen.orientation = ScreenOrientation.Portrait;
        SoundManager.Instance.UnPauseBGM ();
        Time.timeScale = 1.0f;
    }

    public void setMovieRewardCallback(GameObject obj)
    {
        // Replaces any earlier object, so only the latest one receives MovieRewardCallback.
        callbackObj = obj;
    }

    /// <summary>
    /// 広告取得成功状態か否かのメソッド
    /// </summary>
    /// <returns><c>true</c> 広告取得成功時 <c>false</c>広告取得失敗時</returns>
    public bool isReadyMovieAd()
    {
        return Maio.CanShow();
    }

    /// <summary>
    /// 動画用コールバックより前にUI系挙動が危険であるため、コールバック処理を介して呼ぶ
    /// </summary>
    public void playMovieAd()
    {
        SoundManager.Instance.PauseBGM ();
        SoundManager.Instance.StopSE ();
        // timeScale 0 freezes scaled game time during the ad; the maio close and failure handlers
        // set it back to 1.
        Time.timeScale = 0.0f;
        StartCoroutine (_playMovieAd ());
    }

    IEnumerator _playMovieAd()
    {
        // Waits one frame before Maio.Show; yield return null still advances while timeScale is 0.
        yield return null;
        Maio.Show();
    }
#endregion

#region const関連

    private string getAdConst(RAD_CONST adConst)
    {
        switch (adConst)
        {
            // i-mobile Publisher ID
            case RAD_CONST.IMobilePublisherId:
                // Debug builds use the DEV_ constants and release builds use the others, in every
                // case below.
                return Debug.isDebugBuild ? Const.DEV_IMobilePublisherId : Const.IMobilePublisherId;
                
            // i-mobile Media ID
            case RAD_CONST.IMobileMediaId:
                return Debug.isDebugBuild ? Const.DEV_IMobileMediaId : Const.IMobileMediaId;

                
            // i-mobile Spot ID Banner
            case RAD_CONST.IMobileSpotIdBanner:
                return Debug.isDebugBuild ? Const.DEV_IMobileSpotIdBanner : Const.IMobileSpotIdBanner;

            // i-mobile Spot ID Insterstitial
            case RAD_CONST.IMobileSpotIdInterstitial:
                return Debug.isDebugBuild ? Const.DEV_IMobileSpotIdInterstitial : Const.IMobileSpotIdInterstitial;

            // i-mobile Spot ID Native Success Ad
            case RAD_CONST.IMobileSpotIdNativeSuccessAd:
                return Debug.isDebugBuild ? Const.DEV_IMobileSpotIdNativeSuccessAd : Const.IMobileSpotIdNativeSuccessAd;

            // i-mobile Spot ID Native Loading Ad
            case RAD_CONST.IMobileSpotIdNativeLoadingAd:
                return Debug.isDebugBuild ? Const.DEV_IMobileSpotIdNativeLoadingAd : Const.IMobileSpotIdNativeLoadingAd;

            // i-mobile Spot ID Rectangle
            case RAD_CONST.IMobileSpotIdRectangle:
                return Debug.isDebugBuild ? Const.DEV_IMobileSpotIdRectangle : Const.IMobileSpotIdRectangle;

                
            // maio Media ID
            case RAD_CONST.MaioMediaId:
                return Debug.isDebugBuild ? Const.DEV_MaioMediaId : Const.MaioMediaId;
                
                
            // A value outside the listed cases gets string.Empty.
            default: return string.Empty;
        }
    }
#endregion
}
