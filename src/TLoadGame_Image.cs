/*
 * Runs a four-slot load dialog. Awake finds the cancel button and the four slot images and texts
 * by child name, and remembers each image's starting colour. Show preselects the game's current
 * slot and labels each slot with its number plus either a menu text (empty slot) or the saved
 * name, then tints the selection. Clicking a different slot moves the red highlight. Clicking the
 * selected slot again hides the dialog with that slot left in Selected, while Cancel hides it with
 * Selected set to -1.
 */
using UnityEngine;
using UnityEngine.UI;

public class TLoadGame_Image : MonoBehaviour
{
    private Button Cancel_Button = null;
    private int FSelected = 0;
    public int Selected
    {
        get
        {
            return FSelected;
        }
    }

    private Image[] LoadGame_Image_ary = new Image[4];
    /// <summary>
    /// Awake overwrites these white defaults with each image's own colour, so unselected slots go
    /// back to how they were designed.
    /// </summary>
    private Color[] LoadGame_Image_Color_ary = new Color[4] { Color.white, Color.white, Color.white, Color.white };

    private Text[] LoadGame_Text_ary = new Text[4];

    public TLoadGame_Image()
    {
    }

    // Use this for initialization
    void Awake()
    {
        Cancel_Button = THelper.GetChild_Component<Button>(gameObject, "Cancel_Button", true);
        Cancel_Button.onClick.AddListener(() =>
        {
            // -1 lies outside the slot range 0..3, so Selected then names no slot.
            FSelected = -1;
            Hiden();
        });

        for (int i = 0; i < 4; ++i)
        {
            LoadGame_Image_ary[i] = THelper.GetChild_Component<Image>(gameObject, string.Format("LoadGame_Image{0}", i), true);
            LoadGame_Image_Color_ary[i] = LoadGame_Image_ary[i].color;

            LoadGame_Text_ary[i] = THelper.GetChild_Component<Text>(gameObject, string.Format("LoadGame_Text{0}", i), true);
        }

        LoadGame_Image_ary[0].GetComponent<Button>().onClick.AddListener(() =>
        {
            // The first click on a slot only selects it; a second click on the same slot confirms
            // by hiding the dialog.
            if (FSelected != 0)
            {
                FSelected = 0;
                Update_Button();
            }
            else
            {
                Hiden();
            }
        });

        LoadGame_Image_ary[1].GetComponent<Button>().onClick.AddListener(() =>
        {
            if (FSelected != 1)
            {
                FSelected = 1;
                Update_Button();
            }
            else
            {
                Hiden();
            }
        });

        LoadGame_Image_ary[2].GetComponent<Button>().onClick.AddListener(() =>
        {
            if (FSelected != 2)
            {
                FSelected = 2;
                Update_Button();
            }
            else
            {
                Hiden();
            }
        });

        LoadGame_Image_ary[3].GetComponent<Button>().onClick.AddListener(() =>
        {
            if (FSelected != 3)
            {
                FSelected = 3;
                Update_Button();
            }
            else
            {
                Hiden();
            }
        });
    }

    private void Update_Button()
    {
        for (int i = 0; i < 4; ++i)
        {
            // At most one slot turns red: none when FSelected is -1, exactly one when it is 0..3.
            LoadGame_Image_ary[i].color = ((FSelected == i) ? Color.red : LoadGame_Image_Color_ary[i]);
        }
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    private int FSelected_Idx = 0;
    public int Selected_Idx
    {
        get
        {
            return FSelected_Idx;
        }
    }

    public void Show()
    {
        FSelected = TGameData.Instance.Slot;

        for (int i = 0; i < 4; ++i)
        {
            if (TGameData.Instance.Is_Empty(i))
            {
                // Labels count from 1, so slot index 2 reads "3:" followed by the text.
                LoadGame_Text_ary[i].text = string.Format("{0}:{1}", i + 1, TText_Datas.Instance.Get_Menu_Text(39));
            }
            else
            {
                LoadGame_Text_ary[i].text = string.Format("{0}:{1}", (i + 1), TGameData.Instance.Get_Slot_Name(i));
            }
        }

        Update_Button();

        gameObject.SetActive(true);
    }

    public void Hiden()
    {
        gameObject.SetActive(false);
    }
}
