/*
 * Scene controller for the enemy illustration screen. Awake wires the canvas buttons: options
 * window, an external web page, and back to the title via the curtain. Start sets a 30 fps cap,
 * subscribes to events, masks the screen and queues Req_Login. Update runs a delayed state
 * machine. Req_Login shows the busy window and either skips ahead when already logged in or asks
 * the client to log in and waits for its Ret_Login event. Ret_Login hides the busy window and
 * queues Start_Game, which fades the curtain out, plays music and shows the list.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TEnemy_Illustrations_Manger : MonoBehaviour 
{
	enum TGameState
	{
		None,
		Req_Login,
		Ret_Login,
		Start_Game,
	}

	static int FSelect_Ptr = 0;


	UnityEngine.UI.Button Options_Button;
	UnityEngine.UI.Button Back_Button;
	UnityEngine.UI.Button Kingformation_Image;

	TGameState FNext_GameState = TGameState.None;
	TGameState FGameState = TGameState.None;	
	float FNext_Delay = 0f;

    static TEnemy_Illustrations_Manger FInstance = null;
    
    public static TEnemy_Illustrations_Manger Instance
    {
        get
        {
            return FInstance;
        }
    }

    void Awake()
    {        
        FInstance = this;

		GameObject Canvas = THelper.Get_GameObject ("Canvas", true);

		Options_Button = THelper.GetChild_Component<UnityEngine.UI.Button> (Canvas, "Options_Button", true);
		Options_Button.onClick.AddListener(delegate {TOptions_Window.Instance.Show();});

		Kingformation_Image = THelper.GetChild_Component<UnityEngine.UI.Button> (Canvas, "Kingformation_Image", true);
		Kingformation_Image.onClick.AddListener (delegate {Application.OpenURL ("https://www.facebook.com/examplestudio/");});

		Back_Button = THelper.GetChild_Component<UnityEngine.UI.Button> (Canvas, "Back_Button", true);
		Back_Button.onClick.AddListener(delegate {TCurtainScript.Instance.FaderIn("Title",1f);});
	}

	// Use this for initialization
	void Start () 
	{
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 30;

		// The event is static, so OnDestroy removes this handler to keep a destroyed manager from
		// being called.
		TEventArgs.OnEventArgs += OnEventArgs;

		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		THelper.AdMob_Banner_Hiden ();//盡量在Windows出現之前 Hiden 否則在Windows出現之後才Hiden 會爆框

		TCurtainScript.Instance.Mask ();

		Next (TGameState.Req_Login);
	}

	void OnDestroy()
	{
        TEventArgs.OnEventArgs -= OnEventArgs;
        FInstance = null;
	}

    void OnEventArgs(TEventArgs e)
    {
        switch (e.ID)
        {
		case TEventArgs.IDs.Ret_Login:
			Next (TGameState.Ret_Login);
			break;
        }
    }

	/// <summary>
	/// Next only queues a state; Update applies it once the delay reaches zero. Queuing None also
	/// resets the current state.
	/// </summary>
	void Next(TGameState _state, float delay = 0)
	{
		FNext_Delay = delay;
		FNext_GameState = _state;
		if (_state == TGameState.None) 
		{
			FGameState = TGameState.None;
		}
	}

	// Update is called once per frame
	void Update () 
	{
		// Escape opens the back window and skips state handling for that frame.
		if (Input.GetKeyDown (KeyCode.Escape)) 
		{
			TBack_Window.Instance.Show();
			return;
		}

		if (FNext_Delay > 0f) 
		{
			FNext_Delay -= Time.deltaTime;
			// The clamp lets the exact comparison with 0 below succeed.
			if(FNext_Delay < 0f) FNext_Delay = 0f;
		}

		if (FNext_Delay == 0f && FNext_GameState != TGameState.None) 
		{
			FGameState = FNext_GameState;
			// The pending state is cleared before the switch, so a Next inside a case queues work
			// for the next frame. When already logged in, Ret_Login runs one frame later and
			// Start_Game the frame after that.
			FNext_GameState = TGameState.None;
			switch(FGameState) 
			{
			case TGameState.Req_Login:
				TBusy_Window.Instance.Show();
				if(TSend_Cmd.Is_Login())
				{
					Next(TGameState.Ret_Login);
				}
				else
				{
					// The state machine then waits until OnEventArgs receives Ret_Login.
					TClient.Instance.Req_Login();
				}
				break;

			case TGameState.Ret_Login:
				TBusy_Window.Instance.Hiden();
				Next(TGameState.Start_Game);
				break;

			case TGameState.Start_Game:
				TCurtainScript.Instance.FaderOut(1f);
				THelper.PlayMusic("bgm/AKM025",0.5f,0.5f);
				TEnemy_Illustrations_Image.Instance.Show();
				break;
			}
		}
	}
}
