/*
 * A full-screen mask that registers itself in Awake instead of being loaded, so Instance stays
 * null until a scene copy has awoken; it starts hidden.
 */
using UnityEngine;

public class TMask_Window : MonoBehaviour {
	private static TMask_Window FInstance;
	public static TMask_Window Instance {
		get {
			return FInstance;
		}set{
			FInstance = value;
		}
	}

	void Awake () {
		Instance = this;
		Hiden();
	}

	void OnDestroy() {
		FInstance = null;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// The tint is set even when already visible, so a second Show can switch between the 0.9-alpha
	/// black shade and a fully transparent mask.
	/// </summary>
	public void Show(bool _shadow = false) {
		if (_shadow) {
			GetComponent<UnityEngine.UI.Image>().color = new Color(0, 0, 0, 0.9f);
		} else {
			GetComponent<UnityEngine.UI.Image>().color = new Color(0, 0, 0, 0f);
		}
		if (this.gameObject.activeSelf) {
			return;
		}
		this.gameObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
		this.gameObject.SetActive(true);
	}
	public void Hiden() {
		if (!this.gameObject.activeSelf) {
			return;
		}
		this.gameObject.SetActive(false);
	}
}
