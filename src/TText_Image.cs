/*
 * Shows a dialogue box with an optional speaker name and reveals the message one visible character
 * at a time. Show lays out the text area, stores the message and restarts the display coroutine.
 * That coroutine scales the box in if it was hidden, splits the message into plain and tag-wrapped
 * segments, and then rebuilds the text on each step.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class TText_Image : MonoBehaviour
{
	/// <summary>
	/// One message segment: Tag0 and Tag1 hold the tags around Text, and both stay empty for plain
	/// text.
	/// </summary>
	private class TTag_Data
	{
		public string Tag0 = string.Empty;
		public string Tag1 = string.Empty;
		public string Text = string.Empty;
	}

	private Text Name_Text;
	private Text Text_Text;

	void Awake()
	{
		FSelf_RectTransform = GetComponent< RectTransform >();
		Name_Text = THelper.GetChild_Component< Text >( gameObject, "Name_Text", true );
		Text_Text = THelper.GetChild_Component< Text >( gameObject, "Text_Text", true );
	}

	void Start ()
	{

	}

	void Update ()
	{

	}
	
	public int Status_Flag;	// -1:表示中、 0:非表示中、 1:表示
	public static class Cls_Status	// Status_Flag の値
	{
		public const int INIT = -1;	// 表示中
		public const int NONE = 0;	// 非表示中
		public const int DISP = 1;	// 表示
		public const int WAITING = 2;	// 表示済みでボタン待ち
	}
	private RectTransform FSelf_RectTransform;
	private string FMessage;

	public void Show( string _name, string _text )
	{
		Status_Flag = Cls_Status.INIT;
		Name_Text.text = _name;
		Text_Text.text = string.Empty;
		RectTransform _rect = Text_Text.GetComponent< RectTransform >();
		// Without a name, the text keeps a 16-unit top inset and is centred vertically; with a
		// name, the inset grows to 86 to clear the name line.
		if( string.IsNullOrEmpty( _name ) ){
			Text_Text.alignment = TextAnchor.MiddleLeft;
			_rect.offsetMax = new Vector2( -20, -16 );
			_rect.offsetMin = new Vector2( 20, 16 );
		} else {
			Text_Text.alignment = TextAnchor.UpperLeft;
			_rect.offsetMax = new Vector2( -20, -86 );
			_rect.offsetMin = new Vector2( 20, 16 );
		}
		FMessage = _text;
		// The box only scales in when it was inactive. Stopping coroutines ends any reveal still
		// running before the new one starts.
		bool _fader = !gameObject.activeSelf;
		gameObject.SetActive( true );
		StopAllCoroutines();
		StartCoroutine( OnCoroutine_Disp_Text( _fader ) );
	}
	
	IEnumerator OnCoroutine_Disp_Text( bool _fader )
	{
		float _t = 0;
		if( _fader ){
			while( _t <= 0.25f ){
				FSelf_RectTransform.localScale = Vector3.Lerp( Vector3.zero, Vector3.one, _t/0.25f );
				yield return new WaitForFixedUpdate();
				_t += Time.fixedDeltaTime;
			}
			FSelf_RectTransform.localScale = Vector3.one;
		} else {
			FSelf_RectTransform.localScale = Vector3.one;
		}

		List< TTag_Data > _list = new List< TTag_Data >();

		string _tag0 = string.Empty;
		string _tag1 = string.Empty;
		string _text = string.Empty;

		// "ab<b>cd</b>e" gives three segments: "ab", then "cd" with "<b>" and "</b>", then "e".
		for( int _i = 0; _i < FMessage.Length; _i++ ){
			if( FMessage[_i] == '<' ){
				if( _text != string.Empty ){
					TTag_Data _tagData = new TTag_Data();
					_tagData.Text = _text;
					_list.Add( _tagData );
					_tag0 = string.Empty;
					_tag1 = string.Empty;
					_text = string.Empty;
				}
				_tag0 += FMessage[_i];
				_i++;
				while( _i < FMessage.Length ){
					_tag0 += FMessage[_i];
					if( FMessage[_i] == '>' ){ break; }
					_i++;
				}
				_i++;
				while( _i < FMessage.Length ){
					if( FMessage[_i] == '<' ){ break; }
					_text += FMessage[_i];
					_i++;
				}
				if( _i < FMessage.Length ){ _tag1 += FMessage[_i]; }
				_i++;
				while( _i < FMessage.Length ){
					_tag1 += FMessage[_i];
					if( FMessage[_i] == '>' ){ break; }
					_i++;
				}

				TTag_Data _tagData1 = new TTag_Data();
				_tagData1.Tag0 = _tag0;
				_tagData1.Tag1 = _tag1;
				_tagData1.Text = _text;
				_list.Add( _tagData1 );
				_tag0 = string.Empty;
				_tag1 = string.Empty;
				_text = string.Empty;
			} else {
				_text += FMessage[_i];
			}
		}
		if( _text != string.Empty ){
			TTag_Data _tagData = new TTag_Data();
			_tagData.Text = _text;
			_list.Add( _tagData );
		}

		// Only visible characters count, so tags take no reveal steps.
		int _cc = 0;
		foreach( TTag_Data _data in _list ){
			_cc += _data.Text.Length;
		}
		string _str = string.Empty;
		int _n = 0;
		int _idx = 1;
		float _t0 = Time.realtimeSinceStartup;
		while( _idx <= _cc ){
			_str = string.Empty;
			_n = 0;
			// Builds the first _idx visible characters, closing any cut segment; at _idx 3 the
			// example gives "ab<b>c</b>".
			foreach( TTag_Data _data in _list ){
				if( _data.Tag0 != string.Empty ){
					_str += _data.Tag0;
				}
				for( int _j = 0; _j < _data.Text.Length; _j++ ){
					_str += _data.Text[_j];
					_n++;
					if( _n == _idx ){ break; }
				}
				if( _data.Tag1 != string.Empty ){
					_str += _data.Tag1;
				}
				if( _n == _idx ){ break; }
			}
			Text_Text.text = _str;
			// Elapsed real time in 0.016667-second steps plus one; after 0.05 seconds this is 4,
			// so characters up to 4 each wait a fixed update and later ones are added in the same
			// frame.
			int _idx0 = Mathf.RoundToInt( ( Time.realtimeSinceStartup - _t0 ) / 0.016667f ) + 1;
			if( _idx <= _idx0 ){
				yield return new WaitForFixedUpdate();
			}
			_idx++;
		}
		Status_Flag = Cls_Status.DISP;
	}

	public void Hiden()
	{
		// Deactivating the object also stops a running reveal.
		Status_Flag = Cls_Status.NONE;
		gameObject.SetActive( false );
	}
}
