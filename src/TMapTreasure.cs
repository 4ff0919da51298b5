/*
 * A placed chest: Init shows it with a 0.32-unit collider and the open or closed sprite, from the
 * opened state kept in TGameData under Id, and Open records it as opened and switches the sprite.
 */
using UnityEngine;

//* 寶箱（Resources map/MapTreasure 的 prefab，TMapTreasures 依地圖資料放置）
public class TMapTreasure : MonoBehaviour
{
	public int Id;
	public string Name;
	public int Get_Item;		// 道具編號（100 以上是武器 -100）
	public int Get_Gold;
	public int Get_Poisoning;

	//* 顯示：打開過的或關著的
	public void Init()
	{
		gameObject.SetActive( true );
		GetComponent<BoxCollider2D>().size = new Vector2( 0.32f, 0.32f );
		Update_Sprite( TGameData.Instance.Get_MapTreasure_Opened( Id ) );
	}

	//* 打開（記錄在 TGameData）
	public void Open()
	{
		TGameData.Instance.Set_MapTreasure_Opened( Id, true );
		Update_Sprite( true );
	}

	private void Update_Sprite( bool _opened )
	{
		GetComponent<SpriteRenderer>().sprite = Resources.Load< Sprite >( _opened ? "map/MapTreasure_1" : "map/MapTreasure_0" );
	}
}
