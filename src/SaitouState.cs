/*
 * Lists the boy character's states, which are the same set of values as GirlState, from standing
 * to retrying.
 */
using UnityEngine;

/// <summary>
/// 少年状態
/// </summary>
public enum SaitouState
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
