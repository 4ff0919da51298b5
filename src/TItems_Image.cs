/*
 * Runs one scrolling list panel in four modes, buying or selling arms or items, chosen by the type
 * string passed to Show. Each mode has its own slot in four parallel arrays, holding its item
 * list, the previewed item, the confirmed item and the scroll position, and the properties pick
 * the slot from FType. Show rebuilds the mode's list from game data, rebinds the stored selections
 * to the new objects by Id, reloads the scroller and restores the mode's scroll position. A first
 * click on a row previews it, a second click on the same row confirms it and hides the panel, and
 * Cancel clears the confirmed item and hides.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;

public class TItems_Image : MonoBehaviour, IEnhancedScrollerDelegate
{
    /// <summary>
    /// Hidden is Cls_Status.NONE; Show holds -1 while it rebuilds and sets 1 once the panel is
    /// active.
    /// </summary>
    public int Status_Flag;
    public static class Cls_Status // Status_Flag 的值
    {
        public const int NONE = 0; // 非表示
    }

    private EnhancedScroller Scroller;
    private Scrollbar Scrollbar;
    private Button Cancel_Button;

    /// <summary>
    /// One list per mode at indexes 0 to 3, in the same order as the slot arrays below.
    /// </summary>
    private List<SmallList<object>> FItems_List;

    /// <summary>
    /// The item last clicked for preview; Show resets it to null.
    /// </summary>
    public object Info_Item; 
    /// <summary>
    /// The list the scroller reads from; Show points it at the current mode's entry in FItems_List.
    /// </summary>
    private SmallList<object> FItems;
    private object[] FPre_Selected_Item_ary = new object[4];
    private object[] FSelected_Item_ary = new object[4];
    private string FType = string.Empty;

    private TSale_Arms_CellView FSale_Arms_CellView_Prefab;
    private TBuy_Arms_CellView FBuy_Arms_CellView_Prefab;

    private TSale_Item_CellView FSale_Item_CellView_Prefab;
    private TBuy_Item_CellView FBuy_Item_CellView_Prefab;

    /// <summary>
    /// Set by Awake, so it holds the panel that woke last.
    /// </summary>
    static TItems_Image FInstance;
    public static TItems_Image Instance
    {
        get { return FInstance; }
    }

    private float[] FScrollPosition_ary = new float[4];

    public TItems_Image()
    {

    }

    /// <summary>
    /// Slot 0 for Buy_Arms, 1 for Sale_Arms, 2 for Buy_Item; any other type string, Sale_Item
    /// included, uses slot 3.
    /// </summary>
    public object Pre_Selected_Item
    {
        get
        {
            if (FType == "Buy_Arms") { return FPre_Selected_Item_ary[0]; }
            else if (FType == "Sale_Arms") { return FPre_Selected_Item_ary[1]; }
            else if (FType == "Buy_Item") { return FPre_Selected_Item_ary[2]; }
            else { return FPre_Selected_Item_ary[3]; }
        }
        set
        {
            if (FType == "Buy_Arms") { FPre_Selected_Item_ary[0] = value; }
            else if (FType == "Sale_Arms") { FPre_Selected_Item_ary[1] = value; }
            else if (FType == "Buy_Item") { FPre_Selected_Item_ary[2] = value; }
            else { FPre_Selected_Item_ary[3] = value; }
        }
    }

    /// <summary>
    /// Same slot mapping as Pre_Selected_Item; this is the confirmed choice that stays set after
    /// the panel hides.
    /// </summary>
    public object Selected_Item
    {
        get
        {
            if (FType == "Buy_Arms") { return FSelected_Item_ary[0]; }
            else if (FType == "Sale_Arms") { return FSelected_Item_ary[1]; }
            else if (FType == "Buy_Item") { return FSelected_Item_ary[2]; }
            else { return FSelected_Item_ary[3]; }
        }
        set
        {
            if (FType == "Buy_Arms") { FSelected_Item_ary[0] = value; }
            else if (FType == "Sale_Arms") { FSelected_Item_ary[1] = value; }
            else if (FType == "Buy_Item") { FSelected_Item_ary[2] = value; }
            else { FSelected_Item_ary[3] = value; }
        }
    }

    void Awake()
    {
        FInstance = this;

        Cancel_Button = THelper.GetChild_Component<Button>(this.gameObject, "Cancel_Button", true);
        // Cancel clears only the current mode's confirmed item; the preview and other modes' slots
        // are kept.
        Cancel_Button.onClick.AddListener(() =>
        {
            Selected_Item = null;
            Hiden();
        });

        Scroller = THelper.GetChild_Component<EnhancedScroller>(this.gameObject, "Scroller", true);
        Scroller.Delegate = this;
        Scroller.cellViewVisibilityChanged = CellViewVisibilityChanged;
        // Saving the scroll position on every scroll lets each mode come back where it was left.
        Scroller.scrollerScrolled = this.ScrollerScrolled;

        Scrollbar = THelper.GetChild_Component<Scrollbar>(this.gameObject, "Scrollbar", true);

        // One empty list per mode; Show still recreates any entry that has been set to null.
        FItems_List = new List<SmallList<object>>();
        FItems_List.Add(new SmallList<object>());
        FItems_List.Add(new SmallList<object>());
        FItems_List.Add(new SmallList<object>());
        FItems_List.Add(new SmallList<object>());
    }

    void Start()
    {
        
    }

    void Update()
    {

    }

    void Add_Sale_Arms(int _no, float _r, int _count)
    {
        TSale_Arms arms = new TSale_Arms();
        arms = new TSale_Arms();
        arms.Id = _no;
        arms.Name = TText_Datas.Instance.Get_Arms_Name(_no);
        // Price is the base gold times the rate, cut to an int by truncation: base 55 at 0.3 gives
        // 16.5, stored as 16.
        arms.Gold = (int)(TGameData.Instance.Get_Arms_Gold(_no) * _r);
        arms.Count = _count;
        FItems.Add(arms);
    }

    void Add_Buy_Arms(int _no, float _r)
    {
        TBuy_Arms arms = new TBuy_Arms();
        arms = new TBuy_Arms();
        arms.Id = _no;
        arms.Name = TText_Datas.Instance.Get_Arms_Name(_no);
        arms.Gold = (int)(TGameData.Instance.Get_Arms_Gold(_no) * _r);
        FItems.Add(arms);
    }

    void Add_Sale_Item(int _no, float _rate, int _count)
    {
        TSale_Item item = new TSale_Item();
        item = new TSale_Item();
        item.Id = _no;
        item.Name = TText_Datas.Instance.Get_Item_Name(_no);
        item.Gold = (int)(TGameData.Instance.Get_Item_Gold(_no) * _rate);
        item.Count = _count;
        FItems.Add(item);
    }

    void Add_Buy_Item(int _no, float _rate)
    {
        TBuy_Item item = new TBuy_Item();
        item = new TBuy_Item();
        item.Id = _no;
        item.Name = TText_Datas.Instance.Get_Item_Name(_no);
        // With rate 1.25, base 30 gives 37.5, stored as 37.
        item.Gold = (int)(TGameData.Instance.Get_Item_Gold(_no) * _rate);
        FItems.Add(item);
    }

    public string Type
    {
        get { return FType; }
        set { FType = value; }
    }

    public void Show(string _type)
    {
        // FType must be set first, because every slot property used below reads it.
        FType = _type;
        Status_Flag = -1;

        int count;

        // A type string matching no case leaves FItems on whatever list it held before.
        switch (FType)
        {
            case "Buy_Arms":
                if (FItems_List[0] == null)
                {
                    FItems_List[0] = new SmallList<object>();
                }
                FItems = FItems_List[0];
                // The list is cleared and refilled on each Show, so its objects are new and old
                // references into it no longer match by identity.
                FItems.Clear();

                // Stock is fixed per MapNo; a map with no case gets an empty list.
                switch (TGameData.Instance.MapNo)
                {
                    case 2:
                        Add_Buy_Arms(1, 1.0f);
                        Add_Buy_Arms(5, 1.0f);
                        Add_Buy_Arms(19, 1.0f);
                        Add_Buy_Arms(20, 1.0f);
                        break;
                    case 4:
                        Add_Buy_Arms(8, 1.0f);
                        Add_Buy_Arms(12, 1.0f);
                        Add_Buy_Arms(23, 1.0f);
                        Add_Buy_Arms(24, 1.0f);
                        break;
                    case 6:
                        Add_Buy_Arms(9, 1.0f);
                        Add_Buy_Arms(10, 1.0f);
                        Add_Buy_Arms(11, 1.0f);
                        Add_Buy_Arms(25, 1.0f);
                        break;
                    case 10:
                        Add_Buy_Arms(3, 1.0f);
                        Add_Buy_Arms(7, 1.0f);
                        Add_Buy_Arms(15, 1.0f);
                        Add_Buy_Arms(26, 1.0f);
                        break;
                    case 12:
                        Add_Buy_Arms(13, 1.0f);
                        Add_Buy_Arms(14, 1.0f);
                        Add_Buy_Arms(17, 1.0f);
                        Add_Buy_Arms(27, 1.0f);
                        break;
                    case 48:
                        Add_Buy_Arms(2, 1.0f);
                        Add_Buy_Arms(6, 1.0f);
                        Add_Buy_Arms(21, 1.0f);
                        Add_Buy_Arms(22, 1.0f);
                        break;
                }
                break;
            case "Sale_Arms":
                if (FItems_List[1] == null)
                {
                    FItems_List[1] = new SmallList<object>();
                }
                FItems = FItems_List[1];
                FItems.Clear();

                // Arms ids 1 to 28 are scanned and only those with a count above zero are listed,
                // at 0.3 of base price.
                for (int i = 1; i < 29; i++)
                {
                    count = TGameData.Instance.Get_Arms_CC(i);
                    if (count > 0)
                    {
                        Add_Sale_Arms(i, 0.3f, count);
                    }
                }
                break;
            case "Buy_Item":
                if (FItems_List[2] == null)
                {
                    FItems_List[2] = new SmallList<object>();
                }
                FItems = FItems_List[2];
                FItems.Clear();

                switch (TGameData.Instance.MapNo)
                {
                    case 2:
                        Add_Buy_Item(1, 1.0f);
                        Add_Buy_Item(3, 1.0f);
                        Add_Buy_Item(4, 1.2f);
                        Add_Buy_Item(6, 1.1f);
                        break;
                    case 4:
                        Add_Buy_Item(3, 1.1f);
                        Add_Buy_Item(4, 1.2f);
                        Add_Buy_Item(6, 1.1f);
                        Add_Buy_Item(2, 1.1f);
                        break;
                    case 6:
                        Add_Buy_Item(3, 1.2f);
                        Add_Buy_Item(4, 1.2f);
                        Add_Buy_Item(7, 1.2f);
                        Add_Buy_Item(9, 1.2f);
                        break;
                    case 10:
                        Add_Buy_Item(3, 1.2f);
                        Add_Buy_Item(4, 1.5f);
                        Add_Buy_Item(6, 1.1f);
                        Add_Buy_Item(9, 1.5f);
                        break;
                    case 12:
                        Add_Buy_Item(3, 1.25f);
                        Add_Buy_Item(4, 1.25f);
                        Add_Buy_Item(7, 1.25f);
                        Add_Buy_Item(10, 4.0f);
                        break;
                    case 34:
                        Add_Buy_Item(3, 1.0f);
                        Add_Buy_Item(4, 1.0f);
                        Add_Buy_Item(6, 1.0f);
                        Add_Buy_Item(10, 3.0f);
                        break;
                    case 48:
                        Add_Buy_Item(2, 0.9f);
                        Add_Buy_Item(3, 0.9f);
                        Add_Buy_Item(4, 1.2f);
                        Add_Buy_Item(7, 0.9f);
                        break;
                }
                break;
            case "Sale_Item":
                if (FItems_List[3] == null)
                {
                    FItems_List[3] = new SmallList<object>();
                }
                FItems = FItems_List[3];
                FItems.Clear();

                // Item ids 1 to 31 are scanned and only those held are listed, at half the base
                // price.
                for (int i = 1; i < 32; i++)
                {
                    count = TGameData.Instance.Get_Item_CC(i);
                    if (count > 0)
                    {
                        Add_Sale_Item(i, 0.5f, count);
                    }
                }
                break;
        }

        // Rebinds the stored choice to the new object with the same Id, so the reference test in
        // OnClick_Item works on the rebuilt list; with no match the old object stays. The casts
        // rely on the slot holding the same type as the mode's list.
        if (Selected_Item != null)
        {
            for (int i = 0; i < FItems.Count; i++)
            {
                switch (FType)
                {
                    case "Buy_Arms":
                        if ((FItems[i] as TBuy_Arms).Id == (Selected_Item as TBuy_Arms).Id)
                        {
                            Selected_Item = FItems[i];
                        }
                        break;
                    case "Sale_Arms":
                        if ((FItems[i] as TSale_Arms).Id == (Selected_Item as TSale_Arms).Id)
                        {
                            Selected_Item = FItems[i];
                        }
                        break;
                    case "Buy_Item":
                        if ((FItems[i] as TBuy_Item).Id == (Selected_Item as TBuy_Item).Id)
                        {
                            Selected_Item = FItems[i];
                        }
                        break;
                    case "Sale_Item":
                        if ((FItems[i] as TSale_Item).Id == (Selected_Item as TSale_Item).Id)
                        {
                            Selected_Item = FItems[i];
                        }
                        break;
                }                
            }
        }

        // Same rebinding for the previewed item.
        if (Pre_Selected_Item != null)
        {
            for (int i = 0; i < FItems.Count; i++)
            {
                switch (FType)
                {
                    case "Buy_Arms":
                        if ((FItems[i] as TBuy_Arms).Id == (Pre_Selected_Item as TBuy_Arms).Id)
                        {
                            Pre_Selected_Item = FItems[i];
                        }
                        break;
                    case "Sale_Arms":
                        if ((FItems[i] as TSale_Arms).Id == (Pre_Selected_Item as TSale_Arms).Id)
                        {
                            Pre_Selected_Item = FItems[i];
                        }
                        break;
                    case "Buy_Item":
                        if ((FItems[i] as TBuy_Item).Id == (Pre_Selected_Item as TBuy_Item).Id)
                        {
                            Pre_Selected_Item = FItems[i];
                        }
                        break;
                    case "Sale_Item":
                        Debug.Log((FItems[i] as TSale_Item).Id);
                        Debug.Log((Pre_Selected_Item as TSale_Item).Id);

                        if ((FItems[i] as TSale_Item).Id == (Pre_Selected_Item as TSale_Item).Id)
                        {
                            Pre_Selected_Item = FItems[i];
                            Debug.Log(Pre_Selected_Item);
                        }
                        break;
                }
            }
        }

        Info_Item = null;
        // The position is applied after ReloadData so it acts on the reloaded content.
        Scroller.ReloadData();
        Scroller.ScrollPosition = ScrollPosition;
        gameObject.SetActive(true);
        Status_Flag = 1;
    }

    /// <summary>
    /// Only hides; the stored selections and scroll position stay for the next Show.
    /// </summary>
    public void Hiden()
    {
        Status_Flag = Cls_Status.NONE;
        gameObject.SetActive(false);
    }

    public void OnClick_Item(object _item)
    {
        // A reference test: only the object currently previewed counts as a second click.
        if (Pre_Selected_Item == _item)
        {
            //已经选择进入购买 - 选定物品
            Selected_Item = _item;
            Hiden();
        }
        else
        {
            //先示数据
            Info_Item = _item;
            //设定被选择物品
            Pre_Selected_Item = _item;
            //更新刷新格子
            Scroller.RefreshActiveCellViews();
        }
    }

    #region IEnhancedScrollerDelegate implementation
    /// <summary>
    /// Row count comes straight from the current mode's list.
    /// </summary>
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return FItems.Count;
    }

    /// <summary>
    /// Any of the four item types gets a 68-unit row; anything else gets zero height.
    /// </summary>
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        object item = FItems[dataIndex];
        if (item is TSale_Arms)
        {
            return 68.0f;
        }
        else if (item is TBuy_Arms)
        {
            return 68.0f;
        }
        else if (item is TSale_Item)
        {
            return 68.0f;
        }
        else if (item is TBuy_Item)
        {
            return 68.0f;
        }
        else
        {
            return 0.0f;
        }
    }

    /// <summary>
    /// Picks the prefab from the item's runtime type, loads it from Resources on first use and
    /// keeps it in a field, then lets the scroller hand back a cell built from it and binds the
    /// item. An unknown type returns null.
    /// </summary>
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        object item = FItems[dataIndex];
        if (item is TSale_Arms)
        {
            if (FSale_Arms_CellView_Prefab == null)
            {
                FSale_Arms_CellView_Prefab = Resources.Load<TSale_Arms_CellView>("cellview/Sale_Arms_CellView");
            }

            TSale_Arms_CellView cellView = scroller.GetCellView(FSale_Arms_CellView_Prefab) as TSale_Arms_CellView;
            cellView.SetData(item);
            return cellView;
        }
        else if (item is TBuy_Arms)
        {
            if (FBuy_Arms_CellView_Prefab == null)
            {
                FBuy_Arms_CellView_Prefab = Resources.Load<TBuy_Arms_CellView>("cellview/Buy_Arms_CellView");
            }

            TBuy_Arms_CellView cellView = scroller.GetCellView(FBuy_Arms_CellView_Prefab) as TBuy_Arms_CellView;
            cellView.SetData(item);
            return cellView;
        }
        else if (item is TSale_Item)
        {
            if (FSale_Item_CellView_Prefab == null)
            {
                FSale_Item_CellView_Prefab = Resources.Load<TSale_Item_CellView>("cellview/Sale_Item_CellView");
            }

            TSale_Item_CellView cellView = scroller.GetCellView(FSale_Item_CellView_Prefab) as TSale_Item_CellView;
            cellView.SetData(item);
            return cellView;
        }
        else if (item is TBuy_Item)
        {
            if (FBuy_Item_CellView_Prefab == null)
            {
                FBuy_Item_CellView_Prefab = Resources.Load<TBuy_Item_CellView>("cellview/Buy_Item_CellView");
            }

            TBuy_Item_CellView cellView = scroller.GetCellView(FBuy_Item_CellView_Prefab) as TBuy_Item_CellView;
            cellView.SetData(item);
            return cellView;
        }
        return null;
    }

    private void CellViewVisibilityChanged(EnhancedScrollerCellView cellView)
    {

    }

    /// <summary>
    /// Same slot mapping as Pre_Selected_Item.
    /// </summary>
    public float ScrollPosition
    {
        get
        {
            if (FType == "Buy_Arms") { return FScrollPosition_ary[0]; }
            else if (FType == "Sale_Arms") { return FScrollPosition_ary[1]; }
            else if (FType == "Buy_Item") { return FScrollPosition_ary[2]; }
            else { return FScrollPosition_ary[3]; }
        }
        set
        {
            if (FType == "Buy_Arms") { FScrollPosition_ary[0] = value; }
            else if (FType == "Sale_Arms") { FScrollPosition_ary[1] = value; }
            else if (FType == "Buy_Item") { FScrollPosition_ary[2] = value; }
            else { FScrollPosition_ary[3] = value; }
        }
    }

    private void ScrollerScrolled(EnhancedScroller scroller, Vector2 val, float scrollPosition)
    {
        ScrollPosition = scrollPosition;
    }
    #endregion
}
