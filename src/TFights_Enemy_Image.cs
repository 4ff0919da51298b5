/*
 * A single-instance panel lets the player pick one of up to three enemies for a pending action.
 * Show stores the action kind and chooses or clamps the highlighted index against the fights
 * manager's enemy list. It then lays out the portraits and the cancel button for the enemy count.
 * A first click on a portrait only moves the highlight. A second click on the same portrait
 * confirms it, passes the index to the manager's handler for that action kind and hides the panel,
 * while cancel calls the matching cancel handler.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TFights_Enemy_Image:MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so Instance is null before Awake and after
	/// destruction.
	/// </summary>
	private static TFights_Enemy_Image FInstance;
	public static TFights_Enemy_Image Instance { get { return FInstance; } }
	
	private Image Fight_Enemy_Image0;
	private Image Fight_Enemy_Image1;
	private Image Fight_Enemy_Image2;
	private Image Background_Image0;
	private Image Background_Image1;
	private Image Background_Image2;
	private Text Fight_Enemy_Text0;
	private Text Fight_Enemy_Text1;
	private Text Fight_Enemy_Text2;
	private Button Cancel_Button;
	
	/// <summary>
	/// Index currently highlighted; a click confirms only when it lands on this index.
	/// </summary>
	private int FPre_Selected;
	/// <summary>
	/// Last confirmed index, or -1 for none. Hiden keeps it, so the next Show reopens on the same
	/// enemy unless Reset ran.
	/// </summary>
	private int FSelected = -1;
	/// <summary>
	/// Compared against "Fight", "Moves", "Item5" and "Item6"; with any other value, confirm and
	/// cancel only hide the panel.
	/// </summary>
	private string FType = String.Empty;

	#region MonoBehaviour Messages
	void Awake()
    {
		FInstance=this;
		
		Fight_Enemy_Image0=THelper.GetChild_Component<Image>(gameObject,"Fight_Enemy_Image0",true);
		// Example: with the highlight on 1, a click on portrait 0 moves the highlight to 0 and
		// refreshes the backgrounds, and a second click on 0 confirms index 0.
		Fight_Enemy_Image0.GetComponent<Button>().onClick.AddListener(()=>{
			if (FPre_Selected==0) {
				FSelected=0;
				if (FType=="Fight") {
					TFights_Manger.Instance.OnPlayer_Select_Fight_Enemy(FSelected);
				}
				if (FType=="Moves") {
					TFights_Manger.Instance.OnPlayer_Select_Moves_Enemy(FSelected);
				}
				if (FType=="Item5") {
					TFights_Manger.Instance.OnPlayer_Select_Item5_Enemy(FSelected);
					// For Item5 the blur focus follows the highlight and is switched off once the
					// choice is confirmed.
					TCameraFilter.Instance.Off_Blur_Focus();
				}
				if (FType=="Item6") {
					TFights_Manger.Instance.OnPlayer_Select_Item6_Enemy(FSelected);
				}
				Hiden();
			} else {
				FPre_Selected=0;
				// Show_Selected runs here, before Update_Select_Button rewrites every enemy's
				// Selected flag.
				TFights_Manger.Instance.Fights_Enemy_List[FPre_Selected].Show_Selected();
				Update_Select_Button();
				if (FType=="Item5") {
					TCameraFilter.Instance.Show_Blur_Focus(0);
				}
			}
		});
		
		Fight_Enemy_Image1=THelper.GetChild_Component<Image>(gameObject,"Fight_Enemy_Image1",true);
		Fight_Enemy_Image1.GetComponent<Button>().onClick.AddListener(()=>{
			if (FPre_Selected==1) {
				FSelected=1;
				if (FType=="Fight") {
					TFights_Manger.Instance.OnPlayer_Select_Fight_Enemy(FSelected);
				}
				if (FType=="Moves") {
					TFights_Manger.Instance.OnPlayer_Select_Moves_Enemy(FSelected);
				}
				if (FType=="Item5") {
					TFights_Manger.Instance.OnPlayer_Select_Item5_Enemy(FSelected);
					TCameraFilter.Instance.Off_Blur_Focus();
				}
				if (FType=="Item6") {
					TFights_Manger.Instance.OnPlayer_Select_Item6_Enemy(FSelected);
				}
				Hiden();
			} else {
				FPre_Selected=1;
				TFights_Manger.Instance.Fights_Enemy_List[FPre_Selected].Show_Selected();
				Update_Select_Button();
				if (FType=="Item5") {
					TCameraFilter.Instance.Show_Blur_Focus(1);
				}
			}
		});
		
		Fight_Enemy_Image2=THelper.GetChild_Component<Image>(gameObject,"Fight_Enemy_Image2",true);
		Fight_Enemy_Image2.GetComponent<Button>().onClick.AddListener(()=>{
			if (FPre_Selected==2) {
				FSelected=2;
				if (FType=="Fight") {
					TFights_Manger.Instance.OnPlayer_Select_Fight_Enemy(FSelected);
				}
				if (FType=="Moves") {
					TFights_Manger.Instance.OnPlayer_Select_Moves_Enemy(FSelected);
				}
				if (FType=="Item5") {
					TFights_Manger.Instance.OnPlayer_Select_Item5_Enemy(FSelected);
					TCameraFilter.Instance.Off_Blur_Focus();
				}
				if (FType=="Item6") {
					TFights_Manger.Instance.OnPlayer_Select_Item6_Enemy(FSelected);
				}
				Hiden();
			} else {
				FPre_Selected=2;
				TFights_Manger.Instance.Fights_Enemy_List[FPre_Selected].Show_Selected();
				Update_Select_Button();
				if (FType=="Item5") {
					TCameraFilter.Instance.Show_Blur_Focus(2);
				}
			}
		});
		
		Background_Image0=THelper.GetChild_Component<Image>(gameObject,"Background_Image0",true);
		Background_Image1=THelper.GetChild_Component<Image>(gameObject,"Background_Image1",true);
		Background_Image2=THelper.GetChild_Component<Image>(gameObject,"Background_Image2",true);
		
		Fight_Enemy_Text0=THelper.GetChild_Component<Text>(gameObject,"Fight_Enemy_Text0",true);
		Fight_Enemy_Text1=THelper.GetChild_Component<Text>(gameObject,"Fight_Enemy_Text1",true);
		Fight_Enemy_Text2=THelper.GetChild_Component<Text>(gameObject,"Fight_Enemy_Text2",true);
		
		Cancel_Button=THelper.GetChild_Component<Button>(gameObject,"Cancel_Button",true);
		// Cancelling leaves FSelected and FPre_Selected unchanged, so a later Show starts from the
		// earlier choice.
		Cancel_Button.onClick.AddListener(()=>{
			if (FType=="Fight") {
				TFights_Manger.Instance.OnPlayer_Select_Fight_Enemy_Cancel();
			}
			if (FType=="Moves") {
				TFights_Manger.Instance.OnPlayer_Select_Moves_Enemy_Cancel();
			}
			if (FType=="Item5") {
				TCameraFilter.Instance.Off_Blur_Focus();
				TFights_Manger.Instance.OnPlayer_Select_Item5_Enemy_Cancel();
			}
			if (FType=="Item6") {
				TCameraFilter.Instance.Off_Blur_Focus();
				TFights_Manger.Instance.OnPlayer_Select_Item6_Enemy_Cancel();
			}
			Hiden();
		});
	}
	
	void OnDestroy()
    {
		FInstance=null;
    }
	
	void Start()
    {
    }
	
	void Update()
    {
    }
	#endregion
	
	/// <summary>
	/// Only the background under the highlighted portrait stays active, and only the matching enemy
	/// gets Selected true; an index of -1 clears them all.
	/// </summary>
	private void Update_Select_Button()
	{
		Background_Image0.gameObject.SetActive(FPre_Selected==0);
		Background_Image1.gameObject.SetActive(FPre_Selected==1);
		Background_Image2.gameObject.SetActive(FPre_Selected==2);
		for (int i=0;i<TFights_Manger.Instance.Fights_Enemy_List.Count;i++) {
			TFights_Manger.Instance.Fights_Enemy_List[i].Selected=(FPre_Selected==i);
		}
	}

	public string Type { get { return FType; } }
	
    public void Show(string _type)
	{
		FType=_type;
		
		var tCount=TFights_Manger.Instance.Fights_Enemy_List.Count;
		
		// With nothing confirmed, three enemies default to the middle one and any other count to
		// the first. After Reset, tCount 3 gives 1 and 1, and tCount 2 gives 0 and 0.
		if (FSelected<0) {
			if (tCount==3) {
				FPre_Selected=1;
				FSelected=1;
			} else {
				FSelected=0;
				FPre_Selected=0;
			}
		}
		// Covers a list that shrank since the last choice: FSelected 2 with tCount 2 falls back to
		// 0.
		if (FSelected>=tCount) {
			FSelected=0;
			FPre_Selected=0;
		}
		
		Fight_Enemy_Image0.gameObject.SetActive(true);
		Fight_Enemy_Image1.gameObject.SetActive(tCount>=2);
		Fight_Enemy_Image2.gameObject.SetActive(tCount>=3);
		
		// Index 0 is read unconditionally, so the enemy list must hold at least one entry.
		Fight_Enemy_Text0.text=TFights_Manger.Instance.Fights_Enemy_List[0].Data.Name;
		if (tCount>=2) {
			Fight_Enemy_Text1.text=TFights_Manger.Instance.Fights_Enemy_List[1].Data.Name;
		}
		if (tCount>=3) {
			Fight_Enemy_Text2.text=TFights_Manger.Instance.Fights_Enemy_List[2].Data.Name;
		}
		
		// Two portraits sit at x ±180 and three at -360, 0 and 360. The default case lays out one
		// centred portrait, and the cancel button moves right as the row widens.
		switch (tCount) {
		case 2:
			Fight_Enemy_Image0.GetComponent<RectTransform>().anchoredPosition=new Vector2(-180,256);
			Fight_Enemy_Image1.GetComponent<RectTransform>().anchoredPosition=new Vector2(180,256);
			Cancel_Button.GetComponent<RectTransform>().anchoredPosition=new Vector2(340,288);
			break;
		case 3:
			Fight_Enemy_Image0.GetComponent<RectTransform>().anchoredPosition=new Vector2(-360,256);
			Fight_Enemy_Image1.GetComponent<RectTransform>().anchoredPosition=new Vector2(0,256);
			Fight_Enemy_Image2.GetComponent<RectTransform>().anchoredPosition=new Vector2(360,256);
			Cancel_Button.GetComponent<RectTransform>().anchoredPosition=new Vector2(160+368,288);
			break;
		default:
			Fight_Enemy_Image0.GetComponent<RectTransform>().anchoredPosition=new Vector2(0,256);
			Cancel_Button.GetComponent<RectTransform>().anchoredPosition=new Vector2(160,288);
			break;
		}

		// The highlight is refreshed before the panel becomes active, so it opens with the correct
		// background showing.
		Update_Select_Button();
		gameObject.SetActive(true);
		if (FType=="Item5") {
			TCameraFilter.Instance.Show_Blur_Focus(FPre_Selected);
		}
	}
	
	/// <summary>
	/// Clears every enemy's Selected flag but keeps both indices for the next Show.
	/// </summary>
	public void Hiden()
	{
		for (int i=0;i<TFights_Manger.Instance.Fights_Enemy_List.Count;i++) {
			TFights_Manger.Instance.Fights_Enemy_List[i].Selected=false;
		}
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Both indices become -1, so the next Show takes the default-choice branch.
	/// </summary>
	public void Reset()
	{
		FPre_Selected=-1;
		FSelected=-1;
	}
}
