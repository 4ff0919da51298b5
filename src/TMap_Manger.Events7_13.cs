/*
 * Runs the scripted story scenes for events 7 to 13 on the map as Unity coroutines. Most scenes
 * walk an int[,] script of {actor_id, message_no} rows: 0 makes the player speak, a positive id
 * makes that actor speak, -99 shows picture message_no (or hides it on 0), and other negative ids
 * trigger per-event actions such as fights, moves or effects. After each text the coroutine polls
 * TText_Plane until Wait_Text_Flag clears, so rows run strictly in order. Progress is kept in
 * TGameData event flags: a finished event usually sets its own flag to 1 and the next event's flag
 * to -1, and events 9 to 13 branch on those flags when entered again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class TMap_Manger : MonoBehaviour {
	
	// イベント表示７
	private IEnumerator OnCoroutine_Disp_Event7() {
		// Event number passed to Display_Event_Text, so message_no selects among this event's
		// texts.
		var _eventno = 7;

		TSearch_Ptr.Instance.Hiden ();
		FMapArea.Hiden ();
		
		// The player walks to the area marker first, and the poll below makes the dialogue wait
		// until the move ends.
		TPlayer.Instance.MoveTo_Position (FMapArea.transform.position, 6);
		while (TPlayer.Instance.Wait_MoveTo_End) yield return null;
		
		// イベント表示
		var _ins = TText_Plane.Instance;
		// Rows read as {actor_id, message_no}: -1 and -3 start fights, -2 plays an effect on actor
		// 1, -4 steps the player left, and -5 to -7 play effect 21 on the player.
		var _ary = new int[,] {
			{ 0,  0}, { 1,  1}, { 0,  2}, { 1,  3}, { 0,  4}, { 1,  5},
			{-1,  0}, { 1,  6}, {-2,  0}, { 1,  7}, { 0,  8}, {-3,  0}, {-4, 0},
			{-99, 12},
			{ 2,  9}, {-99, 0},
			{ 2, 10}, { 2, 11}, { 2, 12}, { 2, 13}, { 2, 14}, { 2, 15}, { 2, 16},
			{ 0, 17}, {-5,  0},
			{ 0, 18}, {-6,  0},
			{ 0, 19}, {-7,  0},
			{ 0, 20},
			{ 2, 21},
		};
		// Holds the speaker of the current row so that its info panel can be hidden after its
		// text.
		TActor _actor = null;
		var _cc = _ary.GetLength (0);
		for (var i = 0; i < _cc; i++) {
			var _actor_id = _ary [i, 0];
			var _message_no = _ary [i, 1];
			// First fight: the blur fades in, a half-second wait lets it show, combat opens with
			// admin enemy set 14, then the blur fades out.
			if (_actor_id == -1) {
				_ins.Hiden_Text ();
				THelper.PlaySound (CombatStart_AudioClip);

				TCameraFilter.Instance.Show_Blur_Radial_Fast_In ();
				yield return new WaitForSeconds (0.5f);
				var __admin_enemy = TGameData.Instance.Get_Admin_Enemys (14);
				TFights_Manger.Instance.Show (21 ,__admin_enemy.Bgm_No, 
					__admin_enemy.Enemy_No_0, 
					__admin_enemy.Enemy_No_1, 
					__admin_enemy.Enemy_No_2, false, true, 0);
				TCameraFilter.Instance.Show_Blur_Radial_Fast_Out ();
				
				while (Wait_Combat_End ())
					yield return null;
				
				// A negative Win_Status ends the coroutine at once, so the flags at the end are
				// never written and the event stays open for another try.
				if (TFights_Manger.Instance.Win_Status < 0)
					yield break;
			} else if (_actor_id == -2) {
				_ins.Hiden_Text ();
				_actor = TActors.Instance.Get_Actor (1);
				// Effect 9 plays on actor 1 and its sprite becomes 59; the one-second wait lets
				// the effect play before the next row.
				Disp_Map_FX (9, _actor.transform);
				_actor.SprNo = 59;
				yield return new WaitForSeconds (1f);
			} else if (_actor_id == -3) {
				_ins.Hiden_Text ();
				THelper.PlaySound (CombatStart_AudioClip);
				TCameraFilter.Instance.Show_Blur_Radial_Fast_In ();
				yield return new WaitForSeconds (0.5f);
				var __admin_enemy = TGameData.Instance.Get_Admin_Enemys (17);
				TFights_Manger.Instance.Show (22, __admin_enemy.Bgm_No, 
					__admin_enemy.Enemy_No_0, 
					__admin_enemy.Enemy_No_1, 
					__admin_enemy.Enemy_No_2, false, true, 0);
				TCameraFilter.Instance.Show_Blur_Radial_Fast_Out ();
				
				while (Wait_Combat_End ())
					yield return null;
				
				if (TFights_Manger.Instance.Win_Status < 0)
					yield break;
				_actor = TActors.Instance.Get_Actor (1);
				_actor.Hiden ();
			} else if (_actor_id == -4) {
				// Offset move of 2.56 units along negative x, waited on like the first move.
				TPlayer.Instance.MoveTo_Offset (new Vector3 (-2.56f, 0f, 0f), 6);
				while (TPlayer.Instance.Wait_MoveTo_End) yield return null;
			} else if (_actor_id == -5 || _actor_id == -6 || _actor_id == -7) {
				_ins.Hiden_Text ();
				Disp_Map_FX (21, TPlayer.Instance.transform);
			} else if (_actor_id == -99) {
				if (_message_no == 0) {
					_ins.Hiden_Picture();
				} else {
					_ins.Display_Picture (_message_no, 1f);
					while (_ins.Wait_Text_Flag) yield return null;
				}
			} else {
				// Talk row: the speaker's panel is shown, the text appears with the player's name,
				// and once it is dismissed both panels are hidden; if Get_Actor returns null the
				// text still shows without a panel.
				if (_actor_id == 0) {
					_actor = null;
					TPlayer.Instance.Actor_Info.Display_Talk_Info ();
				} else {
					_actor = TActors.Instance.Get_Actor (_actor_id);
					if (_actor != null)
						_actor.Actor_Info.Display_Talk_Info ();
				}
				_ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
				while (_ins.Wait_Text_Flag) yield return null;
				if (_actor != null) {
					_actor.Actor_Info.Hiden ();
				}
				TPlayer.Instance.Actor_Info.Hiden ();
			}
		}

		// Reached only after both fights are won: unlocks internal force 2, closes event 7 and
		// opens event 8.
		TGameData.Instance.Set_Internal_Forces_Flag (2, true);
		TGameData.Instance.Set_Events_Flag (7, 1);
		TGameData.Instance.Set_Events_Flag (8, -1);
		_ins.Hiden (true);
		TPlayer.Instance.Actor_Info.Hiden ();

	}

	// イベント表示８
	private IEnumerator OnCoroutine_Disp_Event8() {
		// A three-line conversation with no action rows; unlike event 7 it does not hide FMapArea
		// or move the player.
		var _eventno = 8;

		TSearch_Ptr.Instance.Hiden ();
		
		// イベント表示
		var _ins = TText_Plane.Instance;
		var _ary = new int[,]{
			{ 8,  0}, { 8,  1}, { 0,  2},
		};
		TActor _actor = null;
		var _cc = _ary.GetLength (0);
		for (var i = 0; i < _cc; i++) {
			var _actor_id = _ary [i, 0];
			var _message_no = _ary [i, 1];
			
			if (_actor_id == 0) {
				_actor = null;
				TPlayer.Instance.Actor_Info.Display_Talk_Info ();
			} else {
				_actor = TActors.Instance.Get_Actor (_actor_id);
				if (_actor != null)
					_actor.Actor_Info.Display_Talk_Info ();
			}
			_ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
			while (_ins.Wait_Text_Flag) yield return null;
			if (_actor != null) {
				_actor.Actor_Info.Hiden ();
			}
			TPlayer.Instance.Actor_Info.Hiden ();
		}

		_ins.Hiden (true);
		// Closes event 8 and opens event 9.
		TGameData.Instance.Set_Events_Flag (8, 1);
		TGameData.Instance.Set_Events_Flag (9, -1);
		TPlayer.Instance.Actor_Info.Hiden ();
	}

	// イベント表示９
	private IEnumerator OnCoroutine_Disp_Event9() {
		// Gatekeeper scene for door 1, with actor 1 speaking throughout; the branch is chosen from
		// flag 9.
		var _eventno = 9;
		
		// イベント表示
		var _ins = TText_Plane.Instance;
		var _actor = TActors.Instance.Get_Actor (1);
		_actor.Actor_Info.Display_Talk_Info ();

		var _door = TMapDoors.Instance.Get_Door (1);
		// Flag 9 at 0 means event 8 has not opened it yet, so message 0 shows and the player is
		// sent away.
		if (TGameData.Instance.Get_Events_Flag (9) == 0) {
			_ins.Display_Event_Text (_eventno, 0, TGameData.Instance.Player_Name);
			while (_ins.Wait_Text_Flag) yield return null;
			OnRpg_MoveTo(0, 68, 2);
		} else if (TGameData.Instance.Get_Events_Flag (9) == 1) {
			// With flag 9 at 1, flag 11 at 1 sends the player away with message 11; otherwise
			// message 10 (flag 10 at 1) or 9 shows and the door opens.
			if (TGameData.Instance.Get_Events_Flag (11) == 1) {
				_ins.Display_Event_Text (_eventno, 11, TGameData.Instance.Player_Name);
				while (_ins.Wait_Text_Flag) yield return null;
				OnRpg_MoveTo (0, 68, 2);
			} else if (TGameData.Instance.Get_Events_Flag (10) == 1) {	// 解除済み
				_ins.Display_Event_Text (_eventno, 10, TGameData.Instance.Player_Name);
				while (_ins.Wait_Text_Flag) yield return null;
				// The sound plays and the door opens only while the door's GameObject is active.
				if (_door.gameObject.activeSelf == true) {
					THelper.PlaySound (Open_Door_AudioClip);
					_door.Open ();
				}
			} else {
				_ins.Display_Event_Text (_eventno, 9, TGameData.Instance.Player_Name);
				while (_ins.Wait_Text_Flag) yield return null;
				if (_door.gameObject.activeSelf == true) {
					THelper.PlaySound (Open_Door_AudioClip);
					_door.Open ();
				}
			}
		} else {
			// Quiz entry: the prompt waits on Check_Disp_Text_End instead of Wait_Text_Flag before
			// the yes/no menu built from menu texts 54 and 55 opens.
			_ins.Display_Event_Text (_eventno, 12, TGameData.Instance.Player_Name);
			while (_ins.Check_Disp_Text_End) yield return null;
			THelper.PlaySound (Talk_Menu_AudioClip);
			_ins.Display_Talk_Menu (0, TText_Datas.Instance.Get_Menu_Text (54), TText_Datas.Instance.Get_Menu_Text (55), null);
			while (_ins.Wait_Talk_Menu) yield return null;
			// Answer 0 starts the quiz; any other answer shows message 13 and sends the player
			// away.
			if (_ins.Talk_Menu_Ans == 0) {
				_ins.Display_Event_Text (_eventno, 1, TGameData.Instance.Player_Name);
				while (_ins.Wait_Text_Flag) yield return null;
				_ins.Display_Event_Text (_eventno, 2, TGameData.Instance.Player_Name);
				while (_ins.Wait_Text_Flag) yield return null;
				var q = 0;
				var ans0 = 0;
				var ans1 = 0;
				bool _pass = true;
				// Four questions, messages 3 to 6; each menu offers two of menu texts 74 to 77 in
				// rotation plus text 78, and only choice 0 counts as right. For i = 1 the question
				// is message 4, the options are 75, 76 and 78, and 75 is expected.
				for (var i = 0; i < 4; i++) {
					switch(i){
					case 0: q = 3;		ans0 = 74;	ans1 = 75;	break;
					case 1: q = 4;		ans0 = 75;	ans1 = 76;	break;
					case 2: q = 5;		ans0 = 76;	ans1 = 77;	break;
					case 3: q = 6;		ans0 = 77;	ans1 = 74;	break;
					}
					_ins.Display_Event_Text(_eventno, q, TGameData.Instance.Player_Name);
					while (_ins.Check_Disp_Text_End) yield return null;
					THelper.PlaySound (Talk_Menu_AudioClip);
					_ins.Display_Talk_Menu (0, TText_Datas.Instance.Get_Menu_Text (ans0), TText_Datas.Instance.Get_Menu_Text (ans1), TText_Datas.Instance.Get_Menu_Text (78));
					while (_ins.Wait_Talk_Menu) yield return null;
					// A single wrong answer ends the quiz at once.
					if (_ins.Talk_Menu_Ans != 0) {
						_pass = false;
						break;
					}
				}
				// Failure stops the music, shows message 8 and sends the player away without
				// touching flag 9, so the quiz can be taken again.
				if (_pass == false) {
					THelper.StopMusic ();
					THelper.PlaySound (Ans_Wrong_AudioClip);
					_ins.Display_Event_Text(_eventno, 8, TGameData.Instance.Player_Name);
					while (_ins.Wait_Text_Flag) yield return null;
					OnRpg_MoveTo(0, 68, 2);
					_ins.Hiden (true);
				} else {
					// Success pauses the music for the pass sound, closes event 9 and opens event
					// 10; music is unpaused only in the branch where the door is active.
					THelper.PauseMusic ();
					THelper.PlaySound (Ans_Pass_AudioClip);
					_ins.Display_Event_Text(_eventno, 7, TGameData.Instance.Player_Name);
					while (_ins.Wait_Text_Flag) yield return null;
					TGameData.Instance.Set_Events_Flag (9, 1);
					TGameData.Instance.Set_Events_Flag (10, -1);
					if (_door.gameObject.activeSelf == true) {
						THelper.PlaySound (Open_Door_AudioClip);
						_door.Open ();
						THelper.UnpauseMusic ();
					}
				}
			} else {
				_ins.Display_Event_Text (_eventno, 13, TGameData.Instance.Player_Name);
				while (_ins.Wait_Text_Flag) yield return null;
				OnRpg_MoveTo(0, 68, 2);
			}
		}
		
		_actor.Actor_Info.Hiden ();
		_ins.Hiden (true);
		TPlayer.Instance.Actor_Info.Hiden ();
	}
	
	// イベント表示１０
	private IEnumerator OnCoroutine_Disp_Event10() {
		// Second gate, for door 2 with actor 2; flag 11 is checked before flag 10, so a later
		// stage takes precedence.
		var _eventno = 10;
		
		// イベント表示
		var _ins = TText_Plane.Instance;
		var _actor = TActors.Instance.Get_Actor (2);
		_actor.Actor_Info.Display_Talk_Info ();
		
		var _door = TMapDoors.Instance.Get_Door (2);
		if (TGameData.Instance.Get_Events_Flag (11) == 1) {
			_ins.Display_Event_Text (_eventno, 6, TGameData.Instance.Player_Name);
			while (_ins.Wait_Text_Flag) yield return null;
			OnRpg_MoveTo(0, 68, 2);
		} else if (TGameData.Instance.Get_Events_Flag (10) == 1) {	// 解除済み
			_ins.Display_Event_Text (_eventno, 4, TGameData.Instance.Player_Name);
			while (_ins.Wait_Text_Flag) yield return null;
			if (_door.gameObject.activeSelf == true) {
				THelper.PlaySound (Open_Door_AudioClip);
				_door.Open ();
			}
		} else if (TGameData.Instance.Get_Events_Flag (10) == -1) {	// 開始済み
			// A first visit, or one below the stored target, sets Event10_Level to the current
			// level plus one and sends the player away. At level 5 with target 0 the target
			// becomes 6 and the texts show Lv5 and Lv6; back at level 5, 5 < 6 sets it to 6 again;
			// at level 6 or above the else branch passes.
			if (TGameData.Instance.Event10_Level == 0 || TGameData.Instance.Level < TGameData.Instance.Event10_Level) {
				TGameData.Instance.Event10_Level = TGameData.Instance.Level + 1;
				_ins.Display_Event_Text (_eventno, 0, string.Format("Lv{0}", TGameData.Instance.Level));
				while (_ins.Wait_Text_Flag) yield return null;
				_ins.Display_Event_Text (_eventno, 1, string.Format("Lv{0}", TGameData.Instance.Event10_Level));
				while (_ins.Wait_Text_Flag) yield return null;
				_ins.Display_Event_Text (_eventno, 2, TGameData.Instance.Player_Name);
				while (_ins.Wait_Text_Flag) yield return null;
				OnRpg_MoveTo(0, 68, 2);
			} else {
				// Passing closes event 10, opens event 11 and opens door 2 when it is active.
				_ins.Display_Event_Text (_eventno, 3, TGameData.Instance.Player_Name);
				while (_ins.Wait_Text_Flag) yield return null;
				TGameData.Instance.Set_Events_Flag (10, 1);
				TGameData.Instance.Set_Events_Flag (11, -1);
				if (_door.gameObject.activeSelf == true) {
					THelper.PlaySound (Open_Door_AudioClip);
					_door.Open ();
					THelper.UnpauseMusic ();
				}
			}
		} else {
			// Flag 10 is neither 1 nor -1 here, so message 5 shows and the player is sent away.
			_ins.Display_Event_Text (_eventno, 5, TGameData.Instance.Player_Name);
			while (_ins.Wait_Text_Flag) yield return null;
			OnRpg_MoveTo(0, 68, 2);
		}
		
		_actor.Actor_Info.Hiden ();
		_ins.Hiden (true);
		TPlayer.Instance.Actor_Info.Hiden ();
	}
	
	// イベント表示１１
	private IEnumerator OnCoroutine_Disp_Event11() {
		// Third trial with actor 3, gated by flag 11: 1 means already cleared, -1 runs the fight
		// script, and any other value sends the player away with message 5.
		var _eventno = 11;
		
		// イベント表示
		var _ins = TText_Plane.Instance;
		var _actor = TActors.Instance.Get_Actor (3);
		_actor.Actor_Info.Display_Talk_Info ();

		if (TGameData.Instance.Get_Events_Flag (11) == 1) {
			_ins.Display_Event_Text (_eventno, 6, TGameData.Instance.Player_Name);
			while (_ins.Wait_Text_Flag) yield return null;
			OnRpg_MoveTo(0, 68, 2);
		} else if (TGameData.Instance.Get_Events_Flag (11) == -1) {
			// Rows: -99 pictures, -1 the fight with admin enemy set 21, -2 and -3 an effect on the
			// player, others dialogue.
			var _ary = new int[,] {
				{-99, 13},
				{ 3,  0}, {-99, 0}, {-1, 0}, 
				{-99, 13},
				{ 3,  1}, {-99, 0}, {3,  2}, 	{ 0, 3},
				{-2,  0},
				{ 0,  4},
				{-3,  0}, { 0,  5}, {3,  6},
			};
			// Becomes true only once the fight is won; it stays false if the loop breaks on a
			// loss.
			bool	_pass = false;
			var _cc = _ary.GetLength (0);
			for (var i = 0; i < _cc; i++) {
				var _actor_id = _ary [i, 0];
				var _message_no = _ary [i, 1];
				if (_actor_id == -1) {
					_ins.Hiden_Text ();
					THelper.PlaySound (CombatStart_AudioClip);
					
					TCameraFilter.Instance.Show_Blur_Radial_Fast_In ();
					yield return new WaitForSeconds (0.5f);
					var __admin_enemy = TGameData.Instance.Get_Admin_Enemys (21);
					TFights_Manger.Instance.Show (21 ,__admin_enemy.Bgm_No, 
						__admin_enemy.Enemy_No_0, 
						__admin_enemy.Enemy_No_1, 
						__admin_enemy.Enemy_No_2, true, false, 0);
					TCameraFilter.Instance.Show_Blur_Radial_Fast_Out ();
					
					while (Wait_Combat_End ())
						yield return null;
					
					// A loss breaks out of the loop instead of ending the coroutine, so failure
					// message 9 is shown and the panels are still hidden at the end.
					if (TFights_Manger.Instance.Win_Status < 0)
						break;
					_pass = true;
				} else if (_actor_id == -1 || _actor_id == -2 || _actor_id == -3) {
					_ins.Hiden_Text ();
					Disp_Map_FX (21, TPlayer.Instance.transform);
				} else if (_actor_id == -99) {
					if (_message_no == 0) {
						_ins.Hiden_Picture();
					} else {
						_ins.Display_Picture (_message_no, 1f);
						while (_ins.Wait_Text_Flag) yield return null;
					}
				} else {
					if (_actor_id == 0) {
						_actor = null;
						TPlayer.Instance.Actor_Info.Display_Talk_Info ();
					} else {
						_actor = TActors.Instance.Get_Actor (_actor_id);
						if (_actor != null)
							_actor.Actor_Info.Display_Talk_Info ();
					}
					_ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
					while (_ins.Wait_Text_Flag) yield return null;
					if (_actor != null) {
						_actor.Actor_Info.Hiden ();
					}
					TPlayer.Instance.Actor_Info.Hiden ();
				}
			}
			// A win unlocks internal force 3, closes event 11 and opens event 12; either way the
			// same OnRpg_MoveTo follows.
			if (_pass == true) {
				TGameData.Instance.Set_Internal_Forces_Flag (3, true);
				TGameData.Instance.Set_Events_Flag (11, 1);
				TGameData.Instance.Set_Events_Flag (12, -1);
			} else {
				_ins.Display_Event_Text (_eventno, 9, TGameData.Instance.Player_Name);
				while (_ins.Wait_Text_Flag) yield return null;
			}
			OnRpg_MoveTo(0, 68, 2);
		} else {
			_ins.Display_Event_Text (_eventno, 5, TGameData.Instance.Player_Name);
			while (_ins.Wait_Text_Flag) yield return null;
			OnRpg_MoveTo(0, 68, 2);
		}
		
		_actor.Actor_Info.Hiden ();
		_ins.Hiden (true);
		TPlayer.Instance.Actor_Info.Hiden ();
	}
	
	// イベント表示１２
	private IEnumerator OnCoroutine_Disp_Event12() {
		// Boss scene: dialogue, a fight with admin enemy set 24, actor 1's death, aftermath talk,
		// then a branch on Is_Spouse(0) that may offer a choice.
		FMapArea.Hiden ();

		var _eventno = 12;
		TSearch_Ptr.Instance.Hiden ();
		
		// イベント表示
		var _ins = TText_Plane.Instance;
		// Here -1 walks the player onto the area marker with speed argument 0, and -2 calls MoveTo
		// on actor 1 with (0, -0.96, 0) and then waits one second.
		var _ary = new int[,]{
			{0, 0}, { -1, 0}, {2, 1}, { -2, 0}, {1, 2}, { 0, 3}, {1, 4}, {1, 5}, {1, 6},
		};
		TActor _actor = null;
		var _cc = _ary.GetLength (0);
		for (var i = 0; i < _cc; i++) {
			var _actor_id = _ary [i, 0];
			var _message_no = _ary [i, 1];
			if (_actor_id == -1) {
				TPlayer.Instance.MoveTo_Position (FMapArea.transform.position, 0);
				while (TPlayer.Instance.Wait_MoveTo_End) yield return null;
			} else if (_actor_id == -2) {
				_actor = TActors.Instance.Get_Actor (1);
				_actor.MoveTo (new Vector3 (0f, -0.96f, 0f));
				yield return new WaitForSeconds (1f);
			} else {
				if (_actor_id == 0) {
					_actor = null;
					TPlayer.Instance.Actor_Info.Display_Talk_Info ();
				} else {
					_actor = TActors.Instance.Get_Actor (_actor_id);
					if (_actor != null)
						_actor.Actor_Info.Display_Talk_Info ();
				}
				_ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
				while (_ins.Wait_Text_Flag) yield return null;
				if (_actor != null) {
					_actor.Actor_Info.Hiden ();
				}
				TPlayer.Instance.Actor_Info.Hiden ();
			}
		}
		_ins.Hiden_Text ();
		THelper.PlaySound (CombatStart_AudioClip);
		
		TCameraFilter.Instance.Show_Blur_Radial_Fast_In ();
		yield return new WaitForSeconds (0.5f);
		var _admin_enemy = TGameData.Instance.Get_Admin_Enemys (24);
		TFights_Manger.Instance.Show (8 ,_admin_enemy.Bgm_No, 
			_admin_enemy.Enemy_No_0, 
			_admin_enemy.Enemy_No_1, 
			_admin_enemy.Enemy_No_2, false, true, 0);
		TCameraFilter.Instance.Show_Blur_Radial_Fast_Out ();
		
		while (Wait_Combat_End ())
			yield return null;
		
		// A loss ends the coroutine before any flag is written, so event 12 can run again.
		if (TFights_Manger.Instance.Win_Status < 0)
			yield break;

		// After a win actor 1 dies, and a second passes before the aftermath script.
		_actor = TActors.Instance.Get_Actor (1);
		_actor.Die();

		yield return new WaitForSeconds (1f);

		_ary = new int[,]{
			{-99, 14},
			{ 2,  7},
			{-99, 0}, { 0, 8},
			{ 2,  9},
			{ 2, 10}, { 2, 11},
		};
		_cc = _ary.GetLength (0);
		for (var i = 0; i < _cc; i++) {
			var _actor_id = _ary [i, 0];
			var _message_no = _ary [i, 1];
			if (_actor_id == -99) {
				if (_message_no == 0) {
					_ins.Hiden_Picture();
				} else {
					_ins.Display_Picture (_message_no, 1f);
					while (_ins.Wait_Text_Flag) yield return null;
				}
			} else {
				if (_actor_id == 0) {
					_actor = null;
					TPlayer.Instance.Actor_Info.Display_Talk_Info ();
				} else {
					_actor = TActors.Instance.Get_Actor (_actor_id);
					if (_actor != null)
						_actor.Actor_Info.Display_Talk_Info ();
				}
				_ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
				while (_ins.Wait_Text_Flag) yield return null;
				if (_actor != null) {
					_actor.Actor_Info.Hiden ();
				}
				TPlayer.Instance.Actor_Info.Hiden ();
			}
		}

		if (TGameData.Instance.Is_Spouse (0)) {
			_ary = new int[,] {
				{ 2, 16}, { 2, 20}
			};
		} else {
			_ins.Display_Event_Text (_eventno, 12, TGameData.Instance.Player_Name);
			while (_ins.Check_Disp_Text_End) yield return null;
			_ins.Display_Talk_Menu (0, TText_Datas.Instance.Get_Menu_Text (54), TText_Datas.Instance.Get_Menu_Text (55), null);
			while (_ins.Wait_Talk_Menu) yield return null;
			if (_ins.Talk_Menu_Ans == 0) {
				_ary = new int[,] {
					{ 2, 22},
					{-99, 15}, { 2, 13}, {-99, 0}, { 2, 14}, 
					{ 2, 15}, {-1, 0}, {0, 21},
					{ 2, 16}, { 0, 17}, { 2, 18},
				};
				TGameData.Instance.Add_Spouse_Flag (2);
			} else {
				_ary = new int[,] {
					{ 2, 19}, { 2, 16}, { 2, 20}
				};
			}
		}
		// Runs whichever script the branch above picked, with the same row rules as before plus
		// the -1 item row.
		_cc = _ary.GetLength (0);
		for (var i = 0; i < _cc; i++) {
			var _actor_id = _ary [i, 0];
			var _message_no = _ary [i, 1];
			if (_actor_id == -99) {
				if (_message_no == 0) {
					_ins.Hiden_Picture();
				} else {
					_ins.Display_Picture (_message_no, 1f);
					while (_ins.Wait_Text_Flag) yield return null;
				}
			} else if (_actor_id == -1) {
				_ins.Hiden_Text ();
				Disp_Map_FX (2, TPlayer.Instance.transform);
				TGameData.Instance.Add_Item_CC (23, 1);
				yield return new WaitForSeconds (1f);
			} else {
				if (_actor_id == 0) {
					_actor = null;
					TPlayer.Instance.Actor_Info.Display_Talk_Info ();
				} else {
					_actor = TActors.Instance.Get_Actor (_actor_id);
					if (_actor != null)
						_actor.Actor_Info.Display_Talk_Info ();
				}
				_ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
				while (_ins.Wait_Text_Flag) yield return null;
				if (_actor != null) {
					_actor.Actor_Info.Hiden ();
				}
				TPlayer.Instance.Actor_Info.Hiden ();
			}
		}

		// Clears actor 2's Event, then closes event 12 and opens event 13.
		TActors.Instance.Get_Actor (2).Event = false;

		TGameData.Instance.Set_Events_Flag (12, 1);
		TGameData.Instance.Set_Events_Flag (13, -1);
		_ins.Hiden (true);
		TPlayer.Instance.Actor_Info.Hiden ();
	}
	
	// イベント表示１３
	private IEnumerator OnCoroutine_Disp_Event13() {
		// Player monologue whose lines depend on flags 13 and 12 and on how many of item 18 are
		// held.
		FMapArea.Hiden ();

		var _eventno = 13;
		TSearch_Ptr.Instance.Hiden ();
		
		// イベント表示
		var _ins = TText_Plane.Instance;
		int[,] _ary;
		// With event 13 open and at least one of item 18 held, the -1 row uses up the item;
		// without it only messages 0 and 2 show. Failing that, an open event 12 gives messages 0
		// and 1, and any other state only message 0.
		if (TGameData.Instance.Get_Events_Flag (13) == -1) {
			if (TGameData.Instance.Get_Item_CC (18) > 0) {	// 魅惑のテントウ虫入手済み
				_ary = new int[,]{
					{ 0, 0},
					{ 0, 2},
					{ -1, 0},
					{ 0, 3}, { 0, 4},
				};
			} else {
				_ary = new int[,]{
					{ 0, 0},
					{ 0, 2},
				};
			}
		} else if (TGameData.Instance.Get_Events_Flag (12) == -1) {
			_ary = new int[,]{
				{ 0, 0},
				{ 0, 1},
			};
		} else {
			_ary = new int[,]{
				{ 0, 0},
			};
		}
		TActor _actor = null;
		var _cc = _ary.GetLength (0);
		for (var i = 0; i < _cc; i++) {
			var _actor_id = _ary [i, 0];
			var _message_no = _ary [i, 1];
			// Effect 22 plays at a fixed world position and, after a second, the hypno filter
			// runs; flag 13 becomes 1 and item 18 is set to 0 mid-script, and messages 3 and 4
			// still follow.
			if (_actor_id == -1) {
				_ins.Hiden_Text ();
				Disp_Map_FX (22, new Vector3(19.68f, 21.92f, 0f));
				yield return new WaitForSeconds(1f);
				TCameraFilter.Instance.Show_FX_Hypno(1f);
				TGameData.Instance.Set_Events_Flag (13, 1);
				TGameData.Instance.Set_Item_CC (18, 0);
			} else {
				if (_actor_id == 0) {
					_actor = null;
					TPlayer.Instance.Actor_Info.Display_Talk_Info ();
				} else {
					_actor = TActors.Instance.Get_Actor (_actor_id);
					if (_actor != null)
						_actor.Actor_Info.Display_Talk_Info ();
				}
				_ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
				while (_ins.Wait_Text_Flag) yield return null;
				if (_actor != null) {
					_actor.Actor_Info.Hiden ();
				}
				TPlayer.Instance.Actor_Info.Hiden ();
			}
		}

		// No flag is written after the loop; only the -1 row changes progress here.
		_ins.Hiden (true);
		TPlayer.Instance.Actor_Info.Hiden ();
	}
}
