/*
 * Builds and shows a scrolling pick list of moves, items, arms or armor drawn from TGameData and
 * TText_Datas, and reports the player's choice to TFights_Manger. Show rebuilds one of four lists,
 * hands it to an EnhancedScroller through the delegate methods below, and restores that list's
 * saved scroll offset and selections. Each category keeps its own list, pending pick, confirmed
 * pick and scroll offset in four-slot arrays, and FType chooses the slot. A first click marks an
 * entry as pending; a second click on the same object confirms it, notifies TFights_Manger and
 * hides the panel.
 */
using UnityEngine;


using System.Collections.Generic;

using EnhancedUI;
using EnhancedUI.EnhancedScroller;

/// <summary>
/// Acts as its own scroller delegate, so the scroller asks this object for the row count, the row
/// heights and the cell views.
/// </summary>
public class TFights_Items_Image : MonoBehaviour, IEnhancedScrollerDelegate {
	/// <summary>
	/// Set in Awake; holds the most recently awakened instance.
	/// </summary>
	private static TFights_Items_Image								FInstance = null;
	
	private EnhancedScroller										Scroller;
	private UnityEngine.UI.Scrollbar								Scrollbar;
	/// <summary>
	/// One list per category, in slot order moves 0, items 1, arms 2, armor 3. The lists are reused
	/// and cleared on each Show rather than replaced.
	/// </summary>
	private List<SmallList<object>>									FItems_List = null;
	/// <summary>
	/// The list the scroller currently reads; it points into FItems_List and is set only by Show.
	/// </summary>
	private SmallList<object>										FItems = null;
	private UnityEngine.UI.Button									Cancel_Button;
	
	private TUsed_Moves_CellView									FUsed_Moves_CellView_Prefab = null;
	private TUsed_Forces_CellView									FUsed_Forces_CellView_Prefab = null;
	private TUsed_Item_CellView										FUsed_Item_CellView_Prefab = null;
	private TUsed_Arms_CellView										FUsed_Arms_CellView_Prefab = null;
	private TUsed_Armor_CellView									FUsed_Armor_CellView_Prefab = null;
	private TNone_Data_CellView										FNone_Data_CellView_Prefab = null;
	
	/// <summary>
	/// Per-category entry that was clicked once and is waiting for a second click on the same
	/// object.
	/// </summary>
	private object[]												FPre_Selected_Item_ary = { null, null, null, null, };
	/// <summary>
	/// Per-category entry confirmed by a second click; it persists across Show and Hiden so the
	/// last choice can be found again.
	/// </summary>
	private object[]												FSelected_Item_ary = { null, null, null, null, };
	
	/// <summary>
	/// Starts empty, and any value other than the first three category names maps to slot 3, so the
	/// properties read and write the armor slot until Show or Type sets it.
	/// </summary>
	private string													FType = string.Empty;

	/// <summary>
	/// Last scroll offset per category, kept up to date by ScrollerScrolled and applied again by
	/// Show.
	/// </summary>
	private float[]													FScrollPosition_ary = { 0, 0, 0, 0, };

	public TFights_Items_Image() {
	}

	public static TFights_Items_Image Instance {
		get { return FInstance; }
	}
	
	/// <summary>
	/// Slot mapping: "Used_Moves" gives 0, "Used_Item" gives 1, "Used_Arms" gives 2, and every
	/// other string falls through to 3.
	/// </summary>
	public object	Pre_Selected_Item {
		get {
			if( FType == "Used_Moves" )
				return FPre_Selected_Item_ary[0];
			else if( FType == "Used_Item" )
				return FPre_Selected_Item_ary[1];
			else if( FType == "Used_Arms" )
				return FPre_Selected_Item_ary[2];
			else return FPre_Selected_Item_ary[3];
		}
		
		set {
			if( FType == "Used_Moves" )
				FPre_Selected_Item_ary[0] = value;
			else if( FType == "Used_Item" )
				FPre_Selected_Item_ary[1] = value;
			else if( FType == "Used_Arms" )
				FPre_Selected_Item_ary[2] = value;
			else FPre_Selected_Item_ary[3] = value;
		}
	}

	/// <summary>
	/// Uses the same FType-to-slot mapping as Pre_Selected_Item, so both picks always refer to the
	/// same category.
	/// </summary>
	public object	Selected_Item {
		get {
			if( FType == "Used_Moves" )
				return FSelected_Item_ary[0];
			else if( FType == "Used_Item" )
				return FSelected_Item_ary[1];
			else if( FType == "Used_Arms" )
				return FSelected_Item_ary[2];
			else return FSelected_Item_ary[3];
		}
		
		set {
			if( FType == "Used_Moves" )
				FSelected_Item_ary[0] = value;
			else if( FType == "Used_Item" )
				FSelected_Item_ary[1] = value;
			else if( FType == "Used_Arms" )
				FSelected_Item_ary[2] = value;
			else FSelected_Item_ary[3] = value;
		}
	}

	// Use this for initialization
	void Awake() {
        // The instance and the scroller callbacks are wired in Awake, so Show and the delegate
        // methods rely on Awake having run first.
        FInstance = this;

		Scroller = THelper.GetChild_Component<EnhancedScroller>(gameObject, "Scroller");
		Scroller.Delegate = this;
		Scroller.cellViewVisibilityChanged = CellViewVisibilityChanged;		
		Scroller.scrollerScrolled = ScrollerScrolled;
		
		Scrollbar = THelper.GetChild_Component<UnityEngine.UI.Scrollbar>(gameObject, "Scrollbar");

		// Four empty lists are created up front, one for each category slot.
		FItems_List = new List<SmallList<object>>();
		FItems_List.Add(new SmallList<object>());
		FItems_List.Add(new SmallList<object>());
		FItems_List.Add(new SmallList<object>());
		FItems_List.Add(new SmallList<object>());
		
		Cancel_Button = THelper.GetChild_Component<UnityEngine.UI.Button>(gameObject, "Cancel_Button");
		// Cancel notifies the fight manager before hiding. The pending and confirmed picks are
		// left as they are.
		Cancel_Button.onClick.AddListener(() => {
			TFights_Manger.Instance.OnPlayer_Select_Fight_Enemy_Cancel();
			Hiden();
		});
	}
	
	// Use this for initialization
	void Start() {
	}
	
	// Update is called once per frame
	void Update() {
	}

	/// <summary>
	/// Changing Type switches which slot the selection and scroll properties use, but it does not
	/// rebuild FItems or reload the scroller.
	/// </summary>
	public string Type {
		get { return FType; }
		set { FType = value; }
	}
	
	/// <summary>
	/// Must be called before the scroller asks for rows, because GetNumberOfCells reads FItems.
	/// Each call rebuilds the whole list from current game data, so counts and flags are never
	/// cached between calls.
	/// </summary>
	public void Show(string _type) {
		FType = _type;

		// A type that matches no case leaves FItems as it was, and the code below then works on
		// that previous list.
		switch( FType ) {
		case "Used_Moves": {
			if( FItems_List[0] == null )
				FItems_List[0] = new SmallList<object>();

			FItems = FItems_List[0];
			FItems.Clear();

			// Each enabled internal force adds a header row followed by its fixed move ids. For
			// example, with only flags 1 and 4 set, the list is Force1, Move1, Move2, Force4,
			// Move8.
			if( TGameData.Instance.Get_Internal_Forces_Flag(1) ) {
				TUsed_Forces value_Forces = new TUsed_Forces();
				value_Forces.Id = 1;
				value_Forces.Name = TText_Datas.Instance.Get_Internal_Forces_Name(value_Forces.Id);
				FItems.Add(value_Forces);

				TUsed_Moves value_Move = new TUsed_Moves();
				value_Move.Id = 1;
				value_Move.Name = TText_Datas.Instance.Get_Moves_Name(value_Move.Id);
				value_Move.Value = TGameData.Instance.Get_Moves_MP(value_Move.Id);
				FItems.Add(value_Move);

				value_Move = new TUsed_Moves();
				value_Move.Id = 2;
				value_Move.Name = TText_Datas.Instance.Get_Moves_Name(value_Move.Id);
				value_Move.Value = TGameData.Instance.Get_Moves_MP(value_Move.Id);
				FItems.Add(value_Move);
			}
			
			if( TGameData.Instance.Get_Internal_Forces_Flag(2) ) {
				TUsed_Forces value_Forces = new TUsed_Forces();
				value_Forces.Id = 2;
				value_Forces.Name = TText_Datas.Instance.Get_Internal_Forces_Name(value_Forces.Id);
				FItems.Add(value_Forces);

				TUsed_Moves value_Move = new TUsed_Moves();
				value_Move.Id = 3;
				value_Move.Name = TText_Datas.Instance.Get_Moves_Name(value_Move.Id);
				value_Move.Value = TGameData.Instance.Get_Moves_MP(value_Move.Id);
				FItems.Add(value_Move);

				value_Move = new TUsed_Moves();
				value_Move.Id = 4;
				value_Move.Name = TText_Datas.Instance.Get_Moves_Name(value_Move.Id);
				value_Move.Value = TGameData.Instance.Get_Moves_MP(value_Move.Id);
				FItems.Add(value_Move);

				value_Move = new TUsed_Moves();
				value_Move.Id = 5;
				value_Move.Name = TText_Datas.Instance.Get_Moves_Name(value_Move.Id);
				value_Move.Value = TGameData.Instance.Get_Moves_MP(value_Move.Id);
				FItems.Add(value_Move);
			}
			
			if( TGameData.Instance.Get_Internal_Forces_Flag(3) ) {
				TUsed_Forces value_Forces = new TUsed_Forces();
				value_Forces.Id = 3;
				value_Forces.Name = TText_Datas.Instance.Get_Internal_Forces_Name(value_Forces.Id);
				FItems.Add(value_Forces);

				TUsed_Moves value_Move = new TUsed_Moves();
				value_Move.Id = 6;
				value_Move.Name = TText_Datas.Instance.Get_Moves_Name(value_Move.Id);
				value_Move.Value = TGameData.Instance.Get_Moves_MP(value_Move.Id);
				FItems.Add(value_Move);

				value_Move = new TUsed_Moves();
				value_Move.Id = 7;
				value_Move.Name = TText_Datas.Instance.Get_Moves_Name(value_Move.Id);
				value_Move.Value = TGameData.Instance.Get_Moves_MP(value_Move.Id);
				FItems.Add(value_Move);
			}
			
			if( TGameData.Instance.Get_Internal_Forces_Flag(4) ) {
				TUsed_Forces value_Forces = new TUsed_Forces();
				value_Forces.Id = 4;
				value_Forces.Name = TText_Datas.Instance.Get_Internal_Forces_Name(value_Forces.Id);
				FItems.Add(value_Forces);

				TUsed_Moves value_Move = new TUsed_Moves();
				value_Move.Id = 8;
				value_Move.Name = TText_Datas.Instance.Get_Moves_Name(value_Move.Id);
				value_Move.Value = TGameData.Instance.Get_Moves_MP(value_Move.Id);
				FItems.Add(value_Move);
			}
			
			if( TGameData.Instance.Get_Internal_Forces_Flag(5) ) {
				TUsed_Forces value_Forces = new TUsed_Forces();
				value_Forces.Id = 5;
				value_Forces.Name = TText_Datas.Instance.Get_Internal_Forces_Name(value_Forces.Id);
				FItems.Add(value_Forces);

				TUsed_Moves value_Move = new TUsed_Moves();
				value_Move.Id = 9;
				value_Move.Name = TText_Datas.Instance.Get_Moves_Name(value_Move.Id);
				value_Move.Value = TGameData.Instance.Get_Moves_MP(value_Move.Id);
				FItems.Add(value_Move);

				value_Move = new TUsed_Moves();
				value_Move.Id = 10;
				value_Move.Name = TText_Datas.Instance.Get_Moves_Name(value_Move.Id);
				value_Move.Value = TGameData.Instance.Get_Moves_MP(value_Move.Id);
				FItems.Add(value_Move);
				
				value_Move = new TUsed_Moves();
				value_Move.Id = 11;
				value_Move.Name = TText_Datas.Instance.Get_Moves_Name(value_Move.Id);
				value_Move.Value = TGameData.Instance.Get_Moves_MP(value_Move.Id);
				FItems.Add(value_Move);
			}
			
			if( TGameData.Instance.Get_Internal_Forces_Flag(6) ) {
				TUsed_Forces value_Forces = new TUsed_Forces();
				value_Forces.Id = 6;
				value_Forces.Name = TText_Datas.Instance.Get_Internal_Forces_Name(value_Forces.Id);
				FItems.Add(value_Forces);

				TUsed_Moves value_Move = new TUsed_Moves();
				value_Move.Id = 12;
				value_Move.Name = TText_Datas.Instance.Get_Moves_Name(value_Move.Id);
				value_Move.Value = TGameData.Instance.Get_Moves_MP(value_Move.Id);
				FItems.Add(value_Move);
			}
			
			if( TGameData.Instance.Get_Internal_Forces_Flag(7) ) {
				TUsed_Forces value_Forces = new TUsed_Forces();
				value_Forces.Id = 7;
				value_Forces.Name = TText_Datas.Instance.Get_Internal_Forces_Name(value_Forces.Id);
				FItems.Add(value_Forces);

				TUsed_Moves value_Move = new TUsed_Moves();
				value_Move.Id = 13;
				value_Move.Name = TText_Datas.Instance.Get_Moves_Name(value_Move.Id);
				value_Move.Value = TGameData.Instance.Get_Moves_MP(value_Move.Id);
				FItems.Add(value_Move);
			}
			
			// When no force is enabled, a single placeholder row takes the place of an empty list
			// and is drawn 350 units tall.
			if( FItems.Count == 0 )
				FItems.Add(new TNone_Data());

			Scroller.ReloadData();
			Scroller.ScrollPosition = FScrollPosition_ary[0];
			break;
		}
		
		case "Used_Item": {
			if( FItems_List[1] == null )
				FItems_List[1] = new SmallList<object>();

			FItems = FItems_List[1];
			FItems.Clear();
		
			// Item ids run from 1 to 31, and only those with a count above zero are listed, in id
			// order.
			for( int ii = 1; ii < 32; ii++ ) {
				if( TGameData.Instance.Get_Item_CC(ii) <= 0 )
					continue;

				TUsed_Item value = new TUsed_Item();
				value.Id = ii;
				value.Name = TText_Datas.Instance.Get_Item_Name(ii);
				value.Count = TGameData.Instance.Get_Item_CC(ii);
				FItems.Add(value);
			}

			if( FItems.Count == 0 )
				FItems.Add(new TNone_Data());
			
			Scroller.ReloadData();
			Scroller.ScrollPosition = FScrollPosition_ary[1];
			break;
		}
		
		case "Used_Arms": {
			if( FItems_List[2] == null )
				FItems_List[2] = new SmallList<object>();

			FItems = FItems_List[2];
			FItems.Clear();

			// An arms entry with id 0, count 0 and value 0 is always added first, ahead of the
			// listed arms.
			TUsed_Arms value = new TUsed_Arms();
			value.Id = 0;
			value.Name = TText_Datas.Instance.Get_Arms_Name(value.Id);
			value.Count = 0;
			value.Value = 0;
			FItems.Add(value);
			
			// Ids 1 to 28 are scanned. An id is skipped when its arms type is 0 or when its count
			// is not positive, so the arms list holds only ids of nonzero type.
			for( int ii = 1; ii < 29; ii++ ) {
				if( TGameData.Instance.Get_Arms_Type(ii) == 0 )
					continue;
				else if( TGameData.Instance.Get_Arms_CC(ii) <= 0 )
					continue;
				
				value = new TUsed_Arms();
				value.Id = ii;
				value.Name = TText_Datas.Instance.Get_Arms_Name(ii);
				value.Count = TGameData.Instance.Get_Arms_CC(ii);
				value.Value = TGameData.Instance.Get_Arms_Attack(ii);
				FItems.Add(value);
			}

			if( FItems.Count == 0 )
				FItems.Add(new TNone_Data());

			Scroller.ReloadData();
			Scroller.ScrollPosition = FScrollPosition_ary[2];
			break;
		}
		
		case "Used_Armor": {
			if( FItems_List[3] == null )
				FItems_List[3] = new SmallList<object>();

			FItems = FItems_List[3];
			FItems.Clear();
			
			TUsed_Armor value = new TUsed_Armor();
			value.Id = 0;
			value.Name = TText_Datas.Instance.Get_Arms_Name(value.Id);
			value.Count = 0;
			value.Value = 0;
			FItems.Add(value);
			
			// This is the reverse filter of the arms list: ids of type 1 are skipped. The value
			// shown is the defense, not the attack.
			for( int ii = 1; ii < 29; ii++ ) {
				if( TGameData.Instance.Get_Arms_Type(ii) == 1 )
					continue;
				else if( TGameData.Instance.Get_Arms_CC(ii) <= 0 )
					continue;
				
				value = new TUsed_Armor();
				value.Id = ii;
				value.Name = TText_Datas.Instance.Get_Arms_Name(ii);
				value.Count = TGameData.Instance.Get_Arms_CC(ii);
				value.Value = TGameData.Instance.Get_Armor_Defense(ii);
				FItems.Add(value);
			}

			if( FItems.Count == 0 )
				FItems.Add(new TNone_Data());

			Scroller.ReloadData();
			Scroller.RefreshActiveCellViews();
			Scroller.ScrollPosition = FScrollPosition_ary[3];
			break;
		}
		}
		
		// The lists hold new objects after each rebuild, so the stored pick is swapped for the new
		// entry with the same Id. OnClick_Item compares by reference, and this swap lets it match.
		// If no entry matches, the old object stays. Because the loop does not break, the last
		// match would win.
		if( Selected_Item != null ) {
			for( int ii = 0; ii < FItems.Count; ii++ ) {
				switch( FType ) {
				case "Used_Moves":
					// The type test skips force header rows and the placeholder row, which have no
					// TUsed_Moves Id.
					if( (FItems[ii] is TUsed_Moves) && ((FItems[ii] as TUsed_Moves).Id == (Selected_Item as TUsed_Moves).Id) )
						Selected_Item = FItems[ii];
					break;
					
				case "Used_Item":
					if( (FItems[ii] is TUsed_Item) && ((FItems[ii] as TUsed_Item).Id == (Selected_Item as TUsed_Item).Id) )
						Selected_Item = FItems[ii];
					break;
					
				case "Used_Arms":
					if( (FItems[ii] as TUsed_Arms).Id == (Selected_Item as TUsed_Arms).Id )
						Selected_Item = FItems[ii];
					break;
					
				case "Used_Armor":
					if( (FItems[ii] as TUsed_Armor).Id == (Selected_Item as TUsed_Armor).Id )
						Selected_Item = FItems[ii];
					break;
				}
			}
		}
		
		// Does the same rebinding for the pending pick, so a second click after reopening still
		// counts as a confirmation.
		if( Pre_Selected_Item != null ) {
			for( int ii = 0; ii < FItems.Count; ii++ ) {
				switch( FType ) {
				case "Used_Moves":
					if( (FItems[ii] is TUsed_Moves) && ((FItems[ii] as TUsed_Moves).Id == (Pre_Selected_Item as TUsed_Moves).Id) )
						Pre_Selected_Item = FItems[ii];
					break;
					
				case "Used_Item":
					if( (FItems[ii] is TUsed_Item) && ((FItems[ii] as TUsed_Item).Id == (Pre_Selected_Item as TUsed_Item).Id) )
						Pre_Selected_Item = FItems[ii];
					break;
					
				case "Used_Arms":
					if( (FItems[ii] as TUsed_Arms).Id == (Pre_Selected_Item as TUsed_Arms).Id )
						Pre_Selected_Item = FItems[ii];
					break;
					
				case "Used_Armor":
					if( (FItems[ii] as TUsed_Armor).Id == (Pre_Selected_Item as TUsed_Armor).Id )
						Pre_Selected_Item = FItems[ii];
					break;
				}
			}
		}
		
		// Reloads again now that the picks point at current list objects, then applies the offset
		// saved for this category.
		Scroller.ReloadData();
		Scroller.ScrollPosition = ScrollPosition;
		// The panel is made active only after the data is in place.
		gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Only deactivates the panel. The lists, the picks and the scroll offsets stay for the next
	/// Show.
	/// </summary>
	public void Hiden() {
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Uses reference equality. The first click on an object stores it as pending and redraws the
	/// visible cells. A second click on that same object confirms it, dispatches it by its runtime
	/// type and hides the panel.
	/// </summary>
	public void OnClick_Item(object _item) {
		if( Pre_Selected_Item == _item ) {
			Selected_Item = _item;
			
			// These checks are separate ifs rather than else-ifs, so an object that matches more
			// than one type would trigger each matching call. Only the arms and armor branches
			// play the key sound.
			if( Selected_Item is TUsed_Moves )
				TFights_Manger.Instance.OnPlayer_Moves(Selected_Item as TUsed_Moves);
			
			if( Selected_Item is TUsed_Armor ) {
				THelper.PlaySound(TMap_Manger.Instance.Press_Key_AudioClip);
				TFights_Manger.Instance.OnPlayer_Used_Armor(Selected_Item as TUsed_Armor);
			}
			
			if( Selected_Item is TUsed_Arms ) {
				THelper.PlaySound(TMap_Manger.Instance.Press_Key_AudioClip);
				TFights_Manger.Instance.OnPlayer_Used_Arms(Selected_Item as TUsed_Arms);
			}
			
			if( Selected_Item is TUsed_Item )
				TFights_Manger.Instance.OnPlayer_Used_Item(Selected_Item as TUsed_Item);
			
			Hiden();
		}
		else {
			// Clicking a different entry replaces the pending pick. The visible cells are
			// refreshed so they can reflect the change.
			Pre_Selected_Item = _item;
			Scroller.RefreshActiveCellViews();
		}
	}
	
	/// <summary>
	/// Counts the rows of the current category, including a placeholder row when the list is empty.
	/// </summary>
	public int GetNumberOfCells(EnhancedScroller scroller) {
		return FItems.Count;
	}
	
	/// <summary>
	/// Row heights depend on the entry type: 48 for a force header, 68 for a move, item, arms or
	/// armor row, and 350 for the placeholder.
	/// </summary>
	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex) {
		object obj = FItems[dataIndex];
		
		if( obj is TUsed_Moves )
			return 68;
		else if( obj is TUsed_Forces )
			return 48;
		else if( obj is TUsed_Item )
			return 68;
		else if( obj is TUsed_Arms )
			return 68;
		else if( obj is TUsed_Armor )
			return 68;
		else if( obj is TNone_Data )
			return 350;

		// Returns 0 for any object that is none of the known types.
		return 0;
	}
	
	/// <summary>
	/// Picks the cell prefab by the entry type and passes the object to it through SetData. Each
	/// prefab is loaded from Resources on first use and cached in its field, and the scroller
	/// supplies an instance of it through GetCellView.
	/// </summary>
	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) {
		object obj = FItems[dataIndex];

		if( obj is TUsed_Forces ) {
			// TUsed_Forces is tested before TUsed_Moves, so an object that is both gets the forces
			// view.
			if( FUsed_Forces_CellView_Prefab == null )
				FUsed_Forces_CellView_Prefab = Resources.Load<TUsed_Forces_CellView>("cellview/Used_Forces_CellView");

			TUsed_Forces_CellView cellView = scroller.GetCellView(FUsed_Forces_CellView_Prefab) as TUsed_Forces_CellView;
			cellView.SetData(obj);
			return cellView;
		}
		else if( obj is TUsed_Moves ) {
			if( FUsed_Moves_CellView_Prefab == null )
				FUsed_Moves_CellView_Prefab = Resources.Load<TUsed_Moves_CellView>("cellview/Used_Moves_CellView");

			TUsed_Moves_CellView cellView = scroller.GetCellView(FUsed_Moves_CellView_Prefab) as TUsed_Moves_CellView;
			cellView.SetData(obj);
			return cellView;
		}
		else if( obj is TUsed_Item ) {
			if( FUsed_Item_CellView_Prefab == null )
				FUsed_Item_CellView_Prefab = Resources.Load<TUsed_Item_CellView>("cellview/Used_Item_CellView");

			TUsed_Item_CellView cellView = scroller.GetCellView(FUsed_Item_CellView_Prefab) as TUsed_Item_CellView;
			cellView.SetData(obj);
			return cellView;
		}
		else if( obj is TUsed_Arms ) {
			if( FUsed_Arms_CellView_Prefab == null )
				FUsed_Arms_CellView_Prefab = Resources.Load<TUsed_Arms_CellView>("cellview/Used_Arms_CellView");

			TUsed_Arms_CellView cellView = scroller.GetCellView(FUsed_Arms_CellView_Prefab) as TUsed_Arms_CellView;
			cellView.SetData(obj);
			return cellView;
		}
		else if( obj is TUsed_Armor ) {
			if( FUsed_Armor_CellView_Prefab == null )
				FUsed_Armor_CellView_Prefab = Resources.Load<TUsed_Armor_CellView>("cellview/Used_Armor_CellView");

			TUsed_Armor_CellView cellView = scroller.GetCellView(FUsed_Armor_CellView_Prefab) as TUsed_Armor_CellView;
			cellView.SetData(obj);
			return cellView;
		}
		else if( obj is TNone_Data ) {
			if( FNone_Data_CellView_Prefab == null )
				FNone_Data_CellView_Prefab = Resources.Load<TNone_Data_CellView>("cellview/None_Data_CellView");

			TNone_Data_CellView cellView = scroller.GetCellView(FNone_Data_CellView_Prefab) as TNone_Data_CellView;
			cellView.SetData(obj);
			return cellView;
		}

		// Returns null when the object matches no known type.
		return null;
	}
	
	void CellViewVisibilityChanged(EnhancedScrollerCellView cellView) {
	}

	/// <summary>
	/// Uses the same slot mapping as the selection properties. The setter is driven by scrolling,
	/// and Show reads it to restore the offset.
	/// </summary>
	public float	ScrollPosition {
		get {
			if( FType == "Used_Moves" )
				return FScrollPosition_ary[0];
			else if( FType == "Used_Item" )
				return FScrollPosition_ary[1];
			else if( FType == "Used_Arms" )
				return FScrollPosition_ary[2];
			else return FScrollPosition_ary[3];
		}
		
		set {
			if( FType == "Used_Moves" )
				FScrollPosition_ary[0] = value;
			else if( FType == "Used_Item" )
				FScrollPosition_ary[1] = value;
			else if( FType == "Used_Arms" )
				FScrollPosition_ary[2] = value;
			else FScrollPosition_ary[3] = value;
		}
	}
	
	/// <summary>
	/// Records every scroll movement into the slot of the active category, so each category reopens
	/// where the player left it.
	/// </summary>
	void ScrollerScrolled(EnhancedScroller scroller, Vector2 val, float scrollPosition) {
		ScrollPosition = scrollPosition;
	}
}
