using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;

public class TFights_Text_CellView : EnhancedScrollerCellView
{
    /// <summary>
    /// Fixed row height of 48 units for each line of fight text.
    /// </summary>
    public const float Cell_Hieght = 48.0f;

    /// <summary>
    /// The four text arrays run in parallel by index, and so do the two image arrays; the colour
    /// arrays hold each component's colour as it was in Awake, which FaderColor blends from.
    /// </summary>
    private Text[] FText_ary;
    private Outline[] FText_Outline_ary;
    private Color[] FText_Color_ary;
    private Color[] FText_Outline_Color_ary;

    private Image[] FImage_ary;
    private Color[] FImage_Color_ary;

    private Text Text_Text;

    private float FFade_Time;

    /// <summary>
    /// Reveal progress, parsed segments and fade time live on this data object rather than on the
    /// view, so a recycled view picks up where the item left off.
    /// </summary>
    private TFights_Text FData;

    private void Awake()
    {
        cellIdentifier = "TUsed_Item_CellView";

        Text_Text = THelper.GetChild_Component<Text>(this.gameObject, "Text_Text", true);

        // GetComponentsInChildren also returns components on this object itself, so every Text and
        // Image in the cell is faded together.
        FText_ary = transform.GetComponentsInChildren<Text>();
        FText_Outline_ary = new Outline[FText_ary.Length];
        FText_Color_ary = new Color[FText_ary.Length];
        FText_Outline_Color_ary = new Color[FText_ary.Length];
        for (int i = 0; i < FText_Color_ary.Length; i++)
        {
            FText_Color_ary[i] = FText_ary[i].color;
            Outline outline = FText_ary[i].GetComponent<Outline>();
            FText_Outline_ary[i] = outline;
            // Texts without an Outline keep a null slot here, and FaderColor skips those slots.
            if (outline != null)
            {
                FText_Outline_Color_ary[i] = outline.effectColor;
            }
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
        FData = _data as TFights_Text;
        // On a failed cast FData stays null and Update then does nothing.
        if (FData == null)
        {
            return;
        }

        // A null Tag_List marks an item being shown for the first time, so it is parsed once and
        // its reveal starts now.
        if (FData.Tag_List == null)
        {
            FData.Tag_List = new List<TFights_Text.TTag_Data>();

            TFights_Text.TTag_Data data;
            string tag0 = string.Empty;
            string tag1 = string.Empty;
            string text = string.Empty;
            // Splits the text into segments of opening tag, text and closing tag. For "Hit
            // <color=red>5</color> dmg" this gives "Hit ", then "<color=red>" + "5" + "</color>",
            // then " dmg".
            for (int i = 0; i < FData.Text.Length; i++)
            {
                if (FData.Text[i] == '<')
                {
                    // Plain text gathered before the tag becomes its own segment, without tags, so
                    // it is not swallowed into the tagged one.
                    if (text != string.Empty)
                    {
                        data = new TFights_Text.TTag_Data();
                        data.Text = text;
                        FData.Tag_List.Add(data);
                        tag0 = string.Empty;
                        tag1 = string.Empty;
                        text = string.Empty;
                    }

                    tag0 += FData.Text[i];
                    i++;
                    for (; i < FData.Text.Length; i++)
                    {
                        tag0 += FData.Text[i];
                        if (FData.Text[i] == '>')
                        {
                            break;
                        }
                    }

                    // Steps past the '>' of the opening tag, so the text loop begins with the
                    // first character inside the tag.
                    i++;
                    for(; i< FData.Text.Length; i++)
                    {
                        if(FData.Text[i] == '<')
                        {
                            break;
                        }
                        text += FData.Text[i];
                    }

                    if (i < FData.Text.Length) tag1 += FData.Text[i];
                    i++;
                    for (; i < FData.Text.Length; i++)
                    {
                        tag1 += FData.Text[i];
                        if (FData.Text[i] == '>')
                        {
                            break;
                        }
                    }

                    data = new TFights_Text.TTag_Data();
                    data.Tag0 = tag0;
                    data.Tag1 = tag1;
                    data.Text = text;
                    FData.Tag_List.Add(data);
                    tag0 = string.Empty;
                    tag1 = string.Empty;
                    text = string.Empty;
                }
                else
                {
                    text += FData.Text[i];
                }
            }
            if (text != string.Empty)
            {
                data = new TFights_Text.TTag_Data();
                data.Text = text;
                FData.Tag_List.Add(data);
            }

            // Only visible characters are counted, not tag characters: 4 + 1 + 4 = 9 for the
            // example above.
            FData.Text_Count = 0;
            for (int i = 0; i < FData.Tag_List.Count; i++)
            {
                FData.Text_Count += FData.Tag_List[i].Text.Length;
            }

            FData.Text_Idx = 0;
            FData.Display_Time = Time.realtimeSinceStartup;
        }
        else
        {
            // The item was parsed before, so its full text is shown at once instead of typing
            // again.
            FData.Text_Idx = FData.Text_Count;
            Update_Text();
        }

        FaderColor(FData.Fader_Time);
    }

    void Update()
    {
        if(FData == null)
        {
            return;
        }

        // Fader_Time counts down in scaled game time and is clamped at 0, so the last FaderColor
        // call restores the original colours exactly.
        if(FData.Fader_Time > 0)
        {
            FData.Fader_Time -= Time.deltaTime;
            if (FData.Fader_Time < 0)
            {
                FData.Fader_Time = 0;
            }
            FaderColor(FData.Fader_Time);
        }

        if (FData.Text_Idx < FData.Text_Count)
        {
            // Reveals about one character per 1/60 s of real time, unaffected by timeScale; the +1
            // shows the first character at once. After 0.1 s this gives round(6.0) + 1 = 7
            // characters, capped at Text_Count.
            FData.Text_Idx = (int)Mathf.RoundToInt((Time.realtimeSinceStartup - FData.Display_Time) / 0.016667f) + 1;
            if(FData.Text_Idx > FData.Text_Count)
            {
                FData.Text_Idx = FData.Text_Count;
            }
            Update_Text();
        }
    }

    /// <summary>
    /// Rebuilds the shown string from the start, adding tags around each segment. A closing tag is
    /// still added when a segment is cut short, so the rich-text markup stays balanced: with
    /// Text_Idx 6 the example shows "Hit &lt;color=red&gt;5&lt;/color&gt; ".
    /// </summary>
    void Update_Text()
    {
        TFights_Text.TTag_Data data;
        string view = string.Empty;
        int idx = 0;
        for (int i = 0; i < FData.Tag_List.Count; i++)
        {
            data = FData.Tag_List[i];
            if(data.Tag0 != string.Empty)
            {
                view += data.Tag0;
            }
            for (int j = 0; j < data.Text.Length; j++)
            {
                view += data.Text[j];
                idx++;
                if(idx == FData.Text_Idx)
                {
                    break;
                }
            }
            if (data.Tag1 != string.Empty)
            {
                view += data.Tag1;
            }
            if (idx == FData.Text_Idx)
            {
                break;
            }
        }
        Text_Text.text = view;
    }

    void FaderColor(float _t)
    {
        // Color.Lerp clamps t to [0, 1], so a Fader_Time of 0.25 or more gives full black, 0.125
        // gives the halfway colour, and 0 gives the original colour.
        _t /= 0.25f;

        for (int i = 0; i < FText_ary.Length; i++)
        {
            FText_ary[i].color = Color.Lerp(FText_Color_ary[i], Color.black, _t);
            Outline outline = FText_Outline_ary[i];
            if (outline != null)
            {
                outline.effectColor = Color.Lerp(FText_Outline_Color_ary[i], Color.black, _t);
            }
        }
        for (int i = 0; i < FImage_ary.Length; i++)
        {
            FImage_ary[i].color = Color.Lerp(FImage_Color_ary[i], Color.black, _t);
        }
    }

    public override void RefreshCellView()
    {

    }
}
