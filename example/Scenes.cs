/*
 * What Unity's scene and prefab files would hold: each scene's GameObjects, their components,
 * wired public fields and animation-event timings, registered with the host.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Ties each scene name and prefab path to its builder; AppliStoreDialog and ShareDialog get
    /// empty builders, so loading them adds no objects.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene("Title", Title);
        RegisterPrefabs();
        RegisterStage();
        RegisterMenus();
        RegisterStageSelect();
        Host.RegisterScene("AppliStoreDialog", () => { });
        Host.RegisterScene("ShareDialog", () => { });
    }

    // ---- composition helpers ----
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // With worldPositionStays false the local values are kept, so the new object sits at its
        // parent's origin.
        if (parent != null) go.transform.SetParent(parent, false);
        // An object made inactive here does not run Awake on the components added to it until it
        // is activated.
        go.SetActive(active);
        return go;
    }

    public static GameObject UI(string name, Transform parent = null, bool active = true)
    {
        // UI objects are made with a RectTransform from the start, as layout and the casts in Rect
        // need.
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        // T derived from UIBehaviour (Image, Text, Button and the like) gets a RectTransform
        // object; Animator, Camera and the game's own components get a plain one.
        return (typeof(T).IsSubclassOf(typeof(UIBehaviour)) ? UI(name, parent, active) : Obj(name, parent, active)).AddComponent<T>();
    }

    public static Text Label(string name, Transform parent)
    {
        return Add<Text>(name, parent);
    }

    public static Button Button(string name, Transform parent, Action onClick, bool active = true)
    {
        var button = Add<Button>(name, parent, active);
        // The button keeps the passed Action in its own listener, wrapped in a lambda.
        button.onClick.AddListener(() => onClick());
        return button;
    }

    /// <summary>A fade whose fade-out clip (started by this trigger) ends in EndFadeOut.</summary>
    public static FadeEventReceiver Fade(string name, Transform parent, string fadeOutTrigger)
    {
        var fade = Add<FadeEventReceiver>(name, parent);
        // The fade-out event fires 0.5 s into the clip that fadeOutTrigger starts.
        Host.Tie(fade.Animator, fadeOutTrigger, 0.5f, "EndFadeOut");
        return fade;
    }

    public static Camera MainCamera(Transform parent = null)
    {
        var camera = Add<Camera>("Main Camera", parent);
        camera.gameObject.AddComponent<AudioListener>();
        // At z -10 the camera looks toward the sprites, which stay at z 0.
        camera.transform.localPosition = new Vector3(0f, 0f, -10f);
        return camera;
    }

    // ---- Title ----
    static void Title()
    {
        var camera = MainCamera();
        Add<EventSystem>("EventSystem");

        var title = Add<TitleManager>("TitleManager");
        title.openingAnimator = title.gameObject.AddComponent<Animator>();
        title.openingAnimator.enabled = false;
        title.activeObject = Obj("Climb");
        title.saitouAnimator = Add<Animator>("TitleSaitou", title.activeObject.transform);
        title.canvasAnimator = Add<Animator>("Canvas");

        var transition = Add<TransitionManager>("Transition");
        var transitionAnimator = transition.gameObject.AddComponent<Animator>();
        transition.obj = Obj("Lose", transition.transform);
        transition.mainCamera = camera;
        Host.Tie(transitionAnimator, "start", 1f, "endEventTransitionStart");
        Host.Tie(transitionAnimator, "start", 2f, "endEventTransitionEnd");

        var start = Button("Start", title.canvasAnimator.transform, () => transitionAnimator.SetTrigger("start"), false);
        // the opening shows the climbing saitou, then its end event starts the canvas, which shows the start button
        Host.Tie(title.openingAnimator, null, 1f, go => title.activeObject.SetActive(true));
        Host.Tie(title.openingAnimator, null, 4f, "EndTitleAnimation");
        Host.Tie(title.canvasAnimator, "start", 0.5f, go => start.gameObject.SetActive(true));
    }
}
