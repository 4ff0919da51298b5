/*
 * Shows one TPlayer_Status name and value as a scroller cell, turning its background red when its
 * data is the current used-item selection. Awake caches the child Text and Image components with
 * their starting colors. SetData fills the texts and starts a 0.25-second timer that Update counts
 * down, fading each cached graphic from black back to its cached color. Clicks pass the cell's
 * data to TUsed_Items_Image, and RefreshCellView re-checks the highlight.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

using PDNA;
using WhiteJson;

public class TPlayer_Status_CellView : EnhancedScrollerCellView
{
    public const float Cell_Hieght = 68.0f;

    private Image FSelf_Image;
    private Button FSelf_Button;
    private Color FDefault_Color;
    private Color FDisplay_Color;

    private Text[] FText_ary;
    private Color[] FText_Color_ary;

    private Image[] FImage_ary;
    private Color[] FImage_Color_ary;

    private float FFader_Time;

    private Text Name_Text;
    private Text Value_Text;

    private float FFade_Time;

    TPlayer_Status FData;

    /// <summary>
    /// Runs before SetData, so the colors captured here become the fade targets.
    /// GetComponentsInChildren also returns components on this object itself.
    /// </summary>
    void Awake()
    {
        cellIdentifier = "TPlayer_Status_CellView";

        Name_Text = THelper.GetChild_Component<Text>(this.gameObject, "Name_Text", true);
        Value_Text = THelper.GetChild_Component<Text>(this.gameObject, "Value_Text", true);

        FSelf_Image = GetComponent<Image>();
        FDefault_Color = FSelf_Image.color;

        FText_ary = transform.GetComponentsInChildren<Text>();
        FText_Color_ary = new Color[FText_ary.Length];
        for (int i = 0; i < FText_Color_ary.Length; i++)
        {
            FText_Color_ary[i] = FText_ary[i].color;
        }

        FImage_ary = transform.GetComponentsInChildren<Image>();
        FImage_Color_ary = new Color[FImage_ary.Length];
        for (int i = 0; i < FImage_ary.Length; i++)
        {
            FImage_Color_ary[i] = FImage_ary[i].color;
        }

        FSelf_Button = GetComponent<Button>();
        FSelf_Button.onClick.AddListener(() =>
        {
            TUsed_Items_Image.Instance.OnClick_Used_Item(FData);
        });
    }

    /// <summary>
    /// Compares by reference against the shared selection and is false when nothing is selected.
    /// </summary>
    bool Is_Selected()
    {
        bool is_selected = TUsed_Items_Image.Instance.Pre_Selected_Used_Item != null && TUsed_Items_Image.Instance.Pre_Selected_Used_Item == FData;
        return is_selected;
    }

    void Start()
    {

    }

    /// <summary>
    /// Expects a TPlayer_Status. Any other type leaves FData null, and reading its Name throws. The
    /// background is computed before the fade so that FDisplay_Color is current.
    /// </summary>
    public void SetData(object _data)
    {
        FData = _data as TPlayer_Status;

        FFader_Time = 0.25f;

        Name_Text.text = string.Format("{0}", FData.Name);
        Value_Text.text = string.Format("{0}", FData.Value);

        Update_Background();
        FaderColor(FFader_Time);
    }

    /// <summary>
    /// Clamps at zero so the final call paints the exact colors. For example, 0.1 s after SetData
    /// the timer is 0.15, giving 60% black.
    /// </summary>
    void Update()
    {
        if (FFader_Time > 0)
        {
            FFader_Time -= Time.deltaTime;
            if (FFader_Time < 0)
            {
                FFader_Time = 0;
            }
            FaderColor(FFader_Time);
        }
    }

    /// <summary>
    /// _t is scaled by 0.25 s, so 1 gives black and 0 gives the cached colors. The last line
    /// overrides this object's own Image with the current highlight color instead of its Awake
    /// color.
    /// </summary>
    void FaderColor(float _t)
    {
        _t /= 0.25f;

        for (int i = 0; i < FText_ary.Length; i++)
        {
            FText_ary[i].color = Color.Lerp(FText_Color_ary[i], Color.black, _t);
        }
        for (int i = 0; i < FImage_ary.Length; i++)
        {
            FImage_ary[i].color = Color.Lerp(FImage_Color_ary[i], Color.black, _t);
        }

        FSelf_Image.color = Color.Lerp(FDisplay_Color, Color.black, _t);
    }

    void Update_Background()
    {
        FDisplay_Color = Is_Selected() ? Color.red : FDefault_Color;
        FSelf_Image.color = FDisplay_Color;
    }

    public override void RefreshCellView()
    {
        Update_Background();
    }
}
