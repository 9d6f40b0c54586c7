/*
 * Recycles a few copies of an item template along a horizontal scroll content: each copy shows
 * the item index under its place, and every IInfiniteScrollSetup beside it is told when a copy
 * takes a new index.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class InfiniteScroll : MonoBehaviour
{
	/// 使い回すアイテムのひな形
	public RectTransform itemBase;
	/// 生成するアイテムの数
	public int instantiateItemCount = 9;
	/// アイテムの間隔
	public float itemWidth = 200f;
	/// 最初のアイテムの位置
	public float offset;

	RectTransform content;
	IInfiniteScrollSetup[] setups;
	RectTransform[] items;
	int[] itemIndexes;

	void Awake()
	{
		content = GetComponent<ScrollRect>().content;
		setups = GetComponents<IInfiniteScrollSetup>();
		itemBase.gameObject.SetActive(false);
		items = new RectTransform[instantiateItemCount];
		itemIndexes = new int[instantiateItemCount];
		for (int i = 0; i < instantiateItemCount; i++)
		{
			items[i] = Instantiate(itemBase, content);
			items[i].gameObject.SetActive(true);
			itemIndexes[i] = int.MinValue;
		}
		foreach (var setup in setups) setup.OnPostSetupItems();
	}

	void Update()
	{
		var first = Mathf.FloorToInt((-content.anchoredPosition.x - offset) / itemWidth) - instantiateItemCount / 2 + 1;
		for (int index = first; index < first + instantiateItemCount; index++)
		{
			var slot = ((index % instantiateItemCount) + instantiateItemCount) % instantiateItemCount;
			if (itemIndexes[slot] == index) continue;
			itemIndexes[slot] = index;
			items[slot].anchoredPosition = new Vector2(offset + itemWidth * index, items[slot].anchoredPosition.y);
			foreach (var setup in setups) setup.OnUpdateItem(index, items[slot].gameObject);
		}
	}

	/// <summary>
	/// index番目を表示しているアイテム（表示していなければnull）
	/// </summary>
	public GameObject GetItem(int index)
	{
		var slot = System.Array.IndexOf(itemIndexes, index);
		return slot < 0 ? null : items[slot].gameObject;
	}
}
