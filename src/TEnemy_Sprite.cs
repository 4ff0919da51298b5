/*
 * Drives one enemy sprite's look. Show loads three frames for an id and activates the object,
 * Show_Sprite swaps between them, and the Show_* effect methods play a timed shader effect that
 * ends by hiding the object. Awake attaches one disabled 2dxFX component per effect. A Show_* call
 * stores the duration and queues a state through Next. Update applies the queued state once by
 * calling its OnNext_* setup, then calls that state's OnUpdate_* step every frame until the step
 * queues Hiden. A few boolean properties toggle overlay effects outside this state machine.
 */
using UnityEngine;
public class TEnemy_Sprite : MonoBehaviour
{
	/// <summary>
	/// Effect states for the Update state machine. None doubles as "nothing pending" for
	/// FNext_GameState. Idle and Hiden run only an OnNext_ handler, while every other member has
	/// both an OnNext_ setup and an OnUpdate_ per-frame step.
	/// </summary>
	public enum TGameState : int
	{
		None,
		
		Idle,				//Dont Do anything
		
		Hiden,				//hiden this
		
		DesintegrationFX,	//熔化-分解
		BlackHole,			//次元-吸入
		Blood,				//血液-固体
		DestroyedFX,		//熔化-破坏
		Fire,				//火焰
		Frozen,				//低温
		Ice,				//结冰-闪光
		Liquid,				//液体似波动-熔化
		Liquify,			//液化
		PixelDie,			//像素风格-死
		PlasmaRainbow,		//彩虹
		SandFX,				//沙化-死
		Slim,				//慢
		Smoke,				//烟雾
		StoneFX,			//石化
		Twist,				//扭曲-死
		WoodFX,				//木质-出现-死
	};
	
	//行动变色效果
	float						FFlash_Selected_Time = 0.25f;
	/// <summary>
	/// Outline flash state. FFlash_Selected_Time counts down one 0.25 s leg that blends from Color1
	/// toward Color0. Both colours start white, so the first leg shows no visible change.
	/// </summary>
	Color						FFlash_Selected_Color0 = Color.white;
	Color						FFlash_Selected_Color1 = Color.white;
	
	/// <summary>
	/// FNext_GameState and FNext_Delay form a one-slot queue consumed by Update. FGameState is the
	/// state whose OnUpdate_ step runs each frame.
	/// </summary>
	private TGameState			FNext_GameState;
	private TGameState			FGameState;
	private float				FNext_Delay;
	
	private _2dxFX_Outline		F2dxFX_Outline;
		/// <summary>
		/// Shows or hides the flashing outline. The getter returns false before Awake has created
		/// the component, but the setter dereferences it, so it must run after Awake. Update
		/// animates the outline colour only while it is enabled.
		/// </summary>
		public	bool Selected
		{
			get
			{
				if (F2dxFX_Outline == null)
				{
					return false;
				}
				return F2dxFX_Outline.enabled;
			}
			set
			{
				if (value)
				{
					if (!F2dxFX_Outline.enabled)
					{
						F2dxFX_Outline.enabled = true;
					}
				}
				else
				{
					if (F2dxFX_Outline.enabled)
					{
						F2dxFX_Outline.enabled = false;
					}
				}
			}
		}
	
	private _2dxFX_DesintegrationFX		F2dxFX_DesintegrationFX;
	
	private _2dxFX_BlackHole			F2dxFX_BlackHole;
	
	private _2dxFX_Blood				F2dxFX_Blood;
	
	private _2dxFX_DestroyedFX			F2dxFX_DestroyedFX;
	
	private _2dxFX_Fire					F2dxFX_Fire;
	
	private _2dxFX_Frozen				F2dxFX_Frozen;
	
	private _2dxFX_GoldFX				F2dxFX_GoldFX;
		/// <summary>
		/// Overlay toggle: a call made while the component is missing (before Awake) is ignored,
		/// and reading it then gives false. IcedFX, Lightning, LightningBolt and Shiny_Reflect
		/// follow the same pattern.
		/// </summary>
		public bool	GoldFX
		{
			get
			{
				if (F2dxFX_GoldFX == null)
				{
					return false;
				}
				return F2dxFX_GoldFX.enabled;
			}
			set
			{
				if (F2dxFX_GoldFX == null)
				{
					return;
				}
				if (value)
				{
					if (!F2dxFX_GoldFX.enabled)
					{
						F2dxFX_GoldFX.enabled = true;
					}
				}
				else
				{
					if (F2dxFX_GoldFX.enabled)
					{
						F2dxFX_GoldFX.enabled = false;
					}
				}
			}
		}
	
	private _2dxFX_Ice					F2dxFX_Ice;
	
	private _2dxFX_IcedFX				F2dxFX_IcedFX;
		public bool	IcedFX
		{
			get
			{
				if (F2dxFX_IcedFX == null)
				{
					return false;
				}
				return F2dxFX_IcedFX.enabled;
			}
			set
			{
				if (F2dxFX_IcedFX == null)
				{
					return;
				}
				if (value)
				{
					if (!F2dxFX_IcedFX.enabled)
					{
						F2dxFX_IcedFX.enabled = true;
					}
				}
				else
				{
					if (F2dxFX_IcedFX.enabled)
					{
						F2dxFX_IcedFX.enabled = false;
					}
				}
			}
		}
	
	private _2dxFX_Lightning			F2dxFX_Lightning;
		public bool	Lightning
		{
			get
			{
				if (F2dxFX_Lightning == null)
				{
					return false;
				}
				return F2dxFX_Lightning.enabled;
			}
			set
			{
				if (F2dxFX_Lightning == null)
				{
					return;
				}
				if (value)
				{
					if (!F2dxFX_Lightning.enabled)
					{
						F2dxFX_Lightning.enabled = true;
					}
				}
				else
				{
					if (F2dxFX_Lightning.enabled)
					{
						F2dxFX_Lightning.enabled = false;
					}
				}
			}
		}
	
	private _2dxFX_LightningBolt		F2dxFX_LightningBolt;
		public bool	LightningBolt
		{
			get
			{
				if (F2dxFX_LightningBolt == null)
				{
					return false;
				}
				return F2dxFX_LightningBolt.enabled;
			}
			set
			{
				if (F2dxFX_LightningBolt == null)
				{
					return;
				}
				if (value)
				{
					if (!F2dxFX_LightningBolt.enabled)
					{
						F2dxFX_LightningBolt.enabled = true;
					}
				}
				else
				{
					if (F2dxFX_LightningBolt.enabled)
					{
						F2dxFX_LightningBolt.enabled = false;
					}
				}
			}
		}
	
	private _2dxFX_Liquid				F2dxFX_Liquid;
	
	private _2dxFX_Liquify				F2dxFX_Liquify;
	
	private _2dxFX_PixelDie				F2dxFX_PixelDie;
	
	private _2dxFX_PlasmaRainbow		F2dxFX_PlasmaRainbow;
	
	private _2dxFX_SandFX				F2dxFX_SandFX;
	
	private _2dxFX_Shiny_Reflect		F2dxFX_Shiny_Reflect;
		public bool	Shiny_Reflect
		{
			get
			{
				if (F2dxFX_Shiny_Reflect == null)
				{
					return false;
				}
				return F2dxFX_Shiny_Reflect.enabled;
			}
			set
			{
				if (F2dxFX_Shiny_Reflect == null)
				{
					return;
				}
				if (value)
				{
					if (!F2dxFX_Shiny_Reflect.enabled)
					{
						F2dxFX_Shiny_Reflect.enabled = true;
					}
				}
				else
				{
					if (F2dxFX_Shiny_Reflect.enabled)
					{
						F2dxFX_Shiny_Reflect.enabled = false;
					}
				}
			}
		}
	
	private _2dxFX_Slim					F2dxFX_Slim;
	
	private _2dxFX_Smoke				F2dxFX_Smoke;
	
	private _2dxFX_StoneFX				F2dxFX_StoneFX;
	
	private _2dxFX_Twist				F2dxFX_Twist;
	
	private _2dxFX_WoodFX				F2dxFX_WoodFX;
	
	private SpriteRenderer				FSelf_SpriteRenderer;
	/// <summary>
	/// Three frames loaded by Show, indexed as Show_Sprite expects: 0 standing, 1 moving, 2
	/// attacking.
	/// </summary>
	private Sprite[]					Self_Sprite = new Sprite[3];
	
	/// <summary>
	/// Duration from the latest Show_* call. It is only read when Update applies the queued state,
	/// so a second Show_* before that frame replaces both the state and the time.
	/// </summary>
	private float						FShow_Time;
	
	/// <summary>
	/// FUpdate_Time0 holds the full duration and FUpdate_Time1 the time remaining. Every OnUpdate_
	/// step derives progress as 1 - Time1/Time0.
	/// </summary>
	private float						FUpdate_Time0;
	private float						FUpdate_Time1;
	
	private int							FId;
	
	/// <summary>
	/// Start and end scale of the running effect. Every effect starts at 0.6, matching the scale
	/// Show sets, so an effect begins without a jump.
	/// </summary>
	private Vector3						FScale0_vec3;
	private Vector3						FScale1_vec3;
	
	/// <summary>
	/// Queues a state for Update to apply after delay seconds, and a later call overwrites a
	/// pending one. Passing None clears both the queue and the current state at once. That stops
	/// any running OnUpdate_ step without calling Disabled_2dxFX, so enabled components keep their
	/// last values.
	/// </summary>
	private void Next(TGameState _state, float delay = 0)
	{
		FNext_Delay		= delay;
		FNext_GameState	= _state;
		
		if (_state == TGameState.None)
		{
			FGameState = TGameState.None;
		}
	}
	/// <summary>
	/// Adds one component per effect to this GameObject and disables each at once, so none renders
	/// until its state enables it. Every other method uses these fields without null checks, so
	/// Awake must run before Show, Selected's setter or any effect plays.
	/// </summary>
	void Awake()
	{
		FSelf_SpriteRenderer	= GetComponent<SpriteRenderer>();
		
		F2dxFX_Outline = gameObject.AddComponent<_2dxFX_Outline>();			F2dxFX_Outline.enabled = false;
		
		F2dxFX_DesintegrationFX = gameObject.AddComponent<_2dxFX_DesintegrationFX>();	F2dxFX_DesintegrationFX.enabled = false;
		
		F2dxFX_BlackHole = gameObject.AddComponent<_2dxFX_BlackHole>();		F2dxFX_BlackHole.enabled = false;
		
		F2dxFX_Blood = gameObject.AddComponent<_2dxFX_Blood>();				F2dxFX_Blood.enabled = false;
		
		F2dxFX_DestroyedFX = gameObject.AddComponent<_2dxFX_DestroyedFX>();	F2dxFX_DestroyedFX.enabled = false;
		
		F2dxFX_Fire = gameObject.AddComponent<_2dxFX_Fire>();				F2dxFX_Fire.enabled = false;
		
		F2dxFX_Frozen = gameObject.AddComponent<_2dxFX_Frozen>();			F2dxFX_Frozen.enabled = false;
		
		F2dxFX_GoldFX = gameObject.AddComponent<_2dxFX_GoldFX>();			F2dxFX_GoldFX.enabled = false;
		
		F2dxFX_Ice = gameObject.AddComponent<_2dxFX_Ice>();					F2dxFX_Ice.enabled = false;
		
		F2dxFX_IcedFX = gameObject.AddComponent<_2dxFX_IcedFX>();			F2dxFX_IcedFX.enabled = false;
		
		F2dxFX_Lightning = gameObject.AddComponent<_2dxFX_Lightning>();		F2dxFX_Lightning.enabled = false;
		
		F2dxFX_LightningBolt = gameObject.AddComponent<_2dxFX_LightningBolt>();		F2dxFX_LightningBolt.enabled = false;
		
		F2dxFX_Liquid = gameObject.AddComponent<_2dxFX_Liquid>();			F2dxFX_Liquid.enabled = false;
		
		F2dxFX_Liquify = gameObject.AddComponent<_2dxFX_Liquify>();			F2dxFX_Liquify.enabled = false;
		
		F2dxFX_PixelDie = gameObject.AddComponent<_2dxFX_PixelDie>();		F2dxFX_PixelDie.enabled = false;
		
		F2dxFX_PlasmaRainbow = gameObject.AddComponent<_2dxFX_PlasmaRainbow>();	F2dxFX_PlasmaRainbow.enabled = false;
		
		F2dxFX_SandFX = gameObject.AddComponent<_2dxFX_SandFX>();			F2dxFX_SandFX.enabled = false;
		
		F2dxFX_Shiny_Reflect = gameObject.AddComponent<_2dxFX_Shiny_Reflect>();		F2dxFX_Shiny_Reflect.enabled = false;
		
		F2dxFX_Slim = gameObject.AddComponent<_2dxFX_Slim>();				F2dxFX_Slim.enabled = false;
		
		F2dxFX_Smoke = gameObject.AddComponent<_2dxFX_Smoke>();				F2dxFX_Smoke.enabled = false;
		
		F2dxFX_StoneFX = gameObject.AddComponent<_2dxFX_StoneFX>();			F2dxFX_StoneFX.enabled = false;
		
		F2dxFX_Twist = gameObject.AddComponent<_2dxFX_Twist>();				F2dxFX_Twist.enabled = false;
		
		F2dxFX_WoodFX = gameObject.AddComponent<_2dxFX_WoodFX>();			F2dxFX_WoodFX.enabled = false;
	}
	void Start()
	{
	}
	void Update()
	{
		// The delay is clamped to exactly 0 so the equality test below can fire. For example, 0.05
		// s left with a deltaTime of 0.016 takes four frames, and the fourth clamps -0.014 to 0.
		if (FNext_Delay > 0)
		{
			FNext_Delay -= Time.deltaTime;
			if (FNext_Delay < 0)
			{
				FNext_Delay = 0;
			}
		}
		// The pending state is applied before the per-state switch, so an OnUpdate_ step runs in
		// the same frame as its OnNext_ setup and already subtracts that frame's deltaTime.
		// Clearing FNext_GameState makes each queued state apply only once.
		if (FNext_Delay == 0 && FNext_GameState != TGameState.None)
		{
			FGameState = FNext_GameState;
			FNext_GameState = TGameState.None;
			switch (FGameState)
			{
			case TGameState.Idle: OnNext_Idle(); break;
				
			case TGameState.Hiden: OnNext_Hiden(); break;
				
			case TGameState.DesintegrationFX: OnNext_DesintegrationFX(); break;
			case TGameState.BlackHole: OnNext_BlackHole(); break;
			case TGameState.Blood: OnNext_Blood(); break;
			case TGameState.DestroyedFX: OnNext_DestroyedFX(); break;
			case TGameState.Fire: OnNext_Fire(); break;
			case TGameState.Frozen: OnNext_Frozen(); break;
			case TGameState.Ice: OnNext_Ice(); break;
			case TGameState.Liquid: OnNext_Liquid(); break;
			case TGameState.Liquify: OnNext_Liquify(); break;
			case TGameState.PixelDie: OnNext_PixelDie(); break;
			case TGameState.PlasmaRainbow: OnNext_PlasmaRainbow(); break;
			case TGameState.SandFX: OnNext_SandFX(); break;
			case TGameState.Slim: OnNext_Slim(); break;
			case TGameState.Smoke: OnNext_Smoke(); break;
			case TGameState.StoneFX: OnNext_StoneFX(); break;
			case TGameState.Twist: OnNext_Twist(); break;
			case TGameState.WoodFX: OnNext_WoodFX(); break;
			}
		}
		// None, Idle and Hiden have no case here, so they do nothing per frame.
		switch (FGameState)
		{
		case TGameState.DesintegrationFX: OnUpdate_DesintegrationFX(); break;
		case TGameState.BlackHole: OnUpdate_BlackHole(); break;
		case TGameState.Blood: OnUpdate_Blood(); break;
		case TGameState.DestroyedFX: OnUpdate_DestroyedFX(); break;
		case TGameState.Fire: OnUpdate_Fire(); break;
		case TGameState.Frozen: OnUpdate_Frozen(); break;
		case TGameState.Ice: OnUpdate_Ice(); break;
		case TGameState.Liquid: OnUpdate_Liquid(); break;
		case TGameState.Liquify: OnUpdate_Liquify(); break;
		case TGameState.PixelDie: OnUpdate_PixelDie(); break;
		case TGameState.PlasmaRainbow: OnUpdate_PlasmaRainbow(); break;
		case TGameState.SandFX: OnUpdate_SandFX(); break;
		case TGameState.Slim: OnUpdate_Slim(); break;
		case TGameState.Smoke: OnUpdate_Smoke(); break;
		case TGameState.StoneFX: OnUpdate_StoneFX(); break;
		case TGameState.Twist: OnUpdate_Twist(); break;
		case TGameState.WoodFX: OnUpdate_WoodFX(); break;
		}
		
		// While the outline is on, its colour walks through random colours. t =
		// FFlash_Selected_Time/0.25 runs from 1 to 0, so each leg starts at Color1 and ends at
		// Color0; 0.1 s into a leg the time is 0.15 and t is 0.6.
		if (F2dxFX_Outline.enabled)
		{
			if (FFlash_Selected_Time > 0)
			{
				FFlash_Selected_Time -= Time.deltaTime;
				if (FFlash_Selected_Time < 0)
				{
					FFlash_Selected_Time = 0;
				}
			}
			F2dxFX_Outline._ColorX = Color.Lerp(FFlash_Selected_Color0, FFlash_Selected_Color1, FFlash_Selected_Time/0.25f);
			// At the end of a leg, the reached colour becomes the new start and a fresh opaque
			// random colour becomes the target, so successive legs join without a jump.
			if (FFlash_Selected_Time == 0)
			{
				FFlash_Selected_Color1 = FFlash_Selected_Color0;
				FFlash_Selected_Color0 = new Color(Random.value, Random.value, Random.value, 1);
				FFlash_Selected_Time = 0.25f;
			}
		}
	}
	
	#region 显示
	/// <summary>
	/// Loads frames "&lt;id&gt;a", "&lt;id&gt;b" and "&lt;id&gt;c" from the Resources folder
	/// "enemy", with the id zero-padded to three digits, so id 7 gives "enemy/007a". A missing
	/// asset loads as null. Show resets the scale to 0.6 and reactivates the object, but it leaves
	/// FGameState and any enabled effect components as they are.
	/// </summary>
	public void Show(int _id)
	{
		FId = _id;
		
		Self_Sprite[/*TSwing*/0] = Resources.Load<Sprite>(string.Format("{0}/{1}a", "enemy", FId.ToString("000"))) as Sprite;
		Self_Sprite[/*TSwing*/1] = Resources.Load<Sprite>(string.Format("{0}/{1}b", "enemy", FId.ToString("000"))) as Sprite;
		Self_Sprite[/*TSwing*/2] = Resources.Load<Sprite>(string.Format("{0}/{1}c", "enemy", FId.ToString("000"))) as Sprite;
		
		FSelf_SpriteRenderer.sprite = Self_Sprite[/*TSwing*/0];
		
		transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
		
		gameObject.SetActive(true);
	}
	#endregion
	#region 显示帧 动作
	//_idx   <---- [0--2]
	
	//this[0] 是站立/静止
	
	//this[1] 是移动
	
	//this[2] 是攻击
	public void Show_Sprite(int _idx)
	{
		// The index must be 0, 1 or 2; any other value throws IndexOutOfRangeException.
		FSelf_SpriteRenderer.sprite = Self_Sprite[_idx];
	}
	#endregion
	
	/// <summary>
	/// Turns off the outline and every state effect, so Selected reads false afterwards. The first
	/// four test enabled; the rest use Unity's object-to-bool check, which is false for a missing
	/// or destroyed component. GoldFX, IcedFX, Lightning, LightningBolt and Shiny_Reflect are not
	/// touched, so those toggles persist through Idle and Hiden.
	/// </summary>
	void Disabled_2dxFX()
	{
		if (F2dxFX_Outline.enabled)				F2dxFX_Outline.enabled = false;
		
		if (F2dxFX_DesintegrationFX.enabled)	F2dxFX_DesintegrationFX.enabled = false;
		
		if (F2dxFX_BlackHole.enabled)			F2dxFX_BlackHole.enabled = false;
		
		if (F2dxFX_Blood.enabled)				F2dxFX_Blood.enabled = false;
		
		if (F2dxFX_DestroyedFX)					F2dxFX_DestroyedFX.enabled = false;
		
		if (F2dxFX_Fire)						F2dxFX_Fire.enabled = false;
		
		if (F2dxFX_Frozen)						F2dxFX_Frozen.enabled = false;
		
		if (F2dxFX_Ice)							F2dxFX_Ice.enabled = false;
		
		if (F2dxFX_Liquid)						F2dxFX_Liquid.enabled = false;
		
		if (F2dxFX_Liquify)						F2dxFX_Liquify.enabled = false;
		
		if (F2dxFX_PixelDie)					F2dxFX_PixelDie.enabled = false;
		
		if (F2dxFX_PlasmaRainbow)				F2dxFX_PlasmaRainbow.enabled = false;
		
		if (F2dxFX_SandFX)						F2dxFX_SandFX.enabled = false;
		
		if (F2dxFX_Slim)						F2dxFX_Slim.enabled = false;
		
		if (F2dxFX_Smoke)						F2dxFX_Smoke.enabled = false;
		
		if (F2dxFX_StoneFX)						F2dxFX_StoneFX.enabled = false;
		
		if (F2dxFX_Twist)						F2dxFX_Twist.enabled = false;
		
		if (F2dxFX_WoodFX)						F2dxFX_WoodFX.enabled = false;
		
	}
	/// <summary>
	/// Clears effect components but keeps the object active and visible.
	/// </summary>
	void OnNext_Idle()
	{
		Disabled_2dxFX();
	}
	/// <summary>
	/// Final step of every effect. Deactivating the GameObject also stops Update from running until
	/// Show reactivates it.
	/// </summary>
	void OnNext_Hiden()
	{
		Disabled_2dxFX();
		
		gameObject.SetActive(false);
	}
	
	//最简单版本
	public void Show_DesintegrationFX(float _time)
	{
		FShow_Time = _time;
		Next(TGameState.DesintegrationFX);
	}
	/// <summary>
	/// Each OnNext_ setup plays the effect's sound through TFights_Manger, resets its shader
	/// values, enables its component and arms the timer. It does not disable components that an
	/// earlier effect left on.
	/// </summary>
	void OnNext_DesintegrationFX()
	{
		TFights_Manger.Instance.Play_DesintegrationFX_AudioClip();
		
		
		F2dxFX_DesintegrationFX.Desintegration = 0;
		F2dxFX_DesintegrationFX._Color = Color.white;
		F2dxFX_DesintegrationFX.enabled = true;
		
		// Grows from 0.6 to 2.0 while dissolving.
		FScale0_vec3 = Vector3.one * 0.6f;
		FScale1_vec3 = Vector3.one * 2.0f;
		
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	/// <summary>
	/// Shared timing pattern: Time1 counts down and is clamped to exactly 0, and progress is 1 -
	/// Time1/Time0. Once progress reaches 1 the frame applies the final values and queues Hiden for
	/// the next Update. With a 2 s duration, after 0.5 s Time1 is 1.5 and progress is 0.25, so the
	/// colour is Color.Lerp(white, red, 0.25).
	/// </summary>
	void OnUpdate_DesintegrationFX()
	{
		if (FUpdate_Time1 > 0)
		{
			FUpdate_Time1 -= Time.deltaTime;
		}
		if (FUpdate_Time1 < 0)
		{
			FUpdate_Time1 = 0;
		}
		float value = 1-FUpdate_Time1/FUpdate_Time0;
		
		F2dxFX_DesintegrationFX.Desintegration = Mathfx.easeOutCubic(0, 1, value);
		F2dxFX_DesintegrationFX._Color = Color.Lerp(Color.white, Color.red, value);
		
		transform.localScale = Vector3.Lerp(FScale0_vec3,
											FScale1_vec3,
											Mathfx.easeInCubic(0, 1, value));
		
		if (FUpdate_Time1 == 0)
		{
			Next(TGameState.Hiden);
		}
	}
	
	public void Show_BlackHole(float _time)
	{
		FShow_Time = _time;
		Next(TGameState.BlackHole);
	}
	void OnNext_BlackHole()
	{
		TFights_Manger.Instance.Play_BlackHole_AudioClip();
		
		
		F2dxFX_BlackHole.Distortion = 0;
		F2dxFX_BlackHole._Hole = 0;
		F2dxFX_BlackHole.Speed = 0;
		F2dxFX_BlackHole.enabled = true;
		
		FScale0_vec3 = Vector3.one * 0.6f;
		FScale1_vec3 = Vector3.one * 2.0f;
		
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	void OnUpdate_BlackHole()
	{
		if (FUpdate_Time1 > 0)
		{
			FUpdate_Time1 -= Time.deltaTime;
		}
		if (FUpdate_Time1 < 0)
		{
			FUpdate_Time1 = 0;
		}
		float value = 1-FUpdate_Time1/FUpdate_Time0;
		
		// Distortion, hole size and speed share one easeInOutQuad progress toward 1, 0.5 and 10,
		// while the scale grows from 0.6 to 2.0 on the same curve.
		F2dxFX_BlackHole.Distortion = Mathfx.easeInOutQuad(0, 1, value);
		F2dxFX_BlackHole._Hole = Mathfx.easeInOutQuad(0, 0.5f, value);
		F2dxFX_BlackHole.Speed = Mathfx.easeInOutQuad(0, 10, value);
		
		transform.localScale = Vector3.Lerp(FScale0_vec3,
											FScale1_vec3,
											Mathfx.easeInOutQuad(0, 1, value));
		
		if (FUpdate_Time1 == 0)
		{
			Next(TGameState.Hiden);
		}
	}
	
	public void Show_Blood(float _time)
	{
		FShow_Time = _time;
		Next(TGameState.Blood);
	}
	void OnNext_Blood()
	{
		TFights_Manger.Instance.Play_Blood_AudioClip();
		
		
		F2dxFX_Blood.TurnToLiquid = 0;
		// Heat starts at 0.1 to match the start of the curve in OnUpdate_Blood, which raises it
		// from 0.1 to 1.
		F2dxFX_Blood.Heat = 0.1f;
		F2dxFX_Blood.enabled = true;
		
		FScale0_vec3 = Vector3.one * 0.6f;
		// The scale grows only slightly, from 0.6 to 0.7.
		FScale1_vec3 = Vector3.one * 0.7f;
		
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	void OnUpdate_Blood()
	{
		if (FUpdate_Time1 > 0)
		{
			FUpdate_Time1 -= Time.deltaTime;
		}
		if (FUpdate_Time1 < 0)
		{
			FUpdate_Time1 = 0;
		}
		float value = 1-FUpdate_Time1/FUpdate_Time0;
		
		F2dxFX_Blood.TurnToLiquid = Mathfx.easeInQuad(0, 1, value);
		F2dxFX_Blood.Heat = Mathfx.easeInQuad(0.1f, 1, value);
		
		transform.localScale = Vector3.Lerp(FScale0_vec3,
											FScale1_vec3,
											Mathfx.easeInOutQuad(0, 1, value));
		
		if (FUpdate_Time1 == 0)
		{
			Next(TGameState.Hiden);
		}
	}
	
	public void Show_DestroyedFX(float _time)
	{
		FShow_Time = _time;
		Next(TGameState.DestroyedFX);
	}
	void OnNext_DestroyedFX()
	{
		TFights_Manger.Instance.Play_DestroyedFX_AudioClip();
		
		
		F2dxFX_DestroyedFX.Destroyed = 0;
		F2dxFX_DestroyedFX.enabled = true;
		
		FScale0_vec3 = Vector3.one * 0.6f;
		// Shrinks from 0.6 to 0.3 while Destroyed rises to 1.
		FScale1_vec3 = Vector3.one * 0.3f;
		
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	void OnUpdate_DestroyedFX()
	{
		if (FUpdate_Time1 > 0)
		{
			FUpdate_Time1 -= Time.deltaTime;
		}
		if (FUpdate_Time1 < 0)
		{
			FUpdate_Time1 = 0;
		}
		float value = 1-FUpdate_Time1/FUpdate_Time0;
		
		F2dxFX_DestroyedFX.Destroyed = Mathfx.easeInQuad(0, 1, value);
		
		transform.localScale = Vector3.Lerp(FScale0_vec3,
											FScale1_vec3,
											Mathfx.easeInOutQuad(0, 1, value));
		
		if (FUpdate_Time1 == 0)
		{
			Next(TGameState.Hiden);
		}
	}
	
	public void Show_Fire(float _time)
	{
		FShow_Time = _time;
		Next(TGameState.Fire);
	}
	void OnNext_Fire()
	{
		TFights_Manger.Instance.Play_Fire_AudioClip();
		
		
		// This 0 is replaced in the same Update, because OnUpdate_Fire runs right after setup and
		// sets _Alpha from a curve running from 1 toward 0.
		F2dxFX_Fire._Alpha = 0;
		F2dxFX_Fire.enabled = true;
		
		FScale0_vec3 = Vector3.one * 0.6f;
		FScale1_vec3 = Vector3.one * 0.8f;
		
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	void OnUpdate_Fire()
	{
		if (FUpdate_Time1 > 0)
		{
			FUpdate_Time1 -= Time.deltaTime;
		}
		if (FUpdate_Time1 < 0)
		{
			FUpdate_Time1 = 0;
		}
		float value = 1-FUpdate_Time1/FUpdate_Time0;
		
		F2dxFX_Fire._Alpha = Mathfx.easeOutQuart(1, 0, value);
		
		transform.localScale = Vector3.Lerp(FScale0_vec3,
											FScale1_vec3,
											Mathfx.easeOutQuart(0, 1, value));
		
		if (FUpdate_Time1 == 0)
		{
			Next(TGameState.Hiden);
		}
	}
	
	public void Show_Frozen(float _time)
	{
		FShow_Time = _time;
		Next(TGameState.Frozen);
	}
	void OnNext_Frozen()
	{
		TFights_Manger.Instance.Play_Frozen_AudioClip();
		
		
		F2dxFX_Frozen._Alpha = 0;
		F2dxFX_Frozen._Value2 = 0;
		F2dxFX_Frozen.enabled = true;
		
		FScale0_vec3 = Vector3.one * 0.6f;
		FScale1_vec3 = Vector3.one * 0.8f;
		
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	void OnUpdate_Frozen()
	{
		if (FUpdate_Time1 > 0)
		{
			FUpdate_Time1 -= Time.deltaTime;
		}
		if (FUpdate_Time1 < 0)
		{
			FUpdate_Time1 = 0;
		}
		float value = 1-FUpdate_Time1/FUpdate_Time0;
		
		// _Alpha falls from 1 on easeInExpo while _Value2 rises on easeOutQuart. The scale grows
		// from 0.6 to 0.8 on the same easeOutQuart progress.
		F2dxFX_Frozen._Alpha = Mathfx.easeInExpo(1, 0, value);
		F2dxFX_Frozen._Value2 = Mathfx.easeOutQuart(0, 1, value);
		
		transform.localScale = Vector3.Lerp(FScale0_vec3,
											FScale1_vec3,
											Mathfx.easeOutQuart(0, 1, value));
		
		if (FUpdate_Time1 == 0)
		{
			Next(TGameState.Hiden);
		}
	}
	
	public void Show_Ice(float _time)
	{
		FShow_Time = _time;
		Next(TGameState.Ice);
	}
	void OnNext_Ice()
	{
		TFights_Manger.Instance.Play_Ice_AudioClip();
		
		
		F2dxFX_Ice._Alpha = 0;
		F2dxFX_Ice._Value2 = 0;
		F2dxFX_Ice.enabled = true;
		
		FScale0_vec3 = Vector3.one * 0.6f;
		// Ice uses the same curves as Frozen but shrinks the sprite to 0.3 instead of growing it.
		FScale1_vec3 = Vector3.one * 0.3f;
		
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	void OnUpdate_Ice()
	{
		if (FUpdate_Time1 > 0)
		{
			FUpdate_Time1 -= Time.deltaTime;
		}
		if (FUpdate_Time1 < 0)
		{
			FUpdate_Time1 = 0;
		}
		float value = 1-FUpdate_Time1/FUpdate_Time0;
		
		F2dxFX_Ice._Alpha = Mathfx.easeInExpo(1, 0, value);
		F2dxFX_Ice._Value2 = Mathfx.easeOutQuart(0, 1, value);
		
		transform.localScale = Vector3.Lerp(FScale0_vec3,
											FScale1_vec3,
											Mathfx.easeOutQuart(0, 1, value));
		
		if (FUpdate_Time1 == 0)
		{
			Next(TGameState.Hiden);
		}
	}
	
	public void Show_Liquid(float _time)
	{
		FShow_Time = _time;
		Next(TGameState.Liquid);
	}
	void OnNext_Liquid()
	{
		TFights_Manger.Instance.Play_Liquid_AudioClip();
		
		
		F2dxFX_Liquid._Alpha = 0;
		F2dxFX_Liquid.EValue = 0;
		F2dxFX_Liquid.enabled = true;
		
		FScale0_vec3 = Vector3.one * 0.6f;
		FScale1_vec3 = Vector3.one * 0.3f;
		
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	void OnUpdate_Liquid()
	{
		if (FUpdate_Time1 > 0)
		{
			FUpdate_Time1 -= Time.deltaTime;
		}
		if (FUpdate_Time1 < 0)
		{
			FUpdate_Time1 = 0;
		}
		float value = 1-FUpdate_Time1/FUpdate_Time0;
		
		F2dxFX_Liquid._Alpha = Mathfx.easeInExpo(1, 0, value);
		F2dxFX_Liquid.EValue = Mathfx.easeOutQuart(0, 1, value);
		
		// The scale uses easeInQuart here, so shrinking to 0.3 is slow at first and fast near the
		// end, while EValue uses easeOutQuart.
		transform.localScale = Vector3.Lerp(FScale0_vec3,
											FScale1_vec3,
											Mathfx.easeInQuart(0, 1, value));
		
		if (FUpdate_Time1 == 0)
		{
			Next(TGameState.Hiden);
		}
	}
	
	public void Show_Liquify(float _time)
	{
		FShow_Time = _time;
		Next(TGameState.Liquify);
	}
	void OnNext_Liquify()
	{
		TFights_Manger.Instance.Play_Liquify_AudioClip();
		
		
		F2dxFX_Liquify.TurnToLiquid = 0;
		F2dxFX_Liquify.enabled = true;
		
		FScale0_vec3 = Vector3.one * 0.6f;
		FScale1_vec3 = Vector3.one * 0.5f;
		
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	void OnUpdate_Liquify()
	{
		if (FUpdate_Time1 > 0)
		{
			FUpdate_Time1 -= Time.deltaTime;
		}
		if (FUpdate_Time1 < 0)
		{
			FUpdate_Time1 = 0;
		}
		float value = 1-FUpdate_Time1/FUpdate_Time0;
		
		// TurnToLiquid and the scale share the easeInQuart progress, so melting and shrinking to
		// 0.5 stay in step.
		F2dxFX_Liquify.TurnToLiquid = Mathfx.easeInQuart(0, 1, value);
		
		transform.localScale = Vector3.Lerp(FScale0_vec3,
											FScale1_vec3,
											Mathfx.easeInQuart(0, 1, value));
		
		if (FUpdate_Time1 == 0)
		{
			Next(TGameState.Hiden);
		}
	}
	
	public void Show_PixelDie(float _time)
	{
		FShow_Time = _time;
		Next(TGameState.PixelDie);
	}
	void OnNext_PixelDie()
	{
		TFights_Manger.Instance.Play_PixelDie_AudioClip();
		
		
		F2dxFX_PixelDie._Value1 = 0;
		F2dxFX_PixelDie.enabled = true;
		
		FScale0_vec3 = Vector3.one * 0.6f;
		FScale1_vec3 = Vector3.one * 1.0f;
		
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	void OnUpdate_PixelDie()
	{
		if (FUpdate_Time1 > 0)
		{
			FUpdate_Time1 -= Time.deltaTime;
		}
		if (FUpdate_Time1 < 0)
		{
			FUpdate_Time1 = 0;
		}
		float value = 1-FUpdate_Time1/FUpdate_Time0;
		
		// The pixel value rises on easeOutCubic while the scale grows to 1.0 on easeInCubic.
		F2dxFX_PixelDie._Value1 = Mathfx.easeOutCubic(0, 1, value);
		
		transform.localScale = Vector3.Lerp(FScale0_vec3,
											FScale1_vec3,
											Mathfx.easeInCubic(0, 1, value));
		
		if (FUpdate_Time1 == 0)
		{
			Next(TGameState.Hiden);
		}
	}
	
	public void Show_PlasmaRainbow(float _time)
	{
		FShow_Time = _time;
		Next(TGameState.PlasmaRainbow);
	}
	void OnNext_PlasmaRainbow()
	{
		TFights_Manger.Instance.Play_PlasmaRainbow_AudioClip();
		
		
		F2dxFX_PlasmaRainbow._Alpha = 0;
		F2dxFX_PlasmaRainbow.enabled = true;
		
		FScale0_vec3 = Vector3.one * 0.6f;
		FScale1_vec3 = Vector3.one * 0.8f;
		
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	void OnUpdate_PlasmaRainbow()
	{
		if (FUpdate_Time1 > 0)
		{
			FUpdate_Time1 -= Time.deltaTime;
		}
		if (FUpdate_Time1 < 0)
		{
			FUpdate_Time1 = 0;
		}
		float value = 1-FUpdate_Time1/FUpdate_Time0;
		
		// Uses the same curves as Fire: _Alpha runs from 1 toward 0 on easeOutQuart and the scale
		// goes from 0.6 to 0.8.
		F2dxFX_PlasmaRainbow._Alpha = Mathfx.easeOutQuart(1, 0, value);
		
		transform.localScale = Vector3.Lerp(FScale0_vec3,
											FScale1_vec3,
											Mathfx.easeOutQuart(0, 1, value));
		
		if (FUpdate_Time1 == 0)
		{
			Next(TGameState.Hiden);
		}
	}
	
	public void Show_SandFX(float _time)
	{
		FShow_Time = _time;
		Next(TGameState.SandFX);
	}
	void OnNext_SandFX()
	{
		TFights_Manger.Instance.Play_SandFX_AudioClip();

		F2dxFX_SandFX._Alpha = 0;
		// Sand starts at 0.5, the same start OnUpdate_SandFX uses when easing it to 1.
		F2dxFX_SandFX.Sand = 0.5f;
		F2dxFX_SandFX.enabled = true;
		
		FScale0_vec3 = Vector3.one * 0.6f;
		FScale1_vec3 = Vector3.one * 0.3f;
		
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	void OnUpdate_SandFX()
	{
		if (FUpdate_Time1 > 0)
		{
			FUpdate_Time1 -= Time.deltaTime;
		}
		if (FUpdate_Time1 < 0)
		{
			FUpdate_Time1 = 0;
		}
		float value = 1-FUpdate_Time1/FUpdate_Time0;
		
		// _Alpha falls linearly while Sand follows easeInOutExpo, and the scale shrinks to 0.3 on
		// easeOutQuart.
		F2dxFX_SandFX._Alpha = Mathfx.linear(1, 0, value);
		F2dxFX_SandFX.Sand = Mathfx.easeInOutExpo(0.5f, 1, value);
		
		transform.localScale = Vector3.Lerp(FScale0_vec3,
											FScale1_vec3,
											Mathfx.easeOutQuart(0, 1, value));
		
		if (FUpdate_Time1 == 0)
		{
			Next(TGameState.Hiden);
		}
	}
	
	public void Show_Slim(float _time)
	{
		FShow_Time = _time;
		Next(TGameState.Slim);
	}
	void OnNext_Slim()
	{
		TFights_Manger.Instance.Play_Slim_AudioClip();
		
		
		// The setup and curves match Blood: TurnToLiquid goes from 0 to 1, Heat from 0.1 to 1, and
		// the scale from 0.6 to 0.7.
		F2dxFX_Slim.TurnToLiquid = 0;
		F2dxFX_Slim.Heat = 0.1f;
		F2dxFX_Slim.enabled = true;
		
		FScale0_vec3 = Vector3.one * 0.6f;
		FScale1_vec3 = Vector3.one * 0.7f;
		
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	void OnUpdate_Slim()
	{
		if (FUpdate_Time1 > 0)
		{
			FUpdate_Time1 -= Time.deltaTime;
		}
		if (FUpdate_Time1 < 0)
		{
			FUpdate_Time1 = 0;
		}
		float value = 1-FUpdate_Time1/FUpdate_Time0;
		
		F2dxFX_Slim.TurnToLiquid = Mathfx.easeInQuad(0, 1, value);
		F2dxFX_Slim.Heat = Mathfx.easeInQuad(0.1f, 1, value);
		
		transform.localScale = Vector3.Lerp(FScale0_vec3,
											FScale1_vec3,
											Mathfx.easeInOutQuad(0, 1, value));
		
		if (FUpdate_Time1 == 0)
		{
			Next(TGameState.Hiden);
		}
	}
	
	public void Show_Smoke(float _time)
	{
		FShow_Time = _time;
		Next(TGameState.Smoke);
	}
	void OnNext_Smoke()
	{
		TFights_Manger.Instance.Play_Smoke_AudioClip();
		
		
		// Only _Value2 is reset here; _Alpha is first set by OnUpdate_Smoke in the same frame.
		F2dxFX_Smoke._Value2 = 0;
		F2dxFX_Smoke.enabled = true;
		
		FScale0_vec3 = Vector3.one * 0.6f;
		FScale1_vec3 = Vector3.one * 0.8f;
		
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	void OnUpdate_Smoke()
	{
		if (FUpdate_Time1 > 0)
		{
			FUpdate_Time1 -= Time.deltaTime;
		}
		if (FUpdate_Time1 < 0)
		{
			FUpdate_Time1 = 0;
		}
		float value = 1-FUpdate_Time1/FUpdate_Time0;
		
		F2dxFX_Smoke._Alpha = Mathfx.easeInExpo(1, 0, value);
		F2dxFX_Smoke._Value2 = Mathfx.easeOutQuart(0, 1, value);
		
		transform.localScale = Vector3.Lerp(FScale0_vec3,
											FScale1_vec3,
											Mathfx.easeOutQuart(0, 1, value));
		
		if (FUpdate_Time1 == 0)
		{
			Next(TGameState.Hiden);
		}
	}
	
	public void Show_StoneFX(float _time)
	{
		FShow_Time = _time;
		Next(TGameState.StoneFX);
	}
	void OnNext_StoneFX()
	{
		
		TFights_Manger.Instance.Play_StoneFX_AudioClip();

		
		F2dxFX_StoneFX._Alpha = 0;
		F2dxFX_StoneFX.IntoStone = 0;
		F2dxFX_StoneFX.enabled = true;
		
		FScale0_vec3 = Vector3.one * 0.6f;
		FScale1_vec3 = Vector3.one * 0.5f;
		
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	void OnUpdate_StoneFX()
	{
		if (FUpdate_Time1 > 0)
		{
			FUpdate_Time1 -= Time.deltaTime;
		}
		if (FUpdate_Time1 < 0)
		{
			FUpdate_Time1 = 0;
		}
		float value = 1-FUpdate_Time1/FUpdate_Time0;
		
		// IntoStone rises on easeOutQuart while _Alpha falls on easeInExpo, and the scale shrinks
		// from 0.6 to 0.5.
		F2dxFX_StoneFX._Alpha = Mathfx.easeInExpo(1, 0, value);
		F2dxFX_StoneFX.IntoStone = Mathfx.easeOutQuart(0, 1, value);
		
		transform.localScale = Vector3.Lerp(FScale0_vec3,
											FScale1_vec3,
											Mathfx.easeOutQuart(0, 1, value));
		
		if (FUpdate_Time1 == 0)
		{
			Next(TGameState.Hiden);
		}
	}
	
	public void Show_Twist(float _time)
	{
		FShow_Time = _time;
		Next(TGameState.Twist);
	}
	void OnNext_Twist()
	{
		TFights_Manger.Instance.Play_Twist_AudioClip();
		
		
		F2dxFX_Twist._Alpha = 0;
		F2dxFX_Twist.Distortion = 0;
		F2dxFX_Twist.enabled = true;
		
		FScale0_vec3 = Vector3.one * 0.6f;
		FScale1_vec3 = Vector3.one * 1.0f;
		
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	void OnUpdate_Twist()
	{
		if (FUpdate_Time1 > 0)
		{
			FUpdate_Time1 -= Time.deltaTime;
		}
		if (FUpdate_Time1 < 0)
		{
			FUpdate_Time1 = 0;
		}
		float value = 1-FUpdate_Time1/FUpdate_Time0;
		
		// _Alpha uses Mathfx.Lerp from 1 to 0 and Distortion uses easeInOutQuad. The scale grows
		// to 1.0 on easeInExpo, so most of the growth comes near the end.
		F2dxFX_Twist._Alpha = Mathfx.Lerp(1, 0, value);
		F2dxFX_Twist.Distortion = Mathfx.easeInOutQuad(0, 1, value);
		
		transform.localScale = Vector3.Lerp(FScale0_vec3,
											FScale1_vec3,
											Mathfx.easeInExpo(0, 1, value));
		
		if (FUpdate_Time1 == 0)
		{
			Next(TGameState.Hiden);
		}
	}
	
	public void Show_WoodFX(float _time)
	{
		FShow_Time = _time;
		Next(TGameState.WoodFX);
	}
	void OnNext_WoodFX()
	{
		TFights_Manger.Instance.Play_WoodFX_AudioClip();
		
		
		F2dxFX_WoodFX._Alpha = 0;
		F2dxFX_WoodFX.IntoWood = 0;
		F2dxFX_WoodFX.enabled = true;
		
		FScale0_vec3 = Vector3.one * 0.6f;
		FScale1_vec3 = Vector3.one * 0.5f;
		
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	void OnUpdate_WoodFX()
	{
		if (FUpdate_Time1 > 0)
		{
			FUpdate_Time1 -= Time.deltaTime;
		}
		if (FUpdate_Time1 < 0)
		{
			FUpdate_Time1 = 0;
		}
		float value = 1-FUpdate_Time1/FUpdate_Time0;
		
		// Uses the same curve set as StoneFX but drives IntoWood instead of IntoStone, with the
		// scale going from 0.6 to 0.5.
		F2dxFX_WoodFX._Alpha = Mathfx.easeInExpo(1, 0, value);
		F2dxFX_WoodFX.IntoWood = Mathfx.easeOutQuart(0, 1, value);
		
		transform.localScale = Vector3.Lerp(FScale0_vec3,
											FScale1_vec3,
											Mathfx.easeOutQuart(0, 1, value));
		
		if (FUpdate_Time1 == 0)
		{
			// Queues the hiding step, which Update applies on the next frame, so this last frame
			// still renders at full progress.
			Next(TGameState.Hiden);
		}
	}
}
