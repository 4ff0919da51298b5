/*
 * Singleton that rebuilds the current map's trigger areas from the MapAreas data. Builder_Map
 * hides every pooled area, reuses pool entries by index and creates new trigger objects only when
 * the map needs more; Get_MapArea then searches the rebuilt list by Id.
 */
using UnityEngine;
using System.Collections.Generic;

//* 地圖上的區域們：map/data/MapAreas 的 [MapN]，每行 編號=種類,X,Y,寬,高[,條件...]（X,Y 是中心）
public class TMapAreas : MonoBehaviour
{
	private static TMapAreas FInstance;
	public static TMapAreas Instance
	{
		get{ return FInstance; }
	}

	void Awake()
	{
		FInstance = this;
	}

	private List< TMapArea > FMapArea_Pool = new List< TMapArea >();
	private List< TMapArea > FMapArea_List = new List< TMapArea >();

	public void Builder_Map( int _mapno )
	{
		// The pool never shrinks: going from an 8-area map to a 5-area map reuses entries 0 to 4
		// and leaves entries 5 to 7 hidden.
		for( int _i = 0; _i < FMapArea_Pool.Count; _i++ ){
			FMapArea_Pool[_i].gameObject.SetActive( false );
		}
		FMapArea_List.Clear();

		List< TMapObject_Data > _list = TMapObject_Datas.Load( "map/data/MapAreas", _mapno, 5 );
		for( int _i = 0; _i < _list.Count; _i++ ){
			TMapObject_Data _data = _list[_i];
			TMapArea _area;
			if( _i < FMapArea_Pool.Count ){
				_area = FMapArea_Pool[_i];
			} else {
				GameObject _obj = new GameObject( "MapArea" );
				_obj.AddComponent<BoxCollider2D>().isTrigger = true;
				_area = _obj.AddComponent<TMapArea>();
				_obj.transform.SetParent( transform, false );
				FMapArea_Pool.Add( _area );
			}
			_area.name = string.Format( "MapArea{0}", _data.Id );
			_area.Id = _data.Id;
			// Fields are 0 type, 1 and 2 the center X and Y, 3 and 4 the box width and height.
			// Areas that fail Check_Show stay in the list but are inactive.
			_area.Type = _data.Get_Int( 0 );
			_area.transform.localPosition = new Vector3( _data.Get_Float( 1 ), _data.Get_Float( 2 ), 0f );
			_area.GetComponent<BoxCollider2D>().size = new Vector2( _data.Get_Float( 3 ), _data.Get_Float( 4 ) );
			_area.gameObject.SetActive( _data.Check_Show() );
			FMapArea_List.Add( _area );
		}
	}

	//* 目前地圖上編號 _id 的區域（收起來的也算），沒有則傳回 null
	public TMapArea Get_MapArea( int _id )
	{
		for( int _i = 0; _i < FMapArea_List.Count; _i++ ){
			if( FMapArea_List[_i].Id == _id ){
				return FMapArea_List[_i];
			}
		}
		return null;
	}
}
