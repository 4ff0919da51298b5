using UnityEngine;
using System.Collections;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class TFights_BackGround : MonoBehaviour {
	public enum TGameState
	{
		None,
		Liquify,
		Blood,
		Slim,
		//以下為擺設用，直接顯示或隱藏背景
		Idle,		//維持原狀
		Hiden,		//隱藏
		Lightning,	//閃電1
		LightningBolt,		//閃電2
		Blur,		//震動
		Distortion,	//扭曲
		Pixel,      //花掉
		SkyCloud,   //雲
		PlasmaRainbow,  //光
		Waterfall,      //紅光掃過
		BlackHole,      //黑洞
	}

	private SpriteRenderer						Self_SpiteRender;
	private static TFights_BackGround			FInstance = null;
	private SpriteRenderer						BG_SpriteRenderer;
	private SpriteRenderer						FSelf_SpriteRenderer;
	
	private _2dxFX_Blood						F2dxFX_Blood;
	private _2dxFX_Liquify						F2dxFX_Liquify;
	private _2dxFX_Slim							F2dxFX_Slim;
	private _2dxFX_Lightning					F2dxFX_Lightning;
	private _2dxFX_LightningBolt				F2dxFX_LightningBolt;
	private _2dxFX_Blur							F2dxFX_Blur;
	private _2dxFX_Distortion					F2dxFX_Distortion;
	private _2dxFX_Pixel						F2dxFX_Pixel;
	private _2dxFX_SkyCloud						F2dxFX_SkyCloud;
	private _2dxFX_PlasmaRainbow				F2dxFX_PlasmaRainbow;
	private _2dxFX_Waterfall					F2dxFX_Waterfall;
	private _2dxFX_BlackHole                    F2dxFX_BlackHole;

	private TGameState							FNext_GameState = TGameState.None;
	private TGameState							FGameState = TGameState.None;
	private float								FNext_Delay;
	private Vector3								FDefaultPosition;
	private float								FFader_Time;
	private int									FId;
	private float								FShow_Time;
	private float								FUpdate_Time0;
	private float								FUpdate_Time1;
	private bool								FAutoPlayWaveX;
	private bool								FAutoPlayWaveY;
	private bool								FSkyCloud_Flag;
	private Color								FShow_Color;
	private Sprite								FLoaded_Sprite;

	public static TFights_BackGround Instance {
		get {return FInstance;}
	}

	private void Next(TGameState _state, float delay = 0)
	{
		FNext_Delay = delay;
		FNext_GameState = _state;

		if (_state == TGameState.None) {
			FGameState = TGameState.None;
		}

	}

	private void Awake()
	{
		FInstance = this;

		Self_SpiteRender = GetComponent<SpriteRenderer>();

		F2dxFX_Blood = gameObject.AddComponent<_2dxFX_Blood>();
		F2dxFX_Blood.enabled = false;
		F2dxFX_Liquify = gameObject.AddComponent<_2dxFX_Liquify>();
		F2dxFX_Liquify.enabled = false;
		F2dxFX_Slim = gameObject.AddComponent<_2dxFX_Slim>();
		F2dxFX_Slim.enabled = false;
		F2dxFX_Lightning = gameObject.AddComponent<_2dxFX_Lightning>();
		F2dxFX_Lightning.enabled = false;
		F2dxFX_LightningBolt = gameObject.AddComponent<_2dxFX_LightningBolt>();
		F2dxFX_LightningBolt.enabled = false;
		F2dxFX_Blur = gameObject.AddComponent<_2dxFX_Blur>();
		F2dxFX_Blur.enabled = false;
		F2dxFX_Distortion = gameObject.AddComponent<_2dxFX_Distortion>();
		F2dxFX_Distortion.enabled = false;
		F2dxFX_Pixel = gameObject.AddComponent<_2dxFX_Pixel>();
		F2dxFX_Pixel.enabled = false;
		F2dxFX_SkyCloud = gameObject.AddComponent<_2dxFX_SkyCloud>();
		F2dxFX_SkyCloud.enabled = false;
		F2dxFX_PlasmaRainbow = gameObject.AddComponent<_2dxFX_PlasmaRainbow>();
		F2dxFX_PlasmaRainbow.enabled = false;
		F2dxFX_Waterfall = gameObject.AddComponent<_2dxFX_Waterfall>();
		F2dxFX_Waterfall.LightColor = Color.red;
		F2dxFX_Waterfall.enabled = false;
        F2dxFX_BlackHole = gameObject.AddComponent<_2dxFX_BlackHole>();
        F2dxFX_BlackHole.enabled = false;

		BG_SpriteRenderer = THelper.GetChild_Component<SpriteRenderer>(gameObject ,"BG_SpriteRenderer" , true);
		BG_SpriteRenderer.gameObject.SetActive(false);
		FSelf_SpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
	}

	private void OnDestroy()
	{
		FInstance = null;
	}

	private void Start()
	{
		FDefaultPosition = FSelf_SpriteRenderer.transform.localPosition;
	}

	private void Update()
	{
		if (FFader_Time > 0) {
			FFader_Time -= Time.deltaTime;
			if (FFader_Time < 0)
				FFader_Time = 0;
			
			Self_SpiteRender.color = Color.Lerp(Color.white, new Color(0, 0, 0, 0), FFader_Time / 0.5f);
		}

		if ((FNext_Delay == 0) && (FNext_GameState != TGameState.None)) {
			FGameState = FNext_GameState;
			FNext_GameState = TGameState.None;

			switch (FGameState) {
			case TGameState.Idle:
				OnNext_Idle();
				break;
			case TGameState.Hiden:
				OnNext_Hiden();
				break;
			case TGameState.Blood:
				OnNext_Blood();
				break;
			case TGameState.Slim:
				OnNext_Slim();
				break;
			case TGameState.Liquify:
				OnNext_Liquify();
				break;
			case TGameState.Lightning:
				OnNext_Lightning();
				break;
			case TGameState.LightningBolt:
				OnNext_LightningBolt();
				break;
			case TGameState.Blur:
				OnNext_Blur();
				break;
			case TGameState.Distortion:
				OnNext_Distortion();
				break;
			case TGameState.Pixel:
				OnNext_Pixel();
				break;
			case TGameState.SkyCloud:
				OnNext_SkyCloud();
				break;
			case TGameState.PlasmaRainbow:
				OnNext_PlasmaRainbow();
				break;
			case TGameState.Waterfall:
				OnNext_Waterfall();
				break;
			case TGameState.BlackHole:
				OnNext_BlackHole();
				break;
			}
		}

		switch (FGameState) {
		case TGameState.Blood:
			OnUpdate_Blood();
			break;
		case TGameState.Lightning:
			OnUpdate_Lightning();
			break;
		case TGameState.LightningBolt:
			OnUpdate_LightningBolt();
			break;
		case TGameState.Blur:
			OnUpdate_Blur();
			break;
		case TGameState.Distortion:
			OnUpdate_Distortion();
			break;
		case TGameState.Pixel:
			OnUpdate_Pixel();
			break;
		case TGameState.SkyCloud:
			OnUpdate_SkyCloud();
			break;
		case TGameState.PlasmaRainbow:
			OnUpdate_PlasmaRainbow();
			break;
		case TGameState.Waterfall:
			OnUpdate_Waterfall();
			break;
		case TGameState.Liquify:
			OnUpdate_Liquify();
			break;
		case TGameState.Slim:
			OnUpdate_Slim();
			break;
		case TGameState.BlackHole:
			OnUpdate_BlackHole();	
			break;
		}
	}

	public void Shake_Position()
	{
		FSelf_SpriteRenderer.transform.localPosition = FDefaultPosition + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), 0);
	}

	public void Reset_Position()
	{
		FSelf_SpriteRenderer.transform.localPosition = FDefaultPosition;
	}

	public void Show(int _id)
	{
		FId = _id;
		Self_SpiteRender.color = new Color(0, 0, 0, 0);

		gameObject.SetActive(true);
		StartCoroutine(OnCoroutine_Loading());
	}

	public void Hiden()
	{
        gameObject.SetActive(false);
	}

	private IEnumerator	OnCoroutine_Loading()
	{
		string _file_name = string.Format("background/{0:000}.jpg", FId);

		string _url;
		if (Application.platform == RuntimePlatform.Android) {
			_url = Application.streamingAssetsPath + "/" + _file_name;
		} else {
            _url = "file://" + Application.streamingAssetsPath + "/" + _file_name;
		}
		
		WWW www = new WWW(_url);
		yield return www;

		//是否讀取背景圖
		if (www.error == null) {
			Texture2D _texture = www.texture;
			if (FLoaded_Sprite != null) {
				Destroy(FLoaded_Sprite.texture);
				Destroy(FLoaded_Sprite);
			}
			FLoaded_Sprite = Sprite.Create(_texture, new Rect(0, 0, _texture.width, _texture.height), new Vector2(0.5f , 0.5f));
			Self_SpiteRender.sprite = FLoaded_Sprite;
			Self_SpiteRender.color = new Color(0, 0, 0, 0);
			
			FFader_Time = 0.5f;
        }
	}

	private void Disabled_2dxFX()
	{
		if (F2dxFX_Lightning)
			F2dxFX_Lightning.enabled = false;
		if (F2dxFX_LightningBolt)
			F2dxFX_LightningBolt.enabled = false;
		if (F2dxFX_Blur)
			F2dxFX_Blur.enabled = false;
		if (F2dxFX_Distortion)
			F2dxFX_Distortion.enabled = false;
		if (F2dxFX_Pixel)
			F2dxFX_Pixel.enabled = false;
		if (F2dxFX_SkyCloud && F2dxFX_SkyCloud.enabled) {
			FSelf_SpriteRenderer.material = new Material( Shader.Find("Sprites/Default"));
			F2dxFX_SkyCloud.enabled = false;
		}
		if (F2dxFX_PlasmaRainbow)
			F2dxFX_PlasmaRainbow.enabled = false;
		if (F2dxFX_Waterfall)
			F2dxFX_Waterfall.enabled = false;
		if (F2dxFX_Blood)
			F2dxFX_Blood.enabled = false;
		if (F2dxFX_Liquify)
			F2dxFX_Liquify.enabled = false;
		if (F2dxFX_Slim)
			F2dxFX_Slim.enabled = false;
		if (F2dxFX_BlackHole)
			F2dxFX_BlackHole.enabled = false;

		if (BG_SpriteRenderer.gameObject.activeSelf)
			BG_SpriteRenderer.gameObject.SetActive(false);
	}

	private void OnNext_Idle()
	{
		Disabled_2dxFX();
	}

	private void OnNext_Hiden()
	{
		Disabled_2dxFX();
		gameObject.SetActive(false);
	}

	public void Show_Lightning(float _time)
	{
		FShow_Time = _time;
		Next(TGameState.Lightning);
	}

	// 閃電1
	private void OnNext_Lightning()
	{
		F2dxFX_Lightning.enabled = true;

		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}

	private void OnUpdate_Lightning()
	{
		if (FUpdate_Time1 > 0)
			FUpdate_Time1 -= Time.deltaTime;

		if (FUpdate_Time1 < 0)
			FUpdate_Time1 = 0;

		if (FUpdate_Time1 == 0)
			Next(TGameState.Idle);
	}

	public void Show_LightningBolt(float _time)
	{
		FShow_Time = _time;
		Next(TGameState.LightningBolt);
	}

	//閃電2
	private void OnNext_LightningBolt()
	{
		F2dxFX_LightningBolt.enabled = true;

		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}

	private void OnUpdate_LightningBolt()
	{
		if (FUpdate_Time1 > 0)
			FUpdate_Time1 -= Time.deltaTime;
		
		if (FUpdate_Time1 < 0)
			FUpdate_Time1 = 0;

		if (FUpdate_Time1 == 0)
			Next(TGameState.Idle);
    }

	public void Show_Blur(float _time)
	{
		FShow_Time = _time;
		Next(TGameState.Blur);
	}

	private void OnNext_Blur()
	{
		BG_SpriteRenderer.sprite = GetComponent<SpriteRenderer>().sprite;
		BG_SpriteRenderer.gameObject.SetActive(true);

		F2dxFX_Blur.Blur = 0;
		F2dxFX_Blur.enabled = true;
		
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	
	private void OnUpdate_Blur()
	{
		if (FUpdate_Time1 > 0)
			FUpdate_Time1 -= Time.deltaTime;
		
		if (FUpdate_Time1 < 0)
			FUpdate_Time1 = 0;

		float t = 1 - FUpdate_Time1 / FUpdate_Time0;

		if (Is_Between(t, 0, 0.3f))
		{
			F2dxFX_Blur.Blur = Mathf.Lerp(0, 10, t / 0.3f);
		} else if (Is_Between(t, 0.7f, 1))
		{
			F2dxFX_Blur.Blur = Mathf.Lerp(10, 0, (t - 0.7f) / 0.3f);
		} else {

		}

		if (FUpdate_Time1 == 0)
			Next(TGameState.Idle);
    }

	private bool Is_Between(float value0, float low, float hi)
	{
		if (value0 < low)
			return false;

		if (value0 > hi)
			return false;

		return true;
	}

	public void Show_Distortion(bool _autoPlayWaveX, bool _autoPlayWaveY, float _time)
	{
		BG_SpriteRenderer.sprite = GetComponent<SpriteRenderer>().sprite;
		BG_SpriteRenderer.gameObject.SetActive(true);
		FShow_Time = _time;
		FAutoPlayWaveX = _autoPlayWaveX;
		FAutoPlayWaveY = _autoPlayWaveY;
		Next(TGameState.Distortion);
	}

	private void OnNext_Distortion()
	{
		F2dxFX_Distortion.AutoPlayWaveX = FAutoPlayWaveX;
		F2dxFX_Distortion.AutoPlayWaveY = FAutoPlayWaveY;

		F2dxFX_Distortion._DistanceX = 0;
		F2dxFX_Distortion._DistanceY = 0;

		F2dxFX_Distortion.enabled = true;

		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}

	private void OnUpdate_Distortion()
	{
		if (FUpdate_Time1 > 0)
			FUpdate_Time1 -= Time.deltaTime;
		
		if (FUpdate_Time1 < 0)
			FUpdate_Time1 = 0;

		float t = 1 - FUpdate_Time1 / FUpdate_Time0;

		if (Is_Between(t, 0, 0.2f))
		{
			if (FAutoPlayWaveX)
				F2dxFX_Distortion._DistanceX = Mathf.Lerp(0, 0.03f, t / 0.2f);

			if (FAutoPlayWaveY)
				F2dxFX_Distortion._DistanceY = Mathf.Lerp(0, 0.03f, t / 0.2f);
		} else if (Is_Between(t, 0.8f, 1))
		{
			if (FAutoPlayWaveX)
				F2dxFX_Distortion._DistanceX = Mathf.Lerp(0.03f, 0, (t - 0.8f) / 0.2f);

			if (FAutoPlayWaveY)
				F2dxFX_Distortion._DistanceY = Mathf.Lerp(0.03f, 0, (t - 0.8f) / 0.2f);
		} else {
			
		}
		
		if (FUpdate_Time1 == 0)
			Next(TGameState.Idle);
	}

	public void Show_Pixel(float _time)
	{
		FShow_Time = _time;
		Next(TGameState.Pixel);
	}

	private void OnNext_Pixel()
	{
		F2dxFX_Pixel._Offset = 128;
		
		F2dxFX_Pixel.enabled = true;
		
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	
	private void OnUpdate_Pixel()
	{
		if (FUpdate_Time1 > 0)
			FUpdate_Time1 -= Time.deltaTime;
		
		if (FUpdate_Time1 < 0)
			FUpdate_Time1 = 0;
		
		float t = 1 - FUpdate_Time1 / FUpdate_Time0;

		//128 -> 32 -> 128

		if (Is_Between(t, 0, 0.5f))
		{
			F2dxFX_Pixel._Offset = Mathf.Lerp(128, 32, t / 0.5f);
		} else if (Is_Between(t, 0.5f, 1))
		{
			F2dxFX_Pixel._Offset = Mathf.Lerp(32, 128, (t - 0.5f) / 0.5f);
		} else {
			
		}
		
		if (FUpdate_Time1 == 0)
			Next(TGameState.Idle);
    }

	public void Show_SkyCloud(bool _flag, float _time)
	{
		FSkyCloud_Flag = _flag;
		FShow_Time = _time;
		Next(TGameState.SkyCloud);
	}
     
	private void OnNext_SkyCloud()
	{
		BG_SpriteRenderer.sprite = GetComponent<SpriteRenderer>().sprite;
		BG_SpriteRenderer.gameObject.SetActive(true);
		
		F2dxFX_SkyCloud._Alpha = 0;
		F2dxFX_SkyCloud._AutoScrollX = true;
		F2dxFX_SkyCloud._AutoScrollY = false;
		F2dxFX_SkyCloud._Zoom = 0.8f;
		F2dxFX_SkyCloud._Intensity = FSkyCloud_Flag ? -0.5f : 0.5f;
		F2dxFX_SkyCloud._AutoScrollSpeedX = 1.0f;

		F2dxFX_SkyCloud.enabled = true;
		
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	
	private void OnUpdate_SkyCloud()
	{
		if (FUpdate_Time1 > 0)
			FUpdate_Time1 -= Time.deltaTime;
		
		if (FUpdate_Time1 < 0)
			FUpdate_Time1 = 0;
		
		float t = 1 - FUpdate_Time1 / FUpdate_Time0;
		
		if (Is_Between(t, 0, 0.2f))
		{
			F2dxFX_SkyCloud._Alpha = Mathf.Lerp(0, 1, t / 0.2f);
		} else if (Is_Between(t, 0.8f, 1))
		{
			F2dxFX_SkyCloud._Alpha = Mathf.Lerp(1, 0, (t - 0.8f) / 0.2f);
		} else {
			
		}
		
		if (FUpdate_Time1 == 0)
			Next(TGameState.Idle);
	}

	public void Show_PlasmaRainbow(float _time)
	{
		FShow_Time = _time;
		Next(TGameState.PlasmaRainbow);
	}
     
	private void OnNext_PlasmaRainbow()
	{
		BG_SpriteRenderer.sprite = GetComponent<SpriteRenderer>().sprite;
		BG_SpriteRenderer.gameObject.SetActive(true);
		
		F2dxFX_PlasmaRainbow._Alpha = 0;
		
		F2dxFX_PlasmaRainbow.enabled = true;
		
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	
	private void OnUpdate_PlasmaRainbow()
	{
		if (FUpdate_Time1 > 0)
			FUpdate_Time1 -= Time.deltaTime;
		
		if (FUpdate_Time1 < 0)
			FUpdate_Time1 = 0;
		
		float t = 1 - FUpdate_Time1 / FUpdate_Time0;
		
		if (Is_Between(t, 0, 0.2f))
		{
			F2dxFX_PlasmaRainbow._Alpha = Mathf.Lerp(0, 1, t / 0.2f);
		} else if (Is_Between(t, 0.8f, 1))
		{
			F2dxFX_PlasmaRainbow._Alpha = Mathf.Lerp(1, 0, (t - 0.8f) / 0.2f);
		} else {
			
		}
		
		if (FUpdate_Time1 == 0)
			Next(TGameState.Idle);
	}

	public void Show_Waterfall(Color _color, float _time)
	{
		BG_SpriteRenderer.sprite = GetComponent<SpriteRenderer>().sprite;
		BG_SpriteRenderer.gameObject.SetActive(true);
		
		FShow_Time = _time;
		FShow_Color = _color;
		Next(TGameState.Waterfall);
	}
     
	private void OnNext_Waterfall()
	{
		F2dxFX_Waterfall._Alpha = 0;
		F2dxFX_Waterfall.LightColor = FShow_Color;
		
		F2dxFX_Waterfall.enabled = true;
		
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	
	private void OnUpdate_Waterfall()
	{
		if (FUpdate_Time1 > 0)
			FUpdate_Time1 -= Time.deltaTime;
		
		if (FUpdate_Time1 < 0)
			FUpdate_Time1 = 0;
		
		float t = 1 - FUpdate_Time1 / FUpdate_Time0;
		
		if (Is_Between(t, 0, 0.2f))
		{
			F2dxFX_Waterfall._Alpha = Mathf.Lerp(0, 1, t / 0.2f);
		} else if (Is_Between(t, 0.8f, 1))
		{
			F2dxFX_Waterfall._Alpha = Mathf.Lerp(1, 0, (t - 0.8f) / 0.2f);
		} else {
			
		}
		
		if (FUpdate_Time1 == 0)
			Next(TGameState.Idle);
	}

	public void Show_Blood(float _time)
	{
		FShow_Time = _time;
		Next(TGameState.Blood);
	}

	private void OnNext_Blood()
	{
		BG_SpriteRenderer.sprite = GetComponent<SpriteRenderer>().sprite;
		BG_SpriteRenderer.gameObject.SetActive(true);

		F2dxFX_Blood.TurnToLiquid = 0;
		F2dxFX_Blood.Heat = 0.1f;
		F2dxFX_Blood.enabled = true;

		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}

	private void OnUpdate_Blood()
	{
		if (FUpdate_Time1 > 0)
			FUpdate_Time1 -= Time.deltaTime;
		
		if (FUpdate_Time1 < 0)
			FUpdate_Time1 = 0;
		
		float t = 1 - FUpdate_Time1 / FUpdate_Time0;

		F2dxFX_Blood.TurnToLiquid = Mathfx.easeInQuad(0, 1, t);
		F2dxFX_Blood.Heat = Mathfx.easeInQuad(0.1f, 1, t);

		if (FUpdate_Time1 == 0)
			Next(TGameState.Idle);
	}

	public void Show_Liquify(float _time)
	{
		FShow_Time = _time;
		Next(TGameState.Liquify);
	}

	private void OnNext_Liquify()
	{
		BG_SpriteRenderer.sprite = GetComponent<SpriteRenderer>().sprite;
		BG_SpriteRenderer.gameObject.SetActive(true);

		F2dxFX_Liquify.TurnToLiquid = 0;
		F2dxFX_Liquify.enabled = true;

		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	
	private void OnUpdate_Liquify()
	{
		if (FUpdate_Time1 > 0)
			FUpdate_Time1 -= Time.deltaTime;
		
		if (FUpdate_Time1 < 0)
			FUpdate_Time1 = 0;
		
		float t = 1 - FUpdate_Time1 / FUpdate_Time0;
		
		F2dxFX_Liquify.TurnToLiquid = Mathfx.easeInQuart(0, 1, t);
		
		if (FUpdate_Time1 == 0)
			Next(TGameState.Idle);
	}

	public void Show_Slim(float _time)
	{
		FShow_Time = _time;
		Next(TGameState.Slim);
	}
	
	private void OnNext_Slim()
	{
		BG_SpriteRenderer.sprite = GetComponent<SpriteRenderer>().sprite;
		BG_SpriteRenderer.gameObject.SetActive(true);
		
		F2dxFX_Slim.TurnToLiquid = 0;
		F2dxFX_Slim.Heat = 0.1f;
		F2dxFX_Slim.enabled = true;
		
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	
	private void OnUpdate_Slim()
	{
		if (FUpdate_Time1 > 0)
			FUpdate_Time1 -= Time.deltaTime;
		
		if (FUpdate_Time1 < 0)
			FUpdate_Time1 = 0;
		
		float t = 1 - FUpdate_Time1 / FUpdate_Time0;
		
		F2dxFX_Slim.TurnToLiquid = Mathfx.easeInQuad(0, 1, t);
		F2dxFX_Slim.Heat = Mathfx.easeInQuad(0.1f, 1, t);
		
		if (FUpdate_Time1 == 0)
			Next(TGameState.Idle);
	}

	public void Show_BlackHole(float _time)
	{
		FShow_Time = _time;
		Next(TGameState.BlackHole);
	}
	
	private void OnNext_BlackHole()
	{
		BG_SpriteRenderer.sprite = GetComponent<SpriteRenderer>().sprite;
		BG_SpriteRenderer.gameObject.SetActive(true);

		F2dxFX_BlackHole.Distortion = 0;
		F2dxFX_BlackHole.enabled = true;
		
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	
	private void OnUpdate_BlackHole()
	{
		if (FUpdate_Time1 > 0)
			FUpdate_Time1 -= Time.deltaTime;
	
		if (FUpdate_Time1 < 0)
			FUpdate_Time1 = 0;

		float t = 1 - FUpdate_Time1 / FUpdate_Time0;

		//0 -> 1 -> 0

		if (Is_Between(t, 0, 0.25f))
		{
			F2dxFX_BlackHole.Distortion = Mathf.Lerp(0, 1, t / 0.25f);
		} else if (Is_Between(t, 0.75f, 1))
		{
			F2dxFX_BlackHole.Distortion = Mathf.Lerp(1, 0, (t - 0.75f) / 0.25f);
		} else {
			
		}

		if (FUpdate_Time1 == 0)
			Next(TGameState.Idle);
	}
}
