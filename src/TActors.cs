/*
 * Keeps one scene-wide instance that rebuilds the current map's NPCs from data rows with four
 * required fields: sprite, x, y and facing. Builder_Map deactivates every pooled actor and clears
 * the current list. It then reuses pooled actors in order or creates new ones, so the pool only
 * grows. Get_Actor searches only the current list, in list order.
 */
using UnityEngine;
using System.Collections.Generic;

//* 地圖上的 NPC 們：map/data/MapActors 的 [MapN]，每行 編號=圖,X,Y,方向[,選項...]
public class TActors : MonoBehaviour
{
	private static TActors FInstance;
	public static TActors Instance
	{
		get{ return FInstance; }
	}

	void Awake()
	{
		FInstance = this;
	}

	//* 建立過的 NPC（換地圖時重複使用）
	private List< TActor > FActor_Pool = new List< TActor >();

	//* 目前地圖的 NPC
	private List< TActor > FActor_List = new List< TActor >();
	public List< TActor > Actor_List
	{
		get{ return FActor_List; }
	}

	public void Builder_Map( int _mapno )
	{
		for( int _i = 0; _i < FActor_Pool.Count; _i++ ){
			FActor_Pool[_i].gameObject.SetActive( false );
		}
		FActor_List.Clear();

		List< TMapObject_Data > _list = TMapObject_Datas.Load( "map/data/MapActors", _mapno, 4 );
		for( int _i = 0; _i < _list.Count; _i++ ){
			TMapObject_Data _data = _list[_i];
			TActor _actor;
			if( _i < FActor_Pool.Count ){
				_actor = FActor_Pool[_i];
			} else {
				GameObject _obj = new GameObject( "Actor" );
				_actor = _obj.AddComponent<TActor>();
				_obj.transform.SetParent( transform, false );
				FActor_Pool.Add( _actor );
			}
			_actor.name = string.Format( "Actor{0}", _data.Id );
			_actor.Id = _data.Id;
			_actor.Event = _data.Check_Event();
			_actor.transform.localPosition = new Vector3( _data.Get_Float( 1 ), _data.Get_Float( 2 ), 0f );
			// Facing codes 0, 2 and 6 map to up, right and left. Any other value, 4 included,
			// means down.
			switch( _data.Get_Int( 3 ) ){
				case 0: _actor.Move_Type = TActor.TMove_Type.Idle_Up; break;
				case 2: _actor.Move_Type = TActor.TMove_Type.Idle_Right; break;
				case 6: _actor.Move_Type = TActor.TMove_Type.Idle_Left; break;
				default: _actor.Move_Type = TActor.TMove_Type.Idle_Down; break;
			}
			// Init must come after the Move_Type and SprNo assignments, because Init turns the
			// facing into the shown sprite and re-activates the object.
			_actor.SprNo = _data.Get_Int( 0 );
			_actor.Init();
			// Hiding comes after Init because Init always activates the object.
			if( !_data.Check_Show() ){ _actor.Hiden(); }
			FActor_List.Add( _actor );
		}
	}

	//* 目前地圖上編號 _id 的 NPC（隱藏的也算），沒有則傳回 null
	public TActor Get_Actor( int _id )
	{
		for( int _i = 0; _i < FActor_List.Count; _i++ ){
			if( FActor_List[_i].Id == _id ){
				return FActor_List[_i];
			}
		}
		return null;
	}
}
