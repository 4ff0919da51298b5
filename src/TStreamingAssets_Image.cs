/*
 * Loads an image file from StreamingAssets into the Image on the same GameObject, then fades it
 * from black to white over half a second. Start loads FileName if it was set beforehand;
 * Set_FileName reloads only when the name changes, and otherwise just replays the fade over the
 * sprite already shown. The token "$lang" in the path is replaced with TLang.Lang_Path, and a
 * failed load clears the sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TStreamingAssets_Image : MonoBehaviour
{
	
	/// <summary>
	/// Set in Awake, so it is ready before Start or any Set_FileName call from another object's
	/// Start.
	/// </summary>
	UnityEngine.UI.Image Self_Image;
	
	public string FileName;
	
	void Awake(){
		Self_Image = GetComponent<UnityEngine.UI.Image>();
	}

	// Start is called before the first frame update
	void Start()
	{
		if (!string.IsNullOrEmpty(FileName)){
			Self_Image.color = Color.black;
			StartCoroutine(OnCoroutine_ReadFromCatch());
		}
	}

	// Update is called once per frame
	void Update()
	{
		
	}

	public void Set_FileName(string _filename){
		// Same name: skip the file read and only repeat the fade-in.
		if (FileName == _filename){
			Self_Image.color = Color.black;
			StartCoroutine(OnCoroutine_FaderIn());
		}
		else{
			FileName = _filename;
			Self_Image.color = Color.black;
			StartCoroutine(OnCoroutine_ReadFromCatch());
		}
	}

	IEnumerator OnCoroutine_FaderIn()
	{
		float _t0 = Time.unscaledTime;
		while(true){
			float _t = Time.unscaledTime - _t0;
			// Clamping to 0.5 and doubling gives a lerp factor from 0 to 1; at 0.25 s the colour
			// is mid grey.
			if (_t > 0.5f) _t = 0.5f;
			
			Self_Image.color = Color.Lerp(Color.black, Color.white, _t*2);

			yield return new WaitForEndOfFrame();
			
			// The check comes after the yield, so the frame with full white is drawn before the
			// loop ends.
			if (_t >= 0.5f){
				break;
			}
		}
	}

	IEnumerator OnCoroutine_ReadFromCatch()
	{
		// Backslashes become forward slashes so paths work as URL segments.
		string _filename = FileName.Replace('\\', '/');
		string _url = string.Empty;
		if (Application.platform == RuntimePlatform.Android){
			_url = Application.streamingAssetsPath + "/" + _filename;
		}
		else{
			_url = "file://" + Application.streamingAssetsPath + "/" + _filename;	
		}
		_url = _url.Replace("$lang", TLang.Lang_Path);
		Debug.Log(_url);
		
		WWW www = new WWW(_url);
        yield return www;
		if (www.error == null)
		{
		    Texture2D _texture = www.texture;
		    // The sprite covers the whole texture with its pivot in the centre.
		    Self_Image.sprite = Sprite.Create(_texture, new Rect(0, 0, _texture.width, _texture.height), new Vector2(0.5f, 0.5f));
		
			float _t0 = Time.unscaledTime;
			while(true){
				float _t = Time.unscaledTime - _t0;
				if (_t > 0.5f) _t = 0.5f;
				
				Self_Image.color = Color.Lerp(Color.black, Color.white, _t*2);

				yield return new WaitForEndOfFrame();
				
				if (_t >= 0.5f){
					break;
				}
			}
		}
		else
		{
			// The colour stays black because the fade never runs on failure.
			Self_Image.sprite = null;
		}
	}
	
}
