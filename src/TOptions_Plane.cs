/*
 * Runs the options panel: player ID and nickname, the account-binding label, the profile picture,
 * music and sound switches with volume sliders, and the frame-rate choice. Awake finds the child
 * controls and wires their listeners. Most settings are written to static THelper properties, and
 * name or picture changes are also sent through TClient. Show fills the controls from the current
 * owner and from THelper, fades the map, and raises the panel above its siblings. Cancel reverses
 * this by showing the control and status planes again. A picked gallery image is cropped by
 * ClipTexture into a 128x128 sprite before upload.
 */
using UnityEngine;
using UnityEngine.UI;

public class TOptions_Plane : MonoBehaviour {

	private static TOptions_Plane FInstance;

	private Button    Cancel_Button;
	private Text      ID_Text;

	private InputField NickName_InputField;
	private TProFile_Image ProFile_Image;
	private Button ProFile_Image_Button;

	private Button Sound_Button;
	private Image Sound_Disabled_Image;
	private Slider Sound_Slider;

	private Button Music_Button;
	private Image Music_Disabled_Image;
	private Slider Music_Slider;

	private Text NickName_Label_Text;
	private Text Binding_Text;

	private TFlag_Image Flag_Image;

	private Button Frame_30_Button;
	private Button Frame_40_Button;
	private Button Frame_50_Button;
	private Button Frame_60_Button;

	private Text Frame_Text;
	private Text Frame_30_Text;
	private Text Frame_40_Text;
	private Text Frame_50_Text;
	private Text Frame_60_Text;

	//==============================
	public static TOptions_Plane   Instance { get { return FInstance; } }

	void Awake() {
		FInstance = this;

		Cancel_Button = THelper.GetChild_Component<Button>(gameObject, "Cancel_Button" );
		// Restores the planes that the options screen covers and undoes the fade started in Show,
		// then hides.
		Cancel_Button.onClick.AddListener( delegate() {
			TControl_Plane.Instance.Show();
			TStatus_Plane.Instance.Show ();
			TMap_Contect.Instance.FaderOut();

			Hiden();
		});

		Music_Button = THelper.GetChild_Component<Button>(gameObject, "Music_Button" );
		Music_Disabled_Image = THelper.GetChild_Component<Image>(gameObject, "Music_Disabled_Image" );
		Music_Slider = THelper.GetChild_Component<Slider>(gameObject, "Music_Slider" );
		Sound_Button = THelper.GetChild_Component<Button>(gameObject, "Sound_Button" );
		Sound_Disabled_Image = THelper.GetChild_Component<Image>(gameObject, "Sound_Disabled_Image" );
		Sound_Slider = THelper.GetChild_Component<Slider>(gameObject, "Sound_Slider" );

		ID_Text   = THelper.GetChild_Component<Text>(gameObject, "ID_Text" );

		ProFile_Image = THelper.GetChild_Component<TProFile_Image>(gameObject, "ProFile_Image" );
		ProFile_Image_Button = ProFile_Image.GetComponent<Button>();
		ProFile_Image_Button.onClick.AddListener( delegate() {

			// The handler is attached on each click and detached in OnImagePicked, so it runs for
			// one pick result.
			SA_Singleton<AndroidCamera>.Instance.OnImagePicked += OnImagePicked;
			SA_Singleton<AndroidCamera>.Instance.GetImageFromGallery();
		});

		NickName_Label_Text  = THelper.GetChild_Component<Text>(gameObject, "NickName_Label_Text" );
		Binding_Text  = THelper.GetChild_Component<Text>(gameObject, "Binding_Text" );
		NickName_InputField = THelper.GetChild_Component<InputField>(gameObject, "NickName_InputField" );
		NickName_InputField.onEndEdit.AddListener( delegate(string _value) {
			// An empty edit is ignored. A non-empty name is stored locally, set on the owner, and
			// sent in a profile update with no image bytes.
			if(string.IsNullOrEmpty(_value) == false) {
				TGameData.Instance.Player_Name = _value;
				TUsers.Instance.Owner.NickName = _value;
				TClient.Instance.Req_Update_ProFile(TUsers.Instance.Owner.NickName, 0, null);
			}
		});

		Music_Button.onClick.AddListener( delegate() {
			// The toggle flips the flag and reapplies THelper.Music_Volume, which the mixer then
			// uses.
			THelper.Music_Flag = !THelper.Music_Flag;
			Music_Disabled_Image.gameObject.SetActive(!THelper.Music_Flag);
			MusicManager.setVolume(THelper.Music_Volume);
		});

		Sound_Button.onClick.AddListener( delegate() {
			THelper.Sound_Flag = !THelper.Sound_Flag;
			Sound_Disabled_Image.gameObject.SetActive(!THelper.Sound_Flag);
		});

		Flag_Image = THelper.GetChild_Component<TFlag_Image>(gameObject, "Flag_Image" );

		Frame_30_Button = THelper.GetChild_Component<Button>(gameObject, "Frame_30_Button" );
		Frame_40_Button = THelper.GetChild_Component<Button>(gameObject, "Frame_40_Button" );
		Frame_50_Button = THelper.GetChild_Component<Button>(gameObject, "Frame_50_Button" );
		Frame_60_Button = THelper.GetChild_Component<Button>(gameObject, "Frame_60_Button" );

		Frame_30_Button.onClick.AddListener( delegate() {
			// Each button stores its rate in THelper.Screen_FrameRate, then repaints the labels so
			// only the chosen one is white.
			THelper.Screen_FrameRate = 30;
			Update_Frame_Button();
		});
		Frame_40_Button.onClick.AddListener( delegate() {
			THelper.Screen_FrameRate = 40;
			Update_Frame_Button();
		});
		Frame_50_Button.onClick.AddListener( delegate() {
			THelper.Screen_FrameRate = 50;
			Update_Frame_Button();
		});
		Frame_60_Button.onClick.AddListener( delegate() {
			THelper.Screen_FrameRate = 60;
			Update_Frame_Button();
		});

		Frame_Text    = THelper.GetChild_Component<Text>(gameObject, "Frame_Text" );
		Frame_30_Text = THelper.GetChild_Component<Text>(gameObject, "Frame_30_Text" );
		Frame_40_Text = THelper.GetChild_Component<Text>(gameObject, "Frame_40_Text" );
		Frame_50_Text = THelper.GetChild_Component<Text>(gameObject, "Frame_50_Text" );
		Frame_60_Text = THelper.GetChild_Component<Text>(gameObject, "Frame_60_Text" );
	}

	void OnDestroy() {
		FInstance = null;
	}

	public  void Show() {
		RectTransform rt = GetComponent<RectTransform>();
		rt.anchoredPosition = Vector2.zero;
		rt.anchorMax = new Vector2(1.0f, 1.0f);
		rt.anchorMin = new Vector2(0.0f, 0.0f);
		rt.offsetMax = new Vector2(0.0f, 0.0f);
		rt.offsetMin = new Vector2(0.0f, 0.0f);

		// The panel is activated before SetAsLastSibling, so it is drawn above the other canvas
		// children.
		gameObject.SetActive(true);

		rt.SetAsLastSibling();
		TMap_Contect.Instance.FaderIn();

		TUser user = TUsers.Instance.Owner;
		if(user != null) {
			ID_Text.text = string.Format("{0}", user.Id);
			NickName_InputField.text = user.NickName;
			NickName_InputField.interactable = true;

			// The binding string from TClient becomes a short label, and any unrecognised value
			// shows as "Guest".
			switch(TClient.Instance.Binding_Account) {
			case "GooglePlayer"   : Binding_Text.text = "Google"; break;
			case "FacebookPlayer" : Binding_Text.text = "FaceBook"; break;
			default : Binding_Text.text = "Guest"; break;
			}
			ProFile_Image.Show(user.Image_Url);
		}
		else {
			ID_Text.text = string.Empty;
			NickName_InputField.text = string.Empty;
			NickName_InputField.interactable = false;

			Binding_Text.text = string.Empty;
		}

		Update_Frame_Button();

		// Listeners are removed before the stored volumes are assigned, because setting value
		// raises onValueChanged and would otherwise switch the channel flags back on. They are
		// added back after.
		Music_Slider.onValueChanged.RemoveAllListeners();
		Sound_Slider.onValueChanged.RemoveAllListeners();
		Music_Disabled_Image.gameObject.SetActive(!THelper.Music_Flag);
		Sound_Disabled_Image.gameObject.SetActive(!THelper.Sound_Flag);
		Music_Slider.value = THelper.Music_Silder_Volume;
		Sound_Slider.value = THelper.Sound_Silder_Volume;
		Music_Slider.onValueChanged.AddListener(delegate(float a) { SliderOnValueChanged(Music_Slider); } );
		Sound_Slider.onValueChanged.AddListener(delegate(float a) { SliderOnValueChanged(Sound_Slider); } );

		if(TUsers.Instance.Owner != null)
			Flag_Image.Country_Code = TUsers.Instance.Owner.Country;
	}

	public void Update_Frame_Button() {
		int frame_rate = THelper.Screen_FrameRate;
		Frame_30_Text.color = frame_rate == 30 ? Color.white : Color.gray;
		Frame_40_Text.color = frame_rate == 40 ? Color.white : Color.gray;
		Frame_50_Text.color = frame_rate == 50 ? Color.white : Color.gray;
		Frame_60_Text.color = frame_rate == 60 ? Color.white : Color.gray;
	}

	public  void Hiden() {
		gameObject.SetActive(false);
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	private void SliderOnValueChanged(Object obj) {
		if(obj == Music_Slider) {
			// Moving a slider to a new value also switches that channel back on. The value is
			// stored either way, and only music has its volume applied through MusicManager.
			if(Music_Slider.value != THelper.Music_Silder_Volume) {
				THelper.Music_Flag = true;
			}
			THelper.Music_Silder_Volume = Music_Slider.value;
			Music_Disabled_Image.gameObject.SetActive(!THelper.Music_Flag);
			MusicManager.setVolume(THelper.Music_Volume);
		}
		else if(obj == Sound_Slider) {
			if(Sound_Slider.value != THelper.Sound_Silder_Volume) {
				THelper.Sound_Flag = true;
			}
			THelper.Sound_Silder_Volume = Sound_Slider.value;
			Sound_Disabled_Image.gameObject.SetActive(!THelper.Sound_Flag);
		}
	}

	/// <summary>
	/// Scales the source to cover the canvas using the larger of the two ratios, then samples the
	/// centered part. E.g. 256x128 into 128x128: ratios 0.5 and 1 give 1, so w=256, left_offset=64,
	/// and u runs from 0.25 to just under 0.75.
	/// </summary>
	Texture2D ClipTexture(Texture2D source, float canv_w, float canv_h) {
		float src_w = (float)source.width;
		float src_h = (float)source.height;
		
		float ratio_w = canv_w / src_w;
		float ratio_h = canv_h / src_h;
		float ratio   = ratio_w > ratio_h ? ratio_w : ratio_h;
		
		float w  = src_w * ratio;
		float h  = src_h * ratio;
		
		float left_offset = (w - canv_w) / 2.0f;
		float bottom_offset = (h - canv_h) / 2.0f;
		
		// Texture sizes are truncated to int, and each pixel is sampled bilinearly in normalized
		// coordinates.
		Texture2D clip_text = new Texture2D((int)canv_w, (int)canv_h, TextureFormat.RGBA32, false);
		for(int y=0; y<clip_text.height; y++) {
			for(int x=0; x<clip_text.width; x++) {
				Color c = source.GetPixelBilinear( (left_offset+x) / w, (bottom_offset+y) / h);
				clip_text.SetPixel(x, y, c);
			}
		}
		clip_text.Apply();
		
		return clip_text;
	}

	private void OnImagePicked(AndroidImagePickResult result) {
		if (result.IsSucceeded) {

			Image image = ProFile_Image.GetComponent<Image>();
			// The picked image is cropped to 128x128 and shown before the profile update, which
			// sends the current nickname with the bytes from ProFile_Image.
			Texture2D text = ClipTexture(result.Image, 128.0f, 128.0f);
			Vector2 text_size = new Vector2(text.width, text.height);

			image.sprite = Sprite.Create(text, new Rect(0.0f, 0.0f, text_size.x, text_size.y), new Vector2(text_size.x/2.0f,text_size.y/2.0f), 100.0f);
			TClient.Instance.Req_Update_ProFile(TUsers.Instance.Owner.NickName, 0, ProFile_Image.Image_Bytes);
		}

		// Detached whatever the result, pairing with the subscription made on each profile-image
		// click.
		SA_Singleton<AndroidCamera>.Instance.OnImagePicked -= OnImagePicked;
	}
}
