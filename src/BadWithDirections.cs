/*
 * Tilts the camera by easing cameraRotateToZ over one unit of time while the ailment is active,
 * and on removal eases cameraRotateTo back to identity.
 */
using UnityEngine;


/// <summary>
/// 方向の悪い
/// </summary>
public class BadWithDirections : StatusAilment
{
#region components
    public RotateTo cameraRotateTo;
    public RotateToZ cameraRotateToZ;
#endregion

    public float rotateAngle = 30f;

    protected override void Initialize()
    {
        float angle = cameraRotateTo.transform.up.ToVector2().TargetAngle( Vector2.up );
        cameraRotateToZ.ChangeRotation( rotateAngle - angle, 1f, EasingType.Smooth );
    }

    protected override void Destruct()
    {
        cameraRotateTo.ChangeRotation( Quaternion.identity, 1f, EasingType.Linear );
    }
}
