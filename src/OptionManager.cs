/*
 * Runs the options overlay scene. Awake shows the app version and copies SoundManager's enabled
 * flags and 0–1 volumes onto the sliders, scaled by each slider's maxValue. It then wires each
 * slider so that moving it to zero disables that channel, any higher value re-enables it, and the
 * volume is applied live. Escape plays the canvas End animation. The fade receiver's callback then
 * saves both volumes and unloads the Option scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OptionManager : MonoBehaviour
{

    public FadeEventReceiver fadeEventReceiver;
    public Slider sliderBGM;
    public Slider sliderSE;
    public Text versionText;
    public Animator canvasAnimator;

    /// <summary>
    /// Local mirrors of SoundManager's flags, so EnabledBGM and EnabledSE run only when the on/off
    /// state actually changes.
    /// </summary>
    private bool enabledBGM = true;
    private bool enabledSE = true;

    #region MonoBehaviour methods

    void Awake()
    {
        // バージョン表示
        versionText.text = Application.version;

        enabledBGM = SingletonMonoBehaviour<SoundManager>.Instance.enabledBGM;
        enabledSE = SingletonMonoBehaviour<SoundManager>.Instance.enabledSE;

        // The value is set before the listener is added, so this initial assignment does not fire
        // it. For example, with bgmVolume 0.5 and maxValue 10 the slider starts at 5, and dragging
        // it to 2 calls ChangeVolumeBGM(0.2).
        sliderBGM.value = SingletonMonoBehaviour<SoundManager>.Instance.bgmVolume * sliderBGM.maxValue;
        sliderBGM.onValueChanged.AddListener(volume =>
        {
            // 0のときだけオフに
            if (Mathf.Approximately(volume, 0f))
            {
                if (enabledBGM)
                {
                    EnabledBGM(false);
                }
            }
            // 0以上のときにオン
            else
            {
                if (!enabledBGM)
                {
                    EnabledBGM(true);
                }
            }
            // 音量変更
            SingletonMonoBehaviour<SoundManager>.Instance.ChangeVolumeBGM(volume / sliderBGM.maxValue);
        });

        sliderSE.value = SingletonMonoBehaviour<SoundManager>.Instance.seVolume * sliderSE.maxValue;
        sliderSE.onValueChanged.AddListener(volume =>
        {
            // 0のときだけオフに
            if (Mathf.Approximately(volume, 0f))
            {
                if (enabledSE)
                {
                    EnabledSE(false);
                }
            }
            // 0以上のときにオン
            else
            {
                if (!enabledSE)
                {
                    EnabledSE(true);
                }
            }
            // 音量変更
            SingletonMonoBehaviour<SoundManager>.Instance.ChangeVolumeSE(volume / sliderSE.maxValue);
        });

        // Option画面を消すイベントを登録
        fadeEventReceiver.FadeOutCallback = () =>
        {
            // 音量設定を保存
            SingletonMonoBehaviour<SoundManager>.Instance.SaveVolumeBGM(sliderBGM.value / sliderBGM.maxValue);
            // Saved volumes use the same value / maxValue scale as the live changes.
            SingletonMonoBehaviour<SoundManager>.Instance.SaveVolumeSE(sliderSE.value / sliderSE.maxValue);

            // Optionシーンをアンロード
            SceneManager.UnloadScene("Option");
        };
    }
    
    void Update()
    {
        // 戻るボタンが押された時
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The scene is not unloaded here; the End animation leads to the fade, whose callback
            // saves and unloads.
            canvasAnimator.SetTrigger("End");
        }
    }

    #endregion
    
    /// <summary>
    /// Keeps the local mirror and SoundManager's flag equal, which the listeners rely on when
    /// deciding whether to toggle.
    /// </summary>
    private void EnabledBGM(bool enabled)
    {
        enabledBGM = enabled;
        SingletonMonoBehaviour<SoundManager>.Instance.enabledBGM = enabled;
    }

    private void EnabledSE(bool enabled)
    {
        enabledSE = enabled;
        SingletonMonoBehaviour<SoundManager>.Instance.enabledSE = enabled;
    }
}
