/*
 * A singleton panel whose seven menu buttons pick a page. Setting PageId asks TUsed_Items_Image to
 * show the view keyed by a string, and marks the selected button red. Show stretches the panel
 * over its parent, brings it to the front and fades in. It also hides the status, big-map and
 * dungeon views, initialises the item image and reapplies the remembered page. Show_Dungeons_Image
 * reuses the same panel without the menu to show the dungeon image. The Cancel button and
 * Off_Dungeons_Image bring back the control and status planes and hide the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TUsed_Items_Plane : MonoBehaviour {
	public enum TPageId {
		Arms_Page,
		Armor_Page,
		Item_Page,
		Internal_Forces_Page,
		Status_Page,
		Admin_Enemy_Page,
		Admin_LoadSave_Page
	}

	/// <summary>
	/// Assigned in Awake, so Instance is null until then, and a later awakened copy replaces an
	/// earlier one.
	/// </summary>
	private static TUsed_Items_Plane FInstance = null;

	public static TUsed_Items_Plane Instance {
		get{ return FInstance; }
	}

	private RectTransform FSelf_RectTransform = null;
	private Image Menu_Image = null;
	private RectTransform Menu_Content = null;
	private Button Cancel_Button = null;
	private Button Menu_Button0 = null;
	private Button Menu_Button1 = null;
	private Button Menu_Button2 = null;
	private Button Menu_Button3 = null;
	private Button Menu_Button4 = null;
	private Button Menu_Button5 = null;
	private Button Menu_Button6 = null;
	private Text Menu_Text0 = null;
	private Text Menu_Text1 = null;
	private Text Menu_Text2 = null;
	private Text Menu_Text3 = null;
	private Text Menu_Text4 = null;
	private Text Menu_Text5 = null;
	private Text Menu_Text6 = null;
	private Color FDefault_Color0;
	private Color FDefault_Color1;
	private Color FDefault_Color2;
	private Color FDefault_Color3;
	private Color FDefault_Color4;
	private Color FDefault_Color5;
	private Color FDefault_Color6;

	/// <summary>
	/// Starts as Item_Page and persists between Show calls, because Show reassigns the stored
	/// value.
	/// </summary>
	private TPageId FPageId = TPageId.Item_Page;
	public TPageId PageId {
		get { 
			return FPageId;
		}
		set {
			FPageId = value;

			// Status_Page has no case of its own and reaches the default branch, which shows
			// "Player_Status".
			switch (FPageId) {
			case TPageId.Arms_Page:
				TUsed_Items_Image.Instance.Show ("Used_Arms");
				break;
			case TPageId.Armor_Page:
				TUsed_Items_Image.Instance.Show ("Used_Armor");
				break;
			case TPageId.Item_Page:
				TUsed_Items_Image.Instance.Show ("Used_Item");
				break;
			case TPageId.Internal_Forces_Page:
				TUsed_Items_Image.Instance.Show ("Used_Internal_Forces");
				break;
			case TPageId.Admin_Enemy_Page:
				TUsed_Items_Image.Instance.Show ("Admin_Enemy");
				break;
			case TPageId.Admin_LoadSave_Page:
				TUsed_Items_Image.Instance.Show ("Admin_LoadSave");
				break;
			default:
				TUsed_Items_Image.Instance.Show ("Player_Status");
				break;
			}
			Update_Button ();
		}
	}

	void Awake () {
		FInstance = this;

		FSelf_RectTransform = GetComponent<RectTransform> ();
		Menu_Image = THelper.GetChild_Component<Image>(gameObject, "Menu_Image", true);

		Cancel_Button = THelper.GetChild_Component<Button>(gameObject, "Cancel_Button", true);
		// Restores the control and status planes before deactivating this panel, with no fade-out,
		// unlike Off_Dungeons_Image.
		Cancel_Button.onClick.AddListener (() => {
			TControl_Plane.Instance.Show();
			TStatus_Plane.Instance.Show();
			Hiden();
		});

		// Button order differs from enum order: Button0 selects Item_Page, Button1 selects
		// Arms_Page and Button2 selects Armor_Page.
		Menu_Button0 = THelper.GetChild_Component<Button>(gameObject, "Menu_Button0", true);
		Menu_Button0.onClick.AddListener (() => {
			PageId = TPageId.Item_Page;
		});

		Menu_Button1 = THelper.GetChild_Component<Button>(gameObject, "Menu_Button1", true);
		Menu_Button1.onClick.AddListener (() => {
			PageId = TPageId.Arms_Page;
		});

		Menu_Button2 = THelper.GetChild_Component<Button>(gameObject, "Menu_Button2", true);
		Menu_Button2.onClick.AddListener (() => {
			PageId = TPageId.Armor_Page;
		});

		Menu_Button3 = THelper.GetChild_Component<Button>(gameObject, "Menu_Button3", true);
		Menu_Button3.onClick.AddListener (() => {
			PageId = TPageId.Internal_Forces_Page;
		});

		Menu_Button4 = THelper.GetChild_Component<Button>(gameObject, "Menu_Button4", true);
		Menu_Button4.onClick.AddListener (() => {
			PageId = TPageId.Status_Page;
		});

		Menu_Button5 = THelper.GetChild_Component<Button>(gameObject, "Menu_Button5", true);
		Menu_Button5.onClick.AddListener (() => {
			PageId = TPageId.Admin_Enemy_Page;
		});

		Menu_Button6 = THelper.GetChild_Component<Button>(gameObject, "Menu_Button6", true);
		Menu_Button6.onClick.AddListener (() => {
			PageId = TPageId.Admin_LoadSave_Page;
		});

		Menu_Text0 = THelper.GetChild_Component<Text>(gameObject, "Menu_Text0", true);
		Menu_Text1 = THelper.GetChild_Component<Text>(gameObject, "Menu_Text1", true);
		Menu_Text2 = THelper.GetChild_Component<Text>(gameObject, "Menu_Text2", true);
		Menu_Text3 = THelper.GetChild_Component<Text>(gameObject, "Menu_Text3", true);
		Menu_Text4 = THelper.GetChild_Component<Text>(gameObject, "Menu_Text4", true);
		Menu_Text5 = THelper.GetChild_Component<Text>(gameObject, "Menu_Text5", true);
		Menu_Text6 = THelper.GetChild_Component<Text>(gameObject, "Menu_Text6", true);

		Menu_Content = THelper.GetChild_Component<RectTransform>(gameObject, "Menu_Content", true);

		// Captured in Awake, before any recolouring, so Update_Button can later restore each
		// button's original colour.
		FDefault_Color0 = Menu_Button0.GetComponent<Image> ().color;
		FDefault_Color1 = Menu_Button1.GetComponent<Image> ().color;
		FDefault_Color2 = Menu_Button2.GetComponent<Image> ().color;
		FDefault_Color3 = Menu_Button3.GetComponent<Image> ().color;
		FDefault_Color4 = Menu_Button4.GetComponent<Image> ().color;
		FDefault_Color5 = Menu_Button5.GetComponent<Image> ().color;
		FDefault_Color6 = Menu_Button6.GetComponent<Image> ().color;
	}


	private void Update_Button() {
		// Each button turns red when its page is the current one, and otherwise returns to the
		// colour saved in Awake.
		Menu_Button0.GetComponent<Image> ().color = FPageId == TPageId.Item_Page ? Color.red : FDefault_Color0;
		Menu_Button1.GetComponent<Image> ().color = FPageId == TPageId.Arms_Page ? Color.red : FDefault_Color1;
		Menu_Button2.GetComponent<Image> ().color = FPageId == TPageId.Armor_Page ? Color.red : FDefault_Color2;
		Menu_Button3.GetComponent<Image> ().color = FPageId == TPageId.Internal_Forces_Page ? Color.red : FDefault_Color3;
		Menu_Button4.GetComponent<Image> ().color = FPageId == TPageId.Status_Page ? Color.red : FDefault_Color4;
		Menu_Button5.GetComponent<Image> ().color = FPageId == TPageId.Admin_Enemy_Page ? Color.red : FDefault_Color5;
		Menu_Button6.GetComponent<Image> ().color = FPageId == TPageId.Admin_LoadSave_Page ? Color.red : FDefault_Color6;
	}

	// Use this for initialization
	void Start () {
		// For the first five buttons the text index equals the ordinal of the page they select.
		// For example, Button0 selects Item_Page, ordinal 2, and uses text 2. The admin buttons
		// use 29 and 36.
		Menu_Text0.text = TText_Datas.Instance.Get_Menu_Text(2);
		Menu_Text1.text = TText_Datas.Instance.Get_Menu_Text(0);
		Menu_Text2.text = TText_Datas.Instance.Get_Menu_Text(1);
		Menu_Text3.text = TText_Datas.Instance.Get_Menu_Text(3);
		Menu_Text4.text = TText_Datas.Instance.Get_Menu_Text(4);
		Menu_Text5.text = TText_Datas.Instance.Get_Menu_Text(29);
		Menu_Text6.text = TText_Datas.Instance.Get_Menu_Text(36);
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Show() {
		Menu_Image.gameObject.SetActive (true);
		gameObject.SetActive(true);
		// Anchors at 0 and 1 with zero offsets make the panel fill its parent. SetAsLastSibling
		// draws it above its siblings.
		FSelf_RectTransform.anchoredPosition = Vector2.zero;
		FSelf_RectTransform.anchorMax = new Vector3 (1, 1, 0);
		FSelf_RectTransform.anchorMin = new Vector3 (0, 0, 0);
		FSelf_RectTransform.offsetMax = new Vector2 (0, 0);
		FSelf_RectTransform.offsetMin = new Vector2 (0, 0);
		transform.SetAsLastSibling();

		// フェイダー
		TMap_Contect.Instance.FaderIn();

		TStatus_Plane.Instance.Hiden ();
		TBigmap_Image.Instance.Hiden ();
		TDungeons_Image.Instance.Hiden ();

		TUsed_Items_Image.Instance.Init ();

		// Running the setter again shows the remembered page on the image that Init has just
		// reset.
		PageId = FPageId;

		// Button5 appears only for admin. Button6 appears for admin or when AnyTime_Save_Flag is
		// set.
		Menu_Button5.gameObject.SetActive (TGameData.Instance.Admin_Flag);
		Menu_Button6.gameObject.SetActive (TGameData.Instance.Admin_Flag || THelper.AnyTime_Save_Flag);

		// Height is 76 per row, based only on Admin_Flag: 76 × 7 = 532 for admin, otherwise 76 × 5
		// = 380.
		Menu_Content.sizeDelta = new Vector2 (162, 76 * (TGameData.Instance.Admin_Flag ? 7 : 5));
		// Turning the layout group off and on makes it arrange the children again after buttons
		// were shown or hidden.
		Menu_Content.GetComponent<VerticalLayoutGroup> ().enabled = false;
		Menu_Content.GetComponent<VerticalLayoutGroup> ().enabled = true;

		Update_Button ();
	}

	public void Hiden() {
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Hides the menu image and the page views but leaves this panel's own GameObject active.
	/// </summary>
	public void Off() {
		Menu_Image.gameObject.SetActive (false);
		TUsed_Items_Image.Instance.Hiden ();
		TStatus_Image.Instance.Hiden ();
		TUsed_Items_Image.Instance.Hiden ();
		TUsed_Items_Text_Image.Instance.Hiden ();
	}

	/// <summary>
	/// Applies the same stretch, front placement and fade-in as Show, but hides the menu image and
	/// the text image. It then passes _type, with true, to TDungeons_Image.Show.
	/// </summary>
	public void Show_Dungeons_Image(bool _type) {
		Menu_Image.gameObject.SetActive (false);
		gameObject.SetActive(true);
		FSelf_RectTransform.anchoredPosition = Vector2.zero;
		FSelf_RectTransform.anchorMax = new Vector3 (1, 1, 0);
		FSelf_RectTransform.anchorMin = new Vector3 (0, 0, 0);
		FSelf_RectTransform.offsetMax = new Vector2 (0, 0);
		FSelf_RectTransform.offsetMin = new Vector2 (0, 0);
		transform.SetAsLastSibling();

		// フェイダー
		TMap_Contect.Instance.FaderIn();

		TStatus_Plane.Instance.Hiden ();
		TBigmap_Image.Instance.Hiden ();
		TUsed_Items_Text_Image.Instance.gameObject.SetActive(false);

		TDungeons_Image.Instance.Show (_type, true);
	}

	/// <summary>
	/// Fades out first, then restores the control and status planes and deactivates the panel.
	/// </summary>
	public void Off_Dungeons_Image() {
		TMap_Contect.Instance.FaderOut();
		TControl_Plane.Instance.Show();
		TStatus_Plane.Instance.Show();
		Hiden();
	}
}
