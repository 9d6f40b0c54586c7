/*
 * An asset holding the stage list, with counts derived by scanning it: the cleared stages, and the
 * stages whose state is Skipped or later, plus one. FindStageData runs the action only for an
 * in-range index. OnValidate keeps the stages sorted by asset name.
 */
using UnityEngine;
using System.Linq;
using System;

[CreateAssetMenu]
public class GameData : ScriptableObject
{
    public StageData[] stages;

    public int StageCount { get { return stages.Length; } }
    public int ClearedStageCount { get { return stages.ToList().Count(stage => stage.IsCleared); } }

    // Unlock済みのステージ（一つ先まで、今挑戦可能なステージは含まない）
    public int ViewedStageCount { get { return stages.ToList().Count(stage => stage.StageState >= StageState.Skipped) + 1; } }

    public void FindStageData(int index, Action<StageData> action)
    {
        if (index < 0 || stages.Length <= index)
        {
            return;
        }

        action(stages[index]);
    }
    
    void OnValidate()
    {
        // .stagesに割り当てられたすべてのStageDataを、名前順に並び変える
        stages = stages.OrderBy(stage => stage.name).ToArray();
    }
}
