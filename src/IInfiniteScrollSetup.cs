using UnityEngine;

/// <summary>
/// インターフェース
/// </summary>
public interface IInfiniteScrollSetup
{
	/// <summary>
	/// 全てのアイテムが生成完了したタイミングで呼ばれる関数
	/// </summary>
	void OnPostSetupItems();
	
	/// <summary>
	/// アイテムが更新されるタイミングで呼ばれる関数
	/// </summary>
	/// <param name="itemCount">生成時の通し番号(0からスタート)</param>
	/// <param name="obj">更新対象のオブジェクト</param>
	void OnUpdateItem(int itemCount, GameObject obj);
}
