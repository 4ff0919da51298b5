/*
 * Drives an EnhancedScroller as its delegate to list the leaderboard. Cell 0 is a title, followed
 * by one no-data cell when Total_CC is 0, otherwise one cell per row. Row cells fetch their data
 * lazily through TLeaderBoard_Datas.Get_By_Index as the scroller asks for them. When the summary
 * reply event arrives, the busy window is hidden and the scroller reloads; events are subscribed
 * in Start and removed in OnDestroy.
 */
using EnhancedUI.EnhancedScroller;
using System;
using UnityEngine;
using UnityEngine.UI;

public class TLeaderBoard_Image : MonoBehaviour, IEnhancedScrollerDelegate
{


    private static TLeaderBoard_Image FInstance;
    private TLeaderBoard_Data FSelected_Item;

    private EnhancedScroller Scroller;
    private Scrollbar Scrollbar;

    private TLeaderBoard_Title_CellView FLeaderBoard_Title_CellView_Prefab;
    private TLeaderBoard_NoneData_CellView FLeaderBoard_NoneData_CellView_Prefab;

    private TLeaderBoard_Index_CellView FLeaderBoard_Index_CellView_Prefab;


    public static TLeaderBoard_Image Instance
    {
        get
        {
            return FInstance;
        }
    }

    /// <summary>
    /// Setting the selection refreshes the visible cells; Scroller is only set in Awake, so the
    /// setter needs Awake to have run.
    /// </summary>
    public TLeaderBoard_Data Selected_Item
    {
        set
        {
            FSelected_Item = value;

            Scroller.RefreshActiveCellViews();
        }

        get
        {
            return FSelected_Item;
        }
    }

    void Awake()
    {        
        // Instance is null until this object has awoken and again after it is destroyed.
        FInstance = this;
        Scroller = THelper.GetChild_Component<EnhancedScroller>(this.gameObject, "Scroller");
        Scroller.Delegate = this;
        Scroller.cellViewVisibilityChanged = CellViewVisibilityChanged;
        Scroller.scrollerScrolled = ScrollerScrolled;

        Scrollbar = THelper.GetChild_Component<Scrollbar>(this.gameObject, "Scrollbar");

    }

    void OnDestroy()
    {
        TEventArgs.OnEventArgs -= OnEventArgs;

        FInstance = null;
    }

    void OnEventArgs(TEventArgs e)
    {
        switch (e.ID)
        {
            case TEventArgs.IDs.Ret_LeaderBoard_Datas:
                {
                    TBusy_Window.Instance.Hiden();

                    //刷新
                    Scroller.ReloadData();
                    // ReloadData resizes from the new Total_CC first, so the position and refresh
                    // apply to the new cells.
                    Scroller.ScrollPosition = 1;
                    Scroller.RefreshActiveCellViews();

                }
                break;
        }
    }

    // Use this for initialization
    void Start()
    {
        TEventArgs.OnEventArgs += OnEventArgs;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Hiden()
    {
        this.gameObject.SetActive(false);        
    }

    //允許的項目大小
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        // E.g. Total_CC = 3 gives 4 cells: the title plus rows 0 to 2; Total_CC = 0 gives the
        // title plus the no-data cell.
        if(TLeaderBoard_Datas.Instance.Total_CC == 0)
        {
            return 2; //頭一列 , no data
        }
        else
        {
            return TLeaderBoard_Datas.Instance.Total_CC + 1;  //頭一列
        }

    }


    // this function determines the size of the cell based on data index. In our case we just use the index.
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Sizes follow the same choice GetCellView makes for each index: title 280, no-data 520,
        // row 160.
        if(dataIndex == 0)
        {
            return 280f;
        }

        if (TLeaderBoard_Datas.Instance.Total_CC == 0)
        {
            return 520f;
        }

        
        return 160f;
    }

    // this function gets called for each cell that the scroller wants to render
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {

        if (dataIndex == 0)
        {
            if (FLeaderBoard_Title_CellView_Prefab == null)
            {
                // Each prefab is loaded from Resources when first needed and then reused.
                FLeaderBoard_Title_CellView_Prefab = Resources.Load<TLeaderBoard_Title_CellView>("cellview/LeaderBoard_Title_CellView");
            }


            var LCellView = scroller.GetCellView(FLeaderBoard_Title_CellView_Prefab) as TLeaderBoard_Title_CellView;

            LCellView.SetData();

            return LCellView;
        }
        else
        {
            if (TLeaderBoard_Datas.Instance.Total_CC == 0)
            {
                if (FLeaderBoard_NoneData_CellView_Prefab == null)
                {
                    FLeaderBoard_NoneData_CellView_Prefab = Resources.Load<TLeaderBoard_NoneData_CellView>("cellview/LeaderBoard_NoneData_CellView");
                }


                var LCellView = scroller.GetCellView(FLeaderBoard_NoneData_CellView_Prefab) as TLeaderBoard_NoneData_CellView;

                LCellView.SetData();

                return LCellView;
            }
            else
            {
                // The cell index is one past the row index because of the title; this lookup may
                // send a request for the row.
                TLeaderBoard_Data LItem = TLeaderBoard_Datas.Instance.Get_By_Index(dataIndex - 1);

                if (FLeaderBoard_Index_CellView_Prefab == null)
                {
                    FLeaderBoard_Index_CellView_Prefab = Resources.Load<TLeaderBoard_Index_CellView>("cellview/LeaderBoard_Index_CellView");
                }

                var LCellView = scroller.GetCellView(FLeaderBoard_Index_CellView_Prefab) as TLeaderBoard_Index_CellView;
                LCellView.SetData(LItem);

                return LCellView;
            }
        }
    }

    private void CellViewVisibilityChanged(EnhancedScrollerCellView cellView)
    {

    }

    private void ScrollerScrolled(EnhancedScroller scroller, Vector2 val, float scrollPosition)
    {

    }
}
