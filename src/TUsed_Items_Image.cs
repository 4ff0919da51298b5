/*
 * Drives a scrollable menu that shows one of seven lists picked by the string given to Show:
 * weapons, armor, items, internal-force moves, player status, enemies and save slots. Show fills
 * the matching FItems_List entry, points FItems at it and reloads the EnhancedScroller. The
 * scroller then calls back GetNumberOfCells, GetCellViewSize and GetCellView to size each row and
 * bind a cell view picked by the item's runtime type. Clicks work in two steps: a first click
 * pre-selects an item, and a second click on the same object acts on it. Awake must run before
 * Show, and ScrollerScrolled saves each list's scroll position for Show to restore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using EnhancedUI;

/// <summary>
/// One object serves as both the data source and the event sink for its scroller. Every list,
/// selection and saved scroll position lives on this object, so they are kept when the panel is
/// hidden and shown again.
/// </summary>
public class TUsed_Items_Image : MonoBehaviour, IEnhancedScrollerDelegate
{
    /// <summary>
    /// Set in Awake and exposed through Instance. It stays null until a panel has awoken, and a
    /// later Awake on another panel replaces it.
    /// </summary>
    private static TUsed_Items_Image FInstance;
    /// <summary>
    /// Found by child name in Awake. Every list reload, cell refresh and scroll position change
    /// goes through it.
    /// </summary>
    private EnhancedScroller Scroller;
    /// <summary>
    /// Looked up by child name in Awake alongside the scroller.
    /// </summary>
    private Scrollbar Scrollbar;

    /// <summary>
    /// Seven lists indexed by type: 0 weapons, 1 armor, 2 items, 3 internal forces, 4 player
    /// status, 5 enemies, 6 save slots. FScrollPosition_ary and ScrollerScrolled use the same
    /// indices, so adding a list type means extending all three together.
    /// </summary>
    private List<SmallList<object>> FItems_List;

    private GameObject Used_Arms_Selected_Item;

    /// <summary>
    /// Each of these three-field groups follows one pattern: the public Info field and the
    /// pre-selected field are both set on a first click, and the selected field is set only when
    /// the same object is clicked again. The Pre_Selected and Selected properties below expose the
    /// last two.
    /// </summary>
    public object Info_Admin_Enemy = null;//目前正在取得資訊的 BOJECT
    private object FPre_Selected_Admin_Enemy = null;
    private object FSelected_Admin_Enemy = null;

    public object Info_Admin_LoadSave = null;//目前正在取得資訊的 BOJECT
    private object FPre_Selected_Admin_LoadSave = null;
    private object FSelected_Admin_LoadSave = null;

    public object Info_Used_Arms = null;//目前正在取得資訊的 BOJECT
    private object FPre_Selected_Used_Arms = null;
    private object FSelected_Used_Arms = null;

    public object Info_Used_Armor = null;//目前正在取得資訊的 BOJECT
    private object FPre_Selected_Used_Armor = null;
    private object FSelected_Used_Armor = null;

    public object Info_Used_Item = null;//目前正在取得資訊的 BOJECT
    private object FPre_Selected_Used_Item = null;
    private object FSelected_Used_Item = null;

    public object Info_Used_Internal_Forces = null;//目前正在取得資訊的 BOJECT
    private object FPre_Selected_Used_Internal_Forces = null;
    private object FSelected_Used_Internal_Forces = null;


    /// <summary>
    /// Holds the string last passed to Show. ScrollerScrolled uses it to pick the
    /// FScrollPosition_ary slot, and every test against it is an exact, case-sensitive string
    /// match.
    /// </summary>
    private string FType = String.Empty;  //Used_Arms,Used_Armor,Used_Item,Used_Internal_Forces,Player_Status
    /// <summary>
    /// The list the scroller is currently bound to. It refers to one FItems_List entry rather than
    /// holding its own copy, so adding or clearing through it changes that cached list. It is null
    /// until the first Show.
    /// </summary>
    private SmallList<object> FItems;

    /// <summary>
    /// Cell view prefabs. Each is loaded from Resources the first time GetCellView meets a row of
    /// its type and is kept for later calls.
    /// </summary>
    private TUsed_Arms_CellView FUsed_Arms_CellView_Prefab = null;
    private TUsed_Armor_CellView FUsed_Armor_CellView_Prefab = null;
    private TUsed_Item_CellView FUsed_Item_CellView_Prefab = null;
    private TNone_Data_CellView FNone_Data_CellView_Prefab = null;

    private TUsed_Internal_Forces_Title_CellView FUsed_Internal_Forces_Title_CellView_Prefab = null;
    private TUsed_Internal_Forces_CellView FUsed_Internal_Forces_CellView_Prefab = null;
    private TUsed_Internal_Forces_Foot_CellView FUsed_Internal_Forces_Foot_CellView_Prefab = null;
    private TPlayer_Status_CellView FPlayer_Status_CellView_Prefab = null;

    private TAdmin_Enemy_CellView FAdmin_Enemy_CellView_Prefab = null;
    private TAdmin_LoadSave_CellView FAdmin_LoadSave_CellView_Prefab = null;

    /// <summary>
    /// Last scroll position of each list, indexed like FItems_List, so returning to a list lands
    /// where the user left it.
    /// </summary>
    private float[] FScrollPosition_ary = new float[7] { 0F, 0F, 0F, 0F, 0F, 0F, 0F };

    /// <summary>
    /// Unity creates MonoBehaviours itself, so all setup happens in Awake instead of here.
    /// </summary>
    public TUsed_Items_Image()
    {
    }

    /// <summary>
    /// Null until Awake has run on a panel.
    /// </summary>
    public static TUsed_Items_Image Instance
    {
        get { return FInstance; }
    }

    // Use this for initialization
    void Awake()
    {
        // Registered first so other panels can reach this object as soon as Awake has run.
        FInstance = this;

        Scroller = THelper.GetChild_Component<EnhancedScroller>(this.gameObject, "Scroller");
        // From here on the scroller asks this object for cell counts, sizes and views. The
        // scrolled callback is what records scroll positions per list.
        Scroller.Delegate = this;
        Scroller.cellViewVisibilityChanged = this.CellViewVisibilityChanged;
        Scroller.scrollerScrolled = this.ScrollerScrolled;

        Scrollbar = THelper.GetChild_Component<Scrollbar>(this.gameObject, "Scrollbar");

        // Creates one empty list per type up front. The four cached lists are filled lazily in
        // Show the first time they are found empty.
        FItems_List = new List<SmallList<object>>();
        FItems_List.Add(new SmallList<object>());
        FItems_List.Add(new SmallList<object>());
        FItems_List.Add(new SmallList<object>());
        FItems_List.Add(new SmallList<object>());
        FItems_List.Add(new SmallList<object>());
        FItems_List.Add(new SmallList<object>());
        FItems_List.Add(new SmallList<object>());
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
    /// Empties every list. Show rebuilds weapons, armor, items and internal forces only when their
    /// list is empty, so calling Init is what makes those four pick up changed game data on their
    /// next Show. The other three lists are rebuilt on every Show anyway.
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < FItems_List.Count; i++)
        {
            FItems_List[i].Clear();
        }
    }

    /// <summary>
    /// Activates the panel, selects and if needed fills the list for _type, reloads the scroller
    /// and sets the layout spacing. An unrecognised _type matches no case: FItems keeps pointing at
    /// the previous list, the scroller is not reloaded and the container spacing is set to 0.
    /// </summary>
    public void Show(
        string _type
        )
    {
        this.gameObject.SetActive(true);

        // Stored first. ScrollerScrolled reads it to file scroll positions under this list.
        FType = _type;

        // Spacing for the container's VerticalLayoutGroup, applied after the switch. The
        // internal-forces case sets 0 and every other case sets 10.
        float vSpacing = 0F;

        switch (FType)
        {
            case "Used_Arms":
                TUsed_Items_Text_Image.Instance.Show(
                    TText_Datas.Instance.Get_Menu_Text(12));

                // Scroller.spacing is set only by the weapon, armor and item cases. The other
                // lists keep whatever value the previous Show left.
                Scroller.spacing = 10f;

                // Awake fills all seven entries, so this only matters if an entry has been set to
                // null since.
                if (FItems_List[0] == null)
                    FItems_List[0] = new SmallList<object>();

                // Cached list: it is built only when empty, so a later visit reuses the same
                // objects and the stored scroll position.
                FItems = FItems_List[0];
                if (FItems.Count == 0)
                {
                    int i;

                    // Walks equipment slots 0 to 28. Slot 0 is always added, and any other slot is
                    // skipped when its type is 0 or its count is zero or less. For example, slot 5
                    // with type 1 and count 2 becomes a row, while slot 6 with type 0 does not.
                    for (i = 0; i < 29; i++)
                    {
                        if (i > 0 &&
                            (TGameData.Instance.Get_Arms_Type(i) == 0 ||
                             TGameData.Instance.Get_Arms_CC(i) <= 0))
                        {
                            continue;
                        }

                        TUsed_Arms vUsed_Arms = new TUsed_Arms();
                        vUsed_Arms.Id = i;
                        vUsed_Arms.Name = TText_Datas.Instance.Get_Arms_Name(i);
                        vUsed_Arms.Count = (int)TGameData.Instance.Get_Arms_CC(i);
                        vUsed_Arms.Value = TGameData.Instance.Get_Arms_Attack(i);

                        FItems.Add(vUsed_Arms);
                    }

                    // When nothing was added, a single TNone_Data row stands in, and
                    // GetCellViewSize draws it 350 tall.
                    if (FItems.Count == 0)
                    {
                        FItems.Add(new TNone_Data());
                    }

                    // A freshly built list gets no saved position applied.
                    Scroller.ReloadData();
                }
                else
                {
                    Scroller.ReloadData();
                    // The saved position is applied after ReloadData, once the cells it refers to
                    // have been laid out again.
                    Scroller.ScrollPosition = FScrollPosition_ary[0];
                }

                vSpacing = 10F;

                break;

            case "Used_Armor":

                TUsed_Items_Text_Image.Instance.Show(
                    TText_Datas.Instance.Get_Menu_Text(13));

                Scroller.spacing = 10f;

                if (FItems_List[1] == null)
                    FItems_List[1] = new SmallList<object>();

                FItems = FItems_List[1];
                if (FItems.Count == 0)
                {
                    int i;

                    // Same slot range as the weapons, but with the opposite type test: slot 0
                    // always stays, and other slots are skipped when their type is 1 or their
                    // count is not positive. The Value here is the armor defense rather than the
                    // attack.
                    for (i = 0; i < 29; i++)
                    {
                        if (i > 0 &&
                            (TGameData.Instance.Get_Arms_Type(i) == 1 ||
                             TGameData.Instance.Get_Arms_CC(i) <= 0))
                        {
                            continue;
                        }

                        TUsed_Armor vUsed_Armor = new TUsed_Armor();
                        vUsed_Armor.Id = i;
                        vUsed_Armor.Name = TText_Datas.Instance.Get_Arms_Name(i);
                        vUsed_Armor.Count = (int)TGameData.Instance.Get_Arms_CC(i);
                        vUsed_Armor.Value = TGameData.Instance.Get_Armor_Defense(i);

                        FItems.Add(vUsed_Armor);
                    }

                    if (FItems.Count == 0)
                    {
                        FItems.Add(new TNone_Data());
                    }

                    Scroller.ReloadData();
                }
                else
                {
                    Scroller.ReloadData();
                    // Unlike the other cached lists, armor also refreshes the visible cells before
                    // restoring its position.
                    Scroller.RefreshActiveCellViews();
                    Scroller.ScrollPosition = FScrollPosition_ary[1];
                }

                vSpacing = 10F;

                break;

            case "Used_Item":

                TUsed_Items_Text_Image.Instance.Show(
                    TText_Datas.Instance.Get_Menu_Text(14));

                Scroller.spacing = 10f;

                if (FItems_List[2] == null)
                    FItems_List[2] = new SmallList<object>();

                FItems = FItems_List[2];
                if (FItems.Count == 0)
                {
                    int i;

                    // Item ids run from 1 to 31, with no slot 0, and only ids with a positive
                    // count become rows. If the player holds none, the placeholder row is added
                    // below.
                    for (i = 1; i < 32; i++)
                    {
                        if (TGameData.Instance.Get_Item_CC(i) <= 0)
                            continue;

                        TUsed_Item vUsed_Item = new TUsed_Item();
                        vUsed_Item.Id = i;
                        vUsed_Item.Name = TText_Datas.Instance.Get_Item_Name(i);
                        vUsed_Item.Count = (int)TGameData.Instance.Get_Item_CC(i);

                        FItems.Add(vUsed_Item);
                    }

                    if (FItems.Count == 0)
                    {
                        FItems.Add(new TNone_Data());
                    }

                    Scroller.ReloadData();
                }
                else
                {
                    Scroller.ReloadData();
                    Scroller.ScrollPosition = FScrollPosition_ary[2];
                }

                vSpacing = 10F;

                break;

            case "Used_Internal_Forces":

                TUsed_Items_Text_Image.Instance.Show(
                    TText_Datas.Instance.Get_Menu_Text(15));

                if (FItems_List[3] == null)
                    FItems_List[3] = new SmallList<object>();

                FItems = FItems_List[3];
                if (FItems.Count == 0)
                {
                    // Each of seven internal-force flags, when set, adds a title row, that group's
                    // moves and a foot row, in group order. Groups own fixed move ids: group 1 has
                    // moves 1-2, group 2 has 3-5, group 3 has 6-7, group 4 has 8, group 5 has
                    // 9-11, group 6 has 12 and group 7 has 13. With only flags 1 and 4 set, the
                    // list is Title 1, move 1, move 2, Foot, Title 4, move 8, Foot.
                    if (TGameData.Instance.Get_Internal_Forces_Flag(1))
                    {
                        TUsed_Internal_Forces_Title vUsed_Internal_Forces_Title = new TUsed_Internal_Forces_Title();
                        vUsed_Internal_Forces_Title.Id = 1;
                        vUsed_Internal_Forces_Title.Name = TText_Datas.Instance.Get_Internal_Forces_Name(vUsed_Internal_Forces_Title.Id);
                        FItems.Add(vUsed_Internal_Forces_Title);

                        TUsed_Internal_Forces vUsed_Internal_Forces = new TUsed_Internal_Forces();
                        vUsed_Internal_Forces.Id = 1;
                        vUsed_Internal_Forces.Name = TText_Datas.Instance.Get_Moves_Name(vUsed_Internal_Forces.Id);
                        vUsed_Internal_Forces.Value = TGameData.Instance.Get_Moves_MP(vUsed_Internal_Forces.Id);
                        FItems.Add(vUsed_Internal_Forces);

                        vUsed_Internal_Forces = new TUsed_Internal_Forces();
                        vUsed_Internal_Forces.Id = 2;
                        vUsed_Internal_Forces.Name = TText_Datas.Instance.Get_Moves_Name(vUsed_Internal_Forces.Id);
                        vUsed_Internal_Forces.Value = TGameData.Instance.Get_Moves_MP(vUsed_Internal_Forces.Id);
                        FItems.Add(vUsed_Internal_Forces);

                        // The foot row closes the group. GetCellViewSize gives title and foot rows
                        // 64, against 68 for a move row.
                        FItems.Add(new TUsed_Internal_Forces_Foot());
                    }
                    if (TGameData.Instance.Get_Internal_Forces_Flag(2))
                    {
                        TUsed_Internal_Forces_Title vUsed_Internal_Forces_Title = new TUsed_Internal_Forces_Title();
                        vUsed_Internal_Forces_Title.Id = 2;
                        vUsed_Internal_Forces_Title.Name = TText_Datas.Instance.Get_Internal_Forces_Name(vUsed_Internal_Forces_Title.Id);
                        FItems.Add(vUsed_Internal_Forces_Title);

                        TUsed_Internal_Forces vUsed_Internal_Forces = new TUsed_Internal_Forces();
                        vUsed_Internal_Forces.Id = 3;
                        vUsed_Internal_Forces.Name = TText_Datas.Instance.Get_Moves_Name(vUsed_Internal_Forces.Id);
                        vUsed_Internal_Forces.Value = TGameData.Instance.Get_Moves_MP(vUsed_Internal_Forces.Id);
                        FItems.Add(vUsed_Internal_Forces);

                        vUsed_Internal_Forces = new TUsed_Internal_Forces();
                        vUsed_Internal_Forces.Id = 4;
                        vUsed_Internal_Forces.Name = TText_Datas.Instance.Get_Moves_Name(vUsed_Internal_Forces.Id);
                        vUsed_Internal_Forces.Value = TGameData.Instance.Get_Moves_MP(vUsed_Internal_Forces.Id);
                        FItems.Add(vUsed_Internal_Forces);

                        vUsed_Internal_Forces = new TUsed_Internal_Forces();
                        vUsed_Internal_Forces.Id = 5;
                        vUsed_Internal_Forces.Name = TText_Datas.Instance.Get_Moves_Name(vUsed_Internal_Forces.Id);
                        vUsed_Internal_Forces.Value = TGameData.Instance.Get_Moves_MP(vUsed_Internal_Forces.Id);
                        FItems.Add(vUsed_Internal_Forces);

                        FItems.Add(new TUsed_Internal_Forces_Foot());
                    }
                    if (TGameData.Instance.Get_Internal_Forces_Flag(3))
                    {
                        TUsed_Internal_Forces_Title vUsed_Internal_Forces_Title = new TUsed_Internal_Forces_Title();
                        vUsed_Internal_Forces_Title.Id = 3;
                        vUsed_Internal_Forces_Title.Name = TText_Datas.Instance.Get_Internal_Forces_Name(vUsed_Internal_Forces_Title.Id);
                        FItems.Add(vUsed_Internal_Forces_Title);

                        TUsed_Internal_Forces vUsed_Internal_Forces = new TUsed_Internal_Forces();
                        vUsed_Internal_Forces.Id = 6;
                        vUsed_Internal_Forces.Name = TText_Datas.Instance.Get_Moves_Name(vUsed_Internal_Forces.Id);
                        vUsed_Internal_Forces.Value = TGameData.Instance.Get_Moves_MP(vUsed_Internal_Forces.Id);
                        FItems.Add(vUsed_Internal_Forces);

                        vUsed_Internal_Forces = new TUsed_Internal_Forces();
                        vUsed_Internal_Forces.Id = 7;
                        vUsed_Internal_Forces.Name = TText_Datas.Instance.Get_Moves_Name(vUsed_Internal_Forces.Id);
                        vUsed_Internal_Forces.Value = TGameData.Instance.Get_Moves_MP(vUsed_Internal_Forces.Id);
                        FItems.Add(vUsed_Internal_Forces);

                        FItems.Add(new TUsed_Internal_Forces_Foot());
                    }
                    if (TGameData.Instance.Get_Internal_Forces_Flag(4))
                    {
                        TUsed_Internal_Forces_Title vUsed_Internal_Forces_Title = new TUsed_Internal_Forces_Title();
                        vUsed_Internal_Forces_Title.Id = 4;
                        vUsed_Internal_Forces_Title.Name = TText_Datas.Instance.Get_Internal_Forces_Name(vUsed_Internal_Forces_Title.Id);
                        FItems.Add(vUsed_Internal_Forces_Title);

                        TUsed_Internal_Forces vUsed_Internal_Forces = new TUsed_Internal_Forces();
                        vUsed_Internal_Forces.Id = 8;
                        vUsed_Internal_Forces.Name = TText_Datas.Instance.Get_Moves_Name(vUsed_Internal_Forces.Id);
                        vUsed_Internal_Forces.Value = TGameData.Instance.Get_Moves_MP(vUsed_Internal_Forces.Id);
                        FItems.Add(vUsed_Internal_Forces);

                        FItems.Add(new TUsed_Internal_Forces_Foot());
                    }
                    if (TGameData.Instance.Get_Internal_Forces_Flag(5))
                    {
                        TUsed_Internal_Forces_Title vUsed_Internal_Forces_Title = new TUsed_Internal_Forces_Title();
                        vUsed_Internal_Forces_Title.Id = 5;
                        vUsed_Internal_Forces_Title.Name = TText_Datas.Instance.Get_Internal_Forces_Name(vUsed_Internal_Forces_Title.Id);
                        FItems.Add(vUsed_Internal_Forces_Title);

                        TUsed_Internal_Forces vUsed_Internal_Forces = new TUsed_Internal_Forces();
                        vUsed_Internal_Forces.Id = 9;
                        vUsed_Internal_Forces.Name = TText_Datas.Instance.Get_Moves_Name(vUsed_Internal_Forces.Id);
                        vUsed_Internal_Forces.Value = TGameData.Instance.Get_Moves_MP(vUsed_Internal_Forces.Id);
                        FItems.Add(vUsed_Internal_Forces);

                        vUsed_Internal_Forces = new TUsed_Internal_Forces();
                        vUsed_Internal_Forces.Id = 10;
                        vUsed_Internal_Forces.Name = TText_Datas.Instance.Get_Moves_Name(vUsed_Internal_Forces.Id);
                        vUsed_Internal_Forces.Value = TGameData.Instance.Get_Moves_MP(vUsed_Internal_Forces.Id);
                        FItems.Add(vUsed_Internal_Forces);

                        vUsed_Internal_Forces = new TUsed_Internal_Forces();
                        vUsed_Internal_Forces.Id = 11;
                        vUsed_Internal_Forces.Name = TText_Datas.Instance.Get_Moves_Name(vUsed_Internal_Forces.Id);
                        vUsed_Internal_Forces.Value = TGameData.Instance.Get_Moves_MP(vUsed_Internal_Forces.Id);
                        FItems.Add(vUsed_Internal_Forces);

                        FItems.Add(new TUsed_Internal_Forces_Foot());
                    }
                    if (TGameData.Instance.Get_Internal_Forces_Flag(6))
                    {
                        TUsed_Internal_Forces_Title vUsed_Internal_Forces_Title = new TUsed_Internal_Forces_Title();
                        vUsed_Internal_Forces_Title.Id = 6;
                        vUsed_Internal_Forces_Title.Name = TText_Datas.Instance.Get_Internal_Forces_Name(vUsed_Internal_Forces_Title.Id);
                        FItems.Add(vUsed_Internal_Forces_Title);

                        TUsed_Internal_Forces vUsed_Internal_Forces = new TUsed_Internal_Forces();
                        vUsed_Internal_Forces.Id = 12;
                        vUsed_Internal_Forces.Name = TText_Datas.Instance.Get_Moves_Name(vUsed_Internal_Forces.Id);
                        vUsed_Internal_Forces.Value = TGameData.Instance.Get_Moves_MP(vUsed_Internal_Forces.Id);
                        FItems.Add(vUsed_Internal_Forces);

                        FItems.Add(new TUsed_Internal_Forces_Foot());
                    }
                    if (TGameData.Instance.Get_Internal_Forces_Flag(7))
                    {
                        TUsed_Internal_Forces_Title vUsed_Internal_Forces_Title = new TUsed_Internal_Forces_Title();
                        vUsed_Internal_Forces_Title.Id = 7;
                        vUsed_Internal_Forces_Title.Name = TText_Datas.Instance.Get_Internal_Forces_Name(vUsed_Internal_Forces_Title.Id);
                        FItems.Add(vUsed_Internal_Forces_Title);

                        TUsed_Internal_Forces vUsed_Internal_Forces = new TUsed_Internal_Forces();
                        vUsed_Internal_Forces.Id = 13;
                        vUsed_Internal_Forces.Name = TText_Datas.Instance.Get_Moves_Name(vUsed_Internal_Forces.Id);
                        vUsed_Internal_Forces.Value = TGameData.Instance.Get_Moves_MP(vUsed_Internal_Forces.Id);
                        FItems.Add(vUsed_Internal_Forces);

                        FItems.Add(new TUsed_Internal_Forces_Foot());
                    }

                    // Reached only when no flag is set, since every set flag adds at least three
                    // rows.
                    if (FItems.Count == 0)
                    {
                        FItems.Add(new TNone_Data());
                    }

                    Scroller.ReloadData();
                }
                else
                {
                    Scroller.ReloadData();
                    Scroller.ScrollPosition = FScrollPosition_ary[3];
                }

                // Rows in this list get no layout gap. The seven-row example above takes
                // 64+68+68+64+64+68+64 = 460 in height.
                vSpacing = 0F;

                break;
            case "Player_Status":


                TUsed_Items_Text_Image.Instance.Show(
                    TText_Datas.Instance.Get_Menu_Text(16));

                if (FItems_List[4] == null)
                    FItems_List[4] = new SmallList<object>();

                // Status is cleared and rebuilt with fresh objects on every visit, so the values
                // always come from the current game data.
                FItems = FItems_List[4];
                FItems.Clear();

                // Rows carry Ids 1 to 16 in a fixed order, and each Id also picks its label
                // through Get_Player_Status_Text. The spouse rows continue the numbering from 17.
                TPlayer_Status vPlayer_Status;
                vPlayer_Status = new TPlayer_Status();
                vPlayer_Status.Id = 1;
                vPlayer_Status.Name = TText_Datas.Instance.Get_Player_Status_Text(vPlayer_Status.Id);
                vPlayer_Status.Value = TGameData.Instance.Player_Name;
                FItems.Add(vPlayer_Status);


                vPlayer_Status = new TPlayer_Status();
                vPlayer_Status.Id = 2;
                vPlayer_Status.Name = TText_Datas.Instance.Get_Player_Status_Text(vPlayer_Status.Id);
                // Picks the rank text. The martial flag wins outright; otherwise a level below 10
                // gives text 27, 10 to 19 gives 28, and 20 or more gives 29. A player at level 15
                // without the flag gets text 28.
                if (TGameData.Instance.Martial_Flag)
                {
                    vPlayer_Status.Value = TText_Datas.Instance.Get_Player_Status_Text(30);
                }
                else if (TGameData.Instance.Level < 10)
                {
                    vPlayer_Status.Value = TText_Datas.Instance.Get_Player_Status_Text(27);
                }
                else if (TGameData.Instance.Level < 20)
                {
                    vPlayer_Status.Value = TText_Datas.Instance.Get_Player_Status_Text(28);
                }
                else
                {
                    vPlayer_Status.Value = TText_Datas.Instance.Get_Player_Status_Text(29);
                }
                FItems.Add(vPlayer_Status);


                vPlayer_Status = new TPlayer_Status();
                vPlayer_Status.Id = 3;
                vPlayer_Status.Name = TText_Datas.Instance.Get_Player_Status_Text(vPlayer_Status.Id);
                // Formatted as Lv plus the number, so level 7 shows Lv7. The gold row below gets a
                // dollar sign prefix, so 250 shows $250.
                vPlayer_Status.Value = String.Format("Lv{0}", TGameData.Instance.Level);
                FItems.Add(vPlayer_Status);


                vPlayer_Status = new TPlayer_Status();
                vPlayer_Status.Id = 4;
                vPlayer_Status.Name = TText_Datas.Instance.Get_Player_Status_Text(vPlayer_Status.Id);
                vPlayer_Status.Value = String.Format("{0}", TGameData.Instance.Exp);
                FItems.Add(vPlayer_Status);


                vPlayer_Status = new TPlayer_Status();
                vPlayer_Status.Id = 5;
                vPlayer_Status.Name = TText_Datas.Instance.Get_Player_Status_Text(vPlayer_Status.Id);
                vPlayer_Status.Value = String.Format("${0}", TGameData.Instance.Gold);
                FItems.Add(vPlayer_Status);


                vPlayer_Status = new TPlayer_Status();
                vPlayer_Status.Id = 6;
                vPlayer_Status.Name = TText_Datas.Instance.Get_Player_Status_Text(vPlayer_Status.Id);
                vPlayer_Status.Value = String.Format("{0}", TGameData.Instance.Max_HP);
                FItems.Add(vPlayer_Status);


                vPlayer_Status = new TPlayer_Status();
                vPlayer_Status.Id = 7;
                vPlayer_Status.Name = TText_Datas.Instance.Get_Player_Status_Text(vPlayer_Status.Id);
                vPlayer_Status.Value = String.Format("{0}", TGameData.Instance.HP);
                FItems.Add(vPlayer_Status);


                vPlayer_Status = new TPlayer_Status();
                vPlayer_Status.Id = 8;
                vPlayer_Status.Name = TText_Datas.Instance.Get_Player_Status_Text(vPlayer_Status.Id);
                vPlayer_Status.Value = String.Format("{0}", TGameData.Instance.Max_MP);
                FItems.Add(vPlayer_Status);


                vPlayer_Status = new TPlayer_Status();
                vPlayer_Status.Id = 9;
                vPlayer_Status.Name = TText_Datas.Instance.Get_Player_Status_Text(vPlayer_Status.Id);
                vPlayer_Status.Value = String.Format("{0}", TGameData.Instance.MP);
                FItems.Add(vPlayer_Status);


                vPlayer_Status = new TPlayer_Status();
                vPlayer_Status.Id = 10;
                vPlayer_Status.Name = TText_Datas.Instance.Get_Player_Status_Text(vPlayer_Status.Id);
                vPlayer_Status.Value = String.Format("{0}", TGameData.Instance.Get_Player_Power());
                FItems.Add(vPlayer_Status);


                vPlayer_Status = new TPlayer_Status();
                vPlayer_Status.Id = 11;
                vPlayer_Status.Name = TText_Datas.Instance.Get_Player_Status_Text(vPlayer_Status.Id);
                vPlayer_Status.Value = String.Format("{0}", TGameData.Instance.Get_Player_Endurance());
                FItems.Add(vPlayer_Status);


                vPlayer_Status = new TPlayer_Status();
                vPlayer_Status.Id = 12;
                vPlayer_Status.Name = TText_Datas.Instance.Get_Player_Status_Text(vPlayer_Status.Id);
                vPlayer_Status.Value = String.Format("{0}", TGameData.Instance.Get_Player_Speed());
                FItems.Add(vPlayer_Status);


                vPlayer_Status = new TPlayer_Status();
                vPlayer_Status.Id = 13;
                vPlayer_Status.Name = TText_Datas.Instance.Get_Player_Status_Text(vPlayer_Status.Id);
                vPlayer_Status.Value = String.Format("{0}", TGameData.Instance.Get_Player_Attack());
                FItems.Add(vPlayer_Status);


                vPlayer_Status = new TPlayer_Status();
                vPlayer_Status.Id = 14;
                vPlayer_Status.Name = TText_Datas.Instance.Get_Player_Status_Text(vPlayer_Status.Id);
                vPlayer_Status.Value = String.Format("{0}", TGameData.Instance.Get_Player_Dfense());
                FItems.Add(vPlayer_Status);


                vPlayer_Status = new TPlayer_Status();
                vPlayer_Status.Id = 15;
                vPlayer_Status.Name = TText_Datas.Instance.Get_Player_Status_Text(vPlayer_Status.Id);
                // The equipped weapon and armor ids are both turned into names with Get_Arms_Name,
                // the same lookup both equipment lists use.
                vPlayer_Status.Value = TText_Datas.Instance.Get_Arms_Name(TGameData.Instance.Used_Arms);
                FItems.Add(vPlayer_Status);


                vPlayer_Status = new TPlayer_Status();
                vPlayer_Status.Id = 16;
                vPlayer_Status.Name = TText_Datas.Instance.Get_Player_Status_Text(vPlayer_Status.Id);
                vPlayer_Status.Value = TText_Datas.Instance.Get_Arms_Name(TGameData.Instance.Used_Armor);
                
                FItems.Add(vPlayer_Status);

                // With no spouse, a single row with Id 17 shows text 0. Otherwise each spouse i
                // gets a row with Id 17 + i and a value text of its flag plus 21, so two spouses
                // with flags 1 and 3 give rows 17 and 18 showing texts 22 and 24.
                int qty = (int)TGameData.Instance.Get_Spouse_CC();

                if (qty == 0)
                {
                    vPlayer_Status = new TPlayer_Status();
                    vPlayer_Status.Id = 17;
                    vPlayer_Status.Name = TText_Datas.Instance.Get_Player_Status_Text(vPlayer_Status.Id);
                    vPlayer_Status.Value = TText_Datas.Instance.Get_Player_Status_Text(0);
                    FItems.Add(vPlayer_Status);
                }
                else
                {
                    for (int i = 0; i < qty; i++)
                    {
                        vPlayer_Status = new TPlayer_Status();
                        vPlayer_Status.Id = 17 + i;
                        vPlayer_Status.Name = TText_Datas.Instance.Get_Player_Status_Text(vPlayer_Status.Id);
                        vPlayer_Status.Value = TText_Datas.Instance.Get_Player_Status_Text(TGameData.Instance.Get_Spouse_Flag(i) + 21);
                        FItems.Add(vPlayer_Status);
                    }
                }

                Scroller.ReloadData();
                // The status list is not cached, yet its last scroll position is still restored.
                Scroller.ScrollPosition = FScrollPosition_ary[4];
                vSpacing = 10F;
                break;


            case "Admin_Enemy":

                if (FItems_List[5] == null)
                    FItems_List[5] = new SmallList<object>();

                FItems = FItems_List[5];
                // The enemy list is cleared and refilled on each Show.
                FItems.Clear();

                int i_ae = 0;
                TAdmin_Enemy vAdmin_Enemy;

                // Asks for enemies at index 0, 1, 2 and so on until a null comes back; the
                // post-increment advances the index after each call. If index 0 already gives
                // null, the list stays empty, no placeholder is added and the scroller shows no
                // rows.
                while (true)
                {
                    vAdmin_Enemy = TGameData.Instance.Get_Admin_Enemys(i_ae++);
                    if (vAdmin_Enemy == null)
                        break;

                    FItems.Add(vAdmin_Enemy);
                }

                Scroller.ReloadData();
                Scroller.ScrollPosition = FScrollPosition_ary[5];
                vSpacing = 10F;
                break;

            case "Admin_LoadSave":

                if (FItems_List[6] == null)
                    FItems_List[6] = new SmallList<object>();

                FItems = FItems_List[6];
                FItems.Clear();

                // Builds save slot rows 0 to 7 with fresh objects each time. Without the admin
                // flag, the loop stops right after adding slot 3, so ordinary players see 4 slots
                // and admins see 8.
                for (int i = 0; i < 8; i++)
                {
                    TAdmin_LoadSave vAdmin_LoadSave = new TAdmin_LoadSave();
                    vAdmin_LoadSave.Id = i;
                    vAdmin_LoadSave.Name = TGameData.Instance.Get_Slot_Name(vAdmin_LoadSave.Id);

                    FItems.Add(vAdmin_LoadSave);

                    if (i == 3 && !TGameData.Instance.Admin_Flag)
                        break;
                }

                Scroller.ReloadData();
                Scroller.ScrollPosition = FScrollPosition_ary[6];
                vSpacing = 10F;
                break;
        }

        // The scroller's Container child carries a VerticalLayoutGroup, and its spacing is set
        // from the switch's choice on every Show, including one with an unmatched type.
        VerticalLayoutGroup vertical_layout_group = THelper.GetChild_Component<VerticalLayoutGroup>(Scroller.gameObject, "Container");
        vertical_layout_group.spacing = vSpacing;

        // The status image is shown together with every list.
        TStatus_Image.Instance.Show();
    }

    /// <summary>
    /// Only deactivates the GameObject. Lists, selections and scroll positions stay on the object
    /// for the next Show.
    /// </summary>
    public void Hiden()
    {
        this.gameObject.SetActive(false);
    }

    public object Pre_Selected_Admin_Enemy
    {
        get { return FPre_Selected_Admin_Enemy; }
    }

    public object Selected_Admin_Enemy
    {
        get { return FSelected_Admin_Enemy; }
    }
    /// <summary>
    /// A first click on an enemy row records it as the shown and pre-selected enemy and redraws the
    /// visible cells. Clicking the same object again confirms it: combat starts through TMap_Manger
    /// with -1, the enemy's Id and 3, the map fades out and the used-items plane is hidden. The
    /// item must be a TAdmin_Enemy, since the as-cast yields null for anything else before .Id is
    /// read.
    /// </summary>
    public void OnClick_Admin_Enemy(object _item)
    {
        // Comparing two object values checks references, so only the very same instance counts as
        // a repeat click.
        if (FPre_Selected_Admin_Enemy == _item)
        {
            FSelected_Admin_Enemy = _item;

            TMap_Manger.Instance.OnGame_Combat(-1, (_item as TAdmin_Enemy).Id, 3);

            TMap_Contect.Instance.FaderOut();
            TUsed_Items_Plane.Instance.Hiden();
        }
        else
        {
            Info_Admin_Enemy = _item;
            FPre_Selected_Admin_Enemy = _item;

            Scroller.RefreshActiveCellViews();
        }
    }

    public object Pre_Selected_Admin_LoadSave
    {
        get { return FPre_Selected_Admin_LoadSave; }
    }

    public object Selected_Admin_LoadSave
    {
        get { return FSelected_Admin_LoadSave; }
    }
    /// <summary>
    /// Confirming a save slot only records it in FSelected_Admin_LoadSave; nothing is loaded or
    /// saved here and the cells are not redrawn. Show builds new slot objects on every visit, so a
    /// pre-selection from an earlier visit never matches and the first click after reopening always
    /// pre-selects again.
    /// </summary>
    public void OnClick_Admin_LoadSave(object _item)
    {
        if (FPre_Selected_Admin_LoadSave == _item)
        {
            FSelected_Admin_LoadSave = _item;
        }
        else
        {
            Info_Admin_LoadSave = _item;
            FPre_Selected_Admin_LoadSave = _item;
            Scroller.RefreshActiveCellViews();
        }
    }

    #region Used_Arms

    /// <summary>
    /// Public pass-through, so other code can redraw the visible cells after changing data or
    /// selection without holding the scroller.
    /// </summary>
    public void RefreshActiveCellViews()
    {
        Scroller.RefreshActiveCellViews();
    }

    public object Pre_Selected_Used_Arms
    {
        get { return FPre_Selected_Used_Arms; }
    }

    public object Selected_Used_Arms
    {
        get { return FSelected_Used_Arms; }
    }
    /// <summary>
    /// A second click on the same weapon plays the key sound and, if that weapon is not already
    /// equipped, equips it and reports the change in attack. Clicking the weapon that is already
    /// equipped only plays the sound.
    /// </summary>
    public void OnClick_Used_Arms(object _item)
    {
        if (FPre_Selected_Used_Arms == _item)
        {
            FSelected_Used_Arms = _item;

            TUsed_Arms eUsed_Arms = (_item as TUsed_Arms);

            THelper.PlaySound(TMap_Manger.Instance.Press_Key_AudioClip);

            if (TGameData.Instance.Used_Arms != eUsed_Arms.Id)
            {
                // The old weapon id and attack are read before the switch, so the message can name
                // the removed weapon and show the difference.
                int pv = TGameData.Instance.Used_Arms;
                int pp = TGameData.Instance.Get_Player_Attack();

                //使用武器
                TGameData.Instance.Used_Arms = eUsed_Arms.Id;
                
                //更新狀態
                TStatus_Image.Instance.Show();

                // The attack after minus the attack before, with a plus sign only for a gain.
                // Going from 30 to 42 gives +12, from 30 to 25 gives -5 through ToString, and no
                // change gives 0.
                pp = TGameData.Instance.Get_Player_Attack() - pp;

                string ps = pp.ToString();
                if (pp > 0)
                    ps = "+" + pp.ToString();

                // Id 0 is handled as taking the weapon off: the message uses text 32 and names the
                // previous weapon pv. Any other id uses text 31 and the new weapon's name.
                if (eUsed_Arms.Id == 0)
                {
                    TUsed_Items_Text_Image.Instance.Show(
                        TText_Datas.Instance.Get_Menu_Text(32),
                        TText_Datas.Instance.Get_Arms_Name(pv),
                        ps);
                }
                else
                {
                    TUsed_Items_Text_Image.Instance.Show(
                        TText_Datas.Instance.Get_Menu_Text(31),
                        eUsed_Arms.Name,
                        ps);
                }

                Scroller.RefreshActiveCellViews();
            }
        }
        else
        {
            Info_Used_Arms = _item;
            FPre_Selected_Used_Arms = _item;

            Scroller.RefreshActiveCellViews();
        }
    }
    #endregion

    #region Used_Armor
    public object Pre_Selected_Used_Armor
    {
        get { return FPre_Selected_Used_Armor; }
    }

    public object Selected_Used_Armor
    {
        get { return FSelected_Used_Armor; }
    }
    /// <summary>
    /// Mirrors OnClick_Used_Arms for armor, using defense instead of attack and texts 34 and 33 for
    /// removing and equipping.
    /// </summary>
    public void OnClick_Used_Armor(object _item)
    {
        if (FPre_Selected_Used_Armor == _item)
        {
            FSelected_Used_Armor = _item;

            TUsed_Armor eUsed_Armor = (_item as TUsed_Armor);

            THelper.PlaySound(TMap_Manger.Instance.Press_Key_AudioClip);

            if (TGameData.Instance.Used_Armor != eUsed_Armor.Id)
            {
                int pv = TGameData.Instance.Used_Armor;
                int pp = TGameData.Instance.Get_Player_Dfense();

                TGameData.Instance.Used_Armor = eUsed_Armor.Id;
                TStatus_Image.Instance.Show();

                pp = TGameData.Instance.Get_Player_Dfense() - pp;

                string ps = pp.ToString();
                if (pp > 0)
                    ps = "+" + pp.ToString();

                if (eUsed_Armor.Id == 0)
                {
                    TUsed_Items_Text_Image.Instance.Show(
                        TText_Datas.Instance.Get_Menu_Text(34),
                        TText_Datas.Instance.Get_Arms_Name(pv),
                        ps);
                }
                else
                {
                    TUsed_Items_Text_Image.Instance.Show(
                        TText_Datas.Instance.Get_Menu_Text(33),
                        eUsed_Armor.Name,
                        ps);
                }

                Scroller.RefreshActiveCellViews();
            }

            // The visible cells are redrawn on every confirm here, including when the armor was
            // already worn.
            Scroller.RefreshActiveCellViews();
        }
        else
        {
            Info_Used_Armor = _item;
            FPre_Selected_Used_Armor = _item;

            Scroller.RefreshActiveCellViews();
        }
    }
    #endregion

    #region Used_Item
    public object Pre_Selected_Used_Item
    {
        get { return FPre_Selected_Used_Item; }
    }

    public object Selected_Used_Item
    {
        get { return FSelected_Used_Item; }
    }
    /// <summary>
    /// The type test lets a TNone_Data placeholder be pre-selected but never confirmed. On confirm,
    /// the item id picks the outcome, and every id from 1 to 31, the range Show builds, has a case.
    /// </summary>
    public void OnClick_Used_Item(object _item)
    {
        if (FPre_Selected_Used_Item == _item && _item is TUsed_Item)
        {
            FSelected_Used_Item = _item;

            TUsed_Item eUsed_Item = (_item as TUsed_Item);

            switch (eUsed_Item.Id)
            {
                // These ids play the key sound and are passed on to TMap_Manger.OnRpg_Used_Item.
                case 1:
                case 2:
                case 3:
                case 4:
                case 8:
                case 10:
                case 23:
                    THelper.PlaySound(TMap_Manger.Instance.Press_Key_AudioClip);

                    TMap_Manger.Instance.OnRpg_Used_Item(eUsed_Item.Id);
                    break;

                // Ids 5 and 6 only give the error sound and menu text 25 naming the item.
                case 5:
                case 6:
                    THelper.PlaySound(TMap_Manger.Instance.Used_Error_AudioClip);

                    TUsed_Items_Text_Image.Instance.Show(TText_Datas.Instance.Get_Menu_Text(25), eUsed_Item.Name);
                    break;

                // These ids only give the error sound and menu text 27 naming the item.
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                case 18:
                case 19:
                case 21:
                case 22:
                case 25:
                case 26:
                case 27:
                case 28:
                case 29:
                case 30:
                case 31:
                    THelper.PlaySound(TMap_Manger.Instance.Used_Error_AudioClip);

                    TUsed_Items_Text_Image.Instance.Show(TText_Datas.Instance.Get_Menu_Text(27), eUsed_Item.Name);
                    break;

                // On map 0, one item 7 is taken from the count and error text 27 shows. On any
                // other map, the plane is turned off and the dungeon image opens with false, true.
                case 7:
                    if ((int)TGameData.Instance.MapNo == 0)
                    {
                        TGameData.Instance.Add_Item_CC(7, -1);

                        THelper.PlaySound(TMap_Manger.Instance.Used_Error_AudioClip);
                        TUsed_Items_Text_Image.Instance.Show(TText_Datas.Instance.Get_Menu_Text(27), eUsed_Item.Name);
                    }
                    else
                    {
                        THelper.PlaySound(TMap_Manger.Instance.Press_Key_AudioClip);

                        TUsed_Items_Plane.Instance.Off();

                        TDungeons_Image.Instance.Show(false, true);
                    }
                    break;

                // Item 9 is consumed, with the error text, when the current map data type is 2.
                // Elsewhere the plane turns off and the big map opens with false.
                case 9:
                    if (TMap_Manger.Instance.Map_Data.Type == 2)
                    {
                        TGameData.Instance.Add_Item_CC(9, -1);

                        THelper.PlaySound(TMap_Manger.Instance.Used_Error_AudioClip);
                        TUsed_Items_Text_Image.Instance.Show(TText_Datas.Instance.Get_Menu_Text(27), eUsed_Item.Name);
                    }
                    else
                    {
                        THelper.PlaySound(TMap_Manger.Instance.Press_Key_AudioClip);

                        TUsed_Items_Plane.Instance.Off();

                        TBigmap_Image.Instance.Show(false);
                    }
                    break;

                // Like item 7, but nothing is consumed on map 0, and elsewhere the dungeon image
                // opens with true, true.
                case 20:
                    if ((int)TGameData.Instance.MapNo == 0)
                    {
                        THelper.PlaySound(TMap_Manger.Instance.Used_Error_AudioClip);
                        TUsed_Items_Text_Image.Instance.Show(TText_Datas.Instance.Get_Menu_Text(27), eUsed_Item.Name);
                    }
                    else
                    {
                        THelper.PlaySound(TMap_Manger.Instance.Press_Key_AudioClip);

                        TUsed_Items_Plane.Instance.Off();

                        TDungeons_Image.Instance.Show(true, true);
                    }
                    break;

                // On map data type 2, the key sound plays with text 27. Otherwise the error clip
                // plays, the plane turns off and the big map opens with true.
                case 24:
                    if (TMap_Manger.Instance.Map_Data.Type == 2)
                    {
                        THelper.PlaySound(TMap_Manger.Instance.Press_Key_AudioClip);

                        TUsed_Items_Text_Image.Instance.Show(TText_Datas.Instance.Get_Menu_Text(27), eUsed_Item.Name);
                    }
                    else
                    {
                        THelper.PlaySound(TMap_Manger.Instance.Used_Error_AudioClip);

                        TUsed_Items_Plane.Instance.Off();

                        TBigmap_Image.Instance.Show(true);
                    }
                    break;

            }

            // Every outcome ends by redrawing the visible cells.
            Scroller.RefreshActiveCellViews();
        }
        else
        {
            Info_Used_Item = _item;
            FPre_Selected_Used_Item = _item;

            Scroller.RefreshActiveCellViews();
        }
    }
    #endregion

    #region Used_Internal_Forces
    public object Pre_Selected_Used_Internal_Forces
    {
        get { return FPre_Selected_Used_Internal_Forces; }
    }

    public object Selected_Used_Internal_Forces
    {
        get { return FSelected_Used_Internal_Forces; }
    }
    /// <summary>
    /// Same two-click pattern as the other lists, and the item is logged to the Unity console on
    /// every click. On confirm, the item is read as TUsed_Internal_Forces, and the as-cast gives
    /// null for a title or foot row, so the confirmed object must be a move row.
    /// </summary>
    public void OnClick_Used_Internal_Forces(object _item)
    {
        Debug.Log(_item);

        if (FPre_Selected_Used_Internal_Forces == _item)
        {
            FSelected_Used_Internal_Forces = _item;

            TUsed_Internal_Forces eUsed_Internal_Forces = (_item as TUsed_Internal_Forces);

            switch (eUsed_Internal_Forces.Id)
            {
                // These moves cost MP. If current MP is below Get_Moves_MP for the move, text 59
                // shows and nothing is spent. Otherwise the cost is taken, the MP display updates
                // and the move runs; with 20 MP and a cost of 15, MP drops to 5.
                case 1:
                case 3:
                case 4:
                case 12:
                    if (TGameData.Instance.MP < TGameData.Instance.Get_Moves_MP(eUsed_Internal_Forces.Id))
                    {
                        THelper.PlaySound(TMap_Manger.Instance.Used_Error_AudioClip);

                        TUsed_Items_Text_Image.Instance.Show(TText_Datas.Instance.Get_Menu_Text(59), eUsed_Internal_Forces.Name);
                    }
                    else
                    {
                        TGameData.Instance.MP -= TGameData.Instance.Get_Moves_MP(eUsed_Internal_Forces.Id);
                        TStatus_Plane.Instance.Update_MP();

                        TMap_Manger.Instance.OnRpg_Used_Moves(eUsed_Internal_Forces.Id);
                    }
                    break;

                // Move 11 works only on map 0. MP is checked first, then the player's map area:
                // area type 3 moves with true and type 4 with false. MP is deducted only when one
                // of those areas matches. Outside both, and on any other map, text 58 shows and
                // nothing is spent.
                case 11:
                    {
                        if ((int)TGameData.Instance.MapNo == 0)
                        {
                            if (TGameData.Instance.MP < TGameData.Instance.Get_Moves_MP(eUsed_Internal_Forces.Id))
                            {
                                THelper.PlaySound(TMap_Manger.Instance.Used_Error_AudioClip);

                                TUsed_Items_Text_Image.Instance.Show(TText_Datas.Instance.Get_Menu_Text(59), eUsed_Internal_Forces.Name);
                            }
                            else if (TMap_Manger.Instance.Check_In_MapArea_Type(3))
                            {
                                TGameData.Instance.MP -= TGameData.Instance.Get_Moves_MP(eUsed_Internal_Forces.Id);
                                TStatus_Plane.Instance.Update_MP();

                                TMap_Manger.Instance.OnRpg_Moves11_MoveTo(true);
                            }
                            else if (TMap_Manger.Instance.Check_In_MapArea_Type(4))
                            {
                                TGameData.Instance.MP -= TGameData.Instance.Get_Moves_MP(eUsed_Internal_Forces.Id);
                                TStatus_Plane.Instance.Update_MP();

                                TMap_Manger.Instance.OnRpg_Moves11_MoveTo(false);
                            }
                            else
                            {

                                THelper.PlaySound(TMap_Manger.Instance.Used_Error_AudioClip);

                                TUsed_Items_Text_Image.Instance.Show(TText_Datas.Instance.Get_Menu_Text(58), eUsed_Internal_Forces.Name);
                            }
                        }
                        else
                        {
                            THelper.PlaySound(TMap_Manger.Instance.Used_Error_AudioClip);

                            TUsed_Items_Text_Image.Instance.Show(TText_Datas.Instance.Get_Menu_Text(58), eUsed_Internal_Forces.Name);
                        }
                    }
                    break; 

                // Moves 2, 5 to 10 and 13 cannot be used from this menu. Each plays the error clip
                // and shows its own text, from 110 for move 2 through 117 for move 13.
                case 2:
                    THelper.PlaySound(TMap_Manger.Instance.Used_Error_AudioClip);

                    TUsed_Items_Text_Image.Instance.Show(TText_Datas.Instance.Get_Menu_Text(110), eUsed_Internal_Forces.Name);
                    break;

                case 5:
                    THelper.PlaySound(TMap_Manger.Instance.Used_Error_AudioClip);


                    TUsed_Items_Text_Image.Instance.Show(TText_Datas.Instance.Get_Menu_Text(111), eUsed_Internal_Forces.Name);
                    break;

                case 6:
                    THelper.PlaySound(TMap_Manger.Instance.Used_Error_AudioClip);

                    TUsed_Items_Text_Image.Instance.Show(TText_Datas.Instance.Get_Menu_Text(112), eUsed_Internal_Forces.Name);
                    break;

                case 7:
                    THelper.PlaySound(TMap_Manger.Instance.Used_Error_AudioClip);

                    TUsed_Items_Text_Image.Instance.Show(TText_Datas.Instance.Get_Menu_Text(113), eUsed_Internal_Forces.Name);
                    break;

                case 8:
                    THelper.PlaySound(TMap_Manger.Instance.Used_Error_AudioClip);

                    TUsed_Items_Text_Image.Instance.Show(TText_Datas.Instance.Get_Menu_Text(114), eUsed_Internal_Forces.Name);
                    break;

                case 9:
                    THelper.PlaySound(TMap_Manger.Instance.Used_Error_AudioClip);

                    TUsed_Items_Text_Image.Instance.Show(TText_Datas.Instance.Get_Menu_Text(115), eUsed_Internal_Forces.Name);
                    break;

                case 10:
                    THelper.PlaySound(TMap_Manger.Instance.Used_Error_AudioClip);

                    TUsed_Items_Text_Image.Instance.Show(TText_Datas.Instance.Get_Menu_Text(116), eUsed_Internal_Forces.Name);
                    break;

                case 13:
                    THelper.PlaySound(TMap_Manger.Instance.Used_Error_AudioClip);

                    TUsed_Items_Text_Image.Instance.Show(TText_Datas.Instance.Get_Menu_Text(117), eUsed_Internal_Forces.Name);
                    break;

                // Any other id gets the generic text 58.
                default:
                    THelper.PlaySound(TMap_Manger.Instance.Used_Error_AudioClip);

                    TUsed_Items_Text_Image.Instance.Show(TText_Datas.Instance.Get_Menu_Text(58), eUsed_Internal_Forces.Name);
                    break;

            }

            Scroller.RefreshActiveCellViews();
        }
        else
        {
            Info_Used_Internal_Forces = _item;
            FPre_Selected_Used_Internal_Forces = _item;

            Scroller.RefreshActiveCellViews();
        }
    }
    #endregion

    #region IEnhancedScrollerDelegate

    /// <summary>
    /// This tells the scroller the number of cells that should have room allocated. This should be the length of your data array.
    /// </summary>
    /// <param name="scroller">The scroller that is requesting the data size</param>
    /// <returns>The number of cells</returns>
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        // FItems is assigned only by Show, so the scroller must not ask for data before the first
        // Show.
        return FItems.Count;
    }
    /// <summary>
    /// This tells the scroller what the size of a given cell will be. Cells can be any size and do not have
    /// to be uniform. For vertical scrollers the cell size will be the height. For horizontal scrollers the
    /// cell size will be the width.
    /// </summary>
    /// <param name="scroller">The scroller requesting the cell size</param>
    /// <param name="dataIndex">The index of the data that the scroller is requesting</param>
    /// <returns>The size of the cell</returns>
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Row heights by runtime type: 68 for ordinary rows, 64 for the internal-force title and
        // foot rows, and 350 for the placeholder. An unknown type gets 0 and takes no space.
        object item = FItems[dataIndex];

        if (item is TUsed_Arms)
            return 68F;
        else if (item is TUsed_Armor)
            return 68F;
        else if (item is TUsed_Item)
            return 68F;
        else if (item is TNone_Data)
            return 350F;

        else if (item is TUsed_Internal_Forces_Title)
            return 64F;
        else if (item is TUsed_Internal_Forces)
            return 68F;
        else if (item is TUsed_Internal_Forces_Foot)
            return 64F;

        else if (item is TPlayer_Status)
            return 68F;

        else if (item is TAdmin_Enemy)
            return 68F;

        else if (item is TAdmin_LoadSave)
            return 68F;

        return 0F;
    }
    /// <summary>
    /// Gets the cell to be displayed. You can have numerous cell types, allowing variety in your list.
    /// Some examples of this would be headers, footers, and other grouping cells.
    /// </summary>
    /// <param name="scroller">The scroller requesting the cell</param>
    /// <param name="dataIndex">The index of the data that the scroller is requesting</param>
    /// <param name="cellIndex">The index of the list. This will likely be different from the dataIndex if the scroller is looping</param>
    /// <returns>The cell for the scroller to use</returns>
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // Chooses the prefab by the item's runtime type and loads it from Resources under cellview
        // the first time. It then asks the scroller for an instance of that prefab, which
        // EnhancedScroller may hand back recycled, and binds the item with SetData. An item of no
        // listed type returns null.
        object item = FItems[dataIndex];

        if (item is TNone_Data)
        {
            if (FNone_Data_CellView_Prefab == null)
                FNone_Data_CellView_Prefab = Resources.Load<TNone_Data_CellView>(@"cellview/None_Data_CellView");

            var cellView_Used_Arms = scroller.GetCellView(FNone_Data_CellView_Prefab) as TNone_Data_CellView;
            cellView_Used_Arms.SetData(item);

            return cellView_Used_Arms;
        }
        else if (item is TUsed_Arms)
        {
            if (FUsed_Arms_CellView_Prefab == null)
                FUsed_Arms_CellView_Prefab = Resources.Load<TUsed_Arms_CellView>(@"cellview/Used_Arms_CellView");

            var cellView_Used_Arms = scroller.GetCellView(FUsed_Arms_CellView_Prefab) as TUsed_Arms_CellView;
            cellView_Used_Arms.SetData(item);

            return cellView_Used_Arms;
        }
        else if (item is TUsed_Armor)
        {
            if (FUsed_Armor_CellView_Prefab == null)
                FUsed_Armor_CellView_Prefab = Resources.Load<TUsed_Armor_CellView>(@"cellview/Used_Armor_CellView");

            var cellView_Used_Armor = scroller.GetCellView(FUsed_Armor_CellView_Prefab) as TUsed_Armor_CellView;
            cellView_Used_Armor.SetData(item);

            return cellView_Used_Armor;
        }
        else if (item is TUsed_Item)
        {
            if (FUsed_Item_CellView_Prefab == null)
                FUsed_Item_CellView_Prefab = Resources.Load<TUsed_Item_CellView>(@"cellview/Used_Item_CellView");

            var cellView_Used_Item = scroller.GetCellView(FUsed_Item_CellView_Prefab) as TUsed_Item_CellView;
            cellView_Used_Item.SetData(item);

            return cellView_Used_Item;
        }

        else if (item is TUsed_Internal_Forces_Title)
        {
            if (FUsed_Internal_Forces_Title_CellView_Prefab == null)
                FUsed_Internal_Forces_Title_CellView_Prefab = 
                    Resources.Load<TUsed_Internal_Forces_Title_CellView>(@"cellview/Used_Internal_Forces_Title_CellView");

            var cellView_Used_Internal_Forces_Title = 
                scroller.GetCellView(FUsed_Internal_Forces_Title_CellView_Prefab) as TUsed_Internal_Forces_Title_CellView;
            cellView_Used_Internal_Forces_Title.SetData(item);

            return cellView_Used_Internal_Forces_Title;
        }
        else if (item is TUsed_Internal_Forces)
        {
            if (FUsed_Internal_Forces_CellView_Prefab == null)
                FUsed_Internal_Forces_CellView_Prefab = Resources.Load<TUsed_Internal_Forces_CellView>(@"cellview/Used_Internal_Forces_CellView");

            var cellView_Used_Internal_Forces = scroller.GetCellView(FUsed_Internal_Forces_CellView_Prefab) as TUsed_Internal_Forces_CellView;
            cellView_Used_Internal_Forces.SetData(item);

            return cellView_Used_Internal_Forces;
        }
        else if (item is TUsed_Internal_Forces_Foot)
        {
            if (FUsed_Internal_Forces_Foot_CellView_Prefab == null)
                FUsed_Internal_Forces_Foot_CellView_Prefab = Resources.Load<TUsed_Internal_Forces_Foot_CellView>(@"cellview/Used_Internal_Forces_Foot_CellView");

            var cellView_Used_Internal_Forces_Foot = scroller.GetCellView(FUsed_Internal_Forces_Foot_CellView_Prefab) as TUsed_Internal_Forces_Foot_CellView;
            cellView_Used_Internal_Forces_Foot.SetData(item);

            return cellView_Used_Internal_Forces_Foot;
        }

        else if (item is TPlayer_Status)
        {
            if (FPlayer_Status_CellView_Prefab == null)
                FPlayer_Status_CellView_Prefab = Resources.Load<TPlayer_Status_CellView>(@"cellview/Player_Status_CellView");

            var cellView_Player_Status = scroller.GetCellView(FPlayer_Status_CellView_Prefab) as TPlayer_Status_CellView;
            cellView_Player_Status.SetData(item);

            return cellView_Player_Status;
        }
        else if (item is TAdmin_Enemy)
        {
            if (FAdmin_Enemy_CellView_Prefab == null)
                FAdmin_Enemy_CellView_Prefab = Resources.Load<TAdmin_Enemy_CellView>(@"cellview/Admin_Enemy_CellView");

            var cellView_Admin_Enemy = scroller.GetCellView(FAdmin_Enemy_CellView_Prefab) as TAdmin_Enemy_CellView;
            cellView_Admin_Enemy.SetData(item);

            return cellView_Admin_Enemy;
        }
        else if (item is TAdmin_LoadSave)
        {
            if (FAdmin_LoadSave_CellView_Prefab == null)
                FAdmin_LoadSave_CellView_Prefab = Resources.Load<TAdmin_LoadSave_CellView>(@"cellview/Admin_LoadSave_CellView");

            var cellView_Admin_LoadSave = scroller.GetCellView(FAdmin_LoadSave_CellView_Prefab) as TAdmin_LoadSave_CellView;
            cellView_Admin_LoadSave.SetData(item);

            return cellView_Admin_LoadSave;
        }

        return null;
    }

    #endregion

    /// <summary>
    /// Hooked to the scroller in Awake, it takes no action when a cell view becomes visible or
    /// hidden.
    /// </summary>
    private void CellViewVisibilityChanged(EnhancedScrollerCellView cellView)
    {
    }

    /// <summary>
    /// Saves each scroll position in the slot of the list named by FType, using the same indices as
    /// FItems_List, so Show can restore it. An unknown FType stores nothing.
    /// </summary>
    private void ScrollerScrolled(EnhancedScroller scroller, Vector2 val, float scrollPosition)
    {
        switch (FType)
        {
            case "Used_Arms":
                FScrollPosition_ary[0] = scrollPosition;
                break; 
            case "Used_Armor":
                FScrollPosition_ary[1] = scrollPosition;
                break; 
            case "Used_Item":
                FScrollPosition_ary[2] = scrollPosition;
                break; 
            case "Used_Internal_Forces":
                FScrollPosition_ary[3] = scrollPosition;
                break;
            case "Player_Status":
                FScrollPosition_ary[4] = scrollPosition;
                break;
            case "Admin_Enemy":
                FScrollPosition_ary[5] = scrollPosition;
                break;
            case "Admin_LoadSave":
                FScrollPosition_ary[6] = scrollPosition;
                break;
        }
    }
}
