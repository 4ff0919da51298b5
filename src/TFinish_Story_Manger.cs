/*
 * Plays a slideshow of story pages, each made of a background image and a text image loaded from
 * streaming assets, on a ten-second cycle per page: fade in, hold, then fade out. Next only
 * records a pending state. Update applies that state on its next run, does the state's one-time
 * setup and then animates the current page every frame. The Skip and Next buttons move through the
 * story by rewriting the shared page clock and page index, not by changing state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TFinish_Story_Manger : MonoBehaviour {
	private enum TGameState {
		None,
		Req_Back,
		Req_Start,
		Req_Display_Stroy,
		Req_Finnal_Story
	};
	
	/// <summary>
	/// Both paths are relative to the streaming assets folder and are loaded by LoadImage.
	/// </summary>
	private class TStory_Data {
		public string Image_Name;
		public string Text_Name;

		public TStory_Data(string _image_name, string _text_name) {
			Image_Name = _image_name;
			Text_Name = _text_name;
		}
	};

	private Button Back_Button;
	private Button Skip_Button;
	private Button Next_Button;

	private Image Backgound_Image;
	private Image Text_Image;

	private List<TStory_Data> FStory_Data_List;
	
	private bool FLoad_Image_OK;
	private bool FLoad_Text_OK;
	/// <summary>
	/// FDisplay_Step indexes FStory_Data_List. FDisplay_Time is the page clock that drives the
	/// fades. FDisplay_Position drives only the text drift, so button jumps of the clock do not
	/// make the text jump.
	/// </summary>
	private int FDisplay_Step;
	private float FDisplay_Time;
	private float FDisplay_Position;

	/// <summary>
	/// Once set by a back request it is never cleared here, so the mask window stays requested.
	/// </summary>
	private bool FMask_Flag;
	
	// -------------------------------------------------------------------
	private TGameState FNext_GameState;
	private TGameState FGameState;
	// -------------------------------------------------------------------

	// -------------------------------------------------------------------
	void Awake() {
		var _Canvas = THelper.Get_GameObject("Canvas", true);
		Back_Button = THelper.GetChild_Component<Button>(_Canvas, "Back_Button", true);
		Skip_Button = THelper.GetChild_Component<Button>(_Canvas, "Skip_Button", true);
		Next_Button = THelper.GetChild_Component<Button>(_Canvas, "Next_Button", true);
		Backgound_Image = THelper.GetChild_Component<Image>(_Canvas, "Backgound_Image", true);
		Text_Image = THelper.GetChild_Component<Image>(_Canvas, "Text_Image", true);
		
		Back_Button.onClick.AddListener(() => { ButtonOnClick(Back_Button); });
		Skip_Button.onClick.AddListener(() => { ButtonOnClick(Skip_Button); });
		Next_Button.onClick.AddListener(() => { ButtonOnClick(Next_Button); });

		Backgound_Image.gameObject.SetActive(false);
		Text_Image.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// A click does nothing while the last page is showing. With six pages, Skip from step 1 sets
	/// the step to 4 and the clock to 9, so the current page fades out. When the clock passes 10
	/// the step becomes 5, the last page.
	/// </summary>
	void ButtonOnClick(object _obj) {
		if (Back_Button.Equals(_obj)) {
			Next(TGameState.Req_Back);
		} else if (Skip_Button.Equals(_obj)) {
			if (FDisplay_Step < FStory_Data_List.Count - 1) {
				FDisplay_Step = FStory_Data_List.Count - 2;
				if (FDisplay_Time < 9f) {
					FDisplay_Time = 9f;
				}
			}
		} else if (Next_Button.Equals(_obj)) {
			if (FDisplay_Step < FStory_Data_List.Count - 1) {
				if (FDisplay_Time < 1f) {
					// This starts the fade-out at the opacity the fade-in had reached. For
					// example, at t=0.3 the clock becomes 9.7, and the fade-out alpha 10-9.7 is
					// 0.3.
					FDisplay_Time = 9f + (1f - FDisplay_Time);
				} else if (FDisplay_Time < 9f) {
					FDisplay_Time = 9f;
				}
			}
		}
	}
	
	// -------------------------------------------------------------------
	void Start() {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
			
		FStory_Data_List = new List<TStory_Data>();
		FStory_Data_List.Add(new TStory_Data("finish_story/image0.jpg", "finish_story/text0.png"));
		FStory_Data_List.Add(new TStory_Data("finish_story/image1.jpg", "finish_story/text1.png"));
		FStory_Data_List.Add(new TStory_Data("finish_story/image2.jpg", "finish_story/text2.png"));
		FStory_Data_List.Add(new TStory_Data("finish_story/image3.jpg", "finish_story/text3.png"));
		FStory_Data_List.Add(new TStory_Data("finish_story/image4.jpg", "finish_story/text4.png"));
		FStory_Data_List.Add(new TStory_Data("finish_story/image5.jpg", "finish_story/text5.png"));

		THelper.PlayMusic("bgm/finish_story0", 0, 1f, true);
		THelper.AdMob_Banner_Hiden();
		
		Next(TGameState.Req_Start);
	}
	
	void OnDestroy() {
	}
		
	// -------------------------------------------------------------------
	public IEnumerator DelayActoin(float dtime, System.Action callback) {
		yield return new WaitForSeconds(dtime);
		callback();
	}

	// -------------------------------------------------------------------
	void Next(TGameState _state, float delay=0) {
		// Without a delay the request is stored at once, and a later request in the same frame
		// replaces it.
		if (delay == 0) {
			FNext_GameState = _state;
		} else {
			StartCoroutine( DelayActoin( delay, () => { FNext_GameState = _state; } ) );
		}
	}

	// -------------------------------------------------------------------
	void Update () {
		// -------------------------------------------------------------------
		if (FNext_GameState != TGameState.None) {
			FGameState = FNext_GameState;
			// The pending state is cleared so that each request's setup runs only once.
			FNext_GameState = TGameState.None;
			switch (FGameState) {
				case TGameState.Req_Back:
					FMask_Flag = true;
					break;
				case TGameState.Req_Start:
					FDisplay_Step = 0;
					Next(TGameState.Req_Display_Stroy);
					break;
				case TGameState.Req_Display_Stroy:
				{
					FDisplay_Time = 0;
					FDisplay_Position = 0;
				
					TStory_Data _story_data = FStory_Data_List[FDisplay_Step];
					// LoadImage first sets each sprite to null, so the animation below waits until
					// both new images have loaded.
					StartCoroutine(LoadImage(Backgound_Image, _story_data.Image_Name));
					StartCoroutine(LoadImage(Text_Image, _story_data.Text_Name));
					if (FDisplay_Step == 3) {
						THelper.PlayMusic("bgm/finish_story1", 0, 0, true);
					}

					// Both buttons are disabled from the second-to-last page onward, because that
					// is already the page Skip would target.
					Skip_Button.interactable = FDisplay_Step < FStory_Data_List.Count - 2;
					Next_Button.interactable = FDisplay_Step < FStory_Data_List.Count - 2;
				}
					break;
			}
		}
		// -------------------------------------------------------------------
		switch(FGameState) {
			case TGameState.Req_Display_Stroy:
				// If a load fails, its sprite stays null and this page's clock does not advance.
				if ((Backgound_Image.sprite != null) && (Text_Image.sprite != null)) {
					FDisplay_Time += Time.deltaTime;
					float _time = FDisplay_Time;
					// Timeline: the background fades in from 0 to 1 and the text from 0.5 to 1.5,
					// and both fade out from 9 to 10.
					if (_time <= 10) {
						if ((_time >= 0) && (_time <= 1)) {
							Backgound_Image.color = new Color(1, 1, 1, _time);
						} else if ((_time >= 9) && (_time <= 10)) {
							// The last page does not fade. After its ten seconds the step reaches
							// Count and Req_Finnal_Story is requested, which has no setup case in
							// Update.
							if (FDisplay_Step < FStory_Data_List.Count - 1) {
								Backgound_Image.color = new Color(1, 1, 1, 10 - _time);
								Text_Image.color = new Color(1, 1, 1, 10 - _time);
							}
						} else {
							Backgound_Image.color = Color.white;
						}
						
						if ((_time >= 0.5f) && (_time <= 1.5f)) {
							Text_Image.color = new Color(1, 1, 1, _time - 0.5f);
						} else if ((_time >= 1.5f) && (_time <= 9)) {
							Text_Image.color = Color.white;
						}
						
						FDisplay_Position += Time.deltaTime;
						// The text drifts up 40 units over ten seconds.
						Text_Image.rectTransform.anchoredPosition = Vector2.Lerp(Vector2.zero, new Vector2(0, 40), FDisplay_Position / 10);
					} else {
						FDisplay_Step++;
						if (FDisplay_Step >= FStory_Data_List.Count) {
							Next(TGameState.Req_Finnal_Story);
						} else {
							Next(TGameState.Req_Display_Stroy);
						}			
					}
				}
				break;
		}
		// -------------------------------------------------------------------
		if (TMessage_Window.Instance.gameObject.activeSelf || FMask_Flag) {
			if (!TMask_Window.Instance.gameObject.activeSelf) {
				TMask_Window.Instance.Show(TMessage_Window.Instance.gameObject.activeSelf);
			}
		} else {
			if (TMask_Window.Instance.gameObject.activeSelf) {
				TMask_Window.Instance.Hiden();
			}
			if (Input.GetKeyDown(KeyCode.Escape)) {
				Next(TGameState.Req_Back);
			}
		}
	}
	
	// -------------------------------------------------------------------
	public IEnumerator LoadImage(Image _image, string _filename) {
		_image.sprite = null;
		
		string _url;
		if (Application.platform == RuntimePlatform.Android) {
			_url = Application.streamingAssetsPath + "/" + _filename;
		} else {
			_url = "file://" + Application.streamingAssetsPath + "/" + _filename;
		}
		
		var www = new WWW(_url);
		yield return www;
		if (www.error == null) {
			var _texture = www.texture;
			_image.sprite = Sprite.Create(_texture, new Rect(0, 0, _texture.width, _texture.height), new Vector2(0.5f, 0.5f));
			if (!_image.gameObject.activeSelf) {
				_image.gameObject.SetActive(true);
			}
			// The image starts fully transparent so that Update can fade it in.
			_image.color = new Color(1, 1, 1, 0);
		}
	}		
}
