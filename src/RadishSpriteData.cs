using UnityEngine;

/// <summary>
/// 大根の種類ごとの見た目
/// </summary>
public class RadishSpriteData : ScriptableObject
{
    public RadishType radishType;
    public bool isSudou;

    /// <summary>
    /// 緑の部分にヘアホールを出さない
    /// </summary>
    public bool skinTop;

    /// <summary>
    /// 白い部分にヘアホールを出さない
    /// </summary>
    public bool skinBottom;

    public Sprite stageSelectHage;
    public Sprite wig;
}
