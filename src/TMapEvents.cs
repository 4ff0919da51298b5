/*
 * Singleton that rebuilds the current map's examinable objects from the MapEvents data, using the
 * same index-reused pool as the doors and areas, and exposes the result through MapEvent_List.
 * Each entry gets a one-cell collider and draws above the tiles.
 */
using UnityEngine;
using System.Collections.Generic;

//* 地圖上可以調查的東西：map/data/MapEvents 的 [MapN]，每行 編號=種類,X,Y[,條件...]（一格大，擋住去路）
public class TMapEvents : MonoBehaviour
{
	private static TMapEvents FInstance;
	public static TMapEvents Instance
	{
		get{ return FInstance; }
	}

	void Awake()
	{
		FInstance = this;
	}

	private List< TMapEvent > FMapEvent_Pool = new List< TMapEvent >();

	//* 目前地圖的
	private List< TMapEvent > FMapEvent_List = new List< TMapEvent >();
	public List< TMapEvent > MapEvent_List
	{
		get{ return FMapEvent_List; }
	}

	public void Builder_Map( int _mapno )
	{
		for( int _i = 0; _i < FMapEvent_Pool.Count; _i++ ){
			// Pooled objects beyond the new map's count stay hidden because the pool never
			// shrinks.
			FMapEvent_Pool[_i].gameObject.SetActive( false );
		}
		FMapEvent_List.Clear();

		List< TMapObject_Data > _list = TMapObject_Datas.Load( "map/data/MapEvents", _mapno, 3 );
		for( int _i = 0; _i < _list.Count; _i++ ){
			TMapObject_Data _data = _list[_i];
			TMapEvent _event;
			if( _i < FMapEvent_Pool.Count ){
				_event = FMapEvent_Pool[_i];
			} else {
				GameObject _obj = new GameObject( "MapEvent" );
				SpriteRenderer _spr_renderer = _obj.AddComponent<SpriteRenderer>();
				_spr_renderer.sortingLayerName = "Default";
				_spr_renderer.sortingOrder = 5;
				_obj.AddComponent<BoxCollider2D>().size = new Vector2( 0.32f, 0.32f );
				_event = _obj.AddComponent<TMapEvent>();
				_obj.transform.SetParent( transform, false );
				FMapEvent_Pool.Add( _event );
			}
			_event.name = string.Format( "MapEvent{0}", _data.Id );
			_event.Id = _data.Id;
			_event.Type = _data.Get_Int( 0 );
			_event.transform.localPosition = new Vector3( _data.Get_Float( 1 ), _data.Get_Float( 2 ), 0f );
			// The sprite is chosen by event Id, not by Type. Resources.Load returns null when no
			// such sprite exists, which leaves the object invisible but still collidable.
			_event.GetComponent<SpriteRenderer>().sprite = Resources.Load< Sprite >( string.Format( "map/MapEvent{0}", _event.Id ) );
			// Entries that fail Check_Show remain in MapEvent_List while inactive.
			_event.gameObject.SetActive( _data.Check_Show() );
			FMapEvent_List.Add( _event );
		}
	}
}
