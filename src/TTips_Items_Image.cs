/*
 * Builds and drives the scrolling tips list of game events, acting as the EnhancedScroller
 * delegate and as the singleton that row cells call back into. Show rebuilds a flat list of title,
 * description and map rows from the event flags, reloads the scroller and then restores the last
 * scroll position or jumps to the newest triggered event. OnClick_Item turns a click on any row
 * into selection of that event's title row and refreshes the visible cells, which read
 * Selected_Item to decide their highlight.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

public class TTips_Items_Image : MonoBehaviour, IEnhancedScrollerDelegate
{

    private static TTips_Items_Image FInstance;
    private SmallList<object> FItems = new SmallList<object>();
    private EnhancedScroller Scroller;
    private Scrollbar Scrollbar;
    /// <summary>
    /// -1 means the scroller has not reported a position yet; ScrollerScrolled overwrites it on
    /// each scroll.
    /// </summary>
    private float FScrollPosition = -1;

    /// <summary>
    /// Only ever set to a TTips_Title from FItems; Show does not clear it, so a selection carries
    /// over by id into a rebuilt list.
    /// </summary>
    private object FSelected_Item;

    private TTips_Title_CellView FTips_Title_CellView_Prefab;
    private TTips_CellView FTips_CellView_Prefab;
    private TTips_Foot_CellView FTips_Foot_CellView_Prefab;

    public static TTips_Items_Image Instance
    {
        get
        {
            return FInstance;
        }
    }

    private void Awake()
    {
        FInstance = this;
        Scroller = THelper.GetChild_Component<EnhancedScroller>(gameObject, "Scroller");
        Scroller.Delegate = this;
        Scroller.cellViewVisibilityChanged = CellViewVisibilityChanged;
        Scroller.scrollerScrolled = ScrollerScrolled;

        Scrollbar = THelper.GetChild_Component<Scrollbar>(gameObject, "Scrollbar");
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Show()
    {
        gameObject.SetActive(true);

        FItems.Clear();

        TTips_Title Title;
        TTips Tips;
        TTips_Foot Tips_Foot;

        int Flag = 0;
        // Event ids 0 to 60 are scanned, and non-admins skip events with flag 0. Each kept event
        // gives a title row, a description row only when the flag is positive, and a map row; e.g.
        // flag -1 gives 2 rows with the Get_Event_Name0 title, and flag 1 gives 3 rows with the
        // Get_Event_Name1 title.
        for( int i = 0; i < 61; i ++ )
        {
            Flag = TGameData.Instance.Get_Events_Flag(i);
            if (!TGameData.Instance.Admin_Flag && Flag == 0)
            {
                continue;
            }

            Title = new TTips_Title();
            Title.Id = i;
            if(Flag < 0)
            {
                Title.Title = TText_Datas.Instance.Get_Event_Name0(i);
            }
            else
            {
                Title.Title = TText_Datas.Instance.Get_Event_Name1(i);
            }
            Title.Flag = Flag;
            FItems.Add(Title);

            if (Flag > 0)
            {
                Tips = new TTips();
                Tips.Id = i;
                Tips.Doc = TText_Datas.Instance.Get_Event_Doc(i);
                FItems.Add(Tips);
            }

            Tips_Foot = new TTips_Foot();
            Tips_Foot.Id = i;
            Tips_Foot.Map_Name = TText_Datas.Instance.Get_Event_Map_Name(i);
            FItems.Add(Tips_Foot);

        }

        // The row list is filled before ReloadData, which reads counts, sizes and cells through
        // the delegate methods below.
        Scroller.ReloadData(0);

        if (FScrollPosition >= 0)
        {
            Scroller.ScrollPosition = FScrollPosition;
        }
        else
        {
            int Id = -1;
            // Searches from the end for the last title whose event flag is -1 and jumps there; if
            // there is none, the scroller keeps the position ReloadData gave it.
            for( int i = FItems.Count - 1; i >= 0; i -- )
            {
                object Item = FItems[i];
                if (Item is TTips_Title)
                {
                    Title = (Item as TTips_Title);
                    if( TGameData.Instance.Get_Events_Flag(Title.Id) == -1 )
                    {
                        Id = i;
                        break;
                    }
                }

            }
            if( Id >= 0 )
            {
                Scroller.JumpToDataIndex(Id);
            }
            
        }
    }

    public void Hiden()
    {
        gameObject.SetActive(false);
    }

    public object Selected_Item
    {
        get
        {
            return FSelected_Item;
        }
    }

    public void OnClick_Item(object _item)
    {
        // Rows of any other type fall back to id 0. For example, clicking the map row of event 7
        // selects the title row with id 7; if no title has that id, the selection stays as it was.
        int Id = 0;
        if(_item is TTips_Title)
        {
            Id = (_item as TTips_Title).Id;
        }
        else if(_item is TTips)
        {
            Id = (_item as TTips).Id;
        }
        else if(_item is TTips_Foot)
        {
            Id = (_item as TTips_Foot).Id;
        }

        for (int i = 0; i < FItems.Count; i++)
        {
            if (FItems[i] is TTips_Title && (FItems[i] as TTips_Title).Id == Id)
            {
                FSelected_Item = FItems[i];
            }
        }
        // Redraws the visible cells so each one recomputes its highlight against the new
        // selection.
        Scroller.RefreshActiveCellViews();
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return FItems.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        object Item = FItems[dataIndex];
        if( Item is TTips_Title)
        {
            // Title rows are 64 high, description and map rows use their cell views' constants
            // (128 and 64), and unknown items get 0.
            return 64f;
        }
        if (Item is TTips)
        {
            return TTips_CellView.Cell_Hieght;
        }
        if (Item is TTips_Foot)
        {
            return TTips_Foot_CellView.Cell_Hieght;
        }
        return 0;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        object Item = FItems[dataIndex];
        if (Item is TTips_Title)
        {
            // Each prefab is loaded from Resources the first time its row type is needed and is
            // cached for later calls; the scroller then supplies a recycled or new cell that
            // SetData rebinds.
            if( FTips_Title_CellView_Prefab == null )
            {
                FTips_Title_CellView_Prefab = Resources.Load<TTips_Title_CellView>("cellview/Tips_Title_CellView");
            }
            TTips_Title_CellView Cell_View = scroller.GetCellView(FTips_Title_CellView_Prefab) as TTips_Title_CellView;
            Cell_View.SetData(Item);
            return Cell_View;
        }
        if (Item is TTips)
        {
            if( FTips_CellView_Prefab == null )
            {
                FTips_CellView_Prefab = Resources.Load<TTips_CellView>("cellview/Tips_CellView");
            }
            TTips_CellView Cell_View = scroller.GetCellView(FTips_CellView_Prefab) as TTips_CellView;
            Cell_View.SetData(Item);
            return Cell_View;
        }
        if (Item is TTips_Foot)
        {
            if( FTips_Foot_CellView_Prefab == null )
            {
                FTips_Foot_CellView_Prefab = Resources.Load<TTips_Foot_CellView>("cellview/Tips_Foot_CellView");
            } 
            TTips_Foot_CellView Cell_View = scroller.GetCellView(FTips_Foot_CellView_Prefab) as TTips_Foot_CellView;
            Cell_View.SetData(Item);
            return Cell_View;
        }
        return null;
    }

    private void CellViewVisibilityChanged(EnhancedScrollerCellView cellView)
    {
        // 這個方法是當CELLVIEW將會在SCROLLVIEW當中顯示時，會被呼叫到的
    }

    //方法調用,當這個SCROLLVIEW變化的時候被調用,會傳遞參數
    private void ScrollerScrolled(EnhancedScroller scroller, Vector2 val, float scrollPosition)
    {
        FScrollPosition = scrollPosition;
    }
}
