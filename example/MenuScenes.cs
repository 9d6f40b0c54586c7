/*
 * What the LoadingStage, Option and ReviewDialog scene files would hold: the skit screen with its
 * characters, gauge, native ad and skit movie; the settings with the volume sliders and the skit
 * list; the review dialog. Each canvas's End plays its fade-out, whose end event is EndFadeOut.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void RegisterMenus()
    {
        Host.RegisterScene("LoadingStage", LoadingStageScene);
        Host.RegisterScene("Option", OptionScene);
        Host.RegisterScene("ReviewDialog", ReviewDialogScene);
    }

    // ---- LoadingStage ----
    static void LoadingStageScene()
    {
        MainCamera();
        // the transition canvas carries the manager: its opening ends in OnEndOpening, its closing in the scene change
        var manager = Add<LoadingStageManager>("Transition");
        manager.transitionAnimator = manager.gameObject.AddComponent<Animator>();
        Host.Tie(manager.transitionAnimator, "End", 1f, "OnEndOpening");
        Host.Tie(manager.transitionAnimator, "start", 1f, "OnChangeSceneStageSelect");

        manager.canvasAnimator = Add<Animator>("Canvas");
        var canvas = manager.canvasAnimator.transform;
        manager.gaugeImage = Add<Image>("Gauge", canvas).rectTransform;
        manager.gaugeImage.sizeDelta = new Vector2(400f, 20f);
        manager.saitoAnimator = Add<Animator>("Saito", canvas);
        manager.saitoText = Label("SaitoText", canvas);
        manager.sudoAnimator = Add<Animator>("Sudo", canvas);
        manager.sudoText = Label("SudoText", canvas);
        manager.manzaiStatus = Label("Status", canvas);
        manager.windowAnimator = Add<Animator>("Window", canvas);
        manager.nativeAdImage = Add<Image>("NativeAdImage", manager.windowAnimator.transform);
        manager.nativeAdText = Label("NativeAdText", manager.windowAnimator.transform);

        // the skit movie sits hidden (scale 0) in a frame that zooms in before it plays
        var screen = Add<LocalScaleTo>("MovieScreen", canvas);
        screen.transform.localScale = new Vector3(0f, 0f, 1f);
        manager.mediaPlayerController = Add<MediaPlayerCtrl>("Movie", screen.transform, false);
    }

    // ---- Option (additive over StageSelect) ----
    static void OptionScene()
    {
        var option = Add<OptionManager>("Option");
        option.fadeEventReceiver = Fade("OptionCanvas", null, "End");
        option.canvasAnimator = option.fadeEventReceiver.Animator;
        var canvas = option.canvasAnimator.transform;

        option.versionText = Label("Version", canvas);
        option.sliderBGM = Add<Slider>("BGMSlider", canvas);
        option.sliderSE = Add<Slider>("SESlider", canvas);
        foreach (var slider in new[] { option.sliderBGM, option.sliderSE })
            slider.gameObject.AddComponent<SliderEventReceiver>().onClickPlaySEFilename = "se_button";
        Button("Close", canvas, () => option.canvasAnimator.SetTrigger("End"))
            .gameObject.AddComponent<ButtonEventReceiver>().onClickPlaySEFilename = "se_button";

        var list = Add<ManzaiNameList>("ManzaiNameList", canvas);
        list.nodePrefab = Add<Text>("ManzaiName", canvas, false);
    }

    // ---- ReviewDialog (additive over the success result) ----
    static void ReviewDialogScene()
    {
        var review = Add<ReviewDialogManager>("ReviewDialog");
        review.fadeEventReceiver = Fade("ReviewCanvas", null, "End");
        review.canvasAnimator = review.fadeEventReceiver.Animator;
        var canvas = review.canvasAnimator.transform;

        Button("Yes", canvas, () => { review.Review(true); review.canvasAnimator.SetTrigger("End"); });
        Button("No", canvas, () => { review.Review(false); review.canvasAnimator.SetTrigger("End"); });
    }
}
