/*
 * Drives a health bar made of two fill images and a "value/max" label. Show moves the previous
 * value into Value0 and clamps the new value into Value1. It then either snaps the bar to the new
 * value or starts a one-second transition that Update advances each frame. During a transition
 * Bar_Image0, tinted red in Start, holds the larger of the old and new fill, while Bar_Image1
 * slides between them and fades its tint back to its default color. Shake_Position and
 * Reset_Position move the bar around the position captured in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class TAttributes_Bar : MonoBehaviour
{
    RectTransform FSelf_RectTransform;

    Image Bar_Image0;
    Image Bar_Image1;
    Color FDefault_Bar_Color;

    Text Value_Text;

    Vector2 FAnchoredPosition;

    /// <summary>
    /// The max_value.
    /// </summary>
    int Max_Value;

    /// <summary>
    /// 血(グレー)
    /// </summary>
    int Value;

    /// <summary>
    /// 血(赤)
    /// </summary>
    int Value0;

    int Value1 = 1;

    float Display_Time;

    void Awake()
    {
        Bar_Image1 = THelper.GetChild_Component<Image>(gameObject, "Bar_Image1", true);
        FDefault_Bar_Color = Bar_Image1.color;

        Bar_Image0 = THelper.GetChild_Component<Image>(gameObject, "Bar_Image0", true);
        Value_Text = THelper.GetChild_Component<Text>(gameObject, "Value_Text", true);
        FSelf_RectTransform = GetComponent<RectTransform>();
    }

    // Use this for initialization
    void Start()
    {
        FAnchoredPosition = FSelf_RectTransform.anchoredPosition;

        Bar_Image0.color = Color.red;
    }

    // Update is called once per frame
    void Update()
    {
        if (Display_Time > 0f)
        {
            Display_Time -= Time.deltaTime;

            if (Display_Time <= 0f)
            {
                Display_Time = 0f;
            }

            // Display_Time runs from 1 down to 0, so t runs from 0 up to 1. It was set to exactly
            // 0 above so that the t == 1 branch is reached and the bar is left in its final state.
            float t = 1f - Display_Time / 1f;

            if (t == 1f)
            {
                Value_Text.color = Color.white;
                Bar_Image0.fillAmount = (float)Value1 / Max_Value;
                Bar_Image1.fillAmount = (float)Value1 / Max_Value;
                Bar_Image1.color = FDefault_Bar_Color;

                Value_Text.text = string.Format("{0}/{1}", Value1, Max_Value);
            }
            else
            {
                Value_Text.color = Color.Lerp(Value0 > Value1 ? Color.red : Color.yellow, Color.white, t);
                Bar_Image1.fillAmount = Mathf.Lerp((float)Value0 / Max_Value, (float)Value1 / Max_Value, t);
                Bar_Image1.color = Color.Lerp(Value0 > Value1 ? Color.red : Color.yellow, FDefault_Bar_Color, t);

                // The label follows the moving fill and is truncated. Going from 80 to 50 out of
                // 100, at t = 0.5 the fill is 0.65 and the text reads 65/100.
                Value_Text.text = string.Format("{0}/{1}", (int)(Max_Value*Bar_Image1.fillAmount), Max_Value);
            }
        }
    }

    public void Show(int _value, int _max_value, bool _immediately)
    {
        Value0 = Value;
        Max_Value = _max_value;
        Value = Mathf.Clamp(_value, 0, Max_Value);
        Value1 = Value;

        RectTransform rt = GetComponent<RectTransform>();
        // The width tracks the maximum within 150 to 300: a max of 100 gives 150, 250 gives 250,
        // and 400 gives 300.
        rt.sizeDelta = new Vector2(Mathf.Clamp(Max_Value, 150, 300), rt.sizeDelta.y);

        if (_immediately || Value1 == Value0)
        {
            Display_Time = 0f;

            Bar_Image0.fillAmount = (float)Value1 / Max_Value;
            Bar_Image1.fillAmount = (float)Value1 / Max_Value;
            Bar_Image1.color = FDefault_Bar_Color;
            Value_Text.color = Color.white;

            Value_Text.text = string.Format("{0}/{1}", Value1, Max_Value);
        }
        else
        {
            Display_Time = 1f;

            // 血が増量した時、
            if (Value0 < Value1)
            {
                // On a rise the back image jumps to the new level while the front image grows
                // toward it from the old level, tinted yellow.
                Bar_Image0.fillAmount = (float)Value1 / Max_Value;
                Bar_Image1.fillAmount = (float)Value0 / Max_Value;
            }
            else
            {
                // On a drop both images start at the old level. Update shrinks only Bar_Image1, so
                // the red strip of Bar_Image0 shows the loss until t reaches 1.
                Bar_Image0.fillAmount = (float)Value0 / Max_Value;
                Bar_Image1.fillAmount = (float)Value0 / Max_Value;
            }

            Value_Text.text = string.Format("{0}/{1}", (int)(Max_Value*Bar_Image1.fillAmount), Max_Value);
        }

        gameObject.SetActive(true);
    }

    public void Hiden()
    {
        gameObject.SetActive(false);
    }

    public void Shake_Position()
    {
        FSelf_RectTransform.anchoredPosition = FAnchoredPosition + new Vector2(Random.Range(-10f, 10f), Random.Range(-10f, 10f));
    }

    public void Reset_Position()
    {
        FSelf_RectTransform.anchoredPosition = FAnchoredPosition;
    }
}
