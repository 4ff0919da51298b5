/*
 * Controls a map content panel reached through a static instance. It stretches the panel over its
 * parent minus a top strip of THelper.AD_Height, fades a half-transparent black background in and
 * out, and can jitter its position. Awake caches the child images and the panel's RectTransform.
 * Start sizes the panel, hides the background and booster image, and records the resting position.
 * FaderIn and FaderOut only set timers and starting colours, and Update advances those timers each
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class TMap_Contect : MonoBehaviour
{
    static private TMap_Contect FInstance = null;

    private RectTransform FSelf_RectTransform = null;

    private Image Frame_Bg_Image = null;
    private Image Frame_Fg_Image = null;

    public Image Exp_Booster_Image = null;

    /// <summary>
    /// Recorded in Start. Shake_Position offsets from it and Reset_Position returns to it, so
    /// shakes never build up drift.
    /// </summary>
    private Vector2 FAnchoredPosition;

    private float FPoisoning_Fader_Time = 0;

    /// <summary>
    /// Set by FaderIn and cleared only when a fade-out finishes. FaderOut does nothing while it is
    /// false.
    /// </summary>
    private bool FFaderIn_Flag = false;
    private float FFaderIn_Time = 0;
    private float FFaderOut_Time = 0;
    private float FHit_Shake_Time = 0;

    public TMap_Contect()
    {
    }

    static public TMap_Contect Instance
    {
        get
        {
            return FInstance;
        }
    }

    void Awake()
    {
        FInstance = this;

        Frame_Bg_Image = THelper.GetChild_Component<Image>(gameObject, "Frame_Bg_Image", true);
        Frame_Fg_Image = THelper.GetChild_Component<Image>(gameObject, "Frame_Fg_Image", true);
        FSelf_RectTransform = GetComponent<RectTransform>();

        Exp_Booster_Image = THelper.GetChild_Component<Image>(gameObject, "Exp_Booster_Image", true);
    }

    // Use this for initialization
    void Start()
    {
        Update_Size();
        Frame_Bg_Image.gameObject.SetActive(false);

        FAnchoredPosition = FSelf_RectTransform.anchoredPosition;
        Exp_Booster_Image.gameObject.SetActive(false);
    }

    public void Update_Size()
    {
        RectTransform _rect = gameObject.GetComponent<RectTransform>();
        _rect.anchorMax = new Vector2(1, 1);
        _rect.anchorMin = new Vector2(0, 0);
        // The negative top offset leaves a strip AD_Height units tall uncovered at the top; the
        // bottom and sides sit flush with the parent.
        _rect.offsetMax = new Vector2(0, -THelper.AD_Height);
        _rect.offsetMin = new Vector2(0, 0);
    }

    // Update is called once per frame
    void Update()
    {
        // Fade-in wins while its timer runs. A fade-out requested in the meantime starts only
        // after fade-in reaches zero.
        if (FFaderIn_Time > 0)
        {
            FFaderIn_Time = FFaderIn_Time - Time.deltaTime;
            if (FFaderIn_Time <= 0)
            {
                FFaderIn_Time = 0;
            }

            // The blend factor goes from 0 to 1 over 0.25 seconds. With 0.1 s left, 1 - 0.1/0.25 =
            // 0.6, which gives an alpha of 0.3.
            Frame_Bg_Image.color = Color.Lerp(new Color(0, 0, 0, 0), new Color(0, 0, 0, 0.5f), (1 - (FFaderIn_Time / 0.25f)));
        }
        else if (FFaderOut_Time > 0)
        {
            FFaderOut_Time = FFaderOut_Time - Time.deltaTime;
            if (FFaderOut_Time <= 0)
            {
                FFaderOut_Time = 0;
            }

            Frame_Bg_Image.color = Color.Lerp(new Color(0, 0, 0, 0.5f), new Color(0, 0, 0, 0), (1 - (FFaderOut_Time / 0.25f)));

            // The clamp above makes an exact zero reachable, so on the final frame the background
            // hides and the flag clears.
            if (FFaderOut_Time == 0)
            {
                Frame_Bg_Image.gameObject.SetActive(false);
                FFaderIn_Flag = false;
            }
        }
    }

    public void FaderIn()
    {
        FFaderIn_Flag = true;
        FFaderIn_Time = 0.25f;
        Frame_Bg_Image.color = new Color(0, 0, 0, 0);
        Frame_Bg_Image.gameObject.SetActive(true);

        Debug.Log("FaderIn");
    }

    public void FaderOut()
    {
        if (FFaderIn_Flag == false)
        {
            return;
        }

        FFaderOut_Time = 0.25f;
        Frame_Bg_Image.color = new Color(0, 0, 0, 0.5f);
        Frame_Bg_Image.gameObject.SetActive(true);

        Debug.Log("FaderOut");
    }

    public void Show_Hit_Shake(float _t = 0.25f)
    {
        FHit_Shake_Time = _t;
    }

    public void Shake_Position()
    {
        // Each call picks a fresh offset of up to 10 units per axis from the resting position,
        // replacing the previous offset instead of adding to it.
        FSelf_RectTransform.anchoredPosition = FAnchoredPosition + new Vector2(UnityEngine.Random.Range(-10, 10f), UnityEngine.Random.Range(-10, 10f));
    }

    public void Reset_Position()
    {
        FSelf_RectTransform.anchoredPosition = FAnchoredPosition;
    }
}
