/*
 * Controls the full-screen battle panel. Show stretches it over its parent, moves it to the front,
 * hides the menu, enemy and item panels, and refills the HP and MP bars from game data.
 * Show_Hit_Shake starts a countdown that Update spends jittering the bars, map, background and
 * battle text each frame. When the countdown reaches zero, Update puts them all back in place.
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
using Spine.Unity;

public class TFights_Plane : MonoBehaviour
{
	private static TFights_Plane FInstance;

	private TAttributes_Bar HP_Bar;
	private TAttributes_Bar MP_Bar;

	/// <summary>
	/// Seconds of shake left, with zero meaning idle; Show_Hit_Shake overwrites rather than adds,
	/// so a new hit restarts the timer at its given length.
	/// </summary>
	private float FHit_Shake_Time;

	void Awake()
	{
		FInstance = this;

		HP_Bar = THelper.GetChild_Component<TAttributes_Bar>(gameObject, "HP_Bar");
		MP_Bar = THelper.GetChild_Component<TAttributes_Bar>(gameObject, "MP_Bar");
}

	void OnDestroy()
	{
		FInstance = null;
	}

	public static TFights_Plane Instance
	{
		get
		{
			return FInstance;
		}
	}

	public void Show()
	{
		RectTransform _rtf = (gameObject.GetComponent<RectTransform>());
		_rtf.anchoredPosition = Vector2.zero;
		_rtf.anchorMax = new Vector3(1, 1);
		_rtf.anchorMin = new Vector3(0, 0);
		_rtf.offsetMax = new Vector2(0, 0);
		_rtf.offsetMin = new Vector2(0, 0);
		gameObject.SetActive(true);
		_rtf.SetAsLastSibling();

		TFights_Menu_Image.Instance.Hiden();
		TFights_Enemy_Image.Instance.Hiden();
		TFights_Items_Image.Instance.Hiden();

		// Sets both bars to zero immediately, then Update_Status_Bar(false) moves them to the
		// current values without the immediate flag.
		HP_Bar.Show(0, (int)TGameData.Instance.Max_HP, true);
		MP_Bar.Show(0, (int)TGameData.Instance.Max_MP, true);
		Update_Status_Bar(false);
	}

	public void Hiden()
	{
		gameObject.SetActive(false);
	}

	void Start()
	{
		// Hides the sub-panels, the game-over screen and the death-hit image once at startup,
		// whether or not a battle is showing.
		TFights_Menu_Image.Instance.Hiden();
		TFights_Enemy_Image.Instance.Hiden();
		TFights_Items_Image.Instance.Hiden();

		TGameOver_Image.Instance.Hiden();
		TDie_Hit_Image.Instance.Hiden();
	}

	void Update()
	{
		if (FHit_Shake_Time > 0)
		{
			FHit_Shake_Time -= Time.deltaTime;

			// Clamping to exactly 0 lets the check below catch the last frame and restore
			// positions once; later frames skip the whole block.
			if (FHit_Shake_Time <= 0)
			{
				FHit_Shake_Time = 0;
			}

			if (FHit_Shake_Time == 0)
			{
				HP_Bar.Reset_Position();
				MP_Bar.Reset_Position();
				TMap_Contect.Instance.Reset_Position();
				TFights_BackGround.Instance.Reset_Position();
				TFights_Text_Image.Instance.Reset_Position();
			}
			else
			{
				HP_Bar.Shake_Position();
				MP_Bar.Shake_Position();
				TMap_Contect.Instance.Shake_Position();
				TFights_BackGround.Instance.Shake_Position();
				TFights_Text_Image.Instance.Shake_Position();
			}
		}
	}

	/// <summary>
	/// The default of 0.25 seconds gives about 15 frames of shake at 60 frames per second.
	/// </summary>
	public void Show_Hit_Shake(float _t = 0.25f)
	{
		FHit_Shake_Time = _t;
	}

	public void Update_Status_Bar(bool _immediately)
	{
		HP_Bar.Show((int)TGameData.Instance.HP, (int)TGameData.Instance.Max_HP, _immediately);
		MP_Bar.Show((int)TGameData.Instance.MP, (int)TGameData.Instance.Max_MP, _immediately);
	}

	public void Off_Status_Bar()
	{
		HP_Bar.Hiden();
		MP_Bar.Hiden();
	}
}
