/*
 * Shows one purchasable arms entry in a shop list. SetData takes a TBuy_Arms, writes its name and
 * price, and marks the background red when TItems_Image holds the same entry as pre-selected. Name
 * and price turn white when the player's whole-number gold covers the price and gray otherwise,
 * and every text and image fades in from black over 0.25 seconds after each SetData. Clicking an
 * entry selects it through TItems_Image; clicking the already selected entry is forwarded again
 * only if it is affordable.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;

public class TBuy_Arms_CellView : EnhancedScrollerCellView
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
    /// Stored in the same order as FText_ary; Name_Text and Gold_Text ignore their stored color and
    /// use the affordability color instead.
    /// </summary>
    private Color[] FText_Color_ary;

    // Image Colors.
    private Image[] FImage_ary;
    private Color[] FImage_Color_ary;

    // Fader
    private float FFader_Time;

    // Text.
    private Text Name_Text;

    private Text Gold_Text;

    // Fader
    private float FFade_Time;

    // Self Data.
    private TBuy_Arms FData;

    /// <summary>
    /// Colors are captured before any fade runs; GetComponentsInChildren also returns this object's
    /// own Image, so FSelf_Image sits inside FImage_ary.
    /// </summary>
    private void Awake()
    {
        cellIdentifier = "TBuy_Arms_CellView";

        // Text.
        Name_Text = THelper.GetChild_Component<Text>(gameObject, "Name_Text", true);
        Gold_Text = THelper.GetChild_Component<Text>(gameObject, "Gold_Text", true);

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
        FSelf_Button.onClick.AddListener(delegate
        {
            // A click on an entry that is not selected is always forwarded; on the selected one
            // the gold check decides. Example: price 150 with 100.7 gold truncates to 100, so the
            // click is dropped.
            bool _is_can_sell = true;
            if (TItems_Image.Instance.Pre_Selected_Item == FData)
            {
                _is_can_sell = (FData.Gold <= (int)TGameData.Instance.Gold);
            }

            if (_is_can_sell)
            {
                TItems_Image.Instance.OnClick_Item(FData);
            }
        });
    }

    // Select This Data is equals Selected ?
    private bool Is_Selected()
    {
        // The null check keeps a cell whose FData is null from counting as selected while nothing
        // is selected.
        var _result = ((TItems_Image.Instance.Pre_Selected_Item != null) && (TItems_Image.Instance.Pre_Selected_Item == FData));

        return _result;
    }

    private void Start()
    { }

    public void SetData(object _data)
    {
        FData = _data as TBuy_Arms;

        // Restarting at 0.25 makes the first FaderColor call below paint everything fully black.
        FFader_Time = 0.25f;

        Name_Text.text = FData.Name;
        Gold_Text.text = string.Format("${0}", FData.Gold);

        Update_Background();

        FaderColor(FFader_Time);
    }

    private void Update()
    {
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
    /// _t becomes 1 at 0.25 (black) and 0 at 0 (final colors). Affordability colors are computed
    /// here, so they are refreshed only by SetData and while the fade runs.
    /// </summary>
    private void FaderColor(float _t)
    {
        _t /= 0.25f;

        for (int i = 0; i < FText_ary.Length; i++)
        {
            if ((FText_ary[i] == Gold_Text) || (FText_ary[i] == Name_Text))
            {
                FText_ary[i].color = Color.Lerp(((int)TGameData.Instance.Gold >= FData.Gold) ? Color.white : Color.gray, Color.black, _t);
                // Needs an Outline on Name_Text and Gold_Text; its color follows the faded text
                // color.
                FText_ary[i].GetComponent<Outline>().effectColor = FText_ary[i].color;
            }
            else
            {
                FText_ary[i].color = Color.Lerp(FText_Color_ary[i], Color.black, _t);
            }
        }

        for (int j = 0; j < FImage_ary.Length; j++)
        {
            FImage_ary[j].color = Color.Lerp(FImage_Color_ary[j], Color.black, _t);
        }

        // Comes after the image loop, which also repaints this object's own Image; this line makes
        // the highlight color win.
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
