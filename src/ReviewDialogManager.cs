/*
 * Runs a review prompt. Review logs the choice, saves the current app version under
 * ReviewDisableTag and opens the review URL only when accepted. Escape counts as a decline before
 * the End animation. The fade callback unloads the dialog and sends SuccessManager to stage
 * select.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ReviewDialogManager : MonoBehaviour
{
    public Animator canvasAnimator;
    public FadeEventReceiver fadeEventReceiver;

    #region MonoBehaviour methods

    void Awake()
    {
        fadeEventReceiver.FadeOutCallback = () =>
        {
            SceneManager.UnloadScene("ReviewDialog");
            // The unload comes first, then SuccessManager's scene change.
            SingletonMonoBehaviour<SuccessManager>.Instance.ChangeSceneStageSelect();
        };
    }

    #endregion

    public void Review(bool enabled)
    {
        AnalyticsManager.Review(SingletonMonoBehaviour<GameManager>.Instance.StageData, enabled);

        // 今回のアップデートだけ表示しないよう情報を保存
        DataManager.Save(Const.ReviewDisableTag, Application.version);

        // URLへ遷移
        if (enabled)
        {
            Application.OpenURL(Const.ReviewURL);
        }
    }

    void Update()
    {
        // 戻るボタンが押された時
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Review(false);
            canvasAnimator.SetTrigger("End");
        }
    }
}
