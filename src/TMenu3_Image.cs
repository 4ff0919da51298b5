/*
 * Shows a two- or three-answer choice menu and records which answer was chosen. Show fills the
 * answer texts, sizes the panel and marks a starting answer. The player can then pick by mouse,
 * with two clicks on the same row, or move with the Up and Down arrow keys. Two indexes are kept:
 * FOld_Question_Ans is the highlighted row that Update_Ans_Button paints red, and FQuestion_Ans is
 * the answer read back through Question_Ans after the menu hides.
 */
using UnityEngine;
using UnityEngine.UI;

public class TMenu3_Image : MonoBehaviour {

	private RectTransform FSelf_RectTransform;

	private Image Ans_Image0;
	private Text  Ans_Text0;

	private Image Ans_Image1;
	private Text  Ans_Text1;

	private Image Ans_Image2;
	private Text  Ans_Text2;

	private Color FDefault_Ans_Color0;
	private Color FDefault_Ans_Color1;
	private Color FDefault_Ans_Color2;

	private int FQuestion_Ans;
	/// <summary>
	/// Highlighted row; -1 means no row is highlighted, so until Show passes a default, the first
	/// click on any button only highlights it.
	/// </summary>
	private int FOld_Question_Ans = -1;
	public  int Question_Ans { get { return FQuestion_Ans; } }

	public int Status_Flag;
	public static class Cls_Status {	// Status_Flag の値
		public const int NONE = 0;	// 非表示
	}

	// Use this for initialization
	void Awake () {

		FSelf_RectTransform = GetComponent<RectTransform>();

		Ans_Image0   = THelper.GetChild_Component<Image>(gameObject, "Ans_Image0");
		// Two-click confirm: a first click only highlights this row, and a second click on the
		// already highlighted row commits it and hides the menu. E.g. after Show(0, ...), one
		// click on Ans_Image1 turns it red, and a second click sets Question_Ans to 1 and hides.
		Ans_Image0.GetComponent<Button>().onClick.AddListener( delegate() {
			if(FOld_Question_Ans == 0) {
				FQuestion_Ans = 0;
				Hiden();
				return;
			}
			FOld_Question_Ans = 0;
			Update_Ans_Button();
		});

		Ans_Image1   = THelper.GetChild_Component<Image>(gameObject, "Ans_Image1");
		Ans_Image1.GetComponent<Button>().onClick.AddListener( delegate() {
			if(FOld_Question_Ans == 1) {
				FQuestion_Ans = 1;
				Hiden();
				return;
			}
			FOld_Question_Ans = 1;
			Update_Ans_Button();
		});

		Ans_Image2   = THelper.GetChild_Component<Image>(gameObject, "Ans_Image2");
		Ans_Image2.GetComponent<Button>().onClick.AddListener( delegate() {
			if(FOld_Question_Ans == 2) {
				FQuestion_Ans = 2;
				Hiden();
				return;
			}
			FOld_Question_Ans = 2;
			Update_Ans_Button();
		});

		Ans_Text0    = THelper.GetChild_Component<Text >(gameObject, "Ans_Text0");
		Ans_Text1    = THelper.GetChild_Component<Text >(gameObject, "Ans_Text1");
		Ans_Text2    = THelper.GetChild_Component<Text >(gameObject, "Ans_Text2");

		// Captured before any recoloring, so Update_Ans_Button can put back the normal look of
		// rows that are not highlighted.
		FDefault_Ans_Color0 = Ans_Image0.color;
		FDefault_Ans_Color1 = Ans_Image1.color;
		FDefault_Ans_Color2 = Ans_Image2.color;
	}
	
	private void Update_Ans_Button() {
		Ans_Image0.color = FOld_Question_Ans == 0 ? Color.red : FDefault_Ans_Color0;
		Ans_Image1.color = FOld_Question_Ans == 1 ? Color.red : FDefault_Ans_Color1;
		Ans_Image2.color = FOld_Question_Ans == 2 ? Color.red : FDefault_Ans_Color2;
	}


	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update ()  {

		bool Update_Flag = false;
		if(Input.GetKeyUp (KeyCode.UpArrow) == true) {
			if(FQuestion_Ans > 0) {
				FQuestion_Ans--;
				Update_Flag = true;
			}
		}

		// The upper limit follows the third row: 2 while Ans_Image2 is active, otherwise 1, so the
		// arrows never land on a hidden row.
		if(Input.GetKeyUp (KeyCode.DownArrow) == true) {
			if(Ans_Image2.gameObject.activeSelf) {
				if(FQuestion_Ans < 2) {
					FQuestion_Ans++;
					Update_Flag = true;
				}
			}
			else if(FQuestion_Ans < 1) {
				FQuestion_Ans++;
				Update_Flag = true;
			}
		}

		if(Update_Flag) {
			// Arrow keys move the committed and highlighted index together, so a later click on
			// that same row commits it at once.
			FOld_Question_Ans = FQuestion_Ans;
			Update_Ans_Button();
		}

		if(Input.GetKeyUp (KeyCode.Space) == true) {
			Status_Flag = Cls_Status.NONE;
			Hiden();
		}
	}

	public void Show(int _default_ans, string ans0, string ans1, string ans2 = null) {

		// Passing -1 keeps whatever selection was left from the previous showing.
		if(_default_ans != -1) {
			FOld_Question_Ans = _default_ans;
			FQuestion_Ans = _default_ans;
		}

		Ans_Text0.text = ans0;
		Ans_Text1.text = ans1;

		// With no third answer the panel is 172 units tall and the third row is hidden; with one
		// it is 232 tall and the row is shown.
		if(ans2 == null) {
			FSelf_RectTransform.sizeDelta = new Vector2(FSelf_RectTransform.sizeDelta.x, 172.0f);
			Ans_Image2.gameObject.SetActive(false);
			Ans_Text2.text = string.Empty;
		}
		else {
			FSelf_RectTransform.sizeDelta = new Vector2(FSelf_RectTransform.sizeDelta.x, 232.0f);
			Ans_Image2.gameObject.SetActive(true);
			Ans_Text2.text = ans2;
		}

		Status_Flag = 1;
		Update_Ans_Button();
		gameObject.SetActive(true);
	}

	public void Hiden() {
		Status_Flag = Cls_Status.NONE;
		gameObject.SetActive(false);
	}
}
