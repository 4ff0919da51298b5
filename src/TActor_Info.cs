/*
 * Shows one of three head-icon sprites above a character. Create builds an inactive child 0.48
 * units above the parent, drawn at sorting order 20 so it sits over the order-10 actor body. Each
 * Display_ method loads its sprite from Resources by number and activates the child, and Hiden
 * deactivates it.
 */
using UnityEngine;

//* 角色頭上的提示（說話中、驚嘆號、被打倒）：主角 (TPlayer) 與 NPC (TActor) 的 Actor_Info
public class TActor_Info : MonoBehaviour
{
	//* 0 - 說話中, 1 - 驚嘆號, 2 - 被打倒
	private void Display_Info( int _no )
	{
		GetComponent<SpriteRenderer>().sprite = Resources.Load< Sprite >( string.Format( "map/Actor_Info{0}", _no ) );
		gameObject.SetActive( true );
	}

	public void Display_Talk_Info()
	{
		Display_Info( 0 );
	}

	public void Display_Exclamation_Info()
	{
		Display_Info( 1 );
	}

	public void Display_Loser_Info()
	{
		Display_Info( 2 );
	}

	public void Hiden()
	{
		gameObject.SetActive( false );
	}

	//* 建立在 _parent 的頭上（一開始不顯示）
	public static TActor_Info Create( Transform _parent )
	{
		GameObject _obj = new GameObject( "Actor_Info" );
		_obj.transform.SetParent( _parent, false );
		_obj.transform.localPosition = new Vector3( 0f, 0.48f, 0f );
		SpriteRenderer _spr_renderer = _obj.AddComponent<SpriteRenderer>();
		_spr_renderer.sortingLayerName = "Default";
		_spr_renderer.sortingOrder = 20;
		TActor_Info _info = _obj.AddComponent<TActor_Info>();
		_obj.SetActive( false );
		return _info;
	}
}
