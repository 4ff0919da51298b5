/*
 * A lazily created exit confirmation dialog, loaded from the Exit_Window resource and parented to
 * the Canvas object. Awake caches the message and two buttons: Exit hides the dialog and starts
 * the curtain fade with "ExitGame", and Cancel only hides it. Show turns off any busy overlay,
 * plays the open sound, stretches the dialog over its parent, fills the texts from menu entries
 * 100, 44 and 45 and brings it to the front.
 */
using UnityEngine;
using UnityEngine.UI;

public class TExit_Window : MonoBehaviour {
	private static TExit_Window FInstance;
	private Text Message_Text;
	private Button Exit_Button;
	private Text Exit_Button_Text;
	private Button Cancel_Button;
	private Text Cancel_Button_Text;
	public AudioClip Show_AudioClip;

	/// <summary>
	/// Creates the instance only while the field is null; OnDestroy resets the field, so a
	/// destroyed dialog is rebuilt on the next access.
	/// </summary>
	public static TExit_Window Instance {
		get {
			if(FInstance == null){
				GameObject _canv = THelper.Get_GameObject("Canvas");
				TExit_Window _prefab = Resources.Load<TExit_Window>("window/Exit_Window");
				FInstance = Instantiate(_prefab) as TExit_Window;
				FInstance.gameObject.transform.SetParent(_canv.transform);
				FInstance.gameObject.transform.localScale = Vector3.one;
				FInstance.name = "Exit_Window";
			}
			return FInstance;
		}
	}
	void Awake () {
		Message_Text = THelper.GetChild_Component<Text>(this.gameObject, "Message_Text");
		Exit_Button = THelper.GetChild_Component<Button>(this.gameObject, "Exit_Button");
		Exit_Button_Text = THelper.GetChild_Component<Text>(this.gameObject, "Exit_Button_Text");
		Exit_Button.onClick.AddListener (delegate {
			Hiden();
			TCurtainScript.Instance.FaderIn("ExitGame");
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

	void OnDestroy() {
		FInstance = null;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Show() {
		TBusy_Window.Off();
		THelper.PlaySound(Show_AudioClip);
		RectTransform _RectTransform = this.gameObject.GetComponent<RectTransform>();
		_RectTransform.anchorMax = new Vector2(1,1);
		_RectTransform.anchorMin = new Vector2(0, 0);
		_RectTransform.offsetMax = new Vector2(0, 0);
		_RectTransform.offsetMin = new Vector2(0, 0);
		Message_Text.text = TText_Datas.Instance.Get_Menu_Text(100);
		Exit_Button_Text.text = TText_Datas.Instance.Get_Menu_Text(44);
		Cancel_Button_Text.text = TText_Datas.Instance.Get_Menu_Text(45);
		this.gameObject.SetActive(true);
		// Being the last sibling draws it above the busy window and the other Canvas children.
		this.gameObject.transform.SetAsLastSibling();
	}
	public void Hiden() {
		this.gameObject.SetActive(false);
	}
}
