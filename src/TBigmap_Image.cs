/*
 * Shows the big map as a singleton panel, registered in Awake, from which the player picks a map
 * area. Show chooses the plain or colored map sprite and reveals only the buttons whose map flag
 * is set. It also places the position marker and scroll view from the current map position,
 * stretches the panel and plays its music. Clicks arrive from TBigmap_Button through
 * OnClick_Map_Button. The cancel button restores the current map's music and brings back the
 * control and status planes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 大まっぷ区画スクリプト
/// </summary>
public class TBigmap_Image : MonoBehaviour
{
    static TBigmap_Image FInstance;

    public Sprite[] Bigmap_Sprite_ary;

    Button Cancel_Button;

    /// <summary>
    /// 地図を表示する<see cref="UnityEngine.UI.Image"/>
    /// </summary>
    Image Bigmap_Image;

    /// <summary>
    /// マップフラグが立っている時、表示する区分Xボタン.
    /// </summary>
    TBigmap_Button[] Bigmap_Button_ary;

    /// <summary>
    /// クリックした区分を記録する
    /// </summary>
    [HideInInspector]
    public int Selected_MapNo;

    /// <summary>
    /// 現在座標を表す画像
    /// </summary>
    Image Point_Image;

    ScrollRect ScrollView;

    public static TBigmap_Image Instance
    {
        get
        {
            return FInstance;
        }
    }

    void Awake()
    {
        FInstance = this;

        Bigmap_Button_ary = GetComponentsInChildren<TBigmap_Button>();

        ScrollView = THelper.GetChild_Component<ScrollRect>(gameObject, "Scroll View", true);

        Cancel_Button = THelper.GetChild_Component<Button>(gameObject, "Cancel_Button", true);
        Cancel_Button.onClick.AddListener(() =>
            {
                THelper.PlayMusic(string.Format(@"bgm/map{0}", TMap_Manger.Instance.Map_Data.Bgm_No));
                Hiden();
                TControl_Plane.Instance.Show();
                TStatus_Plane.Instance.Show();
            });

        Bigmap_Image = THelper.GetChild_Component<Image>(gameObject, "Bigmap_Image1", true);

        Point_Image = THelper.GetChild_Component<Image>(gameObject, "Point_Image", true);
    }

    // Use this for initialization
    void Start()
    {
	
    }
	
    // Update is called once per frame
    void Update()
    {
	
    }

    /// <summary>
    /// 大地図の表示、各区切りの表示
    /// </summary>
    public void Show(bool _color)
    {
        {
            if (_color)
            {
                Bigmap_Image.sprite = Bigmap_Sprite_ary[1];
            }
            else
            {
                Bigmap_Image.sprite = Bigmap_Sprite_ary[0];
            }
        
            TBigmap_Button tmp;
            for (int i = 0; i < Bigmap_Button_ary.Length; i++)
            {
                tmp = Bigmap_Button_ary[i];
                if (TGameData.Instance.Get_Maps_Flag(tmp.MapNo))
                {
                    tmp.Show(_color);
                }
                else
                {
                    tmp.Hiden();
                }
            }
        }
        {
            Vector3 xy = TMap_Manger.Instance.Get_Map0_XY();

            // Dividing by 40.96 maps the position to 0..1. For example, x = 20.48 gives 0.5, which
            // puts the marker at 0 between -1024 and 1024 and centers the scroll view. Mathf.Lerp
            // clamps, so a position past that range pins the marker to an edge.
            float x = xy.x / 40.96f;
            float y = xy.y / 40.96f;
            Point_Image.rectTransform.anchoredPosition = new Vector2(Mathf.Lerp(-1024f, 1024f, x), Mathf.Lerp(-1024f, 1024f, y));
            ScrollView.horizontalNormalizedPosition = x;
            ScrollView.verticalNormalizedPosition = y;
        }        

        RectTransform rt = GetComponent<RectTransform>();
        rt.anchorMax = new Vector2(1f, 1f);
        rt.anchorMin = new Vector2(0f, 0f);
        rt.offsetMax = new Vector2(-45, -40f);
        rt.offsetMin = new Vector2(35f, 28f);

        THelper.PlayMusic(string.Format(@"bgm/map{0}", 8));

        gameObject.SetActive(true);
        // Moving the panel to the last sibling draws it above its siblings.
        rt.SetAsLastSibling();
    }
    
    public void Hiden()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 区切りを押下した時、呼び出す。
    /// </summary>
    /// <param name="_mapno">区切り番号</param>
    public void OnClick_Map_Button(int _mapno)
    {
        // 二回選択する事で、ゲームに移転する。
        if (Selected_MapNo == _mapno)
        {
            // Selected_MapNo is kept across Show and Hiden. An area chosen before the panel closed
            // is therefore still selected when it reopens, and a single click on it travels.
            TMap_Manger.Instance.OnGame_Used_Item9_or_24(_mapno);
        }
        else
        {
            Selected_MapNo = _mapno;

            TBigmap_Button tmp;
            for (int i = 0; i < Bigmap_Button_ary.Length; i++)
            {
                tmp = Bigmap_Button_ary[i];
                // 表示されているのみ、Update_BackGround()を調整す
                if (tmp.gameObject.activeSelf)
                {
                    // Hidden buttons are skipped here because Show refreshes their highlight when
                    // they are revealed.
                    tmp.Update_BackGround();
                }
            }
        }
    }
}
