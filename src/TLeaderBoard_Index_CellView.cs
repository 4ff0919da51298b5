/*
 * Renders one leaderboard row in an EnhancedScroller list and loads its data lazily. SetData binds
 * a TLeaderBoard_Data. A row not yet fetched (Flag 0) is marked pending (-1), requested from
 * TLeaderBoard_Client, and shown as a busy spinner. When the row is loaded, or a
 * Ret_LeaderBoard_Data or Ret_Update_ProFile event matches it, FUpdate_Flag is raised. The next
 * Update then fills every widget from FData and fades the row in from black over 0.25 s. Clicking
 * a loaded row makes it the selected item of TLeaderBoard_Image, and the background colour
 * reflects that selection.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;

public class TLeaderBoard_Index_CellView : EnhancedScrollerCellView {
	public const float			Cell_Hieght = 160f;

	/// <summary>
	/// Set by SetData or by a matching event, and consumed by the next Update, so the widgets are
	/// rebuilt once per change on the main loop.
	/// </summary>
	private bool				FUpdate_Flag;


	private GameObject			Contect_Object;
	private TBusy_Image			Busy_Image;


	private Text				Index_Text;
	private TProFile_Image		ProFile_Image;
	private Text				NickName_Text;
	private Text				Level_Text;
	private Text				DateTime_Text;

	private Image				FSelf_Image;
	private Color				FSelf_Image_Color;

	private TFlag_Image			Flag_Image;

	/// <summary>
	/// These are parallel arrays: each colour is the one its Text or Image had in Awake, and it is
	/// the end point of the fade.
	/// </summary>
	private Text[]				FText_ary;
	private Color[]				FText_Color_ary;
	private Image[]				FImage_ary;
	private Color[]				FImage_Color_ary;

	/// <summary>
	/// Seconds of fade left, counting from 0.25 down to 0; FaderColor maps it to a 0..1 blend
	/// toward black.
	/// </summary>
	private float				FFader_Time;


	private Button				FSelf_Button;
	private Color				FDefault_Color;



	private GameObject			Spouse_Group;
	private Image				Spouse_Image1;
	private Image				Spouse_Image2;
	private Image				Spouse_Image3;
	private Image				Spouse_Image4;
	private Image				Spouse_Image5;

	public Sprite[]				Winner_Sprite_ary;
	private Image				Winner_Image;

	private float				FFade_Time;

	private TLeaderBoard_Data	FData;

	private void Awake() {
		this.Contect_Object = THelper.GetChild_GameObject(this.gameObject, "Contect_Object", true);
		this.Busy_Image = THelper.GetChild_Component<TBusy_Image>(this.gameObject, "Busy_Image", true);


		this.FSelf_Image = this.GetComponent<Image>();
		this.FSelf_Image_Color = this.FSelf_Image.color;


		// GetComponentsInChildren without includeInactive skips inactive objects, so only widgets
		// that are active at Awake take part in the fade.
		this.FText_ary = Contect_Object.transform.GetComponentsInChildren<Text>();
		this.FText_Color_ary = new Color[this.FText_ary.Length];
		for (int I = 0; I < this.FText_Color_ary.Length; I++) {
			this.FText_Color_ary[I] = this.FText_ary[I].color;
		}

		this.FImage_ary = Contect_Object.transform.GetComponentsInChildren<Image>();
		this.FImage_Color_ary = new Color[this.FImage_ary.Length];
		for (int I = 0; I < this.FImage_Color_ary.Length; I++) {
			this.FImage_Color_ary[I] = this.FImage_ary[I].color;
		}



		this.Index_Text = THelper.GetChild_Component<Text>(this.gameObject, "Index_Text", true);
		this.ProFile_Image = THelper.GetChild_Component<TProFile_Image>(this.gameObject, "ProFile_Image", true);
		this.NickName_Text = THelper.GetChild_Component<Text>(this.gameObject, "NickName_Text", true);
		this.Flag_Image = THelper.GetChild_Component<TFlag_Image>(this.gameObject, "Flag_Image", true);
		this.DateTime_Text = THelper.GetChild_Component<Text>(this.gameObject, "DateTime_Text", true);
		this.Level_Text = THelper.GetChild_Component<Text>(this.gameObject, "Level_Text", true);

		this.cellIdentifier = "TLeaderBoard_Index_CellView";

		this.Winner_Image = THelper.GetChild_Component<Image>(this.gameObject, "Winner_Image", true);



		this.Spouse_Group = THelper.GetChild_GameObject(this.gameObject, "Spouse_Group", true);
		this.Spouse_Image1 = THelper.GetChild_Component<Image>(this.gameObject, "Spouse_Image1", true);
		this.Spouse_Image2 = THelper.GetChild_Component<Image>(this.gameObject, "Spouse_Image2", true);
		this.Spouse_Image3 = THelper.GetChild_Component<Image>(this.gameObject, "Spouse_Image3", true);
		this.Spouse_Image4 = THelper.GetChild_Component<Image>(this.gameObject, "Spouse_Image4", true);
		this.Spouse_Image5 = THelper.GetChild_Component<Image>(this.gameObject, "Spouse_Image5", true);



		this.FSelf_Image = this.GetComponent<Image>();
		this.FSelf_Image_Color = this.FSelf_Image.color;

		this.FSelf_Button = this.GetComponent<Button>();
		// Only loaded rows (Flag > 0) can be selected; pending or missing rows ignore clicks.
		this.FSelf_Button.onClick.AddListener(delegate () {
			if (this.FData != null && this.FData.Flag > 0) {
				TLeaderBoard_Image.Instance.Selected_Item = this.FData;
			}
		});
	}

	private bool Is_Selected() {
		// Compares by reference, so a row matches only the exact data object stored as the
		// selected item.
		bool Result = TLeaderBoard_Image.Instance.Selected_Item != null && TLeaderBoard_Image.Instance.Selected_Item == this.FData;
		return Result;
	}

	private void Start() {
		TEventArgs.OnEventArgs += this.OnEventArgs;
		// Rows start hidden behind the spinner. If SetData already bound loaded data, the raised
		// FUpdate_Flag makes Update show the content again.
		this.Contect_Object.gameObject.SetActive(false);
		this.Busy_Image.Show();
	}

	private void OnDestroy() {
		TEventArgs.OnEventArgs -= this.OnEventArgs;
	}

	private void OnEventArgs(TEventArgs e) {
		if (this.FData == null) {
			return;
		}

		switch (e.ID) {
			case TEventArgs.IDs.Ret_Update_ProFile:
				// Profile changes only matter for loaded rows and are matched by user id;
				// leaderboard data replies are matched by row index, even while the row is
				// pending.
				if (this.FData.Flag >= 1 &&
					(this.FData.UId == e.Get<int>("UId"))) {
					this.FUpdate_Flag = true;
				}
				break;
			case TEventArgs.IDs.Ret_LeaderBoard_Data:
				if (this.FData.Index == e.Get<int>("Index")) {
					this.FUpdate_Flag = true;
				}
				break;
		}
	}


	public void SetData(TLeaderBoard_Data _data) {
		this.FData = _data;

		// Flag values are 0 for not requested, -1 for request sent, and above 0 for loaded.
		// Setting -1 before the request means rebinding the same pending row does not send it
		// twice.
		if (this.FData == null || this.FData.Flag <= 0) {
			if (this.FData != null && this.FData.Flag == 0) {
				this.FData.Flag = -1;
				TLeaderBoard_Client.Instance.Req_LeaderBoard_Data(this.FData);
			}
			this.Contect_Object.gameObject.SetActive(false);
			this.Busy_Image.Show();
			// Clears any update raised for the data that was previously bound to this recycled
			// cell.
			this.FUpdate_Flag = false;
		} else {
			this.FUpdate_Flag = true;
			this.Contect_Object.gameObject.SetActive(true);
			this.Busy_Image.Hiden();
		}
	}



	private void Update() {
		if (this.FUpdate_Flag == true) {
			this.FUpdate_Flag = false;
			// Restart the fade from full black each time the row is rebuilt.
			this.FFader_Time = 0.25f;


			this.Index_Text.text = THelper.Print_Rank(this.FData.Rank);
			this.ProFile_Image.Show(this.FData.Image_Url);
			this.Flag_Image.Country_Code = this.FData.Country;
			this.NickName_Text.text = this.FData.Player_Name;
			this.DateTime_Text.text = THelper.Print_DateTime(this.FData.Update_DateTime);

			this.Level_Text.gameObject.SetActive(true);
			this.NickName_Text.gameObject.SetActive(true);
			this.DateTime_Text.gameObject.SetActive(true);

			this.NickName_Text.text = this.FData.Player_Name;
			this.Level_Text.text = string.Format("Lv{0}", this.FData.Level);
			this.DateTime_Text.text = THelper.Print_DateTime(this.FData.Update_DateTime);

			this.Winner_Image.gameObject.SetActive(true);
			// Clamp writes back into FData, so an out-of-range status is corrected for later
			// readers too; with three sprites, Status 7 becomes 2 and -1 becomes 0.
			this.FData.Status = Mathf.Clamp(this.FData.Status, 0, this.Winner_Sprite_ary.Length - 1);
			this.Winner_Image.sprite = this.Winner_Sprite_ary[this.FData.Status];

			this.Spouse_Group.gameObject.SetActive(true);
			// Each of the five low bits of Spouse toggles one icon; Spouse 5 (binary 101) shows
			// icons 1 and 3 only.
			this.Spouse_Image1.gameObject.SetActive((this.FData.Spouse & 1 << 0) == 0 ? false : true);
			this.Spouse_Image2.gameObject.SetActive((this.FData.Spouse & 1 << 1) == 0 ? false : true);
			this.Spouse_Image3.gameObject.SetActive((this.FData.Spouse & 1 << 2) == 0 ? false : true);
			this.Spouse_Image4.gameObject.SetActive((this.FData.Spouse & 1 << 3) == 0 ? false : true);
			this.Spouse_Image5.gameObject.SetActive((this.FData.Spouse & 1 << 4) == 0 ? false : true);

			this.Busy_Image.Hiden();
			this.Contect_Object.gameObject.SetActive(true);

			// Update_Background must run before FaderColor so that FDefault_Color holds the colour
			// the background fades from.
			this.Update_Background();
			this.FaderColor(this.FFader_Time);
		}

		// The fade only advances while the content is visible; for example, 0.1 s after a rebuild
		// FFader_Time is 0.15 and the row is 60% black.
		if (this.Contect_Object.gameObject.activeSelf == true) {
			if (this.FFader_Time > 0f) {
				this.FFader_Time -= Time.deltaTime;
				if (this.FFader_Time < 0f) {
					this.FFader_Time = 0f;
				}
				this.FaderColor(this.FFader_Time);
			}
		}
	}

	private void FaderColor(float _t) {
		// Normalise to 0..1: 0.25 gives 1 (all black), and 0 gives the captured colours.
		_t /= 0.25f;

		this.FSelf_Image.color = Color.Lerp(this.FSelf_Image_Color, Color.black, _t);

		for (int I = 0; I < this.FText_Color_ary.Length; I++) {
			this.FText_ary[I].color = Color.Lerp(this.FText_Color_ary[I], Color.black, _t);
		}

		for (int I = 0; I < this.FImage_Color_ary.Length; I++) {
			this.FImage_ary[I].color = Color.Lerp(this.FImage_Color_ary[I], Color.black, _t);
		}

		// The row background ends up fading from FDefault_Color, the colour chosen by
		// Update_Background.
		this.FSelf_Image.color = Color.Lerp(this.FDefault_Color, Color.black, _t);
	}



	private void Update_Background() {
		Color _color;
		// Selected rows use the lighter brown and other rows the darker one; a pending row (Flag
		// -1) or no data gives black.
		if (this.FData != null && this.FData.Flag >= 0) {
			if (this.Is_Selected() == true) {
				_color = new Color(148f / 255, 94f / 255, 52f / 255);
			} else {
				_color = new Color(74f / 255, 47f / 255, 26f / 255);
			}
		} else {
			_color = Color.black;
		}

		this.FSelf_Image.color = _color;
		this.FDefault_Color = _color;
	}

	/// <summary>
	/// Called by the scroller to refresh visible cells, for example after the selection changes;
	/// only the background is repainted, not the fields.
	/// </summary>
	public override void RefreshCellView() {
		this.Update_Background();
	}

}
