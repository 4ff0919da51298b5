/*
 * Plays a level-up banner of three sprites (this object's renderer plus two named children) that
 * fade in and out together over a given time. Show resets the timer, plays a clip, sets all three
 * fully transparent and activates the object; Update then sets alpha from the elapsed fraction.
 * Awake must run before Show so the renderer fields are filled.
 */
using UnityEngine;

public class TFights_LevelUp_SpriteRenderer : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so the last instance to wake is the one returned.
	/// </summary>
	private static TFights_LevelUp_SpriteRenderer 	FInstance = null;

	private SpriteRenderer						FSelf_SpriteRenderer = null;
	private SpriteRenderer						SpeedLine_SpriteRenderer = null;
	private SpriteRenderer						Gradient_SpriteRenderer = null;

	private float								FFader_Time0 = 0f;
	private float								FFader_Time1 = 0f;
	
	public AudioClip LevelUp_AudioClip;

	public TFights_LevelUp_SpriteRenderer() {
	}

	public static TFights_LevelUp_SpriteRenderer Instance {
		get { return FInstance; }
	}

	void Awake() {
        FInstance = this;
        
        FSelf_SpriteRenderer = GetComponent<SpriteRenderer>();
        SpeedLine_SpriteRenderer = THelper.GetChild_Component<SpriteRenderer>(gameObject, "SpeedLine_SpriteRenderer");
        Gradient_SpriteRenderer = THelper.GetChild_Component<SpriteRenderer>(gameObject, "Gradient_SpriteRenderer");
    }
	
	// Use this for initialization
	void Start() {
	}

	/// <summary>
	/// Both bounds are inclusive.
	/// </summary>
	bool	Is_Between(float value0, float low, float hi) {
		if( value0 < low )
			return false;
		else if( value0 > hi )
			return false;
		
		return true;
	}
	
	// Update is called once per frame
	void Update() {
		if( FFader_Time1 > 0f ) {
			FFader_Time1 -= Time.deltaTime;
			if( FFader_Time1 < 0f )
				FFader_Time1 = 0f;

			// Fraction of the display time elapsed, from 0 to 1; with _t = 2 and 1.6 left, value0
			// = 0.2.
			float value0 = 1f - (FFader_Time1 / FFader_Time0);
			// First fifth fades in: value0 0.1 gives alpha 0.5; between 0.2 and 0.8 the colors are
			// left at full alpha.
			if( Is_Between(value0, 0f, 0.2f) ) {
				FSelf_SpriteRenderer.color = new Color(1, 1, 1, value0 / 0.2f);
				SpeedLine_SpriteRenderer.color = new Color(1, 1, 1, value0 / 0.2f);
				Gradient_SpriteRenderer.color = new Color(1, 1, 1, value0 / 0.2f);
			}
			else if( Is_Between(value0, 0.8f, 1.0f) ) {
				FSelf_SpriteRenderer.color = new Color(1, 1, 1, (1.0f - value0) / 0.2f);
				SpeedLine_SpriteRenderer.color = new Color(1, 1, 1, (1.0f - value0) / 0.2f);
				Gradient_SpriteRenderer.color = new Color(1, 1, 1, (1.0f - value0) / 0.2f);
			}
			else {
			}
		}
	}
	
	public void Show(float _t = 2f) {
		FFader_Time0 = _t;
		FFader_Time1 = _t;
		
		THelper.PlaySound(LevelUp_AudioClip);
		
		// Starting at alpha 0 keeps the first frame from showing the previous run's alpha.
		FSelf_SpriteRenderer.color = new Color(1, 1, 1, 0);
		SpeedLine_SpriteRenderer.color = new Color(1, 1, 1, 0);
		Gradient_SpriteRenderer.color = new Color(1, 1, 1, 0);
		
		gameObject.SetActive(true);
	}
	
	public void Hiden() {
		gameObject.SetActive(false);
	}
}
