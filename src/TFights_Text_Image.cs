/*
 * Shows the battle message log in an EnhancedScroller. Add_Text fills the $0 to $3 placeholders
 * and queues the string. Update moves at most one queued string every 0.5 seconds into the item
 * list, reloads the scroller, and jumps to the last row on the next frame. The scroller gets the
 * row count, a fixed 48-unit row height and the cell views through the delegate methods.
 * Shake_Position and Reset_Position move the panel around the position captured in Start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using Spine.Unity;

/// <summary>
/// Row data for one log line; this file sets only Text and Fader_Time, and the other fields keep
/// their defaults.
/// </summary>
public class TFights_Text
{
	public class TTag_Data
	{
		public string Tag0 = string.Empty;
		public string Tag1 = string.Empty;
		public string Text = string.Empty;
	}

	public string Text;
	public int Text_Count;
	public int Text_Idx;
	public float Display_Time;
	public List<TTag_Data> Tag_List;

	public float Fader_Time;
}

public class TFights_Text_Image : MonoBehaviour, IEnhancedScrollerDelegate
{
	private static TFights_Text_Image FInstance;

	private EnhancedScroller Scroller;
	private Scrollbar Scrollbar;
	private RectTransform FSelf_RectTransform;
	private Vector2 FAnchoredPosition;

	/// <summary>
	/// Set when a line is added; the jump runs in the next Update, one frame after ReloadData.
	/// </summary>
	private bool FJump_Bottom;
	/// <summary>
	/// Delay before the next queued line may appear; for example, three lines added in one frame
	/// show at about 0, 0.5 and 1.0 seconds.
	/// </summary>
	private float FAdd_Queue_Time;

	private TFights_Text_CellView FFights_Text_CellView_Prefab;

	private Queue<string> FText_Queue = new Queue<string>();
	
	private SmallList<object> FItems = new SmallList<object>();

	void Awake()
	{
		FInstance = this;

		Scroller = THelper.GetChild_Component<EnhancedScroller>(gameObject, "Scroller");
		Scroller.Delegate = this;
		Scroller.cellViewVisibilityChanged = new CellViewVisibilityChangedDelegate(CellViewVisibilityChanged);
		Scroller.scrollerScrolled = new ScrollerScrolledDelegate(ScrollerScrolled);

		Scrollbar = THelper.GetChild_Component<Scrollbar>(gameObject, "Scrollbar");

		FSelf_RectTransform = GetComponent<RectTransform>();
	}

	void OnDestroy()
	{
		FInstance = null;
	}

	void Start()
	{
		FAnchoredPosition = FSelf_RectTransform.anchoredPosition;
	}

	void Update()
	{
		if (FJump_Bottom)
		{
			FJump_Bottom = false;

			Scroller.JumpToDataIndex(FItems.Count - 1, 0f, 0f, true, EnhancedScroller.TweenType.immediate, 0f, null);
		}
		
		if (FAdd_Queue_Time > 0)
		{
			FAdd_Queue_Time -= Time.deltaTime;
		}
		if (FAdd_Queue_Time <= 0)
		{
			FAdd_Queue_Time = 0;
		}
		
		if (FAdd_Queue_Time == 0 && FText_Queue.Count > 0)
		{
			TFights_Text _data = new TFights_Text();
			_data.Text = FText_Queue.Dequeue();

			_data.Fader_Time = 0.25f;

			FItems.Add(_data);

			Scroller.ReloadData();

			FJump_Bottom = true;
			
			FAdd_Queue_Time = 0.5f;
		}
	}
	
	public static TFights_Text_Image Instance
	{
		get
		{
			return FInstance;
		}
	}

	public void Show()
	{
		FItems.Clear();
		gameObject.SetActive(true);
	}

	public void Add_Text(bool _clear, string _str,
		string _str0 = null, string _str1 = null, string _str2 = null, string _str3 = null)
	{
		// Clearing empties the shown rows and drops the delay but leaves FText_Queue alone, so
		// lines queued earlier still appear after the clear.
		if (_clear)
		{
			FItems.Clear();
			FAdd_Queue_Time = 0;
		}

		// A null argument leaves its placeholder as written; for example, "$0 hits $1" with "Hero"
		// and "Slime" becomes "Hero hits Slime".
		if (_str0 != null)
		{
			_str = _str.Replace("$0", _str0);
		}

		if (_str1 != null)
		{
			_str = _str.Replace("$1", _str1);
		}

		if (_str2 != null)
		{
			_str = _str.Replace("$2", _str2);
		}

		if (_str3 != null)
		{
			_str = _str.Replace("$3", _str3);
		}
		
		FText_Queue.Enqueue(_str);
	}

	public void Hiden()
	{
		gameObject.SetActive(false);
	}
	
	public void Shake_Position()
	{
		// Moves the panel up to 10 units each way around the position saved in Start, so Start
		// must have run first.
		FSelf_RectTransform.anchoredPosition = FAnchoredPosition + new Vector2(UnityEngine.Random.Range(-10f, 10f), UnityEngine.Random.Range(-10f, 10f));
	}

	public void Reset_Position()
	{
		FSelf_RectTransform.anchoredPosition = FAnchoredPosition;
	}

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return FItems.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
		return 48f;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
		object _data = FItems[dataIndex];

		if (_data is TFights_Text)
		{
			// The prefab is loaded once and reused for every row.
			if (FFights_Text_CellView_Prefab == null)
			{
				FFights_Text_CellView_Prefab = Resources.Load<TFights_Text_CellView>("cellview/Fights_Text_CellView");
			}

			TFights_Text_CellView cellView = scroller.GetCellView(FFights_Text_CellView_Prefab) as TFights_Text_CellView;
			cellView.SetData(_data);

			return cellView;
		}
		else
		{
			// Only TFights_Text items have a cell view; any other item yields null.
			return null;
		}
    }

    private void CellViewVisibilityChanged(EnhancedScrollerCellView cellView)
    {
    }

	private void ScrollerScrolled(EnhancedScroller scroller, Vector2 val, float scrollPosition)
    {
    }
}
