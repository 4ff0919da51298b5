/*
 * Wires the map's on-screen buttons once in Awake. Every button checks Text_Showing first, so none
 * of them react while the text panel is active. Menu, shop, tips and options each hide this plane
 * first, which through Hiden also clears TPlayer's Control_Flag; shop, tips and options also hide
 * the status plane. Show sets Control_Flag again. Search leaves the plane visible, and the guide
 * button toggles its window. The plane also rotates a direction arrow and switches a map icon on
 * and off.
 */
using UnityEngine;
using UnityEngine.UI;

//* 地圖上的操作面板：搜尋、角色選單、商店、說明、設定、導覽的按鈕與方向指示
public class TControl_Plane : MonoBehaviour
{
    private static TControl_Plane FInstance;
    public static TControl_Plane Instance
    {
        get
        {
            return FInstance;
        }
    }

    private Button Search_Button;
    private Button Menu_Button;
    private Button Shop_Button;
    private Button Tips_Button;
    private Button Options_Button;
    private Button Guid_Button;
    private Image Dir_Image;
    private GameObject Map_Icon;

    void Awake()
    {
        FInstance = this;

        // 搜尋（調查面前的人、門、寶箱、事件）
        Search_Button = THelper.GetChild_Component<Button>(gameObject, "Search_Button");
        Search_Button.onClick.AddListener(() => {
            if (Text_Showing()) return;
            TSearch_Ptr.Instance.Search();
        });

        // 角色選單（道具、武器、防具、內功、狀態）
        Menu_Button = THelper.GetChild_Component<Button>(gameObject, "Menu_Button");
        Menu_Button.onClick.AddListener(() => {
            if (Text_Showing()) return;
            Hiden();
            TUsed_Items_Plane.Instance.Show();
        });

        // 商店
        Shop_Button = THelper.GetChild_Component<Button>(gameObject, "Shop_Button");
        Shop_Button.onClick.AddListener(() => {
            if (Text_Showing()) return;
            Hiden();
            TStatus_Plane.Instance.Hiden();
            TShop_Plane.Instance.Show();
        });

        // 說明
        Tips_Button = THelper.GetChild_Component<Button>(gameObject, "Tips_Button");
        Tips_Button.onClick.AddListener(() => {
            if (Text_Showing()) return;
            Hiden();
            TStatus_Plane.Instance.Hiden();
            TTips_Plane.Instance.Show();
        });

        // 設定
        Options_Button = THelper.GetChild_Component<Button>(gameObject, "Options_Button");
        Options_Button.onClick.AddListener(() => {
            if (Text_Showing()) return;
            Hiden();
            TStatus_Plane.Instance.Hiden();
            TOptions_Plane.Instance.Show();
        });

        // 導覽（再按一次關閉）
        Guid_Button = THelper.GetChild_Component<Button>(gameObject, "Guid_Button");
        Guid_Button.onClick.AddListener(() => {
            if (Text_Showing()) return;
            if (TGuid_Window.Instance.gameObject.activeSelf)
            {
                TGuid_Window.Instance.Hiden();
            }
            else
            {
                TGuid_Window.Instance.Show();
            }
        });

        Dir_Image = THelper.GetChild_Component<Image>(gameObject, "Dir_Image");
        Map_Icon = THelper.GetChild_GameObject(gameObject, "Map_Icon");
    }

    void OnDestroy()
    {
        FInstance = null;
    }

    // 文字面板（對話、提問、劇情）顯示時按鈕不作用：裝置上對話視窗蓋住它們
    public static bool Text_Showing()
    {
        // The null check allows calls before the text panel exists. Only activeSelf is read, so a
        // panel under an inactive parent still counts as showing.
        return TText_Plane.Instance != null && TText_Plane.Instance.gameObject.activeSelf;
    }

    // 顯示並讓玩家可以操作主角
    public void Show()
    {
        gameObject.SetActive(true);
        TPlayer.Instance.Control_Flag = true;
    }

    // 隱藏並停止玩家操作
    public void Hiden()
    {
        TPlayer.Instance.Control_Flag = false;
        gameObject.SetActive(false);
    }

    // 方向指示（0上 2右 4下 6左）
    public void Set_Rpg_Dir(int _dir)
    {
        // Each direction step turns the arrow 45 degrees clockwise from up: 2 (right) gives -90, 4
        // (down) gives -180 and 6 (left) gives -270.
        Dir_Image.transform.localRotation = Quaternion.Euler(0f, 0f, -45f * _dir);
    }

    // 地圖圖示
    public void Map_Icon_On()
    {
        Map_Icon.SetActive(true);
    }
    public void Map_Icon_Off()
    {
        Map_Icon.SetActive(false);
    }

    // from → to 的角度（度，右 = 0，上 = 90）
    public static float AngleInDeg(Vector3 _from, Vector3 _to)
    {
        // Atan2 returns values from -180 to 180, so a point straight below gives -90 and one
        // straight to the left gives 180.
        return Mathf.Atan2(_to.y - _from.y, _to.x - _from.x) * Mathf.Rad2Deg;
    }
}
