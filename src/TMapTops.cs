/*
 * Builds the top layer of a map from rectangles of cells, and answers whether a given cell has a
 * top. Builder_Map first hides every pooled sprite and clears the 128 by 128 table. It then marks
 * each covered cell and places a sprite on it, reusing renderers in order and creating one only
 * when the pool runs short.
 */
using UnityEngine;
using System.Collections.Generic;

//* 地圖的上層（屋頂、樹頂）：map/data/MapCells 的 [MapN] TopN=x0,y0,x1,y1（格子座標，y 從上面算，含兩端）
public class TMapTops : MonoBehaviour
{
	private static TMapTops FInstance;
	public static TMapTops Instance
	{
		get{ return FInstance; }
	}

	void Awake()
	{
		FInstance = this;
	}

	//* [x, y] == 1 表示有上層
	private byte[,] FBin_Tbl = new byte[ 128, 128 ];
	public byte[,] Bin_Tbl
	{
		get{ return FBin_Tbl; }
	}

	private List< SpriteRenderer > FTop_Pool = new List< SpriteRenderer >();

	//* 上層擋住視線與傳送
	public bool Check_Search_Collider2D( int _x, int _y )
	{
		return FBin_Tbl[ _x, _y ] == 1;
	}

	public void Builder_Map( int _mapno )
	{
		for( int _i = 0; _i < FTop_Pool.Count; _i++ ){
			FTop_Pool[_i].gameObject.SetActive( false );
		}
		System.Array.Clear( FBin_Tbl, 0, FBin_Tbl.Length );

		IniFile _ini = TMapObject_Datas.Get_Ini( "map/data/MapCells" );
		string _section = string.Format( "Map{0}", _mapno );
		int _n = 0;
		// Keys Top1 to Top99 are tried. A missing key or one without four values is skipped, so
		// gaps in the numbering are allowed.
		for( int _i = 1; _i < 100; _i++ ){
			string[] _strs = _ini.GetValue_AsString( _section, "Top" + _i, string.Empty ).Split( ',' );
			if( _strs.Length != 4 ){ continue; }
			int _x0 = int.Parse( _strs[0] ), _y0 = int.Parse( _strs[1] ), _x1 = int.Parse( _strs[2] ), _y1 = int.Parse( _strs[3] );
			// Both ends are included: Top1=2,3,4,3 marks cells (2,3), (3,3) and (4,3).
			for( int _y = _y0; _y <= _y1; _y++ ){
				for( int _x = _x0; _x <= _x1; _x++ ){
					FBin_Tbl[ _x, _y ] = 1;
					SpriteRenderer _spr_renderer;
					if( _n < FTop_Pool.Count ){
						_spr_renderer = FTop_Pool[_n];
					} else {
						GameObject _obj = new GameObject( "MapTop" );
						_spr_renderer = _obj.AddComponent<SpriteRenderer>();
						_spr_renderer.sortingLayerName = "Default";
						_spr_renderer.sortingOrder = 50;
						_obj.transform.SetParent( transform, false );
						FTop_Pool.Add( _spr_renderer );
					}
					_n++;
					Sprite[] _ary = TAsset_Data.Instance.MapCell_Sprite_ary;
					int _no = ( _x % 2 == 0 ) ? 175 : 148;
					_spr_renderer.sprite = ( _ary != null && _no < _ary.Length ) ? _ary[_no] : null;
					// Cells are 0.32 units wide and rows are flipped, so row 0 sits at y 40.96 and
					// row 127 at y 0.32.
					_spr_renderer.transform.localPosition = new Vector3( _x * 0.32f, ( 128 - _y ) * 0.32f, 0f );
					_spr_renderer.gameObject.SetActive( true );
				}
			}
		}
	}
}
