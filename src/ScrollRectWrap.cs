/*
 * A ScrollRect that tracks whether a drag is under way. The flag is set on drag begin, cleared on
 * drag end and read through IsScroll.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ScrollRectWrap : UnityEngine.UI.ScrollRect
{
	bool isScroll;
	public bool IsScroll { get { return isScroll; } }

    public override void OnBeginDrag(PointerEventData eventData)
	{
		base.OnBeginDrag (eventData);
		isScroll = true;
	}

	public override void OnEndDrag(PointerEventData eventData)
	{
		base.OnEndDrag (eventData);
		isScroll = false;
	}
}
