/*
 * Drives one enemy in a fight scene as a delayed state machine. Public Show_* methods call Next to
 * queue a state and a delay. Update counts the delay down, runs the matching OnNext_ handler once,
 * and for Fight and Disappear runs an OnUpdate_ handler every frame. A hit steps through Hit,
 * Hit_Shake, Hit1, Hit2 and Hit3: it floats a damage number, lowers HP on the shared data object
 * and, at zero HP, plays a death effect until the sprite deactivates and the enemy hides. Slot
 * positions come from this enemy's index in the manager's enemy list and that list's size.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class TFights_Enemy : MonoBehaviour {
	public enum TGameState {
		None,
		Hiden,
		Show,
		Idle,
		Hit,
		Hit_Shake,
		Hit1,
		Hit2,
		Hit3,
		Attack,
		Disappear,
		Change_Locate,
		Fight,
		Fight1,
	}

	private TEnemy_Sprite Enemy_Sprite;
	private SpriteFont Number_SpriteFont;

	private THPointBar HPointBar;

	/// <summary>
	/// Set by Show; compared with null, so it is a reference type, and the HP written in Hit2
	/// changes the caller's data object too.
	/// </summary>
	private TFights_Enemy_Data FData;
	/// <summary>
	/// Seconds of jitter left; Update moves the sprite randomly while this is above zero and
	/// recentres it when it runs out.
	/// </summary>
	private float FShake_Time;
	/// <summary>
	/// Raised by Show_Hit and lowered when the damage number finishes fading or when the death
	/// effect ends, so callers can poll Hit_Flag to wait for a hit to play out.
	/// </summary>
	private bool FHit_Flag;
	/// <summary>
	/// Countdown for the 0.25 second attack pulse in OnUpdate_Fight.
	/// </summary>
	private float FFight_Time;

	/// <summary>
	/// Forwards to the sprite and reads false when the sprite child is missing.
	/// </summary>
	public bool Selected {
		get {
			if(Enemy_Sprite==null) {
				return false;
			}
			return Enemy_Sprite.Selected;
		}
		set {
			if(Enemy_Sprite!=null) {
				Enemy_Sprite.Selected = value;
			}
		}
	}

	/// <summary>
	/// The bar gets a default width of 0.4 here; Show later re-initialises it with a width based on
	/// Max_HP.
	/// </summary>
	void Awake() {
		Enemy_Sprite = THelper.GetChild_Component<TEnemy_Sprite>(gameObject,"Enemy_Sprite",true);
		HPointBar = THelper.GetChild_Component<THPointBar>(gameObject,"HPointBar",true);
		HPointBar.Init(Color.red,Color.cyan,0.4f,0.4f,0.4f);
		Number_SpriteFont = THelper.GetChild_Component<SpriteFont>(gameObject,"Number_SpriteFont",true);

	}
	private TGameState FNext_GameState;
	private TGameState FGameState;

	/// <summary>
	/// Only stores the pending state and delay, so a second call before the delay ends replaces the
	/// first. None also clears the current state at once, which stops any per-frame handler.
	/// </summary>
	private void Next(TGameState _state,float delay=0) {
		FNext_Delay = delay;
		FNext_GameState = _state;
		if(_state==TGameState.None) {
			FGameState = TGameState.None;
		}
	}
	void Start() {
		Number_SpriteFont.gameObject.SetActive(false);
	}

   /// <summary>
   /// Seconds before the pending state is applied; it is clamped to exactly zero so the equality
   /// test in Update can succeed.
   /// </summary>
   float FNext_Delay;
	int _player_test_idx;  
	int _enemy_test_idx;

     /// <summary>
     /// Each frame: count the delay down, apply the pending state, run the per-frame handler, then
     /// shake. The pending state is cleared before its OnNext_ handler runs, so a handler can call
     /// Next to chain the next state.
     /// </summary>
     void Update() {  
      
        if(FNext_Delay>0) {
        	FNext_Delay-=Time.deltaTime;
        	if(FNext_Delay<0) {
        		FNext_Delay = 0;
        	}
        }
        // The exact comparison works because the countdown above clamps to 0 instead of going
        // negative.
        if(FNext_Delay==0)
        if(FNext_GameState!=TGameState.None) {
        	FGameState = FNext_GameState;
        	FNext_GameState = TGameState.None;
        	switch(FGameState) {
	        	case TGameState.Hiden:OnNext_Hiden();break;
	        	case TGameState.Show:OnNext_Show();break;
	        	case TGameState.Idle:OnNext_Idle();break;
	        	case TGameState.Hit:OnNext_Hit();break;
	        	case TGameState.Hit_Shake:OnNext_Hit_Shake();break;
	        	case TGameState.Hit1:OnNext_Hit1();break;
	        	case TGameState.Hit2:OnNext_Hit2();break;
	        	case TGameState.Hit3:OnNext_Hit3();break;
	        	case TGameState.Disappear:OnNext_Disappear();break;
	        	case TGameState.Change_Locate:OnNext_Change_Locate();break;
	        	case TGameState.Fight:OnNext_Fight();break;
	        	case TGameState.Fight1:OnNext_Fight1();break;
        	}
        }
		// Only Fight and Disappear need per-frame work; Hit is listed but does nothing.
		switch(FGameState) {
			case TGameState.Hit:break;
			case TGameState.Fight:OnUpdate_Fight();break;
			case TGameState.Disappear:OnUpdate_Disappear();break;
		}

        if(FShake_Time>0) {
        	FShake_Time-=Time.deltaTime;
        	if(FShake_Time<=0) {
				FShake_Time = 0;
				Enemy_Sprite.transform.localPosition =Vector3.zero;
        	} else {
        		Enemy_Sprite.transform.localPosition = new Vector3(Random.Range(-0.05f,0.05f),Random.Range(-0.05f,0.05f),0);
        	}
        }
    } 

    /// <summary>
    /// Spawns effect prefab _idx from the manager's array as a child of this enemy. It is placed at
    /// z -1 and gets a SelfDestruct if it has none. The root and every child renderer are moved to
    /// the "FX" sorting layer.
    /// </summary>
    private void Disp_Fight_FX(int _idx) {
		GameObject _obj = GameObject.Instantiate(TFights_Manger.Instance.FX_prefab_ary[_idx]);

		_obj.transform.parent = gameObject.transform;
		_obj.transform.localScale = Vector3.one;
		if(_obj.GetComponent<SelfDestruct>()==null) {
			_obj.AddComponent<SelfDestruct>();
		}

		_obj.transform.localPosition = new Vector3(0,0,-1);
        Renderer _renderer = _obj.GetComponent<Renderer>();
        if(_renderer!=null) {
	        _renderer.sortingLayerName = "FX";
        }
        Renderer[] _renderer_ary = _obj.GetComponentsInChildren<Renderer>();
        for(int i=0;i<_renderer_ary.Length;i++) {
	        _renderer_ary[i].sortingLayerName = "FX";
        }
    }
	/// <summary>
	/// Hit timing: 0.125 s to Hit_Shake, 0.125 s to Hit1, 0.5 s to Hit2, 0.75 s to Hit3, which is
	/// 1.5 s in all.
	/// </summary>
	private void OnNext_Hit() {
		Disp_Fight_FX(FData.Hit_FX);
		Next(TGameState.Hit_Shake,0.5f*0.25f);
	}


	private void OnNext_Hit_Shake() {
		Enemy_Sprite.Show_Sprite(1);
		FShake_Time = 0.25f;
		Next(TGameState.Hit1,0.5f*0.25f);
	}

	/// <summary>
	/// The number starts centred at scale 0.1 and over 0.5 s grows to 0.4 and bounces down to y
	/// -0.75. A Hit_Point of 0 shows "Miss!!"; 25 shows "-25".
	/// </summary>
	private void OnNext_Hit1() {
		Enemy_Sprite.transform.localPosition = Vector3.zero;
		Number_SpriteFont.transform.localPosition = Vector3.zero;
		Number_SpriteFont.transform.localScale = Vector3.one*0.1f;

		if(FData.Hit_Point==0) {
			Number_SpriteFont.SetText("Miss!!");
		} else {
			Number_SpriteFont.SetText((-FData.Hit_Point).ToString());
		}
		Number_SpriteFont.gameObject.SetActive(true);
		iTween.FadeTo(Number_SpriteFont.gameObject,iTween.Hash("alpha",1.0f,"islocal",true,"time",0.5f));
 		iTween.ScaleTo(Number_SpriteFont.gameObject,iTween.Hash("scale",Vector3.one*0.4f,"islocal",true,"time",0.5f));
 		iTween.MoveTo(Number_SpriteFont.gameObject,iTween.Hash("position",new Vector3(0f,-0.75f,0),"islocal",true,"time",0.5f,"easetype",iTween.EaseType.easeOutBounce));
		Next(TGameState.Hit2,0.5f);
	}

	/// <summary>
	/// HP is clamped at zero. For example, HP 10 and Hit_Point 25 give -15, which becomes 0 and is
	/// shown on the bar.
	/// </summary>
	private void OnNext_Hit2() {

		FData.HP -=  FData.Hit_Point;
		if(FData.HP<0) {
			FData.HP = 0;
		}
		HPointBar.Show(FData.HP);

		Enemy_Sprite.transform.localPosition = Vector3.zero;
		Next(TGameState.Hit3,0.75f);
	}

	/// <summary>
	/// Grows the number to 0.6 while fading it out. Only zero HP queues Disappear; otherwise the
	/// state stays Hit3 until the next Next call.
	/// </summary>
	private void OnNext_Hit3() {

		iTween.Stop(Number_SpriteFont.gameObject);
		iTween.ScaleTo(Number_SpriteFont.gameObject,iTween.Hash("islocal",true,"scale",Vector3.one*0.6f,"time",0.5f));
		iTween.FadeTo(Number_SpriteFont.gameObject,iTween.Hash("alpha",0f,"time",0.5f,"islocal",true,"oncompletetarget",gameObject,"oncomplete","oncomplete_Number_SpriteFont"));
		if(FData.HP==0) {
			Next(TGameState.Disappear,0);
		}
	}
	/// <summary>
	/// iTween calls this by the name given as a string in OnNext_Hit3, so renaming it breaks the
	/// callback.
	/// </summary>
	private void oncomplete_Number_SpriteFont() {
		Number_SpriteFont.gameObject.SetActive(false);
		FHit_Flag = false;
	}
	public TFights_Enemy_Data Data{
		get{return FData;}
	}
	private void OnNext_Show() {
		HPointBar.Show(FData.HP);
	}

	/// <summary>
	/// Null data hides the enemy and returns. Running tweens are stopped first so leftovers from an
	/// earlier show do not fight the new entry animation.
	/// </summary>
	public void Show(TFights_Enemy_Data _data) {

		FData = _data;
		if(FData==null) {
			Hiden();
			return;
		}

		iTween.Stop(Number_SpriteFont.gameObject);
		iTween.Stop(gameObject);
		gameObject.SetActive(true);
		Enemy_Sprite.Show(_data.Id);

		// With two enemies, index 1 sits at x 0.9 and slides in from x 4, and any other index sits
		// at -0.9 and slides in from -4. With three, index 1 is centred and scales up from 0.25,
		// index 2 sits at 1.5, and any other index sits at -1.5. Any other count is centred. An
		// index of -1 falls to the default cases.
		int idx = TFights_Manger.Instance.Fights_Enemy_List.IndexOf(this);
		switch(TFights_Manger.Instance.Fights_Enemy_List.Count) {
			case 2:
			switch(idx) {
				case 1:
				gameObject.transform.localPosition = new Vector3(0.9f,-0.4f,0);
				gameObject.transform.localScale = new Vector3(1,1,1);
				iTween.MoveFrom(gameObject,iTween.Hash("islocal",true,"position",new Vector3(4f,-0.4f,0),"time",0.5f,"easetype","easeOutInBack"));
				break;
				default:
				gameObject.transform.localPosition = new Vector3(-0.9f,-0.4f,0);
				gameObject.transform.localScale = new Vector3(1,1,1);
				iTween.MoveFrom(gameObject,iTween.Hash("islocal",true,"position",new Vector3(-4f,-0.4f,0),"time",0.5f,"easetype","easeOutInBack"));
				break;
			}
			break;
			case 3:
			switch(idx) {
				case 1:
				gameObject.transform.localPosition = new Vector3(0f,-0.4f,0);
				gameObject.transform.localScale = new Vector3(1,1,1);
				iTween.ScaleFrom(gameObject,iTween.Hash("islocal",true,"scale",new Vector3(0.25f,0.25f,0.25f),"time",0.5f,"easetype","easeInOutBack"));
				break;
				case 2:
				gameObject.transform.localPosition = new Vector3(1.5f,-0.4f,0);
				gameObject.transform.localScale = new Vector3(1,1,1);
				iTween.MoveFrom(gameObject,iTween.Hash("islocal",true,"position",new Vector3(4f,-0.4f,0),"time",0.5f,"easetype","easeInOutBack"));
				break;
				default:
				gameObject.transform.localPosition = new Vector3(-1.5f,-0.4f,0);
				gameObject.transform.localScale = new Vector3(1,1,1);
				iTween.MoveFrom(gameObject,iTween.Hash("islocal",true,"position",new Vector3(-4f,-0.4f,0),"time",0.5f,"easetype","easeInOutBack"));
				break;
			}
			break;
			default:
			gameObject.transform.localPosition = new Vector3(0f,-0.4f,0);
			gameObject.transform.localScale = new Vector3(1,1,1);
			iTween.ScaleFrom(gameObject,iTween.Hash("scale",new Vector3(0.5f,0.5f,0.5f),"time",0.5f,"easetype","easeInOutBack"));
			break;
		}
       	// Bar width grows with Max_HP up to 1000. For example, Max_HP 500 clamps to 0.5 and lerps
       	// to 0.25, and 1000 or more gives 0.4.
       	float _bar = Mathf.Lerp(0.1f,0.4f,Mathf.Clamp(_data.Max_HP/1000f,0f,1f));
		HPointBar.Init(Color.red,Color.cyan,_bar,0.4f,0.4f);
		HPointBar.Reset(_data.Max_HP);


		Next(TGameState.Show,0);
	}
	public void Hiden() {
		gameObject.SetActive(false);
	}

	public void OnNext_Hiden() {
		Hiden();
	}


	public void Show_Idle() {
		Next(TGameState.Idle,0);
	}
	/// <summary>
	/// Resets the sprite to scale 0.6 and frame 0, which undoes the attack pulse.
	/// </summary>
	public void OnNext_Idle() {
		HPointBar.Show();
		Enemy_Sprite.transform.localScale = new Vector3(0.6f,0.6f,0.6f);
		Enemy_Sprite.Show_Sprite(0);
	}

	/// <summary>
	/// A quick 0.125 s bounce in from 0.95 scale as selection feedback.
	/// </summary>
	public void Show_Selected() {
		gameObject.transform.localScale = new Vector3(1,1,1);
		iTween.ScaleFrom(gameObject,iTween.Hash("islocal",true,"scale",new Vector3(0.95f,0.95f,0.95f),"time",0.5f*0.25f,"easetype","easeInOutBack"));
	}

	/// <summary>
	/// An inactive enemy always reports false, so a hidden enemy never holds up callers waiting on
	/// a hit.
	/// </summary>
	public bool Hit_Flag{
		get{
			if(!gameObject.activeSelf) {
				return false;
			}
			return FHit_Flag;
		}
	}
	public void Show_Hit() {
		FHit_Flag = true;
		Next(TGameState.Hit, 0);
	}

	/// <summary>
	/// Starts a 0.125 s jitter on its own, without entering the hit state chain.
	/// </summary>
	public void OnEnemy_Hit() {
    	FShake_Time = 0.5f*0.25f;
	}
	/// <summary>
	/// Picks a death effect on the sprite from Hit_FX, and any value not listed uses
	/// disintegration. OnUpdate_Disappear then waits for it to finish.
	/// </summary>
	private void OnNext_Disappear() {

		switch(FData.Hit_FX) {

			case 1://coal 
			Enemy_Sprite.Show_DesintegrationFX(1);
			break;
			case 2://crush stone
			Enemy_Sprite.Show_StoneFX(1);
			break;
			case 3://ice
			Enemy_Sprite.Show_Ice(1f);
			break;
			case 4://Pixel
			Enemy_Sprite.Show_PixelDie(1);
			break;
			case 5://Desintegration
			case 6://Desintegration
			Enemy_Sprite.Show_DesintegrationFX(1);
			break;
			case 7://Electricity
			Enemy_Sprite.Show_PlasmaRainbow(1);
			break;
			case 8://burning
			case 9://burning
			Enemy_Sprite.Show_Fire(1);
			break;
			case 10://flash
			case 11://flash
			Enemy_Sprite.Show_DesintegrationFX(1);
			break;
			case 12://burn
			case 13://burn
			Enemy_Sprite.Show_Fire(1);
			break;
			case 14://twist
			Enemy_Sprite.Show_Twist(1);
			break;
			case 15://Frozen
			Enemy_Sprite.Show_Frozen(1);
			break;
			case 16:// split wood
			Enemy_Sprite.Show_WoodFX(1);
			break;
			case 17://split stone
			Enemy_Sprite.Show_StoneFX(1);
			break;
			case 18://SandFX
			Enemy_Sprite.Show_SandFX(1);
			break;

			case 49:
			Enemy_Sprite.Show_Blood(1);
			break;
			case 51:
			Enemy_Sprite.Show_PlasmaRainbow(1);
			break;
			case 52:
			Enemy_Sprite.Show_Twist(1);
			break;
			case 53:
			Enemy_Sprite.Show_Smoke(1);
			break;
			case 54:
			Enemy_Sprite.Show_Slim(1);
			break;
			case 55:
			Enemy_Sprite.Show_PixelDie(1);
			break;
			case 56:
			Enemy_Sprite.Show_Liquid(1);
			break;
			case 57:
			Enemy_Sprite.Show_Liquify(1);
			break;
			case 58:
			Enemy_Sprite.Show_BlackHole(1);
			break;
			default://Desintegration
			Enemy_Sprite.Show_DesintegrationFX(1);
			break;

		}



	}
	/// <summary>
	/// Polls each frame until the sprite's object is inactive, then clears the hit flag and queues
	/// Hiden.
	/// </summary>
	private void OnUpdate_Disappear() {
		if(!Enemy_Sprite.gameObject.activeSelf) {
			FHit_Flag = false;
			Next(TGameState.Hiden,0);
		}
	}
	public void Show_Change_Locate() {
		Next(TGameState.Change_Locate,0);
	}

	/// <summary>
	/// Uses the same slots as Show but tweens over 0.25 s from the current position, so the enemy
	/// slides to its new slot after the list changes.
	/// </summary>
	private void OnNext_Change_Locate() {
		Enemy_Sprite.Show_Sprite(0);
		int idx = TFights_Manger.Instance.Fights_Enemy_List.IndexOf(this);
		Vector3 _old_position = gameObject.transform.localPosition;
			switch(TFights_Manger.Instance.Fights_Enemy_List.Count) {
				case 2:
				switch(idx) {
					case 1:
					gameObject.transform.localPosition = new Vector3(0.9f,-0.4f,0);
					gameObject.transform.localScale = new Vector3(1,1,1);
					iTween.MoveFrom(gameObject,iTween.Hash("islocal",true,"position",_old_position,"time",0.25f,"easetype",iTween.EaseType.easeInOutCubic));
					break;
					default:
					gameObject.transform.localPosition = new Vector3(-0.9f,-0.4f,0);
					gameObject.transform.localScale = new Vector3(1,1,1);
					iTween.MoveFrom(gameObject,iTween.Hash("islocal",true,"position",_old_position,"time",0.25f,"easetype",iTween.EaseType.easeInOutCubic));
					break;
				}
				break;
				case 3:
				switch(idx) {
					case 1:
					gameObject.transform.localPosition = new Vector3(0f,-0.4f,0);
					gameObject.transform.localScale = new Vector3(1,1,1);
					iTween.MoveFrom(gameObject,iTween.Hash("islocal",true,"position",_old_position,"time",0.25f,"easetype",iTween.EaseType.easeInOutCubic));
					break;
					case 2:
					gameObject.transform.localPosition = new Vector3(1.5f,-0.4f,0);
					gameObject.transform.localScale = new Vector3(1,1,1);
					iTween.MoveFrom(gameObject,iTween.Hash("islocal",true,"position",_old_position,"time",0.25f,"easetype",iTween.EaseType.easeInOutCubic));
					break;
					default:
					gameObject.transform.localPosition = new Vector3(-1.5f,-0.4f,0);
					gameObject.transform.localScale = new Vector3(1,1,1);
					iTween.MoveFrom(gameObject,iTween.Hash("islocal",true,"position",_old_position,"time",0.25f,"easetype",iTween.EaseType.easeInOutCubic));
					break;
				}
				break;
				default:
				gameObject.transform.localPosition = new Vector3(0f,-0.4f,0);
				gameObject.transform.localScale = new Vector3(1,1,1);
				iTween.MoveFrom(gameObject,iTween.Hash("islocal",true,"position",_old_position,"time",0.25f,"easetype",iTween.EaseType.easeInOutCubic));
				break;
		}


	}

	public void Show_Fight() {
		Next(TGameState.Fight,0);
	}
	/// <summary>
	/// Switches to sprite frame 2, hides the bar and starts the 0.25 s pulse timer read by
	/// OnUpdate_Fight.
	/// </summary>
	public void OnNext_Fight() {
		FFight_Time = 0.25f;
		Enemy_Sprite.transform.localScale = new Vector3(0.6f,0.6f,0.6f);
		Enemy_Sprite.Show_Sprite(2);
		HPointBar.Hide();
	}
	/// <summary>
	/// When the timer reaches zero it spawns the effect, blurs the background for effects 29 and
	/// 30, shakes the plane and queues Fight1 0.25 s later.
	/// </summary>
	public void OnUpdate_Fight() {

		if(FFight_Time>0) {
			FFight_Time-=Time.deltaTime;
			if(FFight_Time<=0) {
				FFight_Time = 0;
				Disp_Fight_FX(FData.Hit_FX);
	        	switch(FData.Hit_FX) {
	        		case 29:
	        		case 30:
					TFights_BackGround.Instance.Show_Blur(0.25f);
	        		break;
	        	}
				TFights_Plane.Instance.Show_Hit_Shake(0.5f);
				Next(TGameState.Fight1,0.25f);
			}
		}

		// The progress xx runs from 0 to 1 as the timer falls, and the scale eases from 0.6 to
		// 0.75. At 0.125 s left, xx is 0.5. After the timer ends, xx stays 1 and holds 0.75 until
		// Fight1 resets it.
		float xx = 1f-FFight_Time/0.25f;
        		Enemy_Sprite.transform.localScale = Vector3.one*Mathfx.easeOutQuad(0.6f,0.6f*1.25f,xx);


	}
	/// <summary>
	/// Only a positive Hit_Point is taken from the game data's HP, refreshes the status bar and
	/// spawns effect 42. A zero Hit_Point only resets the pose.
	/// </summary>
	public void OnNext_Fight1() {
		Enemy_Sprite.Show_Sprite(0);
		Enemy_Sprite.transform.localScale = new Vector3(0.6f,0.6f,0.6f);
		if(FData.Hit_Point>0) {
			TGameData.Instance.HP -=  (ObscuredInt)FData.Hit_Point;
			TFights_Plane.Instance.Update_Status_Bar(false);
			Disp_Fight_FX(42);
		}
	}

}
