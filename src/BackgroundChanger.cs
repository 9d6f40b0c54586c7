/*
 * Blends the background materials between three texture sets as the horizontal scroll position
 * passes two thresholds. Start fills the _FirstTex, _SecondTex and _ThirdTex slots of every pack's
 * material from three asset bundles. It then snaps the blend to the band for the current position.
 * Update starts a half-second Lerp coroutine whenever the position crosses into another band. The
 * lerp field is both the band state and the live blend value, and each start stops the previous
 * coroutine so only one runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

/// <summary>
/// Pairs a material with the sprite name looked up in all three bundles.
/// </summary>
[Serializable]
public class BackgroundChangeMaterialPack
{
    public Material material;
    public string spriteName;
}

public class BackgroundChanger : MonoBehaviour
{
    public ScrollRect scrollRect;
    public BackgroundChangeMaterialPack[] materialPacks;

    float threshold40;
    float threshold80;
    float lerp;
    int material_TexLerp;

    Coroutine coroutine;

    void Awake()
    {
        material_TexLerp = Shader.PropertyToID("_TexLerp");

        // Maps stage indexes onto the scroll range as StageNode does (index / (StageCount - 1));
        // with 101 stages max is 100, giving 0.395 and 0.795, halfway between stages 39/40 and
        // 79/80.
        var max = GameDataManager.GameData.StageCount - 1;
        threshold40 = 39.5f / max;
        threshold80 = 79.5f / max;
    }

    void Start()
    {
        SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAsset("StageBackground/DayTime", assetLoader =>
        {
            foreach (var v in materialPacks)
            {
                v.material.SetTexture("_FirstTex", assetLoader.LoadAsset<Sprite>(v.spriteName).texture);
            }
        });
        SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAsset("StageBackground/Evening", assetLoader =>
        {
            foreach (var v in materialPacks)
            {
                v.material.SetTexture("_SecondTex", assetLoader.LoadAsset<Sprite>(v.spriteName).texture);
            }
        });
        SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAsset("StageBackground/Night", assetLoader =>
        {
            foreach (var v in materialPacks)
            {
                v.material.SetTexture("_ThirdTex", assetLoader.LoadAsset<Sprite>(v.spriteName).texture);
            }
        });

        this.CallWaitForOneFrame(() =>
        {
            var val = scrollRect.horizontalNormalizedPosition;
            if (val < threshold40)
            {
                lerp = 0f;
            }
            else if (val < threshold80)
            {
                lerp = 1f;
            }
            else
            {
                lerp = 2f;
            }

            // The first material's _TexLerp is read as the current blend; with a 0.01 s duration
            // the jump finishes on the first step whenever the smoothed frame time is at least
            // 0.01 s.
            if (Mathf.Abs(lerp - materialPacks[0].material.GetFloat(material_TexLerp)) > 0.1f)
            {
                if (coroutine != null)
                {
                    StopCoroutine(coroutine);
                }
                coroutine = StartCoroutine(Lerp(materialPacks[0].material, lerp, 0.01f));
            }
        });
    }

    void Update()
    {
        var val = scrollRect.horizontalNormalizedPosition;
        // StartCoroutine runs Lerp's first step at once, moving lerp off 0, 1 or 2 right away, so
        // the branch that fired does not fire again next frame.
        if (lerp <= 0f && threshold40 <= val && val <= threshold80)
        {
            lerp = 0f;
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
            coroutine = StartCoroutine(Lerp(materialPacks[0].material, 1f, 0.5f));
        }
        else if (1f <= lerp && val < threshold40)
        {
            lerp = 1f;
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
            coroutine = StartCoroutine(Lerp(materialPacks[0].material, 0f, 0.5f));
        }
        else if (lerp <= 1f && threshold80 <= val)
        {
            lerp = 1f;
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
            coroutine = StartCoroutine(Lerp(materialPacks[0].material, 2f, 0.5f));
        }
        else if (2f <= lerp && val < threshold80)
        {
            lerp = 2f;
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
            coroutine = StartCoroutine(Lerp(materialPacks[0].material, 1f, 0.5f));
        }
    }

    IEnumerator Lerp(Material m, float to, float duration)
    {
        // The start value comes from the passed material, but the result goes to every material
        // and to lerp; t passing 1 is harmless because Mathf.Lerp clamps.
        float from = m.GetFloat(material_TexLerp);

        float t = 0;
        while (t < 1)
        {
            t += Time.smoothDeltaTime / duration;
            lerp = Mathf.Lerp(from, to, t);
            foreach (var v in materialPacks)
            {
                v.material.SetFloat(material_TexLerp, lerp);
            }
            yield return null;
        }
    }
}
