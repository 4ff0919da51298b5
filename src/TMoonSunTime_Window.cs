/*
 * Runs a puzzle window where three stones are dragged back onto their home slots, then plays a
 * timed success or failure ending. Awake records each stone's starting position in the prefab as
 * its home slot. Show scatters the stones on a circle and resets state. OnPlaceStone snaps each
 * dropped stone to a nearby slot and, once every slot holds a stone, sets FInput_Status and starts
 * a 2-second FFinish_Time countdown. Update drives that countdown's effects and finally hides the
 * window. Cancel_Button works only while no result has been set.
 */
using UnityEngine;
using UnityEngine.UI;

using GUIAnimator;

public class TMoonSunTime_Window : MonoBehaviour {

	private static TMoonSunTime_Window FInstance;
	public  static TMoonSunTime_Window  Instance { 
		get {
			// Created on first access from the Resources prefab and parented under the object
			// named "Canvas". OnDestroy clears the reference, so the next access builds a new
			// window.
			if(FInstance == null) {
				GameObject obj_cav = THelper.Get_GameObject("Canvas");
				TMoonSunTime_Window ui = Resources.Load<TMoonSunTime_Window>("Window/MoonSunTime_Window");
				FInstance = Object.Instantiate(ui);
				FInstance.gameObject.transform.SetParent(obj_cav.transform);
				FInstance.gameObject.transform.localScale = Vector3.one;
				FInstance.name = "MoonSunTime_Window";
			}
			return FInstance;
		} 
	}
	private RectTransform FSelf_RectTransform;

	private Button Cancel_Button;

	public AudioClip Show_MoonSunTime_AudioClip;

	private int FInput_Status;
	public  int Input_Status { get { return FInput_Status; } }

	private Image[] FImage_ary;
	private Color[] FImage_Color_ary;

	private Image   MoonSunTime_Image;
	private TMoonSunTime_Image Moon_Image;
	private TMoonSunTime_Image Sun_Image;
	private TMoonSunTime_Image Time_Image;

	private Vector2 FMoon_Position;
	private Vector2 FSun_Position;
	private Vector2 FTime_Position;

	private float FFinish_Time;

	public AudioClip Fault_AudioClip;
	public AudioClip Success0_AudioClip;
	public AudioClip Success1_AudioClip;

	//==============================
	void Awake() {
		// Set here as well, so a copy already placed in a scene becomes the instance without the
		// prefab being loaded.
		FInstance = this;

		Cancel_Button = THelper.GetChild_Component<Button>(gameObject, "Cancel_Button");
		Cancel_Button.onClick.AddListener(delegate() {
			// Cancelling is blocked once a result exists; after that the window closes itself when
			// the countdown in Update ends.
			if(FInput_Status == 0)
				Hiden();
		});

		// Every child Image and its starting color are cached, so Update can fade all of them and
		// Show can restore them.
		FImage_ary = GetComponentsInChildren<Image>();
		FImage_Color_ary = new Color[FImage_ary.Length];
		for(int i=0; i<FImage_ary.Length; i++)
			FImage_Color_ary[i] = FImage_ary[i].color;

		Moon_Image = THelper.GetChild_Component<TMoonSunTime_Image>(gameObject, "Moon_Image");
		Sun_Image  = THelper.GetChild_Component<TMoonSunTime_Image>(gameObject, "Sun_Image" );
		Time_Image = THelper.GetChild_Component<TMoonSunTime_Image>(gameObject, "Time_Image");

		MoonSunTime_Image = THelper.GetChild_Component<Image>(gameObject, "MoonSunTime_Image");

		// The prefab positions become the home slots for the stones, and OnPlaceStone checks
		// against them; Show moves the stones away from these spots.
		FMoon_Position = Moon_Image.GetComponent<RectTransform>().anchoredPosition;
		FSun_Position  = Sun_Image.GetComponent<RectTransform>().anchoredPosition;
		FTime_Position = Time_Image.GetComponent<RectTransform>().anchoredPosition;
	}

	void OnDestroy() {
		FInstance = null;
	}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		// The countdown starts at 2: the first second only waits, and the last second scales the
		// center image and fades all images to alpha FFinish_Time.
		if(FFinish_Time > 0.0f) {
			// True only on the frame whose step takes the timer from above 1 to 1 or below, so the
			// sound and camera effect fire once.
			bool crossing = FFinish_Time > 1.0f;
			FFinish_Time -= Time.deltaTime;
			if(FFinish_Time < 0.0f) FFinish_Time = 0.0f;
			if(FFinish_Time <= 1.0f) {
				if(FInput_Status > 0) {
					if(crossing) THelper.PlaySound(Success1_AudioClip);
					// Success grows the image from 1 to 3 and failure shrinks it from 1 to 0; e.g.
					// at FFinish_Time 0.5 the scale is 2 on success and 0.5 on failure.
					MoonSunTime_Image.transform.localScale = Vector3.one * Mathf.Lerp( 1.0f, 3.0f, (1.0f - FFinish_Time));
					if(crossing) TCameraFilter.Instance.Show_FX_EarthQuake(1.0f);
				}
				else {
					if(crossing) THelper.PlaySound(Fault_AudioClip);
					if(crossing) TCameraFilter.Instance.Show_Distortion_Flag(1.0f);
					MoonSunTime_Image.transform.localScale = Vector3.one * Mathf.Lerp( 1.0f, 0.0f, (1.0f - FFinish_Time));
				}

				Color color;
				for(int i=0; i<FImage_ary.Length; i++) {
					color = FImage_ary[i].color;
					color.a = FFinish_Time;
					FImage_ary[i].color = color;
				}
			}
			if(FFinish_Time == 0.0f) {
				Hiden();
			}
		}
	}

	public void Show() {
		TCameraFilter.Instance.Show_Distortion_Dream2(1.0f);
		THelper.PlaySound(Show_MoonSunTime_AudioClip);

		RectTransform rt = gameObject.GetComponent<RectTransform>();
		rt.anchorMax = new Vector2(1.0f, 1.0f);
		rt.anchorMin = new Vector2(0.0f, 0.0f);
		rt.offsetMax = new Vector2(0.0f, 0.0f);
		rt.offsetMin = new Vector2(0.0f, 0.0f);
		rt.anchoredPosition = Vector2.zero;

		MoonSunTime_Image.transform.localScale = Vector3.one;
		// Each stone is shown only while the item count returned for its id is above zero.
		Moon_Image.gameObject.SetActive(TGameData.Instance.Get_Item_CC(28) > 0);
		Sun_Image.gameObject.SetActive (TGameData.Instance.Get_Item_CC(27) > 0);
		Time_Image.gameObject.SetActive(TGameData.Instance.Get_Item_CC(29) > 0);

		// The integer Random.Range(0,3) gives 0, 1 or 2, turning the whole set by a third of a
		// circle. The stones sit 200 units from the center, 120 degrees apart.
		float angle = 0.50265485f + Random.Range(0,3) * Mathf.PI * 2.0f / 3.0f;

		Moon_Image.GetComponent<RectTransform>().anchoredPosition = new Vector2( 200.0f * Mathf.Cos(angle), 200.0f * Mathf.Sin(angle));
		Sun_Image.GetComponent<RectTransform>().anchoredPosition  = new Vector2( 200.0f * Mathf.Cos(angle+(Mathf.PI*2.0f/3.0f)), 200.0f * Mathf.Sin(angle+(Mathf.PI*2.0f/3.0f)));
		Time_Image.GetComponent<RectTransform>().anchoredPosition = new Vector2( 200.0f * Mathf.Cos(angle+(Mathf.PI*4.0f/3.0f)), 200.0f * Mathf.Sin(angle+(Mathf.PI*4.0f/3.0f)));


		// Alpha values left by the previous fade are reset to the cached colors.
		for(int i=0; i<FImage_ary.Length; i++)
			FImage_ary[i].color = FImage_Color_ary[i];

		FInput_Status = 0;
		gameObject.SetActive(true);
		gameObject.transform.SetAsLastSibling();
	}

	public void Hiden() {
		gameObject.SetActive(false);
	}

	public void OnPlaceStone(TMoonSunTime_Image _stone) {
		Vector2 vec;
		RectTransform rt = _stone.GetComponent<RectTransform>();
		// A dropped stone snaps to the first slot within 100 units, checked in the order Time,
		// Moon, Sun; if none is that close, it stays where it was dropped.
		for(int i=0; i<3; i++) {
			switch(i) {
			case 1: vec = FMoon_Position; break;
			case 2: vec = FSun_Position ; break;
			default : vec = FTime_Position; break;
			}
			if(Vector2.Distance(vec, rt.anchoredPosition) < 100.0f) {
				rt.anchoredPosition = vec;
				break;
			}
		}

		int cc = 0;
		int moon_sun_time = 0;

		// cc counts stone-on-slot matches within 5 units, and moon_sun_time counts only the
		// matches where a stone is on its own slot.
		for(int i=0; i<3; i++) {
			switch(i) {
			case 0: vec = FMoon_Position; break;
			case 1: vec = FSun_Position ; break;
			default : vec = FTime_Position; break;
			}

			if(Vector2.Distance(vec, Moon_Image.GetComponent<RectTransform>().anchoredPosition) < 5.0f) {
				cc++;
				if(i == 0) moon_sun_time++;
			}

			if(Vector2.Distance(vec, Sun_Image.GetComponent<RectTransform>().anchoredPosition) < 5.0f) {
				cc++;
				if(i == 1) moon_sun_time++;
			}

			if(Vector2.Distance(vec, Time_Image.GetComponent<RectTransform>().anchoredPosition) < 5.0f) {
				cc++;
				if(i == 2) moon_sun_time++;
			}
		}

		Debug.Log (moon_sun_time);

		// With three matches the round ends: status 1 if every stone is home, otherwise -1, and
		// the 2-second countdown begins.
		if(cc == 3) {
			TCameraFilter.Instance.Show_FX_Funk(0.5f);
			THelper.PlaySound(Success0_AudioClip);
			if(moon_sun_time == 3)
				FInput_Status = 1;
			else
				FInput_Status = -1;
			FFinish_Time = 2.0f;
		}
	}
}
