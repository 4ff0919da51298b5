/*
 * Singleton that rebuilds the current map's doors from the MapDoors data, using the same
 * index-reused pool as the areas, and keeps them in MapDoor_List for lookup by Id or by grid cell.
 * Doors draw above the tiles (order 5 against 0) and block with a one-cell collider.
 */
using UnityEngine;
using System.Collections.Generic;

//* 地圖上的門們：map/data/MapDoors 的 [MapN]，每行 編號=種類,X,Y[,條件...]（一格大，擋住去路）
public class TMapDoors : MonoBehaviour
{
	private static TMapDoors FInstance;
	public static TMapDoors Instance
	{
		get{ return FInstance; }
	}

	void Awake()
	{
		FInstance = this;
	}

	private List< TMapDoor > FMapDoor_Pool = new List< TMapDoor >();

	//* 目前地圖的門
	private List< TMapDoor > FMapDoor_List = new List< TMapDoor >();
	public List< TMapDoor > MapDoor_List
	{
		get{ return FMapDoor_List; }
	}

	public void Builder_Map( int _mapno )
	{
		for( int _i = 0; _i < FMapDoor_Pool.Count; _i++ ){
			FMapDoor_Pool[_i].gameObject.SetActive( false );
		}
		FMapDoor_List.Clear();

		List< TMapObject_Data > _list = TMapObject_Datas.Load( "map/data/MapDoors", _mapno, 3 );
		for( int _i = 0; _i < _list.Count; _i++ ){
			TMapObject_Data _data = _list[_i];
			TMapDoor _door;
			if( _i < FMapDoor_Pool.Count ){
				_door = FMapDoor_Pool[_i];
			} else {
				GameObject _obj = new GameObject( "MapDoor" );
				SpriteRenderer _spr_renderer = _obj.AddComponent<SpriteRenderer>();
				_spr_renderer.sortingLayerName = "Default";
				_spr_renderer.sortingOrder = 5;
				_obj.AddComponent<BoxCollider2D>().size = new Vector2( 0.32f, 0.32f );
				_door = _obj.AddComponent<TMapDoor>();
				_obj.transform.SetParent( transform, false );
				FMapDoor_Pool.Add( _door );
			}
			_door.name = string.Format( "MapDoor{0}", _data.Id );
			_door.Id = _data.Id;
			_door.Type = _data.Get_Int( 0 );
			_door.transform.localPosition = new Vector3( _data.Get_Float( 1 ), _data.Get_Float( 2 ), 0f );
			_door.gameObject.SetActive( _data.Check_Show() );
			// Init runs after activation for every door, hidden or not, so a reused door comes
			// back closed with its collider on.
			_door.Init();
			FMapDoor_List.Add( _door );
		}
	}

	//* 目前地圖上編號 _id 的門，沒有則傳回 null
	public TMapDoor Get_Door( int _id )
	{
		for( int _i = 0; _i < FMapDoor_List.Count; _i++ ){
			if( FMapDoor_List[_i].Id == _id ){
				return FMapDoor_List[_i];
			}
		}
		return null;
	}

	//* 格子 (_x, _y) 上有關著的門
	public bool Check_Search_Collider2D( int _x, int _y )
	{
		for( int _i = 0; _i < FMapDoor_List.Count; _i++ ){
			TMapDoor _door = FMapDoor_List[_i];
			if( !_door.gameObject.activeSelf ){ continue; }
			Vector3 _pos = _door.transform.localPosition;
			// Converts the local position back to a grid cell by inverting the placement in
			// TMapCells, so a door at (0.96, 40.32) is cell (3, 128 - 126 = 2). Opened and hidden
			// doors are inactive and skipped.
			if( Mathf.RoundToInt( _pos.x / 0.32f ) == _x && 128 - Mathf.RoundToInt( _pos.y / 0.32f ) == _y ){
				return true;
			}
		}
		return false;
	}
}
