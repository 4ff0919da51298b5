/*
 * Runs the game-over screen. Show plays the game-over music, sets the labels, hides both buttons,
 * moves the panel to the front and starts a 30-second noise effect on the background.
 * OnAnime_Finish shows both buttons in black and starts a 0.5-second fade that Update runs toward
 * their normal colours. Each button needs two presses: the first selects it and shows its marker
 * image, and a press on the already selected button acts. Hiden stops the music only when Show
 * started it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;

public class TGameOver_Image : MonoBehaviour
{
	private static TGameOver_Image FInstance;
	
	private Animator FSelf_Animator;
	private UnityEngine.UI.Image FSelf_Image;

	private UnityEngine.UI.Button Back_Button;
	private UnityEngine.UI.Image Back_Image;
	private UnityEngine.UI.Text Back_Text;
	private Color Back_Text_Color;
	private UnityEngine.UI.Button Retry_Button;
	private UnityEngine.UI.Image Retry_Image;
	private UnityEngine.UI.Text Retry_Text;
	private Color Retry_Text_Color;
	
	private UnityEngine.UI.Image GameOver_Bg_Image;
	/// <summary>
	/// Turned off on Awake; it runs only between Show and Hiden.
	/// </summary>
	private _2dxFX_NoiseAnimated F2dxFX_NoiseAnimated;

	/// <summary>
	/// 0 selects Retry and 1 selects Back. It starts at 0, so a first press on Retry acts at once,
	/// and it keeps its value across shows.
	/// </summary>
	private int FPre_Selected;

	private GameObject FCanv;
	/// <summary>
	/// Lets Hiden stop the music only after Show has started it, so calls on a screen that was
	/// never shown, such as from TFights_Plane.Start, leave the music alone.
	/// </summary>
	private bool FShow_Flag;
	private float FFader_Time;
	private float FNoiseAnimated_Time;

	void Awake()
	{
		FInstance = this;
		
		FSelf_Animator = GetComponent<Animator>();
		FSelf_Image = GetComponent<UnityEngine.UI.Image>();
		
		GameOver_Bg_Image = THelper.GetChild_Component<UnityEngine.UI.Image>(gameObject, "GameOver_Bg_Image");
		F2dxFX_NoiseAnimated = GameOver_Bg_Image.gameObject.GetComponent<_2dxFX_NoiseAnimated>();
		F2dxFX_NoiseAnimated.enabled = false;

		Back_Button = THelper.GetChild_Component<UnityEngine.UI.Button>(gameObject, "Back_Button");
		Back_Image = THelper.GetChild_Component<UnityEngine.UI.Image>(gameObject, "Back_Image");
		Back_Text = THelper.GetChild_Component<UnityEngine.UI.Text>(gameObject, "Back_Text");
		Back_Text_Color = Back_Text.color;

		Back_Button.onClick.AddListener(() =>
		{
			// Back acts only when already selected: it hides the battle and fades toward "Title";
			// otherwise the press just moves the selection.
			if (FPre_Selected == 1)
			{
				TFights_Manger.Instance.Hiden();
				TCurtainScript.Instance.FaderIn("Title", 1f);
			}
			else
			{
				FPre_Selected = 1;
				Update_Select_Button();
			}
		});
		
		Retry_Button = THelper.GetChild_Component<UnityEngine.UI.Button>(gameObject, "Retry_Button");
		Retry_Button.onClick.AddListener(() =>
		{
			if (FPre_Selected == 0)
			{
				TFights_Manger.Instance.Hiden();

				// Retry hides the battle at once, and puts the retry and this screen's hiding
				// inside the callback handed to the fader.
				TCurtainScript.Instance.FaderIn(()=>
				{
					TMap_Manger.Instance.OnGame_Retry();
					Hiden();
				}, 1f);
			}
			else
			{
				FPre_Selected = 0;
				Update_Select_Button();
			}
		});
		Retry_Image = THelper.GetChild_Component<UnityEngine.UI.Image>(gameObject, "Retry_Image");
		Retry_Text = THelper.GetChild_Component<UnityEngine.UI.Text>(gameObject, "Retry_Text");
		Retry_Text_Color = Retry_Text.color;
	}

	void Start()
	{
		
	}
	
	void Update()
	{
		if (FFader_Time > 0)
		{
			FFader_Time -= Time.deltaTime;
			if (FFader_Time < 0)
			{
				FFader_Time = 0;
			}

			// The ratio climbs from 0 to 1 as the remaining time drops from 0.5 to 0; with 0.25
			// seconds left it is 0.5, halfway from black to each target colour.
			float _ratio = 1 - (FFader_Time / 0.5f);

			Back_Button.GetComponent<UnityEngine.UI.Image>().color = Color.Lerp(Color.black, Color.white, _ratio);
			Back_Text.color = Color.Lerp(Color.black, Back_Text_Color, _ratio);
			// The outline copies the text colour so it fades along with it.
			Back_Text.GetComponent<UnityEngine.UI.Outline>().effectColor = Back_Text.color;
			Back_Image.color = Color.Lerp(Color.black, Color.red, _ratio);

			Retry_Button.GetComponent<UnityEngine.UI.Image>().color = Color.Lerp(Color.black, Color.white, _ratio);
			Retry_Text.color = Color.Lerp(Color.black, Retry_Text_Color, _ratio);
			Retry_Text.GetComponent<UnityEngine.UI.Outline>().effectColor = Retry_Text.color;
			Retry_Image.color = Color.Lerp(Color.black, Color.red, _ratio);
		}

		if (FNoiseAnimated_Time > 0)
		{
			FNoiseAnimated_Time -= Time.deltaTime;
			if (FNoiseAnimated_Time < 0)
			{
				FNoiseAnimated_Time = 0;
			}

			// Progress 1 - t/30 is passed with the range 0 to 0.75; with 15 seconds left the
			// progress is 0.5.
			F2dxFX_NoiseAnimated.Noise = Mathfx.easeInOutQuad(0, 0.75f, 1 - (FNoiseAnimated_Time / 30f));
		}
	}

	public static TGameOver_Image Instance
	{
		get
		{
			return FInstance;
		}
	}

	public void Show()
	{
		FShow_Flag = true;
		THelper.PlayMusic("bgm/gameover", 0f, 0f, true);
		// Resets the background to black each time the screen opens.
		GameOver_Bg_Image.color = Color.black;
		Back_Text.text = TText_Datas.Instance.Get_Menu_Text(23);
		Retry_Text.text = TText_Datas.Instance.Get_Menu_Text(24);
		Back_Button.gameObject.SetActive(false);
		Retry_Button.gameObject.SetActive(false);

		RectTransform _rtf = (gameObject.GetComponent<RectTransform>());
		_rtf.anchoredPosition = Vector2.zero;
		gameObject.SetActive(true);
		// Moves the screen to the front, so it draws above its sibling panels.
		gameObject.transform.SetAsLastSibling();
		Update_Select_Button();

		F2dxFX_NoiseAnimated.Noise = 0;
		F2dxFX_NoiseAnimated.enabled = true;
		FNoiseAnimated_Time = 30f;
	}

	void Update_Select_Button()
	{
		Back_Image.gameObject.SetActive(FPre_Selected == 1);
		Retry_Image.gameObject.SetActive(FPre_Selected == 0);
	}
	
	public void Hiden()
	{
		if (FShow_Flag)
		{
			FShow_Flag = false;
			THelper.StopMusic();
		}

		gameObject.SetActive(false);
		
		F2dxFX_NoiseAnimated.enabled = false;
	}

	/// <summary>
	/// Starts both buttons from black so the first fade frame in Update begins there, and turns
	/// them on only now, after Show had hidden them.
	/// </summary>
	public void OnAnime_Finish()
	{
		FFader_Time = 0.5f;
		Back_Button.GetComponent<UnityEngine.UI.Image>().color = Color.black;
		Back_Text.color = Color.black;
		Back_Text.GetComponent<UnityEngine.UI.Outline>().effectColor = Color.black;
		Back_Image.color = Color.black;
		Back_Button.gameObject.SetActive(true);
		
		Retry_Button.GetComponent<UnityEngine.UI.Image>().color = Color.black;
		Retry_Text.color = Color.black;
		Retry_Text.GetComponent<UnityEngine.UI.Outline>().effectColor = Color.black;
		Retry_Image.color = Color.black;
		Retry_Button.gameObject.SetActive(true);
	}
}
