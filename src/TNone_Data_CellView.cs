/*
 * Placeholder row for a list with no data: it shows menu text 5 and fades the whole cell in from
 * black. Colours are captured in Awake, and each SetData restarts a 0.25 s countdown that Update
 * runs down to zero, calling FaderColor on every step.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

using PDNA;
using WhiteJson;

public class TNone_Data_CellView : EnhancedScrollerCellView
{
    public const float Cell_Hieght = 350.0f;

    private Image FSelf_Image;
    private Button FSelf_Button;
    private Color FDefault_Color;
    private Color FDisplay_Color;

    private Text[] FText_ary;
    private Color[] FText_Color_ary;

    private Image[] FImage_ary;
    private Color[] FImage_Color_ary;

    private float FFader_Time;

    private Text None_Text;

    private float FFade_Time;

    TUsed_Arms FData;

    void Awake()
    {
        cellIdentifier = "None_Data_CellView";

        None_Text = THelper.GetChild_Component<Text>(this.gameObject, "None_Text", true);

        // The cell's own Image is blended separately from its starting colour.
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
    }

    void Start()
    {

    }

    public void SetData(object _data)
    {
        FData = _data as TUsed_Arms;

        // Restarting at 0.25 makes the cell start fully black every time it is bound.
        FFader_Time = 0.25f;

        None_Text.text = TText_Datas.Instance.Get_Menu_Text(5);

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
        // 0.25 maps to full black and 0 to the stored colours.
        _t /= 0.25f;

        for (int i = 0; i < FText_ary.Length; i++)
        {
            FText_ary[i].color = Color.Lerp(FText_Color_ary[i], Color.black, _t);
        }
        for (int i = 0; i < FImage_ary.Length; i++)
        {
            FImage_ary[i].color = Color.Lerp(FImage_Color_ary[i], Color.black, _t);
        }

        // GetComponentsInChildren also returns the cell's own Image, so this sets it a second time
        // from the same starting colour.
        FSelf_Image.color = Color.Lerp(FDefault_Color, Color.black, _t);
    }

    public override void RefreshCellView()
    {

    }
}
