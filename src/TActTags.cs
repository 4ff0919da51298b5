/*
 * Keeps one scene-wide instance that rebuilds the map's teleport triggers from data rows with five
 * fields. Builder_Map first deactivates every pooled trigger, then takes pooled objects in order
 * or creates new ones with a 0.32 by 0.32 trigger collider. Each trigger is filled with its
 * position, destination map, tag and facing from fields 0 to 4. Awake must run before Instance is
 * used.
 */
using UnityEngine;
using System.Collections.Generic;

//* 地圖上的傳送點們：map/data/MapActTags 的 [MapN]，每行 編號=X,Y,地圖,標記,方向（一格大的觸發區）
public class TActTags : MonoBehaviour
{
	private static TActTags FInstance;
	public static TActTags Instance
	{
		get{ return FInstance; }
	}

	void Awake()
	{
		FInstance = this;
	}

	private List< TActTag > FActTag_Pool = new List< TActTag >();

	public void Builder_Map( int _mapno )
	{
		for( int _i = 0; _i < FActTag_Pool.Count; _i++ ){
			FActTag_Pool[_i].gameObject.SetActive( false );
		}

		List< TMapObject_Data > _list = TMapObject_Datas.Load( "map/data/MapActTags", _mapno, 5 );
		// The pool only grows. Pooled entries beyond the new row count stay inactive from the loop
		// above.
		for( int _i = 0; _i < _list.Count; _i++ ){
			TMapObject_Data _data = _list[_i];
			TActTag _tag;
			if( _i < FActTag_Pool.Count ){
				_tag = FActTag_Pool[_i];
			} else {
				GameObject _obj = new GameObject( "ActTag" );
				BoxCollider2D _collider = _obj.AddComponent<BoxCollider2D>();
				_collider.size = new Vector2( 0.32f, 0.32f );
				_collider.isTrigger = true;
				_tag = _obj.AddComponent<TActTag>();
				_obj.transform.SetParent( transform, false );
				FActTag_Pool.Add( _tag );
			}
			_tag.name = string.Format( "ActTag{0}", _data.Id );
			_tag.transform.localPosition = new Vector3( _data.Get_Float( 0 ), _data.Get_Float( 1 ), 0f );
			_tag.MoveTo_MapNo = _data.Get_Int( 2 );
			_tag.MoveTo_TagId = _data.Get_Int( 3 );
			_tag.MoveTo_RpgDir = _data.Get_Int( 4 );
			// A row hidden by Check_Show still takes up a pool slot.
			_tag.gameObject.SetActive( _data.Check_Show() );
		}
	}
}
