/*
 * Shows an event's description text as a row in the tips list, fading in from black over 0.25
 * seconds each time new data is bound. Awake caches texts, images and their colors, and clicks
 * pass the bound tip to the tips list singleton. RefreshCellView shows the background image only
 * when the selected title has this tip's event id.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

public class TTips_CellView : EnhancedScrollerCellView
{
    /// <summary>
    /// Four 32-unit lines, 128 in all; the list returns this as the row size for TTips entries.
    /// </summary>
    public const float Cell_Hieght = 32.0f * 4f;

    private Text Doc_Text;
    private Image Background_Image;
    
    private Image FSelf_Image;
    private Button FSelf_Button;

    private Color FDefault_Color;

    //控制特效的
    private Text[] FText_ary;
    private Color[] FText_Color_ary;
    private Image[] FImage_ary;
    private Color[] FImage_Color_ary;

    private float FFader_Time;

    private float FFade_Time;

    //詳細資料
    private TTips FData;

	// Use this for initialization
	void Awake ()
    {
        cellIdentifier = "TTips_CellView";

        Doc_Text = THelper.GetChild_Component<Text>(gameObject, "Doc_Text");
        Background_Image = THelper.GetChild_Component<Image>(gameObject, "Background_Image");

        FSelf_Image = GetComponent<Image>();
        FDefault_Color = FSelf_Image.color;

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
        FSelf_Button.onClick.AddListener(()=>{
            TTips_Items_Image.Instance.OnClick_Item(FData);
        });
    }

	// Use this for initialization
	void Start ()
    {
	}

    public void SetData(object _data)
    {
        FData = _data as TTips;

        FFader_Time = 0.25f;

        Doc_Text.text = string.Format("{0}", FData.Doc);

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
        // Normalizes the remaining fade time to 0..1, where 1 is fully black; e.g. 0.05 seconds
        // left gives 0.2.
        _t = _t / 0.25f;
        for (int i = 0; i < FText_ary.Length; i++)
        {
            FText_ary[i].color = Color.Lerp(FText_Color_ary[i], Color.black, _t);
        }
        for (int i = 0; i < FImage_ary.Length; i++)
        {
            FImage_ary[i].color = Color.Lerp(FImage_Color_ary[i], Color.black, _t);
        }
        FSelf_Image.color = Color.Lerp(FDefault_Color, Color.black, _t); // 背景
    }

    bool Is_Selected()
    {
        // Selected_Item is only ever set to a TTips_Title, so the cast holds; matching by id
        // rather than by object keeps the highlight after the list is rebuilt.
        bool Result = TTips_Items_Image.Instance.Selected_Item != null && (TTips_Items_Image.Instance.Selected_Item as TTips_Title).Id == FData.Id;
        return Result;
    }
    private void Update_Background()
    {
        // Selection here toggles a child image instead of recoloring the row.
        Background_Image.gameObject.SetActive(Is_Selected());
    }

    public override void RefreshCellView()
    {
        Update_Background();
    }
}
