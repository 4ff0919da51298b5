/*
 * Plays scripted story events on the map as coroutines. Each event walks a table of (actor id,
 * message number) rows. A zero or positive id shows that speaker's panel and the event's numbered
 * text, then waits until the text plane clears Wait_Text_Flag. A negative id runs a step such as
 * moving the player, showing a picture, a map effect, a camera filter or a fight, and the meaning
 * of each negative id is set per event. After the table, most events write TGameData event flags
 * (1 for the event just played, -1 for events it opens) and item counts, then hide the text plane
 * and the player's panel.
 */
using UnityEngine;
using System.Collections;

using CodeStage.AntiCheat.ObscuredTypes;

public partial class TMap_Manger : MonoBehaviour
{
	#region 事件

	#region 事件 35 博士开始出动.
	// 2022/2/9
	// 事件：事件 35 博士开始出动.
	private IEnumerator OnCoroutine_Disp_Event35()
	{
		// Display_Event_Text is called with this number and each row's message number, so the
		// table's message numbers count within this event only.
		var _eventno = 35;
		TText_Plane _ins = TText_Plane.Instance;

		//'角色(0 主角,-1 走动到的坐标):对话内容.
		int[,] _ary = {
			{0, 1},
			{-1, 0},
			{2, 2}, {0, 3},
			{-99, 25}, {2, 4}, {-99, 0},
			{0, 5},
			{2, 6}, {2, 7}, {0, 8}, {2, 9}, {2, 10},
			{0, 11}, {2, 12}, {0, 13}};
		// Holds the speaker of the current dialogue row so its panel can be hidden after the text.
		// It is set to null on player rows so an earlier speaker is not hidden twice.
		TActor _actor = null;

		// GetLength(0) is the row count, and each row holds two ints. This table has 16 rows, so
		// the loop runs for i = 0 to 15.
		int _cc = _ary.GetLength(0);
		for (int i = 0; i < _cc; i++) {
			int _actor_id = _ary[i, 0];
			int _message_no = _ary[i, 1];

			//走动到的坐标.
			if (_actor_id == -1) {
				//清空当前的对话框和图片.
				_ins.Hiden_Text();

				//主角移动坐标.
				TPlayer.Instance.MoveTo_Position(FMapArea.transform.position, 0);
				// Yields one frame at a time until the move ends, so the next row only starts once
				// the player has arrived.
				while (TPlayer.Instance.Wait_MoveTo_End)
					yield return null;
			}
			//显示和隐藏图片.
			else if (_actor_id == -99) {
				//隐藏图片.
				if (_message_no == 0)
					_ins.Hiden_Picture();
				//显示图片.
				else {
					// In a -99 row the message number is a picture number, and 0 means hide. Here
					// {-99, 25} shows picture 25 before actor 2's fourth line, and {-99, 0} hides
					// it again.
					_ins.Display_Picture(_message_no);
					// Showing a picture also waits on Wait_Text_Flag, so the cutscene pauses on
					// the picture the way it pauses on text.
					while (_ins.Wait_Text_Flag)
						yield return null;
				}
			}
			//显示对话.
			else {
				// Id 0 is the player and uses the player's own panel. Any other id is looked up in
				// TActors.
				if (_actor_id == 0) {
					_actor = null;
					TPlayer.Instance.Actor_Info.Display_Talk_Info();
				} else {
					// If Get_Actor returns null, the text still shows but no speaker panel is
					// opened or later hidden.
					_actor = TActors.Instance.Get_Actor(_actor_id);
					if (_actor!=null)
						_actor.Actor_Info.Display_Talk_Info();
				}
				_ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
				while (_ins.Wait_Text_Flag)
					yield return null;

				// Both panels are hidden after every line, so the next row starts with no speaker
				// panel still open.
				if (_actor != null)
					_actor.Actor_Info.Hiden();
				TPlayer.Instance.Actor_Info.Hiden();
			}
		}

		//修改事件为已经结束.
		TGameData.Instance.Set_Events_Flag(35, 1);

        #region 年祭关联的事件.
        // Event 38 is opened with -1 only when items 12 and 19 both have counts above zero. Event
        // 38's first branch checks the same pair and then sets both counts to zero.
        if (TGameData.Instance.Get_Item_CC(12) > 0 && TGameData.Instance.Get_Item_CC(19) > 0)
        {
            TGameData.Instance.Set_Events_Flag(38, -1);
        }
        #endregion

        //隐藏对话的文本框.
        _ins.Hiden();
		// The player panel is hidden again after the text plane closes, the same closing order
		// every event here uses.
		TPlayer.Instance.Actor_Info.Hiden();
    }
    #endregion

    #region 事件 38 4种魔装最初被发现.
    // 2022/3/3
    // 事件：事件 38 4种魔装最初被发现.
    private IEnumerator OnCoroutine_Disp_Event38()
	{
		// Hides FMapArea before any dialogue starts.
		FMapArea.Hiden();
		var _eventno = 38;
		TText_Plane _ins = TText_Plane.Instance;

		//'角色(0 主角,-1 走动到的坐标):对话内容.
		int[,] _ary;

		//没有获得任何魔装.
		if (TGameData.Instance.Get_Arms4_Flag == 0) {
			//同时拥有年祭和审判.
			if (TGameData.Instance.Get_Item_CC(19) > 0 && TGameData.Instance.Get_Item_CC(12) > 0) {
				//角色(0 主角,-1 走动到的坐标):对话内容.
				_ary = new int[,] {
					{0, 1},
					{2, 2}, {2, 3},
					{0, 4}};

				//设置魔装通知为 1订阅 2初见 3通知 4消失.
				TGameData.Instance.Get_Arms4_Flag = 1;

				//同时消耗掉次郎和捧华.
				TGameData.Instance.Set_Item_CC(19, 0);
				// With items 19 and 12 at zero, the two-item check here and in event 35 no longer
				// holds on a later pass.
				TGameData.Instance.Set_Item_CC(12, 0);

				//将魔装的状态重置.
				FReset_Arms4_Flag = true;
			} else {
				//角色(0 主角,-1 走动到的坐标):对话内容.
				_ary = new int[,] {
					{2, 15}, {0, 16}, {2, 17}, {0, 18}};
			}
		}
		//魔装的信息，第一次被获得.
		else if (TGameData.Instance.Get_Arms4_Flag < 2) {
			//角色(0 主角,-1 走动到的坐标):对话内容.
			_ary = new int[,] {
				{0, 5}, {2, 6}, {0, 7}};

			//将魔装的状态重置.
			if (!FReset_Arms4_Flag) {
				// The field acts as a guard. While it stays true, running this branch again leaves
				// Get_Arms4_Flag unchanged. Example: flag 1 and field false gives flag 2 and field
				// true, and the next run has flag 2 and takes the final branch.
				FReset_Arms4_Flag = true;
				TGameData.Instance.Get_Arms4_Flag++;
			}
		}
		//除此之外，所有的魔装都被获得.
		else {
			//角色(0 主角,-1 走动到的坐标, -2 添加魔装,...):对话内容.
			_ary = new int[,] {
				{2, 8}, {2, 9}, {-3, 0}, {2, 10}, {-1, 0}, {0, 11}, {-2, 0}, {0, 12}, {2, 13}, {0, 14},};
		}

		// The table depends on Get_Arms4_Flag: 0 picks one of two tables by the item check, values
		// below 2 pick the short table, and anything else picks the long table. Only the long
		// table has the -2 row that marks event 38 finished.
		TActor _actor = null;

		// Row handling below reuses the same id values as event 35 with other meanings: here -1 is
		// an effect, not a move.
		int _cc = _ary.GetLength(0);
		for (int i = 0; i < _cc; i++) {
			int _actor_id = _ary[i, 0];
			int _message_no = _ary[i, 1];

			//震动(偏移量ID-1).
			if (_actor_id == -1) {
				//清空当前的对话框和图片.
				_ins.Hiden_Text();
				// Effect 25 plays at the player and the loop waits one second. There is no walk
				// and no text wait.
				Disp_Map_FX(25, TPlayer.Instance.transform);
				yield return new WaitForSeconds(1);
			}
			//添加魔装(偏移量ID-2).
			else if (_actor_id == -2) {
				_ins.Hiden_Text();
				// Effect 21 plays, and after one second Set_Arms_CC(4, 1) runs. Then event 38's
				// flag is set to 1, so in this event the finish flag is written only when this row
				// is reached.
				Disp_Map_FX(21, TPlayer.Instance.transform);
				yield return new WaitForSeconds(1);

				//位置魔装+1.
				TGameData.Instance.Set_Arms_CC(4, 1);
				TGameData.Instance.Set_Events_Flag(38, 1);
			}
			//展示魔装.
			else if (_actor_id == -3) {
				// Shows the arms image animation and waits a fixed 1.25 seconds instead of waiting
				// for input.
				TText_Anime_Image.Instance.Show(TText_Anime_Image.TType.Arms);
				yield return new WaitForSeconds(1.25f);
			}
			//显示对话.
			else {
				// The dialogue path matches event 35: show the speaker, show the text, wait for
				// the flag, then hide both panels.
				if (_actor_id == 0) {
					_actor = null;
					TPlayer.Instance.Actor_Info.Display_Talk_Info();
				} else {
					_actor = TActors.Instance.Get_Actor(_actor_id);
					if (_actor != null)
						_actor.Actor_Info.Display_Talk_Info();
				}
				_ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
				while (_ins.Wait_Text_Flag)
					yield return null;

				if (_actor != null)
					_actor.Actor_Info.Hiden();
				TPlayer.Instance.Actor_Info.Hiden();
			}
		}

		//隐藏对话的文本框.
		_ins.Hiden();
		// Runs on every branch, including the ones that leave event 38 unfinished.
		TPlayer.Instance.Actor_Info.Hiden();
	}
	#endregion

	#region 事件 40 雷欧尔的手机电源打开.
	// 2022/3/4
	// 事件：事件 40 雷欧尔的手机电源打开.
	private IEnumerator OnCoroutine_Disp_Event40()
	{
		// Hides FMapArea first, even though the -1 row then walks the player to FMapArea's
		// position.
		FMapArea.Hiden();
		var _eventno = 40;
		TText_Plane _ins = TText_Plane.Instance;

		//'角色(0 主角,-1 走动到的坐标):对话内容.
		int[,] _ary = {
			{0, 1},
			{-1, 0},
			{1, 2}, {0, 3},
			{1, 4}, {0, 5},
			{0, 6},
			{0, 7},
			{1, 8}, {1, 9}, {1, 10}, {1, 11},
			{0, 12}, {1, 13}, {1, 14},
			{0, 15}, {1, 16}, {1, 17},
			{0, 18}, {1, 19}, {1, 20},
			{0, 21}};
		TActor _actor = null;

		int _cc = _ary.GetLength(0);
		for (int i = 0; i < _cc; i++) {
			int _actor_id = _ary[i, 0];
			int _message_no = _ary[i, 1];

			//走动到的坐标.
			if (_actor_id == -1) {
				//清空当前的对话框和图片.
				_ins.Hiden_Text();

				//主角移动坐标.
				TPlayer.Instance.MoveTo_Position(FMapArea.transform.position, 4);
				// Same walk-and-wait as event 35 but with 4 as the second argument to
				// MoveTo_Position.
				while (TPlayer.Instance.Wait_MoveTo_End)
					yield return null;
			}
			//显示对话.
			else {
				if (_actor_id == 0) {
					_actor = null;
					TPlayer.Instance.Actor_Info.Display_Talk_Info();
				} else {
					_actor = TActors.Instance.Get_Actor(_actor_id);
					if (_actor != null)
						_actor.Actor_Info.Display_Talk_Info();
				}
				_ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
				while (_ins.Wait_Text_Flag)
					yield return null;

				if (_actor != null)
					_actor.Actor_Info.Hiden();
				TPlayer.Instance.Actor_Info.Hiden();
			}
		}

		//修改事件为已经结束.
		TGameData.Instance.Set_Events_Flag(40, 1);

		#region 三个铁块齐集.
		// Each of flags 41 to 43 is set from one item count: 1 if that item count is above zero,
		// otherwise -1. This is rewritten every time the event plays.
		TGameData.Instance.Set_Events_Flag(41, TGameData.Instance.Get_Item_CC(14) > 0 ? 1 : -1);
		TGameData.Instance.Set_Events_Flag(42, TGameData.Instance.Get_Item_CC(15) > 0 ? 1 : -1);
		TGameData.Instance.Set_Events_Flag(43, TGameData.Instance.Get_Item_CC(16) > 0 ? 1 : -1);

		// Event 44 is opened only when all three flags are 1. Example: items 14 and 15 held and 16
		// not gives 1, 1, -1, and event 44 stays as it was.
		if (TGameData.Instance.Get_Events_Flag(41) == 1
			&& TGameData.Instance.Get_Events_Flag(42) == 1
			&& TGameData.Instance.Get_Events_Flag(43) == 1)
		{
			TGameData.Instance.Set_Events_Flag(44, -1);
		}
		#endregion

		//隐藏对话的文本框.
		_ins.Hiden();
		TPlayer.Instance.Actor_Info.Hiden();
	}
	#endregion

	#region 事件 44 QA栋400室火坑-完美版-完成.
	// 2022/8/15
	// 事件：事件 44 QA栋400室火坑-完美版-完成.
	private IEnumerator OnCoroutine_Disp_Event44()
	{
		// Apart from a dialogue row, each row here is an effect step that clears the text, plays
		// something and waits, then moves on without input.
		var _eventno = 44;
		TText_Plane _ins = TText_Plane.Instance;

		//'角色(0 主角,-1... 效果):对话内容.
		int[,] _ary = {
			//1.
			{0, 1}, {0, 2}, {0, 3}, {0, 4}, {0, 5},

			//2.
			{-1, 0},//部分地震.
			{0, 6}, {0, 7},

			//3.
			{-2, 0},//地震波.
			{0, 8},

			//4.
			{-3, 0},//重力波.
			{0, 9}, {-4, 0},//地震波.
			{0, 10}, {-5, 0},//地震波.
			{0, 11}, {-6, 0},//音频重复切换.
			{0, 12}, {-7, 0},//十次地震震动.
			{0, 13},

			//5.
			{-8, 0},//磁力波/闪动/发火焰.
			{0, 14},

			//6.
			{-9, 0},//磁力波/爆炸.
			{0, 15}, {0, 16}, {0, 17},

			//7.
			{-10, 0},//磁力波.
			{0, 18},

			//8.
			{-11, 0},//SE吸收.
			{0, 19}, {0, 20},

			//9.
			{0, 21},//挂断电话.
		};
		TActor _actor = null;

		int _cc = _ary.GetLength(0);
		for (int i = 0; i < _cc; i++) {
			int _actor_id = _ary[i, 0];
			int _message_no = _ary[i, 1];

			// Id -1 plays effect 7 at the player and waits half a second.
			if (_actor_id == -1) {
				_ins.Hiden_Text();
				Disp_Map_FX(7, TPlayer.Instance.transform);//部分地震.
				yield return new WaitForSeconds(0.5f);
			}
			//地震波.
			else if (_actor_id == -2 || _actor_id == -4 || _actor_id == -5) {
				_ins.Hiden_Text();
				TCameraFilter.Instance.Show_Distortion_Dream2(2);
                Disp_Map_FX(21, TPlayer.Instance.transform);
                yield return new WaitForSeconds(0.5f);
			}
			//重力波.
			else if (_actor_id == -3) {
				_ins.Hiden_Text();
				Disp_Map_FX(26, TPlayer.Instance.transform);
				yield return new WaitForSeconds(0.5f);
			}
			//音频重复切换.
			else if (_actor_id == -6) {
				_ins.Hiden_Text();
				Disp_Map_FX(23, TPlayer.Instance.transform);
				yield return new WaitForSeconds(0.5f);
			}
			//十次地震震动.
			else if (_actor_id == -7) {
				_ins.Hiden_Text();
				// Ten repeats of effect 21 with waits of 1.0, 0.9 … 0.1 seconds, so the pulses
				// speed up over 5.5 seconds in total.
				for (int ii = 0; ii < 10; ii++) {
                    Disp_Map_FX(21, TPlayer.Instance.transform);
					yield return new WaitForSeconds(1f - ii * 0.1f);
				}
			}
			//磁力波/闪动/发火焰.
			else if (_actor_id == -8) {
				_ins.Hiden_Text();
				TCameraFilter.Instance.Show_Distortion_Dream2(2);
				Disp_Map_FX(24, TPlayer.Instance.transform);//磁力波/闪动/发火焰.
				yield return new WaitForSeconds(0.5f);
			}
			//磁力波/爆炸.
			else if (_actor_id == -9) {
				_ins.Hiden_Text();
				Disp_Map_FX(25, TPlayer.Instance.transform);
				yield return new WaitForSeconds(0.5f);
			}
			//磁力波.
			else if (_actor_id == -10) {
				_ins.Hiden_Text();
				Disp_Map_FX(8, TPlayer.Instance.transform);
				yield return new WaitForSeconds(0.5f);
			}
			//SE吸收.
			else if (_actor_id == -11) {
				_ins.Hiden_Text();
				// Plays the sound and effect 22 and waits one second, then applies the reward: a
				// snow filter, five extra levels, and a status panel refresh.
				THelper.PlaySound(Get_Item28_AudioClip);
				Disp_Map_FX(22, TPlayer.Instance.transform);
				yield return new WaitForSeconds(1f);

                TCameraFilter.Instance.Show_Atmosphere_Snow_8bits(10);
				// Passes the current level plus 5. Example: at level 10 this calls Level_Up(15).
				TGameData.Instance.Level_Up(TGameData.Instance.Level + 5);
				// Exp is set from Get_Level_Exp of Level read after Level_Up returns. This must
				// come after Level_Up and before the status panel updates.
				TGameData.Instance.Exp = TGameData.Instance.Get_Level_Exp(TGameData.Instance.Level);
				TStatus_Plane.Instance.Update_HP();
				TStatus_Plane.Instance.Update_MP();
				TStatus_Plane.Instance.Update_Level();
			} else {
				// Every dialogue row in this table has id 0, so only the player panel is shown
				// here.
				if (_actor_id == 0) {
					_actor = null;
					TPlayer.Instance.Actor_Info.Display_Talk_Info();
				} else {
					_actor = TActors.Instance.Get_Actor(_actor_id);
					if (_actor != null)
						_actor.Actor_Info.Display_Talk_Info();
				}
				_ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
				while (_ins.Wait_Text_Flag)
					yield return null;

				if (_actor != null)
					_actor.Actor_Info.Hiden();
				TPlayer.Instance.Actor_Info.Hiden();
			}
		}

		//消耗雷欧尔提供的火灾素材.
		TGameData.Instance.Set_Item_CC(14, 0);
		// Sets to zero items 14 to 16, whose counts set flags 41 to 43 in event 40.
		TGameData.Instance.Set_Item_CC(15, 0);
		TGameData.Instance.Set_Item_CC(16, 0);

		//修改事件为已经结束.
		TGameData.Instance.Set_Events_Flag(44, 1);

		//开放两条故事线.
		TGameData.Instance.Set_Events_Flag(45, -1);

		//隐藏对话的文本框.
		_ins.Hiden();
		// After this event, flag 44 is 1 and event 45 is open.
		TPlayer.Instance.Actor_Info.Hiden();
	}
	#endregion

	#region 事件 45 监控外的虚影-完美版-完成.
	// 2022/8/15
	// 事件：事件 45 监控外的虚影-完美版-完成.
	private IEnumerator OnCoroutine_Disp_Event45()
	{
		var _eventno = 45;
		TText_Plane _ins = TText_Plane.Instance;

		//'角色(0 主角,-1 走动到的坐标):对话内容.
		int[,] _ary = {
			{1, 1}, {0, 2}, {1, 3}, {0, 4}, {1, 5}, {1, 6}, {0, 7}, {1, 8}, {1, 9}, {1, 10}, {0, 11},
			{1, 12}, {0, 13}};
        // Every row in this table is a spoken line, so the loop has no branch for negative ids.
        TActor _actor = null;

		int _cc = _ary.GetLength(0);
		for (int i = 0; i < _cc; i++) {
			int _actor_id = _ary[i, 0];
			int _message_no = _ary[i, 1];

			//显示对话.
			if (_actor_id == 0) {
				_actor = null;
				TPlayer.Instance.Actor_Info.Display_Talk_Info();
			} else {
				_actor = TActors.Instance.Get_Actor(_actor_id);
				if (_actor != null)
					_actor.Actor_Info.Display_Talk_Info();
			}
			_ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
			while (_ins.Wait_Text_Flag)
				yield return null;

			if (_actor != null)
				_actor.Actor_Info.Hiden();
			// Hiding both panels after each line matters here because the two speakers take turns
			// almost every row.
			TPlayer.Instance.Actor_Info.Hiden();
		}

		//修改事件为已经结束.
		TGameData.Instance.Set_Events_Flag(45, 1);

		//开放下一条故事线.
		TGameData.Instance.Set_Events_Flag(46, -1);

		//隐藏对话的文本框.
		_ins.Hiden();
		// Leaves event 45 at 1 and event 46 at -1.
		TPlayer.Instance.Actor_Info.Hiden();
	}
	#endregion

	#region 事件 46 平行世界的 V-完美版-完成.
	// 2022/8/15
	// 事件：事件 46 平行世界的 V-完美版-完成.
	private IEnumerator OnCoroutine_Disp_Event46()
	{
		var _eventno = 46;
		TText_Plane _ins = TText_Plane.Instance;

		//'角色(0 主角,-1... 效果):对话内容.
		int[,] _ary = {
			{1, 1}, {1, 2}, {0, 3}, {1, 4}, {0, 5}, {1, 6},
			{0, 7}, {1, 8},
			{0, 9}, {0, 10}, {1, 11}, {1, 12}, {1, 13}, {0, 14}, {1, 15}, {0, 16}, {1, 17}, {0, 18}, {1, 19}, {1, 20},
			{0, 21}, {1, 22}, {0, 23}};
		// All rows are dialogue between the player and actor 1, handled as in event 45.
		TActor _actor = null;

		int _cc = _ary.GetLength(0);
		for (int i = 0; i < _cc; i++) {
			int _actor_id = _ary[i, 0];
			int _message_no = _ary[i, 1];

			//显示对话.
			if (_actor_id == 0) {
				_actor = null;
				TPlayer.Instance.Actor_Info.Display_Talk_Info();
			} else {
				_actor = TActors.Instance.Get_Actor(_actor_id);
				if (_actor!=null)
					_actor.Actor_Info.Display_Talk_Info();
			}
			_ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
			while (_ins.Wait_Text_Flag)
				yield return null;

			if (_actor!=null)
				_actor.Actor_Info.Hiden();
			// The same panel clean-up as the other dialogue loops.
			TPlayer.Instance.Actor_Info.Hiden();
		}

		//修改事件为已经结束.
		TGameData.Instance.Set_Events_Flag(46, 1);

		//开放下一条故事线.
		TGameData.Instance.Set_Events_Flag(47, -1);

		//隐藏对话的文本框.
		_ins.Hiden();
		// Leaves event 46 at 1 and event 47 at -1.
		TPlayer.Instance.Actor_Info.Hiden();
	}
	#endregion

	#region 事件 48 身后的眼睛-完美版-完成.
	// 2022/8/15
	// 事件：事件 48 身后的眼睛-完美版-完成.
	private IEnumerator OnCoroutine_Disp_Event48()
	{
		var _eventno = 48;
		TText_Plane _ins = TText_Plane.Instance;

		//'角色(0 主角,-1... 效果):对话内容.
		int[,] _ary = {
			//1.
			{0, 1},

			//2.
			{-1, 0},//变形视觉效果.
			{0, 2},

			//3.
			{-2, 0},//红色闪烁.
			{0, 3},

			//4.
			{-3, 0},//幽灵上升中.
			{0, 4},

			//5.
			{-4, 0},//冲击效果/镜子碎裂.
			{0, 5}, {0, 7}};
		// Message 6 is skipped in this table, going from 5 to 7. Event48_1 shows message 6 on its
		// own.
		TActor _actor = null;

		int _cc = _ary.GetLength(0);
		for (int i = 0; i < _cc; i++) {
			int _actor_id = _ary[i, 0];
			int _message_no = _ary[i, 1];

			//变形视觉效果.
			if (_actor_id == -1) {
				_ins.Hiden_Text();
				TCameraFilter.Instance.Show_Distortion_Dream2(1);
				// Unlike events 38 and 44, the effects in this event are placed at FMapEvent's
				// transform, not at the player.
				Disp_Map_FX(1, FMapEvent.transform);
				yield return new WaitForSeconds(0.5f);
			}
			//红色闪烁.
			else if (_actor_id == -2) {
				_ins.Hiden_Text();
				TCameraFilter.Instance.Show_Distortion_Dream2(1);
				Disp_Map_FX(0, FMapEvent.transform);
				yield return new WaitForSeconds(0.5f);
			}
			//幽灵上升中.
			else if (_actor_id == -3) {
				_ins.Hiden_Text();
				TCameraFilter.Instance.Show_Distortion_Flag(3);
                // Same speeding-up ten-step loop as event 44, 5.5 seconds in all, using effect 20
                // after a distortion filter with argument 3.
                for (int ii = 0; ii < 10; ii++) {
					Disp_Map_FX(20, FMapEvent.transform);
					yield return new WaitForSeconds(1f - ii * 0.1f);
				}
			}
			//冲击效果/镜子碎裂.
			else if (_actor_id == -4) {
				_ins.Hiden_Text();
				// Two effects play back to back, effect 12 then effect 27, with half a second
				// after each.
				Disp_Map_FX(12, FMapEvent.transform);
				yield return new WaitForSeconds(0.5f);
				Disp_Map_FX(27, FMapEvent.transform);
				yield return new WaitForSeconds(0.5f);
			} else {
				if (_actor_id == 0) {
					_actor = null;
					TPlayer.Instance.Actor_Info.Display_Talk_Info();
				} else {
					_actor = TActors.Instance.Get_Actor(_actor_id);
					if (_actor!=null)
						_actor.Actor_Info.Display_Talk_Info();
				}
				_ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
				while (_ins.Wait_Text_Flag)
					yield return null;

				if (_actor != null)
					_actor.Actor_Info.Hiden();
				TPlayer.Instance.Actor_Info.Hiden();
			}
		}

		//消耗米拿携带的身长弯曲片.
		TGameData.Instance.Set_Item_CC(13, 0);

		//修改事件为已经结束.
		TGameData.Instance.Set_Events_Flag(48, 1);

		//开放下一条故事线.
		TGameData.Instance.Set_Events_Flag(49, -1);

		//隐藏对话的文本框.
		_ins.Hiden();
		TPlayer.Instance.Actor_Info.Hiden();
	}
	#endregion

	#region 事件 48 二周目用事件 身后的眼睛-完美版-完成.
	// 2022/8/16
	// 事件：事件 48 二周目用事件 身后的眼睛-完美版-完成.
	private IEnumerator OnCoroutine_Disp_Event48_1()
	{
		// Uses event 48's text set but shows only message 6. It opens no speaker panel and changes
		// no flags or items.
		var _eventno = 48;
		TText_Plane _ins = TText_Plane.Instance;

		//1.
		_ins.Display_Event_Text(_eventno, 6, TGameData.Instance.Player_Name);
		// Waits for the single line to be dismissed before hiding the plane.
		while (_ins.Wait_Text_Flag)
			yield return null;

		//隐藏对话的文本框.
		_ins.Hiden();
		// Hides the player panel even though this coroutine never opened it.
		TPlayer.Instance.Actor_Info.Hiden();
	}
	#endregion

	#region 事件 49 不眠时互相传染的不安暗示-完美版-完成.
	// 2022/8/16
	// 事件：事件 49 不眠时互相传染的不安暗示-完美版-完成.
	private IEnumerator OnCoroutine_Disp_Event49()
	{
		var _eventno = 49;
		TText_Plane _ins = TText_Plane.Instance;

		//'角色(0 主角,-1 走动到的坐标):对话内容.
		int[,] _ary = {
			{0, 1},//1.
			{10, 2}, {10, 3},//2.
			{0, 4}, {10, 5},//3.
			{0, 6}, };
		// Actor 10 is the second speaker in this table.
		TActor _actor = null;

		int _cc = _ary.GetLength(0);
		for (int i = 0; i < _cc; i++) {
			int _actor_id = _ary[i, 0];
			int _message_no = _ary[i, 1];

			//显示对话.
			if (_actor_id == 0) {
				_actor = null;
				TPlayer.Instance.Actor_Info.Display_Talk_Info();
			} else {
				_actor = TActors.Instance.Get_Actor(_actor_id);
				if (_actor!=null)
					_actor.Actor_Info.Display_Talk_Info();
			}
			_ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
			while (_ins.Wait_Text_Flag)
				yield return null;

			if (_actor!=null)
				_actor.Actor_Info.Hiden();
			// Each line ends by hiding both panels, as in the other dialogue loops.
			TPlayer.Instance.Actor_Info.Hiden();
		}

		//修改事件为已经结束.
		TGameData.Instance.Set_Events_Flag(49, 1);

		//开放下一条故事线.
		TGameData.Instance.Set_Events_Flag(50, -1);

		//隐藏对话的文本框.
		_ins.Hiden();
		// Leaves event 49 at 1 and event 50 at -1.
		TPlayer.Instance.Actor_Info.Hiden();
	}
	#endregion

	#region 事件 50 X星的怪物军团.
	// 2022/3/30
	// 事件：事件 50 X星的怪物军团.
	private IEnumerator OnCoroutine_Disp_Event50()
	{
		// Hides FMapArea before walking the player to its position in the -1 row.
		FMapArea.Hiden();
        var _eventno = 50;
		TText_Plane _ins = TText_Plane.Instance;

		//'角色(0 主角,-1 走动到的坐标, -11,...):对话内容.
		int[,] _ary = {
			//1.
			{0, 1},
			{-1, 0},//主角移动.

			//2.
			{5, 2}, {1, 3}, {5, 4}, {1, 5}, {5, 6}, {0, 7},
			{-18, 0},//所有演员下降一级.
			{5, 8}, {0, 9}, {5, 10},

			//3.
			{5, 11}, {5, 12}, {1, 13}, {5, 14}, {10, 15},
			{-2, 0}, {5, 16}, {7, 47},//浩劣种类5.[7,47]丈夫浩劣的取得(^_^メ)キラ.

			//4.
			{-3, 0},//SE开始：战团汇集.
			{5, 17},

			//5.
			{-4, 0},
			{-99, 19}, {1, 18}, {-99, 0},//bg.
			{0, 19}, {1, 20}, {1, 21}, {1, 22}, {1, 23}, {0, 24}, {1, 25}, {1, 26}, {1, 27}, {0, 28}, {1, 29},

			//战斗-魔兽-生物A-H.
			{-5, 0}, {1, 30},
			{-6, 0}, {1, 31},
			{-7, 0}, {1, 32},
			{-8, 0}, {1, 33},
			{-9, 0}, {1, 34},
			{-10, 0}, {1, 35},
			{-11, 0}, {1, 36},
			{-12, 0}, {1, 37},

			//战斗-浩劣-魔兽1-3.
			{-13, 0}, {1, 38},
			{-14, 0}, {1, 39},
			{-15, 0}, {1, 40},


			//战斗-次郎.
			{-16, 0}, {0, 41},


			//战斗-终章-主角-占卜师.
			{-17, 0}, {1, 42}, {1, 43}, {0, 44}, {1, 45}, {0, 46},
			{0, 48}};
		TActor _actor = null;

		// In this table, ids -2 to -4 are fights, -5 to -17 are short effects, -18 resets actors,
		// and -99 shows pictures.
		int _cc = _ary.GetLength(0);
		for (int i = 0; i < _cc; i++) {
			int _actor_id = _ary[i, 0];
			int _message_no = _ary[i, 1];

			//走动到的坐标.
			if (_actor_id == -1) {
				//清空当前的对话框和图片.
				_ins.Hiden_Text();

				//主角移动坐标.
				TPlayer.Instance.MoveTo_Position(FMapArea.transform.position, 6);
				// Same walk-and-wait as event 35 with 6 as the second argument.
				while (TPlayer.Instance.Wait_MoveTo_End)
					yield return null;
			}
			//所有演员下降一级.
			else if (_actor_id == -18) {
				_ins.Hiden_Text();

				// Actors 5 to 11 inclusive, seven in all, are set to Idle_Right and
				// re-initialised. This leaves _actor on actor 11, but the next dialogue row
				// assigns it again before any hide.
				for (int ii = 5; ii <= 11; ii++) {
					_actor = TActors.Instance.Get_Actor(ii);
					_actor.Move_Type = TActor.TMove_Type.Idle_Right;
					_actor.Init();
				}
			}
			//战斗-魔兽-生物:浩劣种类5.[7,47]丈夫浩劣的取得(^_^メ)キラ.
			else if (_actor_id == -2) {
				//清空当前的对话框和图片.
				_ins.Hiden_Text();

				//敌人出场.
				TActors.Instance.Get_Actor(9).MoveTo(new Vector3(0.32f, 0, 0));
				TActors.Instance.Get_Actor(10).MoveTo(new Vector3(0.32f, 0, 0));
				TActors.Instance.Get_Actor(11).MoveTo(new Vector3(0.32f, 0, 0));
				yield return new WaitForSeconds(0.5f);

				//认为战斗开始.
				THelper.PlaySound(CombatStart_AudioClip);
				TCameraFilter.Instance.Show_Blur_Radial_Fast_In();
				yield return new WaitForSeconds(0.5f);

				//战斗.
				var _admin_enemy = TGameData.Instance.Get_Admin_Enemys(50);
				TFights_Manger.Instance.Show(6,
					_admin_enemy.Bgm_No,
					_admin_enemy.Enemy_No_0, _admin_enemy.Enemy_No_1, _admin_enemy.Enemy_No_2, false);
				TCameraFilter.Instance.Show_Blur_Radial_Fast_Out();
				// Yields frames until Wait_Combat_End returns false.
				while (Wait_Combat_End()) {
					yield return null;
				}
				// A negative Win_Status ends the coroutine at once. The remaining rows, the event
				// flags and the panel hiding are all skipped, so event 50 is not marked finished.
				if (TFights_Manger.Instance.Win_Status<0)
					yield break;

				//敌人已经消灭.
				TActors.Instance.Get_Actor(9).Die();
				TActors.Instance.Get_Actor(10).Die();
				TActors.Instance.Get_Actor(11).Die();
			}
			//战斗-魔兽-生物:浩劣种类6.[7,47]丈夫浩劣的取得(^_^メ)キラ.
			else if (_actor_id == -3) {
				//清空当前的对话框和图片.
				_ins.Hiden_Text();

				//敌人出场.
				TActors.Instance.Get_Actor(6).MoveTo(new Vector3(0.32f, 0, 0));
				// Same fight pattern as the -2 row with actors 6 to 8, enemy set 51 and 5 as
				// Show's first argument.
				TActors.Instance.Get_Actor(7).MoveTo(new Vector3(0.32f, 0, 0));
				TActors.Instance.Get_Actor(8).MoveTo(new Vector3(0.32f, 0, 0));
				yield return new WaitForSeconds(0.5f);

				//认为战斗开始.
				THelper.PlaySound(CombatStart_AudioClip);
				TCameraFilter.Instance.Show_Blur_Radial_Fast_In();
				yield return new WaitForSeconds(0.5f);

				//战斗.
				var _admin_enemy = TGameData.Instance.Get_Admin_Enemys(51);
				TFights_Manger.Instance.Show(5,
					_admin_enemy.Bgm_No,
					_admin_enemy.Enemy_No_0, _admin_enemy.Enemy_No_1, _admin_enemy.Enemy_No_2, false);
				TCameraFilter.Instance.Show_Blur_Radial_Fast_Out();
				while (Wait_Combat_End()) {
					yield return null;
				}
				if (TFights_Manger.Instance.Win_Status<0)
					yield break;

				//敌人已经消灭.
				TActors.Instance.Get_Actor(6).Die();
				TActors.Instance.Get_Actor(7).Die();
				TActors.Instance.Get_Actor(8).Die();
			}
			//战斗-魔兽-生物:浩劣-终章.
			else if (_actor_id == -4) {
				//清空当前的对话框和图片.
				_ins.Hiden_Text();

				//敌人出场.
				TActors.Instance.Get_Actor(5).MoveTo(new Vector3(0.32f, 0, 0));
				// Only actor 5 steps in for this fight, which uses enemy set 52.
				yield return new WaitForSeconds(0.5f);

				//认为战斗开始.
				THelper.PlaySound(CombatStart_AudioClip);
				TCameraFilter.Instance.Show_Blur_Radial_Fast_In();
				yield return new WaitForSeconds(0.5f);

				//战斗.
				var _admin_enemy = TGameData.Instance.Get_Admin_Enemys(52);
				TFights_Manger.Instance.Show(6,
					_admin_enemy.Bgm_No,
					_admin_enemy.Enemy_No_0, _admin_enemy.Enemy_No_1, _admin_enemy.Enemy_No_2, false);
				TCameraFilter.Instance.Show_Blur_Radial_Fast_Out();
				while (Wait_Combat_End()) {
					yield return null;
				}
				if (TFights_Manger.Instance.Win_Status<0)
					yield break;

				//敌人已经消灭.
				TActors.Instance.Get_Actor(5).Die();
				// Pauses one second after actor 5 is removed, then moves the player by -0.96 on x
				// before the next picture row.
				yield return new WaitForSeconds(1f);

				//主角移动坐标.
				TPlayer.Instance.MoveTo_Offset(new Vector3(-0.96f, 0, 0), 6);
				// Waits for the offset move to finish so the picture and text that follow start
				// after the player stops.
				while (TPlayer.Instance.Wait_MoveTo_End)
					yield return null;
			}
			//战斗-魔兽-生物效果音:声音.
			else if (_actor_id == -5 || _actor_id == -6 || _actor_id == -7 || _actor_id == -8 || _actor_id == -9
				|| _actor_id == -10 || _actor_id == -11 || _actor_id == -12 || _actor_id == -13 || _actor_id == -14
				|| _actor_id == -15 || _actor_id == -16)
			{
				//清空当前的对话框和图片.
				_ins.Hiden_Text();
				// Ids -5 to -16 all play effect 21 with no wait, so the following dialogue row
				// starts in the same frame.
				Disp_Map_FX(21, TPlayer.Instance.transform);
			}
			//战斗-魔兽-生物效果音:峰值光.
			else if (_actor_id == -17) {
				//清空当前的对话框和图片.
				_ins.Hiden_Text();
				// Id -17 plays effect 22 instead, also without waiting.
				Disp_Map_FX(22, TPlayer.Instance.transform);
			}
			//显示和隐藏图片.
			else if (_actor_id == -99) {
				//隐藏图片.
				if (_message_no == 0)
					_ins.Hiden_Picture();
				//显示图片.
				else {
					// Row {-99, 19} shows picture 19 during actor 1's message 18, and {-99, 0}
					// hides it afterwards.
					_ins.Display_Picture(_message_no);
					while (_ins.Wait_Text_Flag)
						yield return null;
				}
			}
			//显示对话.
			else {
				// Actors 1, 5, 7 and 10 speak through this path, as well as the player.
				if (_actor_id == 0) {
					_actor = null;
					TPlayer.Instance.Actor_Info.Display_Talk_Info();
				} else {
					_actor = TActors.Instance.Get_Actor(_actor_id);
					if (_actor != null)
						_actor.Actor_Info.Display_Talk_Info();
				}
				_ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
				while (_ins.Wait_Text_Flag)
					yield return null;

				if (_actor != null)
					_actor.Actor_Info.Hiden();
				TPlayer.Instance.Actor_Info.Hiden();
			}
		}

		//设置通关.
		TGameData.Instance.Set_Internal_Forces_Flag(6, true);

		//修改事件为已经结束.
		TGameData.Instance.Set_Events_Flag(50, 1);
		// Two events, 51 and 52, are opened at once, after internal flag 6 is set and event 50 is
		// marked finished.
		TGameData.Instance.Set_Events_Flag(51, -1);
		TGameData.Instance.Set_Events_Flag(52, -1);

		//隐藏对话的文本框.
		_ins.Hiden();
		// Reached only if none of the three fights returned a negative Win_Status.
		TPlayer.Instance.Actor_Info.Hiden();
	}
	#endregion

	#endregion
}
