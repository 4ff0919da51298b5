// Stand-in for the 2DxFX sprite-effect plug-in: the _2dxFX_* components the game uses, holding the fields it reads and writes.
using UnityEngine;

/// <summary>
/// Setting any field on these components changes nothing on screen, because no code passes the
/// values to a material or shader. The 2DxFX components instead drive a sprite shader from these
/// fields.
/// </summary>
public class _2dxFX_BlackHole : MonoBehaviour { public float Distortion; public float _Hole; public float Speed; }
public class _2dxFX_Blood : MonoBehaviour { public float TurnToLiquid; public float Heat; }
public class _2dxFX_Blur : MonoBehaviour { public float Blur; }
public class _2dxFX_CircleFade : MonoBehaviour { public float _Offset; }
public class _2dxFX_DesintegrationFX : MonoBehaviour { public float Desintegration; public Color _Color = Color.white; }
public class _2dxFX_DestroyedFX : MonoBehaviour { public float Destroyed; }
public class _2dxFX_Distortion : MonoBehaviour
{
    public bool AutoPlayWaveX;
    public bool AutoPlayWaveY;
    public float _DistanceX;
    public float _DistanceY;
}
public class _2dxFX_Fire : MonoBehaviour { public float _Alpha = 1f; }
public class _2dxFX_Frozen : MonoBehaviour { public float _Alpha = 1f; public float _Value2; }
public class _2dxFX_GoldFX : MonoBehaviour { }
public class _2dxFX_Ice : MonoBehaviour { public float _Alpha = 1f; public float _Value2; }
public class _2dxFX_IcedFX : MonoBehaviour { }
public class _2dxFX_Lightning : MonoBehaviour { }
public class _2dxFX_LightningBolt : MonoBehaviour { public float _Value2; }
public class _2dxFX_Liquid : MonoBehaviour { public float _Alpha = 1f; public float EValue; }
public class _2dxFX_Liquify : MonoBehaviour { public float TurnToLiquid; }
public class _2dxFX_NoiseAnimated : MonoBehaviour { public float Noise; }
public class _2dxFX_Outline : MonoBehaviour { public Color _ColorX = Color.white; }
public class _2dxFX_Pixel : MonoBehaviour { public float _Offset; }
public class _2dxFX_PixelDie : MonoBehaviour { public float _Value1; }
public class _2dxFX_PlasmaRainbow : MonoBehaviour { public float _Alpha = 1f; }
public class _2dxFX_SandFX : MonoBehaviour { public float _Alpha = 1f; public float Sand; }
public class _2dxFX_Shiny_Reflect : MonoBehaviour { }
public class _2dxFX_SkyCloud : MonoBehaviour
{
    public float _Alpha = 1f;
    public bool _AutoScrollX;
    public bool _AutoScrollY;
    public float _AutoScrollSpeedX;
    public float _Zoom = 1f;
    public float _Intensity;
}
public class _2dxFX_Slim : MonoBehaviour { public float TurnToLiquid; public float Heat; }
public class _2dxFX_Smoke : MonoBehaviour { public float _Alpha = 1f; public Color _Color1 = Color.white; public float _Value2; }
public class _2dxFX_StoneFX : MonoBehaviour { public float _Alpha = 1f; public float IntoStone; }
public class _2dxFX_Twist : MonoBehaviour { public float _Alpha = 1f; public float Distortion; }
public class _2dxFX_Waterfall : MonoBehaviour { public float _Alpha = 1f; public Color LightColor = Color.white; }
public class _2dxFX_WoodFX : MonoBehaviour { public float _Alpha = 1f; public float IntoWood; }
