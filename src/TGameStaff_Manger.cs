/*
 * Drives one timed screen as a small state machine: it logs in if needed, records a flag, starts
 * the music, then shows story pictures and upward-scrolling text paced by the music, and returns
 * to the "Title" scene on a tap. Next queues a state, with an optional delay, and Update applies
 * it on a later frame by running that state's OnNext-style entry step once. Every frame after
 * that, the per-state OnUpdate method runs. The picture, text and end effects share the timers
 * declared above OnNext_Disp_Idle. All timing is read from the music player's AudioSource.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TGameStaff_Manger : MonoBehaviour {
	/// <summary>
	/// Runs roughly in declaration order. Req_Login and Ret_Login wait for the login reply before
	/// Start_Game, and Wait_Back holds until input leads to Back.
	/// </summary>
	private enum TGameState {
		None,

		Req_Login,
		Ret_Login,

		Start_Game,
		Disp_Idle,
		Disp_End,
		Wait_Back,
		Back
	};

	private static TGameStaff_Manger FInstance;
	public static TGameStaff_Manger Instance { get { return FInstance; } }

	public Sprite[] Story_Sprite_ary;
	public Sprite[] Text_Sprite_ary;

	MusicPlayer FMusicPlayer;
	AudioSource FAudioSource;

	/// <summary>
	/// Two picture slots are alternated, so the previous picture stays visible under the new one
	/// while the smoke effect changes.
	/// </summary>
	private Image[] Story_Image_ary = new Image[2];

	private Image[] Text_Image_ary = new Image[7];
	private RectTransform[] Text_Image_RectTransform_ary = new RectTransform[7];
	/// <summary>
	/// Start and end anchored positions of each text image; Start fills both arrays, and the scroll
	/// lerps between them.
	/// </summary>
	private Vector2[] Text_Image_Position_ary0 = new Vector2[] { Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero };
	private Vector2[] Text_Image_Position_ary1 = new Vector2[] { Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero };
	private RectTransform Text_Image_Group;

	public AudioClip Finish_AudioClip;
	// -------------------------------------------------------------------
	private TGameState FNext_GameState;
	/// <summary>
	/// Current state, whose OnUpdate method runs every frame. FNext_GameState is the queued state,
	/// and None means nothing is pending.
	/// </summary>
	private TGameState FGameState;
	// -------------------------------------------------------------------
	private float FNext_Delay;
	// -------------------------------------------------------------------

	// -------------------------------
	void Awake () {
		// Child names must be "Story_Image0"/"Story_Image1" and "Text_Image0".."Text_Image6" to
		// match the array sizes; each story image also supplies its _2dxFX_Smoke component.
		var _Canvas = THelper.Get_GameObject("Canvas", true);
		for (int i = 0; i != 2; i++ ) {
			Story_Image_ary[i] = THelper.GetChild_Component<Image>(_Canvas, string.Format( "Story_Image{0}", i ), true);
			F2dxFX_Smoke_ary[i] = Story_Image_ary[i].GetComponent<_2dxFX_Smoke>();
		}

		Text_Image_Group = THelper.GetChild_Component<RectTransform>(_Canvas, "Text_Image_Group", true);
		for (int i = 0; i != Text_Image_ary.Length; i++) {
			Text_Image_ary[i] = THelper.GetChild_Component<Image>(_Canvas, string.Format("Text_Image{0}", i), true);
			Text_Image_RectTransform_ary[i] = Text_Image_ary[i].GetComponent<RectTransform>();
		}

		FMusicPlayer = MusicManager.getMusicPlayer();
		FAudioSource = FMusicPlayer.GetComponent<AudioSource>();
	}

	// -------------------------------
	void Start () {
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 30;
		// Unsubscribed in OnDestroy so the event does not keep calling this component after it is
		// destroyed.
		TEventArgs.OnEventArgs += OnEventArgs;
			
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		THelper.AdMob_Banner_Hiden();			
		TCurtainScript.Instance.Mask();
		THelper.AdMob_Banner_Hiden();

		// Text images start transparent and are stacked 240 apart below y = -400, with an extra
		// 240 gap before the last one. For example, image 0 is at -400, image 5 at -1600 and image
		// 6 at -2080. Each moves up by 2080, so image 6 ends at y = 0.
		for (int i = 0; i != Text_Image_ary.Length; i++) {
			Text_Image_ary[i].color = new Color(1, 1, 1, 0);
			Text_Image_Position_ary0[i] = new Vector2(0, -400 - 240 * i);
			if (i == Text_Image_ary.Length - 1) {
				Text_Image_Position_ary0[i] += new Vector2(0, -240);
			}
			Text_Image_Position_ary1[i] = Text_Image_Position_ary0[i] + new Vector2(0, 2080);
			Text_Image_RectTransform_ary[i].anchoredPosition = Text_Image_Position_ary0[i];
		}

		Next(TGameState.Req_Login);
	}

	/// <summary>
	/// Passing None also clears the current state, which stops the per-frame OnUpdate calls.
	/// </summary>
	void Next(TGameState _state, float delay = 0) {
		FNext_Delay = delay;
		FNext_GameState = _state;
		if (_state == TGameState.None) {
			FGameState = TGameState.None;				
		}
	}
	// -------------------------------
	void OnDestroy() {
		TEventArgs.OnEventArgs -= OnEventArgs;
		FInstance = null;
	}
	
	// -------------------------------
	// -------------------------------
	// -------------------------------
	// -------------------------------
	void OnEventArgs(TEventArgs e) {
		// The login reply arrives through this event; it moves the screen from Req_Login to
		// Ret_Login.
		switch (e.ID) {
			case TEventArgs.IDs.Ret_Login:
				Next(TGameState.Ret_Login);
				break;
		}
	}
	
	// -------------------------------
	// -------------------------------
	// -------------------------------
	// -------------------------------
	void Update() {
		// -------------------------------------------------------------------
		if (FNext_Delay > 0) {
			// The delay is clamped to exactly 0 so the equality test below can fire.
			FNext_Delay -= Time.deltaTime;
			if (FNext_Delay < 0) {
				FNext_Delay = 0;
			}
		}
		// -------------------------------------------------------------------
		if ((FNext_Delay == 0) && (FNext_GameState != TGameState.None)) {
			// The pending slot is cleared before the entry step runs, so a Next call made inside a
			// case queues a state for a following frame instead of being lost.
			FGameState = FNext_GameState;
			FNext_GameState = TGameState.None;
			switch (FGameState) {
				case TGameState.Req_Login:
					// When already logged in, the login request and busy window are skipped and
					// the flow goes straight on.
					if (!TSend_Cmd.Is_Login()) {
						TBusy_Window.Instance.Show();
						TClient.Instance.Req_Login();
					} else {
						Next(TGameState.Ret_Login);
					}
					break;
				case TGameState.Ret_Login:
					{
						TBusy_Window.Instance.Hiden();
						Next(TGameState.Start_Game);
					}
					break;
				case TGameState.Start_Game:
					// -------------------------------
					if (!TGameData.Instance.GameStaff_Flag) {
						TGameData.Instance.GameStaff_Flag = true;
						TLoadGame_Client.Instance.Req_Set_GameFlag("GameStaff_Flag", 1);
					}
					// -------------------------------
					var _canvas = THelper.Get_GameObject("Canvas", true);
					TCurtainScript.Instance.FaderOut(1.0f);
					THelper.Force_PlayMusic("bgm/fight11", 0, 0, false);
					Next(TGameState.Disp_Idle);
					break;
				case TGameState.Disp_Idle:
					OnNext_Disp_Idle();
					break;
				case TGameState.Disp_End:
					OnNext_Disp_End();
					break;
				case TGameState.Wait_Back:
					OnNext_Wait_Back();
					break;
				case TGameState.Back:
					// Back has no OnUpdate step, so the screen stays idle while the fade runs.
					TCurtainScript.Instance.FaderIn("Title", 1.0f, false);
					break;
			}
		}
		// -------------------------------------------------------------------
		switch (FGameState) {
			case TGameState.Disp_Idle:
				OnUpdate_Disp_Idle();
				break;
			case TGameState.Disp_End:
				OnUpdate_Disp_End();
				break;
			case TGameState.Wait_Back:
				OnUpdate_Wait_Back();
				break;
		}
	}

	// -------------------------------------------------------------------
	// -------------------------------------------------------------------
	float FChange_Music_Time = 0;

	float FTotal_Music_Time = 0;
	float FDisply_Picture_Time = 0;
	float FDisply_Text_Time0 = 0;
	float FDisply_Text_Time1 = 0;

	float FDisp_End_Time = 0;

	int FDisp_Picture_Idx = 0;
	float FDisp_Picture_Time0;
	float FDisp_Picture_Time1;
	Image FDisp_Picture_Image0;
	Image FDisp_Picture_Image1;
	_2dxFX_Smoke F2dxFX_Smoke0;
	_2dxFX_Smoke F2dxFX_Smoke1;
	/// <summary>
	/// Filled in Awake alongside Story_Image_ary, so index i holds the smoke effect of picture slot
	/// i.
	/// </summary>
	_2dxFX_Smoke[] F2dxFX_Smoke_ary = new _2dxFX_Smoke[2];
	RectTransform FDisp_Picture_RectTransform;
	// -------------------------------------------------------------------
	void OnNext_Disp_Idle() {
		// Reads the clip on the music player's AudioSource by this frame. The text scroll lasts 2
		// seconds less than the clip; if the clip is 2 seconds or shorter, both timers are at or
		// below zero and the scroll never runs.
		FTotal_Music_Time = FAudioSource.clip.length;
		FDisply_Text_Time0 = FTotal_Music_Time - 2;
		FDisply_Text_Time1 = FDisply_Text_Time0;
	}
	void OnUpdate_Disp_Idle() {
		// -------------------------------
		if ((FAudioSource.time > FDisply_Picture_Time) && (FDisp_Picture_Idx < Story_Sprite_ary.Length)) {
			// A new picture is due, so it goes into slot idx % 2 and the other slot is the
			// previous picture. For the first picture the other slot is hidden.
			FDisp_Picture_Image0 = Story_Image_ary[FDisp_Picture_Idx % 2];
			FDisp_Picture_Image1 = Story_Image_ary[(FDisp_Picture_Idx + 1) % 2];
			F2dxFX_Smoke0 = F2dxFX_Smoke_ary[FDisp_Picture_Idx % 2];
			F2dxFX_Smoke1 = F2dxFX_Smoke_ary[(FDisp_Picture_Idx + 1) % 2];

			FDisp_Picture_Image0.sprite = Story_Sprite_ary[FDisp_Picture_Idx];
			FDisp_Picture_Image0.gameObject.SetActive(true);
			FDisp_Picture_Image1.gameObject.SetActive(FDisp_Picture_Idx == 0 ? false : true);
			// Starts a 0.5 s transition that lerps Smoke0 from 0.995 to 0 and Smoke1 from 0 to
			// 0.995.
			FDisp_Picture_Time0 = FDisp_Picture_Time1 = 0.5f;
			F2dxFX_Smoke0._Value2 = 0.995f;
			F2dxFX_Smoke1._Value2 = 0.0f;

			FChange_Music_Time = 0;

			FDisp_Picture_Idx++;
			// Pictures are spread evenly over the music. For example, with 4 sprites and a 60 s
			// clip they appear at 0, 15, 30 and 45 s.
			FDisply_Picture_Time = Mathf.Lerp( 0, FTotal_Music_Time, (float)FDisp_Picture_Idx / Story_Sprite_ary.Length );
		}
		// -------------------------------
		if (FDisp_Picture_Time1 > 0) {
			FDisp_Picture_Time1 -= Time.deltaTime;
			if (FDisp_Picture_Time1 < 0) FDisp_Picture_Time1 = 0;
			float _t = 1.0f - (FDisp_Picture_Time1 / FDisp_Picture_Time0);

			F2dxFX_Smoke0._Value2 = Mathf.Lerp( 0.995f, 0f, _t );
			F2dxFX_Smoke1._Value2 = Mathf.Lerp( 0f, 0.995f, _t);
		}
		// -------------------------------
		if (FDisply_Text_Time1 > 0) {
			FDisply_Text_Time1 -= Time.deltaTime;
			if (FDisply_Text_Time1 < 0) FDisply_Text_Time1 = 0;
			float _t = 1.0f - (FDisply_Text_Time1 / FDisply_Text_Time0);
			{
				float _t2;
				for (int i = 0; i != Text_Image_ary.Length; i++) {
					for (int j = 0; j != Text_Image_ary.Length; j++ ) {
						Text_Image_RectTransform_ary[j].anchoredPosition = Vector2.Lerp( Text_Image_Position_ary0[j], Text_Image_Position_ary1[j], _t );
						// A text image fades in only while it crosses the band from y = -400 to
						// -340. At -400 the value of _t2 is 1, giving alpha 0 and scale 1.25; at
						// -340 it is 0, giving alpha 1 and scale 1. Above the band the last colour
						// and scale are kept.
						if (Text_Image_RectTransform_ary[j].anchoredPosition.y >= -400) {
							if (Text_Image_RectTransform_ary[j].anchoredPosition.y <= -340) {
								_t2 = ( ( -340 - Text_Image_RectTransform_ary[j].anchoredPosition.y ) / 60 );
								Text_Image_ary[j].color = new Color(1, 1, 1, 1.0f - _t2);
								Text_Image_ary[j].transform.localScale = Vector3.one * Mathf.Lerp(1.25f, 1.00f, 1.0f - _t2);
							}
						}
					}
				}
			}
		}

		// -------------------------------
		if (FAudioSource.time >= FTotal_Music_Time) {
			// Leaves Disp_Idle once playback reaches the clip length.
			Next(TGameState.Disp_End);
		}
	}
	// -------------------------------
	void OnNext_Disp_End() {
		// Uses the slot of the last picture shown.
		FDisp_Picture_RectTransform = FDisp_Picture_Image0.GetComponent<RectTransform>();
		FDisp_End_Time = 1.0f;

		THelper.PlaySound(Finish_AudioClip);
	}
	// -------------------------------
	void OnUpdate_Disp_End() {
		if (FDisp_End_Time > 0) {
			FDisp_End_Time -= Time.deltaTime;
			if (FDisp_End_Time < 0) FDisp_End_Time = 0;
			// Over 1 second the right edge moves from -480 to -16, while text image 6 fades from
			// alpha 0.25 to 0.
			FDisp_Picture_RectTransform.offsetMax = new Vector2( Mathf.Lerp( -480, -16, 1.0f - FDisp_End_Time ), 0);
			Text_Image_ary[6].color = new Color(1, 1, 1, FDisp_End_Time * 0.25f);
			if (FDisp_End_Time == 0) {
				Next(TGameState.Wait_Back);
			}
		}
	}
	void OnNext_Wait_Back() {

	}

	void OnUpdate_Wait_Back() {
		// Escape or a held left mouse button (or touch) starts the fade back to "Title".
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetMouseButton(0)) {
			Next(TGameState.Back);
		}
	}
}
