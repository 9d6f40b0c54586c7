// Stand-in for the camera filter plug-in: screen effect components that only hold their settings.
using UnityEngine;

public class CameraFilterPack_Distortion_Dream2 : MonoBehaviour
{
    public float Distortion;
    public float Length;
}

public class CameraFilterPack_Distortion_Wave_Horizontal : MonoBehaviour
{
    public float Length;
}
