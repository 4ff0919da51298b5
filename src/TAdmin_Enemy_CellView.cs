/*
 * Shows one enemy entry in a scrolling list. A reused cell receives a TAdmin_Enemy through
 * SetData, writes its index and a name line with level and count suffix, and paints its background
 * red when TUsed_Items_Image holds the same entry as pre-selected. Each SetData restarts a
 * quarter-second fade in which every text and image starts fully black and eases back to the
 * colors captured in Awake. Clicking the cell hands its entry to TUsed_Items_Image, and
 * RefreshCellView lets the scroller recompute only the highlight.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;

public class TAdmin_Enemy_CellView : EnhancedScrollerCellView
{
    public const float Cell_Hieght = 68f;

    // Background object.
    private Image FSelf_Image;

    // self object.
    private Button FSelf_Button;

    // Background Default Color.
    private Color FDefault_Color;

    // Background Display Color.
    private Color FDisplay_Color;

    // Text Colors.
    private Text[] FText_ary;
    /// <summary>
    /// Holds each text's color as captured in Awake, in the same order as FText_ary, so fading
    /// always returns to the designed color and not to a half-faded one.
    /// </summary>
    private Color[] FText_Color_ary;

    // Image Colors.
    private Image[] FImage_ary;
    private Color[] FImage_Color_ary;

    // Fader
    private float FFader_Time;

    // Text.
    private Text Index_Text;

    private Text Name_Text;

    // Fader
    private float FFade_Time;

    // Self Data.
    private TAdmin_Enemy FData;

    /// <summary>
    /// Colors are captured here, before any fade runs; GetComponentsInChildren also returns
    /// components on this object itself, so FSelf_Image is part of FImage_ary.
    /// </summary>
    private void Awake()
    {
        cellIdentifier = "TAdmin_Enemy_CellView";

        // Text.
        Index_Text = THelper.GetChild_Component<Text>(gameObject, "Index_Text", true);
        Name_Text = THelper.GetChild_Component<Text>(gameObject, "Name_Text", true);

        // Get Images And Texts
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
        for (int j = 0; j < FImage_Color_ary.Length; j++)
        {
            FImage_Color_ary[j] = FImage_ary[j].color;
        }

        FSelf_Button = GetComponent<Button>();
        // The delegate reads FData at click time, so it sends whichever entry the recycled cell
        // holds at that moment.
        FSelf_Button.onClick.AddListener(delegate
        {
            TUsed_Items_Image.Instance.OnClick_Admin_Enemy(FData);
        });
    }

    // Select This Data is equals Selected ?
    private bool Is_Selected()
    {
        return TUsed_Items_Image.Instance.Pre_Selected_Admin_Enemy == FData;
    }

    private void Start()
    { }

    public void SetData(object _data)
    {
        FData = _data as TAdmin_Enemy;

        FFader_Time = 0.25f;

        Index_Text.text = string.Format("{0}:", FData.Id);

        // Enemy_No_2 wins over Enemy_No_1 when choosing the suffix, so Enemy_No_1 = 5, Enemy_No_2
        // = 0, level 3 and name Slime give Lv3 Slimex2, with no space before the suffix.
        var _is_name_2 = FData.Enemy_No_1 > 0;
        var _is_name_3 = FData.Enemy_No_2 > 0;
        var _level = TGameData.Instance.Get_Enemy_Level(FData.Enemy_No_0);

        if (_is_name_3)
        {
            Name_Text.text = string.Format("Lv{0} {1}{2}", _level, FData.Name, "x3");
        }
        else if (_is_name_2)
        {
            Name_Text.text = string.Format("Lv{0} {1}{2}", _level, FData.Name, "x2");
        }
        else
        {
            Name_Text.text = string.Format("Lv{0} {1}", _level, FData.Name);
        }

        // The background is set before the fade starts so that FaderColor lerps from the current
        // highlight color.
        Update_Background();

        FaderColor(FFader_Time);
    }

    private void Update()
    {
        // Counts down from 0.25 to 0 over frames; clamping to zero makes the last call restore the
        // exact stored colors, after which the fade stops being applied.
        if (FFader_Time > 0f)
        {
            FFader_Time -= Time.deltaTime;
            if (FFader_Time < 0f)
            {
                FFader_Time = 0f;
            }
            FaderColor(FFader_Time);
        }
    }

    /// <summary>
    /// Scaling by 0.25 maps 0.25 to 1 (fully black) and 0 to 0 (stored color); for example 0.125
    /// gives 0.5, halfway to black.
    /// </summary>
    private void FaderColor(float _t)
    {
        _t /= 0.25f;

        for (int i = 0; i < FText_ary.Length; i++)
        {
            FText_ary[i].color = Color.Lerp(FText_Color_ary[i], Color.black, _t);
        }
        for (int j = 0; j < FImage_ary.Length; j++)
        {
            FImage_ary[j].color = Color.Lerp(FImage_Color_ary[j], Color.black, _t);
        }

        // Runs after the image loop because that loop also repaints this object's own Image with
        // its captured color; this line makes the highlight color win.
        FSelf_Image.color = Color.Lerp(FDisplay_Color, Color.black, _t);
    }

    private void Update_Background()
    {
        FDisplay_Color = Is_Selected() ? Color.red : FDefault_Color;
        FSelf_Image.color = FDisplay_Color;
    }

    public override void RefreshCellView()
    {
        Update_Background();
    }
}
