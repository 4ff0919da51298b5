/*
 * Holds one map's treasure rows, read through TMapObject_Datas.Load with six values per row and
 * keyed by Id.
 */
using UnityEngine;
using System.Collections.Generic;

//* 一個寶箱的資料
public class TMapTreasure_Data
{
	public int Id;
	public string Name;
	public int Get_Item;
	public int Get_Gold;
	public int Get_Poisoning;
	public float X;
	public float Y;
}

//* 一張地圖的寶箱：map/data/MapTreasures 的 [MapN]，每行 編號=名稱,道具,金錢,中毒,X,Y（編號 1 ~ 99）
public class TMapTreasure_Datas
{
	public Dictionary< int, TMapTreasure_Data > Dict = new Dictionary< int, TMapTreasure_Data >();

	public void Load( int _mapno )
	{
		// Cleared first, so loading another map replaces the rows instead of merging them.
		Dict.Clear();
		List< TMapObject_Data > _list = TMapObject_Datas.Load( "map/data/MapTreasures", _mapno, 6 );
		for( int _i = 0; _i < _list.Count; _i++ ){
			TMapObject_Data _row = _list[_i];
			TMapTreasure_Data _data = new TMapTreasure_Data();
			_data.Id = _row.Id;
			// Value 0 is kept as text, while values 1 to 5 are parsed as numbers.
			_data.Name = _row.Values[0];
			_data.Get_Item = _row.Get_Int( 1 );
			_data.Get_Gold = _row.Get_Int( 2 );
			_data.Get_Poisoning = _row.Get_Int( 3 );
			_data.X = _row.Get_Float( 4 );
			_data.Y = _row.Get_Float( 5 );
			// Dictionary.Add throws if two rows share an Id.
			Dict.Add( _data.Id, _data );
		}
	}
}
