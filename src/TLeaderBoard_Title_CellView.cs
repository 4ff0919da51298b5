/*
 * Renders the header cell that shows the local owner's own rank above the leaderboard list.
 * SetData only raises FUpdate_Flag. The next Update reads the owner and rank fields from TUsers,
 * shows either the full rank line or a no-data text, and starts a 0.25 s fade in from black. The
 * fade covers every Text and Image under the cell, with the background blended separately from its
 * captured colour.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;


public class TLeaderBoard_Title_CellView : EnhancedScrollerCellView {
	public Sprite[] Winner_Sprite_ary;




	private				bool	FUpdate_Flag;
	public const float			Cell_Hieght = 280f;


	private				Image 		Bg_Image;
	private				Color		FBg_Image_Color;

	private				Text		Rank_Label_Text;
	private				Text		Index_Text;
	private				TProFile_Image ProFile_Image;
	private				Text		NickName_Text;
	private				Text		Level_Text;
	private				Text		DateTime_Text;

	private				Image		Rank_Group;
	private				Image		Winner_Image;
	private				Text		NoneData_Text;

	private				TFlag_Image	Flag_Image;

	private				Text[]		FText_ary;
	private				Color[]		FText_Color_ary;
	private				Image[]		FImage_ary;
	private				Color[]		FImage_Color_ary;


	private				GameObject	Spouse_Group;
	private				Image		Spouse_Image1;
	private				Image		Spouse_Image2;
	private				Image		Spouse_Image3;
	private				Image		Spouse_Image4;
	private				Image		Spouse_Image5;


	private				float		FFader_Time;


	private void Awake() {
		this.Bg_Image = THelper.GetChild_Component<Image>(this.gameObject, "Bg_Image", true);
		this.FBg_Image_Color = this.Bg_Image.color;


		this.cellIdentifier = "TLeaderBoard_Title_CellView";

		this.Rank_Group = THelper.GetChild_Component<Image>(this.gameObject, "Rank_Group", true);
		this.NoneData_Text = THelper.GetChild_Component<Text>(this.gameObject, "NoneData_Text", true);
		this.Rank_Label_Text = THelper.GetChild_Component<Text>(this.gameObject, "Rank_Label_Text", true);
		this.Index_Text = THelper.GetChild_Component<Text>(this.gameObject, "Index_Text", true);
		this.ProFile_Image = THelper.GetChild_Component<TProFile_Image>(this.gameObject, "ProFile_Image", true);
		this.NickName_Text = THelper.GetChild_Component<Text>(this.gameObject, "NickName_Text", true);
		this.Level_Text = THelper.GetChild_Component<Text>(this.gameObject, "Level_Text", true);
		this.Flag_Image = THelper.GetChild_Component<TFlag_Image>(this.gameObject, "Flag_Image", true);
		this.Winner_Image = THelper.GetChild_Component<Image>(this.gameObject, "Winner_Image", true);



		this.Spouse_Image1 = THelper.GetChild_Component<Image>(this.gameObject, "Spouse_Image1", true);
		this.Spouse_Image2 = THelper.GetChild_Component<Image>(this.gameObject, "Spouse_Image2", true);
		this.Spouse_Image3 = THelper.GetChild_Component<Image>(this.gameObject, "Spouse_Image3", true);
		this.Spouse_Image4 = THelper.GetChild_Component<Image>(this.gameObject, "Spouse_Image4", true);
		this.Spouse_Image5 = THelper.GetChild_Component<Image>(this.gameObject, "Spouse_Image5", true);


		this.DateTime_Text = THelper.GetChild_Component<Text>(this.gameObject, "DateTime_Text", true);

		this.Spouse_Group = THelper.GetChild_GameObject(this.gameObject, "Spouse_Group", true);


		// Searches the whole cell, so Bg_Image is in FImage_ary too, and FaderColor skips it
		// there. Inactive objects are not collected.
		this.FText_ary = this.transform.GetComponentsInChildren<Text>();
		this.FText_Color_ary = new Color[this.FText_ary.Length];
		for (int I = 0; I < this.FText_Color_ary.Length; I++) {
			this.FText_Color_ary[I] = this.FText_ary[I].color;
		}

		this.FImage_ary = this.transform.GetComponentsInChildren<Image>();
		this.FImage_Color_ary = new Color[this.FImage_ary.Length];
		for (int I = 0; I < this.FImage_Color_ary.Length; I++) {
			this.FImage_Color_ary[I] = this.FImage_ary[I].color;
		}
	}

	private void Start() {
		// The rank line stays hidden until the first SetData is handled in Update.
		this.Rank_Group.gameObject.SetActive(false);
		this.Rank_Label_Text.text = TText_Datas.Instance.Get_Menu_Text(83);
	}


	private void Update() {
		if (this.FUpdate_Flag == true) {
			this.FUpdate_Flag = false;


			TUser User = TUsers.Instance.Owner;
			// Without an owner, the rank group is hidden and no fade is started.
			if (User == null) {
				this.Rank_Group.gameObject.SetActive(false);
			} else {
				this.Rank_Group.gameObject.SetActive(true);

				this.Flag_Image.Country_Code = User.Country;

				// Rank 0 means the owner has no ranking, so only the flag and the no-data text
				// remain visible.
				if (TUsers.Instance.Owner_Rank == 0) {
					this.Index_Text.gameObject.SetActive(false);
					this.NoneData_Text.gameObject.SetActive(true);
					this.Level_Text.gameObject.SetActive(false);
					this.NickName_Text.gameObject.SetActive(false);
					this.DateTime_Text.gameObject.SetActive(false);
					this.Winner_Image.gameObject.SetActive(false);
					this.Spouse_Group.gameObject.SetActive(false);
					this.ProFile_Image.Hiden();
				} else {
					this.NoneData_Text.gameObject.SetActive(false);

					this.Index_Text.gameObject.SetActive(true);
					this.Level_Text.gameObject.SetActive(true);
					this.NickName_Text.gameObject.SetActive(true);
					this.DateTime_Text.gameObject.SetActive(true);
					this.Index_Text.text = THelper.Print_Rank(TUsers.Instance.Owner_Rank);
					this.NickName_Text.text = TUsers.Instance.Owner_Player_Name;
					this.Level_Text.text = string.Format("Lv{0}", TUsers.Instance.Owner_Level);
					this.DateTime_Text.text = THelper.Print_DateTime(TUsers.Instance.Owner_Rank_Update_DateTime);

					this.Winner_Image.gameObject.SetActive(true);
					// Clamp writes back into TUsers, so an out-of-range status is corrected for
					// every reader; with three sprites, 5 becomes 2.
					TUsers.Instance.Owner_Status = Mathf.Clamp(TUsers.Instance.Owner_Status, 0, this.Winner_Sprite_ary.Length - 1);
					this.Winner_Image.sprite = this.Winner_Sprite_ary[TUsers.Instance.Owner_Status];

					this.Spouse_Group.gameObject.SetActive(true);
					// Bits 0 to 4 of Owner_Spouse toggle the five icons; a value of 6 (binary 110)
					// shows icons 2 and 3.
					this.Spouse_Image1.gameObject.SetActive((TUsers.Instance.Owner_Spouse & 1 << 0) == 0 ? false : true);
					this.Spouse_Image2.gameObject.SetActive((TUsers.Instance.Owner_Spouse & 1 << 1) == 0 ? false : true);
					this.Spouse_Image3.gameObject.SetActive((TUsers.Instance.Owner_Spouse & 1 << 2) == 0 ? false : true);
					this.Spouse_Image4.gameObject.SetActive((TUsers.Instance.Owner_Spouse & 1 << 3) == 0 ? false : true);
					this.Spouse_Image5.gameObject.SetActive((TUsers.Instance.Owner_Spouse & 1 << 4) == 0 ? false : true);

					this.ProFile_Image.Show(User);
				}

				// Both rank branches restart the fade from full black.
				this.FFader_Time = 0.25f;
			}
		}


		// Here the fade runs whether or not the rank group is visible; for example, after 0.2 s,
		// 0.05 s remains and the colours are 20% toward black.
		if (this.FFader_Time > 0f) {
			this.FFader_Time -= Time.deltaTime;
			if (this.FFader_Time < 0f) {
				this.FFader_Time = 0f;
			}
			this.FaderColor(this.FFader_Time);
		}
	}

	private void FaderColor(float _t) {
		// 0.25 maps to 1 (black), and 0 maps to the captured colours.
		_t /= 0.25f;

		this.Bg_Image.color = Color.Lerp(this.FBg_Image_Color, Color.black, _t);

		for (int I = 0; I < this.FText_Color_ary.Length; I++) {
			this.FText_ary[I].color = Color.Lerp(this.FText_Color_ary[I], Color.black, _t);
		}

		for (int I = 0; I < this.FImage_Color_ary.Length; I++) {
			// The background was already set from FBg_Image_Color above.
			if (this.FImage_ary[I].gameObject == this.Bg_Image.gameObject) {
				continue;
			}
			this.FImage_ary[I].color = Color.Lerp(this.FImage_Color_ary[I], Color.black, _t);
		}
	}




	/// <summary>
	/// Only raises the flag; the refresh runs in the next Update and reads TUsers at that time.
	/// </summary>
	public void SetData() {
		this.FUpdate_Flag = true;
	}


}
