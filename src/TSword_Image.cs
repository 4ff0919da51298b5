/*
 * Animates a UI Image with two countdown effects driven from Update: a fade-out that scales it up
 * and makes it transparent, and a timed move from its current position to a target. Both timers
 * count down by Time.deltaTime, and the fade takes priority, so a pending move waits until the
 * fade ends. Move completion and Show both call TTitle_Manger.Instance.OnGame_Menu_Update.
 */
using UnityEngine;

public class TSword_Image : MonoBehaviour
{
	private UnityEngine.UI.Image FSelf_Image;
	/// <summary>
	/// Each Time0 is the full duration and each Time1 the time left; 1 - Time1/Time0 is progress
	/// from 0 to 1.
	/// </summary>
	private float FFaderOut_Time0 = 0.0f;
	private float FFaderOut_Time1 = 0.0f;

	private float FPosition_Time0 = 0.0f;
	private float FPosition_Time1 = 0.0f;
	private Vector3 FDest_Position = Vector3.zero;
	private Vector3 FSour_Position = Vector3.zero;

    private void Awake()
    {
		FSelf_Image = GetComponent<UnityEngine.UI.Image>();
	}

	// Start is called before the first frame update
	void Start()
	{
		
	}

	// Update is called once per frame
	void Update()
	{
		// A duration of 0 never enters this branch, so the division by Time0 never divides by
		// zero.
		if (FFaderOut_Time1 > 0.0f){
			FFaderOut_Time1 -= Time.deltaTime;
			if (FFaderOut_Time1 < 0.0f){
				FFaderOut_Time1 = 0.0f;
			}
			// With _t = 1, after 0.5 s progress is 0.5, giving scale 2 and alpha 0.5; at the end
			// scale is 3 and alpha 0.
			transform.localScale = Vector3.one * Mathf.Lerp(1f, 3f, 1.0f - FFaderOut_Time1 / FFaderOut_Time0);
			FSelf_Image.color = Color.Lerp(Color.white, new Color(1f,1f,1f,0f), 1.0f - FFaderOut_Time1 / FFaderOut_Time0);
		}
		else if (FPosition_Time1 > 0.0f){
			FPosition_Time1 -= Time.deltaTime;
			if (FPosition_Time1 < 0.0f){
				FPosition_Time1 = 0.0f;
			}
			
			transform.position = Vector3.Lerp(FSour_Position, FDest_Position, 1.0f - FPosition_Time1 / FPosition_Time0);
			
			// Time1 was clamped to exactly 0, so the menu update fires once, on the frame the move
			// finishes.
			if (FPosition_Time1 == 0.0f){
 				TTitle_Manger.Instance.OnGame_Menu_Update();
			}
		}
	}

	public void Show_FaderOut(float _t=1.0f)
	{
		FFaderOut_Time0 = FFaderOut_Time1 = _t;
	}
	
	public void Show_Position(Vector3 _vec, float _t=0.25f)
	{
		FPosition_Time0 = FPosition_Time1 = _t;
		FSour_Position = transform.position;
		FDest_Position = _vec;
	}
	
	public void Show(Vector3 _vec)
	{
		// Cancels any running fade or move before snapping to the position.
		FFaderOut_Time0 = FFaderOut_Time1 = 0.0f;
		FPosition_Time0 = FPosition_Time1 = 0.0f;
		transform.position = _vec;

		TTitle_Manger.Instance.OnGame_Menu_Update();
	}
}
