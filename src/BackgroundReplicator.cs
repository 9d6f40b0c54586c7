/*
 * Fills this object with copies of its first child laid side by side so the background spans the
 * whole scrolled stage range. Copies sit at multiples of the child's width, can alternate
 * horizontal mirroring, can get a vertically mirrored twin, and extra copies are added left of
 * zero.
 */
using UnityEngine;

[RequireComponent(typeof(ScrollBackground))]
public class BackgroundReplicator : MonoBehaviour
{
    public RectTransform node;
    public bool replaceFlipY;
    public bool replaceFlipX;

    void Awake()
    {
        var scrollBackground = GetComponent<ScrollBackground>();

        int stageCount = GameDataManager.GameData.StageCount;

        var nodeWidthBackground = transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.x;

        // Covers stageCount nodes at the ScrollBackground scale plus two spare; e.g. 100 stages ×
        // 200 width × 0.5 / 1000 = 10, so 12 copies.
        var nodeCount = (int)((stageCount * node.sizeDelta.x * scrollBackground.scale) / nodeWidthBackground) + 2;

        var source = transform.GetChild(0);
        for (int i = 0; i < nodeCount; i++)
        {
            bool flipX = replaceFlipX && (i % 2 == 0);

            Replace(source, i * nodeWidthBackground, flipX);
            if (replaceFlipY)
            {
                Replace(source, i * nodeWidthBackground, flipX).SetLocalScaleY(-1);
            }
        }
        Replace(source, -2 * nodeWidthBackground, replaceFlipX);
        if (replaceFlipY)
        {
            Replace(source, -2 * nodeWidthBackground, replaceFlipX).SetLocalScaleY(-1);
            Replace(source, -1 * nodeWidthBackground, false).SetLocalScaleY(-1);
        }
    }

    Transform Replace(Transform prefab, float positionX, bool flipX)
    {
        var obj = Object.Instantiate(prefab);
        obj.SetParentKeepState(transform);
        obj.localPosition = new Vector3(positionX, 0, 0);
        if (flipX) { obj.SetLocalScaleX(-1); }

        return obj;
    }
}
