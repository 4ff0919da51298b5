/*
 * Runs the map's scripted story scenes as coroutines, one per event, each driven by a table of
 * rows of {actor id, message number}. Every table is walked in order. A zero or positive id shows
 * the talk marker on the player or that actor and plays that message of the event's text set.
 * Negative ids run scripted actions such as fights, exits, map changes and item changes, and -99
 * shows or clears a portrait. Each step waits on the text plane, the player's move or the fight
 * before the next row runs. Most scenes end by writing event flags: their own entry is set to 1
 * and one or more later entries are set to -1.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 村のマップ管理(クラスです）
/// </summary>
public partial class TMap_Manger : MonoBehaviour {

    /// <summary>
    /// イベント処理起動処理
    /// </summary>
    IEnumerator OnCoroutine_Disp_Event0_1 () {
        // The search pointer, map area and control plane are hidden for the scene; this coroutine
        // does not show them again.
        TSearch_Ptr.Instance.Hiden ();

        FMapArea.Hiden ();
        TText_Plane _ins = TText_Plane.Instance;
        TPlayer.Instance.Actor_Info.Display_Exclamation_Info ();
        TControl_Plane.Instance.Hiden ();

        // The player walks to the map area's position, and the loop polls Wait_MoveTo_End once per
        // frame, so the first dialogue row runs only after arrival.
        TPlayer.Instance.MoveTo_Position(FMapArea.transform.position);

        while  (TPlayer.Instance.Wait_MoveTo_End) {
            yield return null;
        }

        // Row format {actor id, message number}. -1 runs the fight, -2 sends actors 13, 15, 16 and
        // 17 off, -3 sends actor 14 off and sets HP, and -99 shows a portrait (0 clears it). Any
        // other id is a speaker. For example, {13,2} shows actor 13's talk marker and message 2 of
        // text set 0.
        int[,] _ary = {
            {-99,6},    //villageレディ立ち絵
            {13,2},     //villageマウス
            {-99,0},    //立ち絵解除
            {17,3},     //village戦士
            {14,4},     //villageミック
            {-99,7},    //villageミック立ち絵
            {17,5},     //villge戦士
            {-99,8},    //villageマスター立ち絵
            {0,6},      //village主人公
            {-99,0},    //立ち絵解除
            {17,7},     //village戦士
            {-1,0},     //走り込んで来る
            {17,8},     //village戦士
            {-2,0},     //戦闘処理
            {14,9},     //villageミック
            {0,10},     //village主人公
            {15,11},    //villageマスター
            {-3,0}      //フェードアウト
        };

        // GetLength(0) is the row count, so this table gives 18 iterations.
        int _cc = _ary.GetLength(0);
        // Holds the current speaker so its talk info can be hidden after its line. Player rows
        // reset it to null, so a speaker from an earlier row is not hidden again.
        TActor _actor = null;
    
        for (int _i=0; _i < _cc;  _i++) {
            int _actor_id = _ary[_i, 0];
            int _message_no = _ary[_i,1];
            // Fight row: a sound and a fast radial blur, then a 0.5 s pause before fight 6 opens
            // with enemy group 4's BGM and three enemy numbers. The blur is cleared once the fight
            // view is shown.
            if (_actor_id == -1) {
                _ins.Hiden_Text();
                THelper.PlaySound (CombatStart_AudioClip);
                TCameraFilter.Instance.Show_Blur_Radial_Fast_In ();
                yield return new WaitForSeconds (0.5f);

                TAdmin_Enemy _admin_enemy = TGameData.Instance.Get_Admin_Enemys (4);
                TFights_Manger.Instance.Show (6, _admin_enemy.Bgm_No, _admin_enemy.Enemy_No_0, _admin_enemy.Enemy_No_1, _admin_enemy.Enemy_No_2, true, false);
                TCameraFilter.Instance.Show_Blur_Radial_Fast_Out ();

                // Wait_Combat_End is polled every frame, so nothing below runs until the fight is
                // over.
                while  (Wait_Combat_End()) {
                    yield return null;
                }
                // Win_Status is not checked here, so the scene carries on after any outcome. Loser
                // info, slide-down and map effect 0 on the player, each followed by 0.5 s, run two
                // times in a row.
                TPlayer.Instance.Actor_Info.Display_Loser_Info ();
                TPlayer.Instance.Slide_Down ();

                Disp_Map_FX (0, TPlayer.Instance.transform);
                yield return new WaitForSeconds (0.5f);

                TPlayer.Instance.Actor_Info.Display_Loser_Info ();
                TPlayer.Instance.Slide_Down ();

                Disp_Map_FX (0, TPlayer.Instance.transform);
                yield return new WaitForSeconds (0.5f);
            } else if (_actor_id == -2) {
                _ins.Hiden_Text ();
                TActor _actor13 = TActors.Instance.Get_Actor (13);
                TActor _actor15 = TActors.Instance.Get_Actor (15);
                TActor _actor16 = TActors.Instance.Get_Actor (16);
                TActor _actor17 = TActors.Instance.Get_Actor (17);
                _actor13.MoveTo(new Vector3 (0.0f, 1.6f, 0.0f));
                _actor15.MoveTo(new Vector3 (0.0f, 1.6f, 0.0f));
                _actor16.MoveTo(new Vector3 (0.0f, 1.6f, 0.0f));
                _actor17.MoveTo(new Vector3 (0.0f, 1.6f, 0.0f));
                yield return new WaitForSeconds (2f);
                _actor13.Hiden ();
                _actor15.Hiden ();
                _actor16.Hiden ();
                _actor17.Hiden ();
            } else if (_actor_id == -3) {
                _ins.Hiden_Text ();
                TActor _actor14 = TActors.Instance.Get_Actor (14);
                _actor14.MoveTo(new Vector3 (0.0f, 1.6f, 0.0f));
                yield return new WaitForSeconds (2f);
                _actor14.Hiden ();
                TGameData.Instance.HP = 8;
                TStatus_Plane.Instance.Update_HP ();
            } else if (_actor_id == -99) {
                if (_message_no == 0) {
                    _ins.Hiden_Picture ();
                } else {
                    _ins.Display_Picture (_message_no, 1f);
                    while (_ins.Wait_Text_Flag) {
                        yield return null;
                    }
                }
            } else {
                // Id 0 is the player. Other ids come from TActors, and a null result is tolerated:
                // only the player's info is hidden after the line.
                if (_actor_id == 0) {
                    _actor = null;
                    TPlayer.Instance.Actor_Info.Display_Talk_Info ();
                } else {
                    _actor = TActors.Instance.Get_Actor (_actor_id);
                    if (_actor != null) {
                        _actor.Actor_Info.Display_Talk_Info ();
                    }
                }
                // The first argument picks this event's text set (0). The message number picks the
                // line within it, and the player name is passed along.
                _ins.Display_Event_Text (0, _message_no, TGameData.Instance.Player_Name);
                while (_ins.Wait_Text_Flag) {
                    yield return null;
                }
                // Both the speaker's and the player's info are hidden after every line, so no
                // marker is carried into the next row.
                if (_actor != null) {
                    _actor.Actor_Info.Hiden ();
                }
                TPlayer.Instance.Actor_Info.Hiden ();
            }
        }

        // The text plane is closed, then event 0 is marked 1 and event 1 is marked -1.
        _ins.Hiden (true);
        TPlayer.Instance.Actor_Info.Hiden ();
        TGameData.Instance.Set_Events_Flag(0, 1);
        TGameData.Instance.Set_Events_Flag(1, -1);
    }

    /// <summary>
    /// イベント処理起動処理
    /// </summary>
    IEnumerator OnCoroutine_Disp_Event1 () {
        // Unlike the first scene, the map area is not hidden and the player is not walked anywhere
        // before the dialogue.
        TSearch_Ptr.Instance.Hiden ();

        TText_Plane _ins = TText_Plane.Instance;
        TPlayer.Instance.Actor_Info.Display_Exclamation_Info ();
        TControl_Plane.Instance.Hiden ();

        int[,] _ary = {
            {1,0},      //BirdManがやってくる
            {0,1},      //主人公コメント
            {1,2},      //BirdManコメント
            {0,3},      //主人公コメント
            {-1,0},     //テイクオフ（翼）
            {5,4},      //FoxGirlがテイカーを連れて到着
            {1,5},      //BirdManコメント
            {1,6},      //BirdManコメント
            {-2,0},     //テイクオフ
        };

        int _cc = _ary.GetLength(0);
        TActor _actor = null;

        // Actors 1 and 5 are looked up once before the loop and used without a null check by the
        // -1 and -2 rows.
        TActor _actor1 = TActors.Instance.Get_Actor (1);
        TActor _actor5 = TActors.Instance.Get_Actor (5);

        for (int _i=0; _i < _cc;  _i++) {
            int _actor_id = _ary[_i, 0];
            int _message_no = _ary[_i,1];
            if (_actor_id == -1) {
                _ins.Hiden_Text ();

                // Actor 5 is first placed at a fixed world position, so its MoveTo starts from the
                // same spot each time the scene plays. The 2 s wait gives the move time before the
                // next line.
                _actor5.transform.position = new Vector3(13.28f, 28f, 0.0f);
                _actor5.MoveTo(new Vector3 (0.0f, -1.6f, 0.0f));
                yield return new WaitForSeconds (2f);
            } else if (_actor_id == -2) {
                _ins.Hiden_Text ();
                // Both actors get the same MoveTo vector. They are hidden after a fixed 4 s, so a
                // longer move would be cut off by Hiden.
                _actor1.MoveTo(new Vector3 (-2.24f, 6.4f, 0.0f));
                _actor5.MoveTo(new Vector3 (-2.24f, 6.4f, 0.0f));
                yield return new WaitForSeconds (4f);
                _actor1.Hiden ();
                _actor5.Hiden ();
            } else {
                if (_actor_id == 0) {
                    _actor = null;
                    TPlayer.Instance.Actor_Info.Display_Talk_Info ();
                } else {
                    _actor = TActors.Instance.Get_Actor (_actor_id);
                    if (_actor != null) {
                        _actor.Actor_Info.Display_Talk_Info ();
                    }
                }
                _ins.Display_Event_Text (1, _message_no, TGameData.Instance.Player_Name);
                while (_ins.Wait_Text_Flag) {
                    yield return null;
                }
                if (_actor != null) {
                    _actor.Actor_Info.Hiden ();
                }
                TPlayer.Instance.Actor_Info.Hiden ();
            }
        }

        _ins.Hiden (true);
        TPlayer.Instance.Actor_Info.Hiden ();
        // Event 1 is marked 1 and event 2 is marked -1.
        TGameData.Instance.Set_Events_Flag(1, 1);
        TGameData.Instance.Set_Events_Flag(2, -1);
    }

    /// <summary>
    /// イベント処理起動処理（宿屋主人戦）
    /// </summary>
    IEnumerator OnCoroutine_Disp_Event2 () {
        FMapArea.Hiden ();
        TText_Plane _ins = TText_Plane.Instance;

        TSearch_Ptr.Instance.Hiden ();

        TPlayer.Instance.Actor_Info.Display_Exclamation_Info ();
        TControl_Plane.Instance.Hiden ();
        // 23 rows. -1 is the fight, -2 changes map, -3 and -4 play an effect on the player, and
        // -99 is the portrait. Other ids are speakers with text set 2.
        int[,] _ary = {
            {2,0},      //innmasterが走ってやってくる
            {0,1},      //主人公コメント
            {3,2},      //villageレディコメント
            {2,3},      //user戦士コメント
            {0,4},      //主人公コメント
            {-1,0},     //戦闘処理
            {0,5},      //主人公コメント
            {3,6},      //villageレディコメント
            {0,7},      //主人公コメント
            {3,8},      //villageレディコメント
            {-2,0},     //レディがかけ寄る
            {-99,9},    //villageレディ立ち絵
            {4,9},      //アルコール依存症患者コメント
            {-99,0},    //立ち絵解除
            {2,10},     //user戦士コメント
            {4,11},     //アルコール依存症患者コメント
            {3,12},     //villageレディコメント
            {3,13},     //villageレディコメント
            {0,14},     //主人公コメント
            {-3,0},     //inn master posion達が走ってやってくる
            {0,15},     //主人公コメント
            {-4,0},     //daybreakが走ってやってくる
            {0,16}      //主人公コメント
        };

        int _cc = _ary.GetLength(0);
        TActor _actor = null;

        for (int _i=0; _i < _cc;  _i++) {
            int _actor_id = _ary[_i, 0];
            int _message_no = _ary[_i,1];
            // Fight 19 with enemy group 6. The two trailing flags are false and true here, the
            // reverse of the first scene's fight.
            if (_actor_id == -1) {
                _ins.Hiden_Text ();
                THelper.PlaySound (CombatStart_AudioClip);
                TCameraFilter.Instance.Show_Blur_Radial_Fast_In ();
                yield return new WaitForSeconds (0.5f);

                TAdmin_Enemy _admin_enemy = TGameData.Instance.Get_Admin_Enemys (6);
                TFights_Manger.Instance.Show (19, _admin_enemy.Bgm_No, _admin_enemy.Enemy_No_0, _admin_enemy.Enemy_No_1, _admin_enemy.Enemy_No_2, false, true);
                TCameraFilter.Instance.Show_Blur_Radial_Fast_Out ();

                while  (Wait_Combat_End()) {
                    yield return null;
                }

                //豚君が先制して、戦闘が始まらなかったら、処理を終了する
                if (TFights_Manger.Instance.Win_Status < 0) {
                    // yield break ends the whole coroutine. The remaining rows, the closing flag
                    // writes and the text plane's Hiden are all skipped.
                    yield break;
                }

                // After a fight that did start, actor 2 dies. Event 2 is set to 1 and event 3 to 0
                // at once, before the rest of the dialogue.
                _actor = TActors.Instance.Get_Actor (2);
                _actor.Die ();
                TGameData.Instance.Set_Events_Flag(2, 1);
                TGameData.Instance.Set_Events_Flag(3, 0);

            } else if (_actor_id == -2) {
                // Map change: the circle mask closes around a point 1.28 above the player and a 2
                // s wait lets it finish. Map 47 is then built and the player, BGM, direction,
                // camera and status plane are set up. The mask opens and the map name is shown
                // only after this. The map must be built before the player is placed and the
                // camera targeted.
                TControl_Plane.Instance.Hiden ();
                TCircle_Mask.Instance.FaderIn (TPlayer.Instance.Position + new Vector3 (0.0f, 1.28f, 0.0f), 1f);
                yield return new WaitForSeconds (2f);
                TGameData.Instance.MapNo = 47;
                Builder_Map ();
                TPlayer.Instance.Position = new Vector3 (12f, 27.36f, 0.0f);
                PlayBgm (0.5f);
                // The argument is MapNo == 0. It is evaluated after MapNo was set to 47, so it is
                // false here.
                TPlayer.Instance.Init ((int)TGameData.Instance.MapNo == 0);
                TPlayer.Instance.RpgDir = 4;
                TControl_Plane.Instance.Hiden ();
                TControl_Plane.Instance.Set_Rpg_Dir (4);
                TCameraFollow.Instance.Init ();
                TCameraFollow.Instance.Target = TPlayer.Instance.gameObject;
                TStatus_Plane.Instance.Show ();
                TCircle_Mask.Instance.FaderOut (TPlayer.Instance.Position + new Vector3 (0.0f, 1.28f, 0.0f), 1f, true);
                TMapName.Instance.Show (Map_Data.Name);
            } else if (_actor_id == -3 || _actor_id == -4) {
                _ins.Hiden_Text ();
                Disp_Map_FX(21, TPlayer.Instance.transform);
            } else if (_actor_id == -99) {
                if (_message_no == 0) {
                    _ins.Hiden_Picture ();
                } else {
                    _ins.Display_Picture (_message_no, 1f);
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
                    if (_actor != null) {
                        _actor.Actor_Info.Display_Talk_Info ();
                    }
                }
                _ins.Display_Event_Text (2, _message_no, TGameData.Instance.Player_Name);
                while (_ins.Wait_Text_Flag) {
                    yield return null;
                }
                if (_actor != null) {
                    _actor.Actor_Info.Hiden ();
                }
                TPlayer.Instance.Actor_Info.Hiden ();
            }
        }

        // Internal forces flag 1 is set true. Event 3 changes from the 0 written after the fight
        // to -1.
        TGameData.Instance.Set_Internal_Forces_Flag(1, true);
        TGameData.Instance.Set_Events_Flag(3, -1);

        _ins.Hiden (true);
        TPlayer.Instance.Actor_Info.Hiden ();
    }

    /// <summary>
    /// イベント処理起動処理
    /// </summary>
    IEnumerator OnCoroutine_Disp_Event3 () {
        // _eventno selects the text set for every line. This scene has no action rows, so each of
        // the seven rows is a speaker line.
        int _eventno = 3;
        TText_Plane _ins = TText_Plane.Instance;

        TPlayer.Instance.Actor_Info.Display_Exclamation_Info ();
        TControl_Plane.Instance.Hiden ();
        int[,] _ary = {
            {7,0},      //宿屋主人コメント
            {0,1},      //主人公コメント
            {7,2},      //宿屋主人コメント
            {0,3},      //主人公コメント
            {7,4},      //宿屋主人コメント
            {0,5},      //主人公コメント
            {7,6}       //宿屋主人コメント
        };

        TActor _actor = null;
        int _cc = _ary.GetLength(0);
        for (int _i=0; _i < _cc;  _i++) {
            int _actor_id = _ary[_i, 0];
            int _message_no = _ary[_i,1];

            if (_actor_id == 0) {
                _actor = null;
                TPlayer.Instance.Actor_Info.Display_Talk_Info ();
            } else {
                _actor = TActors.Instance.Get_Actor (_actor_id);
                if (_actor != null) {
                    _actor.Actor_Info.Display_Talk_Info ();
                }
            }
            _ins.Display_Event_Text (_eventno, _message_no, TGameData.Instance.Player_Name);
            while (_ins.Wait_Text_Flag) {
                yield return null;
            }
            if (_actor != null) {
                _actor.Actor_Info.Hiden ();
            }
            TPlayer.Instance.Actor_Info.Hiden ();
        }

        // Event 3 is marked 1 and event 4 is marked -1. Here the flags are written before the text
        // plane is hidden.
        TGameData.Instance.Set_Events_Flag(3, 1);
        TGameData.Instance.Set_Events_Flag(4, -1);
        _ins.Hiden (true);
        TPlayer.Instance.Actor_Info.Hiden ();
    }

    /// <summary>
    /// イベント処理起動処理(自宅モンスター戦)
    /// </summary>
    IEnumerator OnCoroutine_Disp_Event4 () {
        int _eventno = 4;
        TSearch_Ptr.Instance.Hiden ();
        FMapArea.Hiden ();
        TText_Plane _ins = TText_Plane.Instance;

        TPlayer.Instance.Actor_Info.Display_Exclamation_Info ();
        TControl_Plane.Instance.Hiden ();
        // Rows -1 to -6 are scripted actions: actor 1 moves in, the fight, the treasure, the map
        // change, the pot and the cure. -99 is the portrait. After this table, one more line leads
        // into a yes/no menu.
        int[,] _ary = {
            {0,13},     //主人公コメント
            {-1,0},     //ダイヤルが現れる
            {1,14},     //ダイアルコメント
            {0,15},     //主人公コメント
            {-2,0},
            {0,16},     //主人公コメント
            {-3,0},
            {0,21},     //主人公コメント
            {0,17},     //主人公コメント
            {0,18},     //主人公コメント
            {-4,0},
            {7,2},      //宿屋主人コメント
            {-99,10},     //宿屋主人立ち絵
            {7,3},      //宿屋主人コメント
            {-99,0},    //立ち絵解除
            {-5,0},     //宿屋主人疲れる
            {7,4},      //宿屋主人コメント
            {-6,0},
            {7,5},      //宿屋主人コメント
            {7,6},      //宿屋主人コメント
            {7,7},      //宿屋主人コメント
            {-99,11},   //宿屋主人立ち絵
            {7,8}         //宿屋主人コメント
        };

        TActor _actor = null;
        int _cc = _ary.GetLength(0);
        for (int _i=0; _i < _cc;  _i++) {
            int _actor_id = _ary[_i, 0];
            int _message_no = _ary[_i,1];

            // Actor 1 is sent moving, and the player then walks to the map area. Only the player's
            // move is awaited, so the actor's move may still be running when the next row starts.
            if (_actor_id == -1) {
                _ins.Hiden_Text ();
                _actor = TActors.Instance.Get_Actor (1);
                _actor.MoveTo(new Vector3 (-0.96f, 0.00f, 0.0f));

                TPlayer.Instance.MoveTo_Position(FMapArea.transform.position);

                while  (TPlayer.Instance.Wait_MoveTo_End) {
                    yield return null;
                }
            } else if (_actor_id == -2) {
                // Fight 20 with enemy group 10, using the same false, true flags as the inn fight.
                _ins.Hiden_Text ();
                THelper.PlaySound (CombatStart_AudioClip);
                TCameraFilter.Instance.Show_Blur_Radial_Fast_In ();
                yield return new WaitForSeconds (0.5f);

                TAdmin_Enemy _admin_enemy = TGameData.Instance.Get_Admin_Enemys(10);
                TFights_Manger.Instance.Show (20, _admin_enemy.Bgm_No, _admin_enemy.Enemy_No_0, _admin_enemy.Enemy_No_1, _admin_enemy.Enemy_No_2, false, true);
                TCameraFilter.Instance.Show_Blur_Radial_Fast_Out ();

                while  (Wait_Combat_End()) {
                    yield return null;
                }

                //豚君が先制して、戦闘が始まらなかったら、処理を終了する
                if (TFights_Manger.Instance.Win_Status < 0) {
                    // As in the inn fight, leaving here skips everything below, including the menu
                    // and all flag writes.
                    yield break;
                }

                _actor = TActors.Instance.Get_Actor(1);
                _actor.Die ();
            } else if (_actor_id == -3) {
                // Treasure 5 is opened and item 22's count goes up by 1. Map effect 2 plays on the
                // chest after 0.75 s, followed by 0.5 s more.
                THelper.PlaySound (Open_Treasure_AudioClip);
                TMapTreasure _mapTreasure = TMapTreasures.Instance.Get_MapTreasure (5);
                _mapTreasure.Open ();
                TGameData.Instance.Add_Item_CC(22, 1);
                yield return new WaitForSeconds (0.75f);
                Instance.Disp_Map_FX(2, _mapTreasure.transform);
                yield return new WaitForSeconds (0.5f);
            } else if (_actor_id == -4) {
                // Same map-change order as the inn scene, but to map 48 at a different spot,
                // facing direction 0.
                TCircle_Mask.Instance.FaderIn (TPlayer.Instance.Position + new Vector3 (0.0f, 1.28f, 0.0f), 1f);
                yield return new WaitForSeconds (2f);
                TGameData.Instance.MapNo = 48;
                Builder_Map ();
                TPlayer.Instance.Position = new Vector3 (11.36f, 32.8f, 0.0f);
                PlayBgm (0.5f);
                TPlayer.Instance.Init ((int)TGameData.Instance.MapNo == 0);
                TPlayer.Instance.RpgDir = 0;
                TControl_Plane.Instance.Hiden ();
                TControl_Plane.Instance.Set_Rpg_Dir (0);
                TCameraFollow.Instance.Init ();
                TCameraFollow.Instance.Target = TPlayer.Instance.gameObject;
                TStatus_Plane.Instance.Show ();
                TCircle_Mask.Instance.FaderOut (TPlayer.Instance.Position + new Vector3 (0.0f, 1.28f, 0.0f), 1f, true);
                TMapName.Instance.Show (Map_Data.Name);
            } else if (_actor_id == -5) {
                // After the pot animation and 1.25 s, item 22 is set to 0 outright, not reduced by
                // one, so any count held becomes zero.
                TText_Anime_Image.Instance.Show(TText_Anime_Image.TType.Pot);
                yield return new WaitForSeconds (1.25f);
                TGameData.Instance.Set_Item_CC(22, 0);
            } else if (_actor_id == -6) {
                // Map effect 6 plays on actor 8. Poisoning is cleared and the blood overlay hidden
                // only when poisoning is above 0.
                _ins.Hiden_Text ();
                _actor = TActors.Instance.Get_Actor (8);
                Disp_Map_FX(6, _actor.transform);
                if (TGameData.Instance.Poisoning > 0) {
                    TGameData.Instance.Poisoning = 0;
                    TBlood_Image.Instance.Hiden (false);
                }
                yield return new WaitForSeconds (1f);
            } else if (_actor_id == -99) {
                if (_message_no == 0) {
                    _ins.Hiden_Picture ();
                } else {
                    _ins.Display_Picture (_message_no, 1f);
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
                    if (_actor != null) {
                        _actor.Actor_Info.Display_Talk_Info ();
                    }
                }
                _ins.Display_Event_Text (_eventno, _message_no, TGameData.Instance.Player_Name);
                while (_ins.Wait_Text_Flag) {
                    yield return null;
                }
                if (_actor != null) {
                    _actor.Actor_Info.Hiden ();
                }
                TPlayer.Instance.Actor_Info.Hiden ();
            }
        }

        // An extra line is shown outside the table. Its end is checked with Check_Disp_Text_End
        // rather than Wait_Text_Flag, and actor 7's talk info is left up while the menu is open.
        _actor = TActors.Instance.Get_Actor(7);
        _actor.Actor_Info.Display_Talk_Info ();
        _ins.Display_Event_Text (_eventno, 9, TGameData.Instance.Player_Name);
        while  (_ins.Check_Disp_Text_End) {
            yield return null;
        }

        THelper.PlaySound (Talk_Menu_AudioClip);
        // Menu 0 offers menu texts 54 and 55. Wait_Talk_Menu is polled until a choice is made, and
        // Talk_Menu_Ans then holds it.
        _ins.Display_Talk_Menu (0, TText_Datas.Instance.Get_Menu_Text (54), TText_Datas.Instance.Get_Menu_Text(55));

        while (_ins.Wait_Talk_Menu) {
            yield return null;
        }

        _ins.Hiden_Picture ();
        // Answer 0 adds spouse flag 1 and plays a 7-row follow-up. Any other answer plays a 2-row
        // follow-up.
        if (_ins.Talk_Menu_Ans == 0) {
            TGameData.Instance.Add_Spouse_Flag (1);
            _ary = new int[,] {
                {7,11},     //宿屋主人コメント
                {7,22},     //宿屋主人コメント
                {-1,0},     //宿屋主人ゴールドを落とす
                {0,23},     //主人公コメント
                {7,24},     //宿屋主人コメント
                {7,25},     //宿屋主人コメント
                {0,26}      //主人公コメント
            };
        } else {
            _ary = new int[,] {
                {7,10},     //宿屋主人コメント
                {0,24},     //主人公コメント
            };
        }

        // _cc and _actor are reused for the second table, and _actor is reset so the speaker from
        // before the menu is not carried over.
        _cc = _ary.GetLength(0);
        _actor = null;
        for (int _i=0; _i < _cc;  _i++) {
            int _actor_id = _ary[_i, 0];
            int _message_no = _ary[_i,1];

            // Only the first follow-up has a -1 row: map effect 2 on the player, 10 of item 5
            // added, and a 1 s pause.
            if (_actor_id == -1) {
                Disp_Map_FX(2, TPlayer.Instance.transform);
                TGameData.Instance.Add_Item_CC(5, 10);
                yield return new WaitForSeconds (1f);
            } else {
                if (_actor_id == 0) {
                    _actor = null;
                    TPlayer.Instance.Actor_Info.Display_Talk_Info ();
                } else {
                    _actor = TActors.Instance.Get_Actor (_actor_id);
                    if (_actor != null) {
                        _actor.Actor_Info.Display_Talk_Info ();
                    }
                }
                _ins.Display_Event_Text (_eventno, _message_no, TGameData.Instance.Player_Name);
                while (_ins.Wait_Text_Flag) {
                    yield return null;
                }
                if (_actor != null) {
                    _actor.Actor_Info.Hiden ();
                }
                TPlayer.Instance.Actor_Info.Hiden ();
            }
        }

        // These flags are written whichever answer was picked: event 4 set to 1, events 5 and 6
        // set to -1.
        TGameData.Instance.Set_Events_Flag(4, 1);
        TGameData.Instance.Set_Events_Flag(5, -1);
        TGameData.Instance.Set_Events_Flag(6, -1);
        _ins.Hiden (true);
        TPlayer.Instance.Actor_Info.Hiden ();
    }

    /// <summary>
    /// イベント処理起動処理
    /// </summary>
    IEnumerator OnCoroutine_Disp_Event5 () {
        // No exclamation marker is shown and the control plane is not hidden here. The scene opens
        // straight on message 0 and a menu.
        int _eventno = 5;
        TText_Plane _ins = TText_Plane.Instance;

        _ins.Display_Event_Text (_eventno, 0, TGameData.Instance.Player_Name);
        while  (_ins.Check_Disp_Text_End) {
            yield return null;
        }

        THelper.PlaySound (Talk_Menu_AudioClip);
        // Menu 0 offers texts 54 and 49. Only answer 0 plays the scene. Any other answer goes
        // straight to the closing flag write and BGM.
        _ins.Display_Talk_Menu (0, TText_Datas.Instance.Get_Menu_Text (54), TText_Datas.Instance.Get_Menu_Text(49));
        while (_ins.Wait_Talk_Menu) {
            yield return null;
        }

        if (_ins.Talk_Menu_Ans == 0) {
            int[,] _ary = {
                {0,1},      //主人公コメント
                {7,2},      //宿屋主人コメント
                {0,3},      //主人公コメント
                {7,4},      //宿屋主人コメント
                {-1,0},     //IAPフェードアウト、マミミズク
                {-99,3},    //宿屋主人立ち絵
                {7,5},      //宿屋主人立ち絵
                {-99,0},    //立ち絵解除
                {7,6},      //宿屋主人コメント
                {-2,0},     //宿屋主人去る
                {7,7},      //宿屋主人コメント
            };

            TActor _actor = null;
            int _cc = _ary.GetLength(0);
            for (int _i=0; _i < _cc;  _i++) {
                int _actor_id = _ary[_i, 0];
                int _message_no = _ary[_i,1];

                if (_actor_id == -1) {
                    // The mask closes and opens around the player with a 2 s gap. The music then
                    // stops and the owl sound plays.
                    TCircle_Mask.Instance.FaderIn (TPlayer.Instance.Position + new Vector3 (0.0f, 1.28f, 0.0f), 1f);
                    yield return new WaitForSeconds (2f);
                    TCircle_Mask.Instance.FaderOut (TPlayer.Instance.Position + new Vector3 (0.0f, 1.28f, 0.0f), 1f, true);
                    THelper.StopMusic ();
                    THelper.PlaySound (Owl_AudioClip);
                } else if (_actor_id == -2) {
                    // Actor 7 moves down (-1.6 in y) when the player is higher than it, and up
                    // otherwise. It is hidden after 1 s.
                    _actor = TActors.Instance.Get_Actor (7);
                    if (TPlayer.Instance.transform.position.y > _actor.transform.position.y) {
                        _actor.MoveTo(new Vector3 (0.0f, -1.6f, 0.0f));
                    } else {
                        _actor.MoveTo(new Vector3 (0.0f, 1.6f, 0.0f));
                    }
                    yield return new WaitForSeconds (1f);
                    _actor.Hiden ();
                } else if (_actor_id == -99) {
                    if (_message_no == 0) {
                        _ins.Hiden_Picture ();
                    } else {
                        _ins.Display_Picture (_message_no, 1f);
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
                        if (_actor != null) {
                            _actor.Actor_Info.Display_Talk_Info ();
                        }
                    }
                    _ins.Display_Event_Text (_eventno, _message_no, TGameData.Instance.Player_Name);
                    while (_ins.Wait_Text_Flag) {
                        yield return null;
                    }
                    if (_actor != null) {
                        _actor.Actor_Info.Hiden ();
                    }
                    TPlayer.Instance.Actor_Info.Hiden ();
                }
            }
        }

        // Event 5 is set to 1 whether or not the scene played. No later event is marked here.
        TGameData.Instance.Set_Events_Flag(5, 1);
        _ins.Hiden (true);
        TPlayer.Instance.Actor_Info.Hiden ();
        // The BGM restarts at the end. This also covers the music stopped in the -1 row, and it
        // runs after a declined menu as well.
        PlayBgm(0.5f);
    }

    /// <summary>
    /// イベント処理起動処理(宿屋主人死）
    /// </summary>
    IEnumerator OnCoroutine_Disp_Event6 () {
        int _eventno = 6;
        TText_Plane _ins = TText_Plane.Instance;
        // This scene has no action branches, so the last row's -1 goes through the speaker path.
        // Get_Actor(-1) is asked for a speaker and message 5 is shown. If it returns null, only
        // the player's info is hidden.
        int[,] _ary = {
            {0,0},      //主人公コメント
            {7,1},       //宿屋主人コメント
            {7,2},       //宿屋主人コメント
            {0,3},       //主人公コメント
            {7,4},       //宿屋主人コメント
            {-1,5}       //去る
        };

        TActor _actor = null;
        int _cc = _ary.GetLength(0);
        for (int _i=0; _i < _cc;  _i++) {
            int _actor_id = _ary[_i, 0];
            int _message_no = _ary[_i,1];

            if (_actor_id == 0) {
                _actor = null;
                TPlayer.Instance.Actor_Info.Display_Talk_Info ();
            } else {
                _actor = TActors.Instance.Get_Actor (_actor_id);
                if (_actor != null) {
                    _actor.Actor_Info.Display_Talk_Info ();
                }
            }
            _ins.Display_Event_Text (_eventno, _message_no, TGameData.Instance.Player_Name);
            while (_ins.Wait_Text_Flag) {
                yield return null;
            }
            if (_actor != null) {
                _actor.Actor_Info.Hiden ();
            }
            TPlayer.Instance.Actor_Info.Hiden ();
        }

        // Event 6 is marked 1 and event 7 is marked -1 before the text plane closes.
        TGameData.Instance.Set_Events_Flag(6, 1);
        TGameData.Instance.Set_Events_Flag(7, -1);
        _ins.Hiden (true);
        TPlayer.Instance.Actor_Info.Hiden ();
    }
}
