/*
 * A lazily created, screen-filling busy overlay with the same twelve-image spinner as TBusy_Image.
 * Instance builds it from the Busy_Window resource under the object named Canvas on first use. Off
 * hides it without creating one, and OnDestroy clears the cached reference so the next Instance
 * access rebuilds it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TBusy_Window : MonoBehaviour {
	private static TBusy_Window FInstance;
	Image[] Loading_Image_ary = new Image[12];
	public static TBusy_Window Instance {
		get {
			if(FInstance == null){
				GameObject _canv = THelper.Get_GameObject("Canvas");
				TBusy_Window _prefab = Resources.Load<TBusy_Window>("Window/Busy_Window");
				FInstance = Instantiate(_prefab) as TBusy_Window;
				FInstance.gameObject.transform.SetParent(_canv.transform);
				FInstance.gameObject.transform.localScale = Vector3.one;
				FInstance.name = "Busy_Window";
			}
			return FInstance;
		}
	}

	/// <summary>
	/// Checks the field, not Instance, so hiding never instantiates the prefab.
	/// </summary>
	public static  void Off() {
		if (FInstance == null) {
			return;
		}
		FInstance.gameObject.SetActive(false);
	}

	void Awake () {
		for(int i=0 ; i<12 ; i++) {
			Loading_Image_ary[i] = THelper.GetChild_Component<Image>( this.gameObject, string.Format("Loading_Image{0}", i) );
		}
	}

	void OnDestroy() {
		FInstance = null;
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		int _t = (int)(Time.time * 12);
		for(int i=0 ; i<12 ; i++) {
			Loading_Image_ary[(_t+i) % 12].color = Color.Lerp(Color.black, Color.white, i / 12f);
		}
	}

	/// <summary>
	/// Stretches to the parent's full rect before activating; SetAsLastSibling makes it draw above
	/// the other Canvas children.
	/// </summary>
	public void Show() {
		RectTransform _RectTransform = this.gameObject.GetComponent<RectTransform>();
		_RectTransform.anchorMax = new Vector2(1,1);
		_RectTransform.anchorMin = new Vector2(0, 0);
		_RectTransform.offsetMax = new Vector2(0, 0);
		_RectTransform.offsetMin = new Vector2(0, 0);
		_RectTransform.anchoredPosition = Vector2.zero;
		this.gameObject.SetActive(true);
		this.gameObject.transform.SetAsLastSibling();
	}
	public void Hiden() {
		this.gameObject.SetActive(false);
	}
}
