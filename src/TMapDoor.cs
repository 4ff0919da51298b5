/*
 * Loads door sprites from Resources by Type, with suffix _0 for closed and _1 for open. Open frees
 * the passage at once and hides the door after 0.5 s, while Init stops that pending hide and
 * restores the closed state.
 */
using UnityEngine;
using System.Collections;

//* 地圖上的門：Type 是門的種類（地城地圖的圖示），打開後消失
public class TMapDoor : MonoBehaviour
{
	public int Id;
	public int Type;

	//* 關著的門
	public void Init()
	{
		StopAllCoroutines();
		GetComponent<SpriteRenderer>().sprite = Resources.Load< Sprite >( string.Format( "map/MapDoor{0}_0", Type ) );
		GetComponent<BoxCollider2D>().enabled = true;
	}

	//* 打開：開門的圖，一會兒後消失
	public void Open()
	{
		GetComponent<SpriteRenderer>().sprite = Resources.Load< Sprite >( string.Format( "map/MapDoor{0}_1", Type ) );
		GetComponent<BoxCollider2D>().enabled = false;
		StartCoroutine( OnCoroutine_Open() );
	}

	private IEnumerator OnCoroutine_Open()
	{
		yield return new WaitForSeconds( 0.5f );
		gameObject.SetActive( false );
	}
}
