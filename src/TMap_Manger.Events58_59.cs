/*
 * Plays scripted story sequences as Unity coroutines, each walking a table of rows that pair an
 * actor id with a message number. A row with id 0 or a positive id shows that speaker's talk info
 * and event text, then waits on TText_Plane's Wait_Text_Flag. Negative ids stage effects such as
 * moves, circling actors, combats or map-cell changes, and -99 shows or hides a picture. All three
 * coroutines share the TText_Plane, TPlayer, TActors, TMapCells and TGameData singletons, and they
 * normally finish by hiding the text plane and the player's info. The two map-37 coroutines first
 * ask a two-option menu and run their sequence only when the first option is chosen, and a lost
 * combat ends a coroutine before any event flags are written.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class TMap_Manger : MonoBehaviour {

	IEnumerator OnCoroutine_Disp_Event58()
	{
		FMapArea.Hiden();
		int	_eventno=58;
		TText_Plane		_ins=TText_Plane.Instance;
		// Column 0 is the actor id: 0 for the player, a positive value for an actor, or a negative
		// value for an effect. Column 1 is the message or picture number, and the rows run top to
		// bottom as the script order.
		int[,]	_ary=new [,]{
			{(0),(1)},
			{(-1),(0)},
			{(0),(2)},
			{(-2),(0)},
			{(0),(3)},
			{(0),(4)},
			{(-3),(0)},
			{(0),(5)},
			{(-7),(0)},
			{(0),(6)},
			{(0),(7)},
			{(0),(8)},
			{(-8),(0)},
			{(0),(9)},
			{(-4),(0)},
			{(0),(10)},
			{(0),(11)},
			{(0),(12)},
			{(0),(13)},
			{(-99),(30)},
			{(0),(14)},
			{(-99),(0)},
			{(0),(15)},
			{(-5),(0)},
			{(0),(16)},
			{(-6),(0)},
			{(0),(17)},
			{(0),(18)}};
		TActor	_actor=null;
		// Holds actors 1 to 7, and it is filled only by the -3 row. The -7/-8 and -4 rows read it,
		// so they must come after a -3 row, as they do in this table.
		TActor[]	_actor_ary=new TActor[7];
		int	_cc=_ary.GetLength(0);
		for (int i=0; i<_cc; i++) {
			int	_actor_id=_ary[i,0];
			int	_message_no=_ary[i,1];
			if (_actor_id==-1) {
				_ins.Hiden_Text();
				// Walks the player to the map area and waits until Wait_MoveTo_End clears before
				// the next row runs.
				TPlayer.Instance.MoveTo_Position(FMapArea.transform.position, 4);
				while (TPlayer.Instance.Wait_MoveTo_End) {
					yield return null;
				}
			} else if (_actor_id==-2) {
				_ins.Hiden_Text();
				Disp_Map_FX(21, TPlayer.Instance.transform);
				yield return new WaitForSeconds(1.0f);
			} else if (_actor_id==-3) {
				_ins.Hiden_Text();
				for (int j=0; j<7; j++) {
					_actor_ary[j]=TActors.Instance.Get_Actor(j+1);
				}
				TCameraFilter.Instance.Show_Blur_Focus_In();
				yield return new WaitForSeconds(1.0f);
				TCameraFilter.Instance.Distortion_Dream2_Flag=true;
				THelper.StopMusic();
				THelper.PlaySound(Dream_AudioClip);
				float	_t=2.0f;
				float	_d=0.0f;
				Vector3	_vec=TPlayer.Instance.transform.position;
				float	_r;
				for (int j=0; j<7; j++) {
					// The angle step is multiplied by j, and 7 × 0.8976 ≈ 6.283, one full turn.
					// This spaces the seven actors evenly on a circle of radius 1.25 around the
					// player position captured in _vec.
					_r=0.8975979010256552626598151024783f*j;
					_actor_ary[j].transform.position=new Vector3(Mathf.Cos(_r)*1.25f, Mathf.Sin(_r)*1.25f, 0)+_vec;
					_actor_ary[j].Init();
				}
				yield return null;
				_t=2.0f;
				// Over two seconds the progress value p = 1 - _t/2 rises from 0 to 1. The radius
				// eases from 1.25 to 0.25 while the ring turns one extra full turn; for example,
				// at _t = 1, p = 0.5 and the angle offset is π. Clamping _t to 0 makes the last
				// frame land exactly at p = 1 before the break.
				while (true) {
					yield return null;
					_t-=Time.deltaTime;
					if (_t<0.0f) {
						_t=0.0f;
					}
					for (int j=0; j<7; j++) {
						_d=Mathfx.easeInCirc(1.25f, 0.25f, 1.0f-_t/2.0f);
						_r=0.8975979010256552626598151024783f*j+Mathf.Lerp(0, 2.0f*Mathf.PI, 1.0f-_t/2.0f);
						_actor_ary[j].transform.position=new Vector3(Mathf.Cos(_r)*_d, Mathf.Sin(_r)*_d, 0)+_vec;
					}
					if (_t==0.0f) {
						break;
					}
				}
				Disp_Map_FX(31, TPlayer.Instance.transform, new Vector3(0, 0, -1));
				Disp_Map_FX(0, TPlayer.Instance.transform);
				// The player loses a quarter of HP, rounded down by the int cast. For example, HP
				// 103 gives 25.75, which becomes 25, leaving 78, while HP below 4 loses nothing.
				TGameData.Instance.HP-=(ObscuredInt)((int)((int)TGameData.Instance.HP*0.25f));
				TStatus_Plane.Instance.Update_HP();
				_t=2.0f;
				// Expands the ring back out over another two seconds and another full turn, ending
				// at radius 1.0 rather than 1.25.
				while (true) {
					yield return null;
					_t-=Time.deltaTime;
					if (_t<0.0f) {
						_t=0.0f;
					}
					for (int j=0; j<7; j++) {
						_d=Mathfx.easeInCirc(0.25f, 1.0f, 1.0f-_t/2.0f);
						_r=0.8975979010256552626598151024783f*j+Mathf.Lerp(0, 2.0f*Mathf.PI, 1.0f-_t/2.0f);
						_actor_ary[j].transform.position=new Vector3(Mathf.Cos(_r)*_d, Mathf.Sin(_r)*_d, 0)+_vec;
					}
					if (_t==0.0f) {
						break;
					}
				}
			} else if ((_actor_id==-7)||(_actor_id==-8)) {
				_ins.Hiden_Text();
				float	_t=2.0f;
				float	_d=0.0f;
				// The centre is the player position at this moment, and the start radius of 1.0
				// matches where the previous expansion ended, so the ring does not jump.
				Vector3	_vec=TPlayer.Instance.transform.position;
				float	_r;
				while (true) {
					yield return null;
					_t-=Time.deltaTime;
					if (_t<0.0f) {
						_t=0.0f;
					}
					for (int j=0; j<7; j++) {
						_d=Mathfx.easeInCirc(1.0f, 0.25f, 1.0f-_t/2.0f);
						_r=0.8975979010256552626598151024783f*j+Mathf.Lerp(0, 2.0f*Mathf.PI, 1.0f-_t/2.0f);
						_actor_ary[j].transform.position=new Vector3(Mathf.Cos(_r)*_d, Mathf.Sin(_r)*_d, 0)+_vec;
					}
					if (_t==0.0f) {
						break;
					}
				}
				Disp_Map_FX(31, TPlayer.Instance.transform, new Vector3(0, 0, -1));
				Disp_Map_FX(0, TPlayer.Instance.transform);
				TGameData.Instance.HP-=(ObscuredInt)((int)((int)TGameData.Instance.HP*0.25f));
				TStatus_Plane.Instance.Update_HP();
				_t=2.0f;
				while (true) {
					yield return null;
					_t-=Time.deltaTime;
					if (_t<0.0f) {
						_t=0.0f;
					}
					for (int j=0; j<7; j++) {
						_d=Mathfx.easeInCirc(0.25f, 1.0f, 1.0f-_t/2.0f);
						_r=0.8975979010256552626598151024783f*j+Mathf.Lerp(0, 2.0f*Mathf.PI, 1.0f-_t/2.0f);
						_actor_ary[j].transform.position=new Vector3(Mathf.Cos(_r)*_d, Mathf.Sin(_r)*_d, 0)+_vec;
					}
					if (_t==0.0f) {
						break;
					}
				}
			} else if (_actor_id==-4) {
				TCameraFilter.Instance.Distortion_Dream2_Flag=false;
				_ins.Hiden_Text();
				THelper.PlaySound(CombatStart_AudioClip);
				TCameraFilter.Instance.Show_Blur_Radial_Fast_In();
				yield return new WaitForSeconds(0.5f);
				// A negative Win_Status after the combat ends the coroutine with yield break. That
				// skips the remaining rows, the event flags and the final hides.
				TFights_Manger.Instance.Show(8, 0, 56+TGameData.Instance.Player_SpriteNo, 0, 0, false, true);
				TCameraFilter.Instance.Show_Blur_Radial_Fast_Out();
				while (Wait_Combat_End()) {
					yield return null;
				}
				if (TFights_Manger.Instance.Win_Status<0) {
					yield break;
				}
				// On a win, the screen is masked while all seven circling actors die, and then it
				// fades out around a point 1.28 above the player.
				TCircle_Mask.Instance.Mask();
				for (int j=0; j<7; j++) {
					_actor_ary[j].Die();
				}
				TCircle_Mask.Instance.FaderOut(TPlayer.Instance.Position+new Vector3(0, 1.28f, 0), 1.0f, true);
			} else if (_actor_id==-5) {
				_ins.Hiden_Text();
				// Plays ten bursts with waits of 1.0, 0.9 … 0.1 seconds, 5.5 seconds in total, so
				// they come faster and faster before the earthquake.
				for (int j=0; j<10; j++) {
					Disp_Map_FX(21, TPlayer.Instance.transform);
					yield return new WaitForSeconds(1.0f-j*0.1f);
				}
				TCameraFilter.Instance.Show_FX_EarthQuake();
				Disp_Map_FX(25, TPlayer.Instance.transform);
				yield return new WaitForSeconds(1.0f);
			} else if (_actor_id==-6) {
				_ins.Hiden_Text();
				Disp_Map_FX(30, TPlayer.Instance.transform, new Vector3(0, 1, -1));
				yield return new WaitForSeconds(1.0f);
			} else {
				if (_actor_id==0) {	
					_actor=null;
					TPlayer.Instance.Actor_Info.Display_Talk_Info();
				} else {	
					_actor=TActors.Instance.Get_Actor(_actor_id);
					if (_actor!=null) {
						_actor.Actor_Info.Display_Talk_Info();
					}
				}
				// Checked before the text is shown, so the music starts together with messages 5
				// and 8.
				if ((_message_no==5)||(_message_no==8)) {
					THelper.PlayMusic(Event55_0_AudioClip, 0.0f, 0.0f, false);
				}
				// For -99 rows, message 0 hides the picture; any other number shows that picture
				// and waits on the same flag as text.
				if (_actor_id==-99) {
					if (_message_no==0) {
						_ins.Hiden_Picture();
					} else {
						_ins.Display_Picture(_message_no);
						while (_ins.Wait_Text_Flag) {
							yield return null;
						}
					}
				} else {
					_ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
					while (_ins.Wait_Text_Flag) {
						yield return null;
					}
					// _actor stays null for player rows and when Get_Actor finds nothing, so only
					// an actor that was shown gets hidden.
					if (_actor!=null) {
						_actor.Actor_Info.Hiden();
					}
					TPlayer.Instance.Actor_Info.Hiden();
				}
			}
		}
		// Runs only after every row has completed, so a lost combat leaves these flags unchanged.
		TGameData.Instance.Set_Internal_Forces_Flag(7, true);
		TGameData.Instance.Set_Events_Flag(58, 1);
		TGameData.Instance.Set_Events_Flag(59, -1);
		_ins.Hiden(true);
		TPlayer.Instance.Actor_Info.Hiden();
	}

	/// <summary>
	/// Plays the map-37 trap. After the info text and menu, the first answer opens the door, floods
	/// the lake cells while the player glides toward them, plays two lines and sends the game to
	/// GameOver.
	/// </summary>
	IEnumerator OnCoroutine_Disp_Map37_Trap()
	{
		int	_eventno=59;
		TText_Plane		_ins=TText_Plane.Instance;
		_ins.Display_Info_Text(56, TGameData.Instance.Player_Name);
		while (_ins.Check_Disp_Text_End) {
			yield return null;
		}
		THelper.PlaySound(Talk_Menu_AudioClip);
		_ins.Display_Talk_Menu(0, TText_Datas.Instance.Get_Menu_Text(72), TText_Datas.Instance.Get_Menu_Text(49));
		while (_ins.Wait_Talk_Menu) {
			yield return null;
		}
		// Answer 0 is the first menu option (menu text 72); any other answer skips straight to the
		// closing hides.
		if (_ins.Talk_Menu_Ans==0) {
			_ins.Hiden_Text();
			TCameraFilter.Instance.Show_FX_EarthQuake();
			THelper.PlaySound(EarthQuake_AudioClip);
			Disp_Map_FX(20, FMapDoor.transform);
			FMapDoor.Open();
			yield return new WaitForSeconds(1.0f);
			int[,]	_ary=new [,]{
				{(-1),(0)},
				{(0),(11)},
				{(0),(12)}};
			int	_cc=_ary.GetLength(0);
			for (int i=0; i<_cc; i++) {
				int	_actor_id=_ary[i,0];
				int	_message_no=_ary[i,1];
				if (_actor_id==-1) {
					_ins.Hiden_Text();
					Disp_Map_FX(28, FMapDoor.transform.position+new Vector3(0, 0.32f, 0));
					Vector3	_vec0=TPlayer.Instance.transform.position;
					// The glide target is 2.56 below the door, eased with easeOutSine from the
					// player's current position.
					Vector3	_vec1=FMapDoor.transform.position+new Vector3(0, -2.56f, 0);
					float	_t0=0.5f;
					float	_t1=_t0;
					int[,]	_tbl=TMapCells.Instance.Map37_Lake_Tbl;
					int	_c0=_tbl.GetLength(0);
					int	_idx;
					int	_x;
					int	_y;
					// Changes one lake cell per frame. The glide advances inside the same loop by
					// fixedDeltaTime per cell, so it finishes after 0.5/fixedDeltaTime cells (25
					// at 0.02), and it stops short if the table has fewer rows.
					for (int j=0; j<_c0; j++) {
						if (_t1>0) {
							_t1-=Time.fixedDeltaTime;
							if (_t1<0) {
								_t1=0;
							}
							float	_t=Mathfx.easeOutSine(0, 1, 1-_t1/_t0);
							TPlayer.Instance.Position=Vector3.Lerp(_vec0, _vec1, _t);
						}
						_x=_tbl[j,0];
						_y=_tbl[j,1];
						// Every cell except the last two alternates sprite 16 and 24 by index
						// parity, and the last two take 40 and 38. Disabling each BoxCollider2D
						// removes its collision.
						if (j<_c0-2) {
							_idx=(j%2==0)?(16):(24);
						} else {
							_idx=(j%2==0)?(40):(38);
						}
						TMapCells.Instance.MapCell_Tbl[_x, _y].GetComponent<TMapCell>().SprNo=_idx;
						TMapCells.Instance.MapCell_Tbl[_x, _y].GetComponent<BoxCollider2D>().enabled=false;
						// An effect plays on even indices only, so it appears on every second
						// cell.
						if (j%2==0) {
							Disp_Map_FX(20, TMapCells.Instance.MapCell_Tbl[_x, _y].transform.position);
						}
						yield return null;
					}
				} else {
					TActor	_actor;
					if (_actor_id==0) {	
						_actor=null;
						TPlayer.Instance.Actor_Info.Display_Talk_Info();
					} else {	
						_actor=TActors.Instance.Get_Actor(_actor_id);
						if (_actor!=null) {
							_actor.Actor_Info.Display_Talk_Info();
						}
					}
					_ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
					while (_ins.Wait_Text_Flag) {
						yield return null;
					}
					if (_actor!=null) {
						_actor.Actor_Info.Hiden();
					}
					TPlayer.Instance.Actor_Info.Hiden();
				}
			}
			//	ゲームオーバー
			Disp_Map_FX(29, TPlayer.Instance.transform);
			THelper.PlaySound(Poisoning_Die_AudioClip);
			TPlayer.Instance.Die();
			TControl_Plane.Instance.Hiden();
			Next(TGameState.GameOver, 1.0f);
		}
		// Reached on either answer, including after GameOver has been queued on the first answer.
		_ins.Hiden(true);
		TPlayer.Instance.Actor_Info.Hiden();
	}

	/// <summary>
	/// Plays the map-37 boss event. After the same menu, the first answer clears the boss cells,
	/// brings actor 8 and the player together, and runs dialogue, a combat, the actor's death and
	/// the lake's restoration before writing the event flags.
	/// </summary>
	IEnumerator OnCoroutine_Disp_Event59()
	{
		int	_eventno=59;
		TText_Plane		_ins=TText_Plane.Instance;
		_ins.Display_Info_Text(56, TGameData.Instance.Player_Name);
		while (_ins.Check_Disp_Text_End) {
			yield return null;
		}
		THelper.PlaySound(Talk_Menu_AudioClip);
		_ins.Display_Talk_Menu(0, TText_Datas.Instance.Get_Menu_Text(72), TText_Datas.Instance.Get_Menu_Text(49));
		while (_ins.Wait_Talk_Menu) {
			yield return null;
		}
		// Hides the search pointer whichever answer was chosen.
		TSearch_Ptr.Instance.Hiden();
		if (_ins.Talk_Menu_Ans==0) {
			_ins.Hiden_Text();
			TCameraFilter.Instance.Show_FX_EarthQuake();
			THelper.PlaySound(EarthQuake_AudioClip);
			Disp_Map_FX(20, FMapDoor.transform);
			FMapDoor.Open();
			yield return new WaitForSeconds(1.0f);
			int[,]	_ary0=TMapCells.Instance.Map37_Boss_Tbl;
			int	_c1=_ary0.GetLength(0);
			int	_idx=154;
			int	_x;
			int	_y;
			// Walks the boss table from last to first at 0.1 s per cell. Each cell gets sprite 154
			// and has its collider switched off.
			for (int j=_c1-1; j>=0; j--) {
				_x=_ary0[j,0];
				_y=_ary0[j,1];
				TMapCells.Instance.MapCell_Tbl[_x, _y].GetComponent<TMapCell>().SprNo=_idx;
				TMapCells.Instance.MapCell_Tbl[_x, _y].GetComponent<BoxCollider2D>().enabled=false;
				Disp_Map_FX(20, TMapCells.Instance.MapCell_Tbl[_x, _y].transform.position);
				yield return new WaitForSeconds(0.1f);
			}
			TActor	_actor=TActors.Instance.Get_Actor(8);
			_actor.transform.position=new Vector3(20.80f, 15.76f, 0);
			_actor.Init();
			// The player is moved to 1.12 below the point where actor 8 was placed, and the script
			// waits for that move to end before the dialogue starts.
			TPlayer.Instance.MoveTo_Position(new Vector3(20.80f, 14.64f, 0), 0);
			while (TPlayer.Instance.Wait_MoveTo_End) {
				yield return null;
			}
			int[,]	_ary=new [,]{
				{(8),(1)},
				{(-99),(31)},
				{(8),(2)},
				{(-99),(0)},
				{(8),(3)},
				{(-1),(0)},
				{(8),(4)},
				{(8),(5)},
				{(8),(6)},
				{(-99),(32)},
				{(8),(7)},
				{(-99),(0)},
				{(8),(8)},
				{(-2),(0)},
				{(0),(9)},
				{(-3),(0)},
				{(0),(10)}};
			int	_cc=_ary.GetLength(0);
			for (int i=0; i<_cc; i++) {
				int	_actor_id=_ary[i,0];
				int	_message_no=_ary[i,1];
				if (_actor_id==-1) {
					_ins.Hiden_Text();
					THelper.PlaySound(CombatStart_AudioClip);
					TCameraFilter.Instance.Show_Blur_Radial_Fast_In();
					yield return new WaitForSeconds(0.5f);
					// Enemy config 53 supplies the music number and the three enemy numbers for
					// the combat.
					TAdmin_Enemy	_admin_enemy=TGameData.Instance.Get_Admin_Enemys(53);
					TFights_Manger.Instance.Show(20, _admin_enemy.Bgm_No, _admin_enemy.Enemy_No_0, _admin_enemy.Enemy_No_1, _admin_enemy.Enemy_No_2, false, true);
					TCameraFilter.Instance.Show_Blur_Radial_Fast_Out();
					while (Wait_Combat_End()) {
						yield return null;
					}
					if (TFights_Manger.Instance.Win_Status<0) {
						yield break;
					}
				} else if (_actor_id==-2) {
					_ins.Hiden_Text();
					// Reassigns _actor to actor 8 so the effect is placed at its position before
					// it dies.
					_actor=TActors.Instance.Get_Actor(8);
					Disp_Map_FX(27, _actor.transform.position);
					yield return new WaitForSeconds(1.0f);
					_actor.Die();
				} else if (_actor_id==-3) {
					_ins.Hiden_Text();
					TCameraFilter.Instance.EarthQuake_Flag=true;
					Vector3	_vec=new Vector3(20.80f, 15.76f, 0);
					// The offsets are in cell units of 0.64: first the centre, then the ring of 8
					// around it, then the ring of 16 at distance 2. That makes 25 bursts at 0.1 s
					// each, 2.5 s in total.
					int[,]	_tbl=new [,]{
						{(0),(0)},
						{(0),(-1)},
						{(1),(-1)},
						{(1),(0)},
						{(1),(1)},
						{(0),(1)},
						{(-1),(1)},
						{(-1),(0)},
						{(-1),(-1)},
						{(-1),(-2)},
						{(0),(-2)},
						{(1),(-2)},
						{(2),(-2)},
						{(2),(-1)},
						{(2),(0)},
						{(2),(1)},
						{(2),(2)},
						{(1),(2)},
						{(0),(2)},
						{(-1),(2)},
						{(-2),(2)},
						{(-2),(1)},
						{(-2),(0)},
						{(-2),(-1)},
						{(-2),(-2)}};
					int	_c0=_tbl.GetLength(0);
					for (int j=0; j<_c0; j++) {
						_x=_tbl[j,0];
						_y=_tbl[j,1];
						Disp_Map_FX(20, _vec+new Vector3(_x*0.64f, _y*0.64f, 0));
						yield return new WaitForSeconds(0.1f);
					}
					_ins.Hiden_Text();
					Disp_Map_FX(28, TMapDoors.Instance.Get_Door(2).transform.position+new Vector3(0, 0.32f, 0));
					// Uses the same sprite pattern as the trap's lake sequence, but it re-enables
					// the colliders on those cells.
					int[,]	_tbl0=TMapCells.Instance.Map37_Lake_Tbl;
					_c0=_tbl0.GetLength(0);
					for (int j=0; j<_c0; j++) {
						_x=_tbl0[j,0];
						_y=_tbl0[j,1];
						if (j<_c0-2) {
							_idx=(j%2==0)?(16):(24);
						} else {
							_idx=(j%2==0)?(40):(38);
						}
						TMapCells.Instance.MapCell_Tbl[_x, _y].GetComponent<TMapCell>().SprNo=_idx;
						TMapCells.Instance.MapCell_Tbl[_x, _y].GetComponent<BoxCollider2D>().enabled=true;
						if (j%2==0) {
							Disp_Map_FX(20, TMapCells.Instance.MapCell_Tbl[_x, _y].transform.position);
						}
						yield return null;
					}
				} else if (_actor_id==-99) {
					// Unlike Event58, showing a picture does not wait here; the next row runs at
					// once.
					if (_message_no==0) {
						_ins.Hiden_Picture();
					} else {
						_ins.Display_Picture(_message_no);
					}
				} else {
					if (_actor_id==0) {	
						_actor=null;
						TPlayer.Instance.Actor_Info.Display_Talk_Info();
					} else {	
						_actor=TActors.Instance.Get_Actor(_actor_id);
						if (_actor!=null) {
							_actor.Actor_Info.Display_Talk_Info();
						}
					}
					_ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
					while (_ins.Wait_Text_Flag) {
						yield return null;
					}
					if (_actor!=null) {
						_actor.Actor_Info.Hiden();
					}
					TPlayer.Instance.Actor_Info.Hiden();
				}
			}
			// Written only on the first menu answer and after a won combat, once every row has
			// run.
			TGameData.Instance.Set_Events_Flag(59, 1);
			TGameData.Instance.Set_Events_Flag(60, -1);
		}
		_ins.Hiden(true);
		TPlayer.Instance.Actor_Info.Hiden();
	}
}
