/*
 * Shows one scroller row of three enemy slots. Awake finds each slot's background, image, five
 * stars and name by child name, wires each slot button to report its id to the list singleton, and
 * records the colors of every child Text and Image. SetData fills the slots from a row, stores
 * each slot's target colors and restarts a 0.25 second fade. Update then calls FaderColor so every
 * child fades from black to its target color. RefreshCellView redraws only the selection
 * highlight.
 */
using UnityEngine.UI;
using UnityEngine;
using EnhancedUI.EnhancedScroller;

public class TEnemy_Illustrations_CellView : EnhancedScrollerCellView 
{
	/// <summary>
	/// Every Text under the cell, with the color it had in Awake; texts that are not slot names
	/// fade toward these colors.
	/// </summary>
	Text[] FText_ary;
	Color[] FText_Color_ary;

	Image[] FImage_ary;
	Color[] FImage_Color_ary;

	/// <summary>
	/// Seconds left in the fade. SetData sets it to 0.25 and Update counts it down to zero.
	/// </summary>
	float FFader_Time = 0f;
	float FFade_Time = 0f;

	TEnemy_Illustrations FData;

	/// <summary>
	/// Background color shown per slot: red when selected, otherwise the default. FaderColor uses
	/// it as the fade target for backgrounds.
	/// </summary>
	Color[] FDisplay_Color_ary = {Color.white,Color.white,Color.white};
	Color[] FDefault_Color_ary = {Color.white,Color.white,Color.white};

	Image[] FEnemy_Background_Image_ary = new Image[3];

	Image[] FEnemy_Image_ary = new Image[3];
	Color[] FEnemy_Image_Color_ary = {Color.black,Color.black,Color.black};

	/// <summary>
	/// Indexed [slot, star] for three slots of five stars each.
	/// </summary>
	Image[,] FStar_Image_ary = new Image[3,5];
	Color[,] FStar_Image_Color_ary = {{Color.black,Color.black,Color.black,Color.black,Color.black},
									{Color.black,Color.black,Color.black,Color.black,Color.black},
									{Color.black,Color.black,Color.black,Color.black,Color.black}
									};

	Text[] FName_Text_ary = new Text[3];
	Color[] FName_Text_Color_ary = {Color.black,Color.black,Color.black};

	// Use this for initialization
	void Awake () 
	{
		// The scroller pools and reuses cell views by this identifier.
		cellIdentifier = "TEnemy_Illustrations_CellView";

		for (int j = 0; j < 3; j++) 
		{
			// Child names carry the slot index, and stars also carry the star index; slot 1, star
			// 3 is "Star1_3".
			FEnemy_Background_Image_ary [j] = THelper.GetChild_Component<Image>(gameObject, string.Format("Enemy_Background_Image{0}",j),true);
			// The background color from the prefab, taken before any selection tint, so
			// deselection can restore it.
			FDefault_Color_ary [j] = FEnemy_Background_Image_ary [j].color;

			FEnemy_Image_ary [j] = THelper.GetChild_Component<Image>(gameObject, string.Format("Enemy_Image{0}",j),true);
			for (int k = 0; k < 5; k++) 
			{
				FStar_Image_ary [j,k] = THelper.GetChild_Component<Image>(gameObject, string.Format("Star{0}_{1}",j,k),true);
			}

			FName_Text_ary [j] = THelper.GetChild_Component<Text>(gameObject, string.Format("Name_Text{0}",j),true);
		}

		// Each delegate reads FData when clicked, so a recycled cell reports the id of the row it
		// is bound to now.
		FEnemy_Background_Image_ary [0].GetComponent<Button> ().onClick.AddListener (delegate{TEnemy_Illustrations_Image.Instance.OnClick_Item(FData.Id0);});
		FEnemy_Background_Image_ary [1].GetComponent<Button> ().onClick.AddListener (delegate{TEnemy_Illustrations_Image.Instance.OnClick_Item(FData.Id1);});
		FEnemy_Background_Image_ary [2].GetComponent<Button> ().onClick.AddListener (delegate{TEnemy_Illustrations_Image.Instance.OnClick_Item(FData.Id2);});

		// SetData has not run yet, so these are the prefab's own colors, slot names included.
		FText_ary = transform.GetComponentsInChildren<Text> ();
		FText_Color_ary = new Color[FText_ary.Length];
		for (int j = 0; j < FText_Color_ary.Length; j++) 
		{
			FText_Color_ary [j] = FText_ary [j].color;
		}

		FImage_ary = transform.GetComponentsInChildren<Image> ();
		FImage_Color_ary = new Color[FImage_ary.Length];
		for (int j = 0; j < FImage_Color_ary.Length; j++) 
		{
			FImage_Color_ary [j] = FImage_ary [j].color;
		}
	}

	/// <summary>
	/// Maps slot index 0–2 to its id. An empty slot (id 0) is never selected; without this check
	/// every empty slot would turn red while Selected_Id is still 0.
	/// </summary>
	bool Is_Selected(int _idx)
	{
		int Id = 0;

		if (_idx == 0) Id = FData.Id0;
		if (_idx == 1) Id = FData.Id1;
		if (_idx == 2) Id = FData.Id2;

		if (Id == 0) return false;

		bool ret = TEnemy_Illustrations_Image.Instance.Selected_Id == Id;

		return ret;
	}

	// Use this for initialization
	void Start () 
	{
	}

	public void SetData(object _data)
	{
		FData = _data as TEnemy_Illustrations;
		// Each bind, recycled cells included, restarts the fade from black.
		FFader_Time = 0.25f;

		int Id = 0;
		for (int j = 0; j < 3; j++) 
		{
			if (j == 0) Id = FData.Id0;
			if (j == 1) Id = FData.Id1;
			if (j == 2) Id = FData.Id2;
			if (Id == 0)
			{				
				// An empty slot hides its image, stars and name and disables its button, so id 0
				// can never be clicked. Its background stays visible.
				FEnemy_Image_ary[j].gameObject.SetActive(false);
				for (int k = 0; k < 5; k++) 
				{
					FStar_Image_ary[j,k].gameObject.SetActive(false);
				}
				FName_Text_ary[j].gameObject.SetActive(false);
				FEnemy_Background_Image_ary [j].GetComponent<Button> ().interactable = false;
			}
			else
			{
				FEnemy_Background_Image_ary [j].GetComponent<Button> ().interactable = true;

				// Stars with index below this count are shown; a count of 3 shows Star{j}_0 to
				// Star{j}_2. Counts of 5 or more show all five, and counts of 0 or less show none.
				int star = TGameData.Instance.Get_Enemy_Star(Id);

				FEnemy_Image_ary[j].gameObject.SetActive(true);
				// The id is padded to three digits, so id 7 loads "enemy/007a".
				FEnemy_Image_ary[j].sprite = Resources.Load<Sprite>(string.Format("enemy/{0:000}a", Id));
				for (int k = 0; k < 5; k++) 
				{
					FStar_Image_ary[j,k].gameObject.SetActive(k < star);
				}
				FName_Text_ary[j].gameObject.SetActive(true);
				// When the flag is set, the slot shows white stars, the real name and a white
				// image. Otherwise it shows black stars, a fixed menu text and a black silhouette.
				if(TGameData.Instance.Get_Enemy_Illustrations_Flag(Id))
				{
					for (int k = 0; k < 5; k++) 
					{
						FStar_Image_ary[j,k].color = Color.white;
						// FaderColor overwrites widget colors every frame, so each final color is
						// also kept as that widget's fade target.
						FStar_Image_Color_ary[j,k] = FStar_Image_ary[j,k].color;
					}
					FName_Text_ary[j].text = TText_Datas.Instance.Get_Enemy_Name(Id);
					FName_Text_ary[j].color = Color.white;
					FName_Text_Color_ary[j] = FName_Text_ary[j].color;

					FEnemy_Image_ary[j].color = Color.white;
					FEnemy_Image_Color_ary[j] = FEnemy_Image_ary[j].color;
				}
				else
				{
					for (int k = 0; k < 5; k++) 
					{
						FStar_Image_ary[j,k].color = Color.black;
						FStar_Image_Color_ary[j,k] = FStar_Image_ary[j,k].color;
					}
					FName_Text_ary[j].text = TText_Datas.Instance.Get_Menu_Text(38);
					FName_Text_ary[j].color = Color.black;
					FName_Text_Color_ary[j] = FName_Text_ary[j].color;

					FEnemy_Image_ary[j].color = Color.black;
					FEnemy_Image_Color_ary[j] = FEnemy_Image_ary[j].color;
				}
			}
		}

		// The backgrounds get their current selection colors first, so they fade toward those
		// colors.
		Update_Background ();
		// A fade time of 0.25 gives _t = 1, so every child starts fully black.
		FaderColor (FFader_Time);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (FFader_Time > 0f) 
		{
			FFader_Time -= Time.deltaTime;
			// The clamp makes the last call use _t = 0, which lands exactly on the target colors
			// before the fade stops.
			if (FFader_Time < 0f) FFader_Time = 0f;
			FaderColor (FFader_Time);
		}
	}

	/// <summary>
	/// _t is normalized so 1 is black and 0 is the target color. With 0.1 s left, _t is 0.4 and
	/// each color sits 40% of the way to black. A widget's target comes from the slot arrays when
	/// it matches a slot widget by reference; otherwise it is its color from Awake.
	/// </summary>
	void FaderColor(float _t)
	{
		_t = _t / 0.25f;

		Color color = Color.black;

		bool found;
		for (int j = 0; j < FText_ary.Length; j++) 
		{
			found = false;
			for (int i = 0; i < 3; i++) 
			{
				if(FText_ary[j] == FName_Text_ary[i])
				{
					color = FName_Text_Color_ary[i];
					found = true;
					break;
				}
			}
			if(found == false) color = FText_Color_ary[j];

			FText_ary [j].color = Color.Lerp (color, Color.black, _t);
		}
		for (int j = 0; j < FImage_ary.Length; j++) 
		{
			found = false;
			for (int i = 0; i < 3; i++) 
			{
				if(FImage_ary[j] == FEnemy_Image_ary[i])
				{
					color = FEnemy_Image_Color_ary[i];
					found = true;
					break;
				}
				// Backgrounds fade toward FDisplay_Color_ary, so a selection made during the fade
				// keeps its red.
				if(FImage_ary[j] == FEnemy_Background_Image_ary[i])
				{
					color = FDisplay_Color_ary[i];
					found = true;
					break;
				}
				for (int k = 0; k < 5; k++) 
				{
					if(FImage_ary[j] == FStar_Image_ary[i,k])
					{
						color = FStar_Image_Color_ary[i,k];
						found = true;
						break;
					}
				}
				// The star break only leaves the star loop, so this break stops the slot search.
				if(found) break;
			}
			if(found == false) color = FImage_Color_ary[j];

			FImage_ary [j].color = Color.Lerp (color, Color.black, _t);
		}
	}

	void Update_Background()
	{
		for (int j = 0; j < 3; j++) 
		{
			FDisplay_Color_ary[j] = Is_Selected(j) ? Color.red : FDefault_Color_ary[j];
			FEnemy_Background_Image_ary [j].color = FDisplay_Color_ary[j];
		}
	}

	/// <summary>
	/// The scroller's RefreshActiveCellViews calls this after a click. It sets the background
	/// colors directly and does not restart the fade.
	/// </summary>
	public override void RefreshCellView ()
	{
		Update_Background ();
	}
}
