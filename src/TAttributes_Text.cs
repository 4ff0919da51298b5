/*
 * Animates a counter label whose format depends on the GameObject's name, next to a fill bar set
 * from a rate. Show shifts the previous target into FValue0 and then either prints the new value
 * at once or starts a one-second count that Update interpolates each frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TAttributes_Text : MonoBehaviour
{
    Text Value_Text;

    Image Bar_Image0;
    Image Bar_Image1;

    RectTransform FSelf_RectTransform;

    Vector2 FAnchoredPosition;

    int FValue0;
    int FValue1;

    int FDisplay_Value;

    float FDisplay_Time;

    void Awake()
    {
        Value_Text = THelper.GetChild_Component<Text>(gameObject, "Value_Text", true);

        Bar_Image0 = THelper.GetChild_Component<Image>(gameObject, "Bar_Image0", true);
        Bar_Image1 = THelper.GetChild_Component<Image>(gameObject, "Bar_Image1", true);

        FSelf_RectTransform = GetComponent<RectTransform>();
    }

    // Use this for initialization
    void Start()
    {
        FAnchoredPosition = FSelf_RectTransform.anchoredPosition;
    }
	
    // Update is called once per frame
    void Update()
    {
        if (FDisplay_Time > 0f)
        {
            FDisplay_Time -= Time.deltaTime;

            float t = 1f - FDisplay_Time / 1f;
            // Mathf.Lerp clamps t to 0..1, so when FDisplay_Time goes below zero on the last frame
            // the value lands exactly on FValue1, and later frames stop updating. Counting from
            // 100 to 200, t = 0.25 shows 125.
            FDisplay_Value = (int)Mathf.Lerp(FValue0, FValue1, t);

            Update_Text();
        }
    }

    void Update_Text()
    {
        // Only the names "Gold_Text" and "Level_Text" produce text; any other name leaves the
        // label unchanged.
        switch (name)
        {
        case "Gold_Text":
            Value_Text.text = string.Format("${0}", FDisplay_Value);
            break;

        case "Level_Text":
            Value_Text.text = string.Format("Lv{0}", FDisplay_Value);
            break;
        }
    }

    public void Show(int _value, float _rate, bool _immediately)
    {
        Bar_Image0.gameObject.SetActive(name == "Level_Text");
        Bar_Image1.fillAmount = _rate;

        if (_immediately)
        {
            // The targets are shifted even when showing immediately, so the next animated call
            // counts from this value.
            FValue0 = FValue1;
            FValue1 = _value;

            FDisplay_Value = _value;
            Update_Text();
        }
        else
        {
            FValue0 = FValue1;
            FValue1 = _value;

            FDisplay_Time = 1f;
        }

        gameObject.SetActive(true);
    }

    public void Hiden()
    {
        gameObject.SetActive(false);
    }

    public void Shake_Position()
    {
        FSelf_RectTransform.anchoredPosition = FAnchoredPosition + new Vector2(UnityEngine.Random.Range(-10f, 10f), UnityEngine.Random.Range(-10f, 10f));
    }

    public void Reset_Position()
    {
        FSelf_RectTransform.anchoredPosition = FAnchoredPosition;
    }
}
