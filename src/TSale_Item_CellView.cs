/*
 * Displays one sellable item as a row in the sell list, with the same fade-in and highlight
 * handling as the weapon row but a simpler sale rule. Awake caches texts, images and their colors
 * and wires the click. SetData binds the entry, picks a red or default background, and starts a
 * 0.25 second fade from black that Update finishes frame by frame.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

public class TSale_Item_CellView : EnhancedScrollerCellView
{
    public const float Cell_Hieght = 68.0f;

    private Image FSelf_Image;
    private Button FSelf_Button;

    private Color FDefault_Color;
    private Color FDisplay_Color;

    // 控制特效的
    private Text[] FText_ary;
    private Color[] FText_Color_ary;
    private Image[] FImage_ary;
    private Color[] FImage_Color_ary;

    private float FFader_Time;

    private Text Name_Text;
    private Text Count_Text;

    private float FFade_Time;

    private TSale_Item FData;

	// Use this for initialization
	void Awake ()
    {
        cellIdentifier = "TSale_Item_CellView";

        Name_Text = THelper.GetChild_Component<Text>(gameObject, "Name_Text");
        Count_Text = THelper.GetChild_Component<Text>(gameObject, "Count_Text");

        FSelf_Image = GetComponent<Image>();
        FDefault_Color = FSelf_Image.color;

        // The root object's own Text and Image components are included here, so the root Image is
        // faded in the loop and then set again from FDisplay_Color.
        FText_ary = transform.GetComponentsInChildren<Text>();
        FText_Color_ary = new Color[FText_ary.Length];
        for( int i = 0; i < FText_Color_ary.Length; i ++ )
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
        FSelf_Button.onClick.AddListener(
            () =>
            {
                bool Operation_Flag = true;
                // A click on the entry that is already pre-selected is forwarded only if it is
                // worth more than 0 gold; a click on any other entry always goes through.
                if (TItems_Image.Instance.Pre_Selected_Item == FData)
                {
                    Operation_Flag = FData.Gold > 0;
                }
                if (Operation_Flag)
                {
                    TItems_Image.Instance.OnClick_Item(FData);
                }
            }
        );
    }

    bool Is_Selected()
    {
        bool Result = TItems_Image.Instance.Pre_Selected_Item != null && TItems_Image.Instance.Pre_Selected_Item == FData;
        return Result;
    }

	// Use this for initialization
	void Start ()
    {
	}

    public void SetData(object _data)
    {
        FData = _data as TSale_Item;

        FFader_Time = 0.25f;

        Name_Text.text = FData.Name;
        Count_Text.text = string.Format("x{0}", FData.Count);

        // Sets FDisplay_Color, which FaderColor needs as its starting point.
        Update_Background();
        FaderColor(FFader_Time);

    }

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

    void FaderColor(float _t)
    {
        // Remaining time over 0.25 gives the blend toward black, e.g. 0.125 seconds left is
        // halfway.
        _t = _t / 0.25f;
        for (int i = 0; i < FText_ary.Length; i++)
        {
            if (FText_ary[i] == Count_Text || FText_ary[i] == Name_Text)
            {
                // Gold decides the text color: white above 0, gray at 0, with the outline copying
                // it.
                FText_ary[i].color = Color.Lerp(FData.Gold > 0 ? Color.white : Color.gray, Color.black, _t);
                FText_ary[i].GetComponent<Outline>().effectColor = FText_ary[i].color;
            }
            else
            {
                FText_ary[i].color = Color.Lerp(FText_Color_ary[i], Color.black, _t);
            }
        }
        for (int i = 0; i < FImage_ary.Length; i++)
        {
            FImage_ary[i].color = Color.Lerp(FImage_Color_ary[i], Color.black, _t);
        }
        FSelf_Image.color = Color.Lerp(FDisplay_Color, Color.black, _t); // 背景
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
