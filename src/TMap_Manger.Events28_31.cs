/*
 * Plays the scripted cutscenes for story events 28 to 31 as Unity coroutines on the map manager.
 * Each scene is a table of {actor id, message no} rows walked in order. Id 0 speaks as the player,
 * a positive id speaks as whatever actor TActors returns for it, and negative ids trigger the
 * scene's own actions: moves, effects, battles, map changes and pictures. Each action yields frame
 * by frame until its wait flag clears. Shared state lives in the TGameData, TText_Plane, TPlayer
 * and TActors singletons. The scenes normally end by writing event flags in TGameData, usually
 * setting their own event to 1 and the next one to -1.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class TMap_Manger : MonoBehaviour {
	//===========================================================================
	// method OnCoroutine_Disp_Event28
	//---------------------------------------------------------------------------
	// 代号
	//---------------------------------------------------------------------------
	//   -1: 移动玩家脚色至触发点
	//   -2: 主角血量减至50%
	//   -3: 主角血量减至50%
	//---------------------------------------------------------------------------
	IEnumerator OnCoroutine_Disp_Event28 () {
		// The map area is hidden, but its transform is still used by the -1 step as the point the
		// player walks to.
		FMapArea.Hiden ();

		int		_eventno = 28;
		TText_Plane	_ins = TText_Plane.Instance;

		// First table: the player's messages 0 and 2 to 5 and actor 1's message 1. Between them,
		// -1 walks the player to the map area, and -2 and -3 each halve HP.
		int[,] _ary = new int[,] {
			{  0, 0 },
			{ -1, 0 },
			{  1, 1 },
			{  0, 2 },
			{  0, 3 },
			{ -2, 0 },
			{  0, 4 },
			{ -3, 0 },
			{  0, 5 },
		};

		TActor	_actor;
		// Actors 1 and 2 are fetched once here. They are reused after the battle for the effect
		// loop and for the -1 step that places actor 2 beside actor 1.
		TActor	_actor1 = TActors.Instance.Get_Actor (1);
		TActor	_actor2 = TActors.Instance.Get_Actor (2);

		int _cc = _ary.GetLength (0);

		for (int i=0; i<_cc; ++i) {
			int _actor_id = _ary [i, 0];
			int _message_no = _ary [i, 1];

			// -1 hides the text box, shows the player's exclamation marker and walks to the map
			// area. The loop yields every frame until Wait_MoveTo_End clears, so the next message
			// is not shown mid-walk.
			if (_actor_id == -1) {
				_ins.Hiden_Text ();

				TPlayer.Instance.Actor_Info.Display_Exclamation_Info ();
				TPlayer.Instance.MoveTo_Position (FMapArea.transform.position);

				while (TPlayer.Instance.Wait_MoveTo_End) {
					yield return null;
				}
			} else if (_actor_id == -2) {
				_ins.Hiden_Text ();
				Disp_Map_FX (0, TPlayer.Instance.transform);
				yield return new WaitForSeconds(1.0f);

				TGameData.Instance.HP = TGameData.Instance.HP / 2;
				TStatus_Plane.Instance.Update_HP ();
			} else if (_actor_id == -3) {
				_ins.Hiden_Text ();
				Disp_Map_FX (0, TPlayer.Instance.transform);
				yield return new WaitForSeconds (1.0f);

				TGameData.Instance.HP = TGameData.Instance.HP / 2;
				TStatus_Plane.Instance.Update_HP ();
			} else {
				// Dialogue row: id 0 shows the talk marker on the player, otherwise on the listed
				// actor. A null actor gets no marker, but its text is still shown. The text plane
				// receives the event number, the row's message number and the player name. The
				// coroutine waits on Wait_Text_Flag before hiding both markers.
				if (_actor_id == 0) {
					_actor = null;
					TPlayer.Instance.Actor_Info.Display_Talk_Info ();
				} else {
					_actor = TActors.Instance.Get_Actor (_actor_id);

					if (_actor != null)
						_actor.Actor_Info.Display_Talk_Info ();
				}

				_ins.Display_Event_Text (
					_eventno
					, _message_no
					, TGameData.Instance.Player_Name
					);

				while (_ins.Wait_Text_Flag) {
					yield return null;
				}

				if (_actor != null) 
					_actor.Actor_Info.Hiden ();

				TPlayer.Instance.Actor_Info.Hiden ();
			}
		}

		_ins.Hiden_Text ();

		// Battle start: a sound, a radial blur in, a half-second pause, then the fight opens and
		// the blur fades out.
		THelper.PlaySound (CombatStart_AudioClip);

		TCameraFilter.Instance.Show_Blur_Radial_Fast_In ();
		yield return new WaitForSeconds (0.5f);

		// Get_Admin_Enemys(9) supplies the music and three enemy numbers. The value 20 and both
		// true flags are passed to TFights_Manger.Show as they stand.
		TAdmin_Enemy _admin_enemy = TGameData.Instance.Get_Admin_Enemys (9);

		TFights_Manger.Instance.Show (
			20
			, _admin_enemy.Bgm_No
			, _admin_enemy.Enemy_No_0
			, _admin_enemy.Enemy_No_1
			, _admin_enemy.Enemy_No_2
			, true
			, true
			);

		TCameraFilter.Instance.Show_Blur_Radial_Fast_Out ();

		// Wait_Combat_End is polled every frame, so nothing below runs until the fight has ended.
		while (Wait_Combat_End ()) {
			yield return null;
		}

		// Flag 29 is set to 0 whatever the outcome, before the result is checked.
		TGameData.Instance.Set_Events_Flag (29, 0);

		// Any Win_Status other than -2 takes this short branch: actor 2 joins actor 1, a short
		// dialogue plays, both actors are hidden, and the scene ends with 28 at 1 and 29 at -1. A
		// Win_Status of -2 falls through to the longer sequence further down.
		if (TFights_Manger.Instance.Win_Status != -2) {
			_ary = new int[,] {
				{ -1,  0 },
				{  2, 38 },
				{  0, 39 },
				{  2, 40 },
				{  2, 41 },
				{  0, 42 },
				{  0, 49 },
			};

			THelper.PlayMusic ("bgm/sad1");

			_ins.Hiden_Text ();
			// Three effects play on actor 1 with shrinking pauses of 1.0, 0.75 and 0.5 seconds,
			// 2.25 seconds in all.
			for (int i = 0; i < 3; ++i) {
				Disp_Map_FX (0, _actor1.transform);
				yield return new WaitForSeconds (1.0f - i * 0.25f);
			}
			
			_cc = _ary.GetLength (0);
			
			for (int i=0; i<_cc; ++i) {
				int _actor_id = _ary [i, 0];
				int _message_no = _ary [i, 1];
				
				if (_actor_id == -1) {
					_ins.Hiden_Text ();

					// Actor 2 is placed 1.28 left of and 0.16 above actor 1, re-initialised there,
					// then given MoveTo with (0.96, 0, 0). Dialogue only starts once
					// Wait_MoveTo_End clears.
					_actor2.transform.position = _actor1.transform.position + new Vector3 (-1.28f, 0.16f, 0.0f);
					_actor2.Init ();
					_actor2.MoveTo (new Vector3 (0.96f, 0.0f, 0.0f));
					
					while (_actor2.Wait_MoveTo_End) {
						yield return null;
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

					_ins.Display_Event_Text (
						_eventno
						, _message_no
						, TGameData.Instance.Player_Name
						);

					while (_ins.Wait_Text_Flag) {
						yield return null;
					}
					
					if (_actor != null) 
						_actor.Actor_Info.Hiden ();
					
					TPlayer.Instance.Actor_Info.Hiden ();
				}
			}

			_ins.Hiden_Text ();
			// The circle mask closes on a point 1.28 above the player. Both actors are hidden only
			// after the 2-second wait. The mask then reopens on the same point, and the map name
			// and map music return.
			TCircle_Mask.Instance.FaderIn (TPlayer.Instance.Position + new Vector3(0, 1.28f, 0));
			yield return new WaitForSeconds (2.0f);

			_actor1.Hiden ();
			_actor2.Hiden ();

			TCircle_Mask.Instance.FaderOut (TPlayer.Instance.Position + new Vector3(0, 1.28f, 0), true);

			TMapName.Instance.Show(Map_Data.Name);

			PlayBgm();	

			TGameData.Instance.Set_Events_Flag (28, 1);
			TGameData.Instance.Set_Events_Flag (29, -1);

			_ins.Hiden (true);
			TPlayer.Instance.Actor_Info.Hiden ();

			yield break;
		}
		// Longer sequence: -4 brings actor 2 in beside actor 1, and -5 plays effect 0 on actor 1.
		// -6 moves the scene to map 52, and the -99 rows show picture 22 and later hide it.
		_ary = new int[,] {
			{ -4,  0 },
			{  0,  6 },
			{ -5,  0 },
			{  0,  7 },
			{  2,  8 },
			{ -6,  0 },
			{  8,  9 },
			{  8, 10 },
			{  8, 11 },
			{  0, 12 },
			{-99, 22 }, // 图
			{  8, 13 },
			{-99,  0 }, // 图
		};
		
		_cc = _ary.GetLength (0);
		
		for (int i=0; i<_cc; ++i) {
			int _actor_id = _ary [i, 0];
			int _message_no = _ary [i, 1];
			
			if (_actor_id == -1) {
				_ins.Hiden_Text ();
				
				TPlayer.Instance.Actor_Info.Display_Exclamation_Info ();
				TPlayer.Instance.MoveTo_Position (FMapArea.transform.position);
				
				while (TPlayer.Instance.Wait_MoveTo_End) {
					yield return null;
				}
			} else if (_actor_id == -4) {
				_ins.Hiden_Text ();

				_actor1 = TActors.Instance.Get_Actor (1);
				_actor2 = TActors.Instance.Get_Actor (2);

				_actor2.transform.position = _actor1.transform.position + new Vector3 (-1.28f, 0.16f, 0.0f);
				_actor2.Init ();
				_actor2.MoveTo (new Vector3 (0.96f, 0.0f, 0.0f));

				while (_actor2.Wait_MoveTo_End) {
					yield return null;
				}
			} else if (_actor_id == -5) {
				_ins.Hiden_Text ();
				
				_actor1 = TActors.Instance.Get_Actor (1);
				Disp_Map_FX (0, _actor1.transform);
				
				yield return new WaitForSeconds(1.0f);
			} else if (_actor_id == -6) {
				_ins.Hiden_Text ();
				TControl_Plane.Instance.Hiden ();

				// The mask closes over the player. Only after the 2-second wait is MapNo set to 52
				// and the map rebuilt. Actors 7 and 8 are therefore fetched after the rebuild.
				TCircle_Mask.Instance.FaderIn (TPlayer.Instance.Position + new Vector3(0, 1.28f, 0));
				yield return new WaitForSeconds (2.0f);

				TGameData.Instance.MapNo = 52;
				Builder_Map ();

				_actor1 = TActors.Instance.Get_Actor (7);
				_actor2 = TActors.Instance.Get_Actor (8);

				// The player is dropped 0.64 below actor 7. Init receives MapNo == 0, which is
				// false here because MapNo was just set to 52.
				TPlayer.Instance.Position = _actor1.transform.position + new Vector3(0, -0.64f, 0);

				THelper.PlayMusic ("bgm/sad1");
				TPlayer.Instance.Init (TGameData.Instance.MapNo == 0);
				// The player and the control plane both get direction 0. The camera is
				// re-initialised and aimed at the player before the mask reopens.
				TPlayer.Instance.RpgDir = 0;

				TControl_Plane.Instance.Hiden ();
				TControl_Plane.Instance.Set_Rpg_Dir (0);
				TCameraFollow.Instance.Init ();
				TCameraFollow.Instance.Target = TPlayer.Instance.gameObject;
				TStatus_Plane.Instance.Show ();

				TCircle_Mask.Instance.FaderOut (
					TPlayer.Instance.Position + new Vector3(0, 1.28f, 0)
					, true
					);

				TMapName.Instance.Show(Map_Data.Name);
				yield return new WaitForSeconds (2.0f);

			} else if (_actor_id == -99) {
				if (_message_no == 0) {
					_ins.Hiden_Picture ();
				} else {
					_ins.Display_Picture (_message_no, 1.0f);
					
					while (_ins.Wait_Text_Flag) {
						yield return null;
					}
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
				
				_ins.Display_Event_Text (
					_eventno
					, _message_no
					, TGameData.Instance.Player_Name
					);
				
				while (_ins.Wait_Text_Flag) {
					yield return null;
				}
				
				if (_actor != null) 
					_actor.Actor_Info.Hiden ();
				
				TPlayer.Instance.Actor_Info.Hiden ();
			}
		}

		// Actor 8's message 14 is shown, and Check_Disp_Text_End is polled instead of
		// Wait_Text_Flag. The text is not hidden before the two-option menu opens, which uses menu
		// texts 54 and 55.
		_actor = TActors.Instance.Get_Actor (8);
		_actor.Actor_Info.Display_Talk_Info ();
		_ins.Display_Event_Text (
			_eventno
			, 14
			, TGameData.Instance.Player_Name
			);
		
		while (_ins.Check_Disp_Text_End) {
			yield return null;
		}

		THelper.PlaySound (Talk_Menu_AudioClip);

		_ins.Display_Talk_Menu (
			0
			, TText_Datas.Instance.Get_Menu_Text (54)
			, TText_Datas.Instance.Get_Menu_Text (55)
			);
		
		while (_ins.Wait_Talk_Menu) {
			yield return null;
		}

		// Answer 1 plays a short branch and ends the scene. Any other answer sets Save_LuFnFn_Flag
		// and carries on.
		if (_ins.Talk_Menu_Ans == 1) {
			_ary = new int[,] {
				{  0, 42 },
				{  8, 15 },
				{ -1,  0 },
				{  0, 38 },
				{  8, 39 },
				{  8, 40 },
				{  8, 41 },
				{ -2,  0 },
			};

			_cc = _ary.GetLength (0);

			for (int i=0; i<_cc; ++i) {
				int _actor_id = _ary [i, 0];
				int _message_no = _ary [i, 1];
				
				// -1 here plays effect 0 at actor 7, then turns actor 8 to Idle_Left and
				// re-initialises it. Three more effects follow on actor 7, half a second apart.
				if (_actor_id == -1) {
					_ins.Hiden_Text ();

					_actor = TActors.Instance.Get_Actor (7);
					Disp_Map_FX (0, _actor.transform.position);
					yield return new WaitForSeconds(1.0f);

					_actor = TActors.Instance.Get_Actor (8);
					_actor.Move_Type = TActor.TMove_Type.Idle_Left;
					_actor.Init ();

					_actor = TActors.Instance.Get_Actor (7);

					for (int j=0; j<3; ++j) {
						Disp_Map_FX (0, _actor.transform.position);
						yield return new WaitForSeconds(0.5f);
					}
				} else if (_actor_id == -2) {
					// -2 sets flag 28 to 1 before Builder_Map runs. The rebuild happens under the
					// closed mask, after the 2-second wait.
					_ins.Hiden_Text ();
					TControl_Plane.Instance.Hiden ();
					
					TCircle_Mask.Instance.FaderIn (TPlayer.Instance.Position + new Vector3(0, 1.28f, 0));
					yield return new WaitForSeconds (2.0f);

					TGameData.Instance.Set_Events_Flag (28, 1);
					Builder_Map ();

					TCircle_Mask.Instance.FaderOut (
						TPlayer.Instance.Position + new Vector3(0, 1.28f, 0)
						, true
						);

					TMapName.Instance.Show (Map_Data.Name);
					PlayBgm();	
				} else {
					if (_actor_id == 0) {
						_actor = null;
						TPlayer.Instance.Actor_Info.Display_Talk_Info ();
					} else {
						_actor = TActors.Instance.Get_Actor (_actor_id);
						
						if (_actor != null)
							_actor.Actor_Info.Display_Talk_Info ();
					}
					
					_ins.Display_Event_Text (
						_eventno
						, _message_no
						, TGameData.Instance.Player_Name
						);
					
					while (_ins.Wait_Text_Flag) {
						yield return null;
					}
					
					if (_actor != null) 
						_actor.Actor_Info.Hiden ();
					
					TPlayer.Instance.Actor_Info.Hiden ();
				}
			}

			// Flag 29 becomes -1 and the map music returns; flag 28 was already set to 1 in the -2
			// step.
			TGameData.Instance.Set_Events_Flag (29, -1);

			PlayBgm();	
			_ins.Hiden (true);
			TPlayer.Instance.Actor_Info.Hiden ();

			yield break;
		}

		TGameData.Instance.Save_LuFnFn_Flag = true;

		// In this table -1 nudges the player by (0, 0.32, 0), and -2 turns actor 8 left and plays
		// effect 21 on actor 7. -3 cuts MP and rebuilds the map, and -4 walks actor 8 off and
		// hides it.
		_ary = new int[,] {
			{  0, 43 },
			{ -1,  0 },
			{  8, 44 },
			{ -2,  0 },
			{  0, 16 },
			{  0, 17 },
			{ -3,  0 },
			{  0, 18 },
			{  0, 19 },
			{  7, 20 },
			{  8, 21 },
			{ -4,  0 },
		};
		
		_cc = _ary.GetLength (0);
		
		for (int i=0; i<_cc; ++i) {
			int _actor_id = _ary [i, 0];
			int _message_no = _ary [i, 1];
			
			if (_actor_id == -1) {
				_ins.Hiden_Text ();

				TPlayer.Instance.MoveTo_Offset (new Vector3(0, 0.32f, 0));
				
				while (TPlayer.Instance.Wait_MoveTo_End) {
					yield return null;
				}
			} else if (_actor_id == -2) {
				_ins.Hiden_Text ();
				
				_actor = TActors.Instance.Get_Actor (8);
				_actor.Move_Type = TActor.TMove_Type.Idle_Left;
				_actor.Init ();

				_actor = TActors.Instance.Get_Actor (7);
				Disp_Map_FX (21, _actor.transform.position);
				yield return new WaitForSeconds(1.0f);
			} else if (_actor_id == -3) {
				_ins.Hiden_Text ();
				// Half of the current Max_MP is taken off Adject_MP, Max_MP is recomputed as the
				// level value plus that adjustment, and MP is emptied. Example: a level value of
				// 40 and an adjustment of 20 give Max_MP 60. The adjustment then drops to -10, so
				// Max_MP becomes 30.
				TGameData.Instance.Adject_MP -= TGameData.Instance.Max_MP / 2;
				TGameData.Instance.Max_MP = TGameData.Instance.Get_Level_MP (TGameData.Instance.Level) + TGameData.Instance.Adject_MP;
				TGameData.Instance.MP = 0;
				TStatus_Plane.Instance.Update_MP ();

				_actor = TActors.Instance.Get_Actor (7);

				_ins.Hiden_Text ();
				TControl_Plane.Instance.Hiden ();
				
				// The rebuild runs after the 2-second mask close. The music is then switched to
				// the named track rather than through PlayBgm.
				TCircle_Mask.Instance.FaderIn (TPlayer.Instance.Position + new Vector3(0, 1.28f, 0));
				yield return new WaitForSeconds (2.0f);
				
				Builder_Map ();

				TCircle_Mask.Instance.FaderOut (
					TPlayer.Instance.Position + new Vector3(0, 1.28f, 0)
					, true
					);
				
				TMapName.Instance.Show (Map_Data.Name);
				THelper.PlayMusic ("bgm/AKM026");

				yield return new WaitForSeconds (2.0f);
			} else if (_actor_id == -4) {
				_ins.Hiden_Text ();
				
				// Actor 8 faces right, is re-initialised and given MoveTo with (1.6, 0, 0), and is
				// hidden once the move ends.
				_actor = TActors.Instance.Get_Actor (8);
				_actor.Move_Type = TActor.TMove_Type.Idle_Right;
				_actor.Init ();
				_actor.MoveTo (new Vector3(1.6f, 0, 0));
				
				while (_actor.Wait_MoveTo_End) {
					yield return null;
				}

				_actor.Hiden ();
			} else {
				if (_actor_id == 0) {
					_actor = null;
					TPlayer.Instance.Actor_Info.Display_Talk_Info ();
				} else {
					_actor = TActors.Instance.Get_Actor (_actor_id);
					
					if (_actor != null)
						_actor.Actor_Info.Display_Talk_Info ();
				}
				
				_ins.Display_Event_Text (
					_eventno
					, _message_no
					, TGameData.Instance.Player_Name
					);
				
				while (_ins.Wait_Text_Flag) {
					yield return null;
				}
				
				if (_actor != null) 
					_actor.Actor_Info.Hiden ();
				
				TPlayer.Instance.Actor_Info.Hiden ();
			}
		}

		// When Is_Spouse(0) holds, a five-message exchange with actor 7 plays and the scene ends
		// with 28 at 1 and 29 at -1. Otherwise the player gets messages 27 and 28 and a second
		// choice.
		if (TGameData.Instance.Is_Spouse(0)) {
			_ary = new int[,] {
				{  0, 22 },
				{  0, 23 },
				{  7, 24 },
				{  7, 25 },
				{  0, 26 },
			};
			
			_cc = _ary.GetLength (0);
			
			for (int i=0; i<_cc; ++i) {
				int _actor_id = _ary [i, 0];
				int _message_no = _ary [i, 1];
				
				if (_actor_id == 0) {
					_actor = null;
					TPlayer.Instance.Actor_Info.Display_Talk_Info ();
				} else {
					_actor = TActors.Instance.Get_Actor (_actor_id);
					
					if (_actor != null)
						_actor.Actor_Info.Display_Talk_Info ();
				}
				
				_ins.Display_Event_Text (
					_eventno
					, _message_no
					, TGameData.Instance.Player_Name
					);
				
				while (_ins.Wait_Text_Flag) {
					yield return null;
				}
				
				if (_actor != null) 
					_actor.Actor_Info.Hiden ();
				
				TPlayer.Instance.Actor_Info.Hiden ();
			}

			_ins.Hiden (true);
			TPlayer.Instance.Actor_Info.Hiden ();

			TGameData.Instance.Set_Events_Flag (28, 1);
			TGameData.Instance.Set_Events_Flag (29, -1);
			PlayBgm();	

			yield break;
		}

		TPlayer.Instance.Actor_Info.Display_Talk_Info ();
		_ins.Display_Event_Text (
			_eventno
			, 27
			, TGameData.Instance.Player_Name
			);
		
		while (_ins.Wait_Text_Flag) {
			yield return null;
		}

		_ins.Display_Event_Text (
			_eventno
			, 28
			, TGameData.Instance.Player_Name
			);

		// As before, Check_Disp_Text_End leaves message 28 on screen while the menu opens.
		while (_ins.Check_Disp_Text_End) {
			yield return null;
		}

		THelper.PlaySound (Talk_Menu_AudioClip);
		
		_ins.Display_Talk_Menu (
			0
			, TText_Datas.Instance.Get_Menu_Text (54)
			, TText_Datas.Instance.Get_Menu_Text (55)
			);
		
		while (_ins.Wait_Talk_Menu) {
			yield return null;
		}

		// Answer 0 loads the longer table and calls Add_Spouse_Flag(5) before it plays. Any other
		// answer loads the four-message table. Both tables run through the same loop below.
		if (_ins.Talk_Menu_Ans == 0) {
			_ary = new int[,] {
				{  0, 29 },
				{-99, 24 }, // 图
				{  7, 45 },
				{-99,  0 }, // 图
				{  7, 46 },
				{  7, 47 },
				{  0, 30 },
				{  7, 31 },
				{ -1,  0 },
				{  0, 48 },
				{  0, 32 },
				{  0, 33 },
			};

			TGameData.Instance.Add_Spouse_Flag (5);
		} else {
			_ary = new int[,] {
				{  0, 34 },
				{  7, 35 },
				{  7, 36 },
				{  0, 37 },
			};
		}

		_cc = _ary.GetLength (0);

		for (int i=0; i<_cc; ++i) {
			int _actor_id = _ary [i, 0];
			int _message_no = _ary [i, 1];
			
			// -1 plays effect 2 on the player and adds one of item 25 through Add_Item_CC. Only
			// the answer-0 table contains this row.
			if (_actor_id == -1) {
				_ins.Hiden_Text ();
				
				Disp_Map_FX (2, TPlayer.Instance.transform);
				TGameData.Instance.Add_Item_CC (25, 1);

				yield return new WaitForSeconds(1.0f);
			} else if (_actor_id == -99) {
				if (_message_no == 0) {
					_ins.Hiden_Picture ();
				} else {
					_ins.Display_Picture (_message_no, 1.0f);
					
					while (_ins.Wait_Text_Flag) {
						yield return null;
					}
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
				
				_ins.Display_Event_Text (
					_eventno
					, _message_no
					, TGameData.Instance.Player_Name
					);
				
				while (_ins.Wait_Text_Flag) {
					yield return null;
				}
				
				if (_actor != null) 
					_actor.Actor_Info.Hiden ();
				
				TPlayer.Instance.Actor_Info.Hiden ();
			}
		}

		// Common ending for both answers: 28 set to 1, 29 set to -1, map music back, and the text
		// plane and talk marker hidden.
		TGameData.Instance.Set_Events_Flag (28, 1);
		TGameData.Instance.Set_Events_Flag (29, -1);
		PlayBgm();	
		_ins.Hiden (true);
		TPlayer.Instance.Actor_Info.Hiden ();
	}

	//===========================================================================
	// method OnCoroutine_Disp_Event29_0
	//---------------------------------------------------------------------------
	IEnumerator OnCoroutine_Disp_Event29_0 () {
		// Shows message 16 of event 29, then hides the text plane and the player marker. No flags
		// are written.
		int		_eventno = 29;
		TText_Plane	_ins = TText_Plane.Instance;

		_ins.Display_Event_Text (_eventno, 16, TGameData.Instance.Player_Name);
		
		while (_ins.Wait_Text_Flag) {
			yield return null;
		}

		_ins.Hiden (true);
		TPlayer.Instance.Actor_Info.Hiden ();
	}

	//===========================================================================
	// method OnCoroutine_Disp_Event29
	//---------------------------------------------------------------------------
	// 代号
	//---------------------------------------------------------------------------
	//   -1: 出现光效(光效索引 20)
	//   -2: 战役
	//   -3: 移动玩家脚色至指定位置
	//   -4: 出现光效(光效索引 20,  X 座标偏移 0, Y 座标偏移 0.16)
	//   -5: 触发地面陷阱
	//---------------------------------------------------------------------------
	IEnumerator OnCoroutine_Disp_Event29() {
		int		_eventno = 29;
		TText_Plane	_ins = TText_Plane.Instance;

		// The search pointer is hidden before the scene starts.
		TSearch_Ptr.Instance.Hiden ();

		// Five actions sit between the dialogue rows. -1 teleports actor 1 under an effect, -2 is
		// a battle, and -3 walks the player. -4 plays effect 20 at the map event, and -5 springs a
		// trap that poisons the player.
		int[,] _ary = new int[,] {
			{  0,  0 },
			{  0,  1 },
			{  1,  2 },
			{  0,  3 },
			{ -1,  0 }, // 出现光效 
			{  1,  4 },
			{  0,  5 },
			{  1,  6 },
			{ -2,  0 }, // 战役
			{  0,  7 },
			{  0,  8 },
			{ -3,  0 },
			{  0,  9 },
			{  0, 10 },
			{  0, 11 },
			{ -4,  0 }, // 出现光效
			{  0, 12 },
			{ -5,  0 }, // 损血，动动画
			{  0, 13 },
			{  0, 14 },
			{  0, 15 },
		};

		TActor	_actor;
		TActor	_actor2 = TActors.Instance.Get_Actor (2);

		int _cc = _ary.GetLength (0);

		for (int i=0; i<_cc; ++i) {
			int _actor_id = _ary [i, 0];
			int _message_no = _ary [i, 1];

			if (_actor_id == -1) {
				_ins.Hiden_Text ();

				// Effect 20 plays on actor 1. After 0.25 s the actor is moved to (19.36, 24.4) and
				// re-initialised, then 0.75 s follow, so the step lasts one second.
				_actor = TActors.Instance.Get_Actor (1);
				Disp_Map_FX (20, _actor.transform);
				yield return new WaitForSeconds (0.25f);

				_actor.transform.position = new Vector3 (19.36f, 24.4f, 0);
				_actor.Init ();
				yield return new WaitForSeconds (0.75f);

			} else if (_actor_id == -2) {
				_ins.Hiden_Text ();

				THelper.PlaySound (CombatStart_AudioClip);

				TCameraFilter.Instance.Show_Blur_Radial_Fast_In ();
				yield return new WaitForSeconds (0.5f);
				
				// Battle with enemy set 44. Show receives 16, false and true as they stand.
				TAdmin_Enemy _admin_enemy = TGameData.Instance.Get_Admin_Enemys (44);
				
				TFights_Manger.Instance.Show (
					16
					, _admin_enemy.Bgm_No
					, _admin_enemy.Enemy_No_0
					, _admin_enemy.Enemy_No_1
					, _admin_enemy.Enemy_No_2
					, false
					, true
					);
				
				TCameraFilter.Instance.Show_Blur_Radial_Fast_Out ();
				
				while (Wait_Combat_End ()) {
					yield return null;
				}

				// Any negative Win_Status ends the coroutine at once. Flags 29 and 30 keep their
				// values, and the text plane is not hidden here. Otherwise Die is called on actor
				// 1.
				if (TFights_Manger.Instance.Win_Status < 0) 
					yield break;

				_actor = TActors.Instance.Get_Actor (1);
				_actor.Die ();
			} else if (_actor_id == -3) {
				// The player walks to (19.36, 23.84), 0.56 below where -1 placed actor 1. This
				// step does not hide the text first.
				TPlayer.Instance.MoveTo_Position (new Vector3(19.36f, 23.84f, 0));
				
				while (TPlayer.Instance.Wait_MoveTo_End) {
					yield return null;
				}
			} else if (_actor_id == -4) {
				_ins.Hiden_Text ();
				
				// Effect 20 plays on the map event with an extra (0, 0.16) offset.
				Disp_Map_FX (20, FMapEvent.transform, new Vector3(0, 0.16f));
				
				yield return new WaitForSeconds(1.0f);
			} else if (_actor_id == -5) {
				_ins.Hiden_Text ();
				
				Disp_Map_FX (1, TPlayer.Instance.transform);
				
				yield return new WaitForSeconds(1.0f);
				
				// After effect 1 and a one-second pause, Poisoning is set to 30 and the blood
				// overlay is shown.
				TGameData.Instance.Poisoning = 30;
				TBlood_Image.Instance.Show ();
			} else {
				if (_actor_id == 0) {
					_actor = null;
					TPlayer.Instance.Actor_Info.Display_Talk_Info ();
				} else {
					_actor = TActors.Instance.Get_Actor (_actor_id);
					
					if (_actor != null)
						_actor.Actor_Info.Display_Talk_Info ();
				}

				// Message 1 of this event is paired with the laugh sound.
				if (_message_no == 1) 
					THelper.PlaySound (HaHaHa_AudioClip);

				_ins.Display_Event_Text (
					_eventno
					, _message_no
					, TGameData.Instance.Player_Name
					);
				
				while (_ins.Wait_Text_Flag) {
					yield return null;
				}

				if (_actor != null) 
					_actor.Actor_Info.Hiden ();
				
				TPlayer.Instance.Actor_Info.Hiden ();
			}
		}

		// Reached only when the battle step did not exit the coroutine.
		TGameData.Instance.Set_Events_Flag (29, 1);
		TGameData.Instance.Set_Events_Flag (30, -1);
		_ins.Hiden (true);
		TPlayer.Instance.Actor_Info.Hiden ();
	}

	//===========================================================================
	// method OnCoroutine_Disp_Event30
	//---------------------------------------------------------------------------
	IEnumerator OnCoroutine_Disp_Event30 () {
		int		_eventno = 30;
		TText_Plane	_ins = TText_Plane.Instance;

		// Dialogue only: actor 10 and the player trade messages 0 to 13 with no action rows. The
		// scene then sets 30 to 1 and 31 to -1.
		int[,] _ary = new int[,] {
			{ 10,  0 },
			{  0,  1 },
			{  0,  2 },
			{  0,  3 },
			{ 10,  4 },
			{ 10,  5 },
			{ 10,  6 },
			{  0,  7 },
			{ 10,  8 },
			{  0,  9 },
			{ 10, 10 },
			{  0, 11 },
			{ 10, 12 },
			{  0, 13 },
		};

		TActor	_actor;

		int _cc = _ary.GetLength (0);
		
		for (int i=0; i<_cc; ++i) {
			int _actor_id = _ary [i, 0];
			int _message_no = _ary [i, 1];

			if (_actor_id == 0) {
				_actor = null;
				TPlayer.Instance.Actor_Info.Display_Talk_Info ();
			} else {
				_actor = TActors.Instance.Get_Actor (_actor_id);
				
				if (_actor != null)
					_actor.Actor_Info.Display_Talk_Info ();
			}
			
			_ins.Display_Event_Text (
				_eventno
				, _message_no
				, TGameData.Instance.Player_Name
				);
			
			while (_ins.Wait_Text_Flag) {
				yield return null;
			}
			
			if (_actor != null) 
				_actor.Actor_Info.Hiden ();
			
			TPlayer.Instance.Actor_Info.Hiden ();
		}
		
		TGameData.Instance.Set_Events_Flag (30, 1);
		TGameData.Instance.Set_Events_Flag (31, -1);
		
		_ins.Hiden (true);
		TPlayer.Instance.Actor_Info.Hiden ();
	}

	//===========================================================================
	// method OnCoroutine_Disp_Event31
	//---------------------------------------------------------------------------
	IEnumerator OnCoroutine_Disp_Event31 () {
		// The map area is hidden, but its position is still the walk target of the -1 step.
		FMapArea.Hiden ();
		
		int		_eventno = 31;
		TText_Plane	_ins = TText_Plane.Instance;

		int[,] _ary = new int[,] {
			{  0,  0 },
			{ -1,  0 },
			{  0,  1 },
			{  2,  2 },
			{  0,  3 },
			{  2,  4 },
			{  2,  5 },
			{  2,  6 },
			{  2,  7 },
			{  0,  8 },
			{  2,  9 },
			{  0, 10 },
			{  2, 11 },
			{  2, 12 },
			{  2, 13 },
			{  2, 14 },
			{  2, 15 },
		};

		TActor	_actor;
		
		int _cc = _ary.GetLength (0);

		for (int i=0; i<_cc; ++i) {
			int _actor_id = _ary [i, 0];
			int _message_no = _ary [i, 1];
			
			if (_actor_id == -1) {
				_ins.Hiden_Text ();
				
				// The extra argument 2 is passed to MoveTo_Position as it stands.
				TPlayer.Instance.MoveTo_Position (FMapArea.transform.position, 2);
				
				while (TPlayer.Instance.Wait_MoveTo_End) {
					yield return null;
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
				
				_ins.Display_Event_Text (
					_eventno
					, _message_no
					, TGameData.Instance.Player_Name
					);
				
				while (_ins.Wait_Text_Flag) {
					yield return null;
				}
				
				if (_actor != null) 
					_actor.Actor_Info.Hiden ();
				
				TPlayer.Instance.Actor_Info.Hiden ();
			}
		}

		TGameData.Instance.Set_Events_Flag (31, 1);
		// Flags 32 to 34 are set to 1 if they are currently positive, otherwise -1. A flag of 2
		// becomes 1, and 0 becomes -1. Flag 39 is set to -1 in every case.
		TGameData.Instance.Set_Events_Flag (32, TGameData.Instance.Get_Events_Flag(32) > 0 ? 1 : -1);
		TGameData.Instance.Set_Events_Flag (33, TGameData.Instance.Get_Events_Flag(33) > 0 ? 1 : -1);
		TGameData.Instance.Set_Events_Flag (34, TGameData.Instance.Get_Events_Flag(34) > 0 ? 1 : -1);
		TGameData.Instance.Set_Events_Flag (39, -1);

		_ins.Hiden (true);
		TPlayer.Instance.Actor_Info.Hiden ();
	}
}
