/*
 * Shows one internal-forces row with a name and a value. Clicks pass the row's data to
 * TUsed_Items_Image, and the selection background follows that object's
 * Pre_Selected_Used_Internal_Forces. SetData fills the texts and starts a 0.25-second fade from
 * black. During the fade, the name and value are tinted by comparing the row's Value with
 * TGameData.Instance.MP.
 */
using EnhancedUI.EnhancedScroller;
using TUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TUsed_Internal_Forces_CellView : EnhancedScrollerCellView
{
    public const float Cell_Hieght = 68f;

    Image FSelf_Image;
    Button FSelf_Button;

    Color FDefault_Color;

    Text[] FText_ary;
    Color[] FText_Color_ary;
    Image[] FImage_ary;
    Color[] FImage_Color_ary;

    float FFader_Time;

    Text Name_Text, Value_Text;
    Image Background_Image;

    TUsed_Internal_Forces FData;

    void Awake()
    {
        cellIdentifier = "TUsed_Internal_Forces_CellView";

        Name_Text = THelper.GetChild_Component<Text>(gameObject, "Name_Text");
        Value_Text = THelper.GetChild_Component<Text>(gameObject, "Value_Text");
        Background_Image = THelper.GetChild_Component<Image>(gameObject, "Background_Image");

        FSelf_Image = GetComponent<Image>();
        FDefault_Color = FSelf_Image.color;

        // Colors are captured once. The name and value texts ignore their captured colors in
        // FaderColor.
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
            TUsed_Items_Image.Instance.OnClick_Used_Internal_Forces(FData);
        });
    }

    bool Is_Selected()
    {
        // Compares references, so only this exact data object counts as selected.
        bool _flag = TUsed_Items_Image.Instance.Pre_Selected_Used_Internal_Forces != null
            && TUsed_Items_Image.Instance.Pre_Selected_Used_Internal_Forces == FData;

        return _flag;
    }

	void Start()
    {

    }

    public void SetData(object _data)
	{
		FData = _data as TUsed_Internal_Forces;
        FFader_Time = 0.25f;

        Name_Text.text = FData.Name;
        // Unlike signed values elsewhere, this shows the raw number with no plus sign.
        Value_Text.text = string.Format("{0}", FData.Value);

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
        _t /= 0.25f;

        for (int i = 0; i < FText_ary.Length; i++)
        {
            if (FText_ary[i] == Value_Text || FText_ary[i] == Name_Text)
            {
                // The color is white when Value <= MP (for example 10 against 12) and gray
                // otherwise (15 against 12), then lerped toward black. MP is read only while the
                // fade runs, so a later MP change shows after the next SetData.
                FText_ary[i].color = Color.Lerp(FData.Value <= TGameData.Instance.MP ? Color.white : Color.gray, Color.black, _t);
                // Both texts need an Outline component, because GetComponent returns null
                // otherwise and this line would then throw.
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
        FSelf_Image.color = Color.Lerp(FDefault_Color, Color.black, _t);
    }

    void Update_Background()
    {
        // RefreshCellView calls this too, so the selection background can change without SetData.
        Background_Image.gameObject.SetActive(Is_Selected());
    }

    public override void RefreshCellView()
    {
        Update_Background();
    }
}
