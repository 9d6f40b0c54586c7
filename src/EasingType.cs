/// <summary>
/// Names the easing curves: linear, or a smooth acceleration.
/// </summary>
public enum EasingType
{
    Linear, // 線形
    Smooth, // 滑らか加速
}
