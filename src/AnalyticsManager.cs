/*
 * Sends named Unity Analytics custom events, each built from one static dictionary that every
 * method clears and refills before sending. Stage events label the stage with its
 * StageNumberingAnalytics value. Initialize records the app version and the results of the genuine
 * check, and the store and review events add a transition flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Analyticsイベントを送信するManager
/// </summary>
public static class AnalyticsManager
{
    private static Dictionary<string, object> analysisParametersDic = new Dictionary<string, object>();


    /// <summary>
    /// 初期化：アプリ起動した時（Toolなどからスタートした時は呼ばれない）
    /// </summary>
    public static void Initialize()
    {
        // Clearing first keeps keys from the previous event out of this one and avoids the
        // duplicate-key exception that Add throws.
        analysisParametersDic.Clear();
        // The version is sent as text, with "Ver " placed before Application.version.
        analysisParametersDic.Add("Version", string.Format("Ver {0}", Application.version));
        analysisParametersDic.Add("Genuine", Application.genuine);
        analysisParametersDic.Add("GenuineCheckAvailable", Application.genuineCheckAvailable);
        Analytics.CustomEvent("Initialize", analysisParametersDic);
    }
    /// <summary>
    /// ステージ開始：ステージを開始した時（難易度選択などをした時）
    /// </summary>
    public static void StageBegin(StageData stageData)
    {
        analysisParametersDic.Clear();
        analysisParametersDic.Add("StageName", stageData.StageNumberingAnalytics);
        Analytics.CustomEvent("StageBegin", analysisParametersDic);
    }

    /// <summary>
    /// ステージ終了：ステージが終了した時
    /// </summary>
    public static void StageEnd(StageData stageData, StageEndState state)
    {
        analysisParametersDic.Clear();
        analysisParametersDic.Add("StageName", stageData.StageNumberingAnalytics);
        // The end state is sent as its enum name through ToString.
        analysisParametersDic.Add("State", state.ToString());
        Analytics.CustomEvent("StageEnd", analysisParametersDic);
    }

    /// <summary>
    /// レビュー：審査用アプリであるか確認した時
    /// </summary>
    public static void Review(StageData stageData, bool transition)
    {
        analysisParametersDic.Clear();
        analysisParametersDic.Add("StageName", stageData.StageNumberingAnalytics);
        // Transition is sent as a bool, not as text.
        analysisParametersDic.Add("Transition", transition);
        Analytics.CustomEvent("Review", analysisParametersDic);
    }


    /// <summary>
    /// 開発者ストア：開発者ストアポップアップを開いた時
    /// </summary>
    public static void DeveloperStore(StageData stageData)
    {
        analysisParametersDic.Clear();
        analysisParametersDic.Add("StageName", stageData.StageNumberingAnalytics);
        Analytics.CustomEvent("DeveloperStore", analysisParametersDic);
    }

    /// <summary>
    /// アプリストア：ストアのポップアップを開いた時
    /// </summary>
    public static void AppliStore(string appliName, bool transition)
    {
        analysisParametersDic.Clear();
        analysisParametersDic.Add("AppliName", appliName);
        analysisParametersDic.Add("Transition", transition);
        Analytics.CustomEvent("AppliStore", analysisParametersDic);
    }

    /// <summary>
    /// シェア：シェアを開いた時
    /// </summary>
    public static void Share(StageData stageData)
    {
        analysisParametersDic.Clear();
        analysisParametersDic.Add("StageName", stageData.StageNumberingAnalytics);
        Analytics.CustomEvent("Share", analysisParametersDic);
    }


}
