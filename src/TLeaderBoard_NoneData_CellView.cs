/*
 * Placeholder scroller cell for a leaderboard without rows: Awake finds its label and sets the
 * cell identifier, and Start writes a fixed message into that label.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;

public class TLeaderBoard_NoneData_CellView : EnhancedScrollerCellView {
	public const float			Cell_Hieght = 520f;


	private				bool	FUpdate_Flag;

	private				Text	None_Data_Image_Text;

	private void Awake() {
		this.None_Data_Image_Text = THelper.GetChild_Component<Text>(this.gameObject, "None_Data_Image_Text", true);
		this.cellIdentifier = "TLeaderBoard_NoneData_CellView";
	}

	private void Start() {
		this.None_Data_Image_Text.text = "None Data..";
	}

	private void Update() {

	}


	public void SetData() {
		this.FUpdate_Flag = true;

	}


}
