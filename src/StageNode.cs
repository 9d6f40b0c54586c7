/*
 * Drives one stage button in the stage-select list. UpdateItem decides whether a stage index is
 * revealed, and Initialize binds that stage's sprites, click handler and clear effects. A click
 * saves the stage to LocalCacheManager, scrolls the list to the node's normalized position and
 * starts a fade-out whose callback loads the Stage scene. PlayAnimationAppear reuses the stageData
 * stored by the last Initialize, so Initialize must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Animator))]
public class StageNode : MonoBehaviour
{
    public SceneChanger sceneChanger;
    public FadeEventReceiver fadeEventReceiver;
    public ScrollRect scrollRect;
    public Image radishRoot;
    public Button button;
    public Text stageNumberingText;
    public GameObject clearEffect;
    public GameObject perfectClearEffect;
    public Image wig;
    public ParticleSystem hageParticle;

    StageData stageData;
    Animator animator;

    List<GameObject> centerImages = new List<GameObject>();
    int viewedStageCount;

    int beforeSetIndex;

    void Awake()
    {
        animator = GetComponent<Animator>();
        viewedStageCount = GameDataManager.GameData.ViewedStageCount;
    }

    public void UpdateItem(int index)
    {
        bool isShow = index < viewedStageCount;
        // The newest viewed stage stays hidden while a clear index is cached without an override
        // flag, or while a skip index is cached.
        if (index == viewedStageCount - 1)
        {
            if (
                (LocalCacheManager.Exists(Const.StageClearIndexTag) &&
                    !LocalCacheManager.Exists(Const.StageClearOverrideFlagTag))
            ||
                (LocalCacheManager.Exists(Const.StageSkipIndexTag))
            )
            {
                isShow = false;
            }
        }

        // beforeSetIndex starts at 0, so the first UpdateItem moves the node to sibling 10;
        // afterwards the same or a higher index goes to 10, a lower one to 0.
        if (beforeSetIndex <= index)
        {
            transform.SetSiblingIndex(10);
        }
        else
        {
            transform.SetSiblingIndex(0);
        }
        Initialize(index, GameDataManager.GameData.stages[index], isShow);
    }

    public void Initialize(int index, StageData stageData, bool isShow)
    {
        beforeSetIndex = index;
        this.stageData = stageData;

        float horizontalNormalizedPosition;

        // Index 0 is handled apart, so a single-stage list never divides by zero; otherwise e.g.
        // index 25 of 101 stages gives 25 / 100 = 0.25.
        switch (index)
        {
            case 0: horizontalNormalizedPosition = 0f; break;
            default:
                if (index == GameDataManager.GameData.StageCount - 1)
                {
                    horizontalNormalizedPosition = 1f;
                }
                else
                {
                    horizontalNormalizedPosition = (float)index / (GameDataManager.GameData.StageCount - 1);
                }
                break;
        }

        radishRoot.sprite = stageData.RadishSpriteData.stageSelectHage;
        // Initialize runs again each time the node is reused; without clearing, one click would
        // fire every earlier stage's handler.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() =>
        {
            LocalCacheManager.Save(Const.SelectStageTag, stageData);
            animator.SetTrigger("Select");
            StartCoroutine(Scroll(horizontalNormalizedPosition, 0.5f));

            fadeEventReceiver.Animator.SetTrigger("FadeOut");
            fadeEventReceiver.FadeOutCallback = () =>
            {
                sceneChanger.ImmidiateChangeScene("Stage");
            };
        });

        // Button height is matched to the radish image height, width kept.
        var size = radishRoot.GetComponent<RectTransform>().sizeDelta.y;
        var rect = button.GetComponent<RectTransform>();
        rect.sizeDelta = rect.sizeDelta.SetY(size);

        animator.SetBool("NonClear", !isShow);
        InitializeRadishImage(stageData, isShow);
    }

    IEnumerator Scroll(float horizontalNormalizedPosition, float duration)
    {
        float source = scrollRect.horizontalNormalizedPosition;
        float t = 0;
        while (t < 1)
        {
            t += Time.smoothDeltaTime / duration;
            // Eases from the current position through the Smooth01 curve over duration seconds.
            scrollRect.horizontalNormalizedPosition = Mathf.Lerp(source, horizontalNormalizedPosition, AnimationCurveExtensions.Smooth01.Evaluate(t));
            yield return null;
        }
    }

    void InitializeRadishImage(StageData stageData, bool isShow)
    {
        foreach (var v in centerImages)
        {
            Object.Destroy(v);
        }
        centerImages.Clear();

        stageNumberingText.gameObject.SetActive(isShow);
        wig.sprite = stageData.RadishSpriteData.wig;
        // Shown stages follow IsCleared: cleared shows effects and particles and drops the wig;
        // hidden stages show no effects, keep the wig and disable the button.
        if (isShow)
        {
            stageNumberingText.GetComponent<AnimateHierarchyOrder>().UpdateOrder(100000);
            clearEffect.SetActive(stageData.IsCleared);
            perfectClearEffect.SetActive(stageData.IsCleared);
            wig.enabled = !stageData.IsCleared;
            stageNumberingText.text = stageData.StageNumberingV;
            if (stageData.IsCleared)
            {
                hageParticle.Play();
            }
            else
            {
                hageParticle.Stop();
            }
        }
        else
        {
            clearEffect.SetActive(false);
            perfectClearEffect.SetActive(false);
            wig.enabled = true;
            hageParticle.Stop();
        }
        button.interactable = isShow;
    }

    public void PlayAnimationClear()
    {
        clearEffect.SetActive(true);
        perfectClearEffect.SetActive(true);
        animator.SetTrigger("Clear");
    }

    public void PlayAnimationHide()
    {
        // Only the animator bool changes; effects and button state are left as they are.
        animator.SetBool("NonClear", true);
    }

    public void PlayAnimationAppear()
    {
        InitializeRadishImage(stageData, true);
        animator.SetTrigger("Appear");

        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("Sounds/SE/se_stageAppear");
        StartCoroutine(Appear());
    }

    IEnumerator Appear()
    {
        // NonClear is cleared one frame after the Appear trigger, not in the same call.
        yield return null;
        animator.SetBool("NonClear", false);
    }

    public void eventWigClear()
    {
        wig.enabled = false;
    }
}
