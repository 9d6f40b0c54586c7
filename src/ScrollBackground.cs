/*
 * Moves this RectTransform horizontally with the ScrollRect content at scale times its x plus the
 * starting x, keeping y fixed; e.g. scale 0.5, content at -400 and start 100 give -100.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollBackground : MonoBehaviour
{
    public ScrollRect scrollRect;

    float offset;
    public float scale = 1f;

    void Awake()
    {
        offset = transform.localPosition.x;

        var rectTransform = GetComponent<RectTransform>();
        var pos = rectTransform.anchoredPosition;
        var targetRect = scrollRect.content;

        scrollRect.onValueChanged.AddListener(f =>
        {
            pos.x = targetRect.anchoredPosition.x * scale + offset;
            rectTransform.anchoredPosition = pos;
        });
    }
}
