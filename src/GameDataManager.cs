/*
 * Gives static access to the game data asset, which is loaded once from Resources and then cached.
 * From its stage list it derives the first stage to show and the total clear count. It also keeps
 * saved per-id counts of how often each manzai has been shown.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// ステージ一覧と進行状況
/// </summary>
public static class GameDataManager
{
    static GameData gameData;

    public static GameData GameData
    {
        get
        {
            if (gameData == null)
            {
                gameData = Resources.Load<GameData>("GameData");
            }
            return gameData;
        }
    }

    public static int TotalClearCount { get { return GameData.ClearedStageCount; } }

    public static StageData LastStage()
    {
        return GameData.stages[GameData.StageCount - 1];
    }

    /// <summary>
    /// まだクリアもスキップもしていない最初のステージ（全て済みなら最後のステージ）
    /// </summary>
    public static StageData FirstViewStageData()
    {
        // Relies on the StageState order: states below Skipped count as not done. When every stage
        // is done, FirstOrDefault gives null and the last stage is used.
        return GameData.stages.FirstOrDefault(stage => stage.StageState < StageState.Skipped) ?? LastStage();
    }

    /// <summary>
    /// 漫才IDごとの表示回数（0番は未使用）
    /// </summary>
    public static List<int> LoadShowedManzaiIndexList()
    {
        var list = new List<int> { 0 };
        foreach (var param in Resources.Load<ManzaiData>("ExcelData/ManzaiData").param)
        {
            list.Add(DataManager.Load("ShowedManzai" + param.id, 0));
        }
        return list;
    }

    public static void AddShowedManzaiIndex(int id)
    {
        DataManager.Save("ShowedManzai" + id, DataManager.Load("ShowedManzai" + id, 0) + 1);
    }
}
