/*
 * A lazily created toast that drops a message in from above the screen, holds it, then flies it
 * back out. Show pauses the game UI, queues DisplayIn and lets Update run the animation. Next
 * stores a pending state and delay, and Update applies that state once the delay reaches zero.
 * Hiden restores the planes, map and music, deactivates the toast and then runs the caller's
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class TMessage_Toast : MonoBehaviour {
	private static TMessage_Toast FInstance = null;
	public static TMessage_Toast Instance {
		get {
			if(FInstance == null){
				GameObject _canv = THelper.Get_GameObject("Canvas");
				TMessage_Toast _prefab = Resources.Load<TMessage_Toast>("window/Message_Toast");
				FInstance = Instantiate(_prefab) as TMessage_Toast;
				FInstance.gameObject.transform.SetParent(_canv.transform);
				FInstance.gameObject.transform.localScale = Vector3.one;
				FInstance.name = "Message_Toast";
			}
			return FInstance;
		}
	}

	public AudioClip Show_audioClip;

	private RectTransform FSelf_RectTransform;
	private float FScreen_Rate = 1f;
	private Text Message_Text;

	private Image FSelf_Image;
	private Color FDefault_Color;
	private Text[] FText_ary;
	private Color[] FText_Color_ary;
	private Image[] FImage_ary;
	private Color[] FImage_Color_ary;

	private enum TGameState {
		None,
		DisplayIn,
		Display,
		DisplayOut,
		Hiden,
	}
	/// <summary>
	/// FNext_GameState with FNext_Delay is the pending transition; FGameState is the state whose
	/// per-frame animation runs.
	/// </summary>
	private TGameState FNext_GameState;
	private TGameState FGameState;
	private float FNext_Delay;
	private float FDisplay_Time;
	private System.Action FFinish_callback;

	// Use this for initialization
	void Awake () {
		// Only the first instance registers itself, so a copy already in the scene is used without
		// loading the prefab.
		if (FInstance == null) {
			FInstance = this;
		}
		FSelf_Image = GetComponent<Image>();
		FDefault_Color = FSelf_Image.color;
		Message_Text = THelper.GetChild_Component<Text>( this.gameObject, "Message_Text" );
		FSelf_RectTransform = GetComponent<RectTransform>();
		FText_ary = this.transform.GetComponentsInChildren<Text>();
		FText_Color_ary = new Color[FText_ary.Length];
		for (int i = 0; i < FText_Color_ary.Length; i++) {
			FText_Color_ary[i] = FText_ary [i].color;
		}
		// GetComponentsInChildren also returns this object's own Image, so FaderColor sets
		// FSelf_Image twice, and the final alpha comes from FDefault_Color.
		FImage_ary = this.transform.GetComponentsInChildren<Image>();
		FImage_Color_ary = new Color[FImage_ary.Length];
		for (int i = 0; i < FImage_Color_ary.Length; i++) {
			FImage_Color_ary[i] = FImage_ary [i].color;
		}
	}

	// Use this for initialization
	void Start () {
		// Scales the start offset to a 1280-pixel reference height; a height of 1920 gives 1.5, so
		// the off-screen Y is 1920/2*1.5+240 = 1680.
		FScreen_Rate = Screen.height / 1280f;
	}

	void OnDestroy() {
		FInstance = null;
	}

	/// <summary>
	/// Next(None) also clears the current state at once, which stops any animation in Update.
	/// </summary>
	private void Next(TGameState _state, float delay = 0) {
		FNext_Delay = delay;
		FNext_GameState = _state;
		if (_state == TGameState.None) {
			FGameState = TGameState.None;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (FNext_Delay > 0) {
			FNext_Delay -= Time.deltaTime;
			if (FNext_Delay < 0) {
				FNext_Delay = 0;
			}
		}
		// A transition queued by Next inside the switch below takes effect on the following frame.
		if (FNext_Delay == 0 && FNext_GameState != TGameState.None) {
			FGameState = FNext_GameState;
			FNext_GameState = TGameState.None;
			switch (FGameState) {
			case TGameState.DisplayIn:
				{
					FDisplay_Time = 1f;
				}
				break;
			case TGameState.Display:
				{
					// Holds the message for 3 seconds; with the 1-second entry and exit, the toast
					// is visible about 5 seconds in all.
					Next (TGameState.DisplayOut, 3f);
				}
				break;
			case TGameState.DisplayOut:
				{
					FDisplay_Time = 1f;
				}
				break;
			case TGameState.Hiden:
				{
					Hiden();
				}
				break;
			}
		}

		switch (FGameState) {
		case TGameState.DisplayIn:
			{
				if (FDisplay_Time > 0) {
					FDisplay_Time -= Time.deltaTime;
					if (FDisplay_Time < 0) {
						FDisplay_Time = 0;
					}
					// t = 1 - FDisplay_Time runs from 0 to 1 over one second; at FDisplay_Time
					// 0.25, t is 0.75, the scale is Lerp(2,1,0.75) = 1.25 and the alpha is 0.75.
					FSelf_RectTransform.anchoredPosition = Vector2.Lerp (new Vector2 (0, Screen.height / 2 * FScreen_Rate + 240), Vector2.zero, Mathfx.easeOutBack (0f, 1f, 1f - FDisplay_Time / 1f));
					this.transform.localScale = Vector3.one * Mathf.Lerp (2f, 1f, 1f - FDisplay_Time / 1f);
					FaderColor (1f - FDisplay_Time / 1f);
					if (FDisplay_Time == 0) {
						Next (TGameState.Display);
					}
				}
			}
			break;
		case TGameState.Display:
			{

			}
			break;
		case TGameState.DisplayOut:
			{
				if (FDisplay_Time > 0) {
					FDisplay_Time -= Time.deltaTime;
					if (FDisplay_Time < 0) {
						FDisplay_Time = 0;
					}
					// Mirrors the entry: the position eases back to the top, the scale grows from
					// 1 to 2 and the alpha falls from 1 to 0.
					FSelf_RectTransform.anchoredPosition = Vector2.Lerp (Vector2.zero, new Vector2 (0, Screen.height / 2 * FScreen_Rate + 240), Mathfx.easeInBack (0f, 1f, 1f - FDisplay_Time / 1f));
					this.transform.localScale = Vector3.one * Mathf.Lerp (1f, 2f, 1f - FDisplay_Time / 1f);
					FaderColor (FDisplay_Time / 1f);
					if (FDisplay_Time == 0) {
						Next (TGameState.Hiden);
					}
				}
			}
			break;
		}
	}

	public void Show(string _str, System.Action _finish_callback = null, float _display_time = 5) {
		FFinish_callback = _finish_callback;

		TControl_Plane.Instance.Hiden ();
		TStatus_Plane.Instance.Hiden ();
		TMap_Contect.Instance.FaderIn ();
		THelper.StopMusic();

		FDisplay_Time = 0.0f;
		Message_Text.text = _str;
		THelper.PlaySound(Show_audioClip);

		// Starts at the same off-screen Y that the entry animation begins from, so the first frame
		// doesn't jump.
		FSelf_RectTransform.anchoredPosition = new Vector3(0, Screen.height / 2 * FScreen_Rate + 240, 0);

		this.gameObject.SetActive(true);

		Next(TGameState.DisplayIn);
	}
	
	public void Hiden() {
		TControl_Plane.Instance.Show ();
		TStatus_Plane.Instance.Show ();
		TMap_Contect.Instance.FaderOut ();
		TMap_Manger.Instance.PlayBgm(0.5f);

		this.gameObject.SetActive(false);
		if (FFinish_callback != null) {
			FFinish_callback ();
		}
	}
	private void FaderColor (float _t) {
		Color _c;
		for (int i = 0; i < FText_ary.Length; i++) {
			_c = FText_ary[i].color;
			_c.a = _t;
			FText_ary[i].color = _c;
		}
		for (int i = 0; i < FImage_ary.Length; i++) {
			_c = FImage_ary[i].color;
			_c.a = _t;
			FImage_ary[i].color = _c;
		}
		_c = FDefault_Color;
		_c.a = _t;
		FSelf_Image.color = _c;
	}
}
