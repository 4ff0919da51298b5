/*
 * Drives the leaderboard scene through a small state machine: log in if needed, request the
 * leaderboard data, then reveal the screen. Next records a pending state and a delay. Update
 * applies that state once the delay runs out and performs its action. Replies from TEventArgs
 * (Ret_Login and Ret_LeaderBoard_Datas) advance the chain. Awake also wires the scene's Options,
 * Back and external-page buttons, and the class exposes itself as a static Instance until it is
 * destroyed.
 */
using UnityEngine;
using UnityEngine.UI;//Text
using UnityEngine.Events;



public class TLeaderBoard_Manger : MonoBehaviour {
	private enum TGameState {
		None,
		Req_Login,
		Ret_Login,

		Req_LeaderBoard_Datas,
		Ret_LeaderBoard_Datas,

		Start_Game,
	}


	private	Button						Options_Button;
	private	Button						Back_Button;

	private	GameObject					Middle_Group;
	private Button						Kingformation_Image;

	private	static TLeaderBoard_Manger	FInstance;


	public static TLeaderBoard_Manger Instance {
		get { return FInstance; }
	}

	private TGameState	FNext_GameState;
	private TGameState	FGameState;
	/// <summary>
	/// Seconds left before FNext_GameState is applied; Update clamps it to exactly 0 because the
	/// check tests for equality.
	/// </summary>
	private float		FNext_Delay;

	private void Awake() {
		FInstance = this;

		GameObject Canvas = THelper.Get_GameObject("Canvas", true);

		this.Options_Button = THelper.GetChild_Component<Button>(Canvas, "Options_Button", true);
		this.Options_Button.onClick.AddListener(delegate () {
			TOptions_Window.Instance.Show();
		});

		this.Kingformation_Image = THelper.GetChild_Component<Button>(Canvas, "Kingformation_Image", true);
		this.Kingformation_Image.onClick.AddListener(delegate () {
			Application.OpenURL("https://studio.example/gamepage/");
		});

		this.Back_Button = THelper.GetChild_Component<Button>(Canvas, "Back_Button", true);
		this.Back_Button.onClick.AddListener(delegate () {
			TCurtainScript.Instance.FaderIn("Title", 1f, false);
		});

		this.Middle_Group = THelper.GetChild_GameObject(Canvas, "Middle_Group", true);
	}

	private void Start() {
		Application.targetFrameRate = 30;
		QualitySettings.vSyncCount = 0;
		TEventArgs.OnEventArgs += this.OnEventArgs;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		THelper.AdMob_Banner_Hiden();


		TCurtainScript.Instance.Mask();
		// The curtain mask stays in place until Start_Game fades it out.
		this.Next(TGameState.Req_Login, 0f);
	}


	private void OnEventArgs(TEventArgs e) {
		switch (e.ID) {
			case TEventArgs.IDs.Ret_Login:
				this.Next(TGameState.Ret_Login, 0f);
				break;
			case TEventArgs.IDs.Ret_LeaderBoard_Datas:
				this.Next(TGameState.Ret_LeaderBoard_Datas, 0f);
				break;
		}
	}



	private void OnDestroy() {
		TEventArgs.OnEventArgs -= this.OnEventArgs;
		FInstance = null;
	}



	/// <summary>
	/// Only one pending state is kept, so a later call replaces an earlier one. Passing None also
	/// clears the current state at once.
	/// </summary>
	private void Next(TGameState _state, float delay = 0) {
		this.FNext_Delay = delay;
		this.FNext_GameState = _state;

		if (_state == TGameState.None) {
			this.FGameState = TGameState.None;
		}
	}

	private void Update() {
		// Escape opens the back window and skips state processing for this frame.
		if (Input.GetKeyDown(KeyCode.Escape) == true) {
			TBack_Window.Instance.Show();
			return;
		}


		if (this.FNext_Delay > 0f) {
			this.FNext_Delay -= Time.deltaTime;
			if (this.FNext_Delay < 0f) {
				this.FNext_Delay = 0f;
			}
		}

		if (this.FNext_Delay == 0f && this.FNext_GameState != TGameState.None) {
			this.FGameState = this.FNext_GameState;
			this.FNext_GameState = TGameState.None;

			switch (this.FGameState) {
				case TGameState.Req_Login:
					TBusy_Window.Instance.Show(); {
						// An existing session skips the login request and goes straight to
						// Ret_Login.
						if (TSend_Cmd.Is_Login() == true) {
							this.Next(TGameState.Ret_Login, 0f);
						} else {
							TClient.Instance.Req_Login();
						}
					}
					break;

				case TGameState.Ret_Login:
					this.Next(TGameState.Req_LeaderBoard_Datas, 0f);
					break;
				case TGameState.Req_LeaderBoard_Datas:
					// Waits here until the Ret_LeaderBoard_Datas event calls Next.
					TLeaderBoard_Client.Instance.Req_LeaderBoard_Datas();
					break;
				case TGameState.Ret_LeaderBoard_Datas:
					this.Next(TGameState.Start_Game, 0f);
					break;


				case TGameState.Start_Game:
					TBusy_Window.Instance.Hiden();
					TCurtainScript.Instance.FaderOut(1f);
					THelper.PlayMusic("bgm/fight8", 0.5f, 0.5f, true);
					TLeaderBoard_Image.Instance.Show();
					break;
			}
		}
	}
}
