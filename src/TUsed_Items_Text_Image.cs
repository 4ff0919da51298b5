/*
 * Shows a message in a popup and reveals it one visible character per fixed update. Show fills the
 * $0, $1 and $2 placeholders, activates the window and restarts the reveal coroutine, which scales
 * the window in if it was hidden, splits the message into tag and text chunks and rewrites the
 * Text each step. Status_Flag is -1 while revealing, 1 when done and 0 after Hiden.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TUsed_Items_Text_Image : MonoBehaviour {
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so Instance is null while no window exists.
	/// </summary>
	private static TUsed_Items_Text_Image FInstance = null;

	public static TUsed_Items_Text_Image Instance {
		get{ return FInstance; }
	}
	private Text Text_Text = null;

	private RectTransform FSelf_RectTransform = null;
	private string FMessage;
	public int Status_Flag = 0;

	void Awake () {
		FInstance = this;
		FSelf_RectTransform = GetComponent<RectTransform> ();
		Text_Text = THelper.GetChild_Component<Text>(gameObject, "Text_Text", true);
	}

	void OnDestroy() {
		FInstance = null;
	}

	void Start () {
	}

	void Update () {
	}

	public void Show(string _str, string _str0 = null, string _str1 = null, string _str2 = null) {
		if (_str0 != null) {
			_str = _str.Replace ("$0", _str0);
		}
		if (_str1 != null) {
			_str = _str.Replace ("$1", _str1);
		}
		if (_str2 != null) {
			_str = _str.Replace ("$2", _str2);
		}

		Status_Flag = -1;
		Text_Text.text = string.Empty;
		FMessage = _str;

		// 状態表示窓
		bool _fader = !gameObject.activeSelf;
		gameObject.SetActive(true);

		// Stopping an earlier reveal lets a new Show restart typing from an empty text.
		StopAllCoroutines ();
		StartCoroutine (OnCoroutine_Disp_Text(_fader));
	}

	private class TTag_Data {
		public string Tag0 = string.Empty;
		public string Tag1 = string.Empty;
		public string Text = string.Empty;
	}

	private IEnumerator OnCoroutine_Disp_Text(bool _fader) {
		float _t = 0;
		// The 0.25 second scale-in runs only when the window was inactive before this Show.
		if (_fader) {
			while (_t <= 0.25f) {
				FSelf_RectTransform.localScale = Vector3.Lerp (Vector3.zero, Vector3.one, _t / 0.25f);
				yield return new WaitForFixedUpdate ();
				_t += Time.fixedDeltaTime;
			}
		}
		FSelf_RectTransform.localScale = Vector3.one;

		List<TTag_Data> _list = new List<TTag_Data> ();
		string _tag0 = string.Empty;
		string _tag1 = string.Empty;
		string _text = string.Empty;
		TTag_Data _tag;
		// Each '<' starts a chunk read as an opening tag up to '>', text up to the next '<', and a
		// closing tag up to '>'. Nested tags are not split further. For "a<b>cd</b>" this gives
		// {text "a"} and {"<b>", "cd", "</b>"}.
		for (int i = 0; i < FMessage.Length; i++) {
			if (FMessage [i] == '<') {
				if (_text != string.Empty) {
					_tag = new TTag_Data ();
					_tag.Text = _text;
					_list.Add (_tag);

					_tag0 = string.Empty;
					_tag1 = string.Empty;
					_text = string.Empty;
				}

				_tag0 += FMessage [i];
				for (i++; i < FMessage.Length; i++) {
					_tag0 += FMessage [i];
					if (FMessage [i] == '>') {
						break;
					}
				}
				for (i++; i < FMessage.Length; i++) {
					if (FMessage [i] == '<') {
						break;
					}
					_text += FMessage [i];
				}
				if (i < FMessage.Length) { _tag1 += FMessage [i]; }
				for (i++; i < FMessage.Length; i++) {
					_tag1 += FMessage [i];
					if (FMessage [i] == '>') {
						break;
					}
				}

				_tag = new TTag_Data ();
				_tag.Tag0 = _tag0;
				_tag.Tag1 = _tag1;
				_tag.Text = _text;
				_list.Add (_tag);

				_tag0 = string.Empty;
				_tag1 = string.Empty;
				_text = string.Empty;

			} else {
				_text += FMessage [i];
			}
		}
		if (_text != string.Empty) {
			_tag = new TTag_Data ();
			_tag.Text = _text;
			_list.Add (_tag);
		}
		int _cc = 0;
		foreach (TTag_Data _data in _list) {
			_cc += _data.Text.Length;
		}

		string _str = string.Empty;
		int _n = 0;
		// Step _idx rebuilds the string from the first _idx text characters and keeps each chunk's
		// tags around its partial text, so the markup stays closed. For the example the frames are
		// "a", "a<b>c</b>" and "a<b>cd</b>".
		for (int _idx = 1; _idx <= _cc; _idx++) {
			_str = string.Empty;
			_n = 0;
			foreach (TTag_Data _data in _list) {
				if (_data.Tag0 != string.Empty) {
					_str += _data.Tag0;
				}
				for (int i = 0; i < _data.Text.Length; i++) {
					_str += _data.Text [i];
					_n++;
					if (_n == _idx) {
						break;
					}
				}
				if (_data.Tag1 != string.Empty) {
					_str += _data.Tag1;
				}
				if (_n == _idx) {
					break;
				}
			}

			Text_Text.text = _str;

			yield return new WaitForFixedUpdate ();
		}
		Status_Flag = 1;
	}

	/// <summary>
	/// Deactivating the object also halts a running reveal, and the next Show scales the window in
	/// again.
	/// </summary>
	public void Hiden() {
		Status_Flag = 0;
		gameObject.SetActive(false);
	}
}
