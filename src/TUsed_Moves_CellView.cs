/*
 * Shows one used move's name and value as a scroller cell, fades its texts and images in from
 * black over a quarter second after data arrives, and paints its background red while that move is
 * the pre-selected item. Awake caches the starting colors that the fade blends back to, so SetData
 * must run after Awake.
 */
using System;
using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;
using UnityEngine;

public class TUsed_Moves_CellView : EnhancedScrollerCellView {
	public const float Cell_Hieght = 68.0f;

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
	Text	Value_Text;

	float FFade_Time;

	TUsed_Moves FData;

	private void Awake () {
		cellIdentifier = "TUsed_Moves_CellView";
		Name_Text = THelper.GetChild_Component<Text>( gameObject, "Name_Text", true);
		Value_Text = THelper.GetChild_Component<Text>( gameObject, "Value_Text", true);

		FSelf_Image = GetComponent<Image>();
		FDefault_Color = FSelf_Image.color;

		// The cell's own Image is also in the image list, but FaderColor writes FSelf_Image last,
		// so the background ends on FDisplay_Color.
		FText_ary = transform.GetComponentsInChildren<Text>();
		FText_Color_ary = new Color[ FText_ary.Length];
		for ( int i = 0; i < FText_Color_ary.Length; i++) {
			FText_Color_ary[i] = FText_ary[i].color;
		}

		FImage_ary = transform.GetComponentsInChildren<Image>();
		FImage_Color_ary = new Color[ FImage_ary.Length];
		for ( int i = 0; i < FImage_Color_ary.Length; i++) {
			FImage_Color_ary[i] = FImage_ary[i].color;
		}

		FSelf_Button = GetComponent<Button>();
		FSelf_Button.onClick.AddListener( delegate() {
			TFights_Items_Image.Instance.OnClick_Item( FData);
        });
	}

	bool Is_Selected() {
		// The object cast makes this a reference identity check.
		bool Result = ( TFights_Items_Image.Instance.Pre_Selected_Item != null) && ( TFights_Items_Image.Instance.Pre_Selected_Item == (object)FData);
		return Result;
	}

	void Start () {
	}

	public void SetData( System.Object _data) {

		FData = _data as TUsed_Moves;
		FFader_Time = 0.25f;

		Name_Text.text = string.Format( "{0}", FData.Name);
		Value_Text.text = string.Format( "-{0}", FData.Value);
		Update_Background();
		FaderColor( FFader_Time);
	}

	// Update is called once per frame
	void Update () {

		if ( FFader_Time > 0) {
			FFader_Time -= Time.deltaTime;
			if ( FFader_Time < 0) {
				// Clamping lets the last call land exactly on the cached colors.
				FFader_Time = 0;
			}
			FaderColor( FFader_Time);
		}
	}

	void FaderColor( float _t) {
		// Turns remaining time into a blend weight: 0.25 s gives 1 (black), 0.125 gives 0.5, 0
		// gives the original colors.
		_t /= 0.25f;

		for ( int i = 0; i < FText_ary.Length; i++) {
			FText_ary[i].color = Color.Lerp( FText_Color_ary[i], Color.black, _t);
		}

		for ( int i = 0; i < FImage_ary.Length; i++) {
			FImage_ary[i].color = Color.Lerp( FImage_Color_ary[i], Color.black, _t);
		}
		FSelf_Image.color = Color.Lerp( FDisplay_Color, Color.black, _t);
	}

	void Update_Background() {
        FDisplay_Color = Is_Selected() ? Color.red : FDefault_Color;
		FSelf_Image.color = FDisplay_Color;
	}

	public override void RefreshCellView()
	{
		// This sets the background directly and does not restart the fade.
		Update_Background();
	}
}
