/*
 * Shows a country flag on the Image of its own object. Each sprite is loaded from Resources on
 * first use and then shared among all instances through a static cache.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TFlag_Image : MonoBehaviour {
	private Image	FSelf_Image = null;

	private string FCountry_Code = null;
	/// <summary>
	/// Setting the code lowercases it, with null becoming empty, and once Awake has found the Image
	/// it looks up flags/&lt;code&gt;. A missing sprite is not cached and leaves the previous
	/// sprite shown, yet the object is still activated. If the code is set before Awake, only the
	/// code is stored.
	/// </summary>
	public string Country_Code {
		set {
			if( value != null ) {
				FCountry_Code = value.ToLower();
			}
			else {
				FCountry_Code = string.Empty;
			}

			if( FSelf_Image ) {
				Sprite _spr = null;
				if( Flags_Sprite_List.TryGetValue( FCountry_Code, out _spr ) ) {

					FSelf_Image.sprite = _spr;
				}
				else {
					_spr = Resources.Load<Sprite>( "flags/"+ FCountry_Code );
					if( _spr != null ) {
						Flags_Sprite_List.Add( FCountry_Code, _spr );

						FSelf_Image.sprite = _spr;
					}

				}
				gameObject.SetActive( true );
			}
		}
		get {
			return FCountry_Code;
		}
	}

	//*********************************************************************
	//** static field
	//*********************************************************************

	private static Dictionary< string, Sprite > Flags_Sprite_List = new Dictionary<string, Sprite>();


	//*********************************************************************
	//** UnityBase
	//*********************************************************************

	void Awake () {
		FSelf_Image = GetComponent<Image>();
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//***************************************************************************
	//**
	//***************************************************************************

	public void Hiden() {
		gameObject.SetActive( false );
	}
}
