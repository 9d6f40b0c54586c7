/*
 * Vector helpers: one coordinate replaced or added, the squared length, and the signed angle
 * to a direction.
 */
using UnityEngine;

static class VectorExtensions
{
    public static Vector2 ToVector2(this Vector3 v)
    {
        return new Vector2(v.x, v.y);
    }

    public static Vector3 AddX(this Vector3 v, float x)
    {
        v.x += x;
        return v;
    }

    public static Vector3 AddY(this Vector3 v, float y)
    {
        v.y += y;
        return v;
    }

    public static Vector2 AddY(this Vector2 v, float y)
    {
        v.y += y;
        return v;
    }

    public static Vector2 SetX(this Vector2 v, float x)
    {
        v.x = x;
        return v;
    }

    public static Vector2 SetY(this Vector2 v, float y)
    {
        v.y = y;
        return v;
    }

    public static Vector3 SetZ(this Vector3 v, float z)
    {
        v.z = z;
        return v;
    }

    /// <summary>
    /// 長さの二乗（平方根を取らない）
    /// </summary>
    public static float MagnitudeNotSqrt(this Vector2 v)
    {
        return v.x * v.x + v.y * v.y;
    }

    public static float MagnitudeNotSqrt(this Vector3 v)
    {
        return v.x * v.x + v.y * v.y + v.z * v.z;
    }

    /// <summary>
    /// targetからvまでの角度（度、反時計回りが正）。Z回転の角度と同じ向き
    /// </summary>
    public static float TargetAngle(this Vector2 v, Vector2 target)
    {
        return Vector2.SignedAngle(target, v);
    }
}
