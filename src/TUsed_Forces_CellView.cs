/*
 * Shows a header row for a TUsed_Forces group, with its name written as "- Name -". The row has no
 * button. SetData starts a 0.25-second countdown, and Update uses it to fade the row from black
 * back to the colors captured in Awake.
 */
using EnhancedUI.EnhancedScroller;
using TUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TUsed_Forces_CellView : EnhancedScrollerCellView
{
    public const float Cell_Hieght = 48f;

    Image FSelf_Image;

    Color FDefault_Color;

    Text[] FText_ary;
    Color[] FText_Color_ary;
    Image[] FImage_ary;
    Color[] FImage_Color_ary;

    float FFader_Time;
    
    Text Name_Text;
    TUsed_Forces FData;

    void Awake()
    {
        cellIdentifier = "TUsed_Forces_CellView";

        Name_Text = THelper.GetChild_Component<Text>(gameObject, "Name_Text");

        FSelf_Image = GetComponent<Image>();
        FDefault_Color = FSelf_Image.color;

        // Colors are captured once, so each fade lerps from the same originals.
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
    }

	void Start()
    {
    }

    public void SetData(object _data)
	{
		FData = _data as TUsed_Forces;
        // The full 0.25 s makes the first paint fully black.
        FFader_Time = 0.25f;

        Name_Text.text = string.Format("- {0} -", FData.Name);

        FaderColor(FFader_Time);
    }

    void Update()
    {
        if (FFader_Time > 0.0f)
        {
            FFader_Time -= Time.deltaTime;

            // Clamped to zero so the last frame paints the exact original colors, after which
            // updates stop.
            if (FFader_Time < 0.0f)
            {
                FFader_Time = 0.0f;
            }

            FaderColor(FFader_Time);
        }
    }

    void FaderColor(float _t)
    {
        // For example, 0.1 s left gives 0.4, meaning 40% toward black.
        _t /= 0.25f;

        for (int i = 0; i < FText_ary.Length; i++)
        {
            FText_ary[i].color = Color.Lerp(FText_Color_ary[i], Color.black, _t);
        }
        for (int i = 0; i < FImage_ary.Length; i++)
        {
            FImage_ary[i].color = Color.Lerp(FImage_Color_ary[i], Color.black, _t);
        }
        FSelf_Image.color = Color.Lerp(FDefault_Color, Color.black, _t);
    }

    /// <summary>
    /// Nothing in this row depends on outside state, so a refresh has nothing to redo.
    /// </summary>
    public override void RefreshCellView()
    {
    }
}
