/*
 * Singleton list panel that acts as the scroller's data source and holds the selected enemy id.
 * Awake registers the instance and the scroller callbacks. Show builds rows of three ids and
 * reloads the scroller. Cells read Selected_Id to highlight themselves and call OnClick_Item,
 * which redraws the visible cells.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;

public class TEnemy_Illustrations_Image : MonoBehaviour,IEnhancedScrollerDelegate
{
    static TEnemy_Illustrations_Image FInstance = null;

	EnhancedScroller Scroller;
	Scrollbar Scrollbar;
	float FCell_Hieght;

	int FSelected_Id = 0;

	float FScrollPosition = 0;
	TEnemy_Illustrations_CellView FEnemy_Illustrations_CellView_Prefab;

	SmallList<object> FItems = new SmallList<object>();

    public static TEnemy_Illustrations_Image Instance
    {
        get
        {
            return FInstance;
        }
    }

    void Awake()
    {
        FInstance = this;

		Scroller = THelper.GetChild_Component<EnhancedScroller> (gameObject, "Scroller", true);
		Scroller.Delegate = this;
		Scroller.cellViewVisibilityChanged = CellViewVisibilityChanged;
		Scroller.scrollerScrolled = ScrollerScrolled;

		Scrollbar = THelper.GetChild_Component<Scrollbar> (gameObject, "Scrollbar", true);
    }

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Show()
	{
		gameObject.SetActive (true);

		TEnemy_Illustrations item = null;
		FItems.Clear ();
		// j advances by 3 per row: 1, 4, …, 55. That gives 19 rows, and the last row is 55, 56, 0.
		for (int j = 1; j < 57; ) 
		{
			item = new TEnemy_Illustrations ();
			// The guard only matters in the last row, where j reaches 57 and the slot is left
			// empty (0).
			item.Id0 = j < 57 ? j : 0; j++;
			item.Id1 = j < 57 ? j : 0; j++;
			item.Id2 = j < 57 ? j : 0; j++;
			FItems.Add (item);
		}

		// The scroller rebuilds from FItems and returns to the start of the list.
		Scroller.ReloadData (0);
	}

	public void Hiden()
	{
		gameObject.SetActive (false);
	}

	public int Selected_Id
	{
		get
		{
			return FSelected_Id;
		}
	}

	public void OnClick_Item(int _id)
	{
		FSelected_Id = _id;
		// Visible cells get RefreshCellView, so the red highlight moves to the clicked slot.
		Scroller.RefreshActiveCellViews ();
	}

	#region IEnhancedScrollerDelegate Members
	
	public int GetNumberOfCells(EnhancedScroller scroller)
	{
		return FItems.Count;
	}
	
	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
	{
		// The height is read once from the scroller's rect, so each row is as tall as the scroller
		// itself. A cached value of 0 means it is read again on the next call.
		if (FCell_Hieght == 0f) 
		{
			FCell_Hieght = Scroller.gameObject.GetComponent<RectTransform> ().rect.height;
		}

		return FCell_Hieght;
	}
	
	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		object Data = FItems [dataIndex];

		if (Data is TEnemy_Illustrations) 
		{
			if (FEnemy_Illustrations_CellView_Prefab == null) 
			{
				FEnemy_Illustrations_CellView_Prefab = Resources.Load<TEnemy_Illustrations_CellView> ("cellview/Enemy_Illustrations_CellView");
			}
			// The scroller hands back either a pooled instance or a new one, and SetData rebinds
			// it to this row.
			TEnemy_Illustrations_CellView cellView = scroller.GetCellView (FEnemy_Illustrations_CellView_Prefab) as TEnemy_Illustrations_CellView;
			cellView.SetData (Data);
			return cellView;
		}

		return null;
	}
	
	#endregion
	
	private void CellViewVisibilityChanged(EnhancedScrollerCellView cellView)
	{
	}
	
	private void ScrollerScrolled(EnhancedScroller scroller, Vector2 val, float scrollPosition)
	{
		FScrollPosition = scrollPosition;
	}
}
