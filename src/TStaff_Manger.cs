/*
 * Drives a screen with a back button and six images found under the Canvas. Start keeps the
 * display awake, hides the banner, plays music and starts six coroutines. Each coroutine loads a
 * JPEG from streaming assets into its Image. The back button and the Escape key both queue
 * Req_Back through Next. Update consumes that queued state once, which raises the mask flag. From
 * then on, each frame shows TMask_Window if it is inactive, and Escape is no longer read.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class TStaff_Manger : MonoBehaviour {
	private Button Back_Button;
	private Image DM0_Image;
	private Image DM1_Image;
	private Image DM2_Image;
	private Image DM3_Image;
	private Image DM4_Image;
	private Image DM5_Image;

	private bool FMask_Flag = false;

	void Awake () {
		GameObject _canvas = THelper.Get_GameObject("Canvas", true);

		Back_Button = THelper.GetChild_Component<Button>(_canvas, "Back_Button", true);
		// Passes the button itself so ButtonOnClick can tell which control fired by comparing with
		// Equals.
		Back_Button.onClick.AddListener (() => {
			ButtonOnClick (Back_Button);
			}
		);

		DM0_Image = THelper.GetChild_Component<Image>(_canvas, "DM0_Image", true);
		DM1_Image = THelper.GetChild_Component<Image>(_canvas, "DM1_Image", true);
		DM2_Image = THelper.GetChild_Component<Image>(_canvas, "DM2_Image", true);
		DM3_Image = THelper.GetChild_Component<Image>(_canvas, "DM3_Image", true);
		DM4_Image = THelper.GetChild_Component<Image>(_canvas, "DM4_Image", true);
		DM5_Image = THelper.GetChild_Component<Image>(_canvas, "DM5_Image", true);
	}

	private void ButtonOnClick(System.Object _obj) {
		if (Back_Button.Equals (_obj)) {
			Next (TGameState.Req_Back);
		}
	}

	// Use this for initialization
	void Start () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		THelper.AdMob_Banner_Hiden ();
		THelper.PlayMusic("bgm/staff", 0, 0, false);

		StartCoroutine (LoadDM(DM0_Image, "dm/dm0.jpg"));
		StartCoroutine (LoadDM(DM1_Image, "dm/dm1.jpg"));
		StartCoroutine (LoadDM(DM2_Image, "dm/dm2.jpg"));
		StartCoroutine (LoadDM(DM3_Image, "dm/dm3.jpg"));
		StartCoroutine (LoadDM(DM4_Image, "dm/dm4.jpg"));
		StartCoroutine (LoadDM(DM5_Image, "dm/dm5.jpg"));
	}

	public IEnumerator LoadDM(Image _image, string _filename) {
		string _url;
		if (Application.platform == RuntimePlatform.Android) {
			_url = Application.streamingAssetsPath + "/" + _filename;
		} else {
			_url = "file://" + Application.streamingAssetsPath + "/" + _filename;
		}
		Debug.Log (_url);
		WWW www = new WWW (_url);
		yield return www;
		if (www.error == null) {
			Texture2D _texture = www.texture;
			// Builds a sprite from the whole texture with a centre pivot.
			_image.sprite = Sprite.Create ( _texture, new Rect (0, 0, _texture.width, _texture.height), new Vector2 (0.5f, 0.5f));
		}
	}

	void OnDestroy() {
	}

	public IEnumerator DelayActoin( float dtime, Action callback ) {
		yield return new WaitForSeconds( dtime ) ;
		callback();
	}

	private enum TGameState {
		None,
		Req_Back,
	}

	TGameState FNext_GameState = TGameState.None;
	TGameState FGameState = TGameState.None;

	/// <summary>
	/// With delay 0 the state is queued at once; otherwise a coroutine queues it after delay
	/// seconds. Update acts on it at its next run. If several calls land before that, the last one
	/// wins.
	/// </summary>
	private void Next(TGameState _state, float delay = 0) {
		if (delay == 0) {
			FNext_GameState = _state;
		} else {
			StartCoroutine(DelayActoin( delay, () => {
				FNext_GameState = _state;
			}));
		}
	}

	// Update is called once per frame
	void Update () {
		// Copy the queued state and clear the queue, so each request is handled exactly once.
		if (FNext_GameState != TGameState.None) {
			FGameState = FNext_GameState;
			FNext_GameState = TGameState.None;

			switch (FGameState) {
			case TGameState.Req_Back:
				FMask_Flag = true;
				break;
			}
		}

		// Nothing in this class sets FMask_Flag back to false, so once a back request is handled
		// the mask stays requested.
		if (FMask_Flag) {
			if (!TMask_Window.Instance.gameObject.activeSelf) {
				TMask_Window.Instance.Show (false);
			}
		} else {
			if (TMask_Window.Instance.gameObject.activeSelf) {
				TMask_Window.Instance.Hiden ();
			}
			if (Input.GetKeyDown (KeyCode.Escape)) {
				Next (TGameState.Req_Back);
			}
		}
	}
}
