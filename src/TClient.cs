/*
 * Acts as one shared client for the account service. The constructor registers OnCmdEvent with
 * TSend_Cmd under Cmd_Id. The Req_ methods fill request objects from the binding fields and hand
 * them to TSend_Cmd. OnCmdEvent routes each reply by its job id to an OnRet_ handler, which
 * deserializes the JSON text with SimpleJson and returns a TEventArgs describing the result. The
 * login handlers also store the session id, the owner and flags in TSend_Cmd, TUsers, TGameData
 * and THelper. A URL-keyed sprite cache and the persisted binding account are kept here as well.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class TClient {
	/// <summary>
	/// Created on the first read of Instance and kept from then on.
	/// </summary>
	private static TClient FInstance = null;

	public const string GUESTPLAYER		= "GuestPlayer" ;
	public const string GOOGLEPLAYER	= "GooglePlayer";
	public const string FACEBOOKPLAYER	= "FacebookPlayer";
	
	public const string	Cmd_Id = "TClient_Service";

	public int Free_Life = 0;

	//*********************************************************************
	//** Field
	//*********************************************************************

	private Dictionary<string, Sprite> FUrl_Sprite_Dict = new Dictionary<string, Sprite>();

    private string				FBinding_Account 	= string.Empty;
	public  string 				Binding_Image_Url	= string.Empty;
	public  string 				Binding_UID			= string.Empty;
	public  string 				Binding_NickName 	= string.Empty;


	//*********************************************************************
	//**
	//*********************************************************************

	public TClient() {
		// Registration happens inside the constructor, so replies for Cmd_Id reach OnCmdEvent only
		// once an instance exists, normally through Instance.
		TSend_Cmd.Add_OnCmdEvent( Cmd_Id, OnCmdEvent );
	}

	public static TClient Instance {
		get {
			if( FInstance == null ) {
				FInstance = new TClient();
			}
			return FInstance;
		}
	}

	/// <summary>
	/// Receives the job id and raw JSON of a reply. A job id matching none of the four reply ids
	/// leaves the result null, and so does a handler that returns null.
	/// </summary>
	public TEventArgs OnCmdEvent( string _job_id, string _str ) {
		TEventArgs _e = null;

		switch( _job_id ) {
		case Job_Ids.TRet_Login:			_e = OnRet_Login( _str );			break;

		case Job_Ids.TRet_User_Data:		_e = OnRet_User_Data( _str );		break;

		case Job_Ids.TRet_Update_Login:		_e = OnRet_Update_Login( _str );	break;

		case Job_Ids.TRet_Update_ProFile:	_e = OnRet_Update_ProFile( _str );	break;
		}

		return _e;
	}

	/// <summary>
	/// Looks the sprite up by THelper.MD5Hash of the URL, so the same URL always maps to the same
	/// entry; returns null when nothing is cached.
	/// </summary>
	public  Sprite	Get_Url_Sprite( string _url ) {
		string id = THelper.MD5Hash( _url );

		Sprite _spr = null;
		if( FUrl_Sprite_Dict.TryGetValue( id, out _spr ) ) {
			return _spr;
		}
		return null;
	}
	
	public  void	Add_Url_Sprite( string _url, Sprite _spr ) {
		string id = THelper.MD5Hash( _url );
		Sprite _old_spr = Get_Url_Sprite( _url );

		if( _spr == null ) {
			FUrl_Sprite_Dict.Add( id, _spr ); 
		}
		else {
			// A non-null sprite replaces any entry already stored for the same URL.
			FUrl_Sprite_Dict[id] = _spr;
		}
	}

	/// <summary>
	/// Read lazily from the PlayerPrefs key Binding_Account on first access, falling back to
	/// GUESTPLAYER when nothing was saved; the setter writes through to PlayerPrefs so the value
	/// survives restarts.
	/// </summary>
	public string Binding_Account {
		get {
			if( FBinding_Account == string.Empty ) {
				FBinding_Account = PlayerPrefs.GetString( "Binding_Account", GUESTPLAYER );
			}
			return FBinding_Account;
		}
		set {
			FBinding_Account = value;
			PlayerPrefs.SetString( "Binding_Account", FBinding_Account );
		}
	}

	//##################################################################
	//* Self send recv
	//##################################################################

	public class Job_Ids {
		public const string TReq_Login = "TReq_Login";
		public const string TRet_Login = "TRet_Login";

		public const string TReq_User_Data = "TReq_User_Data";
		public const string TRet_User_Data = "TRet_User_Data";

		public const string	TReq_Update_Login = "TReq_Update_Login";
		public const string	TRet_Update_Login = "TRet_Update_Login";

		public const string TReq_Update_ProFile = "TReq_Update_ProFile";
		public const string TRet_Update_ProFile = "TRet_Update_ProFile";
	}

	public class TReq_Login : TBase_Cmd {
		public TReq_Login()
			: base( Cmd_Id, Job_Ids.TReq_Login ) {
		}
		public string		Device_Id		= null;
		public string		Binding_Account	= null;
		public string		Binding_UID		= null;
		public string		Binding_NickName= null;
		public string		Binding_Image_Url= null;
	};
	/// <summary>
	/// Sends the device id plus the current binding fields; the matching reply is handled by
	/// OnRet_Login through OnCmdEvent.
	/// </summary>
	public void Req_Login() {

		TReq_Login _send = new TReq_Login();
		_send.Device_Id			= THelper.Get_Device_ID();
		_send.Binding_Account	= Binding_Account;
		_send.Binding_UID		= Binding_UID;
		_send.Binding_NickName	= Binding_NickName;
		_send.Binding_Image_Url	= Binding_Image_Url;

		TSend_Cmd.Send_Cmd( _send );
	}

	public class TCmd_User_Data {
		public          int     Id;
		public			string	NickName;
		public          string	Image_Url;
		public          string	Login_DateTime;
		public			string	Country;
	}

	public class TRet_Login : TBase_Cmd {
		public TRet_Login()
			: base( Cmd_Id, Job_Ids.TRet_Login ) {
		}
		public string		Session_Id;
		public TCmd_User_Data	User_Data;
		public int			Admin_Flag;
		public int			Played_Flag;
		public int			GameStaff_Flag;
		public int			Remove_AD_Flag;
		public string		Exp_Booster_DateTime;

		public int			AnyTime_Save_Flag;
		public int[]		Enemy_Illustrations_Flag_ary;
	}
	/// <summary>
	/// Returns null when the JSON does not deserialize, leaving all stored state unchanged;
	/// otherwise the session id and owner are replaced before the flags are copied.
	/// </summary>
	public TEventArgs OnRet_Login( string _str ) {
		TRet_Login _recv = SimpleJson.SimpleJson.DeserializeObject< TClient.TRet_Login >(_str);
		if( _recv == null ) {
			return null;
		}
        
		TSend_Cmd.Session_Id = _recv.Session_Id;

		TUsers.Instance.Owner = TUsers.Instance.Decode_Data( _recv.User_Data );
	
		// The server sends flags as integers; any nonzero value counts as true.
		TGameData.Instance.GameStaff_Flag 	= _recv.GameStaff_Flag != 0;
		TGameData.Instance.Played_Flag 		= _recv.Played_Flag != 0;
		TGameData.Instance.Admin_Flag 		= _recv.Admin_Flag != 0;

		TGameData.Instance.Exp_Booster_DateTime	= _recv.Exp_Booster_DateTime;

		THelper.AnyTime_Save_Flag				= _recv.AnyTime_Save_Flag != 0;
		THelper.Remove_AD_Flag					= _recv.Remove_AD_Flag != 0;

		// Exactly 64 illustration flags are always written, and entries past the end of the array,
		// or all of them when the array is missing, are cleared. With a 10-element array, indices
		// 0 to 9 come from the array and 10 to 63 become false; elements beyond index 63 are
		// ignored.
		if( _recv.Enemy_Illustrations_Flag_ary != null ) {
			for( int i = 0; i < 64; i++ ) {
				if( i < _recv.Enemy_Illustrations_Flag_ary.Length ) {
					TGameData.Instance.Set_Enemy_Illustrations_Flag( i, _recv.Enemy_Illustrations_Flag_ary[i] != 0 );
				}
				else {
					TGameData.Instance.Set_Enemy_Illustrations_Flag( i, false );
				}
			}
		}
		else {
			for( int i = 0; i < 64; i++ ) {
				TGameData.Instance.Set_Enemy_Illustrations_Flag( i, false );
			}
		}
		TEventArgs _e = new TEventArgs( TEventArgs.IDs.Ret_Login );

		return _e;
	}

	//* ユーザー情報要求
	public class TReq_User_Data : TBase_Cmd {
		public TReq_User_Data()
			: base( Cmd_Id, Job_Ids.TReq_User_Data ) {
		}
		public int		UId;
	};
	/// <summary>
	/// Asks for a user's profile by id; the reply handler reports the decoded user in a
	/// Ret_User_Data event rather than storing it on TUsers.Owner.
	/// </summary>
	public void Req_User_Data( int _uid ) {
		TReq_User_Data _send = new TReq_User_Data();
		_send.UId = _uid;

		TSend_Cmd.Send_Cmd( _send );
	}

	public class TRet_User_Data : TBase_Cmd {
		public TRet_User_Data()
			: base( Cmd_Id, Job_Ids.TRet_User_Data ) {
		}
		public TCmd_User_Data	User_Data;
	}
	public TEventArgs OnRet_User_Data( string _str ) {

		TRet_User_Data _recv = SimpleJson.SimpleJson.DeserializeObject< TClient.TRet_User_Data >(_str);
		if( _recv == null ) {
			return null;
		}

		//* 「プロファイル取得」要求　への応答

		TUser _user = TUsers.Instance.Decode_Data( _recv.User_Data );

		// The event carries the decoded user under Data and its id under UId, so listeners can
		// match it to the id they asked for; a user that fails to decode yields no event.
		if( _user != null ) {
			TEventArgs _e = new TEventArgs( TEventArgs.IDs.Ret_User_Data);
			_e.Add( "UId", 	_user.Id );
			_e.Add( "Data", _user );
			return _e;
		}
        return null;
	}
	
	public class TReq_Update_Login : TBase_Cmd {
		public TReq_Update_Login()
			: base( Cmd_Id, Job_Ids.TReq_Update_Login ) {
		}
		public string		Device_Id;
		public string		Binding_Account;
		public string		Binding_UID;
		public string		Binding_NickName;
		public string		Binding_Image_Url;
	}
	/// <summary>
	/// Sends the same fields as Req_Login, but first clears TSend_Cmd.Session_Id, so the old
	/// session is dropped until OnRet_Update_Login stores the new one.
	/// </summary>
	public void Req_Update_Login() {
		TReq_Update_Login _send = new TReq_Update_Login();
		_send.Device_Id			= THelper.Get_Device_ID();
		_send.Binding_Account	= Binding_Account;
		_send.Binding_UID		= Binding_UID;
		_send.Binding_NickName	= Binding_NickName;
		_send.Binding_Image_Url	= Binding_Image_Url;

		TSend_Cmd.Session_Id = string.Empty;

		TSend_Cmd.Send_Cmd( _send );
	}

	public class TRet_Update_Login : TBase_Cmd {
		public TRet_Update_Login()
			: base( Cmd_Id, Job_Ids.TRet_Update_Login ) {
		}
		public string		Session_Id;
		public TCmd_User_Data	User_Data;
		public int			Owner_Chip;
		public int			Free_Chip;
		public int			KGame_Chip;
		public int			Foryu_Chip;
		public bool			KGame_Chip_Flag;
		public bool			Foryu_Chip_Flag;
		public int[]		Contacts_ary;
		public int[]		Blocks_ary;
	}
	public TEventArgs OnRet_Update_Login( string _str ) {
		TRet_Update_Login _recv = SimpleJson.SimpleJson.DeserializeObject< TClient.TRet_Update_Login >(_str);
		if( _recv == null ) {
			return null;
		}

		// Only the session id and owner are kept from this reply; the chip, contact and block
		// fields are deserialized but not read here.
		TSend_Cmd.Session_Id = _recv.Session_Id;
		TUsers.Instance.Owner = TUsers.Instance.Decode_Data( _recv.User_Data );

		TEventArgs _e = new TEventArgs( TEventArgs.IDs.Ret_Update_Login );

		return _e;
	}

	//* プロファイル変更
	public class TReq_Update_ProFile : TBase_Cmd {
		public TReq_Update_ProFile()
			: base( Cmd_Id, Job_Ids.TReq_Update_ProFile ) {
		}
		public string		NickName;
		public int			Image_Type;
	}
	/// <summary>
	/// The image bytes travel through the two-argument TSend_Cmd.Send_Cmd rather than as a field of
	/// the request object.
	/// </summary>
	public void Req_Update_ProFile( string _nickname, int _image_type, byte[] _image_bytes ) {
		TReq_Update_ProFile _send = new TReq_Update_ProFile();
		_send.NickName = _nickname;
		_send.Image_Type = _image_type;

		TSend_Cmd.Send_Cmd( _send, _image_bytes );
	}

	public class TRet_Update_ProFile : TBase_Cmd {
		public TRet_Update_ProFile()
			: base( Cmd_Id, Job_Ids.TRet_Update_ProFile ) {
		}
		public TCmd_User_Data	User_Data;
	}
	/// <summary>
	/// Decodes the returned user only to report its id under UId in the event; TUsers.Owner is not
	/// changed here.
	/// </summary>
	private TEventArgs OnRet_Update_ProFile( string _str ) {
		TRet_Update_ProFile _recv = SimpleJson.SimpleJson.DeserializeObject< TClient.TRet_Update_ProFile >(_str);
		TUser _user = TUsers.Instance.Decode_Data( _recv.User_Data );

		TEventArgs _e = new TEventArgs( TEventArgs.IDs.Ret_Update_ProFile );
		_e.Add( "UId", 	_user.Id);

		return _e;
	}
}
