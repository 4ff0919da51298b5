using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

using Facebook.Unity;
using SimpleJson;

#if UNITY_ANDROID
using System.Xml.XPath;
#endif

public class TTitle_Manger : MonoBehaviour {
    private static int FSelect_Ptr = 0;
    public AudioClip Sword_FaderIn_AudioClip;
    public AudioClip Sword_FaderOut_AudioClip;
    Button StartGame_Button;
    Button LoadGame_Button;
    Button Enemy_Illustrations_Button;
    TSword_Image Sword_Image;
    Image Title_Pic_Image;
    _2dxFX_Smoke F2dxFX_Smoke;
    float F2dxFX_Smoke_Time;
    Button Kingformation_Button;
    Button Google_Button;
    Button FaceBook_Button;
    Button LeaderBoard_Button;
    Button Options_Button;
    Button GameStaff_Button;
    Button Rate_Button;
    Image FaceBook_Checked_Image;
    Image Google_Checked_Image;
    VerticalLayoutGroup Menu_Group;
    Text Version_Text;

    enum TGameState
    {
        None,
        Req_Login,
        Ret_Login,
        Start_Game,
    }

    TGameState FNext_GameState;
    TGameState FGameState;
    float FNext_Delay;

#if UNITY_ANDROID
    bool FUpdate_Button_Flag = false;
#endif

    string FNeed_Login_Account = "GuestPlayer";     //* 用 FB 做登入時，遇到 Google Play Games 重複登入要先登出
    static private TTitle_Manger FInstance = null;
    static public TTitle_Manger Instance {
        get {
            return TTitle_Manger.FInstance;
        }
    }

    void Awake()
    {
        FInstance = this;

        GameObject Canvas = THelper.Get_GameObject("Canvas");

        //* Version_Text
        Version_Text = THelper.GetChild_Component<Text>( Canvas, "Version_Text" );

        //* 初始化選單元件
        Sword_Image = THelper.GetChild_Component<TSword_Image>( Canvas, "Sword_Image" );

        StartGame_Button = THelper.GetChild_Component<Button>( Canvas, "StartGame_Button" );
        LoadGame_Button = THelper.GetChild_Component<Button>( Canvas, "LoadGame_Button" );
        Enemy_Illustrations_Button = THelper.GetChild_Component<Button>( Canvas, "Enemy_Illustrations_Button" );
        GameStaff_Button = THelper.GetChild_Component<Button>( Canvas, "GameStaff_Button" );
        
        Menu_Group = THelper.GetChild_Component<VerticalLayoutGroup>(Canvas, "Menu_Group");
        
        Title_Pic_Image = THelper.GetChild_Component<Image>( Canvas, "Title_Pic_Image" );

        //* 准備 Smoke FX
        F2dxFX_Smoke = Title_Pic_Image.gameObject.AddComponent<_2dxFX_Smoke>();
        F2dxFX_Smoke.enabled = false;

        //* Button 要放最後，因為 Callback 會用到上面的部份變數 !
        StartGame_Button.onClick.AddListener(
            delegate
            {
                if (TTitle_Manger.FSelect_Ptr == 0)    //* 游標已在遊戲開始，則按下按鈕表示已選定
                {
                    Sword_Image.Show_Position(StartGame_Button.transform.position, 0.25f);
                    THelper.PlaySound(Sword_FaderOut_AudioClip);
                    TCurtainScript.Instance.FaderIn("Introduction_Story", 1, false);
                }
                else                                             //* 沒有在遊戲開始，則按下按鈕只表示對準游標
                {
                    Select_Menu_Button(0);
                }
            }
        );
        
        LoadGame_Button.onClick.AddListener
        (
            delegate
            {
                if (TTitle_Manger.FSelect_Ptr == 1)    //* 游標已在回顧劇情，則按下按鈕表示已選定
                {
                    Sword_Image.Show_Position(LoadGame_Button.transform.position, 0.25f);
                    THelper.PlaySound(Sword_FaderOut_AudioClip);
                    TCurtainScript.Instance.FaderIn("LoadGame", 1, false);
                }
                else                                             //* 沒有在回顧劇情，則按下按鈕只表示對準游標
                {
                    Select_Menu_Button(1);
                }
            }
        );
        
        Enemy_Illustrations_Button.onClick.AddListener
        (
            delegate
            {
                if (TTitle_Manger.FSelect_Ptr == 2)    //* 游標已在出現敵人，則按下按鈕表示已選定
                {
                    Sword_Image.Show_Position(Enemy_Illustrations_Button.transform.position, 0.25f);
                    THelper.PlaySound(Sword_FaderOut_AudioClip);
                    TCurtainScript.Instance.FaderIn("Enemy_Illustrations", 1, false);
                }
                else                                             //* 沒有在出現敵人，則按下按鈕只表示對準游標
                {
                    Select_Menu_Button(2);
                }
            }
        );

        GameStaff_Button.onClick.AddListener
        (
            delegate
            {
                if (TTitle_Manger.FSelect_Ptr == 3)    //* 游標已在遊戲製作群，則按下按鈕表示已選定
                {
                    Sword_Image.Show_Position(GameStaff_Button.transform.position, 0.25f);
                    THelper.PlaySound(Sword_FaderOut_AudioClip);
                    TCurtainScript.Instance.FaderIn("GameStaff", 1, false);
                }
                else                                             //* 沒有在遊戲製作群，則按下按鈕只表示對準游標
                {
                    Select_Menu_Button(3);
                }
            }
        );

        Kingformation_Button = THelper.GetChild_Component<Button>( Canvas, "Kingformation_Button" );
        Kingformation_Button.onClick.AddListener
        (
            delegate
            {
                Application.OpenURL("https://studio.example/");
            }
        );

        Rate_Button = THelper.GetChild_Component<Button>( Canvas, "Rate_Button" );
        Rate_Button.onClick.AddListener
        (
            delegate
            {
                Application.OpenURL("market://details?id=" + Application.bundleIdentifier);
            }
        );


        Google_Button = THelper.GetChild_Component<Button>( Canvas, "Google_Button" );
        Google_Button.onClick.AddListener
        (
            delegate
            {
                TBusy_Window.Instance.Show();
                if(FB.IsLoggedIn == true)
                {
                    FB.LogOut();
                }
                if(SA_Singleton<GooglePlayConnection>.Instance.IsConnected == true)
                {
                    TBusy_Window.Instance.Show();
                    GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
                    GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
                    GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
                    
                    GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
                    GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
                    GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;

                    SA_Singleton<GooglePlayConnection>.Instance.Disconnect();
                }
                else
                {
                    GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
                    GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
                    GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
                    
                    GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
                    GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
                    GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;

                    SA_Singleton<GooglePlayConnection>.Instance.Connect();
                }
            }
        );

        FaceBook_Button = THelper.GetChild_Component<Button>( Canvas, "FaceBook_Button" );
        FaceBook_Button.onClick.AddListener
        (
            delegate
            {
                TBusy_Window.Instance.Show();

                if(SA_Singleton<GooglePlayConnection>.Instance.IsConnected == true)
                {
                    FNeed_Login_Account = "FacebookPlayer";
                    GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
                    GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
                    GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
                    
                    GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
                    GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
                    GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;

                    SA_Singleton<GooglePlayConnection>.Instance.Disconnect();
                }
                else if(FB.IsLoggedIn == true)                //* 已經有登入則做登出
                {
                    FB.LogOut();
                    TClient.Instance.Binding_Account = "GuestPlayer";
                    TClient.Instance.Binding_UID = string.Empty;
                    TClient.Instance.Binding_NickName = string.Empty;
                    TClient.Instance.Binding_Image_Url = string.Empty;
                    
                    TSend_Cmd.Session_Id = string.Empty;
                    Next(TGameState.Req_Login, 0);
                }
                else if(FB.IsInitialized == false)
                {
                    FB.Init(OnInitComplete, OnHideUnity);
                }
                else
                {
                    //* 做登入
                    List<string> permissions = new List<string>();
                    permissions.Add("public_profile");
                    permissions.Add("email");
                    permissions.Add("user_friends");
                    FB.LogInWithReadPermissions(permissions, OnFB_LoginResult);
                }
            }
        );
        FaceBook_Checked_Image = THelper.GetChild_Component<Image>( Canvas, "FaceBook_Checked_Image" );
        Google_Checked_Image = THelper.GetChild_Component<Image>( Canvas, "Google_Checked_Image" );
        FaceBook_Checked_Image.gameObject.SetActive(false);
        Google_Checked_Image.gameObject.SetActive(false);

        LeaderBoard_Button = THelper.GetChild_Component<Button>( Canvas, "LeaderBoard_Button" );
        LeaderBoard_Button.onClick.AddListener
        (
            delegate
            {
                TCurtainScript.Instance.FaderIn("LeaderBoard", 1, false);
            }
        );

        Options_Button = THelper.GetChild_Component<Button>( Canvas, "Options_Button" );
        Options_Button.onClick.AddListener
        (
            delegate
            {
                TOptions_Window.Instance.Show();
            }
        );
    }

    //* ---------------------------------------------------------------

    public void OnGame_Menu_Update()
    {
        StartGame_Button.GetComponent<_2dxFX_Fire>().enabled = (FSelect_Ptr == 0);
        LoadGame_Button.GetComponent<_2dxFX_Fire>().enabled = (FSelect_Ptr == 1);

        Enemy_Illustrations_Button.GetComponent<_2dxFX_Fire>().enabled = (FSelect_Ptr == 2);

        GameStaff_Button.GetComponent<_2dxFX_Fire>().enabled = (FSelect_Ptr == 3);
        
        StartGame_Button.GetComponent<Image>().color = (FSelect_Ptr == 0) ? Color.red : Color.white;
        LoadGame_Button.GetComponent<Image>().color = (FSelect_Ptr == 1) ? Color.red : Color.white;
        Enemy_Illustrations_Button.GetComponent<Image>().color = (FSelect_Ptr == 2) ? Color.red : Color.white;
        GameStaff_Button.GetComponent<Image>().color = (FSelect_Ptr == 3) ? Color.red : Color.white;

        StartGame_Button.transform.localScale = Vector3.one * ((FSelect_Ptr == 0) ? 1 : 0.9f);
        LoadGame_Button.transform.localScale = Vector3.one * ((FSelect_Ptr == 1) ? 1 : 0.9f);
        Enemy_Illustrations_Button.transform.localScale = Vector3.one * ((FSelect_Ptr == 2) ? 1 : 0.9f);
        GameStaff_Button.transform.localScale = Vector3.one * ((FSelect_Ptr == 3) ? 1 : 0.9f);
    }

    void Select_Menu_Button(int _selected)
    {
        TTitle_Manger.FSelect_Ptr = _selected;
        switch(TTitle_Manger.FSelect_Ptr)
        {
            case 1:
                Sword_Image.Show_Position(LoadGame_Button.transform.position, 0.25f);
                break;
            case 2:
                Sword_Image.Show_Position(Enemy_Illustrations_Button.transform.position, 0.25f);
                break;
            case 3:
                Sword_Image.Show_Position(GameStaff_Button.transform.position, 0.25f);
                break;
            default:
                Sword_Image.Show_Position(StartGame_Button.transform.position, 0.25f);
                break;
        }
        THelper.PlaySound(Sword_FaderIn_AudioClip);
    }

    void Update_Menu_Button()
    {
        switch(TTitle_Manger.FSelect_Ptr)
        {
            case 1:
                Sword_Image.Show(LoadGame_Button.transform.position);
                break;
            case 2:
                Sword_Image.Show(Enemy_Illustrations_Button.transform.position);
                break;
            case 3:
                Sword_Image.Show(GameStaff_Button.transform.position);
                break;
            default:
                Sword_Image.Show(StartGame_Button.transform.position);
                break;
        }
    }

    //* ---------------------------------------------------------------

    void Start()
    {
        Version_Text.text = string.Format("Version {0}", Application.version);

        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 30;
        
        TEventArgs.OnEventArgs += OnEventArgs;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        
        THelper.AdMob_Banner_Hiden();
        
        TBusy_Window.Instance.Show();
        TCurtainScript.Instance.Mask();
        
        if(TSend_Cmd.Is_Login() == true)
        {
            Next( TGameState.Ret_Login );                       //* 直接檢查 Local 的登入
        }
        else
        {
            TBusy_Window.Instance.Show();
            switch (TClient.Instance.Binding_Account)
            {
                case "GooglePlayer":
                    GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
                    GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
                    GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
                    
                    GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
                    GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
                    GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;

                    SA_Singleton<GooglePlayConnection>.Instance.Connect();
                    break;

                case "FacebookPlayer":
                    if (FB.IsInitialized == false)
                    {
                        FB.Init(OnInitComplete, OnHideUnity);
                    }
                    else
                    {
                        //* 做登入
                        List<string> permissions = new List<string>();
                        permissions.Add("public_profile");
                        permissions.Add("email");
                        permissions.Add("user_friends");
                        FB.LogInWithReadPermissions(permissions, OnFB_LoginResult);
                    }
                    break;

                case "GuestPlayer":
                    Next( TGameState.Req_Login );
                    break;
            }
        }

        //* 初始化停止所有按鍵的光效
        StartGame_Button.GetComponent<_2dxFX_Fire>().enabled = false;
        LoadGame_Button.GetComponent<_2dxFX_Fire>().enabled = false;
        Enemy_Illustrations_Button.GetComponent<_2dxFX_Fire>().enabled = false;
        StartGame_Button.GetComponent<Image>().color = Color.white;
        LoadGame_Button.GetComponent<Image>().color = Color.white;
        Enemy_Illustrations_Button.GetComponent<Image>().color = Color.white;
    }

    void OnDestroy()
    {
        TEventArgs.OnEventArgs -= OnEventArgs;
        if(SA_Singleton<GooglePlayConnection>.IsDestroyed == false)
        {
            GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
            GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
            GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
        }

        FInstance = null;
    }

    void OnEventArgs(TEventArgs e)
    {
        switch (e.ID)
        {
            case TEventArgs.IDs.Ret_Login:
                Next( TGameState.Ret_Login );
                break;

            case TEventArgs.IDs.Ret_Update_ProFile:
                break;
        }
    }

    //* -------------------------------------------------------------

    void Next( TGameState _state, float delay = 0 )
    {
        FNext_Delay = delay;
        FNext_GameState = _state;
        if ((int)_state == (int)TGameState.None)
        {
            FGameState = TGameState.None;
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TExit_Window.Instance.Show();
            return;
        }
        
#if UNITY_ANDROID
        if(FUpdate_Button_Flag == true)
        {
            FUpdate_Button_Flag = false;
            Update_Menu_Button();
        }
#endif

        if (FNext_Delay > 0)
        {
            FNext_Delay -= Time.deltaTime;
            if (FNext_Delay < 0)
            {
                FNext_Delay = 0;
            }
        }

        if((FNext_Delay == 0) && (FNext_GameState != TGameState.None))
        {
            FGameState = FNext_GameState;
            FNext_GameState = TGameState.None;

            switch (FGameState)
            {
                case TGameState.Req_Login:
                    TBusy_Window.Instance.Show();
                    if(TSend_Cmd.Is_Login() == true)
                    {
                        Next( TGameState.Ret_Login );                       //* 直接檢查 Local 的登入
                    }
                    else
                    {
                        TClient.Instance.Req_Login();
                    }
                    break;

                case TGameState.Ret_Login:
                    FaceBook_Checked_Image.gameObject.SetActive((TClient.Instance.Binding_Account == "FacebookPlayer") ? true : false );
                    Google_Checked_Image.gameObject.SetActive((TClient.Instance.Binding_Account == "GooglePlayer") ? true : false );

                    Next( TGameState.Start_Game );
                    break;

                case TGameState.Start_Game:
                    GameObject Canvas = THelper.Get_GameObject("Canvas");
                    if (TCurtainScript.Instance.transform.gameObject.activeSelf == true)
                    {
                        TCurtainScript.Instance.FaderOut(1);
                    }

                    if (TGameData.Instance.Played_Flag == false)
                    {
                        FSelect_Ptr = 0;
                        LoadGame_Button.gameObject.SetActive(false);
                        Enemy_Illustrations_Button.gameObject.SetActive(false);
                        GameStaff_Button.gameObject.SetActive(false);

                        Menu_Group.padding.top = 64;
                        Menu_Group.padding.bottom = 64;
                    }
                    else
                    {
                        FSelect_Ptr = 1;
                        LoadGame_Button.gameObject.SetActive(true);
                        Enemy_Illustrations_Button.gameObject.SetActive(true);

                        if(TGameData.Instance.GameStaff_Flag == true)
                        {
                            Menu_Group.padding.top = 8;
                            Menu_Group.padding.bottom = 8;
                            GameStaff_Button.gameObject.SetActive(true);
                        }
                        else
                        {
                            GameStaff_Button.gameObject.SetActive(false);

                            Menu_Group.padding.top = 64;
                            Menu_Group.padding.bottom = 64;
                        }
                    }

#if UNITY_ANDROID
                    FUpdate_Button_Flag = true;
#endif

                    TBusy_Window.Instance.Hiden();

                    THelper.PlayMusic("bgm/title", 0.5f, 0.5f, true);

                    F2dxFX_Smoke_Time = 2;
                    F2dxFX_Smoke._Color1 = Color.white;
                    F2dxFX_Smoke._Value2 = 0.995f;
                    F2dxFX_Smoke.enabled = true;
                    break;
            }
        }

        if (F2dxFX_Smoke_Time > 0)
        {
            F2dxFX_Smoke_Time -= Time.deltaTime;
            if (F2dxFX_Smoke_Time < 0)
            {
                F2dxFX_Smoke_Time = 0;
            }

            F2dxFX_Smoke._Value2 = Mathf.Lerp( 0.995f, 0, 1-(F2dxFX_Smoke_Time / 2));

            if (F2dxFX_Smoke_Time == 0)
            {
                F2dxFX_Smoke.enabled = false;
            }
        }
    }

    //* -------------------------------------------------------------------

    private void OnInitComplete ()
    {
        List<string> permissions = new List<string>();
        permissions.Add("public_profile");
        permissions.Add("email");
        permissions.Add("user_friends");
        FB.LogInWithReadPermissions(permissions, OnFB_LoginResult);
    }

    private void OnFB_LoginResult (IResult result)
    {
        if(result == null || string.IsNullOrEmpty(result.Error) == false || result.Cancelled == true || string.IsNullOrEmpty(result.RawResult) == true)
        {
            TClient.Instance.Binding_Account = "GuestPlayer";
            TClient.Instance.Binding_UID = string.Empty;
            TClient.Instance.Binding_NickName = string.Empty;
            TClient.Instance.Binding_Image_Url = string.Empty;

            TSend_Cmd.Session_Id = string.Empty;
            Next(TGameState.Req_Login, 0);
        }
        else
        {
            FB.API("/me", HttpMethod.GET , OnFB_me, (IDictionary<string, string>)null);
        }
    }

    private void OnFB_me (IResult result)
    {
        if(result == null || string.IsNullOrEmpty(result.Error) == false || result.Cancelled == true || string.IsNullOrEmpty(result.RawResult) == true)
        {
            TClient.Instance.Binding_Account = "GuestPlayer";
            TClient.Instance.Binding_UID = string.Empty;
            TClient.Instance.Binding_NickName = string.Empty;
            TClient.Instance.Binding_Image_Url = string.Empty;

            TSend_Cmd.Session_Id = string.Empty;
            Next(TGameState.Req_Login, 0);
        }
        else
        {
            JsonObject obj = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(result.RawResult);
            TClient.Instance.Binding_Account = "FacebookPlayer";
            TClient.Instance.Binding_UID = obj["id"] as string;
            TClient.Instance.Binding_NickName = obj["name"] as string;
            TClient.Instance.Binding_Image_Url = string.Format("https://graph.facebook.com/{0}/picture?width=128&height=128", TClient.Instance.Binding_UID);

            TSend_Cmd.Session_Id = string.Empty;
            Next(TGameState.Req_Login, 0);
        }
    }

    //* -------------------------------------------------------------------

    void OnPlayerConnected()
    {
        TClient.Instance.Binding_Account = "GooglePlayer";
        TClient.Instance.Binding_UID = SA_Singleton<GooglePlayManager>.Instance.player.playerId;
        TClient.Instance.Binding_NickName = SA_Singleton<GooglePlayManager>.Instance.player.name;
        TClient.Instance.Binding_Image_Url = SA_Singleton<GooglePlayManager>.Instance.player.iconImageUrl;

        TSend_Cmd.Session_Id = string.Empty;
        Next(TGameState.Req_Login, 0);
    }

    void OnPlayerDisconnected()
    {
        TClient.Instance.Binding_Account = "GuestPlayer";
        TClient.Instance.Binding_UID = string.Empty;
        TClient.Instance.Binding_NickName = string.Empty;
        TClient.Instance.Binding_Image_Url = string.Empty;
        switch(FNeed_Login_Account)
        {
            case "FacebookPlayer":
                FNeed_Login_Account = "GuestPlayer";
                if(FB.IsInitialized == true)
                {
                    List<string> permissions = new List<string>();
                    permissions.Add("public_profile");
                    permissions.Add("email");
                    permissions.Add("user_friends");
                    FB.LogInWithReadPermissions(permissions, OnFB_LoginResult);
                }
                else
                {
                    FB.Init(OnInitComplete, OnHideUnity);
                }
                break;

            default:
                TSend_Cmd.Session_Id = string.Empty;
                Next(TGameState.Req_Login, 0);
                break;
        }
    }

    private void ActionConnectionResultReceived(GooglePlayConnectionResult result)
    {
        if(result.IsSuccess == true)
        {
            return;
        }

        switch(result.code)
        {
            case GP_ConnectionResultCode.INVALID_ACCOUNT:
            case GP_ConnectionResultCode.CANCELED:
                TClient.Instance.Binding_Account = "GuestPlayer";
                TClient.Instance.Binding_UID = string.Empty;
                TClient.Instance.Binding_NickName = string.Empty;
                TClient.Instance.Binding_Image_Url = string.Empty;
                
                TSend_Cmd.Session_Id = string.Empty;
                Next(TGameState.Req_Login, 0);
                break;
        }
    }

    private void OnHideUnity (bool isGameShown)
    {

    }
}
