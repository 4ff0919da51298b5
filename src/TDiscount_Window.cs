/*
 * A lazily created dialog showing menu text 98 with one button, labelled by menu text 99, that
 * closes the dialog and starts the curtain fade with "ExitGame". The prefab is loaded on first
 * Instance access and parented to the Canvas object. Awake caches the child controls and wires the
 * button, and Show fills in the texts each time it opens.
 */
using UnityEngine;
using UnityEngine.UI;

public class TDiscount_Window : MonoBehaviour {
	private static TDiscount_Window FInstance;
	private Text Message_Text;
	private Button Exit_Button;
	private Text Exit_Button_Text;
	public AudioClip Show_AudioClip;

	public static TDiscount_Window Instance {
		get {
			if(FInstance == null){
				GameObject _canv = THelper.Get_GameObject("Canvas");
				TDiscount_Window _prefab = Resources.Load<TDiscount_Window>("window/Discount_Window");
				FInstance = Instantiate(_prefab) as TDiscount_Window;
				FInstance.gameObject.transform.SetParent(_canv.transform);
				FInstance.gameObject.transform.localScale = Vector3.one;
				FInstance.name = "Discount_Window";
			}
			return FInstance;
		}
	}
	void Awake () {
		Message_Text = THelper.GetChild_Component<Text>(this.gameObject, "Message_Text");
		Exit_Button = THelper.GetChild_Component<Button>(this.gameObject, "Exit_Button");
		Exit_Button_Text = THelper.GetChild_Component<Text>(this.gameObject, "Exit_Button_Text");
		// The dialog hides before TCurtainScript.FaderIn receives "ExitGame".
		Exit_Button.onClick.AddListener (delegate {
			Hiden();
			TCurtainScript.Instance.FaderIn("ExitGame");
		});
	}

	// Use this for initialization
	void Start () {
		if (this.gameObject.activeSelf) {
			return;
		}
	}

	void OnDestroy() {
		FInstance = null;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Show() {
		// Hides any busy overlay without creating one, since that overlay also moves itself to the
		// front; texts are re-read on every Show.
		TBusy_Window.Off();
		THelper.PlaySound(Show_AudioClip);
		RectTransform _RectTransform = this.gameObject.GetComponent<RectTransform>();
		_RectTransform.anchorMax = new Vector2(1,1);
		_RectTransform.anchorMin = new Vector2(0, 0);
		_RectTransform.offsetMax = new Vector2(0, 0);
		_RectTransform.offsetMin = new Vector2(0, 0);
		Message_Text.text = TText_Datas.Instance.Get_Menu_Text(98);
		Exit_Button_Text.text = TText_Datas.Instance.Get_Menu_Text(99);
		this.gameObject.SetActive(true);
		this.gameObject.transform.SetAsLastSibling();
	}
	public void Hiden() {
		this.gameObject.SetActive(false);
	}
}
