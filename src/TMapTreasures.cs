/*
 * Caches treasure data per map number and lays out treasure objects under this transform for one
 * map at a time. Get_MapTreasure_Datas loads a map's data on first request and keeps it.
 * Update_MapTreasure_Datas replaces a cached entry. Builder_Map gathers the child TMapTreasure
 * components once and hides them all. It then reuses inactive ones, or instantiates new ones from
 * a resource prefab, for each data entry. Get_MapTreasure reads the list that Builder_Map fills.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TMapTreasures : MonoBehaviour
{
	private Dictionary< int, TMapTreasure_Datas > FMapTreasure_Dict;
	private static TMapTreasures FInstance;
	
	public static TMapTreasures Instance
	{
		get{ return FInstance; }
	}

	void Awake()
	{
		FInstance = this;
	}

	void Start ()
	{

	}

	void Update ()
	{

	}

	public TMapTreasure_Datas Get_MapTreasure_Datas( int _mapno )
	{
		// Every public method creates the dictionary lazily, because any of them may be the first
		// to be called.
		if( FMapTreasure_Dict == null ){ FMapTreasure_Dict = new Dictionary< int, TMapTreasure_Datas >(); }
		TMapTreasure_Datas _datas;
		// On a miss the data is loaded and stored. Later calls for the same map return that same
		// object, so changes made to it stay in the cache.
		if( !FMapTreasure_Dict.TryGetValue( _mapno, out _datas ) ){
			_datas = new TMapTreasure_Datas();
			_datas.Load( _mapno );
			FMapTreasure_Dict.Add( _mapno, _datas );
		}
		return _datas;
	}

	public void Update_MapTreasure_Datas( int _mapno, TMapTreasure_Datas _datas )
	{
		if( FMapTreasure_Dict == null ){ FMapTreasure_Dict = new Dictionary< int, TMapTreasure_Datas >(); }
		if( FMapTreasure_Dict.ContainsKey( _mapno ) ){
			FMapTreasure_Dict[ _mapno ] = _datas;
		} else {
			FMapTreasure_Dict.Add( _mapno, _datas );
		}
	}

	private List< TMapTreasure > FMapTreasure_List;
	public List< TMapTreasure > MapTreasure_List{ get{ return FMapTreasure_List; } }

	private TMapTreasure FMapTreasure_prefab;

	public void Builder_Map( int _mapno )
	{
		if( FMapTreasure_Dict == null ){ FMapTreasure_Dict = new Dictionary< int, TMapTreasure_Datas >(); }

		// Children are scanned only on the first build. Objects instantiated later are appended to
		// the list, so it keeps covering every treasure object.
		if( FMapTreasure_List == null ){
			FMapTreasure_List = new List< TMapTreasure >();
			Transform _child;
			TMapTreasure _mapTreasure;
			for( int _i = 0; _i < transform.childCount; _i++ ){
				_child = transform.GetChild( _i );
				_mapTreasure = _child.GetComponent<TMapTreasure>();
				if( _mapTreasure != null ){ FMapTreasure_List.Add( _mapTreasure ); }
			}
		}
		// Hiding everything first turns every object into a free slot for the search below, which
		// treats an inactive object as unused.
		for( int _i = 0; _i < FMapTreasure_List.Count; _i++ ){
			FMapTreasure_List[_i].gameObject.SetActive( false );
		}

		TMapTreasure_Data _data;

		var _datas = Get_MapTreasure_Datas( _mapno );
		// ElementAt walks the dictionary values from the start on each call. Entries are placed in
		// the dictionary's enumeration order.
		int _n = _datas.Dict.Values.Count;
		for( int _i = 0; _i < _n; _i++ ){
			_data = _datas.Dict.Values.ElementAt( _i );
			// The game-data condition is checked only in play mode. Outside play mode every entry
			// is placed.
			if( Application.isPlaying ){
				if( (int)TGameData.Instance.MapNo == 16 ){
					if( TGameData.Instance.Get_Events_Flag( 7 ) != 1 ){
						if( _data.Id == 2 ){ continue; }
					}
				}
			}
			TMapTreasure _mapTreasure = null;
			for( int _j = 0; _j < FMapTreasure_List.Count; _j++ ){
				if( !FMapTreasure_List[_j].gameObject.activeSelf ){
					_mapTreasure = FMapTreasure_List[_j];
					break;
				}
			}
			// When no inactive object is left, the prefab is loaded from Resources on first need,
			// then reused for every later instantiation.
			if( _mapTreasure == null ){
				if( FMapTreasure_prefab == null ){
					FMapTreasure_prefab = Resources.Load< TMapTreasure >( "map/MapTreasure" );
				}
				_mapTreasure = Instantiate( FMapTreasure_prefab ) as TMapTreasure;
				// Parenting makes the localPosition set below relative to this transform.
				_mapTreasure.transform.SetParent( transform );

				FMapTreasure_List.Add( _mapTreasure );
			}
			_mapTreasure.Id = _data.Id;
			_mapTreasure.Name = _data.Name;
			_mapTreasure.Get_Item = _data.Get_Item;
			_mapTreasure.Get_Gold = _data.Get_Gold;
			_mapTreasure.Get_Poisoning = _data.Get_Poisoning;
			_mapTreasure.transform.localPosition = new Vector3( _data.X, _data.Y, 0 );
			_mapTreasure.Init();
		}
	}

	/// <summary>
	/// Scans the whole list, including inactive objects, and returns the first one whose Id
	/// matches, or null. FMapTreasure_List stays null until Builder_Map has run.
	/// </summary>
	public TMapTreasure Get_MapTreasure( int _id )
	{
		TMapTreasure _mapTreasure = null;
		for( int _i = 0; _i < FMapTreasure_List.Count; _i++ ){
			_mapTreasure = FMapTreasure_List[_i];
			if( _mapTreasure.Id == _id ){
				break;
			}
			_mapTreasure = null;
		}
		return _mapTreasure;
	}
}
