/*
 * Runs a set of full-screen camera filter components through a small state machine, so only one
 * effect is animated at a time. Awake adds every filter to the same GameObject, disabled. The
 * public Show_ methods queue a target state with Next; Update then applies the queued state by
 * calling its OnNext_ setup once, and calls that state's OnUpdate_ every frame. Every animated
 * state shares FUpdate_Time0 (duration) and FUpdate_Time1 (time remaining), so progress 1 -
 * Time1/Time0 rises from 0 to 1. Most states go back to Idle when Time1 reaches 0, and Idle's
 * setup disables all enabled filters; Radial_Fast_In, Dissipation_In, Blur_Focus and Blur_Focus_In
 * hold their final values instead.
 */
using UnityEngine;

public class TCameraFilter : MonoBehaviour
{
	/// <summary>
	/// Set in Awake. Instance returns null until some TCameraFilter has awoken, and with several of
	/// them it refers to whichever awoke last.
	/// </summary>
	static TCameraFilter FInstance;
	static public TCameraFilter Instance{
		get{
			return FInstance;
		}
	}

	/// <summary>
	/// Adds one of each filter component to this GameObject and disables each at once, so nothing
	/// renders until a Show_ call enables it. Every other method dereferences these fields, so none
	/// of them may run before Awake.
	/// </summary>
	void Awake()
	{	
		FInstance = this;
		//启动时先关闭所有的特效
		FCameraFilterPack_Blur_BlurHole = gameObject.AddComponent<CameraFilterPack_Blur_BlurHole>();
		FCameraFilterPack_Blur_BlurHole.enabled = false;

		FCameraFilterPack_Blur_Focus = gameObject.AddComponent<CameraFilterPack_Blur_Focus>();
		FCameraFilterPack_Blur_Focus.enabled = false;

		FCameraFilterPack_Blur_Radial_Fast = gameObject.AddComponent<CameraFilterPack_Blur_Radial_Fast>();
		FCameraFilterPack_Blur_Radial_Fast.enabled = false;

		FCameraFilterPack_Distortion_Dissipation = gameObject.AddComponent<CameraFilterPack_Distortion_Dissipation>();
		FCameraFilterPack_Distortion_Dissipation.enabled = false;

		FCameraFilterPack_FX_EarthQuake = gameObject.AddComponent<CameraFilterPack_FX_EarthQuake>();
		FCameraFilterPack_FX_EarthQuake.enabled = false;

		FCameraFilterPack_FX_Funk = gameObject.AddComponent<CameraFilterPack_FX_Funk>();
		FCameraFilterPack_FX_Funk.enabled = false;

		FCameraFilterPack_FX_Hypno = gameObject.AddComponent<CameraFilterPack_FX_Hypno>();
		FCameraFilterPack_FX_Hypno.enabled = false;

		FCameraFilterPack_FX_Plasma = gameObject.AddComponent<CameraFilterPack_FX_Plasma>();
		FCameraFilterPack_FX_Plasma.enabled = false;

		FCameraFilterPack_Vision_Warp = gameObject.AddComponent<CameraFilterPack_Vision_Warp>();
		FCameraFilterPack_Vision_Warp.enabled = false;

		FCameraFilterPack_Vision_Warp2 = gameObject.AddComponent<CameraFilterPack_Vision_Warp2>();
		FCameraFilterPack_Vision_Warp2.enabled = false;

		FCameraFilterPack_Atmosphere_Snow_8bits = gameObject.AddComponent<CameraFilterPack_Atmosphere_Snow_8bits>();
		FCameraFilterPack_Atmosphere_Snow_8bits.enabled = false;

		FCameraFilterPack_Distortion_Dream2 = gameObject.AddComponent<CameraFilterPack_Distortion_Dream2>();
		FCameraFilterPack_Distortion_Dream2.enabled = false;


		FCameraFilterPack_Distortion_Flag = gameObject.AddComponent<CameraFilterPack_Distortion_Flag>();
		FCameraFilterPack_Distortion_Flag.enabled = false;

		FCameraFilterPack_Distortion_ShockWave = gameObject.AddComponent<CameraFilterPack_Distortion_ShockWave>();
		FCameraFilterPack_Distortion_ShockWave.enabled = false;

		FCameraFilterPack_Distortion_Water_Drop = gameObject.AddComponent<CameraFilterPack_Distortion_Water_Drop>();
		FCameraFilterPack_Distortion_Water_Drop.enabled = false;

		FCameraFilterPack_Distortion_Wave_Horizontal = gameObject.AddComponent<CameraFilterPack_Distortion_Wave_Horizontal>();
		FCameraFilterPack_Distortion_Wave_Horizontal.enabled = false;

		FCameraFilterPack_Color_Invert = gameObject.AddComponent<CameraFilterPack_Color_Invert>();
		FCameraFilterPack_Color_Invert.enabled = false;
	}
	/// <summary>
	/// The components added in Awake. The state handlers toggle and tune only these instances; the
	/// static Change* members used elsewhere belong to the filter types, not to these objects.
	/// </summary>
	private CameraFilterPack_Blur_Focus FCameraFilterPack_Blur_Focus;
	private CameraFilterPack_Blur_BlurHole FCameraFilterPack_Blur_BlurHole;
	private CameraFilterPack_Blur_Radial_Fast FCameraFilterPack_Blur_Radial_Fast;
	private CameraFilterPack_Distortion_Dissipation FCameraFilterPack_Distortion_Dissipation;
	private CameraFilterPack_Atmosphere_Snow_8bits FCameraFilterPack_Atmosphere_Snow_8bits;
	private CameraFilterPack_Distortion_Dream2 FCameraFilterPack_Distortion_Dream2;

	private CameraFilterPack_Distortion_Flag FCameraFilterPack_Distortion_Flag;

	private CameraFilterPack_Distortion_ShockWave FCameraFilterPack_Distortion_ShockWave;
	private CameraFilterPack_Distortion_Water_Drop FCameraFilterPack_Distortion_Water_Drop;
	private CameraFilterPack_Distortion_Wave_Horizontal FCameraFilterPack_Distortion_Wave_Horizontal;
	private CameraFilterPack_FX_EarthQuake FCameraFilterPack_FX_EarthQuake;
	private CameraFilterPack_FX_Funk FCameraFilterPack_FX_Funk;
	private CameraFilterPack_FX_Hypno FCameraFilterPack_FX_Hypno;
	private CameraFilterPack_FX_Plasma FCameraFilterPack_FX_Plasma;
	private CameraFilterPack_Vision_Warp FCameraFilterPack_Vision_Warp;
	private CameraFilterPack_Vision_Warp2 FCameraFilterPack_Vision_Warp2;
	private CameraFilterPack_Color_Invert FCameraFilterPack_Color_Invert;
	/// <summary>
	/// 判断是否有Camera滤镜发生器处于Busy状态
	/// </summary>
	/// <returns><c>true</c>, if camera is busy, <c>false</c> otherwise.</returns>
	public bool Is_Busy()
	{
		// Reports true while any filter added in Awake is enabled, whichever path enabled it. A
		// state such as Blur_Focus_In, which never turns itself off, keeps this true until an Out,
		// Off or Idle call.
		return FCameraFilterPack_Blur_Focus.enabled  || 
				FCameraFilterPack_Blur_BlurHole.enabled  || 
				FCameraFilterPack_Blur_Radial_Fast.enabled  || 
				FCameraFilterPack_Distortion_Dissipation.enabled  || 
				FCameraFilterPack_Atmosphere_Snow_8bits.enabled  || 
				FCameraFilterPack_Distortion_Dream2.enabled  || 
				FCameraFilterPack_Distortion_Flag.enabled  || 
				FCameraFilterPack_Distortion_ShockWave.enabled  || 
				FCameraFilterPack_Distortion_Water_Drop.enabled  || 
				FCameraFilterPack_Distortion_Wave_Horizontal.enabled  || 
				FCameraFilterPack_FX_EarthQuake.enabled  || 
				FCameraFilterPack_FX_Funk.enabled  || 
				FCameraFilterPack_FX_Hypno.enabled  || 
				FCameraFilterPack_FX_Plasma.enabled  || 
				FCameraFilterPack_Vision_Warp.enabled  || 
				FCameraFilterPack_Vision_Warp2.enabled  || 
				FCameraFilterPack_Color_Invert.enabled;
	}

	/// <summary>
	/// Setting this property enables or disables the earthquake component directly. It changes
	/// neither FGameState nor the shared timer, and the FX_EarthQuake state can later overwrite the
	/// component's enabled flag without updating this field.
	/// </summary>
	bool FEarthQuake_Flag = false;
	public bool EarthQuake_Flag{
		get{
			return FEarthQuake_Flag;
		}
		set{
			FEarthQuake_Flag = value;
			FCameraFilterPack_FX_EarthQuake.enabled = value;
		}
	}

	/// <summary>
	/// Toggles the Dream2 component directly, outside the state machine, in the same way as
	/// EarthQuake_Flag. The Distortion_Dream2 state also disables this component when its timer
	/// ends, without clearing the field.
	/// </summary>
	bool FDistortion_Dream2_Flag = false;
	public bool Distortion_Dream2_Flag{
		get{
			return FDistortion_Dream2_Flag;
		}
		set{
			FDistortion_Dream2_Flag = value;
			FCameraFilterPack_Distortion_Dream2.enabled = value;
		}
	}

	// Use this for initialization
	void Start ()
	{
	}
	#region
	/// <summary>
	/// GameState
	/// </summary>
	public enum TGameState:int{
		/// <summary>
		/// None means no state. Next(None) clears the current state, so Update then runs no
		/// per-frame handler.
		/// </summary>
		None,

		/// <summary>
		/// Applying Idle disables every enabled filter, and Idle has no per-frame handler.
		/// </summary>
		Idle,

		/// <summary>
		/// The _In and _Out states come in pairs. Their setups start the filter value at opposite
		/// ends and animate it over a fixed time.
		/// </summary>
		Blur_BlurHole_In,
		Blur_BlurHole_Out,

		Blur_Radial_Fast_In,
		Blur_Radial_Fast_Out,

		Distortion_Dissipation_In,
		Distortion_Dissipation_Out,

		/// <summary>
		/// Blur_Focus moves the focus centre between screen positions, and Blur_Focus_In/Out open
		/// and close a central focus.
		/// </summary>
		Blur_Focus,
		Blur_Focus_In,
		Blur_Focus_Out,

		/// <summary>
		/// These states run for a caller-supplied number of seconds, read from FShow_Time when the
		/// state is applied.
		/// </summary>
		FX_EarthQuake,
		FX_Funk,
		FX_Hypno,
		FX_Plasma,
			
		Vision_Warp,
		Vision_Warp2,

		Atmosphere_Snow_8bits,

		Distortion_Dream2,

		Distortion_Flag,

		Distortion_ShockWave,
		Distortion_Water_Drop,
		Distortion_Wave_Horizontal,

		Color_Invert,
	}

	/// <summary>
	/// The pending state. Update applies it once FNext_Delay reaches 0 and then resets it to None.
	/// </summary>
	TGameState FNext_GameState;
	/// <summary>
	/// The current state. It selects the per-frame handler in Update.
	/// </summary>
	TGameState FGameState;

	/// <summary>
	/// Seconds left before the pending state is applied. It is clamped to exactly 0, so the
	/// equality test in Update is reliable.
	/// </summary>
	float FNext_Delay = 0f;

	/// <summary>
	/// Queues a state and only records it here. The setup runs from Update, no earlier than the
	/// next frame. A second call before then overwrites the first, so the last call made in a frame
	/// wins.
	/// </summary>
	void Next(TGameState _state, float delay = 0f)
	{
		FNext_Delay = delay;
		FNext_GameState = _state;
		// None is applied at once, because Update would treat a pending None as nothing to do and
		// the old state would keep animating.
		if(_state == TGameState.None){
			FGameState = TGameState.None;
		}
	}
	#endregion

	#region
	/// <summary>
	/// Update 
	/// </summary>
	float FUpdate_Time0 = 0;
	/// <summary>
	/// FUpdate_Time0 holds the duration and FUpdate_Time1 the time remaining. One pair serves every
	/// state, so applying a new state restarts the timing of whatever was running. Example: Time0
	/// 0.5 and 0.2 s elapsed gives Time1 0.3, so progress is 1 - 0.3/0.5 = 0.4.
	/// </summary>
	float FUpdate_Time1 = 0;

	/// <summary>
	/// Each frame runs two steps in this order. First it counts down the delay and applies any
	/// pending state through its OnNext_ setup. Then it runs the per-frame handler of the current
	/// state. A newly applied state therefore gets its first update in the same frame.
	/// </summary>
	void Update()
	{
		// Clamping to 0 ensures the delay ends on an exact 0, which the next test relies on.
		if(FNext_Delay > 0f){
			FNext_Delay -= Time.deltaTime;
			if(FNext_Delay < 0f)
				FNext_Delay = 0f;
		}
		if(FNext_Delay == 0f){
			#region 状态切换
			// Clearing the pending value right after copying it means each OnNext_ setup runs once
			// per Next call. Switching states does not disable the previous effect's component;
			// that happens only in the old effect's own completion or in Idle.
			if(FNext_GameState != TGameState.None)
			{
				FGameState = FNext_GameState;
				FNext_GameState = TGameState.None;

				// A state with no case here only updates FGameState and enables nothing.
				switch( FGameState ){
				case TGameState.Idle:
					OnNext_Idle();
					break;

				case TGameState.Blur_BlurHole_In:
					OnNext_Blur_BlurHole_In();
					break;
				case TGameState.Blur_BlurHole_Out:
					OnNext_Blur_BlurHole_Out();
					break;

				case TGameState.Blur_Radial_Fast_In:
					OnNext_Blur_Radial_Fast_In();
					break;
				case TGameState.Blur_Radial_Fast_Out:
					OnNext_Blur_Radial_Fast_Out();
					break;
				
				case TGameState.Blur_Focus:
					OnNext_Blur_Focus();
					break;

				case TGameState.Blur_Focus_In:
					OnNext_Blur_Focus_In();
					break;
				case TGameState.Blur_Focus_Out:
					OnNext_Blur_Focus_Out();
					break;

				case TGameState.Distortion_Dissipation_In:
					OnNext_Distortion_Dissipation_In();
					break;
				case TGameState.Distortion_Dissipation_Out:
					OnNext_Distortion_Dissipation_Out();
					break;

				case TGameState.FX_EarthQuake:
					OnNext_FX_EarthQuake();
					break;

				case TGameState.FX_Funk:
					OnNext_FX_Funk();
					break;

				case TGameState.Vision_Warp:
					OnNext_Vision_Warp();
					break;
				
				case TGameState.Vision_Warp2:
					OnNext_Vision_Warp2();
					break;
				
				case TGameState.FX_Hypno:
					OnNext_FX_Hypno();
					break;
				
				case TGameState.Atmosphere_Snow_8bits:
					OnNext_Atmosphere_Snow_8bits();
					break;

				case TGameState.Distortion_Dream2:
					OnNext_Distortion_Dream2();
					break;
				
				case TGameState.Distortion_Flag:
					OnNext_Distortion_Flag();
					break;
				
				case TGameState.Distortion_ShockWave:
					OnNext_Distortion_ShockWave();
					break;
				
				case TGameState.Distortion_Water_Drop:
					OnNext_Distortion_Water_Drop();
					break;
				
				case TGameState.Distortion_Wave_Horizontal:
					OnNext_Distortion_Wave_Horizontal();
					break;

				case TGameState.Color_Invert:
					OnNext_Color_Invert();
					break;
				}
			}
			#endregion
		}
		#region 状态刷新
		// States with no case here, such as None and Idle, do nothing per frame.
		switch( FGameState ){
		case TGameState.Blur_BlurHole_In:
			OnUpdate_Blur_BlurHole_In();
			break;
		case TGameState.Blur_BlurHole_Out:
			OnUpdate_Blur_BlurHole_Out();
			break;

		case TGameState.Blur_Radial_Fast_In:
			OnUpdate_Blur_Radial_Fast_In();
			break;
		case TGameState.Blur_Radial_Fast_Out:
			OnUpdate_Blur_Radial_Fast_Out();
			break;

		case TGameState.Distortion_Dissipation_In:
			OnUpdate_Distortion_Dissipation_In();
			break;
		case TGameState.Distortion_Dissipation_Out:
			OnUpdate_Distortion_Dissipation_Out();
			break;

		case TGameState.Blur_Focus:
			OnUpdate_Blur_Focus();
			break;

		case TGameState.Blur_Focus_In:
			OnUpdate_Blur_Focus_In();
			break;
		case TGameState.Blur_Focus_Out:
			OnUpdate_Blur_Focus_Out();
			break;

		case TGameState.FX_EarthQuake:
			OnUpdate_FX_EarthQuake();
			break;

		case TGameState.FX_Funk:
			OnUpdate_FX_Funk();
			break;

		case TGameState.Vision_Warp:
			OnUpdate_Vision_Warp();
			break;
		
		case TGameState.Vision_Warp2:
			OnUpdate_Vision_Warp2();
			break;
		
		case TGameState.FX_Hypno:
			OnUpdate_FX_Hypno();
			break;
		
		case TGameState.Atmosphere_Snow_8bits:
			OnUpdate_Atmosphere_Snow_8bits();
			break;

		case TGameState.Distortion_Dream2:
			OnUpdate_Distortion_Dream2();
			break;
		
		case TGameState.Distortion_Flag:
			OnUpdate_Distortion_Flag();
			break;
		
		case TGameState.Distortion_ShockWave:
			OnUpdate_Distortion_ShockWave();
			break;
		
		case TGameState.Distortion_Water_Drop:
			OnUpdate_Distortion_Water_Drop();
			break;
		
		case TGameState.Distortion_Wave_Horizontal:
			OnUpdate_Distortion_Wave_Horizontal();
			break;

		case TGameState.Color_Invert:
			OnUpdate_Color_Invert();
			break;
		}
		#endregion
	}
	#endregion

	#region 状态控制器
	#region OnNext_Idle
	/// <summary>
	/// Disables each filter that is currently enabled, which ends effects left running by states
	/// that never turn themselves off.
	/// </summary>
	void OnNext_Idle()
	{
		if(FCameraFilterPack_Blur_Focus.enabled)  
			FCameraFilterPack_Blur_Focus.enabled = false;  
		if(FCameraFilterPack_Blur_BlurHole.enabled)  
			FCameraFilterPack_Blur_BlurHole.enabled = false;  
		if(FCameraFilterPack_Blur_Radial_Fast.enabled)  
			FCameraFilterPack_Blur_Radial_Fast.enabled = false;  
		if(FCameraFilterPack_Distortion_Dissipation.enabled)  
			FCameraFilterPack_Distortion_Dissipation.enabled = false;  
		if(FCameraFilterPack_Atmosphere_Snow_8bits.enabled)  
			FCameraFilterPack_Atmosphere_Snow_8bits.enabled = false;  
		if(FCameraFilterPack_Distortion_Dream2.enabled)  
			FCameraFilterPack_Distortion_Dream2.enabled = false;  
		if(FCameraFilterPack_Distortion_Flag.enabled)  
			FCameraFilterPack_Distortion_Flag.enabled = false;  
		if(FCameraFilterPack_Distortion_ShockWave.enabled)  
			FCameraFilterPack_Distortion_ShockWave.enabled = false;  
		if(FCameraFilterPack_Distortion_Water_Drop.enabled)  
			FCameraFilterPack_Distortion_Water_Drop.enabled = false;  
		if(FCameraFilterPack_Distortion_Wave_Horizontal.enabled)  
			FCameraFilterPack_Distortion_Wave_Horizontal.enabled = false;  
		if(FCameraFilterPack_FX_EarthQuake.enabled)  
			FCameraFilterPack_FX_EarthQuake.enabled = false;  
		if(FCameraFilterPack_FX_Funk.enabled)  
			FCameraFilterPack_FX_Funk.enabled = false;  
		if(FCameraFilterPack_FX_Hypno.enabled)  
			FCameraFilterPack_FX_Hypno.enabled = false;  
		if(FCameraFilterPack_FX_Plasma.enabled)  
			FCameraFilterPack_FX_Plasma.enabled = false;  
		if(FCameraFilterPack_Vision_Warp.enabled)  
			FCameraFilterPack_Vision_Warp.enabled = false;  
		if(FCameraFilterPack_Vision_Warp2.enabled)  
			FCameraFilterPack_Vision_Warp2.enabled = false;  
		if(FCameraFilterPack_Color_Invert)  
			FCameraFilterPack_Color_Invert.enabled = false;  
	}
	/// <summary>
	/// 状态变化：Idle：空闲状态
	/// </summary>
	public void Idle(){
		// Queued like any other state. Idle's setup runs on the next Update, not during this call.
		Next(TGameState.Idle);
	}
	#endregion
	#region OnNext_Blur_BlurHole_In
	/// <summary>
	/// This and every other Show_ method pass delay 0, so the effect starts on the next Update.
	/// </summary>
	public void Show_Blur_BlurHole_In(){
		Next(TGameState.Blur_BlurHole_In, 0f);
	}
	/// <summary>
	/// The radius starts at 1 and shrinks over half a second.
	/// </summary>
	void OnNext_Blur_BlurHole_In()
	{
		FCameraFilterPack_Blur_BlurHole._Radius = 1;
		FCameraFilterPack_Blur_BlurHole.enabled = true;
		FUpdate_Time0 = FUpdate_Time1 = 0.5f;
	}
	/// <summary>
	/// Counts the shared timer down and clamps it at 0. Passes start 1, end 0 and the progress to
	/// Mathfx.easeOutCubic for the radius. Example: 0.25 s in gives progress 1 - 0.25/0.5 = 0.5.
	/// </summary>
	void OnUpdate_Blur_BlurHole_In()
	{
		if(FUpdate_Time1 > 0f) {
			FUpdate_Time1 -= Time.deltaTime;
		}

		if(FUpdate_Time1 < 0f) {
			FUpdate_Time1 = 0f;
		}
		FCameraFilterPack_Blur_BlurHole._Radius = Mathfx.easeOutCubic(1,0,1 - (float)FUpdate_Time1 / (float)FUpdate_Time0);
		// When the timer ends, the state moves to Idle. Idle's setup is what disables BlurHole,
		// one frame later.
		if(FUpdate_Time1 == 0f)
		{
			Next(TGameState.Idle);
		}
	}
	#endregion

	#region OnNext_Blur_BlurHole_Out
	public void Show_Blur_BlurHole_Out(){
		Next(TGameState.Blur_BlurHole_Out, 0f);
	}
	/// <summary>
	/// The reverse of the In state: the radius starts at 0 and runs over 2 seconds.
	/// </summary>
	void OnNext_Blur_BlurHole_Out()
	{
		FCameraFilterPack_Blur_BlurHole._Radius = 0;
		FCameraFilterPack_Blur_BlurHole.enabled = true;
		FUpdate_Time0 = FUpdate_Time1 = 2;
	}
	void OnUpdate_Blur_BlurHole_Out()
	{
		if(FUpdate_Time1 > 0f) {
			FUpdate_Time1 -= Time.deltaTime;
		}

		if(FUpdate_Time1 < 0f) {
			FUpdate_Time1 = 0f;
		}
		// Linear from 0 to 1 through Mathfx.Lerp. Example: 1.5 s of the 2 s gives progress 0.75.
		FCameraFilterPack_Blur_BlurHole._Radius = Mathfx.Lerp(0,1,1 - (float)FUpdate_Time1 / (float)FUpdate_Time0);
		if(FUpdate_Time1 == 0f)
		{
			// Disables the filter here before Idle is queued.
			FCameraFilterPack_Blur_BlurHole.enabled = false;
			Next(TGameState.Idle);
		}
	}
	#endregion

	#region OnNext_Blur_Radial_Fast_In
	public void Show_Blur_Radial_Fast_In(){
		Next(TGameState.Blur_Radial_Fast_In, 0f);
	}
	/// <summary>
	/// ChangeValue is a static member of the filter type, so it is shared by every instance of that
	/// type.
	/// </summary>
	void OnNext_Blur_Radial_Fast_In()
	{
		CameraFilterPack_Blur_Radial_Fast.ChangeValue = 0;
		FCameraFilterPack_Blur_Radial_Fast.enabled = true;
		FUpdate_Time0 = FUpdate_Time1 = 0.5f;
	}
	void OnUpdate_Blur_Radial_Fast_In()
	{
		// Once the timer reaches 0 this handler returns early and leaves ChangeValue at its final
		// value. The state never moves to Idle on its own; Show_Blur_Radial_Fast_Out or Idle ends
		// it.
		if(FUpdate_Time1 == 0) return;
		if(FUpdate_Time1 > 0f) {
			FUpdate_Time1 -= Time.deltaTime;
		}

		if(FUpdate_Time1 < 0f) {
			FUpdate_Time1 = 0f;
		}
		// Eases ChangeValue from 0 to -0.5 over the half second.
		CameraFilterPack_Blur_Radial_Fast.ChangeValue = Mathfx.easeOutCubic(0,-0.5f,1 - (float)FUpdate_Time1 / (float)FUpdate_Time0);
	}
	#endregion 

	#region OnNext_Blur_Radial_Fast_Out
	public void Show_Blur_Radial_Fast_Out(){
		Next(TGameState.Blur_Radial_Fast_Out, 0f);
	}
	/// <summary>
	/// Starts at the In state's end value of -0.5 and returns to 0 over 1 second.
	/// </summary>
	void OnNext_Blur_Radial_Fast_Out()
	{
		CameraFilterPack_Blur_Radial_Fast.ChangeValue = -0.5f;
		FCameraFilterPack_Blur_Radial_Fast.enabled = true;
		FUpdate_Time0 = FUpdate_Time1 = 1;
	}
	void OnUpdate_Blur_Radial_Fast_Out()
	{
		if(FUpdate_Time1 > 0f) {
			FUpdate_Time1 -= Time.deltaTime;
		}

		if(FUpdate_Time1 < 0f) {
			FUpdate_Time1 = 0f;
		}
		// Linear. Example: 0.5 s in gives progress 0.5 and ChangeValue -0.25.
		CameraFilterPack_Blur_Radial_Fast.ChangeValue = Mathfx.Lerp(-0.5f,0,1 - (float)FUpdate_Time1 / (float)FUpdate_Time0);
		if(FUpdate_Time1 == 0f)
		{
			// This state does not disable the radial blur itself; Idle's setup disables it on the
			// next frame.
			Next(TGameState.Idle);
		}
	}
	#endregion

	#region OnNext_Distortion_Dissipation_In
	public void Show_Distortion_Dissipation_In(){
		Next(TGameState.Distortion_Dissipation_In, 0f);
	}
	/// <summary>
	/// 初次开始时，需要关闭特效，Distortion_Dissipation_Out中有触发Bug
	/// </summary>
	public void Reset_Distortion_Dissipation()
	{
		// Turns the dissipation filter off directly, with no change to FGameState or the timer.
		FCameraFilterPack_Distortion_Dissipation.enabled = false;
	}
	/// <summary>
	/// Animates ChangeValue from 0 to 2.99 over 0.5 s. The value then stays at 2.99 with the filter
	/// enabled until the Out state or Idle runs.
	/// </summary>
	void OnNext_Distortion_Dissipation_In()
	{
		CameraFilterPack_Distortion_Dissipation.ChangeValue = 0;
		FCameraFilterPack_Distortion_Dissipation.enabled = true;
		FUpdate_Time0 = FUpdate_Time1 = 0.5f;
	}
	void OnUpdate_Distortion_Dissipation_In()
	{
		// Returns early once finished, so the final value is not recomputed on every frame.
		if(FUpdate_Time1 == 0) return;
		if(FUpdate_Time1 > 0f) {
			FUpdate_Time1 -= Time.deltaTime;
		}

		if(FUpdate_Time1 < 0f) {
			FUpdate_Time1 = 0f;
		}
		CameraFilterPack_Distortion_Dissipation.ChangeValue =Mathfx.easeOutCubic(0,2.99f,1 - (float)FUpdate_Time1 / (float)FUpdate_Time0);
	}
	#endregion
	#region OnNext_Distortion_Dissipation_Out
	public void Show_Distortion_Dissipation_Out(){
		Next(TGameState.Distortion_Dissipation_Out, 0f);
	}
	void OnNext_Distortion_Dissipation_Out()
	{
		// Starts at 2.99, the In state's end value, and eases back to 0 over 1 second.
		CameraFilterPack_Distortion_Dissipation.ChangeValue = 2.99f;
		FCameraFilterPack_Distortion_Dissipation.enabled = true;
		FUpdate_Time0 = FUpdate_Time1 = 1;
	}
	void OnUpdate_Distortion_Dissipation_Out()
	{
		if(FUpdate_Time1 > 0f) {
			FUpdate_Time1 -= Time.deltaTime;
		}
		

		if(FUpdate_Time1 < 0f) {
			FUpdate_Time1 = 0f;
		}
		CameraFilterPack_Distortion_Dissipation.ChangeValue =Mathfx.easeOutCubic(2.99f,0,1 - (float)FUpdate_Time1 / (float)FUpdate_Time0);

		if(FUpdate_Time1 == 0f)
		{
			// Disables the filter when the timer ends, then goes back to Idle.
			FCameraFilterPack_Distortion_Dissipation.enabled = false;
			Next(TGameState.Idle);
		}
	}
	#endregion

	#region OnNext_FX_EarthQuake
	/// <summary>
	/// One field serves every timed Show_ method. A state reads it only when it is applied, so a
	/// later Show_ call in the same frame replaces both the state and its time.
	/// </summary>
	float FShow_Time = 0;
	/// <summary>
	/// Defaults to one second when no time is given.
	/// </summary>
	public void Show_FX_EarthQuake(float _time = 1.0f){
		FShow_Time = _time;
		Next(TGameState.FX_EarthQuake, 0f);
	}
	void OnNext_FX_EarthQuake()
	{
		FCameraFilterPack_FX_EarthQuake.enabled = true;
		// The caller's time becomes both the duration and the time remaining.
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	void OnUpdate_FX_EarthQuake()
	{
		if(FUpdate_Time1 > 0f) {
			FUpdate_Time1 -= Time.deltaTime;
		}


		if(FUpdate_Time1 < 0f) {
			FUpdate_Time1 = 0f;
		}

		CameraFilterPack_Blur_Focus.ChangeEyes =Mathfx.easeOutCubic(64,0.12f,1 - (float)FUpdate_Time1 / (float)FUpdate_Time0);

		if(FUpdate_Time1 == 0f)
		{
			// Disables the earthquake filter when the timer ends, then goes back to Idle.
			FCameraFilterPack_FX_EarthQuake.enabled = false;
			Next(TGameState.Idle);
		}
	}
	#endregion	

	#region OnNext_Blur_Focus
	/// <summary>
	/// The position index passed to Show_Blur_Focus. OnNext_Blur_Focus maps it to a horizontal
	/// focus centre.
	/// </summary>
	int FBlur_Focus_Locate = 0;
	/// <summary>
	/// 聚焦效果
	/// </summary>
	/// <param name="_locate">locate: 0/1/2.</param>
	public void Show_Blur_Focus(int _locate){
		FBlur_Focus_Locate = _locate;
		Next(TGameState.Blur_Focus, 0f);
	}
	/// <summary>
	/// Start (0) and end (1) values for the eye and centre-X animations. Their end values outlast a
	/// run, so the next Blur_Focus run can start from the previous target.
	/// </summary>
	float FBlur_Focus_ChangeEyes0 = 0;
	float FBlur_Focus_ChangeEyes1 = 0;
	float FBlur_Focus_ChangeCenterX0 = 0;
	float FBlur_Focus_ChangeCenterX1 = 0;

	/// <summary>
	/// Sets the focus centre from the locate index and the enemy count. With exactly 2 enemies,
	/// index 0 maps to -0.275 and 1 to 0.275. With any other count, 0 maps to -0.5, 1 to 0 and 2 to
	/// 0.5. An index outside its mapping leaves the centre values unchanged.
	/// </summary>
	void OnNext_Blur_Focus()
	{
		// The filter is already on. The centre start and end are both set to the new target, so
		// the centre jumps there instead of sliding, and the eye value eases from the component's
		// current _Eyes toward 1.
		if(FCameraFilterPack_Blur_Focus.enabled)
		{
			if(TFights_Manger.Instance.Fights_Enemy_List.Count == 2){
				switch(FBlur_Focus_Locate)
				{
				case 0:
					FBlur_Focus_ChangeCenterX0 = FBlur_Focus_ChangeCenterX1 = -0.275f;
					break;
				case 1:
					FBlur_Focus_ChangeCenterX0 = FBlur_Focus_ChangeCenterX1 = 0.275f;
					break;
				}
			}else{
				switch(FBlur_Focus_Locate)
				{
				case 0:
					FBlur_Focus_ChangeCenterX0 = FBlur_Focus_ChangeCenterX1 = -0.5f;
					break;
				case 1:
					FBlur_Focus_ChangeCenterX0 = FBlur_Focus_ChangeCenterX1 = 0f;
					break;
				case 2:
					FBlur_Focus_ChangeCenterX0 = FBlur_Focus_ChangeCenterX1 = 0.5f;
					break;
				}
			}
			FBlur_Focus_ChangeEyes0 = 64;
			FBlur_Focus_ChangeEyes1 = 1;
			// The timer restarts at 0.25 s only when less than that is left, so a repeated call
			// while the previous animation still has more time keeps that animation's timing.
			if(FUpdate_Time1 < 0.25f){
				FUpdate_Time0 = FUpdate_Time1 = 0.25f;
			}
			FBlur_Focus_ChangeEyes0 = FCameraFilterPack_Blur_Focus._Eyes;
			
		}else{
			// The filter is off. The slide starts from the previous run's target. Example with 3
			// enemies: last index 2 (0.5) and new index 0 slides the centre from 0.5 to -0.5 over
			// 0.5 s.
			FBlur_Focus_ChangeCenterX0 = FBlur_Focus_ChangeCenterX1;
			if(TFights_Manger.Instance.Fights_Enemy_List.Count == 2){
				switch(FBlur_Focus_Locate)
				{
				case 0:
					FBlur_Focus_ChangeCenterX1 = -0.275f;
					break;
				case 1:
					FBlur_Focus_ChangeCenterX1 = 0.275f;
					break;
				}
			}else{
				switch(FBlur_Focus_Locate)
				{
				case 0:
					FBlur_Focus_ChangeCenterX1 = -0.5f;
					break;
				case 1:
					FBlur_Focus_ChangeCenterX1 = 0f;
					break;
				case 2:
					FBlur_Focus_ChangeCenterX1 = 0.5f;
					break;
				}
			}

			// Instance and static focus values are set together before the component is enabled.
			// The focus sits at centre Y 0.4 with size 5.
			FBlur_Focus_ChangeEyes0 = 1;
			FBlur_Focus_ChangeEyes1 = 1;
			FCameraFilterPack_Blur_Focus._Size = 5;
			FCameraFilterPack_Blur_Focus._Eyes = 64;
			FCameraFilterPack_Blur_Focus.CenterX = FBlur_Focus_ChangeCenterX0;
			CameraFilterPack_Blur_Focus.ChangeCenterX = FBlur_Focus_ChangeCenterX0;
			FCameraFilterPack_Blur_Focus.CenterY = 0.4f;
			CameraFilterPack_Blur_Focus.ChangeCenterY = 0.4f;
			CameraFilterPack_Blur_Focus.ChangeSize = 5;
			CameraFilterPack_Blur_Focus.ChangeEyes = FBlur_Focus_ChangeEyes0;
			FCameraFilterPack_Blur_Focus.enabled = true;
			FUpdate_Time0 = FUpdate_Time1 = 0.5f;
		}
	}
	/// <summary>
	/// Animates only while time remains. After that the values stay put, and the state does not
	/// leave Blur_Focus until Off_Blur_Focus or another state is applied.
	/// </summary>
	void OnUpdate_Blur_Focus()
	{
		if(FUpdate_Time1 > 0f) {
			FUpdate_Time1 -= Time.deltaTime;
			if(FUpdate_Time1 < 0f) {
				FUpdate_Time1 = 0f;
			}
			CameraFilterPack_Blur_Focus.ChangeCenterX = Mathfx.easeOutCubic(FBlur_Focus_ChangeCenterX0,FBlur_Focus_ChangeCenterX1,1 - (float)FUpdate_Time1 / (float)FUpdate_Time0);
			CameraFilterPack_Blur_Focus.ChangeEyes =Mathfx.easeOutCubic(FBlur_Focus_ChangeEyes0,FBlur_Focus_ChangeEyes1,1 - (float)FUpdate_Time1 / (float)FUpdate_Time0);
		}
	}
	/// <summary>
	/// Disables the focus filter immediately, then queues Idle for the next frame.
	/// </summary>
	public void Off_Blur_Focus(){
		FCameraFilterPack_Blur_Focus.enabled = false;
		Next(TGameState.Idle, 0f);
	}
	#endregion

	#region OnNext_Blur_Focus_In
	/// <summary>
	/// 聚焦效果(中心清晰，周边模糊)
	/// </summary>
	float FBlur_Focus_In_Eyes = 0.12f;
	/// <summary>
	/// 0 means not yet decided. After the first Out it becomes 1 (keep using Blur_Focus_In/Out) or
	/// -1 (use the radial blur from then on), and it never changes again.
	/// </summary>
	int FUsed_Blur_Focus_Flag = 0;// 0/1/-1
	/// <summary>
	/// The real time of the first Blur_Focus_In. Time.realtimeSinceStartup ignores Time.timeScale.
	/// </summary>
	float FUsed_Blur_Focus_Time = 0;
	/// <summary>
	/// _size is the eye value reached at the end of the In animation, and the Out animation starts
	/// from it.
	/// </summary>
	public void Show_Blur_Focus_In(float _size = 0.12f){
		// Once the flag is -1, every later In call is sent to the radial blur effect instead.
		if(FUsed_Blur_Focus_Flag == -1){
			TCameraFilter.Instance.Show_Blur_Radial_Fast_In();
			return;
		}else{
			FBlur_Focus_In_Eyes = _size;
			Next(TGameState.Blur_Focus_In, 0f);
		}
	}
	
	void OnNext_Blur_Focus_In()
	{
		// Records the time only while the flag is undecided. Later In calls do not move the
		// reference time.
		if(FUsed_Blur_Focus_Flag == 0){
			FUsed_Blur_Focus_Time = Time.realtimeSinceStartup;
		}
		// Resets the focus to the screen centre with eyes 64 before enabling it. The update then
		// closes the eyes toward the requested size.
		FCameraFilterPack_Blur_Focus._Size = 5;
		FCameraFilterPack_Blur_Focus._Eyes = 64;

		FCameraFilterPack_Blur_Focus.CenterX = 0;
		FCameraFilterPack_Blur_Focus.CenterY = 0f;
		CameraFilterPack_Blur_Focus.ChangeCenterX = 0;
		CameraFilterPack_Blur_Focus.ChangeCenterY = 0f;
		CameraFilterPack_Blur_Focus.ChangeSize = 5;
		CameraFilterPack_Blur_Focus.ChangeEyes = 64;
		FCameraFilterPack_Blur_Focus.enabled = true;
		FUpdate_Time0 = FUpdate_Time1 = 0.5f;
	}
	/// <summary>
	/// Eases ChangeEyes from 64 to FBlur_Focus_In_Eyes over 0.5 s, then holds it. The state stays
	/// Blur_Focus_In until an Out call or Idle.
	/// </summary>
	void OnUpdate_Blur_Focus_In()
	{
		if(FUpdate_Time1 > 0f) {
			if(FUpdate_Time1 > 0f) {
				FUpdate_Time1 -= Time.deltaTime;
			}
			
			if(FUpdate_Time1 < 0f) {
				FUpdate_Time1 = 0f;
			}
			CameraFilterPack_Blur_Focus.ChangeEyes =Mathfx.easeOutCubic(64,FBlur_Focus_In_Eyes,1 - (float)FUpdate_Time1 / (float)FUpdate_Time0);
		}
	}
	#endregion
	#region OnNext_Blur_Focus_Out
	
	/// <summary>
	/// Routes to the radial blur Out when the flag is already -1, which mirrors Show_Blur_Focus_In.
	/// </summary>
	public void Show_Blur_Focus_Out(){
		if(FUsed_Blur_Focus_Flag == -1){
			TCameraFilter.Instance.Show_Blur_Radial_Fast_Out();
			return;
		}else{
			Next(TGameState.Blur_Focus_Out, 0f);
		}

	}
	void OnNext_Blur_Focus_Out()
	{
		if(FUsed_Blur_Focus_Flag == 0){
			// The first Out decides the flag. Example: In at 10.0 s and Out at 12.5 s gives 2.5 >
			// 2, so the flag becomes -1. Out at 11.5 s would give 1.
			if(Time.realtimeSinceStartup - FUsed_Blur_Focus_Time > 2){
				FUsed_Blur_Focus_Flag = -1;
			}else{
				FUsed_Blur_Focus_Flag = 1;
			}
		}
		Debug.Log(FUsed_Blur_Focus_Flag);
		// Restarts the eye value from the In target. This does not enable the component; if it is
		// off, the animation runs on a disabled filter.
		FCameraFilterPack_Blur_Focus._Eyes = FBlur_Focus_In_Eyes;
		FCameraFilterPack_Blur_Focus._Size = 5;
		CameraFilterPack_Blur_Focus.ChangeSize = 5;
		CameraFilterPack_Blur_Focus.ChangeEyes = FBlur_Focus_In_Eyes;
		FUpdate_Time0 = FUpdate_Time1 = 0.5f;
	}
	void OnUpdate_Blur_Focus_Out()
	{
		if(FUpdate_Time1 > 0f) {
			FUpdate_Time1 -= Time.deltaTime;
		}
		
		
		if(FUpdate_Time1 < 0f) {
			FUpdate_Time1 = 0f;
		}
		// Opens the eyes linearly from the In size back to 64 over 0.5 s. Example: 0.25 s in with
		// size 0.12 gives 0.12 + 0.5 × 63.88 = 32.06.
		CameraFilterPack_Blur_Focus.ChangeEyes = Mathfx.Lerp((float)FBlur_Focus_In_Eyes,64,1 - (float)FUpdate_Time1 / (float)FUpdate_Time0);
		if(FUpdate_Time1 == 0f)
		{
			// Disables the focus filter when the timer ends, then goes back to Idle.
			FCameraFilterPack_Blur_Focus.enabled = false;
			Next(TGameState.Idle);
		}
	}
	#endregion

	#region OnNext_Vision_Warp
	/// <summary>
	/// Runs for _time seconds. The warp fades out over the first fifth of that time and back in
	/// over the last fifth.
	/// </summary>
	public void Show_Vision_Warp(float _time){
		FShow_Time = _time;
		Next(TGameState.Vision_Warp, 0f);
	}
	void OnNext_Vision_Warp()
	{
		// ChangeValue2 is fixed at 1 for the run; only ChangeValue is animated in the update.
		CameraFilterPack_Vision_Warp.ChangeValue2 = 1;
		FCameraFilterPack_Vision_Warp.enabled = true;
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	void OnUpdate_Vision_Warp()
	{
		if(FUpdate_Time1 > 0f) {
			FUpdate_Time1 -= Time.deltaTime;
		}
		
		
		if(FUpdate_Time1 < 0f) {
			FUpdate_Time1 = 0f;
		}
		
		// Progress from 0 to 1. Example with a 5 s run: seconds 0 to 1 take ChangeValue from 1 to
		// 0, seconds 1 to 4 hold it at 0, and seconds 4 to 5 take it back to 1. At p = 0.1 the
		// value is Mathf.Lerp(1, 0, 0.5) = 0.5.
		float p = 1 - FUpdate_Time1 / FUpdate_Time0;
		// Both ends of Is_Between are inclusive, so p = 0.2 falls in this branch and gives 0,
		// matching the middle band.
		if(Is_Between(p,0f,0.2f)){
			CameraFilterPack_Vision_Warp.ChangeValue = Mathf.Lerp(1,0, p / 0.2f);
		}else{
			if(Is_Between(p,0.8f,1f)){
				CameraFilterPack_Vision_Warp.ChangeValue = Mathf.Lerp(0,1, (p - 0.8f) / 0.2f);
			}else{
				CameraFilterPack_Vision_Warp.ChangeValue = 0;
			}
		}

		if(FUpdate_Time1 == 0f)
		{
			FCameraFilterPack_Vision_Warp.enabled = false;
			Next(TGameState.Idle);
		}
	}
	#endregion

	#region OnNext_Vision_Warp2
	public void Show_Vision_Warp2(float _time){
		FShow_Time = _time;
		Next(TGameState.Vision_Warp2, 0f);
	}
	void OnNext_Vision_Warp2()
	{
		FCameraFilterPack_Vision_Warp2.enabled = true;
		// Same profile as Vision_Warp, but ChangeValue2 is fixed at 0.
		CameraFilterPack_Vision_Warp2.ChangeValue2 = 0;
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	/// <summary>
	/// True when value0 lies within [low, hi], both ends included. Example: (0.8, 0.8, 1) is true.
	/// </summary>
	bool Is_Between(float value0,float low, float hi){
		if(value0 < low) return false;
		if(value0 > hi) return false;
		return true;
	}
	void OnUpdate_Vision_Warp2()
	{
		if(FUpdate_Time1 > 0f) {
			FUpdate_Time1 -= Time.deltaTime;
		}
		
		
		if(FUpdate_Time1 < 0f) {
			FUpdate_Time1 = 0f;
		}
		
		// The ChangeValue profile here is identical to the one in OnUpdate_Vision_Warp.
		float p = 1 - FUpdate_Time1 / FUpdate_Time0;
		if(Is_Between(p,0f,0.2f)){
			CameraFilterPack_Vision_Warp2.ChangeValue = Mathf.Lerp(1,0, p / 0.2f);
		}else{
			if(Is_Between(p,0.8f,1f)){
				CameraFilterPack_Vision_Warp2.ChangeValue = Mathf.Lerp(0,1, (p - 0.8f) / 0.2f);
			}else{
				CameraFilterPack_Vision_Warp2.ChangeValue = 0;
			}
		}

		if(FUpdate_Time1 == 0f)
		{
			FCameraFilterPack_Vision_Warp2.enabled = false;
			Next(TGameState.Idle);
		}
	}
	#endregion

	#region OnNext_FX_Funk
	/// <summary>
	/// Enables the filter for _time seconds with no parameter animation.
	/// </summary>
	public void Show_FX_Funk(float _time){
		FShow_Time = _time;
		Next(TGameState.FX_Funk, 0f);
	}
	void OnNext_FX_Funk()
	{
		
		FCameraFilterPack_FX_Funk.enabled = true;
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	void OnUpdate_FX_Funk()
	{
		if(FUpdate_Time1 > 0f) {
			FUpdate_Time1 -= Time.deltaTime;
		}
		
		
		if(FUpdate_Time1 < 0f) {
			FUpdate_Time1 = 0f;
		}
		
		// With _time 0 or less, the timer is already 0 on the first update, so the effect shows
		// for one frame and is then disabled.
		if(FUpdate_Time1 == 0f)
		{
			FCameraFilterPack_FX_Funk.enabled = false;
			Next(TGameState.Idle);
		}
	}
	#endregion
	
	#region OnNext_FX_Hypno
	/// <summary>
	/// A plain timed effect: on for _time seconds, then disabled, then Idle.
	/// </summary>
	public void Show_FX_Hypno(float _time){
		FShow_Time = _time;
		Next(TGameState.FX_Hypno, 0f);
	}
	void OnNext_FX_Hypno()
	{
		
		FCameraFilterPack_FX_Hypno.enabled = true;
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	void OnUpdate_FX_Hypno()
	{
		if(FUpdate_Time1 > 0f) {
			FUpdate_Time1 -= Time.deltaTime;
		}
		
		
		if(FUpdate_Time1 < 0f) {
			FUpdate_Time1 = 0f;
		}
		
		if(FUpdate_Time1 == 0f)
		{
			FCameraFilterPack_FX_Hypno.enabled = false;
			Next(TGameState.Idle);
		}
	}
	#endregion

	#region OnNext_Atmosphere_Snow_8bits
	/// <summary>
	/// A plain timed effect, following the same pattern as FX_Funk.
	/// </summary>
	public void Show_Atmosphere_Snow_8bits(float _time){
		FShow_Time = _time;
		Next(TGameState.Atmosphere_Snow_8bits, 0f);
	}
	void OnNext_Atmosphere_Snow_8bits()
	{
		
		FCameraFilterPack_Atmosphere_Snow_8bits.enabled = true;
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	void OnUpdate_Atmosphere_Snow_8bits()
	{
		if(FUpdate_Time1 > 0f) {
			FUpdate_Time1 -= Time.deltaTime;
		}
		
		
		if(FUpdate_Time1 < 0f) {
			FUpdate_Time1 = 0f;
		}
		
		if(FUpdate_Time1 == 0f)
		{
			FCameraFilterPack_Atmosphere_Snow_8bits.enabled = false;
			Next(TGameState.Idle);
		}
	}
	#endregion

	#region OnNext_Distortion_Dream2
	/// <summary>
	/// Drives the same component that Distortion_Dream2_Flag toggles, but through the state machine
	/// and the shared timer.
	/// </summary>
	public void Show_Distortion_Dream2(float _time){
		FShow_Time = _time;
		Next(TGameState.Distortion_Dream2, 0f);
	}
	void OnNext_Distortion_Dream2()
	{
		
		FCameraFilterPack_Distortion_Dream2.enabled = true;
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	void OnUpdate_Distortion_Dream2()
	{
		if(FUpdate_Time1 > 0f) {
			FUpdate_Time1 -= Time.deltaTime;
		}
		
		
		if(FUpdate_Time1 < 0f) {
			FUpdate_Time1 = 0f;
		}
		
		if(FUpdate_Time1 == 0f)
		{
			FCameraFilterPack_Distortion_Dream2.enabled = false;
			Next(TGameState.Idle);
		}
	}
	#endregion

	#region OnNext_Distortion_Flag
	public void Show_Distortion_Flag(float _time){
		FShow_Time = _time;
		Next(TGameState.Distortion_Flag, 0f);
	}

	/// <summary>
	/// Distortion starts at 0. The update ramps it up over the first 40% of the run, holds it at 1
	/// and ramps it down over the last 40%.
	/// </summary>
	void OnNext_Distortion_Flag()
	{
		FCameraFilterPack_Distortion_Flag.Distortion = 0;
		
		FCameraFilterPack_Distortion_Flag.enabled = true;
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	void OnUpdate_Distortion_Flag()
	{
		if(FUpdate_Time1 > 0f) {
			FUpdate_Time1 -= Time.deltaTime;
		}

		if(FUpdate_Time1 < 0f) {
			FUpdate_Time1 = 0f;
		}

		float p = 1 - FUpdate_Time1 / FUpdate_Time0;
		// Example with a 5 s run: 1 s in gives p = 0.2 and Distortion 0.5; 4 s in gives p = 0.8
		// and Lerp(1, 0, 0.5) = 0.5; between p 0.4 and 0.6 it stays 1.
		if(Is_Between(p,0f,0.4f)){
			FCameraFilterPack_Distortion_Flag.Distortion = Mathf.Lerp(0,1, p / 0.4f);
		}else{
			if(Is_Between(p,0.6f,1f)){
				FCameraFilterPack_Distortion_Flag.Distortion = Mathf.Lerp(1,0, (p - 0.6f) / 0.4f);
			}else{
				FCameraFilterPack_Distortion_Flag.Distortion = 1;
			}
		}
		// Logs the progress and distortion on every frame of the effect.
		Debug.Log(p + ":" + FCameraFilterPack_Distortion_Flag.Distortion);
		if(FUpdate_Time1 == 0f)
		{
			FCameraFilterPack_Distortion_Flag.enabled = false;
			Next(TGameState.Idle);
		}
	}
	#endregion

	#region OnNext_Distortion_ShockWave
	
	/// <summary>
	/// The position index shared by ShockWave and Water_Drop. Each reads it when its state is
	/// applied.
	/// </summary>
	int FShow_Locate = 0;
	public void Show_Distortion_ShockWave(int _locate,float _time){
		FShow_Time = _time;
		FShow_Locate = _locate;
		Next(TGameState.Distortion_ShockWave, 0f);
	}
	void OnNext_Distortion_ShockWave()
	{
		// Index 1 puts the wave at X 0.73 and -1 at X 0.27; any other value centres it at 0.5. Y
		// is 0.4 in every case. Instance and static values are set to match.
		switch(FShow_Locate)
		{
		case 1:
			FCameraFilterPack_Distortion_ShockWave.PosX = 0.73f;
			FCameraFilterPack_Distortion_ShockWave.PosY = 0.4f;
			
			CameraFilterPack_Distortion_ShockWave.ChangeValue = 0.73f;
			CameraFilterPack_Distortion_ShockWave.ChangeValue2 = 0.4f;
			break;
		case -1:
			FCameraFilterPack_Distortion_ShockWave.PosX = 0.27f;
			FCameraFilterPack_Distortion_ShockWave.PosY = 0.4f;
			
			CameraFilterPack_Distortion_ShockWave.ChangeValue = 0.27f;
			CameraFilterPack_Distortion_ShockWave.ChangeValue2 = 0.4f;
			break;
		default:
			FCameraFilterPack_Distortion_ShockWave.PosX = 0.5f;
			FCameraFilterPack_Distortion_ShockWave.PosY = 0.4f;
			
			CameraFilterPack_Distortion_ShockWave.ChangeValue = 0.5f;
			CameraFilterPack_Distortion_ShockWave.ChangeValue2 = 0.4f;
			break;
		}

		FCameraFilterPack_Distortion_ShockWave.enabled = true;
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	void OnUpdate_Distortion_ShockWave()
	{
		if(FUpdate_Time1 > 0f) {
			FUpdate_Time1 -= Time.deltaTime;
		}
		
		
		if(FUpdate_Time1 < 0f) {
			FUpdate_Time1 = 0f;
		}
		
		if(FUpdate_Time1 == 0f)
		{
			FCameraFilterPack_Distortion_ShockWave.enabled = false;
			Next(TGameState.Idle);
		}

	}
	#endregion

	#region OnNext_Distortion_Water_Drop
	public void Show_Distortion_Water_Drop(int _locate,float _time){
		FShow_Time = _time;
		FShow_Locate = _locate;
		Next(TGameState.Distortion_Water_Drop, 0f);
	}
	void OnNext_Distortion_Water_Drop()
	{
		// Water_Drop puts its middle at 0, not 0.5: -1 maps to X -0.45, 1 to 0.45 and anything
		// else to 0. Y is 0.25 in every case.
		switch(FShow_Locate)
		{
		case -1:
			FCameraFilterPack_Distortion_Water_Drop.CenterX = -0.45f;
			FCameraFilterPack_Distortion_Water_Drop.CenterY = 0.25f;
			CameraFilterPack_Distortion_Water_Drop.ChangeCenterX = -0.45f;
			CameraFilterPack_Distortion_Water_Drop.ChangeCenterY = 0.25f;
			break;
		case 1:
			FCameraFilterPack_Distortion_Water_Drop.CenterX = 0.45f;
			FCameraFilterPack_Distortion_Water_Drop.CenterY = 0.25f;
			CameraFilterPack_Distortion_Water_Drop.ChangeCenterX = 0.45f;
			CameraFilterPack_Distortion_Water_Drop.ChangeCenterY = 0.25f;
			break;
		default:
			FCameraFilterPack_Distortion_Water_Drop.CenterX = 0;
			FCameraFilterPack_Distortion_Water_Drop.CenterY = 0.25f;
			CameraFilterPack_Distortion_Water_Drop.ChangeCenterX = 0f;
			CameraFilterPack_Distortion_Water_Drop.ChangeCenterY = 0.25f;
			break;
		}
		FCameraFilterPack_Distortion_Water_Drop.enabled = true;
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	void OnUpdate_Distortion_Water_Drop()
	{
		if(FUpdate_Time1 > 0f) {
			FUpdate_Time1 -= Time.deltaTime;
		}
		
		
		if(FUpdate_Time1 < 0f) {
			FUpdate_Time1 = 0f;
		}
		
		if(FUpdate_Time1 == 0f)
		{
			FCameraFilterPack_Distortion_Water_Drop.enabled = false;
			Next(TGameState.Idle);
		}
	}
	#endregion
	
	#region OnNext_Distortion_Wave_Horizontal
	public void Show_Distortion_Wave_Horizontal(float _time){
		FShow_Time = _time;
		Next(TGameState.Distortion_Wave_Horizontal, 0f);
	}
	void OnNext_Distortion_Wave_Horizontal()
	{
		// The intensity starts at 1. The update raises it to 32 over the first 5% of the run,
		// holds it and brings it back over the last 5%.
		CameraFilterPack_Distortion_Wave_Horizontal.ChangeWaveIntensity = 1;
		FCameraFilterPack_Distortion_Wave_Horizontal.enabled = true;
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	void OnUpdate_Distortion_Wave_Horizontal()
	{
		if(FUpdate_Time1 > 0f) {
			FUpdate_Time1 -= Time.deltaTime;
		}

		if(FUpdate_Time1 < 0f) {
			FUpdate_Time1 = 0f;
		}

		// Example with a 10 s run: the first 0.5 s goes from 1 to 32, 9 s stay at 32, and the last
		// 0.5 s return to 1. At 0.25 s, p = 0.025 gives Lerp(1, 32, 0.5) = 16.5.
		float p = 1f - FUpdate_Time1 / FUpdate_Time0;
		if(Is_Between(p,0f,0.05f)){
			CameraFilterPack_Distortion_Wave_Horizontal.ChangeWaveIntensity = Mathf.Lerp(1,32f, p / 0.05f);
		}else{
			if(Is_Between(p,0.95f,1f)){
				CameraFilterPack_Distortion_Wave_Horizontal.ChangeWaveIntensity = Mathf.Lerp(32f,1, (p - 0.95f) / 0.05f);
			}else{
				CameraFilterPack_Distortion_Wave_Horizontal.ChangeWaveIntensity = 32f;
			}
		}
		if(FUpdate_Time1 == 0f)
		{
			FCameraFilterPack_Distortion_Wave_Horizontal.enabled = false;
			Next(TGameState.Idle);
		}
	}
	#endregion
	#region OnNext_Colors_Invert
	/// <summary>
	/// Inverts the colours for _time seconds and then disables the filter.
	/// </summary>
	public void Show_Color_Invert(float _time){
		FShow_Time = _time;
		Next(TGameState.Color_Invert, 0f);
	}
	void OnNext_Color_Invert()
	{
		
		FCameraFilterPack_Color_Invert.enabled = true;
		FUpdate_Time0 = FUpdate_Time1 = FShow_Time;
	}
	void OnUpdate_Color_Invert()
	{
		if(FUpdate_Time1 > 0f) {
			FUpdate_Time1 -= Time.deltaTime;
		}
		
		
		if(FUpdate_Time1 < 0f) {
			FUpdate_Time1 = 0f;
		}
		
		// Disables only the invert filter when the timer ends; Idle then clears anything else
		// still enabled.
		if(FUpdate_Time1 == 0f)
		{
			FCameraFilterPack_Color_Invert.enabled = false;
			Next(TGameState.Idle);
		}
	}
	#endregion
	#endregion
}
