/*
 * Drives one map NPC. Awake builds a child sprite renderer, a 0.28 collider and a head icon, and
 * SprNo, the facing FRpgDir and the walking flag together choose which of the character's nine
 * sprites is shown. MoveTo sets a target that Update walks toward at Walk_Speed units per second,
 * and Talk_On turns the NPC to face the player. Init and Talk_Off restore the idle facing from
 * Move_Type. Die blinks the body and then deactivates the object.
 */
using UnityEngine;
using System.Collections;

//* 地圖上的 NPC（TActors 依地圖資料建立）
public class TActor : MonoBehaviour
{
	public enum TMove_Type
	{
		Idle_Down,
		Idle_Up,
		Idle_Left,
		Idle_Right,
	}

	//* 走路的速度（每秒）
	public const float Walk_Speed = 1f;

	public int Id;

	//* 劇情用（不能搜尋）
	public bool Event;

	private SpriteRenderer FBody;

	private TActor_Info FActor_Info;
	public TActor_Info Actor_Info
	{
		get{ return FActor_Info; }
	}

	void Awake()
	{
		GameObject _body = new GameObject( "Body" );
		_body.transform.SetParent( transform, false );
		FBody = _body.AddComponent<SpriteRenderer>();
		FBody.sortingLayerName = "Default";
		FBody.sortingOrder = 10;

		BoxCollider2D _collider = gameObject.AddComponent<BoxCollider2D>();
		_collider.size = new Vector2( 0.28f, 0.28f );

		FActor_Info = TActor_Info.Create( transform );
	}

	//* 圖（角色編號，一個角色 9 張）
	private int FSprNo;
	public int SprNo
	{
		get{ return FSprNo; }
		// Setting SprNo refreshes the sprite at once, so Awake must already have created FBody.
		set{ FSprNo = value; Update_Sprite(); }
	}

	private TMove_Type FMove_Type = TMove_Type.Idle_Down;
	public TMove_Type Move_Type
	{
		get{ return FMove_Type; }
		set{ FMove_Type = value; }
	}

	private int FRpgDir = 4;
	private bool FMoveTo_Flag;
	private Vector3 FMoveTo_Position;

	//* 顯示（重新放好位置或改了 Move_Type 之後）
	public void Init()
	{
		// Stopping coroutines cancels a Die blink in progress, and re-enabling FBody undoes a
		// blink that left the body hidden.
		StopAllCoroutines();
		FMoveTo_Flag = false;
		FBody.enabled = true;
		FActor_Info.Hiden();
		gameObject.SetActive( true );
		Reset_Dir();
	}

	//* 面向 Move_Type 的方向
	private void Reset_Dir()
	{
		switch( FMove_Type ){
			case TMove_Type.Idle_Up: FRpgDir = 0; break;
			case TMove_Type.Idle_Right: FRpgDir = 2; break;
			case TMove_Type.Idle_Left: FRpgDir = 6; break;
			default: FRpgDir = 4; break;
		}
		Update_Sprite();
	}

	public void Hiden()
	{
		gameObject.SetActive( false );
	}

	//* 倒下：閃爍後消失
	public void Die()
	{
		FMoveTo_Flag = false;
		StartCoroutine( OnCoroutine_Die() );
	}

	private IEnumerator OnCoroutine_Die()
	{
		// After six toggles of 0.1 s each, the body is back in its starting enabled state at 0.6
		// s, and then the object is deactivated.
		for( int _i = 0; _i < 6; _i++ ){
			FBody.enabled = !FBody.enabled;
			yield return new WaitForSeconds( 0.1f );
		}
		FActor_Info.Hiden();
		gameObject.SetActive( false );
	}

	//* 走 _vec 的距離
	public void MoveTo( Vector3 _vec )
	{
		// The target is relative to the current position, so calling MoveTo again mid-walk aims
		// from wherever the actor stands at that moment.
		FMoveTo_Position = transform.position + _vec;
		FMoveTo_Flag = true;
	}

	public bool Wait_MoveTo_End
	{
		// Returns false for an inactive actor, so a caller waiting on it does not hang on a hidden
		// or dead NPC.
		get{ return FMoveTo_Flag && gameObject.activeInHierarchy; }
	}

	//* 說話中：面向主角
	public void Talk_On()
	{
		FRpgDir = Get_Dir( TPlayer.Instance.Position - transform.position );
		Update_Sprite();
	}

	public void Talk_Off()
	{
		Reset_Dir();
	}

	void Update()
	{
		if( FMoveTo_Flag ){
			Vector3 _vec = FMoveTo_Position - transform.position;
			float _step = Walk_Speed * Time.deltaTime;
			// Snapping to the target once the remaining distance fits in one frame's step stops
			// the actor overshooting and jittering around it.
			if( _vec.magnitude <= _step ){
				transform.position = FMoveTo_Position;
				FMoveTo_Flag = false;
			} else {
				transform.position += _vec.normalized * _step;
				FRpgDir = Get_Dir( _vec );
			}
			Update_Sprite();
		}
	}

	private void Update_Sprite()
	{
		FBody.sprite = TAsset_Data.Instance.Get_Actor_Sprite( FSprNo * 9 + Get_Frame( FRpgDir, FMoveTo_Flag ) );
		FBody.transform.localRotation = Get_Rotation( FRpgDir );
	}

	//* 9 張圖：0~2 下、3~5 上、6~8 左（右是左的圖翻過來），走路時 1,0,2,0 輪流
	public static int Get_Frame( int _dir, bool _walk )
	{
		int _idx = 0;
		if( _walk ){
			int[] _spr_index_ary = { 1, 0, 2, 0 };
			// The slot advances every 0.25 s. At Time.time 0.6, (int)2.4 % 4 = 2 picks frame
			// offset 2.
			_idx = _spr_index_ary[ (int)( Time.time / 0.25f ) % 4 ];
		}
		// dir / 2 maps 0 (up) to case 0 (frames 3 to 5), 4 (down) to case 2 (frames 0 to 2), and
		// both 2 (right) and 6 (left) to frames 6 to 8. Right is mirrored by Get_Rotation.
		switch( ( _dir / 2 ) % 4 ){
			case 0: return 3 + _idx;
			case 1:
			case 3: return 6 + _idx;
			default: return _idx;
		}
	}

	public static Quaternion Get_Rotation( int _dir )
	{
		// Only the right direction (dir 2 or 3) flips the body 180 degrees around Y.
		return ( ( _dir / 2 ) % 4 == 1 ) ? Quaternion.Euler( 0f, -180f, 0f ) : Quaternion.Euler( 0f, 0f, 0f );
	}

	//* 移動的方向 → 0上 2右 4下 6左
	public static int Get_Dir( Vector3 _vec )
	{
		// When |x| equals |y|, the vertical direction wins, and a zero vector returns 4 (down).
		if( Mathf.Abs( _vec.x ) > Mathf.Abs( _vec.y ) ){
			return ( _vec.x > 0 ) ? 2 : 6;
		}
		return ( _vec.y > 0 ) ? 0 : 4;
	}
}
