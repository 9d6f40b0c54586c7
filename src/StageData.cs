/*
 * Describes one stage asset: its goal height, radish look, block prefabs, sparrow count and
 * gorilla settings. Numbering, labels and a clear state are derived from the stage's place in
 * GameData.stages. The clear state is not stored in the asset but saved per index through
 * DataManager.
 */
using UnityEngine;

/// <summary>
/// ステージデータ（GameData.stagesの一要素）
/// </summary>
public class StageData : ScriptableObject
{
    /// <summary>
    /// ゴールまでの高さ
    /// </summary>
    [SerializeField]
    float height;

    /// <summary>
    /// 大根の見た目
    /// </summary>
    [SerializeField]
    RadishSpriteData radishSpriteData;

    /// <summary>
    /// 下から順に並ぶステージブロック
    /// </summary>
    public GameObject[] stageBlockPrefabs;

    /// <summary>
    /// ステージブロックに重ねる状態異常ブロック（nullはなし）
    /// </summary>
    public GameObject[] statusAilmentBlockPrefabs;

    public int sparrowCount;
    public bool enabledGorilla;
    public int gorillaSpeedLevel;

    /// <summary>
    /// Found by a linear search of the stage list on each access. A stage missing from the list
    /// gives -1, so its numbering is 0.
    /// </summary>
    public int Index { get { return System.Array.IndexOf(GameDataManager.GameData.stages, this); } }
    public int StageNumbering { get { return Index + 1; } }
    public string StageNumberingH { get { return string.Format("第{0}面", StageNumbering); } }
    public string StageNumberingV { get { return string.Format("第\n{0}\n面", StageNumbering); } }
    /// <summary>
    /// Pads the number to three digits, so stage 7 gives Stage007.
    /// </summary>
    public string StageNumberingAnalytics { get { return string.Format("Stage{0:000}", StageNumbering); } }
    public bool IsLastStage { get { return Index == GameDataManager.GameData.StageCount - 1; } }
    public bool IsSkippable { get { return !IsCleared && !IsLastStage; } }

    /// <summary>
    /// クリア状態（ステージごとにセーブされる）
    /// </summary>
    public StageState StageState
    {
        // Saved as an int under StageState plus the index, for example StageState0, defaulting to
        // NonCleared.
        get { return (StageState)DataManager.Load("StageState" + Index, (int)StageState.NonCleared); }
        set { DataManager.Save("StageState" + Index, (int)value); }
    }

    public bool IsCleared { get { return StageState == StageState.Cleared; } }
    public float Height { get { return height; } }
    public int StageBlockCount { get { return stageBlockPrefabs.Length; } }
    public int StatusAilmentBlockCount { get { return statusAilmentBlockPrefabs.Length; } }
    public RadishSpriteData RadishSpriteData { get { return radishSpriteData; } }
}
