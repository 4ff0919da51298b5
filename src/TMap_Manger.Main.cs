/*
 * Runs the map scene. Start caches the layer singletons, builds the boat routes, hides the panels,
 * masks the screen and queues Req_Login. Update then walks a small state machine through Next, one
 * pending state at a time after its delay, from login to Start_Game, with Retry and GameOver as
 * other states. While in Start_Game, each frame copies the player's position and facing into the
 * save data and, while the player has control, runs grass encounters and poison damage.
 * Builder_Map rebuilds every layer from TGameData.MapNo and resets encounter state.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

//* 地圖管理（主體）：單例、欄位、場景流程與每個畫格的工作；劇情與對話在其他的 partial
public partial class TMap_Manger : MonoBehaviour
{
    static private TMap_Manger FInstance = null;
    static public TMap_Manger Instance
    {
        get
        {
            return FInstance;
        }
    }

    //* 地圖特效（索引為特效編號 0 ~ 31）
    public GameObject[] FX_Map_prefab_ary;

    //* 音效
    public AudioClip Talk_Menu_AudioClip;
    public AudioClip CombatStart_AudioClip;
    public AudioClip Hotel_AudioClip;
    public AudioClip Open_Door_AudioClip;
    public AudioClip Press_Key_AudioClip;
    public AudioClip Used_Error_AudioClip;
    public AudioClip Noice_Voice_AudioClip;
    public AudioClip Jump_AudioClip;
    public AudioClip Jump1_AudioClip;
    public AudioClip EarthQuake_AudioClip;
    public AudioClip Sale_AudioClip;
    public AudioClip Buy_AudioClip;
    public AudioClip Open_Treasure_AudioClip;
    public AudioClip Item7_20_AudioClip;
    public AudioClip Item9_24_AudioClip;
    public AudioClip Event55_0_AudioClip;
    public AudioClip Search_Info_AudioClip;
    public AudioClip Poisoning_Die_AudioClip;
    public AudioClip Owl_AudioClip;
    public AudioClip HaHaHa_AudioClip;
    public AudioClip Get_Item28_AudioClip;
    public AudioClip Dream_AudioClip;
    public AudioClip Ans_Wrong_AudioClip;
    public AudioClip Ans_Pass_AudioClip;

    //* 目前的地圖資料 (Builder_Map 設定)
    private TMap_Data FMap_Data;
    public TMap_Data Map_Data
    {
        get
        {
            return FMap_Data;
        }
    }

    //* 搜尋到的對象、觸發的區域與傳送點
    private TActor FActor;
    private TMapDoor FMapDoor;
    private TMapTreasure FMapTreasure;
    private TMapEvent FMapEvent;
    private TMapArea FMapArea;
    private TActTag FActTag;

    //* 地圖的各層（戰鬥時隱藏）
    private TMapCells FMapCells;
    private TMapTops FMapTops;
    private TActTags FActTags;
    private TActors FActors;
    private TMapDoors FMapDoors;
    private TMapTreasures FMapTreasures;
    private TMapEvents FMapEvents;

    //* 草叢的隨機遇敵：背景、敵人群組、距離係數、剩餘距離、上次的位置
    private int[] FBgNo_ary;
    private int[] FEnemy_ary;
    private float FCombat_Distance0;
    private float FCombat_Distance1;
    private Vector3 FCombat_Position;
    private int FOld_MapArea_Id;

    //* 中毒：毒氣區域的判定時間、扣血的時間
    private float FPoisoning_Time;
    private float FPoisoning_Damage_Time;

    /// <summary>
    /// Set when leaving the strange area; cleared on a jump to map 0 and at game start.
    /// </summary>
    private bool FEvent55_Flag;
    private bool FReset_Arms4_Flag;

    //* 船的路線 {x, y}（大地圖上的港口標記之間）
    private float[,] Boat0_ary; // Map50 → Map10
    private float[,] Boat1_ary; // Map10 → Map50
    private float[,] Boat2_ary; // Map51 → Map10
    private float[,] Boat3_ary; // Map10 → Map51
    private float[,] Boat4_ary; // 未使用

    //* 狀態
    private TGameState FGameState;
    /// <summary>
    /// Next stores a pending state and delay here; Update moves the state into FGameState once the
    /// delay has run out.
    /// </summary>
    private TGameState FNext_GameState;
    private float FNext_Delay;

    void Awake()
    {
        FInstance = this;
    }

    void Start()
    {
        // vSync is turned off so targetFrameRate takes effect.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = THelper.Screen_FrameRate;
        // Unsubscribed in OnDestroy, so the static event keeps no destroyed manager.
        TEventArgs.OnEventArgs += OnEventArgs;

        // スリープ禁止
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        THelper.AdMob_Banner_Hiden();

        FMapCells = TMapCells.Instance;
        FMapTops = TMapTops.Instance;
        FActTags = TActTags.Instance;
        FActors = TActors.Instance;
        FMapDoors = TMapDoors.Instance;
        FMapTreasures = TMapTreasures.Instance;
        FMapEvents = TMapEvents.Instance;

        // Each route is null when either tag is missing on map 0.
        Boat0_ary = Get_Boat_Route(52, 37);
        Boat1_ary = Get_Boat_Route(37, 52);
        Boat2_ary = Get_Boat_Route(43, 37);
        Boat3_ary = Get_Boat_Route(37, 43);

        // 一開始不顯示的畫面
        TControl_Plane.Instance.Hiden();
        TStatus_Plane.Instance.Hiden();
        TMapName.Instance.Hiden();
        TBlood_Image.Instance.Hiden(true);
        TBigmap_Image.Instance.Hiden();
        TDungeons_Image.Instance.Hiden();
        TUsed_Items_Plane.Instance.Off();
        TUsed_Items_Plane.Instance.Hiden();
        TShop_Plane.Instance.Hiden();
        TTips_Plane.Instance.Hiden();
        TOptions_Plane.Instance.Hiden();
        TGameOver_Image.Instance.Hiden();
        TFights_Manger.Instance.Hiden();

        // 暗転
        TCircle_Mask.Instance.Mask();

        // 認証処理からスタート
        Next(TGameState.Req_Login);
    }

    void OnDestroy()
    {
        TEventArgs.OnEventArgs -= OnEventArgs;
        FInstance = null;
    }

    void OnEventArgs(TEventArgs e)
    {
        switch (e.ID)
        {
            case TEventArgs.IDs.Ret_Login:
                Next(TGameState.Ret_Login);
                break;

            case TEventArgs.IDs.Ret_Load_Gold: // 伺服器保留的金幣（購買）加到身上
                // The amount answers the Req_Load_Gold request sent at game start.
                TGameData.Instance.Gold += e.Get<int>("Gold");
                TStatus_Plane.Instance.Update_Gold();
                break;
        }
    }

    /// <summary>
    /// Only None also resets the current state at once, stopping the per-frame game work; other
    /// states wait for Update. Example: Next(GameOver, 1.0f) switches about one second later.
    /// </summary>
    private void Next(TGameState _state, float delay = 0)
    {
        FNext_Delay = delay;
        FNext_GameState = _state;
        if (_state == TGameState.None)
        {
            FGameState = TGameState.None;
        }
    }

    void Update()
    {
        // Escape skips the rest of the frame, so state changes and poison ticks wait too.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TBack_Window.Instance.Show();
            return;
        }

        if (FNext_Delay > 0)
        {
            FNext_Delay -= Time.deltaTime;
            // Clamped to 0 so the equality test below can pass.
            if (FNext_Delay < 0)
            {
                FNext_Delay = 0;
            }
        }
        if (FNext_Delay == 0 && FNext_GameState != TGameState.None)
        {
            FGameState = FNext_GameState;
            // The pending state is consumed before the switch, so a Next inside a handler queues
            // the following state: Ret_Login queues Start_Game for the next frame.
            FNext_GameState = TGameState.None;
            switch (FGameState)
            {
                case TGameState.Req_Login: // サーバーへログインする
                    if (TSend_Cmd.Is_Login())
                    {
                        Next(TGameState.Ret_Login); // ログイン済ならスキップ
                    }
                    else
                    {
                        TBusy_Window.Instance.Show();
                        TClient.Instance.Req_Login();
                    }
                    break;
                case TGameState.Ret_Login:
                    TBusy_Window.Off();
                    Next(TGameState.Start_Game);
                    break;
                case TGameState.Start_Game: // ゲームを開始させる
                    OnNext_Start_Game();
                    break;
                case TGameState.Retry:
                    OnNext_Retry();
                    break;
                case TGameState.GameOver:
                    OnNext_GameOver();
                    break;
            }
        }

        // 遊戲進行中
        if (FGameState == TGameState.Start_Game)
        {
            // 存檔用的主角位置與方向
            TGameData.Instance.Player_X = TPlayer.Instance.Position.x;
            TGameData.Instance.Player_Y = TPlayer.Instance.Position.y;
            TGameData.Instance.Player_Dir = TPlayer.Instance.RpgDir;

            // 玩家操作中：草叢遇敵、中毒扣血
            if (TPlayer.Instance.Control_Flag)
            {
                OnMapArea_Combat();
                OnMapArea_Poisoning_Damage();
            }
        }
    }

    //* 讀取目前的存檔並開始（重試時重新讀取最後一次存檔）
    private void OnNext_Start_Game()
    {
        TGameData.Instance.Load(TGameData.Instance.Slot);

        // Map 0 turns the map icon off, as a jump to map 0 does.
        if ((int)TGameData.Instance.MapNo == 0)
        {
            TControl_Plane.Instance.Map_Icon_Off();
        }
        FEvent55_Flag = false;

        // Layers are built before the player is placed on them.
        Builder_Map();
        Map_On();

        // Init resets scale and walk state, so it runs before Position and RpgDir; the RpgDir
        // setter also redraws the sprite.
        TPlayer.Instance.Init((int)TGameData.Instance.MapNo == (int)TData.TMap.Map0_World);
        TPlayer.Instance.Position = new Vector3(TGameData.Instance.Player_X, TGameData.Instance.Player_Y, 0f);
        TPlayer.Instance.RpgDir = (int)TGameData.Instance.Player_Dir;
        TControl_Plane.Instance.Hiden();
        TControl_Plane.Instance.Set_Rpg_Dir((int)TGameData.Instance.Player_Dir);
        TCameraFollow.Instance.Init();
        TCameraFollow.Instance.Target = TPlayer.Instance.gameObject;

        if ((int)TGameData.Instance.Poisoning > 0)
        {
            TBlood_Image.Instance.Show();
        }
        TStatus_Plane.Instance.Show();

        // The fade-in opens at a point 1.28 units above the player.
        TCircle_Mask.Instance.FaderOut(TPlayer.Instance.Position + new Vector3(0, 1.28f, 0), 0.5f, true);
        Show_MapName();

        // The answer arrives as Ret_Load_Gold in OnEventArgs.
        TLoadGame_Client.Instance.Req_Load_Gold(TGameData.Instance.Slot);

        // Event 0 runs on loading Map2 while its flag is -1.
        if (TGameData.Instance.MapNo == (int)TData.TMap.Map2_House_1F && TGameData.Instance.Get_Events_Flag((int)TGameData.TData_Events.Event_0) == -1)
        {
            StartCoroutine(OnCoroutine_Disp_Event0());
        }
    }

    //* 建立目前地圖 (TGameData.MapNo) 的各層，換地圖或劇情改變旗標後呼叫
    private void Builder_Map()
    {
        int _mapno = TGameData.Instance.MapNo;

        // Each layer rebuilds itself for the same map number; TMapTops, for one, hides its old
        // sprites first.
        FMap_Data = TGameData.Instance.Get_Map_Data(_mapno);

        FMapCells.Builder_Map(_mapno);
        FMapTops.Builder_Map(_mapno);
        FActTags.Builder_Map(_mapno);
        FActors.Builder_Map(_mapno);
        FMapDoors.Builder_Map(_mapno);
        FMapTreasures.Builder_Map(_mapno);
        FMapEvents.Builder_Map(_mapno);
        TMapAreas.Instance.Builder_Map(_mapno);

        // 隨機遇敵重新計算
        FBgNo_ary = null;
        // With FBgNo_ary, the encounter data is dropped so it is worked out again for the new map.
        FEnemy_ary = null;
        FCombat_Distance1 = 0;
        FCombat_Position = Vector3.zero;

        // 到過的地圖（大地圖傳送用）
        TGameData.Instance.Set_Maps_Flag(_mapno, true);
    }

    //* 戰鬥中
    private bool Wait_Combat_End()
    {
        // A battle is in progress exactly while the fight manager's object is active.
        return TFights_Manger.Instance.gameObject.activeSelf;
    }

    //* 主角是否在這種區域內（內功 11 的跳躍點）
    public bool Check_In_MapArea_Type(int _type)
    {
        Vector3 _pos = TPlayer.Instance.Position;
        // Scans every area under TMapAreas on each call; bounds are inclusive and only x and y are
        // compared.
        TMapArea[] _ary = TMapAreas.Instance.GetComponentsInChildren<TMapArea>();
        for (int i = 0; i < _ary.Length; i++)
        {
            if (_ary[i].Type != _type)
            {
                continue;
            }
            Bounds _bounds = _ary[i].GetComponent<Collider2D>().bounds;
            if (_pos.x >= _bounds.min.x && _pos.x <= _bounds.max.x && _pos.y >= _bounds.min.y && _pos.y <= _bounds.max.y)
            {
                return true;
            }
        }
        return false;
    }

    //* 密室的密碼：開新遊戲時打亂的 8 個號碼 (1 ~ 8)
    private string Get_Secret_Door_Password()
    {
        string _str = string.Empty;
        for (int i = 0; i < 8; i++)
        {
            // Stored numbers are 0 to 7 and are shifted by one, then joined: stored 2, 0, 5 start
            // the string "316".
            _str += (TGameData.Instance.Get_Secret_Door(i) + 1).ToString();
        }
        return _str;
    }

    //* 中毒時每秒扣血，扣完則死亡
    private void OnMapArea_Poisoning_Damage()
    {
        // Returning here leaves FPoisoning_Damage_Time as it is, so time left over from an earlier
        // poisoning carries into the next.
        if (TGameData.Instance.Poisoning <= 0)
        {
            return;
        }

        FPoisoning_Damage_Time += Time.deltaTime;
        // One damage tick per second of controlled play.
        if (FPoisoning_Damage_Time < 1.0f)
        {
            return;
        }
        FPoisoning_Damage_Time = 0;

        // Integer math with a floor of 1: Max_HP 250 and Poisoning 20 give 250 × 20 / 1000 = 5,
        // while Poisoning 3 gives 0, raised to 1.
        int _damage = Mathf.Max(1, (int)TGameData.Instance.Max_HP * (int)TGameData.Instance.Poisoning / 1000);
        TGameData.Instance.HP -= _damage;
        // Clamped so HP never goes below 0 and the death test below can match.
        if (TGameData.Instance.HP < 0)
        {
            TGameData.Instance.HP = 0;
        }
        TStatus_Plane.Instance.Update_HP();
        TStatus_Plane.Instance.Show_Shake(0.25f);

        if (TGameData.Instance.HP == 0)
        {
            Disp_Map_FX(29, TPlayer.Instance.transform);
            THelper.PlaySound(Poisoning_Die_AudioClip);
            TPlayer.Instance.Die();
            TControl_Plane.Instance.Hiden();
            // The one-second delay lets the death effect and sound play before GameOver.
            Next(TGameState.GameOver, 1.0f);
        }
    }

    //* 船的路線：大地圖上兩個標記之間
    private float[,] Get_Boat_Route(int _from_tag, int _to_tag)
    {
        TMapTag_Data _from = TMapTag_Datas.Instance.Get(0, _from_tag);
        TMapTag_Data _to = TMapTag_Datas.Instance.Get(0, _to_tag);
        if (_from == null || _to == null)
        {
            return null;
        }
        // Row 0 is the start point and row 1 the end point.
        return new float[,] { { _from.X, _from.Y }, { _to.X, _to.Y } };
    }
}
