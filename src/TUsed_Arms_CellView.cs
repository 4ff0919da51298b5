/*
 * Shows one used-arms row in a list that two screens share. Whichever of TUsed_Items_Plane or
 * TFights_Plane is active decides where clicks go and which pre-selected item counts as selected.
 * SetData formats the name, count and signed value. Update_Background shows the equipped check
 * icon and picks a red tint for the selected row. Update fades the row in from black over 0.25
 * seconds toward that tint and the captured child colors.
 */
using EnhancedUI.EnhancedScroller;
using TUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TUsed_Arms_CellView : EnhancedScrollerCellView
{
    public const float Cell_Hieght = 68f;

    public Sprite Check_Icon_Sprite;

    Image FSelf_Image;
    Button FSelf_Button;
    
    Color FDefault_Color;
    /// <summary>
    /// The root Image's target color: red while selected, otherwise FDefault_Color. FaderColor
    /// lerps from this value, so the tint survives the fade.
    /// </summary>
    Color FDisplay_Color;

    Text[] FText_ary;
    Color[] FText_Color_ary;
    Image[] FImage_ary;
    Color[] FImage_Color_ary;

    float FFader_Time;

    Text Name_Text, Value_Text;
    Image Checked_Image;

    TUsed_Arms FData;

    void Awake()
    {
        cellIdentifier = "TUsed_Arms_CellView";

        Name_Text = THelper.GetChild_Component<Text>(gameObject, "Name_Text");
        Value_Text = THelper.GetChild_Component<Text>(gameObject, "Value_Text");

        Checked_Image = THelper.GetChild_Component<Image>(gameObject, "Checked_Image");
        
        FSelf_Image = GetComponent<Image>();
        FDefault_Color = FSelf_Image.color;

        // Colors are captured once here. GetComponentsInChildren includes the root object and
        // skips inactive children.
        FText_ary = transform.GetComponentsInChildren<Text>();
        FText_Color_ary = new Color[FText_ary.Length];
        for (int i = 0; i < FText_Color_ary.Length; i++)
        {
            FText_Color_ary[i] = FText_ary[i].color;
        }

        FImage_ary = transform.GetComponentsInChildren<Image>();
        FImage_Color_ary = new Color[FImage_ary.Length];
        for (int i = 0; i < FImage_Color_ary.Length; i++)
        {
            FImage_Color_ary[i] = FImage_ary[i].color;
        }

        FSelf_Button = GetComponent<Button>();

        FSelf_Button.onClick.AddListener(() =>
        {
            // The planes are checked independently. If neither is active, a click is ignored.
            if (TUsed_Items_Plane.Instance.gameObject.activeSelf)
            {
                TUsed_Items_Image.Instance.OnClick_Used_Arms(FData);
            }
            if (TFights_Plane.Instance.gameObject.activeSelf)
            {
                TFights_Items_Image.Instance.OnClick_Item(FData);
            }
        });
    }

    bool Is_Selected()
    {
        // The items plane is checked first. Selection compares references, not Ids.
        if (TUsed_Items_Plane.Instance.gameObject.activeSelf)
        {
            return TUsed_Items_Image.Instance.Pre_Selected_Used_Arms != null && TUsed_Items_Image.Instance.Pre_Selected_Used_Arms == FData;
        }
        if (TFights_Plane.Instance.gameObject.activeSelf)
        {
            return TFights_Items_Image.Instance.Pre_Selected_Item != null && TFights_Items_Image.Instance.Pre_Selected_Item == FData;
        }

        return false;
    }

	void Start()
    {

    }

    public void SetData(object _data)
	{
		FData = _data as TUsed_Arms;
        FFader_Time = 0.25f;

        // Any Count above 1 adds a suffix, whatever the Id. For example, Count 2 shows "Name x 2".
        if (FData.Count > 1)
        {
            Name_Text.text = string.Format("{0} x {1}", FData.Name, FData.Count);
        }
        else
        {
            Name_Text.text = string.Format("{0}", FData.Name);
        }

        // Id 0 shows no value. Otherwise, 3 gives "+3", 0 gives "+0" and -1 gives "-1".
        if (FData.Id == 0)
        {
            Value_Text.text = string.Empty;
        }
        else if (FData.Value >= 0)
        {
            Value_Text.text = string.Format("+{0}", FData.Value);
        }
        else
        {
            Value_Text.text = string.Format("{0}", FData.Value);
        }

        // Sets FDisplay_Color before the first FaderColor call reads it.
        Update_Background();
        FaderColor(FFader_Time);
    }

    void Update()
    {
        if (FFader_Time > 0.0f)
        {
            FFader_Time -= Time.deltaTime;

            if (FFader_Time < 0.0f)
            {
                FFader_Time = 0.0f;
            }

            FaderColor(FFader_Time);
        }
    }

    void FaderColor(float _t)
    {
        // The remaining time becomes a blend: 0.25 gives 1 (black), 0.05 gives 0.2, and 0 gives
        // the target colors.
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
        // The check icon appears only on the row whose Id equals TGameData.Used_Arms.
        if (TGameData.Instance.Used_Arms == FData.Id)
        {
            Checked_Image.sprite = Check_Icon_Sprite;
            Checked_Image.gameObject.SetActive(true);
        }
        else
        {
            Checked_Image.gameObject.SetActive(false);
        }
        FDisplay_Color = Is_Selected() ? Color.red : FDefault_Color;
        // The color is also applied directly, because RefreshCellView calls this method outside
        // any fade.
        FSelf_Image.color = FDisplay_Color;
    }

    public override void RefreshCellView()
    {
        Update_Background();
    }
}
