/*
 * Blinks the attached Image once a second by changing only its alpha and keeping its red, green
 * and blue.
 */
using UnityEngine;
using UnityEngine.UI;

public class TFlash_Image : MonoBehaviour {

	private Image Self_Image = null;

	void Awake () {
		Self_Image = GetComponent<Image> ();
	}

	void Start () {
	}

	void Update () {
		// At Time.time 3.90, _a is 10, so alpha becomes 0.5. From x.00 to x.80, alpha stays 1.
		int _a = 100 - (int)(Time.time * 100) % 100;
		if (_a < 20) {
			Self_Image.color = new Color (Self_Image.color.r, Self_Image.color.g, Self_Image.color.b, (float)_a / 20.0f);
		} else {
			Self_Image.color = new Color (Self_Image.color.r, Self_Image.color.g, Self_Image.color.b, 1.0f);
		}
	}

	public Color color {
		get { return Self_Image.color; }
	}
}
