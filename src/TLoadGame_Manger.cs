/*
 * Runs the load-game screen. Awake finds the canvas buttons and the four slot images, and Start
 * masks the screen, sizes the slot grid and queues a login. Update drives a small state machine:
 * Next stores a pending state and a delay, Update switches to it once the delay reaches zero, and
 * server replies arriving through OnEventArgs move it on. The flow is login (skipped if already
 * logged in), fetch the slot list, download each slot in Slot_Queue one by one, then reveal the
 * slots. Click handlers select and launch a slot, delete one, or create a new player.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

public class TLoadGame_Manger : MonoBehaviour {
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null while no instance is in the scene.
	/// </summary>
	private static TLoadGame_Manger FInstance = null;
	public static TLoadGame_Manger Instance { get {
			return FInstance;
		}
	}
	private static int FSelect_Ptr;

	void Awake() {
		FInstance = this;
		GameObject can = THelper.Get_GameObject("Canvas");
		Options_Button = THelper.GetChild_Component<Button>(can, "Options_Button");
		Options_Button.onClick.AddListener( () => {
			TOptions_Window.Instance.Show();
		} );
		Kingformation_Image = THelper.GetChild_Component<Button>(can, "Kingformation_Image");
		Kingformation_Image.onClick.AddListener( () => {
			Application.OpenURL("https://studio.example/page/");
		} );

		Back_Button = THelper.GetChild_Component<Button>(can, "Back_Button");
		Back_Button.onClick.AddListener( () => {
			TCurtainScript.Instance.FaderIn("Title", 1);
		} );
		Middle_Group = THelper.GetChild_GameObject(can, "Middle_Group");
		// Looks for children named Slot_Image0 to Slot_Image3 to fill the fixed array of four.
		for (int ix=0; ix<4; ix++) {
			Slot_Image_ary[ix] = THelper.GetChild_Component<TSlot_Image>(can, string.Format("Slot_Image{0}", ix));
		}
	}

	// Use this for initialization
	void Start () {
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 30;
		// This subscription is removed in OnDestroy; both steps must stay paired.
		TEventArgs.OnEventArgs += OnEventArgs;
				
		// スリープ禁止
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		THelper.AdMob_Banner_Hiden();

		// 暗転
		TCurtainScript.Instance.Mask();
		// スロット画像の大きさを調整
		GridLayoutGroup glg = Middle_Group.GetComponent<GridLayoutGroup>();
		RectTransform rt = Middle_Group.GetComponent<RectTransform>();
		// Four columns: a 840 by 332 group gives (840-40)/4 = 200 wide and 332-32 = 300 high
		// cells.
		glg.cellSize = new Vector2( (rt.rect.width - 40) / 4f,  rt.rect.height - 32);
		// 認証処理からスタート
		Next(TGameState.Req_Login);
	}

	void OnDestroy() {
		TEventArgs.OnEventArgs -= OnEventArgs;
		FInstance = null;
	}
	/// <summary>
	/// Req_ states send a request and then wait; Ret_ states are entered from OnEventArgs when the
	/// matching reply arrives.
	/// </summary>
	private enum TGameState {
		None,
		Req_Login, // サーバーへログインする
		Ret_Login, // サーバーへログインする
		Ret_LoadGame_Data,
		Req_LoadGame_Data,
		Ret_Load_GameData,
		Req_Load_GameData,
		Start_Game,
	}
	/// <summary>
	/// None means no transition is pending.
	/// </summary>
	private TGameState FNext_GameState;
	private TGameState FGameState;
	private float FNext_Delay;
	private int FSelected_Slot_Id;
	private Button Options_Button;
	private Button Back_Button;
	private GameObject Middle_Group;
	private Button Kingformation_Image;

	private TSlot_Image[] Slot_Image_ary = new TSlot_Image[4];
	
	public AudioClip Click_AudioClip;
	void OnEventArgs(TEventArgs e) {
		switch (e.ID) {
		case TEventArgs.IDs.Ret_Login: // サーバーへログインする
			Next(TGameState.Ret_Login);
			break;

		case TEventArgs.IDs.Ret_LoadGame_Data:
			Next(TGameState.Ret_LoadGame_Data);
			break;
		case TEventArgs.IDs.Ret_Load_GameData:
			Next(TGameState.Ret_Load_GameData);
			break;
		}
	}
	/// <summary>
	/// The delay is in seconds; passing None also resets the current state.
	/// </summary>
	private void Next(TGameState _state, float delay  = 0) {
		FNext_Delay = delay;
		FNext_GameState = _state;
		if (_state == TGameState.None) {
			FGameState = TGameState.None;
		}
	}
	// Update is called once per frame
	void Update () {

		// Escape opens the back window and skips the state machine for that frame.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			TBack_Window.Instance.Show();
			return;
		}

		// The clamp lands exactly on 0, which the equality test below needs.
		if (FNext_Delay > 0) {
			FNext_Delay -= Time.deltaTime;
			if (FNext_Delay < 0) {
				FNext_Delay = 0;
			}
		}
		// At most one transition per frame; the pending state is cleared before the switch, so a
		// Next called inside it takes effect on a later frame.
		if (FNext_Delay == 0 && FNext_GameState != TGameState.None) {
			FGameState = FNext_GameState;
			FNext_GameState  = TGameState.None;
			switch (FGameState) {
			case TGameState.Req_Login: // サーバーへログインする
				if (TSend_Cmd.Is_Login()) {
					Next(TGameState.Ret_Login); // ログイン済ならスキップ
				} else {
					TBusy_Window.Instance.Show();
					TClient.Instance.Req_Login();
				}
				break;
			case TGameState.Ret_Login: // サーバーへログインする
				Next(TGameState.Req_LoadGame_Data);
				break;

			// No Next here: the state machine waits until the Ret_LoadGame_Data event arrives.
			case TGameState.Req_LoadGame_Data: // Loadするゲームのデータを要求する
				TLoadGame_Client.Instance.Req_LoadGame_Data();
				break;
			case TGameState.Ret_LoadGame_Data: // Loadするゲームのデータを要求する
				Next(TGameState.Req_Load_GameData);
				break;
			// Slots are downloaded one at a time: with queue 1,3 it requests slot 1, the reply
			// loops back here, it requests 3, and the empty queue then leads to Start_Game.
			case TGameState.Req_Load_GameData: // Load するスロットのゲームデータを要求する
				if (TLoadGame_Client.Instance.Slot_Queue.Count > 0) {
					TLoadGame_Client.Instance.Req_Load_GameData(TLoadGame_Client.Instance.Slot_Queue.Dequeue());
				} else {
					Next(TGameState.Start_Game);	
				}
				break;
			case TGameState.Ret_Load_GameData: // Load するスロットのゲームデータを要求する
				Next(TGameState.Req_Load_GameData);
				break;
			
			case TGameState.Start_Game: // ゲームを開始させる
				TBusy_Window.Instance.Hiden();
				// フェードイン 
				TCurtainScript.Instance.FaderOut();
				THelper.PlayMusic("bgm/loadgame", 0.5f, 0.5f, true);
				for (int i=0; i<4; i++) {
					Slot_Image_ary[i].Show();
				}
				break;
			}
		}
	}

	public int Selected_Slot_Id { get {
			return FSelected_Slot_Id;
		} 
	}
	public void Play_Click_AudioClip() {
		THelper.PlaySound(Click_AudioClip);
	}
	public void OnClick_Slot_Image(int _id, Vector3 _vec, bool _exec) { // 選択された Image 
		// The first click on a slot only selects it; a second click, or _exec, launches it, and
		// only when the slot is not empty.
		if (FSelected_Slot_Id == _id || _exec ) { // 実行
			if (!TGameData.Instance.Is_Empty(_id)) {
				Play_Click_AudioClip();
				TGameData.Instance.Slot = _id;
				TCurtainScript.Instance.FaderIn("Map0");
			}
		}
		// Changing the selection refreshes the background of every slot image.
		if (FSelected_Slot_Id != _id) {
			FSelected_Slot_Id = _id;
			for (int i=0; i<Slot_Image_ary.Length; i++) {
				Slot_Image_ary[i].Update_Background();
			}
		}
	}
	//--------------------------------------
	// ◆セーブデータを削除する
	//--------------------------------------
	public void OnClick_Delete_Slot(int _id) { // 選択された Image 
		StartCoroutine(OnCoroutine_Delete_Data(_id));
	}
	/// <summary>
	/// Fades in, waits one second, deletes the slot and redraws all four slots while hidden, then
	/// waits another second before fading out and restarting the music.
	/// </summary>
	public IEnumerator OnCoroutine_Delete_Data(int _id) {  // 選択された Image 
		GameObject can = THelper.Get_GameObject("Canvas");
		TCurtainScript.Instance.FaderIn();
		yield return new WaitForSeconds(1);
		TGameData.Instance.Delete_Slot(_id);
		for (int i=0; i<4; i++) {
			Slot_Image_ary[i].Show();
		}
		TMessage_Window.Instance.Hiden();
		yield return new WaitForSeconds(1);
		TCurtainScript.Instance.FaderOut();
		THelper.PlayMusic("bgm/loadgame", 0.5f, 0.5f, true);
	}

	//--------------------------------------
	// ◆主人公を作成する
	//--------------------------------------
	public void OnClick_New_Player(int _id) { // 選択された Image 
		Play_Click_AudioClip();
		TNew_Player_Window.Instance.Show(_id);
	}

	//--------------------------------------
	// ◆主人公を作成し決定する
	//--------------------------------------
	public void OnClick_Start_Game(int _id, string _name) { // 選択された Image 
		// The slot is cleared, set up for the new name and saved before the scene changes to Map0.
		GameObject can = THelper.Get_GameObject("Canvas");
		TGameData.Instance.Delete_Slot(_id);
		TGameData.Instance.Init(_id, _name);
		TGameData.Instance.Save(_id);
		TCurtainScript.Instance.FaderIn("Map0");
	}


}
