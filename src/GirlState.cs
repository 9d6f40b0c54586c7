/*
 * Lists the girl character's states, from standing, climbing and holding on through death,
 * reaching the goal, continuing and retrying.
 */
using UnityEngine;

/// <summary>
/// 少女状態
/// </summary>
public enum GirlState
{
    Stand,         ///< 待機中
    Fall,          ///< 落下
    Climb,         ///< 上昇
    Withstand,     ///< 持っている
    FatigueWithstand, ///< 疲労しつつ持っている
    Dead,          ///< 死亡
    Goal,          ///< ゴール到着
    GoalGround,    ///< ゴール到着(地面へ移動)
    Continue,      ///< コンティニュー
    ReStart,       ///< リトライ
}
