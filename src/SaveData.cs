/*
 * Defines how a stage ended: failure by cause, with or without a continue, or a skip or a clear.
 * Also defines a stage's clear status, where None means unknown.
 */
using UnityEngine;

/// <summary>
/// ステージ結果状態
/// </summary>
public enum StageEndState
{
	FailedFall, ///< 失敗(落下)
	FailedObstacle, ///< 失敗(障害物)
	FailedGorilla, ///< 失敗(剛力)
	FailedContinueFall, ///< 失敗のちコンティニュー(落下)
	FailedContinueObstacle, ///< 失敗のちコンティニュー(障害物)
	FailedContinueGorilla, ///< 失敗のちコンティニュー(剛力)
	Skipped, ///< スキップ
	Cleared, ///< クリア
	PerfectCleared, ///< パーフェクトクリア
}

/// <summary>
/// ステージクリア状態を表す列挙体
/// </summary>
public enum StageState
{
	None, ///< 不明.
	NonCleared, ///< クリアしていない.
	Skipped, ///< スキップした.
	Cleared, ///< クリアした
}
