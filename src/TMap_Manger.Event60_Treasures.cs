/*
 * Plays the scripted cutscene for event 60 and handles opening a map treasure chest, both as
 * coroutines on this partial class. The event coroutine runs a table-driven dialogue script and
 * rebuilds the world as map 0. It then drives a hand-built boat sprite along fixed waypoints while
 * the player is hidden, loads map 51 for a group scene, sets event flag 60 and requests the game
 * finish. The treasure coroutine reads FMapTreasure, asks the player to confirm, then grants an
 * arms entry, an item, gold or poison; for certain items it also plays follow-up event text and
 * sets event flags. Both coroutines pace themselves by polling TText_Plane wait flags every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using GameDatas;

public partial class TMap_Manger : MonoBehaviour
{
    enum TGameState {
        None,
        Req_Login,
        Ret_Login,
        Start_Game,
        Retry,
        GameOver,
    }

    /// <summary>
    /// Runs the whole event 60 sequence in a fixed order, with each dialogue step blocking until
    /// the text plane clears its wait flag. As an iterator it does nothing unless driven, for
    /// example by StartCoroutine.
    /// </summary>
    IEnumerator OnCoroutine_Disp_Event60()
    {
        // Event number passed to every Display_Event_Text call here; message numbers pick lines
        // within it.
        int _eventno = 60;

        TText_Plane _ins = TText_Plane.Instance;

        // Boat waypoints in the local space of TActors, one {x, y} pair per row. The boat starts
        // at row 0 and moves through each following row, so 10 rows give 9 segments.
        float[,] _boat_ary = {
            {14.561f,23.536f},
            {15.455f,23.536f},
            {15.455f,22.595f},
            {16.174f,22.595f},
            {16.174f,22.265f},
            {16.82f,22.265f},
            {16.82f,20.041f},
            {17.433f,20.041f},
            {17.433f,19.055f},
            {16.343f,19.055f},
        };

        // Script rows are {actorId, messageNo}. An actorId of -1 runs the actor-9 entrance; -99
        // shows picture messageNo, or hides the picture when it is 0. An actorId of 0 makes the
        // player speak, and any other value makes that actor speak line messageNo.
        // Save_LuFnFn_Flag picks which of the two scripts runs.
        int[,] _ary;
        if (TGameData.Instance.Save_LuFnFn_Flag)
            _ary = new int[,] {
                {0,1},
                {9,2},
                {-1,0},
                {0,3},
                {-99,34},
                {9,4},
                {-99,0},
                {9,5},
                {9,6},
                {9,7},
                {0,8},
                {0,14},
            };
        else 
            _ary = new int[,] {
                {0,9},
                {9,10},
                {-1,0},
                {-99,33},
                {0,11},
                {-99,0},
                {9,12},
                {0,13},
                {0,14},
            };

        GameObject _boat = null;
        SpriteRenderer _boat_spr = null;

        TActor _actor = null;
        // Rows run strictly in order, and each row waits for its text, picture or movement before
        // the next one starts.
        int _cc = _ary.GetLength(0);
        for ( int i = 0; i < _cc; i++ ) {
            int _actor_id = _ary[i,0];
            int _message_no = _ary[i,1];
            // Actor 9 is placed at a fixed position, reset with Init and sent moving, and the
            // script waits until Wait_MoveTo_End drops.
            if ( _actor_id == -1 ) {
                _ins.Hiden_Text();
                TPlayer.Instance.RpgDir = 6;
                _actor = TActors.Instance.Get_Actor( 9 );
                _actor.transform.position = new Vector3( 19.2f, 11.52f, 0f );
                _actor.Init();
                _actor.MoveTo( new Vector3( 1.60f, 0f, 0f ) );
                while ( _actor.Wait_MoveTo_End ) yield return null;
            } else if ( _actor_id == -99 ) {
                if ( _message_no == 0 ) _ins.Hiden_Picture();
                else {
                    // A picture waits on the same Wait_Text_Flag as dialogue does.
                    _ins.Display_Picture( _message_no );
                    while ( _ins.Wait_Text_Flag ) yield return null;
                }
            } else {
                // For actor 0, _actor is cleared so the hide step below only touches the player's
                // info. An actor id that Get_Actor does not resolve still shows the text, just
                // without an actor info panel.
                if ( _actor_id == 0 ) {
                    _actor = null;
                    TPlayer.Instance.Actor_Info.Display_Talk_Info();
                } else {
                    _actor = TActors.Instance.Get_Actor( _actor_id );
                    if ( _actor != null ) {
                        _actor.Actor_Info.Display_Talk_Info();
                    }
                }
                _ins.Display_Event_Text( _eventno, _message_no, TGameData.Instance.Player_Name );
                while ( _ins.Wait_Text_Flag ) yield return null;
                if ( _actor != null ) {
                    _actor.Actor_Info.Hiden();
                }
                // The player's info panel is hidden after every line, whoever spoke.
                TPlayer.Instance.Actor_Info.Hiden();
            }
        }

        _ins.Hiden_Text();

        // Map effect 21 plays on the player; the radial blur then covers the screen for one second
        // while MapNo is switched to 0 and the map is rebuilt.
        Disp_Map_FX(21,TPlayer.Instance.transform);
        yield return new WaitForSeconds(0.5f);

        TPlayer.Instance.Actor_Info.Hiden();

        THelper.PlaySound(Jump_AudioClip);
        TCameraFilter.Instance.Show_Blur_Radial_Fast_In();

        yield return new WaitForSeconds(1f);
        TGameData.Instance.MapNo = 0;
        Builder_Map();

        // The boat is made by hand under TActors, so its localPosition uses the same space as the
        // waypoints. It is drawn at half scale with sorting order 100, and the -180° Y rotation
        // mirrors sprite 1095 horizontally.
        _boat = new GameObject();
        _boat.name = "Boat";
        _boat.transform.parent = TActors.Instance.transform;
        _boat.transform.localScale = Vector3.one * 0.5f;
        _boat_spr = _boat.AddComponent<SpriteRenderer>();
        _boat_spr.sortingLayerName = "Default";
        _boat_spr.sortingOrder = 100;
        _boat_spr.transform.localPosition = new Vector3( _boat_ary[0,0], _boat_ary[0,1], 0f );
        _boat_spr.sprite = TAsset_Data.Instance.Get_Actor_Sprite(1095);
        _boat.transform.localRotation = Quaternion.Euler( 0f, -180f, 0f );

        // The camera follows the boat from here until map 51 is built.
        TCameraFollow.Instance.Init();
        TCameraFollow.Instance.Target = _boat;

        // The player starts 1.28 units above _vec1 and is eased down onto it.
        Vector3 _vec1 = new Vector3( 14.56f, 23.04f, 0f );
        Vector3 _vec0 = _vec1 + new Vector3(0f,1.28f,0f);
        TPlayer.Instance.Position = _vec0;

        PlayBgm( 0.5f );

        // MapNo is 0 at this point, so Init receives true.
        TPlayer.Instance.Init( (int)TGameData.Instance.MapNo == 0 );
        TPlayer.Instance.RpgDir = 0;

        TCameraFilter.Instance.Show_Blur_Radial_Fast_Out();

        // Eases the drop over _t0 = 0.5 s of fixed time: _t1 counts down, and 1 - _t1/_t0 runs
        // from 0 to 1 through easeOutSine. For example, after 0.25 s the raw fraction is 0.5. The
        // loop exits after the step that clamps _t1 to 0, so the last call passes 1 to
        // easeOutSine.
        float _t0 = 0.5f;
        float _t1 = _t0;
        float _t;
        while ( true ) {
            yield return new WaitForFixedUpdate();
            _t1 -= Time.fixedDeltaTime;
            if ( _t1 < 0f ) _t1 = 0f;
            _t = Mathfx.easeOutSine( 0f, 1f, 1f - (_t1/_t0));
            TPlayer.Instance.Position = Vector3.Lerp( _vec0, _vec1, _t );
            if ( _t1 == 0f ) break;
        }

        THelper.PlaySound(Jump1_AudioClip);

        TCameraFilter.Instance.Show_FX_EarthQuake(1.0f);
        yield return new WaitForSeconds(1.0f);
        TMapName.Instance.Show(Map_Data.Name);

        _ins.Display_Event_Text(_eventno, 15, TGameData.Instance.Player_Name);
        while ( _ins.Wait_Text_Flag ) yield return null;

        TPlayer.Instance.Actor_Info.Display_Talk_Info();
        _ins.Display_Event_Text(_eventno, 16, TGameData.Instance.Player_Name);
        while ( _ins.Wait_Text_Flag ) yield return null;

        TPlayer.Instance.Actor_Info.Hiden();

        _ins.Hiden_Text();

        // The player steps up 0.32 units and is then hidden, leaving only the boat moving.
        TPlayer.Instance.MoveTo_Offset(new Vector3( 0, 0.32f,0), 0 );
        while ( TPlayer.Instance.Wait_MoveTo_End ) yield return null;
        TPlayer.Instance.Hiden();

        _ins.Hiden_Text();

        // _old_idx starts at -1 so that the first frame always assigns a sprite.
        int _old_idx = -1;
        // Frame offsets cycled every 250 ms; the direction then adds a base of 0, 3, 6 or 9.
        int[] _spr_index_ary = { 1,0,2,0 };
        int _len = _boat_ary.GetLength(0);
        // One pass per segment, from waypoint i to waypoint i+1.
        for ( int i = 0; i < _len-1; i++ ) {
            // At the start of segment 1, map cell [44,55] gets effect 12, a short quake and sprite
            // 46.
            if ( i == 1 ) {
                Disp_Map_FX(12,TMapCells.Instance.MapCell_Tbl[44,55].transform);
                TCameraFilter.Instance.Show_FX_EarthQuake(0.25f);
                TMapCells.Instance.MapCell_Tbl[44,55].GetComponent<TMapCell>().SprNo = 46;
            }
            if ( i == 3 ) {
                _ins.Display_Event_Text(_eventno, 17, TGameData.Instance.Player_Name);
                THelper.PlaySound(_ins.Wait_Text_AudioClip);
                _t = 2f;
            }
            if ( i == 5 ) {
                _ins.Display_Event_Text(_eventno, 18, TGameData.Instance.Player_Name);
                THelper.PlaySound(_ins.Wait_Text_AudioClip);
                _t = 2f;
            }
            if ( i == 7 ) {
                _ins.Display_Event_Text(_eventno, 19, TGameData.Instance.Player_Name);
                THelper.PlaySound(_ins.Wait_Text_AudioClip);
                _t = 2f;
            }

            Vector3 _from_vex = new Vector3( _boat_ary[i,0], _boat_ary[i,1], 0 );
            Vector3 _to_vex = new Vector3( _boat_ary[i+1,0], _boat_ary[i+1,1], 0 );
            // Movement runs at one unit per second, so a segment's length is also its duration.
            // For example, segment 0 from (14.561, 23.536) to (15.455, 23.536) is 0.894 units long
            // and takes about 0.894 s. Neighbouring waypoints must differ, because a zero length
            // makes the fraction 0/0.
            _t0 = Vector3.Distance( _from_vex, _to_vex );
            _t1 = _t0;

            // Shifts AngleInDeg by -90 and buckets the result: (-45, 45] gives direction 0, (-135,
            // -45] gives 2, (-225, -135] gives 4, and anything else gives 6.
            float _r = TControl_Plane.AngleInDeg( _from_vex, _to_vex ) - 90;
            int _dir;
            if ( _r > -45 && _r <= 45 ) _dir = 0;
            else if ( _r > -135 && _r <= -45 ) _dir = 2;
            else if ( _r > -225 && _r <= -135 ) _dir = 4;
            else _dir = 6;
            // Each frame ticks the text timer, places the boat, picks the frame and yields. The
            // position is set before the countdown, so the frame after _t1 reaches 0 places the
            // boat exactly on _to_vex before the loop breaks.
            while ( true ) {
                if ( _t > 0f ) {
                    _t -= Time.deltaTime;
                    if ( _t < 0f ) _t = 0f;
                    if ( _t == 0f )
                        _ins.Hiden_Text();
                }
                _boat_spr.transform.localPosition = Vector3.Lerp( _from_vex, _to_vex, 1f - (_t1/_t0));

                // The frame comes from real time, not from segment progress. For example, at 600
                // ms, 600/250 = 2 and 2 % 4 = 2, giving offset 2; with direction 2 that becomes
                // index 11.
                int _idx = _spr_index_ary[((int)((Time.realtimeSinceStartup*1000f) / 250) + 0) % 4];
                switch( _dir ) {
                    case 2: _idx += 9; break;
                    case 4: _idx += 0; break;
                    case 6: _idx += 6; break;
                    default: _idx += 3; break;
                }
                // The sprite is only reassigned when the index changes.
                if ( _old_idx != _idx ) {
                    // Indices 9–11 reuse sprites 1095–1097, the direction-6 frames, mirrored by
                    // the Y rotation. The other indices map straight to 1089 + index: for example,
                    // 11 gives 1097 mirrored and 4 gives 1093 unmirrored.
                    if ( _idx >= 9 && _idx <= 11 ) {
                        _boat_spr.sprite = TAsset_Data.Instance.Get_Actor_Sprite(1089+_idx-3);
                        _boat_spr.transform.localRotation = Quaternion.Euler( 0f, -180f, 0f );
                    } else {
                        _boat_spr.sprite = TAsset_Data.Instance.Get_Actor_Sprite(1089+_idx);
                        _boat_spr.transform.localRotation = Quaternion.Euler( 0f, 0f, 0f );
                    }
                    _old_idx = _idx;
                }
                yield return new WaitForEndOfFrame();
                if ( _t1 == 0f ) break;
                _t1 -= Time.deltaTime;
                if ( _t1 < 0f ) _t1 = 0f;
            }
        }

        _ins.Hiden_Text();

        // The circle mask closes on a point 1.28 units above the player, and map 51 is built after
        // the 2 s wait.
        TCircle_Mask.Instance.FaderIn(TPlayer.Instance.Position + new Vector3(0,1.28f,0),1.0f);
        yield return new WaitForSeconds(2f);
        TGameData.Instance.MapNo = 51;
        Builder_Map();

        TPlayer.Instance.Position = new Vector3( 19.36f, 20.32f, 0f );

        // The 12 s minimum for the closing scene is counted in real time from here, before the
        // dialogue; the end of the coroutine waits for whatever remains.
        float _end_time = Time.realtimeSinceStartup+12f;
        THelper.PlayMusic("bgm/AKM024", 0.5f, 0.5f, false );
        // MapNo is 51 here, so Init receives false.
        TPlayer.Instance.Init( (int)TGameData.Instance.MapNo == 0 );
        TPlayer.Instance.RpgDir = 0;

        TCameraFollow.Instance.Init();
        TCameraFollow.Instance.Target = TPlayer.Instance.gameObject;

        TStatus_Plane.Instance.Show();
        TCircle_Mask.Instance.FaderOut(TPlayer.Instance.Position + new Vector3(0,1.28f,0),1.0f,true);
        TMapName.Instance.Show(Map_Data.Name);
        TCameraFilter.Instance.Show_Atmosphere_Snow_8bits( 3.0f );

        // The player starts moving 3.2 units up. Four actors are then placed relative to the
        // player's position at this moment: two level with the player at x ±0.48, and two at y
        // +0.32 with x ±0.24.
        TPlayer.Instance.MoveTo_Offset(new Vector3( 0, 3.20f,0), 4 );
        _actor = TActors.Instance.Get_Actor( 21 );
        _actor.transform.position = TPlayer.Instance.Position + new Vector3( -0.24f, 0.32f, 0 );
        _actor.Move_Type = TActor.TMove_Type.Idle_Down;
        _actor.Init();

        _actor = TActors.Instance.Get_Actor( 34 );
        _actor.transform.position = TPlayer.Instance.Position + new Vector3( -0.48f, 0f, 0 );
        _actor.Init();

        _actor = TActors.Instance.Get_Actor( 35 );
        _actor.transform.position = TPlayer.Instance.Position + new Vector3( 0.48f, 0f, 0 );
        _actor.Init();

        _actor = TActors.Instance.Get_Actor( 36 );
        _actor.transform.position = TPlayer.Instance.Position + new Vector3( 0.24f, 0.32f, 0 );
        _actor.Init();

        // One frame passes after Init before the actors receive MoveTo.
        yield return null;

        TActors.Instance.Get_Actor( 21 ).MoveTo( new Vector3( 0, 3.20f,0) );
        TActors.Instance.Get_Actor( 34 ).MoveTo( new Vector3( 0, 3.20f,0) );
        TActors.Instance.Get_Actor( 35 ).MoveTo( new Vector3( 0, 3.20f,0) );
        TActors.Instance.Get_Actor( 36 ).MoveTo( new Vector3( 0, 3.20f,0) );

        _ary = new int[,] {
            {29,20}, // 女人
            {27,21}, // 船夫
            {22,22}, // 阿龍
            {24,23}, // 阿北
            { 10,24 }, // 森柔
        };

        _cc = _ary.GetLength(0);
        // Unlike the first script, these lines are timed. Each waits only for Check_Disp_Text_End,
        // holds 1 s, hides the panels and text, then pauses another 1 s.
        for ( int i = 0; i < _cc; i++ ) {
            int _actor_id = _ary[i,0];
            int _message_no = _ary[i,1];
            if ( _actor_id == 0 ) {
                _actor = null;
                TPlayer.Instance.Actor_Info.Display_Talk_Info();
            } else {
                _actor = TActors.Instance.Get_Actor( _actor_id );
                if ( _actor != null ) {
                    _actor.Actor_Info.Display_Talk_Info();
                }
            }
            THelper.PlaySound(Noice_Voice_AudioClip);
            _ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
            THelper.PlaySound(_ins.Wait_Text_AudioClip);
            while ( _ins.Check_Disp_Text_End ) yield return null;
            yield return new WaitForSeconds(1f);
            if ( _actor != null ) {
                _actor.Actor_Info.Hiden();
            }
            TPlayer.Instance.Actor_Info.Hiden();
            _ins.Hiden_Text();
            yield return new WaitForSeconds(1f);
        }

        _ins.Hiden_Text();

        while ( _end_time > Time.realtimeSinceStartup ) yield return null;
        // Event 60 is marked done only after the 12 s minimum; then the curtain fades in with
        // "GameStaff" and the client requests the game finish.
        TGameData.Instance.Set_Events_Flag(60,1);
        TCurtainScript.Instance.FaderIn("GameStaff",1f,true);
        TLoadGame_Client.Instance.Req_Finish_Game();
    }

    /// <summary>
    /// Plays the search sound and starts the treasure coroutine, which reads FMapTreasure
    /// throughout, so that field must already hold the chest being opened.
    /// </summary>
    private void Disp_Map_Treasure()
    {
        THelper.PlaySound( Search_Info_AudioClip );
        StartCoroutine( OnCoroutine_Open_Treasure() );
    }

    IEnumerator OnCoroutine_Open_Treasure()
    {
        TText_Plane _ins = TText_Plane.Instance;
        TPlayer.Instance.Actor_Info.Display_Talk_Info();
        if ( TGameData.Instance.Get_MapTreasure_Opened( FMapTreasure.Id )) {
            _ins.Display_Info_Text(6, TGameData.Instance.Player_Name);
            while ( _ins.Wait_Text_Flag ) yield return null;
        } else {
            _ins.Display_Info_Text(5, TGameData.Instance.Player_Name);
            while ( _ins.Check_Disp_Text_End ) yield return null;

            THelper.PlaySound( Talk_Menu_AudioClip );
            // The options are menu texts 51 and 49, and Talk_Menu_Ans 0 is the first. Any other
            // answer skips straight to the closing hide.
            _ins.Display_Talk_Menu(0, TText_Datas.Instance.Get_Menu_Text(51), TText_Datas.Instance.Get_Menu_Text(49));
            while ( _ins.Wait_Talk_Menu ) yield return null;
            if ( _ins.Talk_Menu_Ans == 0 ) {
                THelper.PlaySound( Open_Treasure_AudioClip );
                // The contents are read only after Open() has been called.
                FMapTreasure.Open();
                _ins.Hiden_Text();
                yield return new WaitForSeconds(0.75f);
                if ( FMapTreasure.Get_Item > 0 ) {
                    Instance.Disp_Map_FX(2,FMapTreasure.transform);
                    yield return new WaitForSeconds(0.5f);
                    // Values of 100 and above are arms ids offset by 100, so 103 grants arms 3;
                    // values below 100 are item ids.
                    if ( FMapTreasure.Get_Item >= 100 ) {
                        TPlayer.Instance.Actor_Info.Display_Talk_Info();
                        _ins.Display_Info_Text(7, TGameData.Instance.Player_Name, TText_Datas.Instance.Get_Arms_Name(FMapTreasure.Get_Item-100) );
                        TGameData.Instance.Add_Arms_CC(FMapTreasure.Get_Item-100,1);
                        while ( _ins.Wait_Text_Flag ) yield return null;
                        TPlayer.Instance.Actor_Info.Hiden();
                    } else {
                        _ins.Display_Info_Text(7, TGameData.Instance.Player_Name, TText_Datas.Instance.Get_Item_Name(FMapTreasure.Get_Item));
                        TGameData.Instance.Add_Item_CC(FMapTreasure.Get_Item,1);
                        while ( _ins.Wait_Text_Flag ) yield return null;
                        // Some items trigger follow-up story text after being added; _cc counts
                        // how many pieces of that item's set the player now holds.
                        int _event_no = 0;
                        int _cc = 0;
                        if ( FMapTreasure.Get_Item == 27 || FMapTreasure.Get_Item == 28 || FMapTreasure.Get_Item == 29 ) {
                            TPlayer.Instance.Actor_Info.Display_Talk_Info();
                            if ( FMapTreasure.Get_Item == 27 ) _event_no = 32;
                            if ( FMapTreasure.Get_Item == 28 ) _event_no = 33;
                            if ( FMapTreasure.Get_Item == 29 ) _event_no = 34;
                            if ( TGameData.Instance.Get_Item_CC(27) > 0 ) _cc += 1;
                            if ( TGameData.Instance.Get_Item_CC(28) > 0 ) _cc += 1;
                            if ( TGameData.Instance.Get_Item_CC(29) > 0 ) _cc += 1;
                            _ins.Display_Event_Text(_event_no, 1, TGameData.Instance.Player_Name);
                            while ( _ins.Wait_Text_Flag ) yield return null;
                            if ( TGameData.Instance.Get_Events_Flag( 31 ) == 1 ) {
                                if ( _cc == 1 ) {
                                    _ins.Display_Event_Text(_event_no, 2, TGameData.Instance.Player_Name);
                                } else if ( _cc == 2 ) {
                                    _ins.Display_Event_Text(_event_no, 3, TGameData.Instance.Player_Name);
                                } else {
                                    _ins.Display_Event_Text(_event_no, 4, TGameData.Instance.Player_Name);
                                }
                                while ( _ins.Wait_Text_Flag ) yield return null;
                                TGameData.Instance.Set_Events_Flag( _event_no, 1 );
                            }
                            TPlayer.Instance.Actor_Info.Hiden();
                        } else if ( FMapTreasure.Get_Item == 14 || FMapTreasure.Get_Item == 15 || FMapTreasure.Get_Item == 16 ) {
                            TPlayer.Instance.Actor_Info.Display_Talk_Info();
                            // Items 14, 15 and 16 follow the same pattern with events 41–43, gated
                            // by event 40; the last-count branch also sets flag 44 to -1.
                            if ( FMapTreasure.Get_Item == 14 ) _event_no = 41;
                            if ( FMapTreasure.Get_Item == 15 ) _event_no = 42;
                            if ( FMapTreasure.Get_Item == 16 ) _event_no = 43;
                            if ( TGameData.Instance.Get_Item_CC(14) > 0 ) _cc += 1;
                            if ( TGameData.Instance.Get_Item_CC(15) > 0 ) _cc += 1;
                            if ( TGameData.Instance.Get_Item_CC(16) > 0 ) _cc += 1;
                            _ins.Display_Event_Text(_event_no, 1, TGameData.Instance.Player_Name);
                            while ( _ins.Wait_Text_Flag ) yield return null;
                            if ( TGameData.Instance.Get_Events_Flag( 40 ) == 1 ) {
                                if ( _cc == 1 ) {
                                    _ins.Display_Event_Text(_event_no, 2, TGameData.Instance.Player_Name);
                                } else if ( _cc == 2 ) {
                                    _ins.Display_Event_Text(_event_no, 3, TGameData.Instance.Player_Name);
                                } else {
                                    _ins.Display_Event_Text(_event_no, 4, TGameData.Instance.Player_Name);
                                    TGameData.Instance.Set_Events_Flag( 44, -1 );
                                }
                                while ( _ins.Wait_Text_Flag ) yield return null;
                                TGameData.Instance.Set_Events_Flag( _event_no, 1 );
                            }
                            TPlayer.Instance.Actor_Info.Hiden();
                        } else if ( FMapTreasure.Get_Item == 19 ) { // 遺稿二
                            _event_no = 36;
                            TPlayer.Instance.Actor_Info.Display_Talk_Info();
                            _ins.Display_Event_Text(_event_no, 1, TGameData.Instance.Player_Name);
                            while ( _ins.Wait_Text_Flag ) yield return null;
                            TGameData.Instance.Set_Events_Flag(36, 1);
                            if ( TGameData.Instance.Get_Events_Flag(35) == 1 ) {
                                if ( TGameData.Instance.Get_Item_CC(12) == 0 ) {
                                    _ins.Display_Event_Text(_event_no, 2, TGameData.Instance.Player_Name);
                                    while ( _ins.Wait_Text_Flag ) yield return null;
                                } else {
                                    _ins.Display_Event_Text(_event_no, 3, TGameData.Instance.Player_Name);
                                    while ( _ins.Wait_Text_Flag ) yield return null;
                                    TGameData.Instance.Set_Events_Flag(38, -1);
                                }
                            }
                            TPlayer.Instance.Actor_Info.Hiden();
                        } else if ( FMapTreasure.Get_Item == 12 ) { // 遺稿一
                            _event_no = 37;
                            TPlayer.Instance.Actor_Info.Display_Talk_Info();
                            _ins.Display_Event_Text(_event_no, 1, TGameData.Instance.Player_Name);
                            while ( _ins.Wait_Text_Flag ) yield return null;
                            TGameData.Instance.Set_Events_Flag(37, 1);
                            if ( TGameData.Instance.Get_Events_Flag(35) == 1 ) {
                                if ( TGameData.Instance.Get_Item_CC(19) == 0 ) {
                                    _ins.Display_Event_Text(_event_no, 2, TGameData.Instance.Player_Name);
                                    while ( _ins.Wait_Text_Flag ) yield return null;
                                } else {
                                    _ins.Display_Event_Text(_event_no, 3, TGameData.Instance.Player_Name);
                                    while ( _ins.Wait_Text_Flag ) yield return null;
                                    TGameData.Instance.Set_Events_Flag(38, -1);
                                }
                            }
                            TPlayer.Instance.Actor_Info.Hiden();
                        } else if ( FMapTreasure.Get_Item == 13 ) { // 密令
                            // Item 13 plays three lines, then sets flag 47 to 1 and flag 48 to -1.
                            _event_no = 47;
                            TPlayer.Instance.Actor_Info.Display_Talk_Info();
                            _ins.Display_Event_Text(_event_no, 1, TGameData.Instance.Player_Name);
                            while ( _ins.Wait_Text_Flag ) yield return null;
                            _ins.Display_Event_Text(_event_no, 2, TGameData.Instance.Player_Name);
                            while ( _ins.Wait_Text_Flag ) yield return null;
                            _ins.Display_Event_Text(_event_no, 3, TGameData.Instance.Player_Name);
                            while ( _ins.Wait_Text_Flag ) yield return null;
                            TGameData.Instance.Set_Events_Flag(47, 1);
                            TGameData.Instance.Set_Events_Flag(48, -1);
                            TPlayer.Instance.Actor_Info.Hiden();
                        } else if ( FMapTreasure.Get_Item == 11 ) { // 骰子
                            // Item 11 first runs a 3 s funk filter and sound, then plays five
                            // lines, and sets flag 56 to 1 and flag 57 to -1.
                            _ins.Hiden_Text();
                            _event_no = 56;
                            TPlayer.Instance.Actor_Info.Display_Talk_Info();
                            TCameraFilter.Instance.Show_FX_Funk(3.0f);

                            THelper.PlaySound(Event55_0_AudioClip);
                            yield return new WaitForSeconds(3.0f);

                            _ins.Display_Event_Text(_event_no, 1, TGameData.Instance.Player_Name);
                            while ( _ins.Wait_Text_Flag ) yield return null;
                            _ins.Display_Event_Text(_event_no, 2, TGameData.Instance.Player_Name);
                            while ( _ins.Wait_Text_Flag ) yield return null;
                            _ins.Display_Event_Text(_event_no, 3, TGameData.Instance.Player_Name);
                            while ( _ins.Wait_Text_Flag ) yield return null;
                            _ins.Display_Event_Text(_event_no, 4, TGameData.Instance.Player_Name);
                            while ( _ins.Wait_Text_Flag ) yield return null;
                            _ins.Display_Event_Text(_event_no, 5, TGameData.Instance.Player_Name);
                            while ( _ins.Wait_Text_Flag ) yield return null;
                            TGameData.Instance.Set_Events_Flag(56, 1);
                            TGameData.Instance.Set_Events_Flag(57, -1);
                            TPlayer.Instance.Actor_Info.Hiden();
                        }
                    }
                } else if ( FMapTreasure.Get_Gold > 0 ) {
                    // Gold is added and the status panel refreshed while the text is still
                    // showing.
                    Instance.Disp_Map_FX(3,FMapTreasure.transform);
                    yield return new WaitForSeconds(0.5f);
                    _ins.Display_Info_Text(8, TGameData.Instance.Player_Name, FMapTreasure.Get_Gold.ToString());
                    TGameData.Instance.Gold += FMapTreasure.Get_Gold;
                    TStatus_Plane.Instance.Update_Gold();
                    while ( _ins.Wait_Text_Flag ) yield return null;
                } else if ( FMapTreasure.Get_Poisoning > 0 ) {
                    Instance.Disp_Map_FX(4,FMapTreasure.transform);
                    yield return new WaitForSeconds(0.5f);
                    _ins.Display_Info_Text(9, TGameData.Instance.Player_Name);
                    // Poisoning is assigned the chest's value rather than added to the current
                    // one.
                    TGameData.Instance.Poisoning = FMapTreasure.Get_Poisoning;
                    TBlood_Image.Instance.Show();
                    while ( _ins.Wait_Text_Flag ) yield return null;
                } else {
                    _ins.Display_Info_Text(10, TGameData.Instance.Player_Name);
                    while ( _ins.Wait_Text_Flag ) yield return null;
                }
            }
        }
        // Runs on every path, including an already-opened chest and a declined menu.
        _ins.Hiden(true);
        TPlayer.Instance.Actor_Info.Hiden();
    }
}
