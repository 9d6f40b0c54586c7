/*
 * The StageSelect scene: the stage map (an InfiniteScroll of StageNode copies over a ScrollRectWrap),
 * its backgrounds, fade, mask and transition animators, the quit dialog and the map's buttons.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    static void RegisterStageSelect()
    {
        Host.RegisterScene("StageSelect", StageSelectScene);
    }

    static RectTransform Rect(GameObject go, float width, float height)
    {
        // The cast needs a RectTransform, so go must come from UI or from Add with a UIBehaviour
        // type; otherwise it throws an InvalidCastException.
        var rect = (RectTransform)go.transform;
        rect.sizeDelta = new Vector2(width, height);
        return rect;
    }

    static Button SEButton(string name, Transform parent, bool active = true)
    {
        var button = Add<Button>(name, parent, active);
        // The button's sound receiver plays "se_button".
        button.gameObject.AddComponent<ButtonEventReceiver>().onClickPlaySEFilename = "se_button";
        return button;
    }

    static void StageSelectScene()
    {
        MainCamera();
        var eventSystem = Add<EventSystem>("EventSystem");
        var sceneChanger = Add<SceneChanger>("SceneChanger");
        var canvas = UI("Canvas").transform;
        var shaker = canvas.gameObject.AddComponent<TransformShaker>();

        // fade: its clips end with the events FadeEventReceiver listens to
        var fade = Add<FadeManager>("Fade", canvas).gameObject;
        // The Animator is fetched, not added: it must already be on the object once FadeManager is
        // added, or fadeAnimator is null.
        var fadeEventReceiver = fade.AddComponent<FadeEventReceiver>();
        var fadeAnimator = fade.GetComponent<Animator>();
        // FadeIn and FadeOut each send their end event 0.5 s in.
        Host.Tie(fadeAnimator, "FadeIn", 0.5f, "EndFadeIn");
        Host.Tie(fadeAnimator, "FadeOut", 0.5f, "EndFadeOut");

        // the map: a scroll whose content holds the recycled stage nodes
        var scroll = Add<ScrollRectWrap>("Scroll", canvas);
        // A 640 x 1136 viewport; the content starts 0 wide and 1136 tall.
        Rect(scroll.gameObject, 640f, 1136f);
        scroll.content = Rect(UI("Content", scroll.transform), 0f, 1136f);
        var infiniteScroll = scroll.gameObject.AddComponent<InfiniteScroll>();
        scroll.gameObject.AddComponent<StageNodeScrollSetup>();
        var scrollOverLeft = scroll.gameObject.AddComponent<ScrollOverLeft>();
        // ScrollOverLeft gets limits of 200 on the left and 400 on the right.
        scrollOverLeft.limitLeft = 200f;
        scrollOverLeft.limitRight = 400f;
        // The two ground images are filled by the AssetBundleLoader and handed to the manager.
        var grounds = new[] { UI("Ground1", scroll.content), UI("Ground2", scroll.content) };
        foreach (var ground in grounds) ground.AddComponent<Image>();

        // the stage node template (the InfiniteScroll's item base)
        var node = UI("StageNode", scroll.content, false).AddComponent<StageNode>();
        infiniteScroll.itemBase = Rect(node.gameObject, 200f, 800f);
        // Scene-wide references set on the template, as scene references on a prefab are.
        node.sceneChanger = sceneChanger;
        node.fadeEventReceiver = fadeEventReceiver;
        node.scrollRect = scroll;
        node.radishRoot = Add<Image>("Radish", node.transform);
        Rect(node.radishRoot.gameObject, 200f, 600f);
        node.button = SEButton("StageButton", node.transform);
        Rect(node.button.gameObject, 200f, 100f);
        node.stageNumberingText = Label("Numbering", node.transform);
        node.stageNumberingText.gameObject.AddComponent<AnimateHierarchyOrder>();
        node.clearEffect = Obj("ClearEffect", node.transform);
        node.perfectClearEffect = Obj("PerfectClearEffect", node.transform);
        node.wig = Add<Image>("Wig", node.transform);
        node.hageParticle = Add<ParticleSystem>("HageParticle", node.transform);
        // The Animator is fetched, so StageNode must already bring one; the Clear clip sends
        // eventWigClear 1 s in.
        Host.Tie(node.GetComponent<Animator>(), "Clear", 1f, "eventWigClear");

        // backgrounds: time of day by scroll position, tiles replicated along the map
        var changer = Add<BackgroundChanger>("BackgroundChanger", canvas);
        changer.scrollRect = scroll;
        // Two packs, each pairing a material with the sprite name it is used for.
        changer.materialPacks = new[]
        {
            new BackgroundChangeMaterialPack { material = new Material { name = "Sky" }, spriteName = "Sky" },
            new BackgroundChangeMaterialPack { material = new Material { name = "Town" }, spriteName = "Town" },
        };
        var background = UI("Background", canvas);
        var scrollBackground = background.AddComponent<ScrollBackground>();
        scrollBackground.scrollRect = scroll;
        // The background moves with the scroll at scale 0.5.
        scrollBackground.scale = 0.5f;
        var replicator = background.AddComponent<BackgroundReplicator>();
        // The replicator takes the node template's RectTransform; replaceFlipX is on.
        replicator.node = infiniteScroll.itemBase;
        replicator.replaceFlipX = true;
        // A 1024 x 1136 tile under the background.
        Rect(UI("Tile", background.transform), 1024f, 1136f).gameObject.AddComponent<Image>();

        var loader = Add<AssetBundleLoader>("AssetBundleLoader");
        // One bundle, "StageSelect": its "Ground" asset goes as an Image to both ground objects.
        loader.assetBundleInfos = new[]
        {
            new AssetBundleInfo
            {
                assetBundlePath = "StageSelect",
                loadPacks = new[] { new AssetBundleLoadPack { assetName = "Ground", targetAssetType = TargetAssetType.Image, targetObjects = grounds } },
            },
        };

        // overlay, mask and transition
        var overrap = UI("CanvasOverrap", canvas, false);
        var mask = Add<Animator>("Mask", canvas);
        // the mask clip from LoadingStage ends by turning input back on
        Host.Tie(mask, "TransitionFromLoadingStage", 1f, go => eventSystem.enabled = true);
        var transition = Add<Animator>("Transition", canvas);

        var manager = Add<StageSelectManager>("StageSelectManager");
        manager.sceneChanger = sceneChanger;
        manager.eventSystem = eventSystem;
        manager.fadeEventReceiver = fadeEventReceiver;
        manager.infiniteScroll = infiniteScroll;
        manager.scrollRect = scroll;
        manager.shaker = shaker;
        manager.canvasOverrap = overrap;
        manager.grounds = new[] { grounds[0].transform, grounds[1].transform };
        manager.maskAnimator = mask;
        manager.transitionAnimator = transition;
        // The Mic button starts inactive.
        manager.micButton = SEButton("Mic", canvas, false);
        manager.scrollOverLeft = scrollOverLeft;

        // The listeners are added after SEButton's receiver, so each press also plays "se_button".
        SEButton("ScrollToBegin", canvas).onClick.AddListener(manager.OnScrollToBegin);
        SEButton("ScrollToEnd", canvas).onClick.AddListener(manager.OnScrollToEnd);
        SEButton("Settings", canvas).onClick.AddListener(manager.OpenSettings);
        SEButton("AppliStore", canvas).onClick.AddListener(manager.OpenAppliStoreDialog);

        // the quit dialog
        var dialogs = Add<DialogManager>("DialogManager", canvas);
        // The quit dialog starts inactive under the canvas; its OK and Cancel are sound buttons.
        dialogs.dialog = Add<DialogYesNo>("Dialog", canvas, false);
        var dialog = dialogs.dialog.transform;
        dialogs.titleText = Label("Title", dialog);
        dialogs.messageText = Label("Message", dialog);
        dialogs.closeText = Label("CloseText", dialog);
        dialogs.okButton = SEButton("OK", dialog);
        dialogs.okText = Label("OKText", dialogs.okButton.transform);
        dialogs.cancelButton = SEButton("Cancel", dialog);
        dialogs.cancelText = Label("CancelText", dialogs.cancelButton.transform);
    }
}
