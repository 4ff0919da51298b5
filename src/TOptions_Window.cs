/*
 * Runs the settings window. It shows the owner's id, nickname, account binding, profile picture
 * and flag, and lets the user toggle and adjust music and sound, choose one of four frame rates
 * and pick a language. Awake looks up each child control once and wires button handlers that write
 * directly to THelper, TGameData and TClient. Show refreshes the displays from those shared values
 * and rebinds the slider listeners. Hiden reloads the text tables only when the language differs
 * from the one Show captured, so Show must come before Hiden for that comparison. Tapping the
 * profile picture opens the Android gallery; the result is cropped to 128 by 128, displayed and
 * sent in a profile update request.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Advertisements;
using Facebook.Unity;


public class TOptions_Window : MonoBehaviour
{

    /// <summary>
    /// Static reference read by Instance and set by Awake.
    /// </summary>
    private static TOptions_Window FInstance;

    private Button Cancel_Button;

    public AudioClip Show_AudioClip;

    public AudioClip Press_AudioClip;

    private Text ID_Text;
    private InputField NickName_InputField;
    private TProFile_Image ProFile_Image;

    private Button ProFile_Image_Button;

    private Button Sound_Button;
    private Image Sound_Disabled_Image;
    private Slider Sound_Slider;

    private Button Music_Button;
    private Image Music_Disabled_Image;
    private Slider Music_Slider;

    private Text NickName_Label_Text;    

    private Text Binding_Text;

    private TFlag_Image Flag_Image;

    private Button Frame_30_Button;
    private Button Frame_40_Button;
    private Button Frame_50_Button;
    private Button Frame_60_Button;

    private Text Frame_Text;
    private Text Frame_30_Text;
    private Text Frame_40_Text;
    private Text Frame_50_Text;
    private Text Frame_60_Text;

    private Button zh_TW_Button;
    private Button zh_CN_Button;
    private Button en_US_Button;

    private Text zh_TW_Button_Text;
    private Text zh_CN_Button_Text;
    private Text en_US_Button_Text;

    /// <summary>
    /// Language captured by Show, so Hiden can tell whether it changed while the window was open.
    /// </summary>
    private SystemLanguage FDefault_SystemLanguage;

    public static TOptions_Window Instance
    {
        get
        {
            if (TOptions_Window.FInstance == null)
            {
                //在原物件的底下產生加入
                GameObject Parent_gameObject = THelper.Get_GameObject("Canvas", true);
                TOptions_Window _resource = Resources.Load<TOptions_Window>("window/Options_Window");
                TOptions_Window.FInstance = UnityEngine.Object.Instantiate(_resource);
                TOptions_Window.FInstance.gameObject.transform.SetParent(Parent_gameObject.transform);
                TOptions_Window.FInstance.gameObject.transform.localScale = Vector3.one;
                TOptions_Window.FInstance.name = "Options_Window";
            }
            return TOptions_Window.FInstance;
        }
    }

    // Use this for initialization
    void Awake()
    {
        // Only the first window to wake claims the static slot. A later copy still works, but
        // Instance keeps returning the first.
        if (TOptions_Window.FInstance == null)
        {
            TOptions_Window.FInstance = this;
        }

        //--關閉按鈕
        this.Cancel_Button = THelper.GetChild_Component<Button>(this.gameObject, "Cancel_Button", true);        
        // Closing goes through Hiden, so a language change made in the window is applied.
        this.Cancel_Button.onClick.AddListener(delegate () {
            this.Hiden();
        });        

        //--音訊
        Music_Button = THelper.GetChild_Component<Button>(this.gameObject, "Music_Button", true);        
        Music_Disabled_Image = THelper.GetChild_Component<Image>(this.gameObject, "Music_Disabled_Image", true);
        Music_Slider = THelper.GetChild_Component<Slider>(this.gameObject, "Music_Slider", true);
        
        Sound_Button = THelper.GetChild_Component<Button>(this.gameObject, "Sound_Button", true);
        Sound_Disabled_Image = THelper.GetChild_Component<Image>(this.gameObject, "Sound_Disabled_Image", true);
        Sound_Slider = THelper.GetChild_Component<Slider>(this.gameObject, "Sound_Slider", true);

        ID_Text = THelper.GetChild_Component<Text>(this.gameObject, "ID_Text", true);

        ProFile_Image = THelper.GetChild_Component<TProFile_Image>(this.gameObject, "ProFile_Image", true);
        // The profile picture's own Button component opens the gallery.
        ProFile_Image_Button = ProFile_Image.GetComponent<Button>();
        ProFile_Image_Button.onClick.AddListener(delegate () {
            // Subscribes before opening the gallery; OnImagePicked removes this subscription when
            // the result arrives.
            SA_Singleton<AndroidCamera>.Instance.OnImagePicked += OnImagePicked;
            SA_Singleton<AndroidCamera>.Instance.GetImageFromGallery();
        });

        NickName_Label_Text = THelper.GetChild_Component<Text>(this.gameObject, "NickName_Label_Text", true);
        Binding_Text = THelper.GetChild_Component<Text>(this.gameObject, "Binding_Text", true);

        
        NickName_InputField = THelper.GetChild_Component<InputField>(this.gameObject, "NickName_InputField", true);        
        NickName_InputField.onEndEdit.AddListener(delegate (string _value) {
            // An empty nickname is ignored and the old one stays in TUsers. A non-empty one is
            // stored locally first and then sent through TClient with null as the third argument,
            // whereas OnImagePicked passes the image bytes there.
            if (!string.IsNullOrEmpty(_value))
            {
                TUsers.Instance.Owner.NickName = _value;
                TClient.Instance.Req_Update_ProFile(TUsers.Instance.Owner.NickName, 0, null);
            }
        });        

        Music_Button.onClick.AddListener(delegate () {
            // Flips the music flag, shows the disabled overlay when music is off, and pushes
            // THelper.Music_Volume to MusicManager so the player hears the change.
            THelper.Music_Flag = !THelper.Music_Flag;
            Music_Disabled_Image.gameObject.SetActive(!THelper.Music_Flag);
            MusicManager.setVolume(THelper.Music_Volume, 0);
        });

        Sound_Button.onClick.AddListener(delegate () {
            // The sound toggle only flips the flag and the overlay; no volume is pushed here.
            THelper.Sound_Flag = !THelper.Sound_Flag;
            Sound_Disabled_Image.gameObject.SetActive(!THelper.Sound_Flag);
        });

        //--國旗
        Flag_Image = THelper.GetChild_Component<TFlag_Image>(this.gameObject, "Flag_Image", true);

        //--FrameRate
        Frame_30_Button = THelper.GetChild_Component<Button>(this.gameObject, "Frame_30_Button", true);
        Frame_40_Button = THelper.GetChild_Component<Button>(this.gameObject, "Frame_40_Button", true);
        Frame_50_Button = THelper.GetChild_Component<Button>(this.gameObject, "Frame_50_Button", true);
        Frame_60_Button = THelper.GetChild_Component<Button>(this.gameObject, "Frame_60_Button", true);
        // Each frame-rate button stores its value in THelper and highlights the matching label
        // again.
        Frame_30_Button.onClick.AddListener(delegate () {
            THelper.PlaySound(this.Press_AudioClip);
            THelper.Screen_FrameRate = 30;
            Update_Frame_Button();
        });
        Frame_40_Button.onClick.AddListener(delegate () {
            THelper.PlaySound(this.Press_AudioClip);
            THelper.Screen_FrameRate = 40;
            Update_Frame_Button();
        });
        Frame_50_Button.onClick.AddListener(delegate () {
            THelper.PlaySound(this.Press_AudioClip);
            THelper.Screen_FrameRate = 50;
            Update_Frame_Button();
        });
        Frame_60_Button.onClick.AddListener(delegate () {
            THelper.PlaySound(this.Press_AudioClip);
            THelper.Screen_FrameRate = 60;
            Update_Frame_Button();
        });
        Frame_Text = THelper.GetChild_Component<Text>(this.gameObject, "Frame_Text", true);
        Frame_30_Text = THelper.GetChild_Component<Text>(this.gameObject, "Frame_30_Text", true);
        Frame_40_Text = THelper.GetChild_Component<Text>(this.gameObject, "Frame_40_Text", true);
        Frame_50_Text = THelper.GetChild_Component<Text>(this.gameObject, "Frame_50_Text", true);
        Frame_60_Text = THelper.GetChild_Component<Text>(this.gameObject, "Frame_60_Text", true);

        //--語言
        zh_TW_Button = THelper.GetChild_Component<Button>(this.gameObject, "zh_TW_Button", true);
        zh_TW_Button.onClick.AddListener(delegate () {
            THelper.PlaySound(this.Press_AudioClip);
            // Choosing a language only sets TGameData; Hiden reloads the text tables later.
            TGameData.Instance.systemLanguage = SystemLanguage.ChineseTraditional;            
            Update_Language_Button();
        });

        //--語言
        zh_CN_Button = THelper.GetChild_Component<Button>(this.gameObject, "zh_CN_Button", true);
        zh_CN_Button.onClick.AddListener(delegate () {
            THelper.PlaySound(this.Press_AudioClip);
            TGameData.Instance.systemLanguage = SystemLanguage.ChineseSimplified;
            Update_Language_Button();
        });

        en_US_Button = THelper.GetChild_Component<Button>(this.gameObject, "en_US_Button", true);
        en_US_Button.onClick.AddListener(delegate () {
            THelper.PlaySound(this.Press_AudioClip);
            TGameData.Instance.systemLanguage = SystemLanguage.English;
            Update_Language_Button();
        });


        zh_TW_Button_Text = THelper.GetChild_Component<Text>(this.gameObject, "zh_TW_Button_Text", true);
        zh_CN_Button_Text = THelper.GetChild_Component<Text>(this.gameObject, "zh_CN_Button_Text", true);
        en_US_Button_Text = THelper.GetChild_Component<Text>(this.gameObject, "en_US_Button_Text", true);

    }

    public void Update_Frame_Button()
    {
        int frame = THelper.Screen_FrameRate;
        // One label turns white when the stored rate is 30, 40, 50 or 60; any other value leaves
        // all four gray.
        Frame_30_Text.color = (frame == 30) ? Color.white : Color.gray;
        Frame_40_Text.color = (frame == 40) ? Color.white : Color.gray;
        Frame_50_Text.color = (frame == 50) ? Color.white : Color.gray;
        Frame_60_Text.color = (frame == 60) ? Color.white : Color.gray;
    }

    public void Update_Language_Button()
    {
        // A language other than these three leaves every language label gray.
        zh_TW_Button_Text.color = (TGameData.Instance.systemLanguage == SystemLanguage.ChineseTraditional) ? Color.white : Color.gray;
        zh_CN_Button_Text.color = (TGameData.Instance.systemLanguage == SystemLanguage.ChineseSimplified) ? Color.white : Color.gray;
        en_US_Button_Text.color = (TGameData.Instance.systemLanguage == SystemLanguage.English) ? Color.white : Color.gray;
    }

    // Use this for initialization
    void Start ()
    {
        //--暫時關閉英文版
        en_US_Button.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update ()
    {
    }

    /// <summary>
    /// 顯示
    /// </summary>
    public void Show()
    {
        THelper.PlaySound(this.Show_AudioClip);

        //設定顯示該視窗的大小
        var rect = this.gameObject.GetComponent<RectTransform>();
        rect.anchorMax = new Vector2(1, 1);
        rect.anchorMin = new Vector2(0, 0);
        rect.offsetMax = new Vector2(0, 0);
        rect.offsetMin = new Vector2(0, 0);

        this.gameObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

        this.gameObject.SetActive(true);
        this.transform.SetAsLastSibling();

        // Snapshot that Hiden compares against to decide whether TText_Datas must reload.
        FDefault_SystemLanguage = TGameData.Instance.systemLanguage;
        TUser _user = TUsers.Instance.Owner;
        // Without an owner, the fields are blanked and the nickname cannot be edited; the profile
        // picture keeps whatever it showed before.
        if (_user != null)
        {
            //--玩家編號
            ID_Text.text = string.Format("{0}", _user.Id);
            //--玩家暱稱
            NickName_InputField.text = _user.NickName;
            NickName_InputField.interactable = true;

            //--說明文字
            switch (TClient.Instance.Binding_Account)
            {
                // Any Binding_Account value other than these two is shown as Guest.
                case "GooglePlayer":
                    Binding_Text.text = "Google";
                    break;
                case "FacebookPlayer":
                    Binding_Text.text = "FaceBook";
                    break;
                default:
                    Binding_Text.text = "Guest";
                    break;
            }

            ProFile_Image.Show(_user.Image_Url);
        }
        else
        {
            ID_Text.text = string.Empty;
            NickName_InputField.text = string.Empty;
            NickName_InputField.interactable = false;
            Binding_Text.text = string.Empty;
        }

        Update_Frame_Button();
        Update_Language_Button();

        // Listeners are removed before the slider values are loaded, so setting the stored volumes
        // does not fire SliderOnValueChanged and switch muted channels back on. They are added
        // again afterwards, and removing them first keeps repeated Show calls from stacking
        // listeners.
        Music_Slider.onValueChanged.RemoveAllListeners();
        Sound_Slider.onValueChanged.RemoveAllListeners();

        // The overlays reflect the on/off flags, which are stored separately from the slider
        // volumes loaded below.
        Music_Disabled_Image.gameObject.SetActive(!THelper.Music_Flag);
        Sound_Disabled_Image.gameObject.SetActive(!THelper.Sound_Flag);

        Music_Slider.value = THelper.Music_Silder_Volume;
        Sound_Slider.value = THelper.Sound_Silder_Volume;

        Music_Slider.onValueChanged.AddListener(delegate (float a) {
            SliderOnValueChanged(Music_Slider);
        });
        Sound_Slider.onValueChanged.AddListener(delegate (float a) {
            SliderOnValueChanged(Sound_Slider);
        });

        //--國旗顯示
        if (TUsers.Instance.Owner != null)
        {
            // The flag updates only when an owner exists; otherwise it keeps the previous country.
            Flag_Image.Country_Code = TUsers.Instance.Owner.Country;
        }
    }
    /// <summary>
    /// 隱藏
    /// </summary>
    public void Hiden()
    {
        // Re-initializes the texts only when the language changed. For example, opening with
        // ChineseTraditional and closing after choosing ChineseSimplified triggers Init.
        if (FDefault_SystemLanguage != TGameData.Instance.systemLanguage)
        {
            TText_Datas.Instance.Init();
        }        
        this.gameObject.SetActive(false);
    }    

    /// <summary>
    /// Moving a slider to a new value turns its channel back on, even if the button had muted it.
    /// The method then stores the slider value and refreshes the overlay. Only music pushes the new
    /// volume to MusicManager.
    /// </summary>
    private void SliderOnValueChanged(UnityEngine.Object obj)
    {
        if (obj == Music_Slider)
        {
            if (Music_Slider.value != THelper.Music_Silder_Volume)
            {
                THelper.Music_Flag = true;
            }
            THelper.Music_Silder_Volume = Music_Slider.value;
            Music_Disabled_Image.gameObject.SetActive(!THelper.Music_Flag);
            MusicManager.setVolume(THelper.Music_Volume, 0);
        }
        else if (obj == Sound_Slider)
        {
            if (Sound_Slider.value != THelper.Sound_Silder_Volume)
            {
                THelper.Sound_Flag = true;
            }
            THelper.Sound_Silder_Volume = Sound_Slider.value;
            Sound_Disabled_Image.gameObject.SetActive(!THelper.Sound_Flag);
        }
    }

    /// <summary>
    /// Scales source so it covers a canv_w by canv_h canvas, using the larger of the two scale
    /// factors, then trims the overflow evenly from both sides of the longer axis.
    /// </summary>
    Texture2D ClipTexture(Texture2D source, float canv_w, float canv_h)
    {
        float src_w = source.width, src_h = source.height;

        //先計算需要裁切的比例
        float ratio_w = canv_w / src_w, ratio_h = canv_h / src_h;
        // Example: a 256x512 source into 128x128 gives ratios 0.5 and 0.25. The ratio 0.5 scales
        // it to 128x256, leaving 128 extra rows, 64 of which are cut from each end.
        float ratio = (ratio_w > ratio_h) ? ratio_w : ratio_h;

        float ratio_src_w = src_w * ratio, ratio_src_h = src_h * ratio;
        float offset_w = ratio_src_w - canv_w, offset_h = ratio_src_h - canv_h;

        float src_offset_w = offset_w / 2, src_offset_h = offset_h / 2;

        // An ARGB32 texture without mipmaps; casting to int drops any fractional canvas size.
        Texture2D ret = new Texture2D((int)canv_w, (int)canv_h, TextureFormat.ARGB32, false);

        for (int i = 0; i < ret.height; i++)
        {
            for (int j = 0; j < ret.width; j++)
            {
                // GetPixelBilinear takes normalized coordinates, so each canvas pixel is shifted
                // by the centered offset and divided by the scaled size. In the example, row 0
                // samples v = 64 / 256 = 0.25.
                Color color_tmp = source.GetPixelBilinear((src_offset_w + j) / ratio_src_w, (src_offset_h + i) / ratio_src_h);
                ret.SetPixel(j, i, color_tmp);
            }
        }

        // Apply uploads the SetPixel changes; until then the GPU copy of the texture does not show
        // them.
        ret.Apply();
        return ret;
    }

    private void OnImagePicked(AndroidImagePickResult result)
    {
        if (result.IsSucceeded)
        {
            Image _UI_Image = ProFile_Image.GetComponent<Image>();

            // The picked image is cropped to 128 by 128 before it becomes the profile sprite.
            Texture2D f2d = ClipTexture(result.Image, 128, 128);

            Vector2 src = new Vector2(f2d.width, f2d.height);
            _UI_Image.sprite = Sprite.Create(f2d, new Rect(0, 0, src.x, src.y), new Vector2(src.x / 2, src.y / 2), 100.0f);

            // Sends the current nickname with ProFile_Image.Image_Bytes as the third argument.
            TClient.Instance.Req_Update_ProFile(TUsers.Instance.Owner.NickName, 0, ProFile_Image.Image_Bytes);            
        }

        // Unsubscribes on both success and failure, so each subscription handles exactly one
        // gallery result.
        SA_Singleton<AndroidCamera>.Instance.OnImagePicked -= OnImagePicked;
    }    
}    
