// Stand-in for the Camera Filter Pack plug-in: the CameraFilterPack_* components TCameraFilter adds, holding their fields (Change* are static).
using UnityEngine;

/// <summary>
/// Each component here only holds fields and draws nothing, unlike the plug-in's filters, which
/// render their effect onto the camera image.
/// </summary>
public class CameraFilterPack_Atmosphere_Snow_8bits : MonoBehaviour { }
public class CameraFilterPack_Blur_BlurHole : MonoBehaviour { public float _Radius; }
public class CameraFilterPack_Blur_Focus : MonoBehaviour
{
    public float CenterX;
    public float CenterY;
    public float _Size;
    public float _Eyes;
    public static float ChangeCenterX;
    public static float ChangeCenterY;
    public static float ChangeSize;
    public static float ChangeEyes;
}
public class CameraFilterPack_Blur_Radial_Fast : MonoBehaviour { public static float ChangeValue; }
public class CameraFilterPack_Color_Invert : MonoBehaviour { }
public class CameraFilterPack_Distortion_Dissipation : MonoBehaviour { public static float ChangeValue; }
public class CameraFilterPack_Distortion_Dream2 : MonoBehaviour { }
public class CameraFilterPack_Distortion_Flag : MonoBehaviour { public float Distortion; }
public class CameraFilterPack_Distortion_ShockWave : MonoBehaviour
{
    public float PosX;
    public float PosY;
    public static float ChangeValue;
    public static float ChangeValue2;
}
public class CameraFilterPack_Distortion_Water_Drop : MonoBehaviour
{
    public float CenterX;
    public float CenterY;
    public static float ChangeCenterX;
    public static float ChangeCenterY;
}
public class CameraFilterPack_Distortion_Wave_Horizontal : MonoBehaviour { public static float ChangeWaveIntensity; }
public class CameraFilterPack_FX_EarthQuake : MonoBehaviour { }
public class CameraFilterPack_FX_Funk : MonoBehaviour { }
public class CameraFilterPack_FX_Hypno : MonoBehaviour { }
public class CameraFilterPack_FX_Plasma : MonoBehaviour { }
public class CameraFilterPack_Vision_Warp : MonoBehaviour { public static float ChangeValue; public static float ChangeValue2; }
public class CameraFilterPack_Vision_Warp2 : MonoBehaviour { public static float ChangeValue; public static float ChangeValue2; }
