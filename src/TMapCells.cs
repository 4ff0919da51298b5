/*
 * Singleton whose Builder_Map builds the 128 x 128 tile grid. It fills a top-down byte table with
 * a wall border and floor interior, overlays the RectN rectangles, parses the lake and boss
 * coordinate lists, creates the 16384 cell objects once, then gives every cell its tile and
 * enables colliders only for solid tile numbers. Check_Search_Collider2D reads the solid list,
 * which exists only after the first Builder_Map call.
 */
using UnityEngine;
using System.Collections.Generic;

//* 地圖的格子 128 x 128（一格 0.32）：map/data/MapCells 的 [Default] 與 [MapN]
//*   Floor=地板, Wall=外圍的牆, Solid=擋路的圖塊們
//*   RectN=x0,y0,x1,y1,圖塊（格子座標，y 從上面算，含兩端）
//*   Lake_Tbl / Boss_Tbl=x,y,x,y,...（Map37 的湖與頭目房間的牆）
public class TMapCells : MonoBehaviour
{
	private static TMapCells FInstance;
	public static TMapCells Instance
	{
		get{ return FInstance; }
	}

	void Awake()
	{
		FInstance = this;
	}

	private GameObject[,] FMapCell_Tbl;
	public GameObject[,] MapCell_Tbl
	{
		get{ return FMapCell_Tbl; }
	}

	//* 圖塊編號（由上往下一列一列）
	private byte[] FBin_Tbl = new byte[ 128 * 128 ];
	public byte[] Bin_Tbl
	{
		get{ return FBin_Tbl; }
	}

	private int[,] FMap37_Lake_Tbl;
	public int[,] Map37_Lake_Tbl
	{
		get{ return FMap37_Lake_Tbl; }
	}

	private int[,] FMap37_Boss_Tbl;
	public int[,] Map37_Boss_Tbl
	{
		get{ return FMap37_Boss_Tbl; }
	}

	private List< int > FSolid_List;

	//* 這種圖塊擋住視線與傳送
	public bool Check_Search_Collider2D( int _sprNo )
	{
		return FSolid_List.Contains( _sprNo );
	}

	public void Builder_Map( int _mapno )
	{
		IniFile _ini = TMapObject_Datas.Get_Ini( "map/data/MapCells" );
		string _section = string.Format( "Map{0}", _mapno );

		// The solid list comes only from [Default]. Floor and Wall fall back from the map section
		// to [Default], then to "0".
		FSolid_List = new List< int >( To_Ints( _ini.GetValue_AsString( "Default", "Solid", string.Empty ) ) );
		int _floor = int.Parse( _ini.GetValue_AsString( _section, "Floor", _ini.GetValue_AsString( "Default", "Floor", "0" ) ) );
		int _wall = int.Parse( _ini.GetValue_AsString( _section, "Wall", _ini.GetValue_AsString( "Default", "Wall", "0" ) ) );

		for( int _y = 0; _y < 128; _y++ ){
			for( int _x = 0; _x < 128; _x++ ){
				// The index is y * 128 + x, so cell (3, 2) is byte 259.
				FBin_Tbl[ _y * 128 + _x ] = (byte)( ( _x == 0 || _y == 0 || _x == 127 || _y == 127 ) ? _wall : _floor );
			}
		}
		for( int _i = 1; _i < 100; _i++ ){
			int[] _rect = To_Ints( _ini.GetValue_AsString( _section, "Rect" + _i, string.Empty ) );
			// Entries without exactly five numbers are skipped. Ranges include both ends, so
			// Rect1=10,20,12,21,7 fills 3 x 2 cells with tile 7, and later rects overwrite earlier
			// ones.
			if( _rect.Length != 5 ){ continue; }
			for( int _y = _rect[1]; _y <= _rect[3]; _y++ ){
				for( int _x = _rect[0]; _x <= _rect[2]; _x++ ){
					FBin_Tbl[ _y * 128 + _x ] = (byte)_rect[4];
				}
			}
		}

		FMap37_Lake_Tbl = To_Tbl( _ini.GetValue_AsString( _section, "Lake_Tbl", string.Empty ) );
		FMap37_Boss_Tbl = To_Tbl( _ini.GetValue_AsString( _section, "Boss_Tbl", string.Empty ) );

		// Cell objects are created on the first build only and reused for later maps.
		if( FMapCell_Tbl == null ){
			FMapCell_Tbl = new GameObject[ 128, 128 ];
			for( int _y = 0; _y < 128; _y++ ){
				for( int _x = 0; _x < 128; _x++ ){
					GameObject _obj = new GameObject( string.Format( "MapCell{0}_{1}", _x, _y ) );
					SpriteRenderer _spr_renderer = _obj.AddComponent<SpriteRenderer>();
					_spr_renderer.sortingLayerName = "Default";
					_spr_renderer.sortingOrder = 0;
					_obj.AddComponent<BoxCollider2D>().size = new Vector2( 0.32f, 0.32f );
					_obj.AddComponent<TMapCell>();
					_obj.transform.SetParent( transform, false );
					// Rows count down from the top, so cell (3, 2) sits at (0.96, 40.32) and row
					// 127 sits at Y 0.32. This table is indexed [x, y], unlike the row-major byte
					// table.
					_obj.transform.localPosition = new Vector3( _x * 0.32f, ( 128 - _y ) * 0.32f, 0f );
					FMapCell_Tbl[ _x, _y ] = _obj;
				}
			}
		}

		for( int _y = 0; _y < 128; _y++ ){
			for( int _x = 0; _x < 128; _x++ ){
				int _no = FBin_Tbl[ _y * 128 + _x ];
				GameObject _obj = FMapCell_Tbl[ _x, _y ];
				_obj.GetComponent<TMapCell>().SprNo = _no;
				_obj.GetComponent<BoxCollider2D>().enabled = FSolid_List.Contains( _no );
			}
		}
	}

	private static int[] To_Ints( string _str )
	{
		// An empty string gives an empty array, and a non-numeric entry makes int.Parse throw
		// FormatException.
		if( _str.Length == 0 ){ return new int[0]; }
		string[] _strs = _str.Split( ',' );
		int[] _ary = new int[ _strs.Length ];
		for( int _i = 0; _i < _strs.Length; _i++ ){
			_ary[_i] = int.Parse( _strs[_i].Trim() );
		}
		return _ary;
	}

	//* x,y,x,y,... → {x, y} 的表
	private static int[,] To_Tbl( string _str )
	{
		int[] _ary = To_Ints( _str );
		// An odd count drops the last number: "1,2,3,4,5" gives {1,2},{3,4}, and an empty string
		// gives a 0 x 2 table.
		int[,] _tbl = new int[ _ary.Length / 2, 2 ];
		for( int _i = 0; _i < _ary.Length / 2; _i++ ){
			_tbl[ _i, 0 ] = _ary[ _i * 2 ];
			_tbl[ _i, 1 ] = _ary[ _i * 2 + 1 ];
		}
		return _tbl;
	}
}
