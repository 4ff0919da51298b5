using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;

public class TAdmin_LoadSave_CellView : EnhancedScrollerCellView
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
    private Color[] FText_Color_ary;

    // Image Colors.
    private Image[] FImage_ary;
    private Color[] FImage_Color_ary;

    // Fader
    private float FFader_Time;

    // Text.
    private Text Index_Text;

    private Text Name_Text;

    // Button.
    private Button Load_Button;

    private Button Save_Button;

    // Fader
    private float FFade_Time;

    // Self Data.
    private TAdmin_LoadSave FData;

    /// <summary>
    /// Awake stores each child's starting color for the fade and wires the click handlers; the
    /// handlers read FData when clicked, so they act on whatever SetData last assigned.
    /// </summary>
    private void Awake()
    {
        cellIdentifier = "TAdmin_LoadSave_CellView";

        // Text.
        Index_Text = THelper.GetChild_Component<Text>(gameObject, "Index_Text", true);
        Name_Text = THelper.GetChild_Component<Text>(gameObject, "Name_Text", true);

        // Get Images And Texts
        FSelf_Image = GetComponent<Image>();
        FDefault_Color = FSelf_Image.color;

        // GetComponentsInChildren also returns components on this object, so FSelf_Image is in
        // FImage_ary too; FaderColor tints it there, then overrides it last.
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
        FSelf_Button.onClick.AddListener(delegate
        {
            TUsed_Items_Image.Instance.OnClick_Admin_LoadSave(FData);
        });

        // Load Button.
        Load_Button = THelper.GetChild_Component<Button>(gameObject, "Load_Button", true);
        Load_Button.onClick.AddListener(delegate
        {
            TMap_Manger.Instance.OnGame_Load(FData.Id);
        });

        // Save Button.
        Save_Button = THelper.GetChild_Component<Button>(gameObject, "Save_Button", true);
        Save_Button.onClick.AddListener(delegate
        {
            TMap_Manger.Instance.OnGame_Save(FData.Id);
        });
    }

    // Select This Data is equals Selected ?
    private bool Is_Selected()
    {
        // When this is true, Update_Background paints the cell red.
        return TUsed_Items_Image.Instance.Pre_Selected_Admin_LoadSave == FData;
    }

    private void Start()
    { }

    public void SetData(object _data)
    {
        // If _data is not a TAdmin_LoadSave, FData becomes null and the next lines throw.
        FData = _data as TAdmin_LoadSave;

        // Starts a 0.25 second fade from black; Update counts this down to zero.
        FFader_Time = 0.25f;

        Index_Text.text = string.Format("{0}:", FData.Id);
        Name_Text.text = string.Format("{0}", FData.Name);

        // Load button disabled if empty.
        Load_Button.interactable = !(TGameData.Instance.Is_Empty(FData.Id));

        Update_Background();

        // Applies full black at once, so the cell never shows its colors before the fade begins.
        FaderColor(FFader_Time);
    }

    private void Update()
    {
        if (FFader_Time > 0f)
        {
            FFader_Time -= Time.deltaTime;
            // Clamps to zero so the last frame draws the saved colors and later frames skip the
            // fade.
            if (FFader_Time < 0f)
            {
                FFader_Time = 0f;
            }
            FaderColor(FFader_Time);
        }
    }

    private void FaderColor(float _t)
    {
        // Maps the remaining time to a 0–1 blend: 0.25 gives 1 (black), 0.125 gives 0.5, and 0
        // gives the saved colors.
        _t /= 0.25f;

        for (int i = 0; i < FText_ary.Length; i++)
        {
            FText_ary[i].color = Color.Lerp(FText_Color_ary[i], Color.black, _t);
        }
        for (int j = 0; j < FImage_ary.Length; j++)
        {
            FImage_ary[j].color = Color.Lerp(FImage_Color_ary[j], Color.black, _t);
        }

        // Fades toward FDisplay_Color rather than the saved default, so a red selected background
        // holds once the fade ends.
        FSelf_Image.color = Color.Lerp(FDisplay_Color, Color.black, _t);
    }

    private void Update_Background()
    {
        FDisplay_Color = Is_Selected() ? Color.red : FDefault_Color;
        FSelf_Image.color = FDisplay_Color;
    }

    /// <summary>
    /// Only recomputes the selection color; the texts and the fade are left as SetData last set
    /// them.
    /// </summary>
    public override void RefreshCellView()
    {
        Update_Background();
    }
}
