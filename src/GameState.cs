/*
 * Lists the game's flow states, from title and opening through play, pause and continue to
 * endings, results and scene change.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public enum GameState
{
    Title, ///< タイトル中
    DestroyTitle, ///< あぁ展開演出(タイトル消去)
    Opening, ///< オープニング中
    Main, ///< メインゲーム中
	Pause, ///< ポーズ中
	Continue, ///< コンティニュー
    FailedEnding, ///< 失敗エンディング
    FailedResult, ///< 失敗リザルト
    GoalEnding, ///< クリアエンディング
    GoalResult, ///< クリアリザルト
	ChangeScene, ///< シーン切り替え中
}
