/*
 * Drives the new-player window. It shows prompts from TText_Datas, fills the name field with the
 * owner's nickname, and on confirm passes the stored id and the typed name to TLoadGame_Manger. As
 * with the message window, a lazily instantiated copy is parented under Canvas and tracked in a
 * static field that Awake sets and OnDestroy clears. Every frame, Update cycles the actor sprite.
 * Update also runs the lightning effect started by the random-name button, fading it out and
 * switching back to the cloud effect when its timer reaches zero. Show must be called first to
 * store the id the OK handler sends.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class TNew_Player_Window : MonoBehaviour
{    
    [HideInInspector]
    public Button OK_Button;
    private Text OK_Button_Text;
    [HideInInspector]
    public Button Cancel_Button;
    private Text Cancel_Button_Text;
    [HideInInspector]
    private Text Message_Text;

    /// <summary>
    /// Frames cycled on Player_Image by Update. The array must hold at least one sprite, because
    /// its length is the divisor of a modulo.
    /// </summary>
    public Sprite[] Actor_Sprite_ary;

    private static TNew_Player_Window FInstance;
    public static TNew_Player_Window Instance
    {
        get
        {
            if (TNew_Player_Window.FInstance == null)
            {
                //在原物件的底下產生加入
                GameObject Parent_gameObject = THelper.Get_GameObject("Canvas", true);
                TNew_Player_Window _resource = Resources.Load<TNew_Player_Window>("window/New_Player_Window");
                TNew_Player_Window.FInstance = UnityEngine.Object.Instantiate(_resource);
                TNew_Player_Window.FInstance.gameObject.transform.SetParent(Parent_gameObject.transform);
                TNew_Player_Window.FInstance.gameObject.transform.localScale = Vector3.one;
                TNew_Player_Window.FInstance.name = "New_Player_Window";
            }
            return TNew_Player_Window.FInstance;
        }
    }

    public AudioClip LightningBolt_AudioClip;

    private Image Player_Image;
    private Button Random_Button;
    private InputField Name_InputField;
    private _2dxFX_SkyCloud F2dxFX_SkyCloud;
    private _2dxFX_LightningBolt F2dxFX_LightningBolt;
    private Image Background_Image;

    /// <summary>
    /// Seconds left on the lightning effect. The random button sets it to 1, Update counts it down,
    /// and 0 means idle.
    /// </summary>
    private float FLightningBolt_Time;

    public AudioClip Show_AudioClip;

    void Awake()
    {
        FInstance = this;

        this.Message_Text = THelper.GetChild_Component<Text>(this.gameObject, "Message_Text", true);

        this.OK_Button = THelper.GetChild_Component<Button>(this.gameObject, "OK_Button", true);
        this.OK_Button_Text = THelper.GetChild_Component<Text>(this.gameObject, "OK_Button_Text", true);
        this.OK_Button.onClick.AddListener(delegate () {
            // Sends FId from the last Show together with the current text of the name field.
            TLoadGame_Manger.Instance.OnClick_Start_Game(FId, Name_InputField.text);
        });

        this.Cancel_Button = THelper.GetChild_Component<Button>(this.gameObject, "Cancel_Button", true);
        this.Cancel_Button_Text = THelper.GetChild_Component<Text>(this.gameObject, "Cancel_Button_Text", true);
        this.Cancel_Button.onClick.AddListener(delegate () {
            // Switches the music back to bgm/loadgame, because Show starts the new-player track.
            THelper.PlayMusic("bgm/loadgame", 0.5f, 0.5f, true);
            this.Hiden();
        });

        this.Random_Button = THelper.GetChild_Component<Button>(this.gameObject, "Random_Button", true);
        this.Random_Button.onClick.AddListener(delegate ()
        {
            // Swaps the cloud effect for the lightning effect at full strength and starts the
            // one-second timer that Update counts down.
            F2dxFX_SkyCloud.enabled = false;
            THelper.PlaySound(this.LightningBolt_AudioClip);
            F2dxFX_LightningBolt._Value2 = 1;
            F2dxFX_LightningBolt.enabled = true;
            FLightningBolt_Time = 1;
            // Setting the text also fires onValueChanged, which re-enables OK when the new name is
            // non-empty.
            Name_InputField.text = TText_Datas.Instance.Get_Player_Name(-1);
        });

        this.Player_Image = THelper.GetChild_Component<Image>(this.gameObject, "Player_Image", true);
        this.Name_InputField = THelper.GetChild_Component<InputField>(this.gameObject, "Name_InputField", true);
        this.Name_InputField.onValueChanged.AddListener(delegate (string value)
        {
            // OK can be pressed only while the name field is non-empty.
            this.OK_Button.interactable = !string.IsNullOrEmpty(value);
        });

        this.Background_Image = THelper.GetChild_Component<Image>(this.gameObject, "Background_Image", true);
        F2dxFX_SkyCloud = this.Background_Image.GetComponent<_2dxFX_SkyCloud>();
        F2dxFX_LightningBolt = this.Background_Image.GetComponent<_2dxFX_LightningBolt>();


        Hiden();
    }

    private void OnDestroy()
    {
        FInstance = null;
    }

    // Use this for initialization
    void Start()
    {
        // Start runs the first time the window becomes active, after Awake has hidden it, so the
        // effects begin idle: cloud on, lightning off.
        F2dxFX_LightningBolt.enabled = false;
        F2dxFX_SkyCloud.enabled = true;

    }

    // Update is called once per frame
    void Update()
    {
        // Advances four frames per second of real time, so Time.timeScale has no effect. For
        // example, at 2.6 s the value 10.4 rounds to 10, and with 4 sprites 10 % 4 selects index
        // 2.
        int id = Mathf.RoundToInt(Time.realtimeSinceStartup * 4.0F) % this.Actor_Sprite_ary.Length;
        Sprite sprite0 = this.Actor_Sprite_ary[id];
        Image ui_img = this.Player_Image;
        // Assigns only when the frame changes, so the same sprite is not set again every frame.
        if (ui_img.sprite != sprite0)
        {
            ui_img.sprite = sprite0;
        }

        if (FLightningBolt_Time > 0)
        {
            // Clamped to 0 so that the last tick reaches the exact zero check below.
            FLightningBolt_Time = FLightningBolt_Time - Time.deltaTime;
            if (FLightningBolt_Time < 0)
            {
                FLightningBolt_Time = 0;
            }
            if (FLightningBolt_Time < 0.2f)
            {
                // During the last 0.2 s the lightning strength falls linearly. For example, 0.1 s
                // left gives 0.1 / 0.2 = 0.5.
                F2dxFX_LightningBolt._Value2 = Mathf.Lerp(0, 1, FLightningBolt_Time / 0.2f);
            }
            if (FLightningBolt_Time == 0)
            {
                // At exactly 0 the effects swap back. The outer check then stays false, so the
                // swap happens once.
                F2dxFX_LightningBolt.enabled = false;
                F2dxFX_SkyCloud.enabled = true;
            }
        }
    }

    /// <summary>
    /// Id given to Show and forwarded by the OK handler.
    /// </summary>
    private int FId;

    /// <summary>
    /// 顯示
    /// </summary>
    /// <param name="_id"></param>
    public void Show(int _id)
    {
        FId = _id;

        //設定顯示該視窗的大小
        var rect = this.gameObject.GetComponent<RectTransform>();
        rect.anchorMax = new Vector2(1, 1);
        rect.anchorMin = new Vector2(0, 0);
        rect.offsetMax = new Vector2(0, 0);
        rect.offsetMin = new Vector2(0, 0);

        // The texts are read from TText_Datas on each Show, not once in Awake.
        this.Message_Text.text = TText_Datas.Instance.Get_Menu_Text(46);
        this.OK_Button_Text.text = TText_Datas.Instance.Get_Menu_Text(47);
        this.Cancel_Button_Text.text = TText_Datas.Instance.Get_Menu_Text(45);

        // Filling in the nickname triggers the value handler; the next line then enables OK before
        // any edit.
        Name_InputField.text = TUsers.Instance.Owner.NickName;
        this.OK_Button.interactable = true;

        this.gameObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

        THelper.PlaySound(this.Show_AudioClip);
        this.gameObject.SetActive(true);
        this.transform.SetAsLastSibling();

        // Music starts last, after the window is visible.
        THelper.PlayMusic("bgm/new_player", 0.5f, 0.5f, false);
    }
    /// <summary>
    /// 隱藏
    /// </summary>
    public void Hiden()
    {
        this.gameObject.SetActive(false);
    }
}
