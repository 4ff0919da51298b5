/*
 * Drives the player sprite. Awake makes sure there is a gravity-free Rigidbody2D, a 0.24-unit box
 * collider and a PlayerMovement component, and adds a child sprite for the body. Each frame,
 * Update decides whether arrow-key movement may run, then either steps toward a scripted MoveTo
 * target or takes the facing from the arrow-key velocity, and redraws the frame. Trigger callbacks
 * are passed on to TMap_Manger.
 */
using UnityEngine;

//* 主角：方向鍵走路 (PlayerMovement)、劇情中的自動走路、觸發區域交給 TMap_Manger
public class TPlayer : MonoBehaviour
{
	private static TPlayer FInstance;
	public static TPlayer Instance
	{
		get{ return FInstance; }
	}

	private Rigidbody2D FRigidbody;
	private PlayerMovement FPlayerMovement;
	private SpriteRenderer FBody;

	private TActor_Info FActor_Info;
	public TActor_Info Actor_Info
	{
		get{ return FActor_Info; }
	}

	void Awake()
	{
		FInstance = this;

		FRigidbody = GetComponent<Rigidbody2D>();
		if( FRigidbody == null ){ FRigidbody = gameObject.AddComponent<Rigidbody2D>(); }
		// Gravity is off so the body does not fall.
		FRigidbody.gravityScale = 0f;

		BoxCollider2D _collider = GetComponent<BoxCollider2D>();
		if( _collider == null ){ _collider = gameObject.AddComponent<BoxCollider2D>(); }
		_collider.size = new Vector2( 0.24f, 0.24f );

		FPlayerMovement = GetComponent<PlayerMovement>();
		if( FPlayerMovement == null ){ FPlayerMovement = gameObject.AddComponent<PlayerMovement>(); }

		GameObject _body = new GameObject( "Body" );
		_body.transform.SetParent( transform, false );
		FBody = _body.AddComponent<SpriteRenderer>();
		FBody.sortingLayerName = "Default";
		FBody.sortingOrder = 10;

		FActor_Info = TActor_Info.Create( transform );

		// Starts without control until Control_Flag is set.
		Control_Flag = false;
	}

	void OnDestroy()
	{
		FInstance = null;
	}

	public Vector3 Position
	{
		get{ return transform.position; }
		set{ transform.position = value; }
	}

	//* 方向 0上 2右 4下 6左
	private int FRpgDir = 4;
	public int RpgDir
	{
		get{ return FRpgDir; }
		set{ FRpgDir = value; Update_Sprite(); }
	}

	//* 面向的角度 - 90（上 = 0, 右 = -90）
	public float Rpg_Angle
	{
		// Multiples of -45: down (4) gives -180 and left (6) gives -270.
		get{ return -45f * FRpgDir; }
	}

	//* 玩家可以操作（方向鍵走路）
	private bool FControl_Flag;
	public bool Control_Flag
	{
		get{ return FControl_Flag; }
		set{ FControl_Flag = value; Update_Control(); }
	}

	private bool FMoveTo_Flag;
	private Vector3 FMoveTo_Position;
	private int FMoveTo_Dir;	// -1 - 面向走的方向
	private bool FWalk_Flag;
	private bool FDie_Flag;

	//* 文字面板（對話、選單）蓋住操作面板時也不能走
	private void Update_Control()
	{
		// Arrow movement runs only with control on, no scripted walk, not dead and no text panel
		// showing.
		FPlayerMovement.enabled = FControl_Flag && !FMoveTo_Flag && !FDie_Flag && !TControl_Plane.Text_Showing();
		// Zeroing velocity stops the body sliding on after movement is switched off.
		if( !FPlayerMovement.enabled ){ FRigidbody.velocity = Vector2.zero; }
	}

	//* 換地圖後：大地圖上縮小一半
	public void Init( bool _world )
	{
		transform.localScale = Vector3.one * ( _world ? 0.5f : 1f );
		FMoveTo_Flag = false;
		FWalk_Flag = false;
		FDie_Flag = false;
		FActor_Info.Hiden();
		Show();
		Update_Control();
		Update_Sprite();
	}

	public void Show()
	{
		FBody.enabled = true;
	}

	public void Hiden()
	{
		FBody.enabled = false;
		FActor_Info.Hiden();
	}

	//* 自動走到 _position（_dir >= 0 時走的時候面向 _dir）
	public void MoveTo_Position( Vector3 _position, int _dir = -1 )
	{
		// Keeps the player's own z, so only x and y are targeted.
		FMoveTo_Position = new Vector3( _position.x, _position.y, transform.position.z );
		FMoveTo_Dir = _dir;
		FMoveTo_Flag = true;
		// Switches arrow movement off until the walk ends.
		Update_Control();
	}

	public void MoveTo_Offset( Vector3 _offset, int _dir = -1 )
	{
		MoveTo_Position( transform.position + _offset, _dir );
	}

	public bool Wait_MoveTo_End
	{
		get{ return FMoveTo_Flag; }
	}

	//* 被打倒後往後滑（面向上）
	public void Slide_Down()
	{
		// Moves 0.16 units down while facing up (0), so the player slides backward.
		MoveTo_Offset( new Vector3( 0f, -0.16f, 0f ), 0 );
	}

	//* 死亡：倒下，不能再操作
	public void Die()
	{
		FDie_Flag = true;
		FMoveTo_Flag = false;
		FWalk_Flag = false;
		Update_Control();
		Update_Sprite();
	}

	//* 換裝 (TGameData.Player_SpriteNo) 後
	public void Change_Rpg()
	{
		Update_Sprite();
	}

	private void Update_Sprite()
	{
		// Each sprite number owns 9 frames: Player_SpriteNo 2 starts at index 18, plus the frame
		// for direction and walking.
		FBody.sprite = TAsset_Data.Instance.Get_Actor_Sprite( TGameData.Instance.Player_SpriteNo * 9 + TActor.Get_Frame( FRpgDir, FWalk_Flag ) );
		if( FDie_Flag ){
			FBody.transform.localRotation = Quaternion.Euler( 0f, 0f, 90f );
		} else {
			FBody.transform.localRotation = TActor.Get_Rotation( FRpgDir );
		}
	}

	void Update()
	{
		// Rechecked every frame so a text panel opening or closing takes effect at once.
		Update_Control();
		if( FMoveTo_Flag ){
			Vector3 _vec = FMoveTo_Position - transform.position;
			float _step = TActor.Walk_Speed * Time.deltaTime;
			// Within one step of the target it snaps there instead of overshooting, ends the walk
			// and takes the final facing.
			if( _vec.magnitude <= _step ){
				transform.position = FMoveTo_Position;
				FMoveTo_Flag = false;
				if( FMoveTo_Dir >= 0 ){ FRpgDir = FMoveTo_Dir; }
				Update_Control();
			} else {
				transform.position += _vec.normalized * _step;
				// While walking it faces the given _dir, or the direction of travel when _dir is
				// negative.
				FRpgDir = ( FMoveTo_Dir >= 0 ) ? FMoveTo_Dir : TActor.Get_Dir( _vec );
			}
			FWalk_Flag = FMoveTo_Flag;
		} else if( FPlayerMovement.enabled ){
			// 方向鍵走路的方向
			FWalk_Flag = FRigidbody.velocity != Vector2.zero;
			// Facing changes only while moving, so a stopped player keeps the last direction.
			if( FWalk_Flag ){
				switch( FPlayerMovement.myDirection ){
					case Direction.Up: FRpgDir = 0; break;
					case Direction.Right: FRpgDir = 2; break;
					case Direction.Down: FRpgDir = 4; break;
					case Direction.Left: FRpgDir = 6; break;
				}
			}
		} else {
			// Standing frame when neither walk mode is running.
			FWalk_Flag = false;
		}
		Update_Sprite();
	}

	void OnTriggerEnter2D( Collider2D _other )
	{
		TMap_Manger.Instance.OnRpg_TriggerEnter2D( _other );
	}

	void OnTriggerStay2D( Collider2D _other )
	{
		TMap_Manger.Instance.OnRpg_TriggerStay2D( _other );
	}

	void OnTriggerExit2D( Collider2D _other )
	{
		TMap_Manger.Instance.OnRpg_TriggerExit2D( _other );
	}
}
