/*
 * Lists the stage-loading phases: opening video, loading, waiting, load end, movie playback and
 * transition.
 */
using UnityEngine;

/// <summary>
/// ロード状態
/// </summary>
public enum LoadingStageState
{
    Opening,        ///< ロード前動画再生中
    Loading,        ///< ロード中
	LoadingWait,    ///< ロード待ち
    LoadEnd,        ///< ロード終了
    MoviePlayWaiting, ///< 動画再生待ち
    MoviePlaying,   ///< 動画をプレイ中
    MovieEnd,       ///< 動画再生終了
	Transition,	    ///< トランジション中
}
