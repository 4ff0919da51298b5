/*
 * Shows a profile picture in this object's Image: a null user or an empty URL restores the sprite
 * the Image had at Awake. A URL whose sprite TClient already holds is shown at once. Any other URL
 * is downloaded by a coroutine, handed to TClient, and shown only if it is still the last URL
 * asked for.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

//* 人像：由網址（或 TUser）取得圖片顯示，沒有網址則顯示預設圖
public class TProFile_Image : MonoBehaviour {
	Image Self_Image;
	Sprite FDefault_Sprite;
	string FUrl = string.Empty;

	void Awake() {
		Self_Image = GetComponent<Image>();
		FDefault_Sprite = Self_Image.sprite;
	}

	public void Show(TUser _user) {
		Show((_user == null) ? string.Empty : _user.Image_Url);
	}

	public void Show(string _url) {
		// Activating first lets Awake run on a first activation. It also lets StartCoroutine work,
		// since Unity does not start coroutines on an inactive object.
		this.gameObject.SetActive(true);
		FUrl = (_url == null) ? string.Empty : _url;
		if (string.IsNullOrEmpty(FUrl)) {
			Self_Image.sprite = FDefault_Sprite;
			return;
		}
		Sprite _spr = TClient.Instance.Get_Url_Sprite(FUrl);
		if (_spr != null) {
			Self_Image.sprite = _spr;
			return;
		}
		StartCoroutine(OnCoroutine_Load(FUrl));
	}

	public void Hiden() {
		this.gameObject.SetActive(false);
	}

	//* 目前的圖片（PNG 檔）
	public byte[] Image_Bytes {
		get {
			if (Self_Image.sprite == null) {
				return null;
			}
			return Self_Image.sprite.texture.EncodeToPNG();
		}
	}

	IEnumerator OnCoroutine_Load(string _url) {
		WWW www = new WWW(_url);
		yield return www;
		if (www.error == null) {
			Texture2D _texture = www.texture;
			Sprite _spr = Sprite.Create(_texture, new Rect(0, 0, _texture.width, _texture.height), new Vector2(0.5f, 0.5f));
			TClient.Instance.Add_Url_Sprite(_url, _spr);
			if (FUrl == _url) {
				Self_Image.sprite = _spr;
			}
		}
	}
}
