using UnityEngine;
using UnityEngine.UI;

public class TBack_Window : MonoBehaviour {
	private static TBack_Window FInstance;
	private Text Message_Text;
	private Button Back_Button;
	private Text Back_Button_Text;
	private Button Cancel_Button;
	private Text Cancel_Button_Text;
	private GameObject FCanv;
	public AudioClip Show_AudioClip;

	/// <summary>
	/// Created on first access from the "window/Back_Window" prefab and parented to the object
	/// named "Canvas". Scale is reset because SetParent keeps the world transform.
	/// </summary>
	public static TBack_Window Instance {
		get {
			if(FInstance == null){
				GameObject _canv = THelper.Get_GameObject("Canvas");
				TBack_Window _prefab = Resources.Load<TBack_Window>("window/Back_Window");
				FInstance = Instantiate(_prefab) as TBack_Window;
				FInstance.gameObject.transform.SetParent(_canv.transform);
				FInstance.gameObject.transform.localScale = Vector3.one;
				FInstance.name = "Back_Window";
			}
			return FInstance;
		}
	}
	/// <summary>
	/// This never creates the window, and returns false when none exists.
	/// </summary>
	public static bool IsDisplay() {
		if (FInstance == null) {
			return false;
		}
		return FInstance.gameObject.activeSelf;
	}


	void Awake () {
		Message_Text = THelper.GetChild_Component<Text>(this.gameObject, "Message_Text");
		Back_Button = THelper.GetChild_Component<Button>(this.gameObject, "Back_Button");
		Back_Button_Text = THelper.GetChild_Component<Text>(this.gameObject, "Back_Button_Text");
		// Fades to the "Title" scene over 1 second.
		Back_Button.onClick.AddListener (delegate {
			TCurtainScript.Instance.FaderIn("Title", 1f);
		});
		Cancel_Button = THelper.GetChild_Component<Button>(this.gameObject, "Cancel_Button");
		Cancel_Button_Text = THelper.GetChild_Component<Text>(this.gameObject, "Cancel_Button_Text");
		Cancel_Button.onClick.AddListener (delegate {
			Hiden();
		});
	}

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Clearing the static lets the next Instance access build a fresh window.
	/// </summary>
	void OnDestroy() {
		FInstance = null;
	}


	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Closes the busy window first and stretches to fill the parent. It then moves to last sibling
	/// so it draws above the other windows.
	/// </summary>
	public void Show() {
		TBusy_Window.Off();
		THelper.PlaySound(Show_AudioClip);
		RectTransform _RectTransform = this.gameObject.GetComponent<RectTransform>();
		_RectTransform.anchorMax = new Vector2(1,1);
		_RectTransform.anchorMin = new Vector2(0, 0);
		_RectTransform.offsetMax = new Vector2(0, 0);
		_RectTransform.offsetMin = new Vector2(0, 0);
		Message_Text.text = TText_Datas.Instance.Get_Menu_Text(96);
		Back_Button_Text.text = TText_Datas.Instance.Get_Menu_Text(97);
		Cancel_Button_Text.text = TText_Datas.Instance.Get_Menu_Text(45);
		this.gameObject.SetActive(true);
		this.gameObject.transform.SetAsLastSibling();
	}
	public void Hiden() {
		this.gameObject.SetActive(false);
	}


}
