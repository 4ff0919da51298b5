/*
 * Runs scripted story events 19, 20, 21, 23 and 24 as Unity coroutines on the map manager. Most of
 * them step through an int table of {actor id, message number} rows. Non-negative ids show a talk
 * bubble for the player (id 0) or a looked-up actor and print that event's text line; negative ids
 * pick scripted actions such as combat, map effects, tile swaps or a map rebuild, and -99 shows or
 * hides a picture. Timing comes from yielding until the shared singletons (text plane, player,
 * actors, fight manager) clear their busy flags. Events 19, 20, 21 and 23 end by setting their own
 * event flag to 1 and the following event flags to -1, while event 24 sets its own flag on entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class TMap_Manger : MonoBehaviour {
	/// <summary>
	/// Event 19: an earthquake, a three-way choice that nudges the player, then a teleport under a
	/// circle fade and a scripted dialogue that also opens a block of map tiles.
	/// </summary>
	private IEnumerator OnCoroutine_Disp_Event19() {
		FMapArea.Hiden();
		int _eventno = 19;
		TText_Plane _ins = TText_Plane.Instance;
		TCameraFilter.Instance.Show_FX_EarthQuake(0.5f);
		THelper.PlaySound(EarthQuake_AudioClip);
		// The first line waits on Wait_Text_Flag and the second on Check_Disp_Text_End, so the two
		// lines finish on different conditions before the menu appears.
		_ins.Display_Event_Text(_eventno, 0, TGameData.Instance.Player_Name);
		while (_ins.Wait_Text_Flag) yield return null;
		_ins.Display_Event_Text(_eventno, 1, TGameData.Instance.Player_Name);
		while (_ins.Check_Disp_Text_End) yield return null;

		THelper.PlaySound(Talk_Menu_AudioClip);
		_ins.Display_Talk_Menu(0, TText_Datas.Instance.Get_Menu_Text(79), TText_Datas.Instance.Get_Menu_Text(80), TText_Datas.Instance.Get_Menu_Text(81));
		while (_ins.Wait_Talk_Menu) yield return null;
		// Answers 0 and 2 both move the player 0.32 left and answer 1 moves them 0.32 up; any
		// other answer leaves the position unchanged before the effect plays on the player.
		switch (_ins.Talk_Menu_Ans) {
			case 0:
				TPlayer.Instance.transform.position += new Vector3(-0.32f, 0, 0);
				break;
			case 1:
				TPlayer.Instance.transform.position += new Vector3(0, 0.32f, 0);
				break;
			case 2:
				TPlayer.Instance.transform.position += new Vector3(-0.32f, 0, 0);
				break;
		}
		Disp_Map_FX(20, TPlayer.Instance.transform);
		TCameraFilter.Instance.Show_Distortion_Dream2(1);
		yield return new WaitForSeconds(1);

		TPlayer.Instance.Actor_Info.Display_Loser_Info();
		_ins.Display_Event_Text(_eventno, 2, TGameData.Instance.Player_Name);
		while (_ins.Check_Disp_Text_End) yield return null;

		TCircle_Mask.Instance.FaderIn(TPlayer.Instance.Position + new Vector3(0, 1.28f, 0), 1.0f);
		yield return new WaitForSeconds(2);

		// The reset and the jump to (32.96, 12.5) happen while the mask is closed, between FaderIn
		// and the 2-second wait and the FaderOut.
		FCombat_Position = Vector3.zero;
		TPlayer.Instance.transform.position = new Vector3(32.96f, 12.5f, 0);

		TCircle_Mask.Instance.FaderOut(TPlayer.Instance.Position + new Vector3(0, 1.28f, 0), 1.0f);
		// Each row is {actor id, message number}. -1 swaps tiles and -2 walks actor 1 away; any
		// other id is a talk row. For example, {1,4} shows actor 1's talk bubble and event 19
		// message 4.
		int[,] _ary = new int[,] { 
			{0,3},{1,4},{0,5},{1,6},{0,7},{1,8},
			{-1,0},
			{1,9},{0,10},{1,11},{-2,0},
			{0,12}
		};

		TActor _actor = null;
		int _cc = _ary.GetLength(0);
		for (int i = 0; i < _cc; i++) {
			int _actor_id = _ary[i, 0];
			int _message_no = _ary[i, 1];
			if (_actor_id == -1) {
				// Map area 2 is hidden only if it exists. Each of the 8 listed cells gets sprite
				// 154, has its 2D collider turned off and plays effect 20, with 0.1 s between
				// cells, about 0.8 s in all.
				TMapArea _mapArea2 = TMapAreas.Instance.Get_MapArea(2);
				if (_mapArea2 != null) _mapArea2.Hiden();
				int _idx = 154;
				int[,] _ary0 = new int[,] {
					{102,85},{103,85},{103,84},{102,84},{102,83},{103,83},{103,82},{102,82}
				};
				int _c1 = _ary0.GetLength(0);
				for (int j = 0; j < _c1; j++) {
					int _x = _ary0[j, 0];
					int _y = _ary0[j, 1];
					TMapCells.Instance.MapCell_Tbl[_x, _y].GetComponent<TMapCell>().SprNo = _idx;
					TMapCells.Instance.MapCell_Tbl[_x, _y].GetComponent<BoxCollider2D>().enabled = false;
					Disp_Map_FX(20, TMapCells.Instance.MapCell_Tbl[_x, _y].transform.position);
					yield return new WaitForSeconds(0.1f);
				}
			} else if (_actor_id == -2) {
				// The text box is hidden before actor 1 moves, and the actor is hidden only after
				// Wait_MoveTo_End clears, so later talk rows never see it mid-move.
				_ins.Hiden_Text();
				_actor = TActors.Instance.Get_Actor(1);
				_actor.MoveTo(new Vector3(0, 1.28f, 0));
				while (_actor.Wait_MoveTo_End) yield return null;
				_actor.Hiden();
			} else {
				// Id 0 shows the player's bubble; any other id is looked up. If the actor is
				// missing, the line still prints without a bubble, and the player's bubble is
				// hidden after every line either way.
				if (_actor_id == 0) {
					_actor = null;
					TPlayer.Instance.Actor_Info.Display_Talk_Info();
				} else {
					_actor = TActors.Instance.Get_Actor(_actor_id);
					if (_actor != null) _actor.Actor_Info.Display_Talk_Info();
				}
				_ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
				while (_ins.Wait_Text_Flag) yield return null;
				if (_actor != null) _actor.Actor_Info.Hiden();
				TPlayer.Instance.Actor_Info.Hiden();
			}
		}
		// These flags are written only after the whole table has run; this coroutine has no early
		// exit.
		TGameData.Instance.Set_Events_Flag(19, 1);
		TGameData.Instance.Set_Events_Flag(20, -1);

		_ins.Hiden(true);
		TPlayer.Instance.Actor_Info.Hiden();
	}

	/// <summary>
	/// Event 20: walks the player onto the area, then runs a long table that includes a fight, a
	/// switch to map 51 partway through, and a final rebuild of map 21.
	/// </summary>
	private IEnumerator OnCoroutine_Disp_Event20() {
		FMapArea.Hiden();
		int _eventno = 20;
		TText_Plane _ins = TText_Plane.Instance;

		TPlayer.Instance.Actor_Info.Display_Exclamation_Info();
		// The exclamation bubble shows while the player walks to the trigger area's position. The
		// dialogue starts only once Wait_MoveTo_End clears.
		TPlayer.Instance.MoveTo_Position(FMapArea.transform.position);
		while (TPlayer.Instance.Wait_MoveTo_End) yield return null;

		// -1 and -4 play effect 0 on actor 1 for 1 s. -2 is a fight, -3 moves actor 3, -5 rebuilds
		// the scene as map 51, -6 plays effect 21 on the player, and -99 shows picture N, with 0
		// hiding it.
		int[,] _ary = new int[,] {
			{1,0},{2,1},
			{-1,0},
			{1,26},{1,2},{0,3},
			{1,4},
			{-2,0},	
			{1,5},
			{-3,0},
			{3,6},
			{-4,0},
			{1,7},{0,8},{1,9},{1,10},
			{-5,0},	// Change Map Scene
			{21,11},{21,12},{21,13},
			{-99,21},{21,14},
			{-99,0},
			{21,15},
			{-6,0},
			{0,16},
			{21,17},{21,18},
			{0,19},
			{21,20},{21,21},{21,22},{21,23},
			{0,24},{21,25}
		};

		TActor _actor = null;
		// Actors 2 and 3 are fetched once before the loop, so the -2 and -3 rows use these
		// references no matter what _actor holds by then.
		TActor _actor2 = TActors.Instance.Get_Actor(2);
		TActor _actor3 = TActors.Instance.Get_Actor(3);
		int _cc = _ary.GetLength(0);
		for (int i = 0; i < _cc; i++) {
			int _actor_id = _ary[i, 0];
			int _message_no = _ary[i, 1];
			if (_actor_id == -1 || _actor_id == -4) {
				_ins.Hiden_Text();
				_actor = TActors.Instance.Get_Actor(1);
				Disp_Map_FX(0, _actor.transform);
				yield return new WaitForSeconds(1);
			} else if (_actor_id == -2) {
				_ins.Hiden_Text();

				THelper.PlaySound(CombatStart_AudioClip);
				TCameraFilter.Instance.Show_Blur_Radial_Fast_In();
				yield return new WaitForSeconds(0.5f);

				// Enemy set 30 supplies the music and the three enemy numbers. The radial blur
				// fades out after Show, and the coroutine waits until Wait_Combat_End returns
				// false.
				TAdmin_Enemy _admin_enemy = TGameData.Instance.Get_Admin_Enemys(30);
				int _return_id = 0;
				TFights_Manger.Instance.Show(20, _admin_enemy.Bgm_No, _admin_enemy.Enemy_No_0, _admin_enemy.Enemy_No_1, _admin_enemy.Enemy_No_2, false, true, _return_id);
				TCameraFilter.Instance.Show_Blur_Radial_Fast_Out();
				while (Wait_Combat_End()) yield return null;
				// A negative Win_Status ends the coroutine at once, so no flags are written, no
				// map is rebuilt and the text plane is not hidden here.
				if (TFights_Manger.Instance.Win_Status < 0) yield break;

				_actor2.Die();
			} else if (_actor_id == -3) {
				_ins.Hiden_Text();
				_actor3.MoveTo(new Vector3(0, -1.28f, 0));
				while (_actor3.Wait_MoveTo_End) yield return null;
			} else if (_actor_id == -5) {
				_ins.Hiden_Text();

				TControl_Plane.Instance.Hiden();
				TCircle_Mask.Instance.FaderIn(TPlayer.Instance.Position + new Vector3(0, 1.28f, 0), 1.0f);
				yield return new WaitForSeconds(2);

				// The new MapNo must be set before Builder_Map. Actor 21 is looked up only after
				// the rebuild, and the player is placed 0.64 to its right, facing RpgDir 6.
				TGameData.Instance.MapNo = 51;
				Builder_Map();

				_actor = TActors.Instance.Get_Actor(21);
				TPlayer.Instance.Position = _actor.transform.position + new Vector3(0.64f, 0, 0);
				PlayBgm(0.5f);
				// MapNo is 51 at this point, so Init receives false.
				TPlayer.Instance.Init(TGameData.Instance.MapNo == 0);
				TPlayer.Instance.RpgDir = 6;
				TControl_Plane.Instance.Hiden();
				TCameraFollow.Instance.Init();
				TCameraFollow.Instance.Target = TPlayer.Instance.gameObject;
				TStatus_Plane.Instance.Show();
				TCircle_Mask.Instance.FaderOut(TPlayer.Instance.Position + new Vector3(0, 1.28f, 0), 1.0f);
				TMapName.Instance.Show(Map_Data.Name);
			} else if (_actor_id == -6) {
				_ins.Hiden_Text();
				Disp_Map_FX(21, TPlayer.Instance.transform);
			} else if (_actor_id == -99) {
				if (_message_no == 0) {
					_ins.Hiden_Picture();
				} else {
					_ins.Display_Picture(_message_no, 1.0f);
					while (_ins.Wait_Text_Flag) yield return null;
				}
			} else {
				if (_actor_id == 0) {
					_actor = null;
					TPlayer.Instance.Actor_Info.Display_Talk_Info();
				} else {
					_actor = TActors.Instance.Get_Actor(_actor_id);
					if (_actor != null) _actor.Actor_Info.Display_Talk_Info();
				}
				_ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
				while (_ins.Wait_Text_Flag) yield return null;
				if (_actor != null) _actor.Actor_Info.Hiden();
				TPlayer.Instance.Actor_Info.Hiden();
				TGameData.Instance.Set_Events_Flag(19, 1);
			}
		}
		// These flags are set before the fade. The rebuild then loads map 21 and places the player
		// at a fixed (35.36, 7.84) facing RpgDir 2.
		TGameData.Instance.Set_Internal_Forces_Flag(4, true);
		TGameData.Instance.Set_Events_Flag(20, 1);
		TGameData.Instance.Set_Events_Flag(21, -1);
		_ins.Hiden_Text();

		TControl_Plane.Instance.Hiden();
		TCircle_Mask.Instance.FaderIn(TPlayer.Instance.Position + new Vector3(0, 1.28f, 0), 1.0f);
		yield return new WaitForSeconds(2);

		TGameData.Instance.MapNo = 21;
		Builder_Map();

		TPlayer.Instance.Position = new Vector3(35.36f, 7.84f, 0);
		PlayBgm(0.5f);
		TPlayer.Instance.Init(TGameData.Instance.MapNo == 0);
		TPlayer.Instance.RpgDir = 2;
		TControl_Plane.Instance.Hiden();
		TCameraFollow.Instance.Init();
		TCameraFollow.Instance.Target = TPlayer.Instance.gameObject;
		TStatus_Plane.Instance.Show();
		TCircle_Mask.Instance.FaderOut(TPlayer.Instance.Position + new Vector3(0, 1.28f, 0), 1.0f);
		TMapName.Instance.Show(Map_Data.Name);

		_ins.Hiden(true);
		TPlayer.Instance.Actor_Info.Hiden();
	}

	/// <summary>
	/// Event 21: a short exchange with one fight. It runs like event 20's fight row but passes
	/// return id 3 instead of 0.
	/// </summary>
	private IEnumerator OnCoroutine_Disp_Event21() {
		FMapArea.Hiden();
		int _eventno = 21;
		TText_Plane _ins = TText_Plane.Instance;

		TPlayer.Instance.Actor_Info.Display_Exclamation_Info();
		TPlayer.Instance.MoveTo_Position(FMapArea.transform.position);
		while (TPlayer.Instance.Wait_MoveTo_End) yield return null;

		int[,] _ary = new int[,] {
			{1,0},
			{-1,0},	//Combat

			{0,1},
		};

		TActor _actor = null;
		TActor _actor2 = TActors.Instance.Get_Actor(2);
		int _cc = _ary.GetLength(0);
		for (int i = 0; i < _cc; i++) {
			int _actor_id = _ary[i, 0];
			int _message_no = _ary[i, 1];
			if (_actor_id == -1) {
				_ins.Hiden_Text();

				THelper.PlaySound(CombatStart_AudioClip);
				TCameraFilter.Instance.Show_Blur_Radial_Fast_In();
				yield return new WaitForSeconds(0.5f);

				TAdmin_Enemy _admin_enemy = TGameData.Instance.Get_Admin_Enemys(30);
				int _return_id = 3;
				TFights_Manger.Instance.Show(20, _admin_enemy.Bgm_No, _admin_enemy.Enemy_No_0, _admin_enemy.Enemy_No_1, _admin_enemy.Enemy_No_2, false, true, _return_id);
				TCameraFilter.Instance.Show_Blur_Radial_Fast_Out();
				while (Wait_Combat_End()) yield return null;
				// Losing exits before actor 2 dies and before flags 21 and 22 are written.
				if (TFights_Manger.Instance.Win_Status < 0) yield break;

				_actor2.Die();
			} else {
				if (_actor_id == 0) {
					_actor = null;
					TPlayer.Instance.Actor_Info.Display_Talk_Info();
				} else {
					_actor = TActors.Instance.Get_Actor(_actor_id);
					if (_actor != null) _actor.Actor_Info.Display_Talk_Info();
				}
				_ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
				while (_ins.Wait_Text_Flag) yield return null;
				if (_actor != null) _actor.Actor_Info.Hiden();
				TPlayer.Instance.Actor_Info.Hiden();
				TGameData.Instance.Set_Events_Flag(19, 1);
			}
		}
		TGameData.Instance.Set_Events_Flag(21, 1);
		TGameData.Instance.Set_Events_Flag(22, -1);

		_ins.Hiden(true);
		TPlayer.Instance.Actor_Info.Hiden();
	}
	/// <summary>
	/// Event 23: the walk passes an extra argument of 6 to MoveTo_Position. The table mixes a fight
	/// against enemy set 32, pictures, actor 1's removal and three player effects.
	/// </summary>
	private IEnumerator OnCoroutine_Disp_Event23() {
		FMapArea.Hiden();
		int _eventno = 23;
		TText_Plane _ins = TText_Plane.Instance;

		TPlayer.Instance.Actor_Info.Display_Exclamation_Info();
		TPlayer.Instance.MoveTo_Position(FMapArea.transform.position, 6);
		while (TPlayer.Instance.Wait_MoveTo_End) yield return null;

		// After the fight row, picture 20 frames actor 1's message 11, and -5 then removes actor
		// 1. Each of -2, -3 and -4 plays effect 21 on the player right before one of the player's
		// lines.
		int[,] _ary = new int[,] {
			{1,0},{0,1},{1,2},{0,3},{1,4},
			{-1,0},	//Combat
			{-99,20},{1,11},{-99,0},
			{-5,0},
			{0,5},{0,6},{0,7},
			{-2,0},{0,8},
			{-3,0},{0,9},
			{-4,0},{0,10},
			{0,12}
		};

		TActor _actor = null;
		TActor _actor1 = TActors.Instance.Get_Actor(1);
		int _cc = _ary.GetLength(0);
		for (int i = 0; i < _cc; i++) {
			int _actor_id = _ary[i, 0];
			int _message_no = _ary[i, 1];
			if (_actor_id == -1) {
				_ins.Hiden_Text();

				THelper.PlaySound(CombatStart_AudioClip);
				TCameraFilter.Instance.Show_Blur_Radial_Fast_In();
				yield return new WaitForSeconds(0.5f);

				TAdmin_Enemy _admin_enemy = TGameData.Instance.Get_Admin_Enemys(32);
				int _return_id = 0;
				TFights_Manger.Instance.Show(22, _admin_enemy.Bgm_No, _admin_enemy.Enemy_No_0, _admin_enemy.Enemy_No_1, _admin_enemy.Enemy_No_2, false, true, _return_id);
				TCameraFilter.Instance.Show_Blur_Radial_Fast_Out();
				while (Wait_Combat_End()) yield return null;
				if (TFights_Manger.Instance.Win_Status < 0) yield break;

				// After a win, this adds a 1-second pause before the picture row; events 20 and 21
				// have no such pause.
				yield return new WaitForSeconds(1);
			} else if (_actor_id == -5) {
				_ins.Hiden_Text();
				// Effect 20 plays on actor 1, and Die is called 0.25 s later so the effect starts
				// first.
				Disp_Map_FX(20, _actor1.transform);
				yield return new WaitForSeconds(0.25f);
				_actor1.Die();
			} else if (_actor_id == -2 || _actor_id == -3 || _actor_id == -4) {
				// There is no wait here, so the next talk line opens while effect 21 is still
				// playing.
				_ins.Hiden_Text();
				Disp_Map_FX(21, TPlayer.Instance.transform);
			} else if (_actor_id == -99) {
				if (_message_no == 0) {
					_ins.Hiden_Picture();
				} else {
					_ins.Display_Picture(_message_no, 1.0f);
					while (_ins.Wait_Text_Flag) yield return null;
				}
			} else {
				if (_actor_id == 0) {
					_actor = null;
					TPlayer.Instance.Actor_Info.Display_Talk_Info();
				} else {
					_actor = TActors.Instance.Get_Actor(_actor_id);
					if (_actor != null) _actor.Actor_Info.Display_Talk_Info();
				}
				_ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
				while (_ins.Wait_Text_Flag) yield return null;
				if (_actor != null) _actor.Actor_Info.Hiden();
				TPlayer.Instance.Actor_Info.Hiden();
			}
		}
		// The flags are written only if the fight was not lost. Both 24 and 25 are set to -1.
		TGameData.Instance.Set_Internal_Forces_Flag(5, true);
		TGameData.Instance.Set_Events_Flag(23, 1);
		TGameData.Instance.Set_Events_Flag(24, -1);
		TGameData.Instance.Set_Events_Flag(25, -1);

		_ins.Hiden(true);
		TPlayer.Instance.Actor_Info.Hiden();
	}

	/// <summary>
	/// Event 24: flag 24 is raised to 1 on entry if it is 0 or below, so it is set on every path,
	/// including the early spouse exit and a refused fight.
	/// </summary>
	private IEnumerator OnCoroutine_Disp_Event24() {
		if (TGameData.Instance.Get_Events_Flag(24) <= 0) TGameData.Instance.Set_Events_Flag(24, 1);

		int _eventno = 24;
		TText_Plane _ins = TText_Plane.Instance;

		// The trigger area is taken as map area 2. If it is missing, the exclamation and the walk
		// are skipped and the dialogue starts where the player stands.
		FMapArea = TMapAreas.Instance.Get_MapArea(2);

		TSearch_Ptr.Instance.Hiden();
		if (FMapArea != null) {
			FMapArea.Hiden();
			TPlayer.Instance.Actor_Info.Display_Exclamation_Info();
			TPlayer.Instance.MoveTo_Position(FMapArea.transform.position);
			while (TPlayer.Instance.Wait_MoveTo_End) yield return null;
		}

		TActor _actor = null;
		TActor _actor8 = TActors.Instance.Get_Actor(8);
		TActor _actor15 = TActors.Instance.Get_Actor(15);
		int[,] _ary;
		int _cc;
		int _actor_id;
		int _message_no;
		// When Is_Spouse(0) holds, only three lines play and the coroutine returns after hiding
		// the text plane, with no menu or fight.
		if (TGameData.Instance.Is_Spouse(0)) {
			_ary = new int[,] {
				{0,0},{15,1},{0,2}
			};
			_cc = _ary.GetLength(0);
			for (int i = 0; i < _cc; i++) {
				_actor_id = _ary[i, 0];
				_message_no = _ary[i, 1];
				if (_actor_id == 0) {
					_actor = null;
					TPlayer.Instance.Actor_Info.Display_Talk_Info();
				} else {
					_actor = TActors.Instance.Get_Actor(_actor_id);
					if (_actor != null) _actor.Actor_Info.Display_Talk_Info();
				}
				_ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
				while (_ins.Wait_Text_Flag) yield return null;
				if (_actor != null) _actor.Actor_Info.Hiden();
				TPlayer.Instance.Actor_Info.Hiden();
			}
			_ins.Hiden(true);
			TPlayer.Instance.Actor_Info.Hiden();
			yield break;
		}

		_ary = new int[,] {
			{0,0},{15,3},{15,4},
			{-99,18},{8,5},
			{-99,0}
		};
		_cc = _ary.GetLength(0);
		for (int i = 0; i < _cc; i++) {
			_actor_id = _ary[i, 0];
			_message_no = _ary[i, 1];
			if (_actor_id == -99) {
				if (_message_no == 0) {
					_ins.Hiden_Picture();
				} else {
					_ins.Display_Picture(_message_no, 1.0f);
					while (_ins.Wait_Text_Flag) yield return null;
				}
			} else {
				if (_actor_id == 0) {
					_actor = null;
					TPlayer.Instance.Actor_Info.Display_Talk_Info();
				} else {
					_actor = TActors.Instance.Get_Actor(_actor_id);
					if (_actor != null) _actor.Actor_Info.Display_Talk_Info();
				}
				_ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
				while (_ins.Wait_Text_Flag) yield return null;
				if (_actor != null) _actor.Actor_Info.Hiden();
				TPlayer.Instance.Actor_Info.Hiden();
			}
		}
		_ins.Hiden_Picture();
		_ins.Display_Event_Text(_eventno, 6, TGameData.Instance.Player_Name);
		while (_ins.Check_Disp_Text_End) yield return null;
		_ins.Display_Talk_Menu(0, TText_Datas.Instance.Get_Menu_Text(54), TText_Datas.Instance.Get_Menu_Text(55));
		while (_ins.Wait_Talk_Menu) yield return null;
		if (_ins.Menu3_Ans == 0) {
			_ins.Hiden_Text();

			THelper.PlaySound(CombatStart_AudioClip);
			TCameraFilter.Instance.Show_Blur_Radial_Fast_In();
			yield return new WaitForSeconds(0.5f);

			TAdmin_Enemy _admin_enemy = TGameData.Instance.Get_Admin_Enemys(5);
			int _return_id = 0;
			// Unlike the other fights, this one uses enemy set 5 with id 6 and passes true, false
			// for the two flags.
			TFights_Manger.Instance.Show(6, _admin_enemy.Bgm_No, _admin_enemy.Enemy_No_0, _admin_enemy.Enemy_No_1, _admin_enemy.Enemy_No_2, true, false, _return_id);
			TCameraFilter.Instance.Show_Blur_Radial_Fast_Out();
			while (Wait_Combat_End()) yield return null;
			// A Win_Status above 0 plays the long table and calls Add_Spouse_Flag(4). Zero or a
			// negative status plays the two-line table instead, because there is no early exit
			// here.
			if (TFights_Manger.Instance.Win_Status > 0) {
				// In this table, -1 rebuilds the scene as map 12, and -2 plays effect 2 on the
				// player and adds one of item 20, then waits 1 s.
				_ary = new int[,] {
					{15,7},{-99,17},{8,8},{-99,0},
					{0,9},
					{-1,0},
					{16,10},
					{0,11},
					{16,12},{16,13},
					{-2,0},
					{0,14},
					{16,15}
				};
				TGameData.Instance.Add_Spouse_Flag(4);
			} else {
				_ary = new int[,] {
					{8,16},{15,17}
				};
			}
			_cc = _ary.GetLength(0);
			for (int i = 0; i < _cc; i++) {
				_actor_id = _ary[i, 0];
				_message_no = _ary[i, 1];
				if (_actor_id == -99) {
					if (_message_no == 0) {
						_ins.Hiden_Picture();
					} else {
						_ins.Display_Picture(_message_no, 1.0f);
						while (_ins.Wait_Text_Flag) yield return null;
					}
				} else if (_actor_id == -1) {
					_ins.Hiden_Text();

					TControl_Plane.Instance.Hiden();
					TCircle_Mask.Instance.FaderIn(TPlayer.Instance.Position + new Vector3(0, 1.28f, 0), 1.0f);
					yield return new WaitForSeconds(2);

					TGameData.Instance.MapNo = 12;
					Builder_Map();

					_actor = TActors.Instance.Get_Actor(16);
					// The player is placed 0.64 below actor 16 on the new map, facing RpgDir 0.
					// Init again receives false because MapNo is 12.
					TPlayer.Instance.Position = _actor.transform.position + new Vector3(0, -0.64f, 0);
					PlayBgm(0.5f);
					TPlayer.Instance.Init(TGameData.Instance.MapNo == 0);
					TPlayer.Instance.RpgDir = 0;
					TControl_Plane.Instance.Hiden();
					TCameraFollow.Instance.Init();
					TCameraFollow.Instance.Target = TPlayer.Instance.gameObject;
					TStatus_Plane.Instance.Show();
					TCircle_Mask.Instance.FaderOut(TPlayer.Instance.Position + new Vector3(0, 1.28f, 0), 1.0f);
					TMapName.Instance.Show(Map_Data.Name);
				} else if (_actor_id == -2) {
					_ins.Hiden_Text();
					Disp_Map_FX(2, TPlayer.Instance.transform);
					TGameData.Instance.Add_Item_CC(20, 1);
					yield return new WaitForSeconds(1);
				} else {
					if (_actor_id == 0) {
						_actor = null;
						TPlayer.Instance.Actor_Info.Display_Talk_Info();
					} else {
						_actor = TActors.Instance.Get_Actor(_actor_id);
						if (_actor != null) _actor.Actor_Info.Display_Talk_Info();
					}
					_ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
					while (_ins.Wait_Text_Flag) yield return null;
					if (_actor != null) _actor.Actor_Info.Hiden();
					TPlayer.Instance.Actor_Info.Hiden();
				}
			}
		}
		// Both menu answers and both fight results reach this cleanup; only the spouse branch
		// returns earlier.
		_ins.Hiden(true);
		TPlayer.Instance.Actor_Info.Hiden();
	}
}
