/*
 * Serves every localized game string from one INI text asset chosen by the language folder in
 * TGameData. The single instance is created on first use, and its constructor loads the asset at
 * once, so TGameData.Instance must be ready before any text is requested. Each getter builds a
 * section name and a key and reads the value. Most getters then pass it through Replace_Str, which
 * turns ASCII punctuation into full-width forms and fills in the player's name. Get_Player_Name
 * counts its entries once and caches the count for random picks.
 */
using UnityEngine;

public class TText_Datas
{
    private static TText_Datas FInstance;

    // INI ファイル
    private IniFile FText_ini;

    /// <summary>
    /// Number of consecutive Player_Name keys starting at 0, where -1 means not counted yet.
    /// Get_Player_Name fills it lazily and it is kept for the life of the instance.
    /// </summary>
    private int FPlayer_Name_CC = -1;

    // Singleton
    public static TText_Datas Instance
    {
        get
        {
            if (FInstance == null)
            {
                FInstance = new TText_Datas ();
            }
            return FInstance;
        }
    }

    public TText_Datas ()
    {
        Init ();
    }

    public void Init()
    {
        // 言語フォルダ
        TextAsset _ta = Resources.Load<TextAsset> (string.Format("map/text/{0}/Text", TGameData.Instance.LanguageFolder));
        FText_ini = new IniFile ();
        FText_ini.Load (_ta, false);
    }

    /// <summary>
    /// Every getter uses this except Get_Menu_Text, Get_Player_Name and Get_Map_Name, which return
    /// the raw value.
    /// </summary>
    private string Replace_Str(string _str)
    {
        // Punctuation is converted first so callers can split on the full-width forms: TText_Plane
        // looks for "：" to separate a speaker and "，" to separate menu choices. Example: "Guard:
        // Stop." becomes "Guard： Stop。".
        _str = _str.Replace (":", "：");
        _str = _str.Replace (",", "，");
        _str = _str.Replace (".", "。");
        _str = _str.Replace ("?", "？");
        _str = _str.Replace ("!", "！");

        // The name is inserted after the punctuation pass, so any ASCII punctuation inside
        // Player_Name is left as typed.
        _str = _str.Replace ("$player", TGameData.Instance.Player_Name);
        return _str;
    }

    public string Get_Shop_Text(string _shop, int _idxno)
    {
        string _head_str = _shop;
        string _default_str = string.Format ("{0}", _idxno);
        string _str = FText_ini.GetValue_AsString (_head_str, _default_str, string.Empty);
        return Replace_Str ( _str);
    }
    public string Get_Actor_Text(int _mapno, int _actorno, int _idxno)
    {
        // Sections are per map and per actor, with the actor number padded to three digits. Map 3,
        // actor 7, message 2 reads key "2" in section Map3_007.
        string _head_str = string.Format ("Map{0}_{1:000}", _mapno, _actorno);
        string _default_str = string.Format ("{0}", _idxno);
        string _str = FText_ini.GetValue_AsString (_head_str, _default_str, string.Empty);
       
        return Replace_Str ( _str);
    }
    public string Get_Info_Text(int _idxno)
    {
        string _head_str = "Info";
        string _default_str = string.Format ("{0}", _idxno);
        string _str = FText_ini.GetValue_AsString (_head_str, _default_str, string.Empty);
        return Replace_Str ( _str);
    }
    public string Get_Event_Text(int _eventno, int _idxno)
    {
        string _head_str = string.Format ("Event{0}", _eventno);
        string _default_str = string.Format ("{0}", _idxno);
        string _str = FText_ini.GetValue_AsString (_head_str, _default_str, string.Empty);
        return Replace_Str ( _str);
    }
    public string Get_Item_Name(int _no)
    {
        string _head_str = "Item_Name";
        string _default_str = string.Format ("{0}", _no);
        string _str = FText_ini.GetValue_AsString (_head_str, _default_str, string.Empty);
        return Replace_Str ( _str);
    }
    public string Get_Arms_Name(int _no)
    {
        string _head_str = "Arms_Name";
        string _default_str = string.Format ("{0}", _no);
        string _str = FText_ini.GetValue_AsString (_head_str, _default_str, string.Empty);
        return Replace_Str ( _str);
    }
    public string Get_Menu_Text(int _no)
    {
        string _head_str = "Menu";
        string _default_str = string.Format ("{0}", _no);
        string _str = FText_ini.GetValue_AsString (_head_str, _default_str, string.Empty);
        // Menu text is returned without Replace_Str, so its punctuation and any $player stay as
        // written.
        return _str;
    }
    public string Get_Internal_Forces_Name(int _no)
    {
        string _head_str = "Internal_Forces";
        string _default_str = string.Format ("{0}", _no);
        string _str = FText_ini.GetValue_AsString (_head_str, _default_str, string.Empty);
        return Replace_Str ( _str);
    }
    public string Get_Moves_Name(int _no)
    {
        string _head_str = "Moves";
        string _default_str = string.Format ("{0}", _no);
        string _str = FText_ini.GetValue_AsString (_head_str, _default_str, string.Empty);
        return Replace_Str ( _str);
    }
    public string Get_Player_Status_Text(int _no)
    {
        string _head_str = "Player_Status";
        string _default_str = string.Format ("{0}", _no);
        string _str = FText_ini.GetValue_AsString (_head_str, _default_str, string.Empty);
        return Replace_Str ( _str);
    }

    public string Get_Event_Name0(int _no)
    {
        string _head_str = string.Format ("Event{0}", _no);
        // Event sections hold both the numbered messages read by Get_Event_Text and the fixed keys
        // Name0, Name1, Map and Doc read here.
        string _default_str = "Name0";
        string _str = FText_ini.GetValue_AsString (_head_str, _default_str, string.Empty);
        return Replace_Str ( _str);
    }
    public string Get_Event_Name1(int _no)
    {
        string _head_str = string.Format ("Event{0}", _no);
        string _default_str = "Name1";
        string _str = FText_ini.GetValue_AsString (_head_str, _default_str, string.Empty);
        return Replace_Str ( _str);
    }
    public string Get_Event_Map_Name(int _no)
    {
        string _head_str = string.Format ("Event{0}", _no);
        string _default_str = "Map";
        string _str = FText_ini.GetValue_AsString (_head_str, _default_str, string.Empty);
        return Replace_Str ( _str);
    }
    public string Get_Event_Doc(int _no)
    {
        string _head_str = string.Format ("Event{0}", _no);
        string _default_str = "Doc";
        string _str = FText_ini.GetValue_AsString (_head_str, _default_str, string.Empty);
        return Replace_Str ( _str);
    }
    public string Get_Enemy_Name(int _no)
    {
        string _head_str = "Enemy_Name";
        string _default_str = string.Format ("{0}", _no);
        string _str = FText_ini.GetValue_AsString (_head_str, _default_str, string.Empty);
        return Replace_Str ( _str);
    }
    public string Get_Fight_Text(int _no)
    {
        string _head_str = "Fight";
        string _default_str = string.Format ("{0}", _no);
        string _str = FText_ini.GetValue_AsString (_head_str, _default_str, string.Empty);
        return Replace_Str ( _str);
    }
    public string Get_Enemy_Moves(int _no)
    {
        string _head_str = "Enemy_Moves";
        string _default_str = string.Format ("{0}", _no);
        string _str = FText_ini.GetValue_AsString (_head_str, _default_str, string.Empty);
        return Replace_Str ( _str);
    }
    public string Get_Player_Moves(int _no)
    {
        string _head_str = "Player_Moves";
        string _default_str = string.Format ("{0}", _no);
        string _str = FText_ini.GetValue_AsString (_head_str, _default_str, string.Empty);
        return Replace_Str ( _str);
    }
    public string Get_Player_Name(int _no)
    {
        string _head_str = "Player_Name";
        string _default_str;

        // 登録されている数を調べる
        if (FPlayer_Name_CC == -1)
        {
            FPlayer_Name_CC = 0;
            while (true)
            {
                _default_str = string.Format ("{0}", FPlayer_Name_CC);
                string _str = FText_ini.GetValue_AsString (_head_str, _default_str, string.Empty);
                if (string.IsNullOrEmpty (_str) == true)
                {
                    break;
                }
                FPlayer_Name_CC++;
            }
        }

        // ランダム指定
        if (_no == -1)
        {
            // The int overload of Random.Range excludes its maximum, so with a count of 3 this
            // picks 0, 1 or 2.
            _no = UnityEngine.Random.Range(0, FPlayer_Name_CC);
        }

        _default_str = string.Format ("{0}", _no);
        return FText_ini.GetValue_AsString (_head_str, _default_str, string.Empty);
    }

    public string Get_Map_Name(int _no)
    {
        string _head_str = "Map_Data";
        string _default_str = string.Format ("{0}", _no);
        // Unlike the other getters, this passes a non-empty third argument: "Map" followed by the
        // number, such as "Map12" for 12.
        return FText_ini.GetValue_AsString (_head_str, _default_str, string.Format("Map{0}", _no));
    }
}
