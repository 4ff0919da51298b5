/*
 * Represents one map-area button on the big map. Awake reads the button's map number from the
 * GameObject name and forwards clicks to TBigmap_Image. Show picks plain or colored frame and icon
 * sprites, and the background highlight follows TBigmap_Image.Selected_MapNo.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 一つXボタンのスクリプト
/// </summary>
public class TBigmap_Button : MonoBehaviour
{
    public Sprite[] Frame_Sprite_ary;

    public Sprite[] Icon_Sprite_ary;

    Image FSelf_Image;

    Button FSelf_Button;

    Image Background_Image;

    Image Icon_Image;

    Text Name_Text;

    int FMapNo;

    public int MapNo
    {
        get { return FMapNo; }
    }

    void Awake()
    {
        FSelf_Image = GetComponent<Image>();
        FSelf_Button = GetComponent<Button>();
        FSelf_Button.onClick.AddListener(() =>
            {
                TBigmap_Image.Instance.OnClick_Map_Button(FMapNo);
            });

        Background_Image = THelper.GetChild_Component<Image>(gameObject, "Background_Image", true);

        Icon_Image = THelper.GetChild_Component<Image>(gameObject, "Icon_Image", true);

        Name_Text = THelper.GetChild_Component<Text>(gameObject, "Name_Text", true);

        // A name such as "Map_Button12" gives 12, and a name without that pattern gives -1.
        MatchCollection match = Regex.Matches(name, @"Map_Button(\d+)");
        if (match.Count == 0)
        {
            FMapNo = -1;
        }
        else
        {
            FMapNo = int.Parse(match[0].Groups[1].Value);
        }
    }

    // Use this for initialization
    void Start()
    {
        int map_no = FMapNo;
        // Map number 22 takes its label from map 23's data. The stored FMapNo stays 22 for clicks
        // and flags.
        if (map_no == 22)
        {
            map_no = 23;
        }
        TMap_Data map_data = TGameData.Instance.Get_Map_Data(map_no);
        Name_Text.text = map_data.Name;
    }
	
    // Update is called once per frame
    void Update()
    {
	
    }

    /// <summary>
    /// 派手な表示。
    /// </summary>
    public void Show(bool _color)
    {
        if (_color)
        {
            // Index 1 of each sprite array is the colored variant and index 0 the plain one, so
            // both arrays need at least two entries.
            FSelf_Image.sprite = Frame_Sprite_ary[1];
            Icon_Image.sprite = Icon_Sprite_ary[1];
        }
        else
        {
            FSelf_Image.sprite = Frame_Sprite_ary[0];
            Icon_Image.sprite = Icon_Sprite_ary[0];
        }

        Update_BackGround();
        gameObject.SetActive(true);
    }
	
    public void Hiden()
    {
        gameObject.SetActive(false);
    }

    bool Is_Selected()
    {
        return TBigmap_Image.Instance.Selected_MapNo == FMapNo;
    }

    /// <summary>
    /// 背景表示を更新する。
    /// </summary>
    public void Update_BackGround()
    {
        // The highlight appears only on the button whose number equals the big map's current
        // selection.
        Background_Image.gameObject.SetActive(Is_Selected());
    }
}
