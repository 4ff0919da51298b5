/*
 * Parses map object rows from ini text assets and decides whether each is shown. Get_Ini caches
 * each parsed file by path, and Load splits each row into fixed fields and trailing options.
 * Check_Show and Check_Event test those options against game flags through Check_Cond.
 */
using UnityEngine;
using System.Collections.Generic;

//* 地圖物件的一行資料 (map/data/Map*.txt 的 [MapN] 區段：編號=欄位,欄位,...[,選項,...])
//*   選項 hide     : 一開始不顯示（劇情中 Init 才出現）
//*        event    : 劇情用的角色（不能搜尋）; event:條件 = 條件成立時才是劇情用
//*        條件     : 全部成立才顯示。fN=V / fN!V / fN<V / fN>V 是事件旗標 N, pass<V 等是 Event51_Pass
public class TMapObject_Data
{
	public int Id;
	public string[] Values;
	public List< string > Options = new List< string >();

	public int Get_Int( int _idx )
	{
		return int.Parse( Values[_idx], System.Globalization.CultureInfo.InvariantCulture );
	}

	public float Get_Float( int _idx )
	{
		return float.Parse( Values[_idx], System.Globalization.CultureInfo.InvariantCulture );
	}

	//* 是否顯示：沒有 hide 而且條件全部成立
	public bool Check_Show()
	{
		for( int _i = 0; _i < Options.Count; _i++ ){
			string _opt = Options[_i];
			// The first "hide" wins regardless of conditions. Event options are skipped here, and
			// any failing condition hides the object.
			if( _opt == "hide" ){ return false; }
			if( _opt == "event" || _opt.StartsWith( "event:" ) ){ continue; }
			if( !Check_Cond( _opt ) ){ return false; }
		}
		return true;
	}

	//* 是否為劇情用
	public bool Check_Event()
	{
		for( int _i = 0; _i < Options.Count; _i++ ){
			string _opt = Options[_i];
			if( _opt == "event" ){ return true; }
			// Substring(6) drops the "event:" prefix, so "event:f3>0" tests f3>0.
			if( _opt.StartsWith( "event:" ) && Check_Cond( _opt.Substring( 6 ) ) ){ return true; }
		}
		return false;
	}

	public static bool Check_Cond( string _cond )
	{
		// The first operator character splits the name from the value, so "f12!0" gives name
		// "f12", value 0, and flag 12 is tested for != 0. A condition with no operator makes
		// Substring throw.
		int _pos = _cond.IndexOfAny( new [] { '=', '!', '<', '>' } );
		string _name = _cond.Substring( 0, _pos );
		int _value = int.Parse( _cond.Substring( _pos + 1 ), System.Globalization.CultureInfo.InvariantCulture );
		int _now;
		if( _name == "pass" ){
			_now = TGameData.Instance.Event51_Pass;
		} else {
			// Drops the first character of the name and reads the rest as the flag number.
			_now = TGameData.Instance.Get_Events_Flag( int.Parse( _name.Substring( 1 ) ) );
		}
		switch( _cond[_pos] ){
			case '=': return _now == _value;
			case '!': return _now != _value;
			case '<': return _now < _value;
			// Only '>' can reach this case, since the other three operators are matched above.
			default: return _now > _value;
		}
	}
}

public class TMapObject_Datas
{
	private static Dictionary< string, IniFile > FIni_Dict = new Dictionary< string, IniFile >();

	//* 讀取的 ini（Resources 的 TextAsset，讀過的留著）
	public static IniFile Get_Ini( string _path )
	{
		IniFile _ini;
		if( !FIni_Dict.TryGetValue( _path, out _ini ) ){
			_ini = new IniFile();
			_ini.Load( Resources.Load< TextAsset >( _path ), false );
			FIni_Dict.Add( _path, _ini );
		}
		return _ini;
	}

	//* 地圖 _mapno 的物件（編號 1 ~ 99 依序），前 _field_cc 個欄位是固定的，其餘是選項
	public static List< TMapObject_Data > Load( string _path, int _mapno, int _field_cc )
	{
		List< TMapObject_Data > _list = new List< TMapObject_Data >();
		IniFile _ini = Get_Ini( _path );
		string _section = string.Format( "Map{0}", _mapno );
		if( _ini.GetSection( _section ) == null ){ return _list; }
		// Keys 0 through 99 are checked, and empty or absent keys are skipped.
		for( int _id = 0; _id < 100; _id++ ){
			string _value = _ini.GetValue_AsString( _section, _id.ToString(), string.Empty );
			if( _value.Length == 0 ){ continue; }
			string[] _strs = _value.Split( ',' );
			TMapObject_Data _data = new TMapObject_Data();
			_data.Id = _id;
			// Values always has _field_cc slots, and a shorter row leaves the later slots null.
			// With _field_cc 3, "2,1.6,3.2,hide,f5=1" gives Values {2, 1.6, 3.2} and Options
			// {hide, f5=1}.
			_data.Values = new string[ _field_cc ];
			for( int _i = 0; _i < _strs.Length; _i++ ){
				if( _i < _field_cc ){
					_data.Values[_i] = _strs[_i].Trim();
				} else {
					_data.Options.Add( _strs[_i].Trim() );
				}
			}
			_list.Add( _data );
		}
		return _list;
	}
}
