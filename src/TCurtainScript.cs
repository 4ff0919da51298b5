/*
 * A full-screen curtain on the UI canvas that covers and uncovers the view with a circle-fade
 * mask. FaderOut moves the mask's offset from -0.2 to 0.5 and then hides the curtain. FaderIn
 * moves it back from 0.5 to -0.2 around the cursor or the screen centre, stops the music, and
 * fades in the seal and title images. It then loads a named scene or runs a stored callback. One
 * instance is tracked in a static field: it is built from a prefab under "Canvas" on first access
 * and cleared when destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TCurtainScript : MonoBehaviour {
	Animator Anim;
	Image Mask_Image;
	GameObject Year25_Object;
	Image Seal_Image;
	Image Title_Image;
	public AudioClip FaderIn_AudioClip;
	public AudioClip FaderOut_AudioClip;
	_2dxFX_CircleFade F2dxFX_CircleFade;
	/// <summary>
	/// Static, so it outlives scene loads and recreated curtains; the seal image shows only on the
	/// first FaderIn that finishes its mask fade.
	/// </summary>
	static bool FDisplay_Seal_Image_Flag = false;
	/// <summary>
	/// Set only by the callback overload of FaderIn; the scene-name overload clears it so an
	/// earlier callback is not run after that fade.
	/// </summary>
	System.Action FFaderIn_callback;

	static TCurtainScript FInstance = null;
	public static TCurtainScript Instance {
		get {
			// An instance already awake in the scene registers itself in Awake, so the prefab is
			// loaded only when none exists.
			if(FInstance == null){
				GameObject _canv = THelper.Get_GameObject("Canvas");
				TCurtainScript _prefab = Resources.Load<TCurtainScript>("Window/CurtainScript");
				FInstance = Instantiate(_prefab) as TCurtainScript;
				FInstance.gameObject.transform.SetParent(_canv.transform);
				FInstance.gameObject.transform.position = Vector3.zero;
				FInstance.gameObject.transform.localScale = Vector3.one;
				FInstance.name = "CurtainScript";
			}
			return FInstance;
		}
	}
	void Awake () {
		// Instantiate runs Awake before the getter's own assignment, so both set the same object.
		FInstance = this;
		Mask_Image = THelper.GetChild_Component<Image>( this.gameObject, "Mask_Image" );
		Seal_Image = THelper.GetChild_Component<Image>( this.gameObject, "Seal_Image" );
		Title_Image = THelper.GetChild_Component<Image>( this.gameObject, "Title_Image" );
		F2dxFX_CircleFade = Mask_Image.gameObject.GetComponent<_2dxFX_CircleFade>();
		Year25_Object = THelper.GetChild_GameObject(this.gameObject, "Year25_Object");
	}

	// Use this for initialization
	void Start () {
		RectTransform _RectTransform = this.GetComponent<RectTransform>();
		_RectTransform.anchoredPosition = Vector3.zero;
		this.transform.SetAsLastSibling();
	}
	void OnDestroy() {
		FInstance = null;
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Mask() {
		Year25_Object.gameObject.SetActive(false);
		// -0.2 is the shared starting offset of both fade lerps.
		F2dxFX_CircleFade._Offset = -0.2f;
		this.gameObject.SetActive(true);
		this.transform.SetAsLastSibling();
	}
	public void Hiden() {
		this.gameObject.SetActive(false);
	}

	public void FaderOut(float _time = 1f) {
		if(TCameraFilter.Instance != null) {
			TCameraFilter.Instance.Idle();
		}
		Year25_Object.gameObject.SetActive(false);
		this.gameObject.SetActive(true);
		this.transform.SetAsLastSibling();
		StartCoroutine(OnCoroutine_FaderOut(_time));
	}
	public IEnumerator OnCoroutine_FaderOut(float _time = 1) {
		yield return new WaitForSeconds(0.25f);

		THelper.PlaySound (FaderOut_AudioClip);
		Mask_Image.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;

		// Real time is used, so the fades still run when Time.timeScale is zero.
		float _t0 = Time.realtimeSinceStartup;
		while (true) {
			float _t = Time.realtimeSinceStartup - _t0;
			// Clamping lets the exact equality test below end the loop on the frame that reaches
			// the final offset.
			if (_t >= _time) {
				_t = _time;
			}
			F2dxFX_CircleFade._Offset = Mathf.Lerp (-0.2f, 0.5f, _t / _time);
			if (_t == _time) {
				break;
			}
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForSeconds(0.1f);

		Hiden ();
	}

	public void FaderIn(string _scene_name, float _time = 1f, bool _center = false) {
		if(TCameraFilter.Instance != null) {
			TCameraFilter.Instance.Idle();
		}
		FFaderIn_callback = null;
		Year25_Object.gameObject.SetActive(false);
		this.gameObject.SetActive(true);
		this.gameObject.transform.SetAsLastSibling();
		StartCoroutine(OnCoroutine_FaderIn(_scene_name, _time, _center));
	}
	public void FaderIn(System.Action _callback = null, float _time = 1f, bool _center = false) {
		FFaderIn_callback = _callback;
		Year25_Object.gameObject.SetActive(false);
		this.gameObject.SetActive(true);
		this.gameObject.transform.SetAsLastSibling();
		StartCoroutine(OnCoroutine_FaderIn(null, _time, _center));
	}
	public IEnumerator OnCoroutine_FaderIn(string _scene_name, float _time = 1, bool _center = false) {
		THelper.PlaySound (FaderIn_AudioClip);
		Vector3 _vec;
		if (_center) {
			// With a 1920x1200 screen the centre (960,600) scales to (640,400), then shifts to
			// (0,0), the middle of the 1280x800 reference layout.
			_vec = new Vector3 (Screen.width / 2, Screen.height / 2, 0);
		} else {
			_vec = Input.mousePosition;
		}
		// Converts screen pixels to the 1280x800 anchored space, with the origin moved to the
		// centre.
		_vec.x *= 1280f / Screen.width;
		_vec.y *= 800f / Screen.height;
		_vec.x -= 1280 / 2;
		_vec.y -= 800 / 2;
		Mask_Image.GetComponent<RectTransform>().anchoredPosition = _vec;
		F2dxFX_CircleFade._Offset = -0.2f;
		Mask_Image.gameObject.SetActive (true);
		float _t;
		float _t0 = Time.realtimeSinceStartup;
		while (true) {
			_t = Time.realtimeSinceStartup - _t0;
			if (_t >= _time) {
				_t = _time;
			}
			F2dxFX_CircleFade._Offset = Mathf.Lerp(-0.2f, 0.5f, 1.0f - _t / _time);
			if (_t == _time) {
				break;
			}
			yield return new WaitForEndOfFrame();
		}

		THelper.StopMusic();

		// Later fades hide the seal and only fade in the title.
		if (!FDisplay_Seal_Image_Flag) {
			FDisplay_Seal_Image_Flag = true;
			Seal_Image.gameObject.SetActive (true);
		} else {
			Seal_Image.gameObject.SetActive (false);
		}
		Seal_Image.color = new Color (1, 1, 1, 0);
		Title_Image.color = new Color (1, 1, 1, 0);
		Year25_Object.gameObject.SetActive(true);
		_t0 = Time.realtimeSinceStartup;
		while (true) {
			_t = Time.realtimeSinceStartup - _t0;
			if (_t >= 0.25f) {
				_t = 0.25f;
			}
			Seal_Image.color = new Color (1, 1, 1, _t/0.25f);
			Title_Image.color = new Color (1, 1, 1, _t/0.25f);
			if (_t == 0.25f) {
				break;
			}
			yield return new WaitForEndOfFrame();
		}


		// A scene name takes priority; the callback runs only when no name was given.
		if (!string.IsNullOrEmpty (_scene_name)) {
			UnityEngine.SceneManagement.SceneManager.LoadScene (_scene_name);
		} else if (FFaderIn_callback != null) {
			FFaderIn_callback ();
		}
	}
}
