/*
 * Runs a circular fade over the screen, centered on a world point. FaderIn shrinks the opening
 * until the mask is fully black and leaves it shown. FaderOut grows the opening, then hides the
 * mask and can show the control plane. Both stop any running fade, activate the mask and move it
 * to the last sibling so it draws over the other UI. The coroutine tracks the point every frame
 * and drives the effect's _Offset between -0.2 and 0.5.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

//* 地圖的圓形轉場：以地圖上的一點為中心收起 (FaderIn) / 打開 (FaderOut)，做法同 TCurtainScript
public class TCircle_Mask : MonoBehaviour
{
    private static TCircle_Mask FInstance;
    public static TCircle_Mask Instance
    {
        get
        {
            return FInstance;
        }
    }

    private Image Mask_Image;
    private _2dxFX_CircleFade F2dxFX_CircleFade;

    void Awake()
    {
        FInstance = this;
        Mask_Image = THelper.GetChild_Component<Image>(gameObject, "Mask_Image");
        F2dxFX_CircleFade = Mask_Image.gameObject.GetComponent<_2dxFX_CircleFade>();
    }

    void OnDestroy()
    {
        FInstance = null;
    }

    // 全黑
    public void Mask()
    {
        StopAllCoroutines();
        F2dxFX_CircleFade._Offset = -0.2f;
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
    }

    public void Hiden()
    {
        gameObject.SetActive(false);
    }

    // 收起：圓圈縮到 _position 後保持全黑
    public void FaderIn(Vector3 _position, float _time = 0.5f)
    {
        StopAllCoroutines();
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
        StartCoroutine(OnCoroutine_Fader(_position, _time, true, false));
    }

    // 打開：從 _position 展開後隱藏，_show_control_plane 時顯示操作面板
    public void FaderOut(Vector3 _position, float _time, bool _show_control_plane = false)
    {
        StopAllCoroutines();
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
        StartCoroutine(OnCoroutine_Fader(_position, _time, false, _show_control_plane));
    }
    public void FaderOut(Vector3 _position, bool _show_control_plane)
    {
        FaderOut(_position, 0.5f, _show_control_plane);
    }

    private IEnumerator OnCoroutine_Fader(Vector3 _position, float _time, bool _fader_in, bool _show_control_plane)
    {
        // realtimeSinceStartup keeps the fade moving even when Time.timeScale is zero.
        float _t0 = Time.realtimeSinceStartup;
        while (true)
        {
            float _t = Time.realtimeSinceStartup - _t0;
            if (_t >= _time)
            {
                _t = _time;
            }

            // 地圖上的點 → 畫面 (1280 x 800) 的位置
            Vector3 _vec = Camera.main.WorldToScreenPoint(_position);
            // Screen pixels are rescaled to a 1280 × 800 reference and shifted so the screen
            // center becomes the origin. On a 2560 × 1600 screen, pixel (1280, 800) becomes (0,
            // 0).
            _vec.x *= 1280f / Screen.width;
            _vec.y *= 800f / Screen.height;
            _vec.x -= 1280 / 2;
            _vec.y -= 800 / 2;
            Mask_Image.GetComponent<RectTransform>().anchoredPosition = _vec;

            // FaderIn runs from 0.5 at t = 0 to -0.2 at t = _time, ending on the same value Mask
            // uses. FaderOut runs the other way.
            F2dxFX_CircleFade._Offset = Mathf.Lerp(-0.2f, 0.5f, _fader_in ? 1.0f - _t / _time : _t / _time);
            // Clamping _t to exactly _time above makes this equality test hold, and the last frame
            // is drawn at the end value before the loop exits.
            if (_t == _time)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }

        if (!_fader_in)
        {
            if (_show_control_plane)
            {
                TControl_Plane.Instance.Show();
            }
            Hiden();
        }
    }
}
