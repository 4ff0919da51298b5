/*
 * Shows a full-screen dungeon map that doubles as a teleport picker. Show builds or loads a cached
 * 512x512 texture of the 128x128 cell grid, places door icons, the player marker and the map name,
 * and scrolls to the player. A click on the map image reaches OnClick_Target, which turns it into
 * a cell, checks collisions and event flags, and either arms Target_Button or starts a one-second
 * marker fade that Update runs. Escape_Button and Target_Button each need two presses: the first
 * selects through FSelected (-1 none, 0 escape, 1 target) and the second acts through TMap_Manger.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CodeStage.AntiCheat.ObscuredTypes;

public class TDungeons_Image : MonoBehaviour
{
    // Singleton  
    private static TDungeons_Image FInstance; public static TDungeons_Image Instance { get { return FInstance; } }
    /// <summary>
    /// Tile sheet read while composing: index 0 when Show gets _type false, index 1 when true; each
    /// tile is a 4x4-pixel block in a grid 10 tiles wide.
    /// </summary>
    public Sprite[] MapCell_Sprite_ary;
    public Sprite[] Button_Sprite_ary;
    public Sprite[] Door_Sprite_ary;

    private Button Cancel_Button;
    private Image Dungeons_Image1;
    private Image Point_Image;
    private Image Target_Image;
    [HideInInspector] public int Selected_MapNo;
    /// <summary>
    /// _icon from the last Show; decides whether Cancel closes through TUsed_Items_Plane or
    /// re-shows the control and status panels.
    /// </summary>
    private bool FIcon; public bool Icon { get { return FIcon; } }
    /// <summary>
    /// _type from the last Show; when true, teleporting costs 50 MP and the second sheet and button
    /// face are used.
    /// </summary>
    private bool FType; public bool Type { get { return FType; } }
    /// <summary>
    /// With FOld_Map, records what the current texture was built for, so Show rebuilds only when
    /// either changes; FOld_Map starts at -1, so the first Show always builds.
    /// </summary>
    private bool FOld_Type;
    private Texture2D FTexture2D;

    private Button Escape_Button;
    private Image Escape_Background_Image;
    private Text Escape_Name_Text;

    private Button Target_Button;
    private Image Target_Background_Image;
    private Text Target_Name_Text;
    private float FTarget_X;
    /// <summary>
    /// Row counted from the top of the map, 0 at the top edge and 128 at the bottom, unlike the
    /// texture and anchored positions.
    /// </summary>
    private float FTarget_Y;
    /// <summary>
    /// Seconds left in the marker fade; 0 means no fade is running.
    /// </summary>
    private float FTarget_FaderOut;

    private Image FSelf_Image;
    private ScrollRect ScrollView;
    private Text MapName_Text;
    private Image MapName_Image;

    public AudioClip Target_OK_AudioClip;
    public AudioClip Target_Error_AudioClip;

    //門的節點listt
    private List<Image> FDoor_Image_List = new List<Image>();

    private int FOld_Map = -1;
    private int FSelected = -1;

    //  Awake  
    void Awake()
    {
        FInstance = this;

        ScrollView = THelper.GetChild_Component<ScrollRect>(this.gameObject, "Scroll View");
        
        // Cancel_Button
        Cancel_Button = THelper.GetChild_Component<Button>(this.gameObject, "Cancel_Button");
        Cancel_Button.onClick.AddListener(() => {
            //更換地圖背景音樂
            THelper.PlayMusic(string.Format("bgm/map{0}",TMap_Manger.Instance.Map_Data.Bgm_No), 0.5f, 0.5f, true);
            //關閉地圖場景，並恢復主畫面buttons
            if (FIcon) TUsed_Items_Plane.Instance.Off_Dungeons_Image();
            else
            {
                TControl_Plane.Instance.Show();
                TStatus_Plane.Instance.Show();
            }
            TControl_Plane.Instance.Map_Icon_On();
            //關閉
            this.Hiden();        
        });

        //Dungeons_Image1
        Dungeons_Image1 = THelper.GetChild_Component<Image>(this.gameObject, "Dungeons_Image1");

        //Escape_Button
        Escape_Button = THelper.GetChild_Component<Button>(this.gameObject, "Escape_Button");
        // These lambdas use Escape_Background_Image and Target_Background_Image, which are looked
        // up later in Awake; no click can arrive before Awake returns.
        Escape_Button.onClick.AddListener(() => {
            // A second press on an already selected escape triggers it; the first press only
            // selects and highlights it.
            if (FSelected == 0)
            {
                //直接逃脫
                TMap_Manger.Instance.OnGame_Used_Item7_or_20();                
            }
            else
            {
                FSelected = 0;
                Escape_Background_Image.gameObject.SetActive(FSelected == 0);
                Target_Background_Image.gameObject.SetActive(FSelected == 1);
            }
        });

        //Target_Button
        Target_Button = THelper.GetChild_Component<Button>(this.gameObject, "Target_Button");
        Target_Button.onClick.AddListener(() => {
            if (FSelected == 1)
            {
                // Only the _type mode charges 50 MP; with too little MP it plays the error sound
                // and nothing else changes, so the selection stays.
                if (FType)
                {
                    if (TGameData.Instance.MP >= 50)
                    {
                        //減少用掉的MP
                        TGameData.Instance.MP -= 50;
                        // The move converts the cell back to world units at 0.32 per cell,
                        // flipping the row: FTarget_X 64, FTarget_Y 96 gives (20.48, 10.24, 0).
                        TStatus_Plane.Instance.Update_MP();
                        //瞬間移動
                        TMap_Manger.Instance.OnGame_Used_Item7_or_20((int)TGameData.Instance.MapNo, new Vector3(FTarget_X * 0.32f, (128 - FTarget_Y) * 0.32f, 0), 4);
                    }
                    else
                    {
                        //MP不夠
                        THelper.PlaySound(TMap_Manger.Instance.Used_Error_AudioClip);                        
                    }
                }
                else
                {
                    //瞬間移動
                    TMap_Manger.Instance.OnGame_Used_Item7_or_20((int)TGameData.Instance.MapNo, new Vector3(FTarget_X * 0.32f, (128 - FTarget_Y) * 0.32f, 0), 4);
                }
            }
            else
            {
                // Target can be selected before a spot is picked, but Target_Button stays
                // non-interactable until OnClick_Target accepts a cell.
                FSelected = 1;
                Escape_Background_Image.gameObject.SetActive(FSelected == 0);
                Target_Background_Image.gameObject.SetActive(FSelected == 1);
            }            
        });

        //Escape_Background_Image
        Escape_Background_Image = THelper.GetChild_Component<Image>(this.gameObject, "Escape_Background_Image");

        //Escape_Name_Text
        Escape_Name_Text = THelper.GetChild_Component<Text>(this.gameObject, "Escape_Name_Text");

        //Target_Background_Image
        Target_Background_Image = THelper.GetChild_Component<Image>(this.gameObject, "Target_Background_Image");

        //Target_Name_Text
        Target_Name_Text = THelper.GetChild_Component<Text>(this.gameObject, "Target_Name_Text");

        //Point_Image
        Point_Image = THelper.GetChild_Component<Image>(this.gameObject, "Point_Image");

        //Target_Image
        Target_Image = THelper.GetChild_Component<Image>(this.gameObject, "Target_Image");

        //MapName_Text
        MapName_Text = THelper.GetChild_Component<Text>(this.gameObject, "MapName_Text");

        //MapName_Image
        MapName_Image = THelper.GetChild_Component<Image>(this.gameObject, "MapName_Image");

    }

    // Use this for initialization
    void Start()
    {
        Escape_Name_Text.text = TText_Datas.Instance.Get_Menu_Text(28);
        Target_Name_Text.text = TText_Datas.Instance.Get_Menu_Text(60);
    }

    // Update is called once per frame
    void Update()
    {
        // The fade lasts one second, with alpha falling from 1 to 0 while scale grows from 1 to 2;
        // with 0.25 s left, alpha is 0.25 and scale 1.75.
        if (FTarget_FaderOut > 0)
        {
            FTarget_FaderOut -= Time.deltaTime;
            // Clamped to exactly 0 so the equality test below hides the marker on the last frame.
            if (FTarget_FaderOut < 0) FTarget_FaderOut = 0;
            Color tempc = Color.white;
            tempc.a = (FTarget_FaderOut / 1f);
            Target_Image.color = tempc;
            Target_Image.transform.localScale = Vector3.one * Mathf.Lerp(1, 2, 1f - (FTarget_FaderOut / 1f));
            if (FTarget_FaderOut == 0)
            {
                Target_Image.gameObject.SetActive(false);
            }
        }
    }

   

    /// <summary>
    /// Opens the map; _type picks the MP-paid mode with its own sheet, button faces and cache file,
    /// and _icon records how Cancel closes it.
    /// </summary>
    public void Show(bool _type, bool _icon)
    {
        //Target_Name_Text
        if (_type)
        {
            // In the paid mode, below 50 MP the target label switches to another menu text; the
            // button is still shown.
            if (TGameData.Instance.MP < 50)
            {
                Target_Name_Text.text = TText_Datas.Instance.Get_Menu_Text(118);
            }
            else
            {
                Target_Name_Text.text = TText_Datas.Instance.Get_Menu_Text(60);
            }
        }
        else
        {
            Target_Name_Text.text = TText_Datas.Instance.Get_Menu_Text(60);
        }

        Escape_Button.gameObject.SetActive(true);
        Target_Button.gameObject.SetActive(true);
        //更換地圖背景音樂
        THelper.PlayMusic(string.Format("bgm/map{0}",10), 0.5f, 0.5f, true);
        FIcon = _icon;
        FType = _type;
           
        // The grid texture and button faces are rebuilt only when the map number or mode changed
        // since the last build.
        if (FOld_Map != (int)TGameData.Instance.MapNo || FOld_Type != _type)
        {
            //檔案存儲路徑            
            string file_name = Application.temporaryCachePath + string.Format("/user/Dungeons{0}-{1}", TGameData.Instance.MapNo, (_type ? 1 : 0));
            // One cache file per map and mode under temporaryCachePath/user; the folder is created
            // on demand.
            string dir_name = System.IO.Path.GetDirectoryName(file_name);
            if (!System.IO.Directory.Exists(dir_name)) System.IO.Directory.CreateDirectory(dir_name);

            FOld_Map = (int)TGameData.Instance.MapNo;
            FOld_Type = _type;
            if (FTexture2D == null) FTexture2D = new Texture2D(512, 512, TextureFormat.ARGB32, false);

            //如果緩存存在就繪出，不存在就要重新計算
            if (System.IO.File.Exists(file_name))
            {
                byte[] data = System.IO.File.ReadAllBytes(file_name);                
                // LoadImage resizes this 2x2 placeholder to the stored PNG's size.
                FTexture2D = new Texture2D(2, 2, TextureFormat.ARGB32, false);
                FTexture2D.LoadImage(data);
                Dungeons_Image1.sprite = Sprite.Create(FTexture2D, new Rect(0, 0, FTexture2D.width, FTexture2D.height), new Vector2(0.5f, 0.5f));
            }
            else
            {
                //合成 texture 
                Sprite map_sprite;
                if (FType) map_sprite = MapCell_Sprite_ary[1];
                else map_sprite = MapCell_Sprite_ary[0];
                byte no;
                int pos = 0;
                // Holds each tile's 16 pixels by tile number, so the sheet is read once per
                // distinct tile.
                Dictionary<int, Color[]> cs = new Dictionary<int, Color[]>();
                {
                    Color[] cs1;
                    int ix, iy;

                    for (int y = 0; y < 128; y++)
                    {
                        for (int x = 0; x < 128; x++)
                        {
                            // Cells flagged 1 in TMapTops use tile 175 on even columns and 148 on
                            // odd ones; other cells take their tile from TMapCells.Bin_Tbl in row
                            // order through pos.
                            if (TMapTops.Instance.Bin_Tbl[x, y] == 1)
                            {
                                no = (byte)((x % 2 == 0) ? 175 : 148);
                            }
                            else
                            {
                                no = TMapCells.Instance.Bin_Tbl[pos];
                            }
                            if (!cs.TryGetValue(no, out cs1))
                            {
                                ix = no % 10;
                                // The tile number splits into sheet column and row, with rows
                                // counted from the top of a 24-row sheet: tile 37 gives column 7,
                                // row 3, read at pixel (28, 80).
                                iy = no / 10;
                                cs1 = map_sprite.texture.GetPixels(ix * 4, (23 - iy) * 4, 4, 4);
                                cs.Add(no, cs1);
                            }
                            // Grid row 0 is the top of the map but texture rows start at the
                            // bottom, so row y lands at pixel row (127-y)*4, e.g. row 0 at 508.
                            FTexture2D.SetPixels(x * 4, (127 - y) * 4, 4, 4, cs1);
                            pos = pos + 1;
                        }
                    }
                }
                FTexture2D.Apply();
                // The saved PNG lets later opens of this map and mode skip composing.
                System.IO.File.WriteAllBytes(file_name, FTexture2D.EncodeToPNG());

                Dungeons_Image1.sprite = Sprite.Create(FTexture2D, new Rect(0, 0, FTexture2D.width, FTexture2D.height), new Vector2(0.5f, 0.5f));
            }
            //選擇留下或傳送Button
            Escape_Button.GetComponent<Image>().sprite = Button_Sprite_ary[(FType ? 1 : 0)];
            Target_Button.GetComponent<Image>().sprite = Button_Sprite_ary[(FType ? 1 : 0)];
        }

        //隱藏現有的Door Image Icon
        for (int i = 0; i < FDoor_Image_List.Count; i++)
        {
            // Hides every pooled icon before the current doors are placed.
            FDoor_Image_List[i].gameObject.SetActive(false);
        }

        //顯示傳送門圖示
        Debug.Log(TMapDoors.Instance.MapDoor_List.Count);
        for (int i = 0; i < TMapDoors.Instance.MapDoor_List.Count; i++)
        {
            //門
            TMapDoor door = TMapDoors.Instance.MapDoor_List[i];
            if (!door.gameObject.activeSelf) continue;
            //找沒有使用到的 Door Image Icon
            Image door_image = null;
            // Takes the first hidden icon in the pool; door_image ends null when every icon is in
            // use.
            for (int j = 0; j < FDoor_Image_List.Count; j++)
            {
                door_image = FDoor_Image_List[j];
                if (!door_image.gameObject.activeSelf) break;
                door_image = null;
            }
            //建立新的Door Image Icon
            if (door_image == null)
            {
                //Target Object                
                GameObject temp = new GameObject();
                door_image = temp.AddComponent<Image>();
                //指定父類別層次
                door_image.transform.SetParent(Dungeons_Image1.transform);
                //恢復縮放比例
                door_image.transform.localScale = Vector3.one;
                door_image.name = "Door";
                door_image.gameObject.SetActive(true);
                FDoor_Image_List.Add(door_image);
            }
            // A door type outside Door_Sprite_ary keeps whatever sprite the icon already had.
            if (door.Type >= 0 && door.Type < Door_Sprite_ary.Length)
                door_image.sprite = Door_Sprite_ary[door.Type];
            door_image.SetNativeSize();
            // World 0..40.96 (128 cells of 0.32) maps to anchored -1024..1024; Mathf.Lerp clamps,
            // so points outside sit on the edge; x 20.48 lands at 0.
            door_image.rectTransform.anchoredPosition = new Vector2(Mathf.Lerp(-1024, 1024, door.transform.position.x / (128 * 0.32f)), Mathf.Lerp(-1024, 1024, door.transform.position.y / (128 * 0.32f)));
        }

        FSelected = -1;
        Escape_Background_Image.gameObject.SetActive(FSelected == 0);
        Target_Background_Image.gameObject.SetActive(FSelected == 1);
        //玩家位置
        float xpos = TPlayer.Instance.transform.localPosition.x / (128 * 0.32f);
        // Player fractions 0..1 across the map, used for both the marker and the scroll position.
        float ypos = TPlayer.Instance.transform.localPosition.y / (128 * 0.32f);
        //自已的位置
        Point_Image.rectTransform.anchoredPosition = new Vector2(Mathf.Lerp(-1024, 1024, xpos), Mathf.Lerp(-1024, 1024, ypos));
        
        // Scrolls the player's spot into view; 0.5 on both axes centres the map.
        ScrollView.horizontalNormalizedPosition = xpos;
        ScrollView.verticalNormalizedPosition = ypos;

        // Stretches the panel across its parent with insets of 35 left, 28 bottom, 45 right and 40
        // top.
        RectTransform rectTransform = this.GetComponent<RectTransform>();
        rectTransform.anchorMax = new Vector2(1, 1);
        rectTransform.anchorMin = new Vector2(0, 0);
        rectTransform.offsetMax = new Vector2(-45, -40);
        rectTransform.offsetMin = new Vector2(35, 28);

        MapName_Text.text = TMap_Manger.Instance.Map_Data.Name;
        float text_width = MapName_Text.preferredWidth;
        float text_height = MapName_Text.preferredHeight;
        // Background is the text size padded by the text height across and 32 down: 200x30 text
        // gives 230x62.
        MapName_Image.rectTransform.sizeDelta = new Vector2(text_width, text_height) + new Vector2(text_height, 32);

        Target_Image.gameObject.SetActive(false);
        this.gameObject.SetActive(true);
        rectTransform.SetAsLastSibling();
        // Escape is disabled while event flag 59 equals 1.
        Target_Button.interactable = false;
        Escape_Button.interactable = TGameData.Instance.Get_Events_Flag(59) != 1;
    }

    
    //隱藏
    public void Hiden()
    {
        this.gameObject.SetActive(false);
    }    

    //觸發任意傳送
    public void OnClick_Target(float xpos, float ypos)
    {
        // xpos and ypos arrive from TDungeons_Image1 as pixels from the image's lower-left,
        // 0..2048: a click at (1024, 512) gives column 64, row 96.
        FTarget_X = Mathf.Lerp(0, 128, xpos / 2048);
        FTarget_Y = Mathf.Lerp(128, 0, ypos / 2048);

        // Casting truncates to whole cells; the tile under the target feeds the first collision
        // test.
        TMapCell map_cell = TMapCells.Instance.MapCell_Tbl[(int)FTarget_X, (int)FTarget_Y].GetComponent<TMapCell>();

        Target_Image.color = Color.white;
        Target_Image.rectTransform.anchoredPosition = new Vector2(Mathf.Lerp(-1024, 1024, FTarget_X / 128), Mathf.Lerp(1024, -1024, FTarget_Y / 128));
        Target_Image.transform.localScale = Vector3.one;
        Target_Image.gameObject.SetActive(true);

        // Rejected when the tile, top layer or a door collides, when map 20 or 40 lacks its event
        // flag, or whenever flag 59 is 1.
        if (TMapCells.Instance.Check_Search_Collider2D(map_cell.SprNo) ||
            TMapTops.Instance.Check_Search_Collider2D((int)FTarget_X, (int)FTarget_Y) ||
            TMapDoors.Instance.Check_Search_Collider2D((int)FTarget_X, (int)FTarget_Y) ||
            
            (TGameData.Instance.MapNo == 20 && TGameData.Instance.Get_Events_Flag(18) != 1) ||
            (TGameData.Instance.MapNo == 40 && TGameData.Instance.Get_Events_Flag(55) != 1) ||
            TGameData.Instance.Get_Events_Flag(59) == 1
            )
        {
            // A rejected pick clears any selection and starts the one-second fade that Update
            // runs.
            FSelected = -1;            
            //框框淡出           
            FTarget_FaderOut = 1;
            //選擇錯誤音樂
            THelper.PlaySound(Target_Error_AudioClip);
            Target_Button.interactable = false;
        }
        else
        {
            // Accepted: the target is selected, any earlier fade is cancelled so the marker stays
            // fully visible, and Target_Button can confirm.
            FSelected = 1;
            //選擇正確音樂
            THelper.PlaySound(Target_OK_AudioClip);
            //框框顯示
            FTarget_FaderOut = 0;
            Target_Button.interactable = true;
        }
        // Keeps the marker drawn above the door icons and the player point.
        Target_Image.rectTransform.SetAsLastSibling();
        Escape_Background_Image.gameObject.SetActive(FSelected == 0);
        Target_Background_Image.gameObject.SetActive(FSelected == 1);
    }
}
