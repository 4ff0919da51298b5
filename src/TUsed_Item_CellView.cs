using System;
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

public class TUsed_Item_CellView : EnhancedScrollerCellView {
	public const float Cell_Hieght  = 68f;
	Image FSelf_Image;
	Button FSelf_Button;
	Color FDefault_Color;
	Color FDisplay_Color;
	Text[] FText_ary;
	Color[] FText_Color_ary;
	Image[] FImage_ary;
	Color[] FImage_Color_ary;
	float FFader_Time;
	Text Name_Text;
	Text Value_Text;
	float FFade_Time;
	TUsed_Item FData;
	// Use this for initialization
	void Awake () {
		// Identifier the scroller uses to recycle instances of this cell prefab.
		cellIdentifier = "TUsed_Item_CellView";
		Name_Text		= THelper.GetChild_Component<Text>(gameObject, "Name_Text", true);
		Value_Text		= THelper.GetChild_Component<Text>(gameObject, "Value_Text", true);
		
		FSelf_Image			= GetComponent<Image>();
		FDefault_Color		= FSelf_Image.color;
		// Original colors are captured once here as the fade targets. GetComponentsInChildren also
		// returns components on this object itself, so the root Image is in FImage_ary as well,
		// and FaderColor overwrites it last from FDisplay_Color.
		FText_ary		= gameObject.transform.GetComponentsInChildren<Text>();
		FText_Color_ary	= new Color[FText_ary.Length];
		for( int i=0; i<FText_Color_ary.Length; i++ )
			FText_Color_ary[i]	= FText_ary[i].color;
		FImage_ary			= gameObject.transform.GetComponentsInChildren<Image>();
		FImage_Color_ary	= new Color[FImage_ary.Length];
		for( int i=0; i<FImage_Color_ary.Length; i++ )
			FImage_Color_ary[i]	= FImage_ary[i].color;
		FSelf_Button			= GetComponent<Button>();
		// A click sends this row's item to the fight item image while the fight manager is active,
		// and to the used item image otherwise.
		FSelf_Button.onClick.AddListener(delegate(){
			if( TFights_Manger.Instance.gameObject.activeSelf ) {
				TFights_Items_Image.Instance.OnClick_Item(FData);
			}
			else {
				TUsed_Items_Image.Instance.OnClick_Used_Item(FData);
			}
		});
	}
	/// <summary>
	/// Compares by reference with the preselected item of whichever panel is showing, and returns
	/// false when neither panel is active.
	/// </summary>
	bool Is_Selected() {
		if( TUsed_Items_Plane.Instance.gameObject.activeSelf ) {
			return TUsed_Items_Image.Instance.Pre_Selected_Used_Item != null && (object)TUsed_Items_Image.Instance.Pre_Selected_Used_Item == (object)FData;
		}
		else if( TFights_Plane.Instance.gameObject.activeSelf ) {
			return TFights_Items_Image.Instance.Pre_Selected_Item != null && (object)TFights_Items_Image.Instance.Pre_Selected_Item == (object)FData;
		}
		return false;
	}
	void Start () {
	}
	public void SetData(object _data) {
		FData	= _data as TUsed_Item;
		// Starts a 0.25 s fade-in from black, which Update counts down each frame.
		FFader_Time	= 250f/1000f;
		Name_Text.text	= string.Format("{0}", FData.Name);
		Value_Text.text	= string.Format("x{0}", FData.Count);

		Update_Background();
		FaderColor(FFader_Time);
	}
	void Update() {
		if( FFader_Time > 0f ) {
			FFader_Time	-= Time.deltaTime;
			// Clamping to 0 makes the last FaderColor call land exactly on the stored colors.
			if( FFader_Time < 0f ) FFader_Time = 0f;
			FaderColor(FFader_Time);
		}
	}
	void FaderColor(float _t) {
		// Turns the remaining time into a 0..1 ratio: with 0.125 s left it gives 0.5, halfway
		// between the stored color and black.
		_t	/= 250f/1000f;
		for( int i=0; i<FText_ary.Length; i++ ) {
			FText_ary[i].color	= Color.Lerp(FText_Color_ary[i], Color.black, _t);
		}
		for( int i=0; i<FImage_ary.Length; i++ ) {
			FImage_ary[i].color	= Color.Lerp(FImage_Color_ary[i], Color.black, _t);
		}
		FSelf_Image.color	= Color.Lerp(FDisplay_Color, Color.black, _t);
	}
	void Update_Background() {
		// Selected rows show red, and FDisplay_Color also feeds the fade, so the highlight holds
		// during the animation.
		FDisplay_Color	= Is_Selected()? Color.red:FDefault_Color;
		FSelf_Image.color	= FDisplay_Color;
	}
	public override void RefreshCellView()
	{
		Update_Background();
	}
}
