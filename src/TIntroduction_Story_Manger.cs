/*
 * Plays an intro sequence as a state machine run from Update. Next queues a state and a delay, and
 * once the delay reaches zero Update runs that state's entry step once and then its per-frame step
 * every frame. The flow is login, then a curtain fade-out with the intro music, then alternating
 * picture and text phases until the sprites run out, then a fade to LoadGame. Two background slots
 * swap roles by picture index parity for a smoke cross-fade, and each text phase ends at a music
 * playback time taken from FChange_Music_Time_ary.
 */
using UnityEngine;
using UnityEngine.UI;

public class TIntroduction_Story_Manger : MonoBehaviour
{
    private static TIntroduction_Story_Manger FInstance;


    /// <summary>
    /// Both the pending and the current state use this enum, and None as the pending state means
    /// nothing is queued.
    /// </summary>
    private enum TGameState
    {
        
        None = 0,
        Req_Login,
        Ret_Login,
        Start_Game,
        Disp_Picture,
        Disp_Text,
        Disp_End,
    }

    public Sprite[] Story_Sprite_ary;

    public Sprite[] Text_Sprite_ary0;
    public Sprite[] Text_Sprite_ary1;
    public Sprite[] Text_Sprite_ary2;
    public Sprite[] Text_Sprite_ary3;
    public Sprite[] Text_Sprite_ary4;

    
    private MusicPlayer FMusicPlayer;
    private AudioSource FAudioSource;
    private RectTransform Text_Image_Group;

    private TGameState FNext_GameState;
    private TGameState FGameState;

    private _2dxFX_Smoke[] F2dxFX_Smoke_ary = new _2dxFX_Smoke[2];

    private Image[] Story_Image_ary = new Image[2]; //背景

    private Image[] Text_Image_ary = new Image[11]; //文字

    private float FNext_Delay;
    /// <summary>
    /// Indexes Story_Sprite_ary and FChange_Music_Time_ary, and also selects the Text_Sprite_ary
    /// set shown; it advances at the end of each text phase.
    /// </summary>
    private int FDisp_Picture_Idx;
    private int FDisp_Text_Idx;

    /// <summary>
    /// Cross-fade length (1 second) and the seconds left of it; their ratio drives the fade.
    /// </summary>
    private float FDisp_Picture_Time0;
    private float FDisp_Picture_Time1;

    private Image FDisp_Picture_Image0;
    private Image FDisp_Picture_Image1;

    private _2dxFX_Smoke F2dxFX_Smoke0;
    private _2dxFX_Smoke F2dxFX_Smoke1;

    /// <summary>
    /// Music playback seconds at which each picture's text phase ends; the gaps between entries
    /// give each scroll duration, e.g. picture 2 scrolls for 50 - 36 = 14 seconds.
    /// </summary>
    private float[] FChange_Music_Time_ary = { 18, 36, 50, 62, 75, 83 };

    /// <summary>
    ///  背景轉換時間
    /// </summary>
    private float FChange_Music_Time;


    private float FDisp_Text_Time0;
    private float FDisp_Text_Time1;

    

    public static TIntroduction_Story_Manger Instance
    {
        get
        {
            return FInstance;
        }
    }



    void Awake()
    {
        GameObject LCanvas = THelper.Get_GameObject("Canvas");

        for (int i = 0; i < 2; i++)
        {
            // Canvas children must be named Story_Image0 and Story_Image1, and Text_Image0 through
            // Text_Image10; each story image also carries a smoke effect.
            Story_Image_ary[i] = THelper.GetChild_Component<Image>(LCanvas, string.Format("Story_Image{0}", i));
            F2dxFX_Smoke_ary[i] = Story_Image_ary[i].GetComponent<_2dxFX_Smoke>();
        }

        for (int i = 0; i < 11; i++)
        {
            Text_Image_ary[i] = THelper.GetChild_Component<Image>(LCanvas, string.Format("Text_Image{0}", i));
        }

        FMusicPlayer = MusicManager.getMusicPlayer();

        FAudioSource = FMusicPlayer.GetComponent<AudioSource>();


     
        Text_Image_Group = THelper.GetChild_Component<RectTransform>(LCanvas, "Text_Image_Group");
     
         
    }

    // Use this for initialization
    void Start()
    {
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 30;

        TEventArgs.OnEventArgs += OnEventArgs;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        THelper.AdMob_Banner_Hiden();
        TCurtainScript.Instance.Mask();

        // Rows start hidden, so the first picture fade touches none of them.
        for (int i = 0; i < Text_Image_ary.Length; i++)
        {
            Text_Image_ary[i].gameObject.SetActive(false);
         
        }

        Next(TGameState.Req_Login, 0);
    }


    /// <summary>
    /// Queues a state; the current state keeps running its per-frame step until Update applies the
    /// queued one. Passing None also clears the current state at once, which stops the per-frame
    /// steps.
    /// </summary>
    void Next(TGameState _state, float delay = 0)
    {
        FNext_Delay = delay;

        FNext_GameState = _state;

        if (_state == TGameState.None)
        {
            FGameState = TGameState.None;
        }
    }

    void OnDestroy()
    {
        TEventArgs.OnEventArgs -= OnEventArgs;

        FInstance = null;
    }

    /// <summary>
    /// The login reply arrives as an event and moves the machine on from Req_Login.
    /// </summary>
    void OnEventArgs(TEventArgs e)
    {
        switch (e.ID)
        {
            case TEventArgs.IDs.Ret_Login:
                {
                    Next(TGameState.Ret_Login);
                    break;
                }
        }
    }

    // Update is called once per frame
    void Update()
    {
        //離開? 
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Both input checks return early, so the state machine does not advance in a frame
            // where one fires.
            TBack_Window.Instance.Show();

            return;
        }

        //跳過
        if (Input.GetMouseButton(0))
        {
            TCurtainScript.Instance.FaderIn("LoadGame", 1, false);

            return;
        }


        //檢查延遲時間
        if (this.FNext_Delay > 0)
        {
            this.FNext_Delay -= Time.deltaTime;

            // The clamp matters because the check below tests FNext_Delay == 0 exactly.
            if (this.FNext_Delay < 0)
                this.FNext_Delay = 0;
        }

        #region  //狀態切換       
        if (FNext_Delay == 0 && FNext_GameState != TGameState.None)
        {
            // The pending state is consumed before its entry step runs, so that step can queue the
            // next state without it being overwritten.
            FGameState = FNext_GameState;

            FNext_GameState = TGameState.None;

            switch (FGameState)
            {
                #region  //連線到主機

                case TGameState.Req_Login:
                    // If a session already exists, Ret_Login is queued directly without a request
                    // or busy window.
                    if (TSend_Cmd.Is_Login())
                    {
                        //省略連線
                        Next(TGameState.Ret_Login);
                    }
                    else
                    {
                        //開啟忙碌視窗
                        TBusy_Window.Instance.Show();

                        TClient.Instance.Req_Login();
                    }

                    break;

                case TGameState.Ret_Login:

                    TBusy_Window.Instance.Hiden();
                    
                    Next(TGameState.Start_Game);

                    break;
                #endregion

                case TGameState.Start_Game: //開始遊戲
                    {
                        GameObject LCanvas = THelper.Get_GameObject("Canvas");

                        TCurtainScript.Instance.FaderOut();

                        // Starts the track from 0 seconds; the text phases compare its playback
                        // time against FChange_Music_Time.
                        THelper.Force_PlayMusic("bgm/introduction_story", 0.0f); 

                        Next(TGameState.Disp_Picture);
                    }
                    break;
                case TGameState.Disp_Picture:
                    OnNext_Disp_Picture();
                    break;
                case TGameState.Disp_Text:
                    OnNext_Disp_Text();
                    break;
                case TGameState.Disp_End:
                    OnNext_Disp_End();
                    break;
            }
        }
        #endregion



        #region
        switch (FGameState)
        {
            case TGameState.Disp_Picture:
                OnUpdate_Disp_Picture();
                break;
            case TGameState.Disp_Text:
                OnUpdate_Disp_Text();
                break;
            case TGameState.Disp_End:
                OnUpdate_Disp_End();
                break;
        }
        #endregion
    }


     
    /// <summary>
    /// Slot idx % 2 gets the new sprite and slot (idx + 1) % 2 keeps the previous one, e.g. for
    /// picture 3 slot 1 fades in over slot 0. Picture 0 hides the other slot, as there is nothing
    /// to fade from. The text duration is 18 seconds for picture 0 and 36 - 18 = 18 for picture 1.
    /// </summary>
    void OnNext_Disp_Picture()
    {
        FDisp_Picture_Image0 = Story_Image_ary[FDisp_Picture_Idx % 2];
        FDisp_Picture_Image1 = Story_Image_ary[(FDisp_Picture_Idx + 1) % 2];

        F2dxFX_Smoke0 = F2dxFX_Smoke_ary[FDisp_Picture_Idx % 2];
        F2dxFX_Smoke1 = F2dxFX_Smoke_ary[(FDisp_Picture_Idx + 1) % 2];

        FDisp_Picture_Image0.sprite = Story_Sprite_ary[FDisp_Picture_Idx];
        FDisp_Picture_Image0.gameObject.SetActive(true);

        FDisp_Picture_Image1.gameObject.SetActive(FDisp_Picture_Idx != 0);

        FDisp_Picture_Time0 = FDisp_Picture_Time1 = 1.0f;

        // These match the Lerp endpoints at t = 0 below, so the first frame does not jump.
        F2dxFX_Smoke0._Value2 = 0.995f;
        F2dxFX_Smoke1._Value2 = 0f;

        FChange_Music_Time = FChange_Music_Time_ary[FDisp_Picture_Idx];

        if(FDisp_Picture_Idx == 0)
        {
            FDisp_Text_Time0 = FChange_Music_Time_ary[0];
        }
        else
        {
            FDisp_Text_Time0 = FChange_Music_Time_ary[FDisp_Picture_Idx] - FChange_Music_Time_ary[FDisp_Picture_Idx - 1];
        }
        FDisp_Text_Time1 = 0f;
    }
     

    void OnUpdate_Disp_Picture()
    {
        if (FDisp_Picture_Time1 > 0)
        {
            FDisp_Picture_Time1 -= Time.deltaTime;

            if(FDisp_Picture_Time1 < 0)
            {
                FDisp_Picture_Time1 = 0;
            }
        }


        // t runs from 0 to 1 over one second; with 0.25 seconds left t = 0.75, the new slot's
        // smoke is about 0.249 and the old slot's about 0.746.
        float t = 1f - FDisp_Picture_Time1 / FDisp_Picture_Time0;

        F2dxFX_Smoke0._Value2 = Mathf.Lerp(0.995f, 0f, t);
        F2dxFX_Smoke1._Value2 = Mathf.Lerp(0f, 0.995f, t);

          
        //文字變淡出來
        for (int i = 0; i < Text_Image_ary.Length; i++)
        {
            if(Text_Image_ary[i].gameObject.activeSelf == false)
            {
                continue;
            }

            Text_Image_ary[i].color = new Color(1, 1, 1, 1 - t);
        }
     
    
        if (FDisp_Picture_Time1 == 0)
        {
             Next(TGameState.Disp_Text);
        }
    }

 

   /// <summary>
   /// Loads the text set for the current picture into the 11 rows. Rows past the set's length, or
   /// all rows when no set matches the index, are hidden; shown rows start fully transparent.
   /// </summary>
   void OnNext_Disp_Text()
    {
        Sprite[] LTexture_ary = null;

        switch(FDisp_Picture_Idx)
        {
            case 0:
                LTexture_ary = Text_Sprite_ary0;
                break;
            case 1:
                LTexture_ary = Text_Sprite_ary1;
                break;
            case 2:
                LTexture_ary = Text_Sprite_ary2;
                break;
            case 3:
                LTexture_ary = Text_Sprite_ary3;
                break;
            case 4:
                LTexture_ary = Text_Sprite_ary4;
                break;
        }

        for (int i = 0; i < Text_Image_ary.Length; i++)
        {
            if(LTexture_ary != null && i < LTexture_ary.Length)
            {
                Text_Image_ary[i].sprite = LTexture_ary[i];

                Text_Image_ary[i].gameObject.SetActive(true);

                Text_Image_ary[i].color = new Color(1, 1, 1, 0.0f);
            }
            else
            {
                Text_Image_ary[i].gameObject.SetActive(false);
            }
          

        }

        Text_Image_Group.anchoredPosition = new Vector2(0, -512f);
    }

    void OnUpdate_Disp_Text()
    {
        FDisp_Text_Time1 += Time.deltaTime;
         
        // Vector2.Lerp clamps t, so after the duration the group rests at y = 28 until the music
        // deadline.
        float t = FDisp_Text_Time1 / FDisp_Text_Time0;
        Text_Image_Group.anchoredPosition = Vector2.Lerp(new Vector2(0, -580), new Vector2(0, 28), t);

        // j places rows 56 units apart: y = -300 gives j = 316, row 5 and remainder 36, so alpha
        // is about 0.64 and scale about 1.036. Only that row changes this frame; at y = 28, j
        // gives row 11, outside the array.
        float j = 616 + Text_Image_Group.anchoredPosition.y;
        int idx = (int)(j / 56);

        if(idx >= 0 && idx < Text_Image_ary.Length && Text_Image_ary[idx].gameObject.activeSelf)
        {
            Text_Image_ary[idx].color = new Color(1, 1, 1, (j % 56f) / 56f);

            Text_Image_ary[idx].transform.localScale = Vector3.one * (Mathf.Lerp(1.1f, 1.0f, (j % 56f) / 56f));
        }
                
        // The phase ends on music time rather than on the scroll; past the last sprite the intro
        // moves to Disp_End.
        if (FAudioSource.time > FChange_Music_Time)
        {
            FDisp_Picture_Idx++;

            if(FDisp_Picture_Idx >= this.Story_Sprite_ary.Length)
            {
                Next(TGameState.Disp_End);
            }
            else
            {
                Next(TGameState.Disp_Picture);
            }
        }
    }

    void OnNext_Disp_End()
    {
        TCurtainScript.Instance.FaderIn("LoadGame", 1f, true);
    }

    void OnUpdate_Disp_End()
    {
    }
}
