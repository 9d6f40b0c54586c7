/*
 * Lets the ScrollRect on the same object overscroll past its ends up to fixed limits instead of
 * springing back. Near an end it switches Elastic movement to Unrestricted, clamps the content's x
 * to the limit and zeroes velocity; elsewhere it restores Elastic.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollOverLeft : MonoBehaviour
{
    public float limitLeft;
    public float limitRight;

    ScrollRect scrollRect;
    RectTransform content;

    void Awake()
    {
        scrollRect = GetComponent<ScrollRect>();
        content = scrollRect.content;
    }

    void Update()
    {
        if (scrollRect.horizontalNormalizedPosition < 0.1f)
        {
            if (scrollRect.movementType == ScrollRect.MovementType.Elastic)
            {
                scrollRect.movementType = ScrollRect.MovementType.Unrestricted;
            }
            if (content.anchoredPosition.x > limitLeft)
            {
                content.anchoredPosition = content.anchoredPosition.SetX(limitLeft);
                scrollRect.velocity = Vector2.zero;
            }
        }
        else if (limitRight > 0 && scrollRect.horizontalNormalizedPosition > 0.9f)
        {
            if (scrollRect.movementType == ScrollRect.MovementType.Elastic)
            {
                scrollRect.movementType = ScrollRect.MovementType.Unrestricted;
            }
            // The right stop is limitRight past the content width: width 3000 and limitRight 200
            // stop x at -3200; limitRight of 0 or less turns the right side off.
            if (content.anchoredPosition.x < -content.sizeDelta.x - limitRight)
            {
                content.anchoredPosition = content.anchoredPosition.SetX(-content.sizeDelta.x - limitRight);
                scrollRect.velocity = Vector2.zero;
            }
        }
        else
        {
            scrollRect.movementType = ScrollRect.MovementType.Elastic;
        }
    }
}
