/*
 * Drives the single dialogue overlay. It turns text from TText_Datas into a speaker heading and a
 * body for Text_Image, shows story pictures, and hosts the three-choice menu, item list and
 * load-game list found as named children in Awake. Each Display_ method opens the panel stretched
 * over its parent if it is inactive, then starts the display. Scripts then poll the Wait_ and
 * Check_ properties each frame and read answers from Menu3_Ans, Talk_Menu_Ans or
 * LoadGame_Menu_Selected. Reading Wait_Text_Flag advances Text_Image's status, and Hiden closes
 * everything, by default bringing back the control plane.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TText_Plane : MonoBehaviour
{
    private static TText_Plane FInstance;

    // テキストイメージ
    private TText_Image Text_Image;

    // メニュー３イメージ
    private TMenu3_Image Menu3_Image;

    // ロードゲームイメージ
    private TLoadGame_Image LoadGame_Image;

    /// <summary>
    /// Cached in Awake and used both to stretch the panel when it opens and to size the picture
    /// area.
    /// </summary>
    private RectTransform FSelf_RectTransform;

    // ストリーミング画像
    private TStreamingAssets_Image Picture_Image;

    // アイテムイメージ
    private TItems_Image Items_Image;

    // 待ち順送り
    private TWait_Image Wait_Image;
    /// <summary>
    /// Played once when Wait_Text_Flag moves a message from DISP to WAITING.
    /// </summary>
    public AudioClip Wait_Text_AudioClip;

    // Singleton
    public static TText_Plane Instance
    {
        get
        {
            return FInstance;
        }
	}

    // Use this for initialization
    void Awake () 
    {       
        FInstance = this;

        Text_Image = THelper.GetChild_Component<TText_Image> (gameObject, "Text_Image");

        Menu3_Image = THelper.GetChild_Component<TMenu3_Image> (gameObject, "Menu3_Image");

        LoadGame_Image = THelper.GetChild_Component<TLoadGame_Image> (gameObject, "LoadGame_Image");

        FSelf_RectTransform = GetComponent<RectTransform>();

        Picture_Image = THelper.GetChild_Component<TStreamingAssets_Image> (gameObject, "Picture_Image");

        Items_Image = THelper.GetChild_Component<TItems_Image> (gameObject, "Items_Image");
        Wait_Image = THelper.GetChild_Component<TWait_Image> (gameObject, "Wait_Image");
    }
    /// <summary>
    /// Wraps a parameterless action so it can listen to an EventTrigger event. The event data
    /// handed to the listener is dropped.
    /// </summary>
    private void AddEventTrigger(EventTrigger eventTrigger, EventTriggerType triggerType, UnityEngine.Events.UnityAction action)
    {
        EventTrigger.TriggerEvent trigger = new EventTrigger.TriggerEvent();
        trigger.AddListener((eventData) => action());
        EventTrigger.Entry entry = new EventTrigger.Entry { callback = trigger, eventID = triggerType };
        eventTrigger.triggers.Add(entry);
    }
    // Use this for initialization
    void Start () 
    {
        // 全て消す
        Text_Image.Hiden ();
        Picture_Image.gameObject.SetActive (false);
        Wait_Image.Hiden ();
        Items_Image.Hiden ();
        Menu3_Image.Hiden ();
        LoadGame_Image.Hiden ();
        TText_Anime_Image.Instance.Hiden ();

        Hiden (true);
    }   

    // Update is called once per frame
    void Update () 
    {
		
	}      

    /// <summary>
    /// 文字の表示が終わっているか？の確認
    /// </summary>
    public bool Check_Disp_Text_End
    {
        get
        {
            // Only DISP counts as unfinished; any other status reads as finished.
            if (Text_Image.Status_Flag == TText_Image.Cls_Status.DISP)
            {
                return false;
            }
            return true;
        }
	}

    /// <summary>
    /// Polled each frame while a script waits on a message. A status of NONE gives false at once.
    /// The first read in DISP plays the sound, moves the status to WAITING, shows Wait_Image and
    /// gives true. Later reads give true until Wait_Image is inactive, then false.
    /// </summary>
    public bool Wait_Text_Flag
    {
        get
        {
            if (Text_Image.Status_Flag == TText_Image.Cls_Status.NONE)
            {
                return false;
            }

            if (Text_Image.Status_Flag == TText_Image.Cls_Status.DISP)
            {
                // 表示中ならポーズ解除
                THelper.PlaySound (Wait_Text_AudioClip);
                // Changing the status here is what makes the next read fall through to the WAITING
                // check, so the sound and Wait_Image.Show run only once per message.
                Text_Image.Status_Flag = TText_Image.Cls_Status.WAITING;
                Wait_Image.Show ();
                return true;
            }

            // 終わっている
            if (Text_Image.Status_Flag == TText_Image.Cls_Status.WAITING)
            {
                // ボタンを押した
                if (Wait_Image.gameObject.activeSelf == false)
                {
                    return false;
                }
            }

            // 待ちが終了するまでの間は待ちます
            return true;
        }
    }

    /// <summary>
    /// Polled while OnCoroutine_Disp_Shop_Menu runs. INIT keeps the caller waiting before the menu
    /// appears. After that, the wait lasts as long as Menu3_Image's status is not NONE.
    /// </summary>
    public bool Wait_Shop_Menu_Flag
    {
        get
        {
            if (Text_Image.Status_Flag == TText_Image.Cls_Status.NONE)
            {
                return false;
            }

            if (Text_Image.Status_Flag == TText_Image.Cls_Status.INIT)
            {
                return true;
            }

            // メニューが終了するまでの間は待ちます
            if (Menu3_Image.Status_Flag != TMenu3_Image.Cls_Status.NONE)
            {
                return true;
            }
            return false;
        }
    }

    public bool Wait_Items_Menu_Flag
    {
        get
        {
            // メニューが終了するまでの間は待ちます
            if (Items_Image.Status_Flag != TItems_Image.Cls_Status.NONE)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// メニュー３の回答
    /// </summary>
    public int Menu3_Ans
    {
        get
        {
            // Returns the same value as Talk_Menu_Ans. Read it once the shop menu wait reports
            // false.
            return Menu3_Image.Question_Ans;
        }
    }

    /// <summary>
    /// イベント表示
    /// </summary>
    public void Display_Actor_Text(int _actor_no, int _message_no, string _str0 = null, string _str1 = null)
    {
        // Anchors at 0 and 1 with zero offsets stretch the panel over its whole parent. This
        // happens only when opening, so a panel that is already open keeps its layout.
        if (gameObject.activeSelf == false)
        {
            gameObject.SetActive (true);
            // 中央に表示
            FSelf_RectTransform.anchoredPosition = Vector2.zero;
            FSelf_RectTransform.anchorMax = new Vector3 (1f, 1f);
            FSelf_RectTransform.anchorMin = new Vector3 (0f, 0f);
            FSelf_RectTransform.offsetMax = new Vector2 (0f, 0f);
            FSelf_RectTransform.offsetMin = new Vector2 (0f, 0f);                   
        }


        // マップNoを加えて行う
        int _map_no = TGameData.Instance.MapNo;

        // テキスト取得
        string _text = TText_Datas.Instance.Get_Actor_Text (TGameData.Instance.MapNo, _actor_no, _message_no);
        // Placeholders are filled before the split below, so a "：" inside _str0 or _str1 would
        // become the heading separator.
        if (_str0 != null)
        {
            _text = _text.Replace ("$0", _str0);
        }
        if (_str1 != null)
        {
            _text = _text.Replace ("$1", _str1);
        }
        // Replace_Str has already turned any ASCII ":" into "：", and the heading keeps the colon.
        // Example: "Guard：Halt" shows the heading "Guard：" and the body "Halt". Text without a
        // colon gets an empty heading.
        int _idno = _text.IndexOf ("：");
        string _head_name = string.Empty;
        if (_idno >= 0)
        {
            _head_name = _text.Substring (0, _idno + 1);
            _text = _text.Substring (_idno + 1, _text.Length - _idno - 1);
        }
        else
        {
            _head_name = string.Empty;
        }           

        // テキストを表示させる
        Text_Image.Show (_head_name, _text);
    }
    public void Hiden_Text()
    {
        Text_Image.gameObject.SetActive (false);
    }

    public void Display_Picture(int _no, float _wait_time = 1f)
    {
        if (gameObject.activeSelf == false)
        {
            gameObject.SetActive (true);
            // 中央に表示
            FSelf_RectTransform.anchoredPosition = Vector2.zero;
            FSelf_RectTransform.anchorMax = new Vector3 (1f, 1f);
            FSelf_RectTransform.anchorMin = new Vector3 (0f, 0f);
            FSelf_RectTransform.offsetMax = new Vector2 (0f, 0f);
            FSelf_RectTransform.offsetMin = new Vector2 (0f, 0f);                   
        }
        TGameData.Instance.Slot_PicNo = _no;

        // 最後に配置する
        RectTransform _transform = this.gameObject.GetComponent<RectTransform> ();
        // Being last among its siblings makes Unity draw the panel above them.
        _transform.SetAsLastSibling ();

        // アスペクト比を調べて内容領域を作る
        RectTransform _Text_Image_rect = Text_Image.gameObject.GetComponent<RectTransform> ();// テキストイメージのサイズ取得
        // The picture fills the height left above the text box, minus a 12-unit margin, at a
        // 560:420 (4:3) width. Example: a 720-tall panel with a 200-tall text box gives a height
        // of 508 and a width of about 677.3.
        float _height = FSelf_RectTransform.rect.height - _Text_Image_rect.rect.height - 12f;
        float _width = _height * 560f / 420f;

        RectTransform _tex_rect = Picture_Image.GetComponent<RectTransform> ();
        // Horizontal offsets of plus and minus width/2 and a top offset of -12 place the box
        // relative to Picture_Image's own anchors.
        _tex_rect.offsetMax = new Vector2 (_width / 2f, -12f);
        _tex_rect.offsetMin = new Vector2 (-_width / 2f, -_height - 12f);

        Picture_Image.gameObject.SetActive (true);

        // Picture 7 is loaded as story/007.jpg; numbers below 1000 are zero-padded to three
        // digits.
        Picture_Image.Set_FileName (string.Format ("story/{0:000}.jpg", _no));

        // テキストを表示までウエイトする
        StartCoroutine (OnCoroutine_Disp_Picture (_wait_time));
    }
    IEnumerator OnCoroutine_Disp_Picture(float _wait_time)
    {
        yield return new WaitForSeconds(_wait_time);
    }
    public void Hiden_Picture()
    {
        Picture_Image.gameObject.SetActive (false);
    }

    /// <summary>
    /// ショップ依頼表示
    /// </summary>
    public void Display_Shop_Text(string _shop, int _message_no, string _str0 = null, string _str1 = null)
    {
        if (gameObject.activeSelf == false)
        {
            gameObject.SetActive (true);
            // 中央に表示
            FSelf_RectTransform.anchoredPosition = Vector2.zero;
            FSelf_RectTransform.anchorMax = new Vector3 (1f, 1f);
            FSelf_RectTransform.anchorMin = new Vector3 (0f, 0f);
            FSelf_RectTransform.offsetMax = new Vector2 (0f, 0f);
            FSelf_RectTransform.offsetMin = new Vector2 (0f, 0f);                   
        }


        // マップNoを加えて行う
        int _map_no = TGameData.Instance.MapNo;

        // テキスト取得
        string _text = TText_Datas.Instance.Get_Shop_Text (_shop, _message_no);
        int _idno = _text.IndexOf ("：");
        string _head_name = string.Empty;
        if (_idno >= 0)
        {
            _head_name = _text.Substring (0, _idno + 1);
            _text = _text.Substring (_idno + 1, _text.Length - _idno - 1);
        }
        else
        {
            _head_name = string.Empty;
        }           

        if (_str0 != null)
        {
            _text = _text.Replace ("$0", _str0);
        }
        if (_str1 != null)
        {
            _text = _text.Replace ("$1", _str1);
        }

        // テキストを表示させる
        Text_Image.Show (_head_name, _text);
    }

    /// <summary>
    /// ショップ交渉開始表示
    /// </summary>
    public void Display_Shop_Menu(string _shop, int _message_no, int _menu_no, string _str0 = null, string _str1 = null)
    {
        if (gameObject.activeSelf == false)
        {
            gameObject.SetActive (true);
            // 中央に表示
            FSelf_RectTransform.anchoredPosition = Vector2.zero;
            FSelf_RectTransform.anchorMax = new Vector3 (1f, 1f);
            FSelf_RectTransform.anchorMin = new Vector3 (0f, 0f);
            FSelf_RectTransform.offsetMax = new Vector2 (0f, 0f);
            FSelf_RectTransform.offsetMin = new Vector2 (0f, 0f);                   
        }
        // The shop text and menu run in a coroutine so that the menu can wait for the text across
        // frames.
        StartCoroutine (OnCoroutine_Disp_Shop_Menu (_shop, _message_no, _menu_no, _str0, _str1));
    }
    IEnumerator OnCoroutine_Disp_Shop_Menu(string _shop, int _message_no, int _menu_no, string _str0 = null, string _str1 = null)
    {        
        Display_Shop_Text (_shop, _message_no, _str0, _str1);

        // テキストの表示終了を待つ
        while (Text_Image.Status_Flag != TText_Image.Cls_Status.DISP)
        {
            yield return null;
        }

        // メニュー表示
        string _ans0 = null;
        string _ans1 = null;
        string _ans2 = null;
        string _menu = TText_Datas.Instance.Get_Shop_Text (_shop, _menu_no);

        // Replace_Str turned ASCII commas into "，", so either comma separates choices. Example:
        // "Buy,Sell,Leave" gives three answers. A single entry leaves _ans1 and _ans2 null, and
        // parts beyond the third are ignored.
        string[] _str_ary = _menu.Split ('，');
        if (_str_ary == null)
        {
            _ans0 = "None0";
            _ans1 = "None1";  
        }
        else
        {
            if (_str_ary.Length > 0)
            {
                _ans0 = _str_ary[0];
            }
            if (_str_ary.Length > 1)
            {
                _ans1 = _str_ary[1];
            }
            if (_str_ary.Length > 2)
            {
                _ans2 = _str_ary[2];
            }
        }
        Menu3_Image.Show (-1, _ans0, _ans1, _ans2);
    }

    public void Display_LoadGame_Menu()
    {
        LoadGame_Image.Show ();
    }

    public bool Wait_LoadGame_Menu_Flag
    {
        get
        {
            return LoadGame_Image.gameObject.activeSelf;
        }
    }
    public int LoadGame_Menu_Selected
    {
        get
        {
            return LoadGame_Image.Selected;
        }
    }

    /// <summary>
    /// 案内情報の表示
    /// </summary>
    public void Display_Info_Text(int _message_no, string _str0 = null, string _str1 = null)
    {
        if (gameObject.activeSelf == false)
        {
            gameObject.SetActive (true);
            // 中央に表示
            FSelf_RectTransform.anchoredPosition = Vector2.zero;
            FSelf_RectTransform.anchorMax = new Vector3 (1f, 1f);
            FSelf_RectTransform.anchorMin = new Vector3 (0f, 0f);
            FSelf_RectTransform.offsetMax = new Vector2 (0f, 0f);
            FSelf_RectTransform.offsetMin = new Vector2 (0f, 0f);                 
        }


        // テキスト取得
        string _text = TText_Datas.Instance.Get_Info_Text (_message_no);
        if (_str0 != null)
        {
            _text = _text.Replace ("$0", _str0);
        }
        if (_str1 != null)
        {
            _text = _text.Replace ("$1", _str1);
        }
        int _idno = _text.IndexOf ("：");
        string _head_name = string.Empty;
        if (_idno >= 0)
        {
            _head_name = _text.Substring (0, _idno + 1);
            _text = _text.Substring (_idno + 1, _text.Length - _idno - 1);
        }
        else
        {
            _head_name = string.Empty;
        }           

        // テキストを表示させる
        Text_Image.Show (_head_name, _text);
    }

    /// <summary>
    /// イベント表示
    /// </summary>
    public void Display_Event_Text(int _event_no, int _message_no, string _str0 = null, string _str1 = null)
    {
        if (gameObject.activeSelf == false)
        {
            gameObject.SetActive (true);
            // 中央に表示
            FSelf_RectTransform.anchoredPosition = Vector2.zero;
            FSelf_RectTransform.anchorMax = new Vector3 (1f, 1f);
            FSelf_RectTransform.anchorMin = new Vector3 (0f, 0f);
            FSelf_RectTransform.offsetMax = new Vector2 (0f, 0f);
            FSelf_RectTransform.offsetMin = new Vector2 (0f, 0f);                   
        }


        // テキスト取得
        string _text = TText_Datas.Instance.Get_Event_Text (_event_no, _message_no);
        if (_str0 != null)
        {
            _text = _text.Replace ("$0", _str0);
        }
        if (_str1 != null)
        {
            _text = _text.Replace ("$1", _str1);
        }
        int _idno = _text.IndexOf ("：");
        string _head_name = string.Empty;
        if (_idno >= 0)
        {
            _head_name = _text.Substring (0, _idno + 1);
            _text = _text.Substring (_idno + 1, _text.Length - _idno - 1);
        }
        else
        {
            _head_name = string.Empty;
        }           

        // テキストを表示させる
        Text_Image.Show (_head_name, _text);
    }

    /// <summary>
    /// 会話メニュー表示
    /// </summary>
    public void Display_Talk_Menu(int _default_ans, string _ans0, string _ans1, string _ans2 = null)
    {
        Menu3_Image.Show (_default_ans, _ans0, _ans1, _ans2);
    }
    public void Display_Talk_Menu(int _default_ans, string[] _ans)
    {
        // The array needs at least two entries, or reading _ans[1] throws
        // IndexOutOfRangeException. A length of 2 passes null as the third choice, and entries
        // past the third are ignored.
        Display_Talk_Menu (_default_ans, _ans[0], _ans[1], _ans.Length > 2 ? _ans[2] : null);
    }

    /// <summary>
    /// 会話メニューの終了待ち
    /// </summary>
    public bool Wait_Talk_Menu
    {
        get
        {
            // Waiting lasts while Menu3_Image is active; read the choice afterwards through
            // Talk_Menu_Ans.
            return Menu3_Image.gameObject.activeSelf;
        }
    }

    /// <summary>
    /// 会話メニューの回答
    /// </summary>
    public int Talk_Menu_Ans
    {
        get
        {
            return Menu3_Image.Question_Ans;
        }
    }

    /// <summary>
    /// 非表示化する
    /// </summary>
    public void Hiden(bool _show_control_plane = true)
    {
        // 全てを開放
        Text_Image.gameObject.SetActive (false);
        Picture_Image.gameObject.SetActive (false);

        gameObject.SetActive(false);

        TSearch_Ptr.Instance.Hiden ();

        // Start also passes true. Pass false when another screen should take over instead of the
        // control plane.
        if (_show_control_plane == true)
        {
            TControl_Plane.Instance.Show ();
        }
    }
}
