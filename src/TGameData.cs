/*
 * Holds the player's whole game state in one lazily created singleton, together with the fixed
 * tables for enemies, maps, equipment, moves and level curves that gameplay code queries. The
 * state lives in ObscuredInt, ObscuredFloat and ObscuredBool fields and arrays. Load copies one
 * save slot from ObscuredPrefs into them, or calls Init for a fresh game. Save writes them back
 * under a per-account, per-slot key prefix and then uploads an Encode snapshot (JSON compressed
 * with zlib) through TLoadGame_Client. Decode goes the other way: it writes a server snapshot into
 * ObscuredPrefs only, so a Load must follow before the data reaches memory. The indexed accessors
 * check bounds and return a neutral value when the index is out of range.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Ionic.Zlib;
using SimpleJson;
using System;
using System.Collections.Generic;
using UnityEngine;

public class TGameData
{
    /// <summary>
    /// The Total_* constants size the state arrays and also bound the Load, Save and Decode loops
    /// that build per-index pref keys such as "Item_CC5". If one is raised, older saves read the
    /// new indexes as the default 0.
    /// </summary>
    public const int Total_Item_CC = 32;
    public const int Total_Arms_CC = 29;
    public const int Total_Internal_Forces_Flag = 8;
    public const int Total_Spouse_Flag_No = 5;
    public const int Total_Events_Flag_No = 61;
    public const int Total_Maps_Flag_No = 54; //含 0
    /// <summary>
    /// Also used as the multiplier in the treasure code MapNo * 100 + id, and as the capacity of
    /// the single opened-treasure list that all maps share.
    /// </summary>
    public const int Total_MapTreasure_CC = 100; // 每張地圖最大寶箱數
    /// <summary>
    /// Only bounds the illustration flags. The enemy data tables are checked against their own row
    /// counts instead.
    /// </summary>
    public const int Total_Enemy_CC = 64; //不含 0
    //* 敵人群組編號（Get_Admin_Enemys 的編號；這些群組的三個敵人都是同一編號）
    public enum TEnemy
    {
        Enemy7_Golem = 7,
        Enemy11_Bull_Boy = 11,
        Alchemist1 = 18,
        Alchemist2 = 19,
        Alchemist3 = 20,
        Kid1 = 23,
        Kid3 = 25,
        Kid4 = 26,
        Goblin1 = 31,
        LakeToad1 = 33,
        LakeToad2 = 34,
        Bat1 = 39,
        Bat2 = 40,
        Bat3 = 41,
        Desert_Goblin1 = 42,
        Desert_Goblin2 = 43,
        Nephilim1 = 45,
        Nephilim2 = 46,
        Desert_Goblin3 = 47,
    }

    //* 事件旗標編號（Get_Events_Flag / Set_Events_Flag 的索引）
    public enum TData_Events
    {
        /// <summary>
        /// The 61 values, 0 to 60, match Total_Events_Flag_No.
        /// </summary>
        Event_0 = 0,
        Event_1 = 1,
        Event_2 = 2,
        Event_3 = 3,
        Event_4 = 4,
        Event_5 = 5,
        Event_6 = 6,
        Event_7 = 7,
        Event_8 = 8,
        Event_9 = 9,
        Event_10 = 10,
        Event_11 = 11,
        Event_12 = 12,
        Event_13 = 13,
        Event_14 = 14,
        Event_15 = 15,
        Event_16 = 16,
        Event_17 = 17,
        Event_18 = 18,
        Event_19 = 19,
        Event_20 = 20,
        Event_21 = 21,
        Event_22 = 22,
        Event_23 = 23,
        Event_24 = 24,
        Event_25 = 25,
        Event_26 = 26,
        Event_27 = 27,
        Event_28 = 28,
        Event_29 = 29,
        Event_30 = 30,
        Event_31 = 31,
        Event_32 = 32,
        Event_33 = 33,
        Event_34 = 34,
        Event_35 = 35,
        Event_36 = 36,
        Event_37 = 37,
        Event_38 = 38,
        Event_39 = 39,
        Event_40 = 40,
        Event_41 = 41,
        Event_42 = 42,
        Event_43 = 43,
        Event_44 = 44,
        Event_45 = 45,
        Event_46 = 46,
        Event_47 = 47,
        Event_48 = 48,
        Event_49 = 49,
        Event_50 = 50,
        Event_51 = 51,
        Event_52 = 52,
        Event_53 = 53,
        Event_54 = 54,
        Event_55 = 55,
        Event_56 = 56,
        Event_57 = 57,
        Event_58 = 58,
        Event_59 = 59,
        Event_60 = 60,
    }

    /// <summary>
    /// Backing field for Instance. It is created on first access and never replaced, so every
    /// caller shares one state object.
    /// </summary>
    private static TGameData FInstance;
    public bool Admin_Flag;
    /// <summary>
    /// Save sets this to true and reports it to the server only the first time it finds it false.
    /// </summary>
    public bool Played_Flag;
    public bool GameStaff_Flag;
    /// <summary>
    /// Add_Exp_Booster_DateTime writes this as local time in "yyyy-MM-dd HH:mm:ss". An empty or
    /// unparsable value is treated as already ended.
    /// </summary>
    public string Exp_Booster_DateTime = string.Empty; // 精驗加倍 到期時間
    public bool AnyTime_Save_Flag;
    /// <summary>
    /// Init and Save stamp this with local time in the same format, and Load restores it from the
    /// slot.
    /// </summary>
    public string Update_DateTime = string.Empty;
    public string Player_Name = string.Empty;
    /// <summary>
    /// The obscured types convert implicitly to and from float, int and bool. That is what lets
    /// Save pass them straight to ObscuredPrefs and lets Encode copy them into the plain
    /// TCmd_GameData fields.
    /// </summary>
    public ObscuredFloat Player_X;
    public ObscuredFloat Player_Y;
    public ObscuredInt Player_Dir;
    public ObscuredFloat Fight_Speed;
    public ObscuredBool Martial_Flag = false;
    public ObscuredInt Level = 0;
    public ObscuredInt Gold = 777777777;
    public ObscuredInt Max_HP = 0;
    public ObscuredInt HP = 0;
    public ObscuredInt Max_MP = 0;
    public ObscuredInt MP = 0;
    public ObscuredInt Exp = 0;
    public ObscuredInt Poisoning = 0;
    public ObscuredInt Slot_PicNo = 0; //存檔遊戲圖片編號 nSlot
    public ObscuredInt Get_Arms4_Flag = 0; //雪劍 
    public ObscuredBool Get_Item28_Flag = false; //結婚戒指
    public ObscuredBool Map12_Lake_Flag = false;
    public ObscuredBool Map38_Lake_Flag = false;
    public ObscuredBool Map47_Door_Flag = false;
    public ObscuredInt Event10_Level = 0; //傻梁!! 等級
    public ObscuredInt Event51_Pass = 0; //雪劍 突破連續傳送 密碼
    public ObscuredBool Save_LuFnFn_Flag = false; //魯肥芬理 存檔
    /// <summary>
    /// Per-character stat bonuses, rolled 1 to 9 each by Init. Level_Up adds Adject_HP and
    /// Adject_MP to the level curves, and the Get_Player_* methods add the other three.
    /// </summary>
    public ObscuredInt Adject_MP = 0;
    public ObscuredInt Adject_HP = 0;
    public ObscuredInt Adject_Attack = 0;
    public ObscuredInt Adject_Defense = 0;
    public ObscuredInt Adject_Speed = 0;

    /// <summary>
    /// The systemLanguage getter reassigns this on every read, from either the pref or device
    /// detection, so this initial value is never returned as is.
    /// </summary>
    private SystemLanguage FSystemLanguage = SystemLanguage.ChineseTraditional;

    /// <summary>
    /// Equipped weapon and armor numbers. Both index FArms_CC_ary, and 0 means nothing is equipped.
    /// Read them through Used_Arms and Used_Armor, which clear the value when the owned count is 0.
    /// </summary>
    private ObscuredInt FUsed_Arms = 0;
    private ObscuredInt FUsed_Armor = 0;
    /// <summary>
    /// The current map. It also forms the high part of treasure codes and selects the price in
    /// Get_Hotel_Gold.
    /// </summary>
    public ObscuredInt MapNo = 0;
    public ObscuredInt Player_SpriteNo = 0;
    /// <summary>
    /// Holds a permutation of 0 to 7. Init and Admin_Level_Up shuffle it, and Load defaults each
    /// missing index i to i. The length 8 is matched by the literal 8 in Load, Save, Decode and
    /// both shuffles.
    /// </summary>
    private ObscuredInt[] FSecret_Door_ary = { 0, 0, 0, 0, 0, 0, 0, 0 };

    private ObscuredInt[] FItem_CC_ary = new ObscuredInt[TGameData.Total_Item_CC];
    private ObscuredInt[] FArms_CC_ary = new ObscuredInt[TGameData.Total_Arms_CC];
    /// <summary>
    /// Stored as 0 or 1. Get_Internal_Forces_Flag is true only for exactly 1.
    /// </summary>
    private ObscuredInt[] FInternal_Forces_Flag_ary = new ObscuredInt[TGameData.Total_Internal_Forces_Flag];
    /// <summary>
    /// Actor numbers filled front to back, where 0 is an empty entry. The matching index in
    /// FSpouse_SpriteNo_ary records the player sprite number at the moment that spouse was added.
    /// </summary>
    private ObscuredInt[] FSpouse_Flag_ary = new ObscuredInt[TGameData.Total_Spouse_Flag_No];
    private ObscuredInt[] FSpouse_SpriteNo_ary = new ObscuredInt[TGameData.Total_Spouse_Flag_No];
    /// <summary>
    /// Each event holds an arbitrary int. Get_Disp_Events_CC counts the value -1, and Init sets
    /// event 0 to -1.
    /// </summary>
    private ObscuredInt[] FEvents_Flag_ary = new ObscuredInt[TGameData.Total_Events_Flag_No];
    private ObscuredInt[] FMaps_Flag_ary = new ObscuredInt[TGameData.Total_Maps_Flag_No];
    /// <summary>
    /// Not indexed by map. It is a list of opened-treasure codes (MapNo * 100 + id), where 0 marks
    /// a free entry. Because every map shares it, at most 100 opened treasures can be recorded in
    /// total.
    /// </summary>
    private ObscuredInt[] FMapTreasure_Opened_ary = new ObscuredInt[TGameData.Total_MapTreasure_CC];

    #region Data
    /// <summary>
    /// One row per enemy id, starting with a real row 0. The getters read the columns as follows: 0
    /// level, 1 attack/defense rate in percent, 2 gold, 3 exp, 4 move number, 5 poisoning, 6 HP
    /// rate in percent, 7 item, and 8 and 9 through Get_Enemy_Item5 and Get_Enemy_Item6.
    /// </summary>
    private int[,] FEnemy_Data_ary = new int[,]{
        {1,100,1,5,0,0,100,0,10,10},{1,100,5,2,0,0,100,0,10,10},{2,100,8,3,0,0,100,0,10,10},{3,100,10,4,0,0,100,0,10,10},{4,100,12,5,0,0,100,0,10,10},
        {24,100,15,100,0,0,150,0,2,1},{5,125,100,10,0,0,150,3,3,1},{6,100,20,15,0,0,100,0,10,10},{7,100,25,20,0,10,100,2,10,10},{28,150,200,750,23,0,200,4,2,1},
        {8,125,300,35,0,20,200,2,2,1},{7,100,30,12,0,0,100,1,10,10},{8,100,20,18,2,0,100,0,10,10},{9,100,30,20,0,0,100,0,10,10},{11,150,400,50,3,0,150,0,2,1},
        {11,100,25,22,4,0,100,0,10,10},{11,100,29,21,4,0,100,0,10,10},{13,150,600,50,4,0,150,4,2,0},{13,100,30,25,0,10,100,2,10,10},{13,100,20,24,5,10,100,2,10,10},
        {13,100,10,100,0,0,100,0,10,10},{14,200,0,100,6,0,150,0,2,0},{16,100,45,36,0,0,150,0,10,10},{14,100,100,25,0,0,100,0,10,10},{16,150,500,300,7,0,150,10,2,0},
        {16,100,35,20,0,0,100,0,10,10},{16,100,100,30,8,10,100,2,10,10},{17,100,100,20,0,0,100,0,10,10},{18,100,60,25,0,10,100,2,10,10},{18,100,80,27,10,10,100,2,10,10},
        {20,200,1000,500,10,10,200,10,2,0},{21,100,30,30,11,0,100,0,10,10},{22,200,500,600,11,0,150,0,10,10},{23,100,50,33,12,0,200,0,10,10},{24,100,80,36,13,0,100,0,10,10},
        {25,150,75,300,19,0,100,0,10,10},{24,100,100,42,0,10,100,1,10,10},{25,100,120,40,0,10,100,1,10,10},{26,200,2000,700,16,0,200,10,2,0},{27,100,150,46,17,0,100,0,10,10},
        {25,100,200,52,18,0,100,0,10,10},{25,100,200,52,0,0,100,0,10,10},{28,100,250,60,0,0,100,0,10,10},{30,100,185,62,20,0,100,2,10,10},{32,200,3000,800,20,0,200,10,2,0},
        {35,100,200,68,21,0,100,0,10,10},{36,100,124,75,22,0,100,0,10,10},{34,100,40,55,0,0,100,0,10,10},{36,100,0,40,0,0,100,0,10,10},{42,100,400,80,0,0,100,0,10,10},
        {42,100,300,85,0,0,100,0,10,10},{34,100,220,70,29,0,100,0,1,10},{36,200,5000,1000,27,0,300,10,1,0},{43,200,50000,10000,26,0,500,0,0,0},{38,100,0,400,14,0,100,0,10,10},
        {41,100,0,500,9,0,100,0,10,10},{41,100,0,500,9,0,100,0,10,10},{41,100,0,500,9,0,100,0,10,10},{41,100,0,500,9,0,100,0,10,10},{41,100,0,500,9,0,100,0,10,10},
        {41,100,0,500,9,0,100,0,10,10},{41,100,0,500,9,0,100,0,10,10},{41,100,0,500,9,0,100,0,10,10},{41,100,0,500,9,0,100,0,10,10},{41,100,0,500,9,0,100,0,10,10}
    };

    /// <summary>
    /// One row per group number. Get_Admin_Enemys copies columns 0 to 2 as the three enemy numbers
    /// and column 3 as the BGM number.
    /// </summary>
    private int[,] FEnemy_Group_ary = new int[,]{
        {1,1,1,0},{1,1,1,0},{2,2,2,0},{3,3,3,0},{4,4,4,1},{5,0,0,11},{6,0,0,3},{7,7,7,3},{8,8,8,1},{9,0,0,2},
        {10,0,0,6},{11,11,11,0},{12,12,12,1},{13,13,13,4},{14,0,0,6},{15,15,15,2},{16,16,16,2},{17,0,0,6},{18,18,18,3},{19,19,19,2},
        {20,20,20,2},{21,0,0,0},{22,22,22,4},{23,23,23,5},{24,0,0,6},{25,25,25,7},{26,26,26,1},{27,27,27,2},{28,28,28,3},{29,29,29,4},
        {30,0,0,6},{31,31,31,1},{32,0,0,6},{33,33,33,0},{34,34,34,1},{35,0,0,8},{36,36,36,5},{37,37,37,5},{38,0,0,6},{39,39,39,1},
        {40,40,40,2},{41,41,41,3},{42,42,42,6},{43,43,43,5},{44,0,0,7},{45,45,45,3},{46,46,46,4},{47,47,47,5},{48,48,48,0},{49,49,49,5},
        {50,50,50,6},{51,51,51,2},{52,0,0,0},{53,0,0,9},{54,0,0,8},{55,0,0,8},{56,0,0,8},{57,0,0,8},{58,0,0,8},{59,0,0,8},{60,0,0,8},{61,0,0,8},
        {62,0,0,8},{63,0,0,8}
    };
    /// <summary>
    /// Load and Save don't touch this array. Set_Enemy_Illustrations_Flag reports each newly set
    /// entry to the server.
    /// </summary>
    private int[] FEnemy_Illustrations_Flag_ary = new int[TGameData.Total_Enemy_CC];
    /// <summary>
    /// -1 means not computed yet. Get_Enemy_Star fills it once with the highest level found in
    /// FEnemy_Data_ary.
    /// </summary>
    private int FMax_Enemy_Level = -1;

    /// <summary>
    /// Indexed directly by map number, including row 0. Column 0 is the BGM number and column 1 the
    /// map type, both read by Get_Map_Data.
    /// </summary>
    private int[,] FMap_Data_ary = new int[,]{
        {0,0},
        {5,2},{6,1},{5,2},{1,1},{5,2}, {6,1},{5,2},{5,2},{5,2},{15,1},
        {5,2},{9,1},{5,2},{5,2},{5,2}, {5,2},{16,2},{5,2},{5,2},{8,1},
        {5,2},{5,2},{5,2},{3,2},{3,2}, {3,2},{5,1},{5,2},{5,2},{5,2},
        {5,2},{14,2},{5,1},{11,1},{11,1}, {2,2},{2,2},{2,2},{2,2},{2,2},
        {2,2},{2,2},{4,1},{13,1},{12,2}, {12,1},{7,1},{6,1},{7,1},{6,1},
        {0,1},{1,1}
    };
    /// <summary>
    /// Indexed by enemy id, with up to five effect numbers per row. The first 0 ends the list, and
    /// Get_Enemy_FX picks one at random from the entries before it.
    /// </summary>
    private int[,] FEnemy_FX_ary = new int[,]{
        {0,0,0,0,0},
        {20,23,0,0,0},
        {20,23,33,0,0},
        {30,20,0,0,0},
        {30,31,0,0,0},
        {44,81,82,0,0},
        {45,65,67,87,0},
        {21,35,28,23,0},
        {29,33,87,0,0},
        {44,87,33,0,0},
        {29,37,86,33,0},
        {33,30,0,0,0},
        {38,59,86,0,0},
        {33,86,0,0,0},
        {40,60,87,0,0},
        {85,86,87,0,0},
        {65,67,87,82,0},
        {77,74,73,79,80},
        {81,87,0,0,0},
        {33,87,0,0,0},
        {47,85,87,0,0},
        {33,88,87,0,0},
        {44,85,87,0,0},
        {33,87,0,0,0},
        {62,74,75,79,0},
        {33,44,87,0,0},
        {83,26,33,0,0},
        {47,30,86,0,0},
        {27,28,31,61,93},
        {27,28,31,61,93},
        {27,28,31,61,93},
        {83,30,43,0,0},
        {62,74,43,0,0},
        {89,28,23,87,0},
        {33,30,44,0,0},
        {90,89,28,70,71},
        {33,30,61,43,0},
        {38,86,91,0,0},
        {92,61,60,80,63},
        {33,61,44,0,0},
        {33,84,47,42,0},
        {33,47,43,0,0},
        {84,31,33,0,0},
        {21,35,28,23,61},
        {69,71,73,75,0},
        {61,30,86,87,0},
        {41,47,48,87,0},
        {33,48,46,43,44},
        {65,67,82,87,61},
        {44,60,62,74,0},
        {33,68,72,73,0},
        {28,61,68,72,76},
        {34,78,67,69,74},
        {36,60,63,66,80},
        {19,64,87,76,73},
        {22,68,84,69,67},
        {68,27,87,88,77},
        {68,27,87,88,77},
        {68,27,87,88,77},
        {68,27,87,88,77},
        {68,27,87,88,77},
        {68,27,87,88,77},
        {68,27,87,88,77},
        {68,27,87,88,77}
    };
    /// <summary>
    /// A rate per effect number. Get_Attack_FX_Rate returns 1 for any number outside this array.
    /// </summary>
    private float[] FAttack_FX_ary = new float[]{
        1f,1f,1f,1f,1f,1f,1f,1f,1f,1f,1f,1f,1f,1f,1f,1f,1f,1f,1f,2f,1f,2f,1.5f,2f,1f,1f,1f,1f,2f,1f,2f,1f,1f,2.5f,2f,2f,1.5f,1f,2.5f,1f,2f,1.5f,1f,1.5f,1.5f,1f,1f,1f,1f,1f,1f,2f,2f,2f,2f,2f,2f,2f,2f,1f,1f,1f,2f,2f,2f,1.5f,2f,2f,2f,2f,2f,2.5f,2f,2.5f,1.5f,2.5f,2.5f,2f,2.5f,2f,2.5f,2f,2.5f,2.5f,1f,1f,1f,2.5f,2.5f,1f,2f,1f,2.5f,1.5f
    };
    #endregion

    public TGameData()
    {
    }

    /// <summary>
    /// Created on first access. The fields hold a real game only after Init or Load has run.
    /// </summary>
    public static TGameData Instance
    {
        get
        {
            if (FInstance == null)
            {
                FInstance = new TGameData();
            }
            return TGameData.FInstance;
        }
    }

    /// <summary>
    /// A saved choice wins. Otherwise the device language is mapped: English and Simplified Chinese
    /// are kept, and anything else becomes Traditional Chinese. The result is then saved, so later
    /// reads skip detection.
    /// </summary>
    public SystemLanguage systemLanguage
    {
        get
        {
            // Once the key exists, device language changes are ignored until the setter stores a
            // new value.
            if (ObscuredPrefs.HasKey("SystemLanguage") == true)
            {
                FSystemLanguage = (SystemLanguage)ObscuredPrefs.GetInt("SystemLanguage");
            }
            else
            {
                switch (Application.systemLanguage)
                {
                    case SystemLanguage.English:
                    case SystemLanguage.ChineseSimplified:
                        FSystemLanguage = Application.systemLanguage;
                        break;
                    default:
                        FSystemLanguage = SystemLanguage.ChineseTraditional;
                        break;
                }
                ObscuredPrefs.SetInt("SystemLanguage", (int)FSystemLanguage); // 第一次檢查後，就儲存語系了
            }
            return FSystemLanguage;
        }
        set
        {
            // The setter also persists at once, so the next getter read returns the same value.
            FSystemLanguage = value;
            ObscuredPrefs.SetInt("SystemLanguage", (int)value); // 重新儲存語系
        }
    }

    /// <summary>
    /// Follows systemLanguage, so the first call can also write the language pref. English gives
    /// "en_US", Simplified Chinese "zh_CN", and every other value "zh_TW".
    /// </summary>
    public string LanguageFolder
    {
        get
        {
            string folderName;
            switch (systemLanguage)
            {
                case SystemLanguage.English:
                    folderName = "en_US";
                    break;
                case SystemLanguage.ChineseSimplified:
                    folderName = "zh_CN";
                    break;
                default:
                    folderName = "zh_TW";
                    break;
            }
            return folderName;
        }
    }

    /// <summary>
    /// The per-account prefix for every save key, built from the owner's Id; an owner with Id 5
    /// gives "UserKey5". Without an owner, all data falls under "UserKey0".
    /// </summary>
    public string UserKey
    {
        get
        {
            if (TUsers.Instance.Owner != null)
            {
                return string.Format("UserKey{0}", TUsers.Instance.Owner.Id);
            }
            return "UserKey0";
        }
    }

    /// <summary>
    /// Recomputes both caps from the level curves plus the character bonuses, then refills HP and
    /// MP to them. Exp is left as it is, so callers keep it in step.
    /// </summary>
    public void Level_Up(int _level)
    {
        Level = _level;
        Max_HP = Get_Level_HP(Level) + Adject_HP;
        Max_MP = Get_Level_MP(Level) + Adject_MP;
        HP = Max_HP;
        MP = Max_MP;
    }

    /// <summary>
    /// Returns the seconds left until Exp_Booster_DateTime, never less than 0. For example, an end
    /// two hours away gives about 7200. An empty or unparsable value falls back to now and so gives
    /// 0.
    /// </summary>
    public double Exp_Booster_Day
    {
        get
        {
            DateTime endTime;
            try
            {
                if (string.IsNullOrEmpty(Exp_Booster_DateTime) == false)
                {
                    // Convert.ToDateTime parses with the current culture. The stored text is the
                    // fixed format that Add_Exp_Booster_DateTime writes.
                    endTime = Convert.ToDateTime(Exp_Booster_DateTime);
                }
                else
                {
                    endTime = DateTime.Now;
                }
            }
            catch (FormatException)
            {
                endTime = DateTime.Now;
            }

            double diffSecond = (endTime - DateTime.Now).TotalSeconds; //取時間間隔的秒數(正整數)
            // A past end time would give a negative span, so it is floored to 0.
            if (diffSecond < 0f)
            {
                diffSecond = 0f;
            }
            return diffSecond; // 剩餘秒數
        }
    }

    /// <summary>
    /// Extends from whichever is later, the stored end or now, so unused time stacks. With 2 days
    /// left, the default 7 ends 9 days from now; an expired booster ends exactly 7 days from now.
    /// </summary>
    public void Add_Exp_Booster_DateTime(float _day = 7)
    {
        DateTime endTime;
        try
        {
            if (string.IsNullOrEmpty(Exp_Booster_DateTime) == false)
            {
                endTime = Convert.ToDateTime(Exp_Booster_DateTime);
            }
            else
            {
                endTime = DateTime.Now;
            }
        }
        catch (FormatException)
        {
            endTime = DateTime.Now;
        }

        DateTime nowTime = DateTime.Now;
        // Without this step, adding days to a long-expired end could still leave the booster in
        // the past.
        if (endTime < nowTime)
        {
            endTime = nowTime; // 如果有效時間已經過期了...
        }
        endTime = endTime.AddDays(_day);
        // Kept to whole seconds, in the format that Exp_Booster_Day parses back.
        Exp_Booster_DateTime = endTime.ToString("yyyy-MM-dd HH:mm:ss");
    }

    /// <summary>
    /// The slot prefix is UserKey, a dash and the slot, e.g. "UserKey5-2". The bare key is the
    /// slot's presence marker, set to 1 by Save and Decode. Each field appends its name, as in
    /// "UserKey5-2Level".
    /// </summary>
    private string Get_Slot_Key(int _slot)
    {
        return string.Format("{0}-{1}", UserKey, _slot);
    }

    public bool Is_Empty(int _slot)
    {
        string key = Get_Slot_Key(_slot);
        // Only the marker counts; leftover field keys don't make a slot non-empty.
        return ObscuredPrefs.HasKey(key) == false;
    }

    /// <summary>
    /// The slot peek methods read prefs directly without loading the slot. Missing keys fall back
    /// to defaults such as the name "Player", level 1 and picture 0.
    /// </summary>
    public string Get_Slot_Player_Name(int _slot)
    {
        string key = Get_Slot_Key(_slot);
        return ObscuredPrefs.GetString(key + "Player_Name", "Player");
    }

    /// <summary>
    /// Get_Map_Data always returns an object, so the name comes from TText_Datas even for a map
    /// number outside the table.
    /// </summary>
    public string Get_Slot_Map_Name(int _slot)
    {
        string key = Get_Slot_Key(_slot);
        int _no = ObscuredPrefs.GetInt(key + "MapNo", 0);
        TMap_Data mapData = Get_Map_Data(_no);
        if (mapData != null)
        {
            return mapData.Name;
        }
        return string.Empty;
    }

    public int Get_Slot_Level(int _slot)
    {
        string key = Get_Slot_Key(_slot);
        return ObscuredPrefs.GetInt(key + "Level", 1);
    }

    public string Get_Slot_Update_DateTime(int _slot)
    {
        string key = Get_Slot_Key(_slot);
        return ObscuredPrefs.GetString(key + "Update_DateTime", "1991-10-25 00:00:00");
    }

    public int Get_Slot_PicNo(int _slot)
    {
        string key = Get_Slot_Key(_slot);
        return ObscuredPrefs.GetInt(key + "Slot_PicNo", 0);
    }

    /// <summary>
    /// Removing only the marker is enough for Is_Empty and Load to treat the slot as unused; Load
    /// then calls Init. The field keys stay until a later Save overwrites them. The server copy is
    /// asked to be deleted as well.
    /// </summary>
    public void Delete_Slot(int _slot)
    {
        string key = Get_Slot_Key(_slot);
        ObscuredPrefs.DeleteKey(key);
        TLoadGame_Client.Instance.Req_Del_GameData(_slot);
    }

    /// <summary>
    /// Builds "&lt;map&gt; Lv&lt;level&gt; &lt;date&gt;", wrapping the date in a Unity rich-text
    /// size tag. Unused slots return "Empty".
    /// </summary>
    public string Get_Slot_Name(int _slot)
    {
        string key = Get_Slot_Key(_slot);
        if (ObscuredPrefs.HasKey(key) == true)
        {
            int _no = ObscuredPrefs.GetInt(key + "MapNo", 0);
            TMap_Data mapData = Get_Map_Data(_no);
            int _level = ObscuredPrefs.GetInt(key + "Level", 1);
            string _update_datetime = ObscuredPrefs.GetString(key + "Update_DateTime", "1991-10-25 00:00:00");
            return string.Format("{0} Lv{1} <size='16'>{2}</size>", mapData.Name, _level, THelper.Print_DateTime(_update_datetime));
        }
        return "Empty";
    }

    /// <summary>
    /// The last slot used by this account, stored at "&lt;UserKey&gt;Slot" with a default of 0.
    /// Load with a negative slot reads it, and Save updates it.
    /// </summary>
    public int Slot
    {
        get
        {
            string key = UserKey + "Slot";
            return ObscuredPrefs.GetInt(key, 0);
        }
        set
        {
            string key = UserKey + "Slot";
            ObscuredPrefs.SetInt(key, value);
        }
    }

    /// <summary>
    /// Makes a negative slot mean "resume the remembered slot"; any other value is remembered
    /// first. A slot without its marker starts a new game through Init rather than reading defaults
    /// field by field.
    /// </summary>
    public void Load(int _slot)
    {
        //來源有三個可能: -1、Keep In Load 0~7、Keep In Game(RetireToTitle、GameOver)
        if (_slot < 0)
        {
            _slot = Slot;
        }
        else
        {
            Slot = _slot;
        }

        string key = Get_Slot_Key(_slot);
        // The marker written by Save or Decode is the only test of whether the slot holds data.
        if (ObscuredPrefs.HasKey(key) == true)
        {
            // Unlike the other fields, a missing MapNo key keeps the current value instead of a
            // fixed default.
            MapNo = ObscuredPrefs.GetInt(key + "MapNo", MapNo);
            Player_X = ObscuredPrefs.GetFloat(key + "Player_X", 0f);
            Player_Y = ObscuredPrefs.GetFloat(key + "Player_Y", 0f);
            Player_Dir = ObscuredPrefs.GetInt(key + "Player_Dir", 0);
            Player_SpriteNo = ObscuredPrefs.GetInt(key + "Player_SpriteNo", 0);
            Update_DateTime = ObscuredPrefs.GetString(key + "Update_DateTime", "1991-10-25 00:00:00");
            Player_Name = ObscuredPrefs.GetString(key + "Player_Name", "Player");

            // Booleans are stored as 0 or 1, and any non-zero value reads back as true.
            Martial_Flag = ObscuredPrefs.GetInt(key + "Martial_Flag", 0) != 0;
            Level = ObscuredPrefs.GetInt(key + "Level", 1);
            Gold = ObscuredPrefs.GetInt(key + "Gold", 1);
            HP = ObscuredPrefs.GetInt(key + "HP", 0);
            MP = ObscuredPrefs.GetInt(key + "MP", 0);
            Max_HP = ObscuredPrefs.GetInt(key + "Max_HP", 16);
            Max_MP = ObscuredPrefs.GetInt(key + "Max_MP", 16);
            Exp = ObscuredPrefs.GetInt(key + "Exp", 0);

            Adject_MP = ObscuredPrefs.GetInt(key + "Adject_MP", 0);
            Adject_HP = ObscuredPrefs.GetInt(key + "Adject_HP", 0);
            Adject_Attack = ObscuredPrefs.GetInt(key + "Adject_Attack", 0);
            Adject_Defense = ObscuredPrefs.GetInt(key + "Adject_Defense", 0);
            Adject_Speed = ObscuredPrefs.GetInt(key + "Adject_Speed", 0);
            // These fill the backing fields directly, so the self-clearing Used_Arms and
            // Used_Armor getters apply only on the next read, after the Arms_CC loop below has
            // run.
            FUsed_Arms = ObscuredPrefs.GetInt(key + "Used_Arms", 0);
            FUsed_Armor = ObscuredPrefs.GetInt(key + "Used_Armor", 0);
            Poisoning = ObscuredPrefs.GetInt(key + "Poisoning", 0);

            Get_Item28_Flag = ObscuredPrefs.GetInt(key + "Get_Item28_Flag", 0) != 0;
            Get_Arms4_Flag = ObscuredPrefs.GetInt(key + "Get_Arms4_Flag", 0);
            Map12_Lake_Flag = ObscuredPrefs.GetInt(key + "Map12_Lake_Flag", 0) != 0;
            Map38_Lake_Flag = ObscuredPrefs.GetInt(key + "Map38_Lake_Flag", 0) != 0;
            Map47_Door_Flag = ObscuredPrefs.GetInt(key + "Map47_Door_Flag", 0) != 0;
            Event10_Level = ObscuredPrefs.GetInt(key + "Event10_Level", 0);
            Event51_Pass = ObscuredPrefs.GetInt(key + "Event51_Pass", 0);
            Save_LuFnFn_Flag = ObscuredPrefs.GetInt(key + "Save_LuFnFn_Flag", 0) != 0;

            Slot_PicNo = ObscuredPrefs.GetInt(key + "Slot_PicNo", 0);

            // The loops use the current array totals, so indexes missing from an older save read
            // as 0.
            for (int i = 0; i < TGameData.Total_Item_CC; i++)
            {
                FItem_CC_ary[i] = ObscuredPrefs.GetInt(key + "Item_CC" + i.ToString(), 0);
            }
            for (int i = 0; i < TGameData.Total_Arms_CC; i++)
            {
                FArms_CC_ary[i] = ObscuredPrefs.GetInt(key + "Arms_CC" + i.ToString(), 0);
            }
            for (int i = 0; i < TGameData.Total_Internal_Forces_Flag; i++)
            {
                FInternal_Forces_Flag_ary[i] = ObscuredPrefs.GetInt(key + "Internal_Forces_Flag" + i.ToString(), 0);
            }
            for (int i = 0; i < TGameData.Total_Spouse_Flag_No; i++)
            {
                FSpouse_Flag_ary[i] = ObscuredPrefs.GetInt(key + "Spouse_Flag" + i.ToString(), 0);
                FSpouse_SpriteNo_ary[i] = ObscuredPrefs.GetInt(key + "Spouse_SpriteNo" + i.ToString(), 0);
            }
            for (int i = 0; i < TGameData.Total_Events_Flag_No; i++)
            {
                FEvents_Flag_ary[i] = ObscuredPrefs.GetInt(key + "Events_Flag" + i.ToString(), 0);
            }
            for (int i = 0; i < TGameData.Total_Maps_Flag_No; i++)
            {
                FMaps_Flag_ary[i] = ObscuredPrefs.GetInt(key + "Maps_Flag" + i.ToString(), 0);
            }
            // The default of i gives the identity order 0 to 7 when a save lacks door keys.
            for (int i = 0; i < 8; i++)
            {
                FSecret_Door_ary[i] = ObscuredPrefs.GetInt(key + "Secret_Door" + i.ToString(), i);
            }
            for (int i = 0; i < TGameData.Total_MapTreasure_CC; i++)
            {
                FMapTreasure_Opened_ary[i] = ObscuredPrefs.GetInt(key + "MapTreasure_Opened" + i.ToString(), 0);
            }
        }
        else
        {
            // Init writes nothing to prefs, so the slot stays empty until a Save.
            Init(_slot, "Player");
        }
    }

    /// <summary>
    /// Sets gold to 100000 and levels up, then clears the stat bonuses. Level_Up computes Max_HP
    /// and Max_MP before that reset, so they still include the previous Adject_HP and Adject_MP. It
    /// also reshuffles the secret doors and puts Exp 1000 above the new level's threshold.
    /// </summary>
    public void Admin_Level_Up(int _level)
    {
        Gold = 100000;
        Level_Up(_level);
        Adject_HP = 0;
        Adject_MP = 0;
        Adject_Speed = 0;
        Adject_Attack = 0;
        Adject_Defense = 0;
        List<int> index_list = new List<int>();
        index_list.Add(0);
        index_list.Add(1);
        index_list.Add(2);
        index_list.Add(3);
        index_list.Add(4);
        index_list.Add(5);
        index_list.Add(6);
        index_list.Add(7);
        int index;
        // Draws without replacement: each pass takes a random remaining number and removes it, so
        // the eight doors get a permutation of 0 to 7. For example, drawing index 3 from {0..7}
        // gives door 0 the number 3 and leaves {0,1,2,4,5,6,7}.
        for (int i = 0; i < 8; i++)
        {
            index = UnityEngine.Random.Range(0, index_list.Count);
            Set_Secret_Door(i, index_list[index]);
            index_list.RemoveAt(index);
        }
        HP = Max_HP;
        MP = Max_MP;
        // For level 12 this is 950 + 1000 = 1950.
        Exp = Get_Level_Exp(Level) + 1000;
        Debug.Log(Exp);
        Debug.Log(Get_Level_Exp(Level));
    }

    /// <summary>
    /// Starts a new game under _name. It rolls the bonuses, places the player at tag 3 of map 2,
    /// and sets level, gold and full HP/MP from the curves. It then clears the inventories, event,
    /// map and treasure flags, shuffles the doors, and gives and equips items 1 and 19. Nothing is
    /// written to prefs here; Save does that.
    /// </summary>
    public void Init(int _slot, string _name)
    {
        string key = Get_Slot_Key(_slot);
        // 基本資料欄位
        Player_Name = _name;
        Update_DateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        // Unity's integer Random.Range excludes the upper bound, so each bonus is 1 to 9.
        Adject_MP = UnityEngine.Random.Range(1, 10);
        Adject_HP = UnityEngine.Random.Range(1, 10);
        Adject_Attack = UnityEngine.Random.Range(1, 10);
        Adject_Defense = UnityEngine.Random.Range(1, 10);
        Adject_Speed = UnityEngine.Random.Range(1, 10);

        MapNo = 2;
        // The start position is the X/Y that TMapTag_Datas holds for map 2, tag 3.
        TMapTag_Data mapTagData = TMapTag_Datas.Instance.Get(MapNo, 3);
        Player_X = mapTagData.X;
        Player_Y = mapTagData.Y;
        Player_SpriteNo = 0;
        //PlayerDir = (0上)(1下)(2左)(3右)(4)(5左上)(6左下)(7右上)(8右下)
        Player_Dir = 4;
        Martial_Flag = false;
        // Level must be set before the HP/MP lines below, because they read it.
        Level = 99;
        Gold = 777777777;
        //HP/MP 是 level 等級提升後，得到的附加能力
        Max_HP = Get_Level_HP(Level) + Adject_HP;
        Max_MP = Get_Level_MP(Level) + Adject_MP;
        HP = Max_HP;
        MP = Max_MP;
        Exp = 0;
        FUsed_Arms = 0;
        FUsed_Armor = 0;

        Get_Item28_Flag = false;
        Get_Arms4_Flag = 0;
        Map12_Lake_Flag = false; //壽光洞內的湖內有東西
        Map38_Lake_Flag = false;
        Map47_Door_Flag = false;
        Event10_Level = 0; //傻梁!! 等級
        Event51_Pass = 0; //雪劍 突破連續傳送 密碼
        Save_LuFnFn_Flag = false; //魯肥芬理 存檔
        Slot_PicNo = 0; //存檔遊戲圖片編號 nSlot
        Poisoning = 0; // 中毒機率(0~1000) 萬分比

        for (int i = 0; i < TGameData.Total_Item_CC; i++)
        {
            FItem_CC_ary[i] = 0;
        }
        for (int i = 0; i < TGameData.Total_Arms_CC; i++)
        {
            FArms_CC_ary[i] = 0;
        }
        for (int i = 0; i < TGameData.Total_Internal_Forces_Flag; i++)
        {
            FInternal_Forces_Flag_ary[i] = 0;
        }
        for (int i = 0; i < TGameData.Total_Spouse_Flag_No; i++)
        {
            FSpouse_Flag_ary[i] = 0;
        }
        for (int i = 0; i < TGameData.Total_Events_Flag_No; i++)
        {
            FEvents_Flag_ary[i] = 0;
        }
        for (int i = 0; i < TGameData.Total_Maps_Flag_No; i++)
        {
            FMaps_Flag_ary[i] = 0;
        }

        for (int i = 0; i < TGameData.Total_MapTreasure_CC; i++)
        {
            FMapTreasure_Opened_ary[i] = 0;
        }

        // The same draw-without-replacement shuffle as in Admin_Level_Up, giving each new game its
        // own door order.
        List<int> index_list = new List<int>();
        index_list.Add(0);
        index_list.Add(1);
        index_list.Add(2);
        index_list.Add(3);
        index_list.Add(4);
        index_list.Add(5);
        index_list.Add(6);
        index_list.Add(7);
        int index;
        for (int i = 0; i < 8; i++)
        {
            index = UnityEngine.Random.Range(0, index_list.Count);
            Set_Secret_Door(i, index_list[index]);
            index_list.RemoveAt(index);
        }

        // The counts must be set before equipping. The Used_Arms and Used_Armor getters reset an
        // equipped number whose owned count is 0.
        Set_Arms_CC(1, 1);
        Set_Arms_CC(19, 1);

        Instance.Used_Arms = 1;
        Instance.Used_Armor = 19;

        // Event 0 gets -1, which Get_Disp_Events_CC leaves out by starting at index 1.
        Instance.Set_Events_Flag(0, -1);
    }

    /// <summary>
    /// Runs in this order: report the first play, remember the previous slot, make _slot current,
    /// and write every field under the slot prefix with a fresh timestamp. Then it asks the server
    /// to clear unclaimed gold for the previous slot and uploads the Encode snapshot.
    /// </summary>
    public void Save(int _slot)
    {
        if (Played_Flag == false)
        {
            Played_Flag = true;
            TLoadGame_Client.Instance.Req_Set_GameFlag("Played_Flag", 1);
        }

        // Captured before Slot changes, so Req_Clear_Gold targets the slot that was active before
        // this save.
        int slot = Slot;
        Slot = _slot; // 20190629 自動記錄最後一次存檔
        ObscuredPrefs.SetInt(UserKey + "Slot", _slot);
        string key = Get_Slot_Key(_slot);
        Update_DateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        // The marker makes Is_Empty false and lets Load read the slot.
        ObscuredPrefs.SetInt(key, 1);
        ObscuredPrefs.SetInt(key + "MapNo", MapNo);
        ObscuredPrefs.SetString(key + "Player_Name", Player_Name);
        ObscuredPrefs.SetFloat(key + "Player_X", Player_X);
        ObscuredPrefs.SetFloat(key + "Player_Y", Player_Y);
        ObscuredPrefs.SetInt(key + "Player_Dir", Player_Dir);
        ObscuredPrefs.SetInt(key + "Player_SpriteNo", Player_SpriteNo);
        ObscuredPrefs.SetString(key + "Update_DateTime", Update_DateTime);

        ObscuredPrefs.SetInt(key + "Martial_Flag", Martial_Flag ? 1 : 0);
        ObscuredPrefs.SetInt(key + "Level", Level);
        ObscuredPrefs.SetInt(key + "Gold", Gold);
        ObscuredPrefs.SetInt(key + "HP", HP);
        ObscuredPrefs.SetInt(key + "MP", MP);
        ObscuredPrefs.SetInt(key + "Max_HP", Max_HP);
        ObscuredPrefs.SetInt(key + "Max_MP", Max_MP);
        ObscuredPrefs.SetInt(key + "Exp", Exp);

        ObscuredPrefs.SetInt(key + "Adject_MP", Adject_MP);
        ObscuredPrefs.SetInt(key + "Adject_HP", Adject_HP);
        ObscuredPrefs.SetInt(key + "Adject_Attack", Adject_Attack);
        ObscuredPrefs.SetInt(key + "Adject_Defense", Adject_Defense);
        ObscuredPrefs.SetInt(key + "Adject_Speed", Adject_Speed);
        ObscuredPrefs.SetInt(key + "Poisoning", Poisoning);

        ObscuredPrefs.SetInt(key + "Get_Item28_Flag", Get_Item28_Flag ? 1 : 0);
        ObscuredPrefs.SetInt(key + "Get_Arms4_Flag", Get_Arms4_Flag);
        ObscuredPrefs.SetInt(key + "Map12_Lake_Flag", Map12_Lake_Flag ? 1 : 0);
        ObscuredPrefs.SetInt(key + "Map38_Lake_Flag", Map38_Lake_Flag ? 1 : 0);
        ObscuredPrefs.SetInt(key + "Map47_Door_Flag", Map47_Door_Flag ? 1 : 0);
        ObscuredPrefs.SetInt(key + "Event10_Level", Event10_Level);
        ObscuredPrefs.SetInt(key + "Event51_Pass", Event51_Pass);
        ObscuredPrefs.SetInt(key + "Save_LuFnFn_Flag", Save_LuFnFn_Flag ? 1 : 0);
        // The raw backing fields are saved here, not the self-clearing Used_Arms and Used_Armor
        // properties.
        ObscuredPrefs.SetInt(key + "Used_Arms", FUsed_Arms);
        ObscuredPrefs.SetInt(key + "Used_Armor", FUsed_Armor);
        ObscuredPrefs.SetInt(key + "Slot_PicNo", Slot_PicNo);

        for (int i = 0; i < TGameData.Total_Item_CC; i++)
        {
            ObscuredPrefs.SetInt(key + "Item_CC" + i.ToString(), FItem_CC_ary[i]);
        }
        for (int i = 0; i < TGameData.Total_Arms_CC; i++)
        {
            ObscuredPrefs.SetInt(key + "Arms_CC" + i.ToString(), FArms_CC_ary[i]);
        }
        for (int i = 0; i < TGameData.Total_Internal_Forces_Flag; i++)
        {
            ObscuredPrefs.SetInt(key + "Internal_Forces_Flag" + i.ToString(), FInternal_Forces_Flag_ary[i]);
        }
        for (int i = 0; i < TGameData.Total_Spouse_Flag_No; i++)
        {
            ObscuredPrefs.SetInt(key + "Spouse_Flag" + i.ToString(), FSpouse_Flag_ary[i]);
            ObscuredPrefs.SetInt(key + "Spouse_SpriteNo" + i.ToString(), FSpouse_SpriteNo_ary[i]);
        }
        for (int i = 0; i < TGameData.Total_Events_Flag_No; i++)
        {
            ObscuredPrefs.SetInt(key + "Events_Flag" + i.ToString(), FEvents_Flag_ary[i]);
        }
        for (int i = 0; i < TGameData.Total_Maps_Flag_No; i++)
        {
            ObscuredPrefs.SetInt(key + "Maps_Flag" + i.ToString(), FMaps_Flag_ary[i]);
        }
        for (int i = 0; i < 8; i++)
        {
            ObscuredPrefs.SetInt(key + "Secret_Door" + i.ToString(), FSecret_Door_ary[i]);
        }
        for (int i = 0; i < TGameData.Total_MapTreasure_CC; i++)
        {
            ObscuredPrefs.SetInt(key + "MapTreasure_Opened" + i.ToString(), FMapTreasure_Opened_ary[i]);
        }

        // The previous slot captured above; it equals the new slot when the player saves over the
        // same slot.
        TLoadGame_Client.Instance.Req_Clear_Gold(slot); // 20190629 清除未拿到的金幣
        // Slot already equals _slot here, and Update_DateTime is the stamp just written to prefs.
        TLoadGame_Client.Instance.Req_Save_GameData(Slot, Update_DateTime, Encode());
    }

    /// <summary>
    /// Writes a server snapshot into the prefs of _ret.Slot, marker included, without touching the
    /// fields in memory. Call Load on that slot afterwards to play it.
    /// </summary>
    public void Decode(TLoadGame_Client.TRet_Load_GameData _ret)
    {
        TLoadGame_Client.TCmd_GameData gameData = _ret.Data;
        string key = Get_Slot_Key(_ret.Slot);
        ObscuredPrefs.SetInt(key, 1);
        ObscuredPrefs.SetInt(key + "MapNo", gameData.MapNo);
        ObscuredPrefs.SetString(key + "Player_Name", gameData.Player_Name);
        ObscuredPrefs.SetFloat(key + "Player_X", gameData.Player_X);
        ObscuredPrefs.SetFloat(key + "Player_Y", gameData.Player_Y);
        ObscuredPrefs.SetInt(key + "Player_Dir", gameData.Player_Dir);
        ObscuredPrefs.SetInt(key + "Player_SpriteNo", gameData.Player_SpriteNo);
        // The timestamp comes from the response wrapper rather than from the snapshot body.
        ObscuredPrefs.SetString(key + "Update_DateTime", _ret.Update_DateTime);

        ObscuredPrefs.SetInt(key + "Martial_Flag", gameData.Martial_Flag ? 1 : 0);
        ObscuredPrefs.SetInt(key + "Level", gameData.Level);
        ObscuredPrefs.SetInt(key + "Gold", gameData.Gold);
        ObscuredPrefs.SetInt(key + "HP", gameData.HP);
        ObscuredPrefs.SetInt(key + "MP", gameData.MP);
        ObscuredPrefs.SetInt(key + "Max_HP", gameData.Max_HP);
        ObscuredPrefs.SetInt(key + "Max_MP", gameData.Max_MP);
        ObscuredPrefs.SetInt(key + "Exp", gameData.Exp);

        ObscuredPrefs.SetInt(key + "Adject_MP", gameData.Adject_MP);
        ObscuredPrefs.SetInt(key + "Adject_HP", gameData.Adject_HP);
        ObscuredPrefs.SetInt(key + "Adject_Attack", gameData.Adject_Attack);
        ObscuredPrefs.SetInt(key + "Adject_Defense", gameData.Adject_Defense);
        ObscuredPrefs.SetInt(key + "Adject_Speed", gameData.Adject_Speed);
        ObscuredPrefs.SetInt(key + "Poisoning", gameData.Poisoning);

        ObscuredPrefs.SetInt(key + "Get_Item28_Flag", gameData.Get_Item28_Flag ? 1 : 0);
        ObscuredPrefs.SetInt(key + "Get_Arms4_Flag", gameData.Get_Arms4_Flag);
        ObscuredPrefs.SetInt(key + "Map12_Lake_Flag", gameData.Map12_Lake_Flag ? 1 : 0);
        ObscuredPrefs.SetInt(key + "Map38_Lake_Flag", gameData.Map38_Lake_Flag ? 1 : 0);
        ObscuredPrefs.SetInt(key + "Map47_Door_Flag", gameData.Map47_Door_Flag ? 1 : 0);
        ObscuredPrefs.SetInt(key + "Event10_Level", gameData.Event10_Level);
        ObscuredPrefs.SetInt(key + "Event51_Pass", gameData.Event51_Pass);
        ObscuredPrefs.SetInt(key + "Save_LuFnFn_Flag", gameData.Save_LuFnFn_Flag ? 1 : 0);
        ObscuredPrefs.SetInt(key + "Used_Arms", gameData.FUsed_Arms);
        ObscuredPrefs.SetInt(key + "Used_Armor", gameData.FUsed_Armor);
        ObscuredPrefs.SetInt(key + "Slot_PicNo", gameData.Slot_PicNo);

        // A null array leaves the existing pref keys as they are. A shorter array writes only its
        // own length, and a longer one is cut at the local total.
        if (gameData.FItem_CC_ary != null)
        {
            for (int i = 0; i < TGameData.Total_Item_CC; i++)
            {
                if (i >= gameData.FItem_CC_ary.Length)
                {
                    break;
                }
                ObscuredPrefs.SetInt(key + "Item_CC" + i.ToString(), gameData.FItem_CC_ary[i]);
            }
        }
        if (gameData.FArms_CC_ary != null)
        {
            for (int i = 0; i < TGameData.Total_Arms_CC; i++)
            {
                if (i >= gameData.FArms_CC_ary.Length)
                {
                    break;
                }
                ObscuredPrefs.SetInt(key + "Arms_CC" + i.ToString(), gameData.FArms_CC_ary[i]);
            }
        }
        if (gameData.FInternal_Forces_Flag_ary != null)
        {
            for (int i = 0; i < TGameData.Total_Internal_Forces_Flag; i++)
            {
                if (i >= gameData.FInternal_Forces_Flag_ary.Length)
                {
                    break;
                }
                ObscuredPrefs.SetInt(key + "Internal_Forces_Flag" + i.ToString(), gameData.FInternal_Forces_Flag_ary[i]);
            }
        }
        // Both spouse arrays must be present, and copying stops at whichever is shorter, keeping
        // actor and sprite pairs aligned.
        if (gameData.FSpouse_Flag_ary != null && gameData.FSpouse_SpriteNo_ary != null)
        {
            for (int i = 0; i < TGameData.Total_Spouse_Flag_No; i++)
            {
                if (i >= gameData.FSpouse_Flag_ary.Length || i >= gameData.FSpouse_SpriteNo_ary.Length)
                {
                    break;
                }
                ObscuredPrefs.SetInt(key + "Spouse_Flag" + i.ToString(), gameData.FSpouse_Flag_ary[i]);
                ObscuredPrefs.SetInt(key + "Spouse_SpriteNo" + i.ToString(), gameData.FSpouse_SpriteNo_ary[i]);
            }
        }
        if (gameData.FEvents_Flag_ary != null)
        {
            for (int i = 0; i < TGameData.Total_Events_Flag_No; i++)
            {
                if (i >= gameData.FEvents_Flag_ary.Length)
                {
                    break;
                }
                ObscuredPrefs.SetInt(key + "Events_Flag" + i.ToString(), gameData.FEvents_Flag_ary[i]);
            }
        }
        if (gameData.FMaps_Flag_ary != null)
        {
            for (int i = 0; i < TGameData.Total_Maps_Flag_No; i++)
            {
                if (i >= gameData.FMaps_Flag_ary.Length)
                {
                    break;
                }
                ObscuredPrefs.SetInt(key + "Maps_Flag" + i.ToString(), gameData.FMaps_Flag_ary[i]);
            }
        }
        if (gameData.FSecret_Door_ary != null)
        {
            for (int i = 0; i < 8; i++)
            {
                if (i >= gameData.FSecret_Door_ary.Length)
                {
                    break;
                }
                ObscuredPrefs.SetInt(key + "Secret_Door" + i.ToString(), gameData.FSecret_Door_ary[i]);
            }
        }
        if (gameData.FMapTreasure_Opened_ary != null)
        {
            // Also records the snapshot's treasure-list length under "MapTreasure_CC", or 0 when
            // the list is absent.
            ObscuredPrefs.SetInt(key + "MapTreasure_CC", gameData.FMapTreasure_Opened_ary.Length);
            for (int i = 0; i < TGameData.Total_MapTreasure_CC; i++)
            {
                if (i >= gameData.FMapTreasure_Opened_ary.Length)
                {
                    break;
                }
                ObscuredPrefs.SetInt(key + "MapTreasure_Opened" + i.ToString(), gameData.FMapTreasure_Opened_ary[i]);
            }
        }
        else
        {
            ObscuredPrefs.SetInt(key + "MapTreasure_CC", 0);
        }
    }

    /// <summary>
    /// Copies every saved field into a TCmd_GameData, turning the obscured arrays into plain int
    /// arrays. It serializes the result to JSON with SimpleJson and compresses the text with zlib,
    /// and Save uploads these bytes. The field list must stay in step with Decode and with the
    /// Load/Save keys.
    /// </summary>
    public byte[] Encode()
    {
        TLoadGame_Client.TCmd_GameData gameData = new TLoadGame_Client.TCmd_GameData();
        gameData.MapNo = MapNo;
        gameData.Player_Name = Player_Name;
        gameData.Player_X = Player_X;
        gameData.Player_Y = Player_Y;
        gameData.Player_Dir = Player_Dir;
        gameData.Player_SpriteNo = Player_SpriteNo;
        gameData.Martial_Flag = Martial_Flag;
        gameData.Level = Level;
        gameData.Gold = Gold;
        gameData.HP = HP;
        gameData.MP = MP;
        gameData.Max_HP = Max_HP;
        gameData.Max_MP = Max_MP;
        gameData.Exp = Exp;

        gameData.Adject_MP = Adject_MP;
        gameData.Adject_HP = Adject_HP;
        gameData.Adject_Attack = Adject_Attack;
        gameData.Adject_Defense = Adject_Defense;
        gameData.Adject_Speed = Adject_Speed;
        gameData.Poisoning = Poisoning;

        gameData.Get_Item28_Flag = Get_Item28_Flag;
        gameData.Get_Arms4_Flag = Get_Arms4_Flag;
        gameData.Map12_Lake_Flag = Map12_Lake_Flag;
        gameData.Map38_Lake_Flag = Map38_Lake_Flag;
        gameData.Map47_Door_Flag = Map47_Door_Flag;
        gameData.Event10_Level = Event10_Level;
        gameData.Event51_Pass = Event51_Pass;
        gameData.Save_LuFnFn_Flag = Save_LuFnFn_Flag;
        gameData.FUsed_Arms = FUsed_Arms;
        gameData.FUsed_Armor = FUsed_Armor;
        gameData.Slot_PicNo = Slot_PicNo;

        // Each array is sized from the live array rather than the Total_* constant, so the
        // snapshot carries exactly what is held.
        gameData.FItem_CC_ary = new int[FItem_CC_ary.Length];
        for (int i = 0; i < FItem_CC_ary.Length; i++)
        {
            gameData.FItem_CC_ary[i] = FItem_CC_ary[i];
        }
        gameData.FArms_CC_ary = new int[FArms_CC_ary.Length];
        for (int i = 0; i < FArms_CC_ary.Length; i++)
        {
            gameData.FArms_CC_ary[i] = FArms_CC_ary[i];
        }
        gameData.FInternal_Forces_Flag_ary = new int[FInternal_Forces_Flag_ary.Length];
        for (int i = 0; i < FInternal_Forces_Flag_ary.Length; i++)
        {
            gameData.FInternal_Forces_Flag_ary[i] = FInternal_Forces_Flag_ary[i];
        }
        gameData.FSpouse_Flag_ary = new int[FSpouse_Flag_ary.Length];
        for (int i = 0; i < FSpouse_Flag_ary.Length; i++)
        {
            gameData.FSpouse_Flag_ary[i] = FSpouse_Flag_ary[i];
        }
        gameData.FSpouse_SpriteNo_ary = new int[FSpouse_SpriteNo_ary.Length];
        for (int i = 0; i < FSpouse_SpriteNo_ary.Length; i++)
        {
            gameData.FSpouse_SpriteNo_ary[i] = FSpouse_SpriteNo_ary[i];
        }
        gameData.FEvents_Flag_ary = new int[FEvents_Flag_ary.Length];
        for (int i = 0; i < FEvents_Flag_ary.Length; i++)
        {
            gameData.FEvents_Flag_ary[i] = FEvents_Flag_ary[i];
        }
        gameData.FMaps_Flag_ary = new int[FMaps_Flag_ary.Length];
        for (int i = 0; i < FMaps_Flag_ary.Length; i++)
        {
            gameData.FMaps_Flag_ary[i] = FMaps_Flag_ary[i];
        }
        gameData.FSecret_Door_ary = new int[FSecret_Door_ary.Length];
        for (int i = 0; i < FSecret_Door_ary.Length; i++)
        {
            gameData.FSecret_Door_ary[i] = FSecret_Door_ary[i];
        }
        gameData.FMapTreasure_Opened_ary = new int[FMapTreasure_Opened_ary.Length];
        for (int i = 0; i < FMapTreasure_Opened_ary.Length; i++)
        {
            gameData.FMapTreasure_Opened_ary[i] = FMapTreasure_Opened_ary[i];
        }
        string serializeText = SimpleJson.SimpleJson.SerializeObject(gameData);
        return ZlibStream.CompressString(serializeText);
    }

    /// <summary>
    /// The getter clears FUsed_Arms when the owned count of that number is 0, so a weapon that is
    /// gone reads as unequipped; note that reading it can change state. The setter does not check
    /// ownership.
    /// </summary>
    public int Used_Arms
    {
        get
        {
            if (Get_Arms_CC(FUsed_Arms) == 0)
            {
                FUsed_Arms = 0;
            }
            return FUsed_Arms;
        }
        set
        {
            FUsed_Arms = value;
        }
    }

    /// <summary>
    /// Same rule for armor, which shares FArms_CC_ary with the weapons.
    /// </summary>
    public int Used_Armor
    {
        get
        {
            if (Get_Arms_CC(FUsed_Armor) == 0)
            {
                FUsed_Armor = 0;
            }
            return FUsed_Armor;
        }
        set
        {
            FUsed_Armor = value;
        }
    }
    /// <summary>
    /// Writes outside 0 to 7 are ignored, and reads outside that range return 0.
    /// </summary>
    public void Set_Secret_Door(int _idx, int _no)
    {
        if (_idx < 0 || _idx >= FSecret_Door_ary.Length)
        {
            return;
        }
        FSecret_Door_ary[_idx] = _no;
    }

    public int Get_Secret_Door(int _idx)
    {
        if (_idx < 0 || _idx >= FSecret_Door_ary.Length)
        {
            return 0;
        }
        return FSecret_Door_ary[_idx];
    }

    /// <summary>
    /// Out-of-range item numbers read as 0, and the matching Set_Item_CC ignores them.
    /// </summary>
    public int Get_Item_CC(int _no)
    {
        if (_no < 0 || _no >= FItem_CC_ary.Length)
        {
            return 0;
        }
        return FItem_CC_ary[_no];
    }

    public void Set_Item_CC(int _no, int _cc)
    {
        if (_no < 0 || _no >= FItem_CC_ary.Length)
        {
            return;
        }
        FItem_CC_ary[_no] = _cc;
    }

    /// <summary>
    /// Negative results are clamped, so using 5 when 2 are owned leaves 0.
    /// </summary>
    public void Add_Item_CC(int _no, int _inc)
    {
        int cc = Get_Item_CC(_no) + _inc;
        if (cc < 0)
        {
            cc = 0; // 不可為負
        }
        Set_Item_CC(_no, cc);
    }

    /// <summary>
    /// Reads through Instance and returns true as soon as any item count is above 0.
    /// </summary>
    public bool Is_Have_Item()
    {
        bool result = false;
        for (int i = 0; i < TGameData.Total_Item_CC; i++)
        {
            if (TGameData.Instance.Get_Item_CC(i) > 0)
            {
                result = true;
                break;
            }
        }
        return result;
    }

    public int Get_Arms_CC(int _no)
    {
        if (_no < 0 || _no >= FArms_CC_ary.Length)
        {
            return 0;
        }
        return FArms_CC_ary[_no];
    }

    /// <summary>
    /// After storing the count, a 0 count for the number currently equipped, as weapon or as armor,
    /// unequips it.
    /// </summary>
    public void Set_Arms_CC(int _no, int _cc)
    {
        if (_no < 0 || _no >= FArms_CC_ary.Length)
        {
            return;
        }
        FArms_CC_ary[_no] = _cc;
        if (_no == Used_Arms && FArms_CC_ary[_no] == 0)
        {
            Used_Arms = 0; // 表示未裝備武器
        }
        if (_no == Used_Armor && FArms_CC_ary[_no] == 0)
        {
            Used_Armor = 0; // 表示未裝備盔甲
        }
    }

    /// <summary>
    /// Not clamped here. The change goes through Set_Arms_CC, so its unequip rule applies when the
    /// count reaches 0.
    /// </summary>
    public void Add_Arms_CC(int _no, int _inc)
    {
        Set_Arms_CC(_no, Get_Arms_CC(_no) + _inc);
    }

    /// <summary>
    /// Counts weapons and armor alike, since both live in FArms_CC_ary.
    /// </summary>
    public bool Is_Have_Arms()
    {
        bool result = false;
        for (int i = 0; i < TGameData.Total_Arms_CC; i++)
        {
            if (TGameData.Instance.Get_Arms_CC(i) > 0)
            {
                result = true;
                break;
            }
        }
        return result;
    }

    public bool Get_Internal_Forces_Flag(int _no)
    {
        if (_no < 0 || _no >= FInternal_Forces_Flag_ary.Length)
        {
            return false;
        }
        return FInternal_Forces_Flag_ary[_no] == 1;
    }

    public void Set_Internal_Forces_Flag(int _no, bool _flag)
    {
        if (_no < 0 || _no >= FInternal_Forces_Flag_ary.Length)
        {
            return;
        }
        FInternal_Forces_Flag_ary[_no] = (_flag == true) ? 1 : 0;
    }

    /// <summary>
    /// Counts filled entries from the front and stops at the first 0: {3,7,0,2,0} gives 2.
    /// </summary>
    public int Get_Spouse_CC()
    {
        int result = 0;
        for (int i = 0; i < TGameData.Total_Spouse_Flag_No; i++)
        {
            if (FSpouse_Flag_ary[i] == 0)
            {
                break;
            }
            else
            {
                result = i + 1;
            }
        }
        return result;
    }

    public int Get_Spouse_Flag(int _idx)
    {
        if (_idx < 0 || _idx >= FSpouse_Flag_ary.Length)
        {
            return 0;
        }
        return FSpouse_Flag_ary[_idx];
    }

    /// <summary>
    /// Fills the first empty entry with the actor and the current sprite number. It stops early if
    /// the actor is found before the first empty entry, and changes nothing when all five are
    /// filled.
    /// </summary>
    public void Add_Spouse_Flag(int _actor_no)
    {
        for (int i = 0; i < TGameData.Total_Spouse_Flag_No; i++)
        {
            if (FSpouse_Flag_ary[i] == _actor_no)
            {
                break;
            }
            else if (FSpouse_Flag_ary[i] == 0)
            {
                FSpouse_Flag_ary[i] = _actor_no;
                FSpouse_SpriteNo_ary[i] = Player_SpriteNo;
                break;
            }
        }
    }

    /// <summary>
    /// With a positive actor, it reports whether any entry holds that actor. With 0 or less (the
    /// default), it reports whether any spouse was added while the player had the current sprite
    /// number.
    /// </summary>
    public bool Is_Spouse(int _actor_no = 0)
    {
        if (_actor_no > 0)
        {
            for (int i = 0; i < TGameData.Total_Spouse_Flag_No; i++)
            {
                if (FSpouse_Flag_ary[i] == _actor_no)
                {
                    return true;
                }
            }
        }
        else
        {
            for (int i = 0; i < TGameData.Total_Spouse_Flag_No; i++)
            {
                if (FSpouse_Flag_ary[i] > 0 && FSpouse_SpriteNo_ary[i] == Player_SpriteNo)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Counts flags equal to -1 among events 1 to 60.
    /// </summary>
    public int Get_Disp_Events_CC()
    {
        int result = 0;
        //第0個是起始事件.不統計
        for (int i = 1; i < TGameData.Total_Events_Flag_No; i++)
        {
            if (Get_Events_Flag(i) == -1)
            {
                result++;
            }
        }
        return result;
    }

    /// <summary>
    /// Out-of-range indexes read 0, and Set_Events_Flag ignores them.
    /// </summary>
    public int Get_Events_Flag(int _idx)
    {
        if (_idx < 0 || _idx >= FEvents_Flag_ary.Length)
        {
            return 0;
        }
        return FEvents_Flag_ary[_idx];
    }

    public void Set_Events_Flag(int _idx, int _flag)
    {
        if (_idx < 0 || _idx >= FEvents_Flag_ary.Length)
        {
            return;
        }
        FEvents_Flag_ary[_idx] = _flag;
    }

    /// <summary>
    /// Any non-zero value counts as visited or set. Out-of-range indexes read false.
    /// </summary>
    public bool Get_Maps_Flag(int _idx)
    {
        if (_idx < 0 || _idx >= FMaps_Flag_ary.Length)
        {
            return false;
        }
        return FMaps_Flag_ary[_idx] != 0;
    }

    public void Set_Maps_Flag(int _idx, bool _flag)
    {
        if (_idx < 0 || _idx >= FMaps_Flag_ary.Length)
        {
            return;
        }
        FMaps_Flag_ary[_idx] = (_flag == true) ? 1 : 0;
    }

    /// <summary>
    /// Encodes the treasure as MapNo * 100 + id, so treasure 3 on map 12 becomes 1203. It then
    /// scans the whole shared list, so it depends on the current MapNo.
    /// </summary>
    public bool Get_MapTreasure_Opened(int _id)
    {
        int idx = MapNo * Total_MapTreasure_CC + _id; // MapNo+MapTreasureId
        for (int i = 0; i < TGameData.Total_MapTreasure_CC; i++)
        {
            if (FMapTreasure_Opened_ary[i] == idx)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Finds the last entry holding the code. If found, that entry is set or zeroed. Otherwise,
    /// when _flag is true, the code goes into the first 0 entry; if the list is full, the opening
    /// is not recorded. Clearing a code that isn't present does nothing.
    /// </summary>
    public void Set_MapTreasure_Opened(int _id, bool _flag)
    {
        int idx = MapNo * Total_MapTreasure_CC + _id;
        // 如果已經有記錄 idx,則直接更新,_flag 不為真時,表示把 idx 還原為 0
        // 如果沒有記錄 idx,且 _flag 為真時,就從尾巴新增一筆
        int item_idx = -1;
        for (int i = 0; i < TGameData.Total_MapTreasure_CC; i++)
        {
            if (FMapTreasure_Opened_ary[i] == idx)
            {
                item_idx = i;
            }
        }
        if (item_idx >= 0)
        {
            if (_flag)
            {
                FMapTreasure_Opened_ary[item_idx] = idx;
            }
            else
            {
                FMapTreasure_Opened_ary[item_idx] = 0;
            }
        }
        else if (_flag == true)
        {
            for (int i = 0; i < TGameData.Total_MapTreasure_CC; i++)
            {
                if (FMapTreasure_Opened_ary[i] == 0)
                {
                    FMapTreasure_Opened_ary[i] = idx;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The level is clamped to 0..99 and passed as the fraction level/99 to Mathfx.linear with HP
    /// bounds 10 and 1000, so level 0 gives fraction 0 and level 99 gives 1. The int cast truncates
    /// the result.
    /// </summary>
    public int Get_Level_HP(int _level)
    {
        _level = Mathf.Clamp(_level, 0, 99);
        return (int)Mathfx.linear(10, 1000, (float)_level / 99f);
    }

    /// <summary>
    /// Uses the same fraction as Get_Level_HP with bounds 1 and 300. Speed, Attack and Defense
    /// below differ only in their bounds.
    /// </summary>
    public int Get_Level_MP(int _level)
    {
        _level = Mathf.Clamp(_level, 0, 99);
        return (int)Mathfx.linear(1, 300, (float)_level / 99f);
    }

    public int Get_Level_Speed(int _level)
    {
        _level = Mathf.Clamp(_level, 0, 99);
        return (int)Mathfx.linear(1, 1000, (float)_level / 99f);
    }

    public int Get_Level_Attack(int _level)
    {
        _level = Mathf.Clamp(_level, 0, 99);
        return (int)Mathfx.linear(1, 300, (float)_level / 99f);
    }

    public int Get_Level_Defense(int _level)
    {
        _level = Mathf.Clamp(_level, 0, 99);
        return (int)Mathfx.linear(1, 250, (float)_level / 99f);
    }

    /// <summary>
    /// Buy price per arms number; unlisted numbers cost 0. Case 5 returns Total_MapTreasure_CC
    /// (100), so changing that constant changes this price.
    /// </summary>
    public int Get_Arms_Gold(int _no)
    {
        int result = 0;
        switch (_no)
        {
            case 1: result = 30; break;
            case 2: result = 1200; break;
            case 3: result = 1550; break;
            case 4: result = 40000; break;
            case 5: result = Total_MapTreasure_CC; break; //秘密 消費阿伊
            case 6: result = 200; break;
            case 7: result = 800; break;
            case 8: result = 400; break;
            case 9: result = 1800; break;
            case 10: result = 2200; break;
            case 11: result = 4000; break;
            case 12: result = 800; break; //無傷環
            case 13: result = 15000; break;
            case 14: result = 10000; break;
            case 15: result = 20000; break;
            case 16: result = 15000; break;
            case 17: result = 20000; break;
            case 18: result = 10000; break;
            case 19: result = 60; break;
            case 20: result = 180; break;
            case 21: result = 500; break;
            case 22: result = 850; break;
            case 23: result = 1200; break;
            case 24: result = 2400; break;
            case 25: result = 5200; break;
            case 26: result = 10000; break;
            case 27: result = 40000; break;
            case 28: result = 50000; break;
            default: result = 0; break;
        }
        return result;
    }

    /// <summary>
    /// Item numbers 5, 8 and any unlisted number cost 0. Case 6 reads Total_MapTreasure_CC (100).
    /// </summary>
    public int Get_Item_Gold(int _no)
    {
        int result = 0;
        switch (_no)
        {
            case 1: result = 50; break;
            case 2: result = 50; break;
            case 3: result = 200; break;
            case 4: result = 800; break;
            case 6: result = Total_MapTreasure_CC; break;
            case 7: result = 800; break;
            case 9: result = 1000; break;
            case 10: result = 6000; break;
            default: result = 0; break;
        }
        return result;
    }

    /// <summary>
    /// Price per stay, chosen by the current map. Maps not listed pay 3.
    /// </summary>
    public int Get_Hotel_Gold()
    {
        int result;
        switch (Instance.MapNo)
        {
            case 2: result = 3; break;
            case 4: result = 10; break;
            case 6: result = 16; break;
            case 10: result = 24; break;
            case 12: result = 36; break;
            case 48: result = 5; break;
            default: result = 3; break;
        }
        return result;
    }

    /// <summary>
    /// The level is clamped to 1..99. Levels 1 to 10 come from the table; above that, each level i
    /// adds 200 + (i - 11) * 50 to 500. So level 11 needs 700, level 12 needs 950 and level 13
    /// needs 1250.
    /// </summary>
    public int Get_Level_Exp(int _level)
    {
        _level = Mathf.Clamp(_level, 1, 99);
        int result;
        switch (_level)
        {
            case 0:
            case 1: result = 0; break;
            case 2: result = 7; break;
            case 3: result = 25; break;
            case 4: result = 55; break;
            case 5: result = 90; break;
            case 6: result = 131; break;
            case 7: result = 200; break;
            case 8: result = 230; break;
            case 9: result = 370; break;
            case 10: result = 500; break;
            default:
                result = 500;
                for (int i = 11; i <= _level; i++)
                {
                    result += 200 + (i - 11) * 50;
                }
                break;
        }
        return result;
    }

    /// <summary>
    /// Weapon attack bonus. Armor numbers 19 to 28 and unknown numbers give 0. Case 12 returns
    /// Total_Item_CC (32).
    /// </summary>
    public int Get_Arms_Attack(int _no)
    {
        int result = 0;
        switch (_no)
        {
            case 1: result = 7; break;
            case 2: result = 38; break;
            case 3: result = 57; break;
            case 4: result = 124; break;
            case 5: result = 17; break;
            case 6: result = 19; break;
            case 7: result = 44; break;
            case 8: result = 27; break;
            case 9: result = 52; break;
            case 10: result = 59; break;
            case 11: result = 79; break;
            case 12: result = Total_Item_CC; break;//無傷環
            case 13: result = 93; break;
            case 14: result = 76; break;
            case 15: result = 101; break;
            case 16: result = 79; break;
            case 17: result = 110; break;
            case 18: result = 21; break;
            default: result = 0; break;
        }
        return result;
    }

    /// <summary>
    /// Only armor numbers 19 to 28 give defense; all others give 0.
    /// </summary>
    public int Get_Armor_Defense(int _no)
    {
        int result = 0;
        switch (_no)
        {
            case 19: result = 6; break;
            case 20: result = 14; break;
            case 21: result = 21; break;
            case 22: result = 34; break;
            case 23: result = 47; break;
            case 24: result = 60; break;
            case 25: result = 73; break;
            case 26: result = 86; break;
            case 27: result = 105; break;
            case 28: result = 130; break;
            default: result = 0; break;
        }
        return result;
    }

    /// <summary>
    /// Returns 1 for weapons 1 to 18 and 0 for armor 19 to 28 and for any other number.
    /// </summary>
    public int Get_Arms_Type(int _no)
    {
        int result = 0;
        switch (_no)
        {
            case 1: result = 1; break;
            case 2: result = 1; break;
            case 3: result = 1; break;
            case 4: result = 1; break;
            case 5: result = 1; break;
            case 6: result = 1; break;
            case 7: result = 1; break;
            case 8: result = 1; break;
            case 9: result = 1; break;
            case 10: result = 1; break;
            case 11: result = 1; break;
            case 12: result = 1; break;
            case 13: result = 1; break;
            case 14: result = 1; break;
            case 15: result = 1; break;
            case 16: result = 1; break;
            case 17: result = 1; break;
            case 18: result = 1; break;
            case 19:
            case 20:
            case 21:
            case 22:
            case 23:
            case 24:
            case 25:
            case 26:
            case 27:
            case 28: result = 0; break;
        }
        return result;
    }

    /// <summary>
    /// MP cost for moves 1 to 13; any other number costs 0.
    /// </summary>
    public int Get_Moves_MP(int _no)
    {
        int result = 0;
        switch (_no)
        {
            case 1: result = 4; break;
            case 2: result = 3; break;
            case 3: result = 10; break;
            case 4: result = 5; break;
            case 5: result = 5; break;
            case 6: result = 8; break;
            case 7: result = 12; break;
            case 8: result = 16; break;
            case 9: result = 20; break;
            case 10: result = 28; break;
            case 11: result = 5; break;
            case 12: result = 30; break;
            case 13: result = 45; break;
            default: result = 0; break;
        }
        return result;
    }

    /// <summary>
    /// A damaging move's base times a random float from 1 to 2, truncated, then multiplied when the
    /// equipped weapon matches, truncating again. For example, move 5 with weapon 13 and a roll of
    /// 1.4 gives 30 × 1.4 = 42, then 84. Moves 1, 3, 4, 11, 12 and unknown numbers deal 0.
    /// </summary>
    public int Get_Moves_Attack(int _no)
    {
        int result = 0;
        switch (_no)
        {
            case 1: result = 0; break;
            case 2:
                result = (int)(20 * UnityEngine.Random.Range(1f, 2f));
                // Moves 2 and 8 double only when no weapon is equipped (Used_Arms 0).
                if (Used_Arms == 0) result = (int)(result * 2f);
                break;
            case 3: result = 0; break;
            case 4: result = 0; break;
            case 5:
                result = (int)(30 * UnityEngine.Random.Range(1f, 2f));
                if (Used_Arms == 5) result = (int)(result * 1.5f);
                if (Used_Arms == 12) result = (int)(result * 1.75f);
                if (Used_Arms == 13) result = (int)(result * 2f);
                break;
            case 6:
                result = (int)(40 * UnityEngine.Random.Range(1f, 2f));
                if (Used_Arms == 2) result = (int)(result * 1.5f);
                if (Used_Arms == 3) result = (int)(result * 1.75f);
                if (Used_Arms == 4) result = (int)(result * 2f);
                break;
            case 7:
                result = (int)(50 * UnityEngine.Random.Range(1f, 2f));
                if (Used_Arms == 15) result = (int)(result * 1.5f);
                if (Used_Arms == 16) result = (int)(result * 1.75f);
                if (Used_Arms == 17) result = (int)(result * 2f);
                if (Used_Arms == 18) result = (int)(result * 2.5f);
                break;
            case 8:
                result = (int)(60 * UnityEngine.Random.Range(1f, 2f));
                if (Used_Arms == 0) result = (int)(result * 2f);
                break;
            case 9:
                result = (int)(70 * UnityEngine.Random.Range(1f, 2f));
                if (Used_Arms == 9) result = (int)(result * 1.5f);
                if (Used_Arms == 6) result = (int)(result * 1.5f);
                if (Used_Arms == 11) result = (int)(result * 1.5f);
                if (Used_Arms == 7) result = (int)(result * 1.75f);
                if (Used_Arms == 14) result = (int)(result * 2f);
                break;
            case 10:
                result = (int)(80 * UnityEngine.Random.Range(1f, 2f));
                if (Used_Arms == 10) result = (int)(result * 1.5f);
                if (Used_Arms == 8) result = (int)(result * 2f);
                break;
            case 11: result = 0; break;
            case 12: result = 0; break;
            case 13:
                result = (int)(120 * UnityEngine.Random.Range(1f, 2f));
                if (Used_Arms == 2) result = (int)(result * 1.5f);
                if (Used_Arms == 3) result = (int)(result * 1.75f);
                if (Used_Arms == 4) result = (int)(result * 2f);
                break;
        }
        return result;
    }

    /// <summary>
    /// Only moves 8, 10 and 13 hit every enemy.
    /// </summary>
    public bool Get_Moves_All_Enemy(int _no)
    {
        bool result = false;
        switch (_no)
        {
            case 1: result = false; break;
            case 2: result = false; break;
            case 3: result = false; break;
            case 4: result = false; break;
            case 5: result = false; break;
            case 6: result = false; break;
            case 7: result = false; break;
            case 8: result = true; break;
            case 9: result = false; break;
            case 10: result = true; break;
            case 11: result = false; break;
            case 12: result = false; break;
            case 13: result = true; break;
        }
        return result;
    }

    /// <summary>
    /// The enemy's level comes from data column 0, is raised to _min_level, then has _add_level
    /// added before the player HP curve clamps it to 0..99. For example, level 13 with minimum 20
    /// and add 5 uses level 25.
    /// </summary>
    public int Get_Enemy_Max_HP(int _id, int _min_level = 0, int _add_level = 0)
    {
        int lev = Get_Enemy_Level(_id);
        if (lev < _min_level)
        {
            lev = _min_level;
        }
        return Get_Level_HP(lev + _add_level);
    }

    public int Get_Enemy_Max_MP(int _id, int _min_level = 0, int _add_level = 0)
    {
        int lev = Get_Enemy_Level(_id);
        if (lev < _min_level)
        {
            lev = _min_level;
        }
        return Get_Level_MP(lev + _add_level);
    }

    /// <summary>
    /// The level value is scaled by column 1 as a factor, so a rate of 150 gives 1.5 times the
    /// curve.
    /// </summary>
    public int Get_Enemy_Attack(int _id, int _min_level = 0, int _add_level = 0)
    {
        int lev = Get_Enemy_Level(_id);
        if (lev < _min_level)
        {
            lev = _min_level;
        }
        return (int)(Get_Level_Attack(lev + _add_level) * Get_Enemy_Adject_Rate(_id));
    }

    public int Get_Enemy_Defense(int _id, int _min_level = 0, int _add_level = 0)
    {
        int lev = Get_Enemy_Level(_id);
        if (lev < _min_level)
        {
            lev = _min_level;
        }
        float adjectRate = Get_Enemy_Adject_Rate(_id);
        // Any rate above 1 becomes exactly 1.5, so both 1.25 and 2.0 give 1.5. Rates of 1 or less
        // are used as they are.
        if (adjectRate > 1f)
        {
            adjectRate = 1.5f;
        }
        return (int)(Get_Level_Defense(lev + _add_level) * adjectRate);
    }

    public int Get_Enemy_Speed(int _id, int _min_level = 0, int _add_level = 0)
    {
        int lev = Get_Enemy_Level(_id);
        if (lev < _min_level)
        {
            lev = _min_level;
        }
        return Get_Level_Speed(lev + _add_level);
    }

    /// <summary>
    /// Each Get_Enemy_* table getter returns 0 (or 0f) for ids outside the rows.
    /// </summary>
    public int Get_Enemy_Level(int _id)
    {
        if (_id < 0 || _id >= FEnemy_Data_ary.GetLength(0))
        {
            return 0;
        }
        return FEnemy_Data_ary[_id, 0];
    }
    public float Get_Enemy_Adject_Rate(int _id)
    {
        if (_id < 0 || _id >= FEnemy_Data_ary.GetLength(0))
        {
            return 0f;
        }
        // Turns the percent into a factor: 125 gives 1.25.
        return FEnemy_Data_ary[_id, 1] / 100f;
    }

    public int Get_Enemy_Gold(int _id)
    {
        if (_id < 0 || _id >= FEnemy_Data_ary.GetLength(0))
        {
            return 0;
        }
        return FEnemy_Data_ary[_id, 2];
    }

    public int Get_Enemy_Exp(int _id)
    {
        if (_id < 0 || _id >= FEnemy_Data_ary.GetLength(0))
        {
            return 0;
        }
        return FEnemy_Data_ary[_id, 3];
    }

    public int Get_Enemy_Moves_No(int _id)
    {
        if (_id < 0 || _id >= FEnemy_Data_ary.GetLength(0))
        {
            return 0;
        }
        return FEnemy_Data_ary[_id, 4];
    }

    public int Get_Enemy_Poisoning(int _id)
    {
        if (_id < 0 || _id >= FEnemy_Data_ary.GetLength(0))
        {
            return 0;
        }
        return FEnemy_Data_ary[_id, 5];
    }

    /// <summary>
    /// Also a percent turned into a factor, taken from column 6.
    /// </summary>
    public float Get_Enemy_HP_Rate(int _id)
    {
        if (_id < 0 || _id >= FEnemy_Data_ary.GetLength(0))
        {
            return 0f;
        }
        return FEnemy_Data_ary[_id, 6] / 100f;
    }

    public int Get_Enemy_Item(int _id)
    {
        if (_id < 0 || _id >= FEnemy_Data_ary.GetLength(0))
        {
            return 0;
        }
        return FEnemy_Data_ary[_id, 7];
    }

    public int Get_Enemy_Item5(int _id)
    {
        if (_id < 0 || _id >= FEnemy_Data_ary.GetLength(0))
        {
            return 0;
        }
        return FEnemy_Data_ary[_id, 8];
    }

    public int Get_Enemy_Item6(int _id)
    {
        if (_id < 0 || _id >= FEnemy_Data_ary.GetLength(0))
        {
            return 0;
        }
        return FEnemy_Data_ary[_id, 9];
    }

    /// <summary>
    /// Attack before the weapon: the bonus plus the level curve. Get_Player_Attack adds the
    /// equipped weapon's value.
    /// </summary>
    public int Get_Player_Power()
    {
        return ((int)Adject_Attack + Get_Level_Attack(Level));
    }

    public int Get_Player_Attack()
    {
        return Get_Player_Power() + Get_Arms_Attack(Used_Arms);
    }

    public int Get_Player_Endurance()
    {
        return ((int)Adject_Defense + Get_Level_Defense(Level));
    }

    /// <summary>
    /// Adds the armor value; weapon 17 adds a flat 30 on top.
    /// </summary>
    public int Get_Player_Dfense()
    {
        int _player_def = Get_Player_Endurance() + Get_Armor_Defense(Used_Armor);
        if (Used_Arms == 17)
        {
            _player_def += 30;
        }
        return _player_def;
    }

    /// <summary>
    /// Weapons 16, 18 and 15 replace the computed speed with the fixed values 5, 15 and 30.
    /// </summary>
    public int Get_Player_Speed()
    {
        int _player_speed = (int)Adject_Speed + Get_Level_Speed(Level);
        if (Used_Arms == 16)
        {
            _player_speed = 5;
        }
        if (Used_Arms == 18)
        {
            _player_speed = 15;
        }
        if (Used_Arms == 15)
        {
            _player_speed = 30;
        }
        return _player_speed;
    }

    /// <summary>
    /// Counts the leading non-zero entries, up to 5, and picks one with integer Random.Range, which
    /// excludes the maximum. In a row starting with 0, such as row 0, maxIdx stays 0;
    /// Random.Range(0, 0) returns 0, so the result is 0.
    /// </summary>
    public int Get_Enemy_FX(int _id)
    {
        int maxIdx = 0;
        for (int i = 0; i < 5; i++)
        {
            if (FEnemy_FX_ary[_id, i] == 0)
            {
                break;
            }
            maxIdx++;
        }
        return FEnemy_FX_ary[_id, UnityEngine.Random.Range(0, maxIdx)];
    }

    /// <summary>
    /// Returns null outside the group table. Otherwise it builds a fresh TAdmin_Enemy, named after
    /// its first enemy through TText_Datas.
    /// </summary>
    public TAdmin_Enemy Get_Admin_Enemys(int _no)
    {
        if (_no < 0 || _no >= FEnemy_Group_ary.GetLength(0))
        {
            return null;
        }
        TAdmin_Enemy result = new TAdmin_Enemy();
        result.Id = _no;
        result.Enemy_No_0 = FEnemy_Group_ary[_no, 0];
        result.Enemy_No_1 = FEnemy_Group_ary[_no, 1];
        result.Enemy_No_2 = FEnemy_Group_ary[_no, 2];
        result.Bgm_No = FEnemy_Group_ary[_no, 3];
        result.Name = TText_Datas.Instance.Get_Enemy_Name(result.Enemy_No_0);
        return result;
    }

    /// <summary>
    /// Bounded by Total_Enemy_CC rather than by the data table's row count.
    /// </summary>
    public bool Get_Enemy_Illustrations_Flag(int _no)
    {
        if (_no < 0 || _no >= TGameData.Total_Enemy_CC)
        {
            return false;
        }
        return FEnemy_Illustrations_Flag_ary[_no] != 0;
    }

    public void Set_Enemy_Illustrations_Flag(int _no, bool _flag)
    {
        if (_no < 0 || _no >= TGameData.Total_Enemy_CC)
        {
            return;
        }
        // The server is told only on a change from false to true, so repeated sets don't resend.
        if (_flag == true && FEnemy_Illustrations_Flag_ary[_no] == 0)
        {
            TLoadGame_Client.Instance.Req_Enemy_Illustrations_Flag(_no);
        }
        FEnemy_Illustrations_Flag_ary[_no] = (_flag == true) ? 1 : 0;
    }

    /// <summary>
    /// On first call, caches the highest level among rows 1 and up, skipping row 0. It then maps
    /// level/max to 1..5 with Mathf.Lerp, which clamps the fraction, and truncates. With a max of
    /// 43, level 24 gives 1 + 4 × 24/43 ≈ 3.23, so 3; only the top level reaches 5.
    /// </summary>
    public int Get_Enemy_Star(int _no)
    {
        int _max_level;
        if (FMax_Enemy_Level == -1)
        {
            int _length = FEnemy_Data_ary.GetLength(0);
            for (int i = 1; i < _length; i++)
            {
                _max_level = Get_Enemy_Level(i);
                if (FMax_Enemy_Level == -1 || FMax_Enemy_Level < _max_level)
                {
                    FMax_Enemy_Level = _max_level;
                }
            }
        }
        _max_level = Get_Enemy_Level(_no);
        return (int)Mathf.Lerp(1f, 5f, (float)_max_level / (float)FMax_Enemy_Level);
    }

    /// <summary>
    /// Always returns a new object. The name is looked up for any number, and the BGM number and
    /// type fall back to 0 outside the table.
    /// </summary>
    public TMap_Data Get_Map_Data(int _no)
    {
        TMap_Data result = new TMap_Data();
        result.Id = _no;
        result.Name = TText_Datas.Instance.Get_Map_Name(_no);
        if (_no >= 0 && _no < FMap_Data_ary.GetLength(0))
        {
            result.Bgm_No = FMap_Data_ary[_no, 0];
            result.Type = FMap_Data_ary[_no, 1];
        }
        else
        {
            result.Bgm_No = 0;
            result.Type = 0;
        }
        return result;
    }

    /// <summary>
    /// Effect numbers outside the table get a neutral rate of 1.
    /// </summary>
    public float Get_Attack_FX_Rate(int _idx)
    {
        if (_idx < 0 || _idx >= FAttack_FX_ary.Length)
        {
            return 1f;
        }
        return FAttack_FX_ary[_idx];
    }

    /// <summary>
    /// Returns a plain int copy, so callers can't change the spouse list through it.
    /// </summary>
    public int[] Get_FSpouse_Flag_ary()
    {
        int[] result = new int[FSpouse_Flag_ary.Length];
        for (int i = 0; i < FSpouse_Flag_ary.Length; i++)
        {
            result[i] = FSpouse_Flag_ary[i];
        }
        return result;
    }
}
