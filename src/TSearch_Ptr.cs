/*
 * A pointer sprite that, on Search, picks the nearest reachable actor, treasure, door or map event
 * inside a fan in front of the player, then flies toward it. Search builds a four-point polygon
 * from the player's position and angle. Each candidate must pass a point-in-polygon test and a
 * sampled line-of-sight check on a 128×128 grid. Search stores the chosen target and the start and
 * end points, then activates the object. Update moves and scales the sprite over a time based on
 * distance. On arrival it reports the target to TMap_Manger. With no target it shrinks back and
 * hides.
 */
using UnityEngine;
using System.Collections.Generic;

public class TSearch_Ptr : MonoBehaviour
{
	private static TSearch_Ptr FInstance;
	public static TSearch_Ptr Instance
	{
		get{ return FInstance; }
	}

	void Awake()
	{
		FInstance = this;
		FSelf_SpriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	private SpriteRenderer FSelf_SpriteRenderer;

	/// <summary>
	/// Despite the name, v is not rotated. The result is the point at distance r from v, in the
	/// direction given by degrees, counterclockwise from +x. For example, v = (0, 0), r = 1.92 and
	/// degrees = 90 give about (0, 1.92).
	/// </summary>
	public Vector2 Rotate( Vector2 v, float r, float degrees )
	{
		float _r = degrees * Mathf.Deg2Rad;
		
		float _sin = Mathf.Sin( _r );
		float _cos = Mathf.Cos( _r );
		
		float _tx = v.x;
		float _ty = v.y;
		
		return new Vector2( ( _tx + r * _cos ), ( _ty + r * _sin ) );
	}

	/// <summary>
	/// Same as the Vector2 overload, except that z is forced to 0.
	/// </summary>
	public Vector3 Rotate( Vector3 v, float r, float degrees )
	{
		float _r = degrees * Mathf.Deg2Rad;
		
		float _sin = Mathf.Sin( _r );
		float _cos = Mathf.Cos( _r );
		
		float _tx = v.x;
		float _ty = v.y;
		
		return new Vector3( ( _tx + r * _cos ), ( _ty + r * _sin ), 0f );
	}

	private Vector3[] FCheck_Rang_ary = new Vector3[ 4 ];

	/// <summary>
	/// Even-odd ray casting. For each edge that spans _p.y, the edge's x at that height is
	/// computed, and the result flips if _p lies to its left. An odd count of crossings means
	/// inside. The half-open y comparisons count a shared vertex once and skip horizontal edges,
	/// which also avoids dividing by zero. Example: square (0,0), (2,0), (2,2), (0,2) with p =
	/// (1,1) crosses only the x = 2 edge on its right, so the result is true.
	/// </summary>
	public bool Check_In_Range( Vector3[] _ary, Vector3 _p )
	{
		bool _Result = false;

		// _n starts at the last index so that the first edge joins the last vertex to the first.
		// The loop step "_n = _i++" keeps _n one vertex behind _i.
		int _n = _ary.Length - 1;
		for( int _i = 0; _i < _ary.Length; _n = _i++ ){
			if( ( ( _ary[_i].y <= _p.y ) && ( _p.y < _ary[_n].y ) ) || ( ( _ary[_n].y <= _p.y ) && ( _p.y < _ary[_i].y ) ) ){
				if( _p.x < ( ( _ary[_n].x - _ary[_i].x ) * ( _p.y - _ary[_i].y ) / ( _ary[_n].y - _ary[_i].y ) + _ary[_i].x ) ){
					_Result = !_Result;
				}
			}
		}
		return _Result;
	}

	public void Search()
	{
		FSearch_Time1 = 0f;
		FSearch_Angle = TPlayer.Instance.Rpg_Angle;
		FSearch_Status = 1;

		// The source sits 0.24 above the player. Actor targets get the same raise further down.
		FSour_vec3 = TPlayer.Instance.Position + new Vector3( 0f, 0.24f, 0f );
		FCheck_Rang_ary[0] = FSour_vec3;
		// The three outer points lie 1.92 away at Rpg_Angle + 30, + 90 and + 150 degrees. With the
		// source as apex, they form a quadrilateral that approximates a 120° wedge. An angle of 0
		// opens the wedge toward +y.
		FCheck_Rang_ary[1] = Rotate( FSour_vec3, 1.92f, FSearch_Angle - 60f + 90f );
		FCheck_Rang_ary[2] = Rotate( FSour_vec3, 1.92f, FSearch_Angle + 90f );
		FCheck_Rang_ary[3] = Rotate( FSour_vec3, 1.92f, FSearch_Angle + 60f + 90f );

		// The list is cleared so that targets from an earlier search do not carry over.
		FTarget_List.Clear();

		TActor _actor;
		float _distance;
		int _n;
		bool _b;
		Vector3 _v;
		int _x, _y;
		TMapCell _cell;

		for( int _i = 0; _i < TActors.Instance.Actor_List.Count; _i++ ){
			_actor = TActors.Instance.Actor_List[_i];
			if( !_actor.gameObject.activeSelf ){ continue; }
			// Actors flagged as Event are skipped here. The other three candidate kinds have no
			// such filter.
			if( _actor.Event ){ continue; }

			if( !Check_In_Range( FCheck_Rang_ary, _actor.transform.position ) ){ continue; }

			// Line of sight is sampled about every 0.32 units, which is one grid cell given the
			// division by 0.32 below. Only interior samples j = 1.._n-1 are tested, so the cells
			// at both ends never block. Distance 1.0 gives _n = 4, with samples at 0.25, 0.5 and
			// 0.75 of the way.
			_n = Mathf.CeilToInt( Vector3.Distance( FSour_vec3, _actor.transform.position ) / 0.32f );
			_b = true;
			for( int _j = 1; _j < _n; _j++ ){
				_v = Vector3.Lerp( FSour_vec3, _actor.transform.position, (float)_j / (float)_n );
				_x = Mathf.RoundToInt( _v.x / 0.32f );
				// Rows are flipped, so row = 128 − round(y / 0.32) and a higher world y gives a
				// lower row. A sample that falls off the grid counts as blocked. It also stops
				// before MapCell_Tbl is indexed.
				_y = 128 - Mathf.RoundToInt( _v.y / 0.32f );
				if( _x < 0 || _x >= 128 || _y < 0 || _y >= 128 ){ _b = false; break; }
				// A sample is blocked if the top layer reports a search collider at the cell, or
				// if the base cell's sprite number is flagged.
				if( TMapTops.Instance.Check_Search_Collider2D( _x, _y ) ){ 	_b = false; break; }
				_cell = TMapCells.Instance.MapCell_Tbl[ _x, _y ].GetComponent< TMapCell >();
				if( TMapCells.Instance.Check_Search_Collider2D( _cell.SprNo ) ){ 	_b = false; break; }
			}
			if( _b ){ FTarget_List.Add( _actor.gameObject ); }
		}

		TMapTreasure _mapTreasure;
		// Treasures, doors and events go through the same range and line-of-sight steps as actors.
		for( int _i = 0; _i < TMapTreasures.Instance.MapTreasure_List.Count; _i++ ){
			_mapTreasure = TMapTreasures.Instance.MapTreasure_List[_i];
			if( !_mapTreasure.gameObject.activeSelf ){ continue; }

			if( !Check_In_Range( FCheck_Rang_ary, _mapTreasure.transform.position ) ){ continue; }

			_n = Mathf.CeilToInt( Vector3.Distance( FSour_vec3, _mapTreasure.transform.position ) / 0.32f );
			_b = true;
			for( int _j = 1; _j < _n; _j++ ){
				_v = Vector3.Lerp( FSour_vec3, _mapTreasure.transform.position, (float)_j / (float)_n );
				_x = Mathf.RoundToInt( _v.x / 0.32f );
				_y = 128 - Mathf.RoundToInt( _v.y / 0.32f );
				if( _x < 0 || _x >= 128 || _y < 0 || _y >= 128 ){ _b = false; break; }
				if( TMapTops.Instance.Check_Search_Collider2D( _x, _y ) ){ 	_b = false; break; }
				_cell = TMapCells.Instance.MapCell_Tbl[ _x, _y ].GetComponent< TMapCell >();
				if( TMapCells.Instance.Check_Search_Collider2D( _cell.SprNo ) ){ 	_b = false; break; }
			}
			if( _b ){ FTarget_List.Add( _mapTreasure.gameObject ); }
		}

		TMapDoor _mapDoor;
		for( int _i = 0; _i < TMapDoors.Instance.MapDoor_List.Count; _i++ ){
			_mapDoor = TMapDoors.Instance.MapDoor_List[_i];
			if( !_mapDoor.gameObject.activeSelf ){ continue; }

			if( !Check_In_Range( FCheck_Rang_ary, _mapDoor.transform.position ) ){ continue; }

			_n = Mathf.CeilToInt( Vector3.Distance( FSour_vec3, _mapDoor.transform.position ) / 0.32f );
			_b = true;
			for( int _j = 1; _j < _n; _j++ ){
				_v = Vector3.Lerp( FSour_vec3, _mapDoor.transform.position, (float)_j / (float)_n );
				_x = Mathf.RoundToInt( _v.x / 0.32f );
				_y = 128 - Mathf.RoundToInt( _v.y / 0.32f );
				if( _x < 0 || _x >= 128 || _y < 0 || _y >= 128 ){ _b = false; break; }
				if( TMapTops.Instance.Check_Search_Collider2D( _x, _y ) ){ 	_b = false; break; }
				_cell = TMapCells.Instance.MapCell_Tbl[ _x, _y ].GetComponent< TMapCell >();
				if( TMapCells.Instance.Check_Search_Collider2D( _cell.SprNo ) ){ 	_b = false; break; }
			}
			if( _b ){ FTarget_List.Add( _mapDoor.gameObject ); }
		}

		TMapEvent _mapEvent;
		for( int _i = 0; _i < TMapEvents.Instance.MapEvent_List.Count; _i++ ){
			_mapEvent = TMapEvents.Instance.MapEvent_List[_i];
			if( !_mapEvent.gameObject.activeSelf ){ continue; }

			if( !Check_In_Range( FCheck_Rang_ary, _mapEvent.transform.position ) ){ continue; }

			if( (int)TGameData.Instance.MapNo == 0 ){
				if( _mapEvent.Id == 2 ){
					if( _mapEvent.Type == 0 ){ continue; }
				}
			}

			_n = Mathf.CeilToInt( Vector3.Distance( FSour_vec3, _mapEvent.transform.position ) / 0.32f );
			_b = true;
			for( int _j = 1; _j < _n; _j++ ){
				_v = Vector3.Lerp( FSour_vec3, _mapEvent.transform.position, (float)_j / (float)_n );
				_x = Mathf.RoundToInt( _v.x / 0.32f );
				_y = 128 - Mathf.RoundToInt( _v.y / 0.32f );
				if( _x < 0 || _x >= 128 || _y < 0 || _y >= 128 ){ _b = false; break; }
				if( TMapTops.Instance.Check_Search_Collider2D( _x, _y ) ){ 	_b = false; break; }
				_cell = TMapCells.Instance.MapCell_Tbl[ _x, _y ].GetComponent< TMapCell >();
				if( TMapCells.Instance.Check_Search_Collider2D( _cell.SprNo ) ){ 	_b = false; break; }
			}
			if( _b ){ FTarget_List.Add( _mapEvent.gameObject ); }
		}

		// The winner is the candidate nearest the player's transform, not the raised source. -1
		// marks "none yet". On a tie the earlier entry stays, so order goes actors, treasures,
		// doors, then events.
		FSearch_Target = null;
		float _min = -1f;
		for( int _i = 0; _i < FTarget_List.Count; _i++ ){
			_distance = Vector3.Distance( TPlayer.Instance.transform.position, FTarget_List[_i].transform.position );
			if( ( _min == -1f )||( _distance < _min ) ){
				_min = _distance;
				FSearch_Target = FTarget_List[_i];
			}
		}

		if( FSearch_Target == null ){
			// With no target the pointer still flies to the middle point of the fan. Update then
			// retracts it.
			FDest_vec3 = Rotate( FSour_vec3, 1.92f, FSearch_Angle + 90f );
		} else {
			FDest_vec3 = FSearch_Target.transform.position;
			if( FSearch_Target.GetComponent<TActor>() != null ){ FDest_vec3 += new Vector3( 0f, 0.24f, 0f ); }
		}
		FSelf_SpriteRenderer.transform.position = FSour_vec3;
		// The pointer travels 10 units per second. For example, a distance of 1.92 takes 0.192 s.
		FSearch_Time0 = Vector2.Distance( FSour_vec3, FDest_vec3 ) / 10f;
		// The object is activated last, so Update starts from the state set above.
		gameObject.SetActive( true );
	}

	private Vector3 FSour_vec3;
	private Vector3 FDest_vec3;
	private float FSearch_Time0;
	private float FSearch_Time1;
	private float FSearch_Angle;
	/// <summary>
	/// The value -1 is also used here, and means shrinking back after a search that found nothing.
	/// </summary>
	private int FSearch_Status;	// 0 - 非表示, 1 - 検索中
	private GameObject FSearch_Target;
	private List< GameObject > FTarget_List = new List< GameObject >();

	public void Hiden()
	{
		gameObject.SetActive( false );
	}

	/// <summary>
	/// Hides the pointer on its first frame. Awake has already set Instance, so Search can show it
	/// again.
	/// </summary>
	void Start()
	{
		Hiden();
	}

	void Update()
	{
		if( FSearch_Status > 0 ){
			FSearch_Time1 += Time.deltaTime;
			// Clamping makes the last frame land exactly on Time0, which the equality test below
			// depends on. The scale grows from 0.5 to 1 along the way.
			if( FSearch_Time1 > FSearch_Time0 ){ FSearch_Time1 = FSearch_Time0; }
			transform.localScale = Vector3.Lerp( Vector3.one * 0.5f, Vector3.one * 1f, FSearch_Time1 / FSearch_Time0 );
			transform.position = Vector3.Lerp( FSour_vec3, FDest_vec3, FSearch_Time1 / FSearch_Time0 );
			if( FSearch_Time1 == FSearch_Time0 ){
				if( FSearch_Target == null ){
					FSearch_Status = -1;
				} else {
					// This branch sets the status to 0 without calling Hiden, so the pointer stays
					// shown at the target.
					TMap_Manger.Instance.OnRpg_Search( FSearch_Target );
					FSearch_Status = 0;
				}
			}
		}
		// When set to -1 above, this block runs in the same frame. It plays the motion backwards
		// to the source, then hides the pointer.
		if( FSearch_Status < 0 ){
			FSearch_Time1 -= Time.deltaTime;
			if( FSearch_Time1 < 0 ){ FSearch_Time1 = 0f; }
			transform.localScale = Vector3.Lerp( Vector3.one * 0.5f, Vector3.one * 1f, FSearch_Time1 / FSearch_Time0 );
			transform.position = Vector3.Lerp( FSour_vec3, FDest_vec3, FSearch_Time1 / FSearch_Time0 );
			if( FSearch_Time1 == 0f ){
				FSearch_Status = 0;
				Hiden();
			}
		}
	}

	/// <summary>
	/// In the editor, outlines the fan built by the most recent Search.
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		Gizmos.color = Color.yellow;
		Gizmos.DrawLine( FCheck_Rang_ary[0], FCheck_Rang_ary[1] );
		Gizmos.DrawLine( FCheck_Rang_ary[1], FCheck_Rang_ary[2] );
		Gizmos.DrawLine( FCheck_Rang_ary[2], FCheck_Rang_ary[3] );
		Gizmos.DrawLine( FCheck_Rang_ary[3], FCheck_Rang_ary[0] );
	}
}
