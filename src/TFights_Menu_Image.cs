/*
 * Drives the battle command menu with seven buttons, each found by child name on Awake. Every
 * button click only assigns Menu_Id. The Menu_Id setter handles every choice: it stores the value,
 * repaints the buttons so the chosen one is red and the rest show the colours captured on Awake,
 * sends the command to the enemy picker, the item panel or the battle manager, and then hides the
 * menu. Show fills the labels from menu text data, decides whether the seventh button is visible
 * and clickable, and sizes the panel to fit the visible buttons.
 */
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

public class TFights_Menu_Image : MonoBehaviour
{
	/// <summary>
	/// The button order differs from the member order: button 1 selects Moves and button 6 selects
	/// Fight_All, so a button's index is not its command's value.
	/// </summary>
	public enum TMenu_Id
	{
		Fight,
		Fight_All,
		Moves,
		Item,
		Arms,
		Armor,
		Escape,
	}

	/// <summary>
	/// Set on Awake and cleared on OnDestroy, so Instance is null before the menu wakes or after it
	/// is destroyed.
	/// </summary>
	private static TFights_Menu_Image FInstance;

	UnityEngine.UI.Image Fight_Menu_Image0;
	UnityEngine.UI.Image Fight_Menu_Image1;
	UnityEngine.UI.Image Fight_Menu_Image2;
	UnityEngine.UI.Image Fight_Menu_Image3;
	UnityEngine.UI.Image Fight_Menu_Image4;
	UnityEngine.UI.Image Fight_Menu_Image5;
	UnityEngine.UI.Image Fight_Menu_Image6;
	UnityEngine.UI.Text Fight_Menu_Text0;
	UnityEngine.UI.Text Fight_Menu_Text1;
	UnityEngine.UI.Text Fight_Menu_Text2;
	UnityEngine.UI.Text Fight_Menu_Text3;
	UnityEngine.UI.Text Fight_Menu_Text4;
	UnityEngine.UI.Text Fight_Menu_Text5;
	UnityEngine.UI.Text Fight_Menu_Text6;
	/// <summary>
	/// Tints each button image had on Awake; Update_Menu_Button puts them back on every button that
	/// is not the current choice.
	/// </summary>
	Color FDefault_Color0;
	Color FDefault_Color1;
	Color FDefault_Color2;
	Color FDefault_Color3;
	Color FDefault_Color4;
	Color FDefault_Color5;
	Color FDefault_Color6;
	/// <summary>
	/// Defaults to Fight, the first member, so before any click the Fight button is the one Show
	/// paints red.
	/// </summary>
	TMenu_Id FMenu_Id;

	void Awake()
	{
		FInstance = this;

		Fight_Menu_Image0 = THelper.GetChild_Component<UnityEngine.UI.Image>(gameObject, "Fight_Menu_Image0");
		Fight_Menu_Image1 = THelper.GetChild_Component<UnityEngine.UI.Image>(gameObject, "Fight_Menu_Image1");
		Fight_Menu_Image2 = THelper.GetChild_Component<UnityEngine.UI.Image>(gameObject, "Fight_Menu_Image2");
		Fight_Menu_Image3 = THelper.GetChild_Component<UnityEngine.UI.Image>(gameObject, "Fight_Menu_Image3");
		Fight_Menu_Image4 = THelper.GetChild_Component<UnityEngine.UI.Image>(gameObject, "Fight_Menu_Image4");
		Fight_Menu_Image5 = THelper.GetChild_Component<UnityEngine.UI.Image>(gameObject, "Fight_Menu_Image5");
		Fight_Menu_Image6 = THelper.GetChild_Component<UnityEngine.UI.Image>(gameObject, "Fight_Menu_Image6");
		// Read right after the images are found, before Update_Menu_Button can paint any of them
		// red, so these hold the tints set on the objects themselves.
		FDefault_Color0 = Fight_Menu_Image0.color;
		FDefault_Color1 = Fight_Menu_Image1.color;
		FDefault_Color2 = Fight_Menu_Image2.color;
		FDefault_Color3 = Fight_Menu_Image3.color;
		FDefault_Color4 = Fight_Menu_Image4.color;
		FDefault_Color5 = Fight_Menu_Image5.color;
		FDefault_Color6 = Fight_Menu_Image6.color;
		Fight_Menu_Text0 = THelper.GetChild_Component<UnityEngine.UI.Text>(gameObject, "Fight_Menu_Text0");
		Fight_Menu_Text1 = THelper.GetChild_Component<UnityEngine.UI.Text>(gameObject, "Fight_Menu_Text1");
		Fight_Menu_Text2 = THelper.GetChild_Component<UnityEngine.UI.Text>(gameObject, "Fight_Menu_Text2");
		Fight_Menu_Text3 = THelper.GetChild_Component<UnityEngine.UI.Text>(gameObject, "Fight_Menu_Text3");
		Fight_Menu_Text4 = THelper.GetChild_Component<UnityEngine.UI.Text>(gameObject, "Fight_Menu_Text4");
		Fight_Menu_Text5 = THelper.GetChild_Component<UnityEngine.UI.Text>(gameObject, "Fight_Menu_Text5");
		Fight_Menu_Text6 = THelper.GetChild_Component<UnityEngine.UI.Text>(gameObject, "Fight_Menu_Text6");

		// Each listener only sets Menu_Id, so all behaviour lives in the setter, and clicking the
		// same button twice runs its action twice; each image object must carry a Button
		// component.
		Fight_Menu_Image0.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate ()
		{
			Menu_Id = TMenu_Id.Fight;
		});

		Fight_Menu_Image1.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate ()
		{
			Menu_Id = TMenu_Id.Moves;
		});

		Fight_Menu_Image2.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate ()
		{
			Menu_Id = TMenu_Id.Item;
		});

		Fight_Menu_Image3.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate ()
		{
			Menu_Id = TMenu_Id.Arms;
		});

		Fight_Menu_Image4.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate ()
		{
			Menu_Id = TMenu_Id.Armor;
		});

		Fight_Menu_Image5.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate ()
		{
			Menu_Id = TMenu_Id.Escape;
		});

		Fight_Menu_Image6.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate ()
		{
			Menu_Id = TMenu_Id.Fight_All;
		});
	}

	void OnDestroy()
	{
		FInstance = null;
	}

	void Start()
	{

	}

	void Update()
	{

	}

	public static TFights_Menu_Image Instance
	{
		get
		{
			return FInstance;
		}
	}

	public TMenu_Id Menu_Id
	{
		get
		{
			return FMenu_Id;
		}

		// Hides the menu after dispatching, whichever command was chosen.
		set
		{
			FMenu_Id = value;

			// Runs before the switch so the red highlight already marks the new choice when the
			// next panel opens.
			Update_Menu_Button();

			switch (FMenu_Id)
			{
				case TMenu_Id.Fight:
					// With two or more enemies the player picks a target in the enemy panel; with
					// one or none the manager gets -1 at once, the same value Fight_All sends.
					if (TFights_Manger.Instance.Fights_Enemy_List.Count > 1)
					{
						TFights_Enemy_Image.Instance.Show("Fight");
					}
					else
					{
						TFights_Manger.Instance.OnPlayer_Select_Fight_Enemy(-1);
					}
					break;

				case TMenu_Id.Fight_All:
					TFights_Manger.Instance.OnPlayer_Select_Fight_Enemy(-1);
					break;

				case TMenu_Id.Moves:
					// Moves, Item, Arms and Armor share one item panel and differ only in the mode
					// string it is opened with.
					TFights_Items_Image.Instance.Show("Used_Moves");
					break;

				case TMenu_Id.Item:
					TFights_Items_Image.Instance.Show("Used_Item");
					break;

				case TMenu_Id.Arms:
					TFights_Items_Image.Instance.Show("Used_Arms");
					break;

				case TMenu_Id.Armor:
					TFights_Items_Image.Instance.Show("Used_Armor");
					break;

				case TMenu_Id.Escape:
					TFights_Manger.Instance.OnPlayer_Escape();
					break;
			}

			// Runs after the dispatch, so the menu closes even while the enemy or item panel it
			// just opened stays up.
			Hiden();
		}
	}

	public void Show()
	{
		// Labels come from menu text entries 17 to 22 for the first six buttons and entry 37 for
		// the seventh.
		Fight_Menu_Text0.text = TText_Datas.Instance.Get_Menu_Text(17);
		Fight_Menu_Text1.text = TText_Datas.Instance.Get_Menu_Text(18);
		Fight_Menu_Text2.text = TText_Datas.Instance.Get_Menu_Text(19);
		Fight_Menu_Text3.text = TText_Datas.Instance.Get_Menu_Text(20);
		Fight_Menu_Text4.text = TText_Datas.Instance.Get_Menu_Text(21);
		Fight_Menu_Text5.text = TText_Datas.Instance.Get_Menu_Text(22);
		Fight_Menu_Text6.text = TText_Datas.Instance.Get_Menu_Text(37);

		// Fight_All is clickable only when current MP covers the MP of move 11. It is shown at all
		// only with more than one enemy and internal-forces flag 5 set. When shown but
		// unaffordable, it stays visible but cannot be clicked.
		Fight_Menu_Image6.GetComponent<UnityEngine.UI.Button>().interactable = TGameData.Instance.MP >= TGameData.Instance.Get_Moves_MP(11);
		
		Fight_Menu_Image6.gameObject.SetActive(TFights_Manger.Instance.Fights_Enemy_List.Count > 1 && TGameData.Instance.Get_Internal_Forces_Flag(5));

		gameObject.SetActive(true);

		RectTransform _rtf = (gameObject.GetComponent<RectTransform>());

		// Height is 76 per visible button, giving 7 × 76 = 532 when Fight_All shows and 6 × 76 =
		// 456 otherwise; width stays 200.
		_rtf.sizeDelta = new Vector2(200, 76 * (Fight_Menu_Image6.gameObject.activeSelf ? 7 : 6));

		Update_Menu_Button();
	}

	public void Hiden()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Each member maps to exactly one button, so after this call at most one button is red.
	/// </summary>
	void Update_Menu_Button()
	{
		Fight_Menu_Image0.color = FMenu_Id == TMenu_Id.Fight ? Color.red : FDefault_Color0;

		Fight_Menu_Image1.color = FMenu_Id == TMenu_Id.Moves ? Color.red : FDefault_Color1;

		Fight_Menu_Image2.color = FMenu_Id == TMenu_Id.Item ? Color.red : FDefault_Color2;

		Fight_Menu_Image3.color = FMenu_Id == TMenu_Id.Arms ? Color.red : FDefault_Color3;

		Fight_Menu_Image4.color = FMenu_Id == TMenu_Id.Armor ? Color.red : FDefault_Color4;

		Fight_Menu_Image5.color = FMenu_Id == TMenu_Id.Escape ? Color.red : FDefault_Color5;

		Fight_Menu_Image6.color = FMenu_Id == TMenu_Id.Fight_All ? Color.red : FDefault_Color6;
	}
}
