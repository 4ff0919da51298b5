/*
 * Shows the map name under an event in the tips list, with an admin bar for changing that event's
 * flag. Awake wires the row click to the tips list and three status buttons that write 0, -1 or 1
 * through TGameData and recolor themselves; a fourth button closes the tips panel and starts a
 * test of the event. SetData binds the data, shows the admin bar only when the admin flag is on,
 * and starts the same 0.25 second fade from black as the other tips rows.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

public class TTips_Foot_CellView : EnhancedScrollerCellView
{
    /// <summary>
    /// Two 32-unit lines, 64 in all.
    /// </summary>
    public const float Cell_Hieght = 32.0f * 2f;

    private Text Map_Text;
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

    //管理員工具
    private GameObject Admin_Group;
    private Button Status_None_Button;
    private Button Status_Trigger_Button;
    private Button Status_OK_Button;
    private Button Status_Test_Button;
    private Image Status_None_Image;
    private Image Status_Trigger_Image;
    private Image Status_OK_Image;

    private float FFade_Time;

    //詳細資料
    private TTips_Foot FData;

	// Use this for initialization
	void Awake ()
    {
        cellIdentifier = "TTips_Foot_CellView";

        Map_Text = THelper.GetChild_Component<Text>(gameObject, "Map_Text");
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

        Admin_Group = THelper.GetChild_GameObject(gameObject, "Admin_Group");
        Status_None_Button = THelper.GetChild_Component<Button>(gameObject, "Status_None_Button");
        Status_None_Image = Status_None_Button.GetComponent<Image>();
        Status_Trigger_Button = THelper.GetChild_Component<Button>(gameObject, "Status_Trigger_Button");
        Status_Trigger_Image = Status_Trigger_Button.GetComponent<Image>();
        Status_OK_Button = THelper.GetChild_Component<Button>(gameObject, "Status_OK_Button");
        Status_OK_Image = Status_OK_Button.GetComponent<Image>();
        Status_Test_Button = THelper.GetChild_Component<Button>(gameObject, "Status_Test_Button");
        // Each status button stores a fixed flag for this event id and then redraws the highlight:
        // 0 makes None yellow, -1 makes Trigger red, 1 makes OK green.
        Status_None_Button.onClick.AddListener(()=>{
            TGameData.Instance.Set_Events_Flag(FData.Id, 0);
            Update_Admin_Button();
        });
        Status_Trigger_Button.onClick.AddListener(() =>
        {
            TGameData.Instance.Set_Events_Flag(FData.Id, -1);
            Update_Admin_Button();
        });
        Status_OK_Button.onClick.AddListener(() =>
        {
            TGameData.Instance.Set_Events_Flag(FData.Id, 1);
            Update_Admin_Button();
        });
        Status_Test_Button.onClick.AddListener(() =>
        {
            // Hides the tips panel before starting the test event for this id.
            TTips_Plane.Instance.Hiden();
            TMap_Manger.Instance.Test_Event(FData.Id);
        });
    }

	// Use this for initialization
	void Start ()
    {
	}

    private void Update_Admin_Button()
    {
        // Recolors only while the admin bar is active; otherwise the colors are set by FaderColor
        // the next time data is bound.
        if( Admin_Group.gameObject.activeSelf )
        {
            int Flag = TGameData.Instance.Get_Events_Flag(FData.Id);
            Status_None_Image.color = (Flag == 0 ? Color.yellow : Color.white);
            Status_Trigger_Image.color = (Flag == -1 ? Color.red : Color.white);
            Status_OK_Image.color = (Flag == 1 ? Color.green : Color.white);
        }
    }

    public void SetData(object _data)
    {
        FData = _data as TTips_Foot;

        FFader_Time = 0.25f;

        // Wraps the name in dashes, e.g. a map named Forest shows as -Forest-.
        Map_Text.text = string.Format("-{0}-", FData.Map_Name);
        Update_Background();
        // Set on every bind, so a reused cell follows the current admin flag even when it now
        // shows another event.
        Admin_Group.SetActive(TGameData.Instance.Admin_Flag);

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

    private void Update_Status_Button()
    {
        int Flag = TGameData.Instance.Get_Events_Flag(FData.Id);
        Status_None_Image.color = (Flag == 0 ? Color.yellow : Color.white);
        Status_Trigger_Image.color = (Flag == -1 ? Color.red : Color.white);
        Status_OK_Image.color = (Flag == 1 ? Color.green : Color.white);
    }

    void FaderColor(float _t)
    {
        _t = _t / 0.25f;
        for (int i = 0; i < FText_ary.Length; i++)
        {
            FText_ary[i].color = Color.Lerp(FText_Color_ary[i], Color.black, _t);
        }
        var Target_Color = Color.white;
        // Read once per call; the status button images fade toward their flag color instead of
        // their cached color, so after the fade a flag of -1 leaves Trigger red and the other two
        // white.
        int Flag = TGameData.Instance.Get_Events_Flag(FData.Id);
        for (int i = 0; i < FImage_ary.Length; i++)
        {
            if (FImage_ary[i] == Status_None_Image)
            {
                Target_Color = (Flag == 0 ? Color.yellow : Color.white);
            }
            else if (FImage_ary[i] == Status_Trigger_Image)
            {
                Target_Color = (Flag == -1 ? Color.red : Color.white);
            }
            else if (FImage_ary[i] == Status_OK_Image)
            {
                Target_Color = (Flag == 1 ? Color.green : Color.white);
            }
            else
            {
                // All other images, including the root one, fade from the colors cached in Awake;
                // the root is then set again below from FDefault_Color.
                Target_Color = FImage_Color_ary[i];
            }
            FImage_ary[i].color = Color.Lerp(Target_Color, Color.black, _t);
        }
        FSelf_Image.color = Color.Lerp(FDefault_Color, Color.black, _t); // 背景
    }

    bool Is_Selected()
    {
        // Matches the selected title by id, so the highlight survives a rebuilt list;
        // Selected_Item only ever holds a TTips_Title.
        bool Result = TTips_Items_Image.Instance.Selected_Item != null && (TTips_Items_Image.Instance.Selected_Item as TTips_Title).Id == FData.Id;
        return Result;
    }

    private void Update_Background()
    {
        Background_Image.gameObject.SetActive(Is_Selected());
    }

    public override void RefreshCellView()
    {
        Update_Background();
    }

}
