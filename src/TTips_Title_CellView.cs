/*
 * Shows one tip-title row in an EnhancedScroller list. Awake caches the child widgets and the
 * starting color of every Text and Image. SetData fills the row from a TTips_Title and starts a
 * 0.25-second fade from black, which Update plays back each frame. Clicks pass the row's data to
 * TTips_Items_Image. The selection background follows that object's Selected_Item each time
 * SetData or RefreshCellView runs.
 */
using EnhancedUI.EnhancedScroller;
using TUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TTips_Title_CellView : EnhancedScrollerCellView
{
    public const float Cell_Hieght = 64f;

    Image Background_Image;
    Text Title_Text;

    /// <summary>
    /// SetData indexes this array by Flag, so it needs at least three sprites: 0 for most flags, 1
    /// for Flag -1 and 2 for Flag 1.
    /// </summary>
    public Sprite[] Check_Sprite_ary;
    Image Check_Image;

    Image FSelf_Image;
    Button FSelf_Button;

    Color FDefault_Color;

    Text[] FText_ary;
    Color[] FText_Color_ary;
    Image[] FImage_ary;
    Color[] FImage_Color_ary;

    float FFader_Time;

    TTips_Title FData;

    void Awake()
    {
        // EnhancedScroller groups recycled views by this identifier.
        cellIdentifier = "TTips_Title_CellView";

        Title_Text = THelper.GetChild_Component<Text>(gameObject, "Title_Text");

        Background_Image = THelper.GetChild_Component<Image>(gameObject, "Background_Image");

        Check_Image = THelper.GetChild_Component<Image>(gameObject, "Check_Image");

        FSelf_Image = GetComponent<Image>();
        FDefault_Color = FSelf_Image.color;

        // Colors are captured once, and FaderColor always lerps from these originals, so repeated
        // fades never compound. GetComponentsInChildren also returns the root's own components and
        // skips inactive objects.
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
            // FData is read at click time, so a recycled cell reports whatever SetData assigned
            // last.
            TTips_Items_Image.Instance.OnClick_Item(FData);
        });
    }

	void Start()
    {

    }

    /// <summary>
    /// Expects a TTips_Title. The as cast yields null for any other object, and the field reads
    /// below would then throw.
    /// </summary>
    public void SetData(object _data)
	{
		FData = _data as TTips_Title;
        FFader_Time = 0.25f;

        if (TGameData.Instance.Admin_Flag)
        {
            // Admins see the Id as a prefix. For example, Id 3 with Title "Intro" shows "3.Intro".
            Title_Text.text = string.Format("{0}.{1}", FData.Id, FData.Title);
        }
        else
        {
            Title_Text.text = string.Format("{0}", FData.Title);
        }

        switch (FData.Flag)
        {
            case -1:
                Check_Image.sprite = Check_Sprite_ary[1];
                Title_Text.color = Color.red;
                break;

            case 1:
                Check_Image.sprite = Check_Sprite_ary[2];
                break;

            default:
                Check_Image.sprite = Check_Sprite_ary[0];
                Title_Text.color = Color.red;
                break;
        }

        Update_Background();
        FaderColor(FFader_Time);
    }

    void Update()
    {
        // The countdown is clamped to exactly zero and painted once more, so the last frame
        // restores the captured colors. After that, Update does nothing until the next SetData.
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
        // Converts the remaining time to a 0..1 blend: 0.25 gives 1 (fully black), 0.1 gives 0.4,
        // and 0 gives the original colors.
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
    bool Is_Selected()
    {
        // Matches by Id rather than by reference, so any TTips_Title with the same Id counts as
        // selected. The cast assumes Selected_Item is a TTips_Title.
        bool _flag = TTips_Items_Image.Instance.Selected_Item != null && (TTips_Items_Image.Instance.Selected_Item as TTips_Title).Id == FData.Id;
        return _flag;
    }

    void Update_Background()
    {
        Background_Image.gameObject.SetActive(Is_Selected());
    }

    /// <summary>
    /// Rebuilds only the selection background; the text and sprite stay as SetData left them.
    /// </summary>
    public override void RefreshCellView()
    {
        Update_Background();
    }
}
