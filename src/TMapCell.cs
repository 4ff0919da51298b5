/*
 * Grid cell whose sprite follows SprNo; a number outside the shared sprite array, or a missing
 * array, leaves the cell without a sprite.
 */
using UnityEngine;

//* 地圖的一格：SprNo 是圖塊編號（TAsset_Data.MapCell_Sprite_ary），擋路由 BoxCollider2D.enabled 決定
public class TMapCell : MonoBehaviour
{
	private int FSprNo;
	public int SprNo
	{
		get{ return FSprNo; }
		set
		{
			FSprNo = value;
			Sprite[] _ary = TAsset_Data.Instance.MapCell_Sprite_ary;
			GetComponent<SpriteRenderer>().sprite = ( _ary != null && FSprNo < _ary.Length ) ? _ary[FSprNo] : null;
		}
	}
}
