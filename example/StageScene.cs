/*
 * The Stage scene as its scene file would hold it: GameManager, the radish with its scrolling
 * parts, the climbing saitou (StageSaitou) with its camera and ailments, the success and failed
 * results, the continue dialog and an event system, with the animation events' timings.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    static void RegisterStage()
    {
        Host.RegisterScene("Stage", StageScene);
    }

    static SpriteRenderer StageSprite(string name, Transform parent, float y = 0f, bool enabled = true)
    {
        var renderer = Add<SpriteRenderer>(name, parent);
        renderer.transform.localPosition = new Vector3(0f, y, 0f);
        renderer.enabled = enabled;
        return renderer;
    }

    /// <summary>A particle system; a template that the scripts copy removes its copies when they end.</summary>
    static ParticleSystem StageParticle(string name, Transform parent, bool template = false)
    {
        // Templates are created inactive; a non-template particle is active from the start.
        var particle = Add<ParticleSystem>(name, parent, !template);
        particle.gameObject.AddComponent<ParticleSystemRenderer>();
        // Only templates get the ParticleDestroyer, which their copies keep.
        if (template) particle.gameObject.AddComponent<ParticleDestroyer>();
        return particle;
    }

    static void StageScene()
    {
        // The saitou is built before the results, and the results and dialog come last, all hung
        // from the GameManager's fields.
        var game = Add<GameManager>("GameManager");
        Add<EventSystem>("EventSystem");

        // Camera.main when Stage is loaded alone; over Title the title camera stays first, and
        // TransitionManager gives it this size, so the fall line and the hairs' visible range agree
        var camera = MainCamera();
        camera.orthographicSize = 5.675f;
        var cameraObject = camera.gameObject;
        var shaker = cameraObject.AddComponent<TransformShaker>();
        var rotateTo = cameraObject.AddComponent<RotateTo>();
        var rotateToZ = cameraObject.AddComponent<RotateToZ>();
        // Both filters start disabled; the Wave and Confusion ailments receive them as their
        // cameraFilter.
        var waveFilter = cameraObject.AddComponent<CameraFilterPack_Distortion_Wave_Horizontal>();
        waveFilter.enabled = false;
        var dreamFilter = cameraObject.AddComponent<CameraFilterPack_Distortion_Dream2>();
        dreamFilter.enabled = false;
        // The sky is at the scene root and is handed to the saitou below.
        var sky = StageSprite("Sky", null);

        var hud = UI("Canvas");
        // The HUD's gorilla icon goes to the radish, which starts it disabled.
        StageRadish(Add<Image>("GorillaIcon", hud.transform));
        var saitou = StageSaitou(camera, shaker, rotateTo, rotateToZ, waveFilter, dreamFilter);
        saitou.sky = sky;
        game.saitou = saitou;
        game.successResult = StageSuccessResult().gameObject;
        game.failedResult = StageFailedResult(camera).gameObject;
        StageDialog();
    }

    static void StageRadish(Image gorillaIcon)
    {
        // All radish pieces and the root sprite are spaced by this height.
        const float RadishHeight = 10.24f; // the placeholder sprite's height
        var radish = Add<RadishManager>("RadishManager");
        var root = radish.transform;
        gorillaIcon.enabled = false;
        radish.gorillaIconImage = gorillaIcon;
        // three pieces a sprite height apart, the lowest below the screen: the first stage block
        // comes with the first piece that wraps to the top
        radish.radishSpriteRenderers = new SpriteRenderer[3];
        for (int i = 0; i < 3; i++)
        {
            // (i - 1) x 10.24 places the three pieces at y -10.24, 0 and 10.24.
            var piece = StageSprite("Radish" + i, root, (i - 1) * RadishHeight);
            StageSprite("Sprites", piece.transform);
            radish.radishSpriteRenderers[i] = piece;
        }
        var ground = Obj("Ground", root);
        // The radish's root is one more sprite height down, at -10.24 inside Ground.
        radish.groundSpriteRenderers = new[] { StageSprite("RadishRoot", ground.transform, -RadishHeight) };
        radish.groundObjects = new[] { ground.transform };
        // The three far backgrounds sit at the scene root, outside RadishManager.
        radish.farGroundObjects = new[] { "BackGroundBack", "BackGroundMiddle", "BackGroundFront" }
            .Select(name => StageSprite(name, null).transform).ToArray();
        // Wig, WigT, Tie and Light sit at y 0 and start with their renderers off.
        radish.wigSpriteRender = StageSprite("Wig", root, 0f, false);
        radish.wigTSpriteRender = StageSprite("WigT", root, 0f, false);
        radish.tieSpriteRender = StageSprite("Tie", root, 0f, false);
        radish.lightSpriteRender = StageSprite("Light", root, 0f, false);
        // ItemLevel and Sparrow come from the prefabs that RegisterPrefabs registers;
        // Resources.Load returns null for an unknown path, and GetComponent on null throws.
        radish.itemLevelPrefab = Resources.Load<GameObject>("ItemLevel").GetComponent<ItemLevel>();
        radish.sparrowPrefab = Resources.Load<GameObject>("Sparrow").GetComponent<Sparrow>();
        radish.sparrowView = Obj("SparrowView", root).transform;
    }

    static Saitou StageSaitou(Camera camera, TransformShaker shaker, RotateTo rotateTo, RotateToZ rotateToZ,
        CameraFilterPack_Distortion_Wave_Horizontal waveFilter, CameraFilterPack_Distortion_Dream2 dreamFilter)
    {
        var saitou = Add<Saitou>("StageSaitou");
        var body = saitou.transform;
        // The saitou starts 3.5 below the origin, with a 1.5 x 1.5 box.
        body.position = new Vector3(0f, -3.5f, 0f);
        saitou.gameObject.AddComponent<BoxCollider>().size = new Vector3(1.5f, 1.5f, 1f);
        var animator = saitou.saitouAnimator = saitou.gameObject.AddComponent<Animator>();
        // The rotate clip's end event comes at 1.5 s; fail, continue and return end at 1 s.
        Host.Tie(animator, "rotate", 1.5f, "eventRotateEnd");
        Host.Tie(animator, "fail", 1f, "eventFailEnd");
        Host.Tie(animator, "continue", 1f, "eventContinueEnd");
        Host.Tie(animator, "return", 1f, "eventReturnEnd");
        saitou.mainCamera = camera;
        saitou.cameraShaker = shaker;
        saitou.sweatObject = Obj("Sweat", body, false);
        saitou.withstandEffect = StageParticle("WithstandEffect", body);
        saitou.peEffect = StageParticle("PeEffect", body, true);
        saitou.haEffect = StageParticle("HaEffect", body, true);
        // The dead particle is a non-template at the scene root, built active and switched off on
        // the next line.
        saitou.deadParticle = StageParticle("DeadParticle", null).transform;
        saitou.deadParticle.gameObject.SetActive(false);
        saitou.hitEffectAnimator = Add<Animator>("HitEffect", null, false);
        // The hit effect starts inactive and hides itself 0.5 s into its Begin clip.
        Host.Tie(saitou.hitEffectAnimator, "Begin", 0.5f, go => go.SetActive(false));

        // the ailments, found by their type's name
        var smoke = StageParticle("Smoke", body, true);
        var light = StageParticle("LightParticle", body, true);
        // Each ailment is a child of the saitou named after its type and given the same two
        // particle templates.
        T Ailment<T>() where T : StatusAilment
        {
            var ailment = Add<T>(typeof(T).Name, body);
            ailment.smoke = smoke;
            ailment.lightParticle = light;
            return ailment;
        }
        // A single Default snapshot is handed to both Wave and Confusion.
        var defaultSnapshot = new AudioMixerSnapshot { name = "Default" };

        var darkness = Ailment<Darkness>();
        // Darkness gets an Animator with no clips tied.
        darkness.gameObject.AddComponent<Animator>();
        darkness.sanglass = StageSprite("Sunglasses", body, 0.3f, false);

        var fHair = Ailment<FHair>();
        fHair.bigHair = StageSprite("BigHair", body, 0.8f, false);
        fHair.fHairAnimator = Add<Animator>("FHairEffect", body, false);
        // The FHair effect starts inactive and hides itself 0.5 s into its end clip.
        Host.Tie(fHair.fHairAnimator, "end", 0.5f, go => go.SetActive(false));

        var wave = Ailment<Wave>();
        wave.cameraFilter = waveFilter;
        wave.defaultSnapshot = defaultSnapshot;
        wave.waveSnapshot = new AudioMixerSnapshot { name = "Wave" };

        var confusion = Ailment<Confusion>();
        confusion.cameraFilter = dreamFilter;
        confusion.confusionMixerGroup = new AudioMixerGroup { name = "Confusion" };
        confusion.defaultSnapshot = defaultSnapshot;
        confusion.confusionSnapshot = new AudioMixerSnapshot { name = "Confusion" };

        var badWithDirections = Ailment<BadWithDirections>();
        badWithDirections.cameraRotateTo = rotateTo;
        badWithDirections.cameraRotateToZ = rotateToZ;

        var overweight = Ailment<Overweight>();
        // FatEffect sits under the Overweight object itself.
        overweight.effect = StageParticle("FatEffect", overweight.transform);
        overweight.saitou = saitou;
        overweight.sudou = Obj("Sudou", body, false);

        // Slip and Roughness are given only the saitou.
        Ailment<Slip>().saitou = saitou;
        Ailment<Roughness>().saitou = saitou;
        return saitou;
    }

    static Button StageButton(string name, Transform parent, System.Action onClick)
    {
        var button = Button(name, parent, onClick);
        // The Stage buttons play "se_decide"; StageSelect and Option use "se_button".
        button.gameObject.AddComponent<ButtonEventReceiver>().onClickPlaySEFilename = "se_decide";
        return button;
    }

    static SuccessManager StageSuccessResult()
    {
        // Both results start inactive, as UI objects at the scene root.
        var success = UI("SuccessResult", null, false).AddComponent<SuccessManager>();
        var root = success.transform;
        success.sceneChanger = Add<SceneChanger>("SceneChanger", root);
        success.fadeEventReceiver = Fade("Fade", root, "FadeOut");
        success.canvasAnimator = success.gameObject.AddComponent<Animator>();
        // Chain: Close clip + 0.5 s sets FadeOut, whose clip sends EndFadeOut 0.5 s later, 1 s
        // after Close.
        Host.Tie(success.canvasAnimator, "Close", 0.5f, go => success.fadeEventReceiver.Animator.SetTrigger("FadeOut"));
        success.transitionAnimator = Add<Animator>("Transition", root);
        // The transition's start clip calls ChangeSceneLoadingStage 1 s in.
        Host.Tie(success.transitionAnimator, "start", 1f, go => success.ChangeSceneLoadingStage());
        success.timeRecordText = Label("TimeRecord", root);
        success.updateTimeRecord = UI("Record", root);
        success.hairEffect = Obj("HairEffect", root, false);
        var ad = success.nativeAdObject = UI("NativeAd", root);
        success.nativeAdImageL = Add<Image>("AdImageL", ad.transform);
        success.nativeAdImageR = Add<Image>("AdImageR", ad.transform);
        success.nativeAdTextL = Label("AdTextL", ad.transform);
        success.nativeAdTextR = Label("AdTextR", ad.transform);
        // ButtonNext and ButtonShare are stored as GameObjects.
        success.ButtonNext = StageButton("Next", root, success.ChangeSceneStageSelectOrReview).gameObject;
        success.ButtonShare = StageButton("Share", root, success.OnShare).gameObject;
        return success;
    }

    static FailedManager StageFailedResult(Camera camera)
    {
        var failed = UI("FailedResult", null, false).AddComponent<FailedManager>();
        var root = failed.transform;
        failed.sceneChanger = Add<SceneChanger>("SceneChanger", root);
        var fade = failed.fadeEventReceiver = Fade("Fade", root, "FadeOut");
        failed.canvasCamera = camera;
        failed.rectangleTransform = (RectTransform)UI("Rectangle", root).transform;
        failed.loadingStageTransitionAnimator = Add<Animator>("Transition", root);
        Host.Tie(failed.loadingStageTransitionAnimator, "start", 1f, go => failed.OnTransitionToLoadingStage());
        // The manager's method runs first, then the fade-out starts, whose end event is
        // EndFadeOut.
        StageButton("Retry", root, () => { failed.OnRetry(); fade.Animator.SetTrigger("FadeOut"); });
        StageButton("StageSelect", root, () => { failed.OnStageSelect(); fade.Animator.SetTrigger("FadeOut"); });
        // This button only calls OpenDeveloperStore; no fade starts.
        StageButton("DeveloperStore", root, failed.OpenDeveloperStore);
        var skipDialog = UI("SkipDialog", root, false);
        // Skip shows the dialog before OpenSkip; Cancel below hides it before CloseSkip; OK only
        // calls OnSkip.
        failed.skipButton = StageButton("Skip", root, () => { skipDialog.SetActive(true); failed.OpenSkip(); });
        StageButton("SkipOK", skipDialog.transform, failed.OnSkip);
        StageButton("SkipCancel", skipDialog.transform, () => { skipDialog.SetActive(false); failed.CloseSkip(); });
        return failed;
    }

    static void StageDialog()
    {
        var dialogs = Add<DialogManager>("DialogManager");
        // The yes/no dialog starts inactive under DialogManager.
        var dialog = UI("DialogYesNo", dialogs.transform, false);
        dialogs.dialog = dialog.AddComponent<DialogYesNo>();
        dialogs.titleText = Label("Title", dialog.transform);
        dialogs.messageText = Label("Message", dialog.transform);
        // OK and Cancel get no listener or sound receiver here, unlike the quit dialog's SEButtons
        // in StageSelect.
        dialogs.okButton = Add<Button>("OK", dialog.transform);
        dialogs.okText = Label("OKText", dialogs.okButton.transform);
        dialogs.cancelButton = Add<Button>("Cancel", dialog.transform);
        dialogs.cancelText = Label("CancelText", dialogs.cancelButton.transform);
        dialogs.closeText = Label("CloseText", dialog.transform);
    }
}
