/*
 * Drives one save-slot panel on a load screen. Its slot id comes from the GameObject name, and its
 * buttons route clicks to TLoadGame_Manger with that id. Show reads TGameData to present either an
 * empty slot with a new-player button or a filled slot with player name, map, level, save time and
 * a story picture, then activates the panel and repaints its background. The background is red
 * while the manager's Selected_Slot_Id equals this slot's id. Awake must run before Show, since it
 * resolves every child element that Show touches.
 */
using UnityEngine;
using UnityEngine.UI;

public class TSlot_Image : MonoBehaviour
{
    // Self Objects.
    private Button FSelf_Button;
    private Image FSelf_Image;
    private Image Frame_Image;
    private Text No_Text;
    private Image Slot_Image;
    private Text Name_Text;
    private Text Level_Text;
    private Text DateTime_Text;
    private Text Map_Text;
    private Button Load_Button;
    private Text Load_Text;
    private Text Empty_Text;
    private Button Cancel_Button;
    private Button New_Button;
    private Text New_Text;

    // Slot Id.
    private int FId;

    // Background Default Color.
    private Color FDefault_Color = Color.black;

    private void Awake()
    {
        FSelf_Button = GetComponent<Button>();
        // Clicking the panel itself passes the mouse position with z forced to -10 and false; the
        // Load button instead passes its own position and true.
        FSelf_Button.onClick.AddListener(delegate ()
        {
            Vector3 _pos = Input.mousePosition;
            _pos.z = -10f;
            TLoadGame_Manger.Instance.OnClick_Slot_Image(FId, _pos, false);
        });

        FSelf_Image = GetComponent<Image>();
        FDefault_Color = FSelf_Image.color;

        Frame_Image = THelper.GetChild_Component<Image>(gameObject, "Frame_Image", true);
        No_Text = THelper.GetChild_Component<Text>(gameObject, "No_Text", true);
        Slot_Image = THelper.GetChild_Component<Image>(gameObject, "Slot_Image", true);
        Name_Text = THelper.GetChild_Component<Text>(gameObject, "Name_Text", true);
        Map_Text = THelper.GetChild_Component<Text>(gameObject, "Map_Text", true);
        Level_Text = THelper.GetChild_Component<Text>(gameObject, "Level_Text", true);
        DateTime_Text = THelper.GetChild_Component<Text>(gameObject, "DateTime_Text", true);

        Load_Button = THelper.GetChild_Component<Button>(gameObject, "Load_Button", true);
        Load_Button.onClick.AddListener(delegate ()
        {
            TLoadGame_Manger.Instance.OnClick_Slot_Image(FId, Load_Button.transform.position, true);
        });
        Load_Text = THelper.GetChild_Component<Text>(gameObject, "Load_Text", true);

        Empty_Text = THelper.GetChild_Component<Text>(gameObject, "Empty_Text", true);

        // Set Id.
        switch (name)
        {
            case "Slot_Image1":
                FId = 1;
                break;

            case "Slot_Image2":
                FId = 2;
                break;

            case "Slot_Image3":
                FId = 3;
                break;

            default:
                FId = 0;
                break;
        }

        Cancel_Button = THelper.GetChild_Component<Button>(gameObject, "Cancel_Button", true);
        // Plays the click sound and opens a message window; only the delegate passed to it calls
        // OnClick_Delete_Slot, so the press alone deletes nothing.
        Cancel_Button.onClick.AddListener(delegate ()
        {
            TLoadGame_Manger.Instance.Play_Click_AudioClip();
            TMessage_Window.Instance.Show(TText_Datas.Instance.Get_Menu_Text(43), TText_Datas.Instance.Get_Menu_Text(44), delegate ()
            {
                TLoadGame_Manger.Instance.OnClick_Delete_Slot(FId);
            }, TText_Datas.Instance.Get_Menu_Text(45), null);
        });

        New_Button = THelper.GetChild_Component<Button>(gameObject, "New_Button", true);
        New_Button.onClick.AddListener(delegate ()
        {
            TLoadGame_Manger.Instance.OnClick_New_Player(FId);
        });
        New_Text = THelper.GetChild_Component<Text>(gameObject, "New_Text", true);
    }

    private void Start()
    {
        // The number shown is FId + 1, so Slot_Image2 formats the menu text with 3.
        No_Text.text = string.Format(TText_Datas.Instance.Get_Menu_Text(41), FId + 1);
        New_Text.text = TText_Datas.Instance.Get_Menu_Text(42);
        Empty_Text.text = TText_Datas.Instance.Get_Menu_Text(39);
        Load_Text.text = TText_Datas.Instance.Get_Menu_Text(40);
    }

    private void Update()
    { }

    public void Show()
    {
        // Exactly one layout is visible: an empty slot offers New_Button, while a filled slot
        // shows Frame_Image and Cancel_Button for deleting.
        if (TGameData.Instance.Is_Empty(FId))
        {
            Frame_Image.gameObject.SetActive(false);
            Empty_Text.gameObject.SetActive(true);
            New_Button.gameObject.SetActive(true);
            Cancel_Button.gameObject.SetActive(false);
        }
        else
        {
            Frame_Image.gameObject.SetActive(true);
            Empty_Text.gameObject.SetActive(false);
            New_Button.gameObject.SetActive(false);
            Cancel_Button.gameObject.SetActive(true);

            Name_Text.text = TGameData.Instance.Get_Slot_Player_Name(FId);
            Map_Text.text = TGameData.Instance.Get_Slot_Map_Name(FId);
            Level_Text.text = string.Format("Lv{0}", TGameData.Instance.Get_Slot_Level(FId));
            DateTime_Text.text = THelper.Print_DateTime(TGameData.Instance.Get_Slot_Update_DateTime(FId));
            // The picture number is zero-padded to three digits, so PicNo 7 loads story/007.jpg.
            Slot_Image.GetComponent<TStreamingAssets_Image>().Set_FileName(string.Format("story/{0:000}.jpg", TGameData.Instance.Get_Slot_PicNo(FId)));
        }

        // If the panel was inactive, activating it here lets Start set the label texts the first
        // time it is shown.
        gameObject.SetActive(true);
        Update_Background();
    }

    /// <summary>
    /// Recomputes only the highlight, so it can be called without Show whenever Selected_Slot_Id
    /// changes.
    /// </summary>
    public void Update_Background()
    {
        FSelf_Image.color = (TLoadGame_Manger.Instance.Selected_Slot_Id == FId ? Color.red : FDefault_Color);
    }

    /// <summary>
    /// Only deactivates the panel; its texts stay as last filled until the next Show.
    /// </summary>
    public void Hiden()
    {
        gameObject.SetActive(false);
    }
}
