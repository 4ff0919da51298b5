/*
 * Draws a world-space health bar by stretching this sprite's X scale. Reset sets the maximum,
 * Show(int) sets a clamped target and activates the bar, and Update slides the shown value toward
 * that target on every frame.
 */
using UnityEngine;

//* 敵人頭上的血條（世界座標）：長度依最大血量，顯示時移向目前血量
public class THPointBar : MonoBehaviour {
	float FWidth = 0.4f;
	int FMax_Point = 1;
	float FPoint = 1;
	int FTarget_Point = 1;

	public void Init(Color _fore_color, Color _back_color, float _width, float _height, float _offset_y) {
		GetComponent<SpriteRenderer>().color = _fore_color;
		FWidth = _width;
		this.transform.localScale = new Vector3(_width, _height, 1);
	}

	public void Reset(int _max_point) {
		// Kept at 1 or more because Update divides by it.
		FMax_Point = Mathf.Max(1, _max_point);
		FPoint = FMax_Point;
		FTarget_Point = FMax_Point;
	}

	public void Show(int _point) {
		FTarget_Point = Mathf.Clamp(_point, 0, FMax_Point);
		Show();
	}

	public void Show() {
		this.gameObject.SetActive(true);
	}

	public void Hide() {
		this.gameObject.SetActive(false);
	}

	void Update() {
		// The speed is FMax_Point per second, so a full drain takes one second; with max 100,
		// going from 100 to 40 takes 0.6 s.
		FPoint = Mathf.MoveTowards(FPoint, FTarget_Point, FMax_Point * Time.deltaTime);
		Vector3 _scale = this.transform.localScale;
		_scale.x = FWidth * FPoint / FMax_Point;
		this.transform.localScale = _scale;
	}
}
