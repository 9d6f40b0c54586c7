/*
 * Sizes the stage map's scroll content to the stage count and hands each recycled item to its
 * StageNode.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(InfiniteScroll))]
public class StageNodeScrollSetup : MonoBehaviour, IInfiniteScrollSetup
{
	public void OnPostSetupItems()
	{
		var scroll = GetComponent<InfiniteScroll>();
		var rect = GetComponent<RectTransform>();
		var content = GetComponent<ScrollRect>().content;
		content.sizeDelta = new Vector2(scroll.itemWidth * (GameDataManager.GameData.StageCount - 1) + rect.sizeDelta.x, content.sizeDelta.y);
		scroll.offset = rect.sizeDelta.x / 2f;
	}

	public void OnUpdateItem(int itemCount, GameObject obj)
	{
		var inRange = 0 <= itemCount && itemCount < GameDataManager.GameData.StageCount;
		obj.SetActive(inRange);
		if (inRange) obj.GetComponent<StageNode>().UpdateItem(itemCount);
	}
}
