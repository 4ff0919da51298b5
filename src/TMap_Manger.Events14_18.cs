/*
 * Plays scripted dialog scenes for events 14 to 18 and one map event, each as a Unity coroutine on
 * the map manager. Every scene walks a table of {actor id, message no} rows. Id 0 speaks as the
 * player, a positive id speaks as that actor from TActors, and a negative id triggers a one-off
 * step whose meaning differs from table to table. Each dialog row shows the speaker's name panel,
 * shows the event text and polls TText_Plane until Wait_Text_Flag clears. Progress is kept in
 * TGameData event flags: event 14 marks flag 14, and events 15, 16 and 18 set their own flag to 1
 * and the next flag to -1, while event 17 does so only in its longer table.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;

public partial class TMap_Manger : MonoBehaviour
{
    /// <summary>
    /// Sets its flags, plays the opening table and then a two-choice menu. Answer 0 with at least
    /// 500 gold runs the purchase table and goes on to a spouse check. Answer 0 with less gold, or
    /// any other answer, ends the event after a short exchange. After a purchase, Is_Spouse(0)
    /// chooses between a farewell table and a second menu. That menu can add party member 3 and
    /// move the player to map 2 and then to map 10.
    /// </summary>
    private IEnumerator OnCoroutine_Disp_Event14()
    {
        //ジャーナルの存在ファグを立てる
        TGameData.Instance.Set_Events_Flag(14, -1);

        //エンディングでジャーナルを見ていないなら、立てる
        if (TGameData.Instance.Get_Events_Flag(15) == 0)
        {
            // Flag 15 is only changed while it is still 0, so a 1 written by event 15 survives.
            // During the purchase, a 1 here is what makes flag 16 get set to -1.
            TGameData.Instance.Set_Events_Flag(15, -1);
        }

        // FMapArea is a field, not a local. The area fetched here is the one that events 16, 17
        // and 18 hide and that 16 and 18 use as a move target. Those methods dereference it with
        // no null check, so it must be assigned before they run.
        FMapArea = TMapAreas.Instance.Get_MapArea(1);
        if (FMapArea != null) { FMapArea.Hiden(); }

        // Every message number in the tables below is looked up under this event number, including
        // the fixed messages 2 and 11 shown before the menus.
        int _eventno = 14;
        TSearch_Ptr.Instance.Hiden();
        TText_Plane _ins = TText_Plane.Instance;
        //イベント中にBGMも変わるのでここで定義しない
        int[,] _ary = new int[,]{
			{9,0},{-1,0},{0,27},{9,28},{-99,16},{10,1}  //{-99,16}は女王エンドのCG
		,{-99,0}};

        // _actor is declared outside the loops and reused, so each dialog row must reset it. In
        // this first table, -1 is a scripted player walk and -99 is a picture step: message 0
        // hides the picture, any other value shows it. Traced rows: actor 9 says 0, the player
        // walks, the player says 27, actor 9 says 28, picture 16 shows, actor 10 says 1, and the
        // picture is hidden.
        TActor _actor = null;
        // GetLength(0) counts rows, not elements, so this table gives 7 and not 14.
        int _cc = _ary.GetLength(0);
        for (int i = 0; i < _cc; i++)
        {
            int _actor_id = _ary[i, 0];
            int _message_no = _ary[i, 1];
            if (_actor_id == -1)
            {
                //プレイヤーの移動

                //イベントメールの非表示
                _ins.Hiden_Text();
                // MoveTo_Position only starts the walk. Polling Wait_MoveTo_End every frame keeps
                // the next row from playing until the player arrives.
                TPlayer.Instance.MoveTo_Position(new Vector3(18.764f, 19.142f, 0.0f));
                while (TPlayer.Instance.Wait_MoveTo_End) { yield return null; }
            }
            else if (_actor_id == -99)
            {
                //CGの表示モードの場合

                if (_message_no == 0)
                {
                    // Message 0 in a -99 row means hide, so this table closes with the picture
                    // removed before the menu.
                    _ins.Hiden_Picture();
                }
                else
                {
                    //BGMの演奏
                    THelper.PlayMusic("bgm/sad");

                    //イベントメールの非表示
                    _ins.Hiden_Text();
                    // For -99 rows the message column is the picture number. The same
                    // Wait_Text_Flag poll as text rows holds the coroutine until TText_Plane
                    // clears it.
                    _ins.Display_Picture(_message_no);

                    while (_ins.Wait_Text_Flag) { yield return null; }
                }
            }
            else
            {
                //Actor_Infoの名前表示とイベントメールの表示
                //プレイヤー
                if (_actor_id == 0)
                {
                    // Setting _actor to null matters because the hide step after the text only
                    // hides a non-null actor. Without it, the previous speaker's panel would be
                    // hidden again and the player row would depend on old state.
                    _actor = null;
                    TPlayer.Instance.Actor_Info.Display_Talk_Info();
                }
                else
                {
                    // Get_Actor may return null. The text still plays with no name panel shown,
                    // and the hide step is skipped.
                    _actor = TActors.Instance.Get_Actor(_actor_id);
                    if (_actor != null) { _actor.Actor_Info.Display_Talk_Info(); }
                }

                // Player_Name is passed as the extra argument of every event text in this method.
                _ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
                while (_ins.Wait_Text_Flag) { yield return null; }

                if (_actor != null) { _actor.Actor_Info.Hiden(); }
                // Both panels are hidden after every line, so each row starts with no name shown.
                TPlayer.Instance.Actor_Info.Hiden();
            }
        }

        _ins.Display_Event_Text(_eventno, 2, TGameData.Instance.Player_Name);
        // This line waits on Check_Disp_Text_End instead of Wait_Text_Flag before the menu opens,
        // a different wait from the table rows.
        while (_ins.Check_Disp_Text_End) { yield return null; }

        //固定メニューの表示
        _ins.Display_Talk_Menu(0,
        TText_Datas.Instance.Get_Menu_Text(54), TText_Datas.Instance.Get_Menu_Text(55));

        // Talk_Menu_Ans is read only after Wait_Talk_Menu clears. Answer 0 is the first option,
        // built from menu text 54.
        while (_ins.Wait_Talk_Menu) { yield return null; }
        // Hiden_Picture is called once the menu closes, whichever answer was chosen.
        _ins.Hiden_Picture();

        //500円払って、ここにいる理由を話す
        if (_ins.Talk_Menu_Ans == 0)
        {
            //所持金のチェック
            if (TGameData.Instance.Gold >= 500)
            {
                _ary = new int[,]{
				{0,3},{-1,0},{0,4},{10,5},{9,6},{9,7},{0,8},{9,9}
			,{-2,0},{10,10}};

                _cc = _ary.GetLength(0);
                for (int i = 0; i < _cc; i++)
                {
                    int _actor_id = _ary[i, 0];
                    int _message_no = _ary[i, 1];
                    if (_actor_id == -1)
                    {
                        //イベントメールの非表示
                        _ins.Hiden_Text();
                        //ジャーナルを見ているなら、女王のセリフを飛ばす
                        if (TGameData.Instance.Get_Events_Flag(15) == 1)
                        {
                            // Flag 16 is opened only when flag 15 already reads 1. Otherwise it is
                            // left as is.
                            TGameData.Instance.Set_Events_Flag(16, -1);
                        }
                        //ジャーナルを購入
                        TGameData.Instance.Set_Events_Flag(14, 1);

                        // The 500 is taken only inside the Gold >= 500 branch, so with for example
                        // 620 gold the player ends with 120 and the total never drops below 0
                        // here.
                        Disp_Map_FX(3, TPlayer.Instance.transform);
                        TGameData.Instance.Gold -= 500;
                        // Update_Gold is called right after the subtraction so the status panel
                        // shows the new amount before the one-second pause.
                        TStatus_Plane.Instance.Update_Gold();
                        yield return new WaitForSeconds(1.0f);
                    }
                    else if (_actor_id == -2)
                    {
                        // In this table -2 means actor 9 leaves. The actor is fetched and used
                        // without a null check. A fixed 2-second wait follows the MoveTo instead
                        // of polling, then the actor is hidden.
                        _actor = TActors.Instance.Get_Actor(9);
                        _actor.MoveTo(new Vector3(-3.2f, 0.0f, 0.0f));
                        yield return new WaitForSeconds(2.0f);
                        _actor.Hiden();
                    }
                    else
                    {
                        //Actor_Infoの名前表示とイベントメールの表示
                        //プレイヤー
                        if (_actor_id == 0)
                        {
                            _actor = null;
                            TPlayer.Instance.Actor_Info.Display_Talk_Info();
                        }
                        else
                        {
                            _actor = TActors.Instance.Get_Actor(_actor_id);
                            if (_actor != null) { _actor.Actor_Info.Display_Talk_Info(); }
                        }

                        _ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
                        while (_ins.Wait_Text_Flag) { yield return null; }

                        if (_actor != null) { _actor.Actor_Info.Hiden(); }
                        TPlayer.Instance.Actor_Info.Hiden();
                    }
                }
            }
            else
            {
                // Not enough gold: four lines play and the event ends. Nothing is taken, and only
                // the flags written at the start stay changed.
                _ary = new int[,]{
				{0,19},{0,20},{10,21},{0,22}};

                _cc = _ary.GetLength(0);
                for (int i = 0; i < _cc; i++)
                {
                    int _actor_id = _ary[i, 0];
                    int _message_no = _ary[i, 1];
                    //Actor_Infoの名前表示とイベントメールの表示
                    //プレイヤー
                    if (_actor_id == 0)
                    {
                        _actor = null;
                        TPlayer.Instance.Actor_Info.Display_Talk_Info();
                    }
                    else
                    {
                        _actor = TActors.Instance.Get_Actor(_actor_id);
                        if (_actor != null) { _actor.Actor_Info.Display_Talk_Info(); }
                    }

                    _ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
                    while (_ins.Wait_Text_Flag) { yield return null; }

                    if (_actor != null) { _actor.Actor_Info.Hiden(); }
                    TPlayer.Instance.Actor_Info.Hiden();
                }

                // Hiden(true) closes the text plane. PlayBgm(0.5f) follows because the picture
                // step switched the music to bgm/sad.
                _ins.Hiden(true);
                TPlayer.Instance.Actor_Info.Hiden();

                //BGMの演奏
                PlayBgm(0.5f);

                yield break;
            }
        }
        else
        {
            // Any answer other than 0 ends the event with the same closing steps as the low-gold
            // path.
            _ins.Hiden(true);
            TPlayer.Instance.Actor_Info.Hiden();

            //BGMの演奏
            PlayBgm(0.5f);

            yield break;
        }

        //参加しているシリーズのフラグの判断
        //奴隷育成シミュで伴侶がいるならば
        if (TGameData.Instance.Is_Spouse(0))
        {
            // Spouse path: actor 10 says 30, 31 and 32, and the -1 row then sends actor 10 away.
            _ary = new int[,]{
                {10,30},{10,31},{10,32},{-1,0}};

            _cc = _ary.GetLength(0);
            for (int i = 0; i < _cc; i++)
            {
                int _actor_id = _ary[i, 0];
                int _message_no = _ary[i, 1];
                if (_actor_id == -1)
                {
                    // Here -1 moves actor 10 by the given vector and hides it after 2 seconds. It
                    // is not a player walk as in the opening table.
                    _actor = TActors.Instance.Get_Actor(10);
                    _actor.MoveTo(new Vector3(3.2f, 0.0f, 0.0f));
                    yield return new WaitForSeconds(2.0f);
                    _actor.Hiden();
                }
                else
                {
                    //Actor_Infoの名前表示とイベントメールの表示
                    //プレイヤー
                    if (_actor_id == 0)
                    {
                        _actor = null;
                        TPlayer.Instance.Actor_Info.Display_Talk_Info();
                    }
                    else
                    {
                        _actor = TActors.Instance.Get_Actor(_actor_id);
                        if (_actor != null) { _actor.Actor_Info.Display_Talk_Info(); }
                    }

                    _ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
                    while (_ins.Wait_Text_Flag) { yield return null; }

                    if (_actor != null) { _actor.Actor_Info.Hiden(); }
                    TPlayer.Instance.Actor_Info.Hiden();
                }
            }

            _ins.Hiden(true);
            TPlayer.Instance.Actor_Info.Hiden();

            //BGMの演奏
            PlayBgm(0.5f);

            yield break;
        }
        else
        {
            //健常者なら
            _ins.Display_Event_Text(_eventno, 11, TGameData.Instance.Player_Name);
            // Message 11 uses the same Check_Disp_Text_End wait as message 2, before the same
            // two-option menu opens.
            while (_ins.Check_Disp_Text_End) { yield return null; }

            //固定メニューの表示
            _ins.Display_Talk_Menu(0,
            TText_Datas.Instance.Get_Menu_Text(54), TText_Datas.Instance.Get_Menu_Text(55));

            while (_ins.Wait_Talk_Menu) { yield return null; }

            //冒険に付き合う
            if (_ins.Talk_Menu_Ans == 0)
            {
                // Rows traced: actor 10 says 14 and 15, then -1 changes to map 2. Player and actor
                // 23 lines follow, and -2 gives an item. More lines lead to -3, which changes to
                // map 10, and the player says 25 last.
                _ary = new int[,]{
                    {10,14},{10,15},{-1,0}
                    ,{0,29},{0,16},{23,17},{23,18},{-2,0}
                    ,{0,26},{0,23},{23,24},{-3,0},{0,25}
                };

                //パーティマークを付ける
                Vector3 _rpg_vec = TPlayer.Instance.transform.position;
                // _rpg_vec keeps the player's position from before any map change, so the -3 row
                // can put the player back there. Party flag 3 is added as soon as answer 0 is
                // chosen, before the table plays.
                TGameData.Instance.Add_Spouse_Flag(3);

                _cc = _ary.GetLength(0);
                for (int i = 0; i < _cc; i++)
                {
                    int _actor_id = _ary[i, 0];
                    int _message_no = _ary[i, 1];
                    if (_actor_id == -1)
                    {
                        // Map change order: hide the controls and start a 1-second circle fade
                        // centred 1.28 units above the player. The 2-second wait lets the fade
                        // finish before the map is rebuilt underneath it.
                        TControl_Plane.Instance.Hiden();
                        TCircle_Mask.Instance.FaderIn(TPlayer.Instance.Position + new Vector3(0.0f, 1.28f, 0.0f), 1.0f);
                        yield return new WaitForSeconds(2.0f);

                        // MapNo is written first, then Builder_Map runs, then the player is placed
                        // and Init reads MapNo.
                        TGameData.Instance.MapNo = 2;
                        Builder_Map();

                        TPlayer.Instance.Position = new Vector3(28.0f, 19.36f, 0.0f);
                        //BGMの演奏
                        PlayBgm(0.5f);
                        // Init receives MapNo == 0, which is false here because MapNo was just set
                        // to 2.
                        TPlayer.Instance.Init(TGameData.Instance.MapNo == 0);
                        TPlayer.Instance.RpgDir = 0;

                        TControl_Plane.Instance.Hiden();

                        // The camera is re-initialised and given the player as its target before
                        // the fade-out starts, so the fade-out is centred on the new position.
                        TCameraFollow.Instance.Init();
                        TCameraFollow.Instance.Target = TPlayer.Instance.gameObject;
                        TStatus_Plane.Instance.Show();
                        TCircle_Mask.Instance.FaderOut(TPlayer.Instance.Position + new Vector3(0.0f, 1.28f, 0.0f), 1.0f, true);
                        TMapName.Instance.Show(Map_Data.Name);
                    }
                    else if (_actor_id == -2)
                    {
                        // In this table -2 shows effect 2 on the player and adds one of item 24,
                        // then pauses for one second.
                        _ins.Hiden_Text();
                        Disp_Map_FX(2, TPlayer.Instance.transform);
                        TGameData.Instance.Add_Item_CC(24, 1);
                        yield return new WaitForSeconds(1.0f);
                    }
                    else if (_actor_id == -3)
                    {
                        TControl_Plane.Instance.Hiden();
                        TCircle_Mask.Instance.FaderIn(TPlayer.Instance.Position + new Vector3(0.0f, 1.28f, 0.0f), 1.0f);
                        yield return new WaitForSeconds(2.0f);

                        TGameData.Instance.MapNo = 10;
                        Builder_Map();

                        // Unlike the -1 row, this change puts the player back at _rpg_vec and not
                        // at a fixed point. Init again gets false, since MapNo is 10.
                        TPlayer.Instance.Position = _rpg_vec;
                        //BGMの演奏
                        PlayBgm(0.5f);
                        TPlayer.Instance.Init(TGameData.Instance.MapNo == 0);
                        TPlayer.Instance.RpgDir = 0;

                        TControl_Plane.Instance.Hiden();

                        TCameraFollow.Instance.Init();
                        TCameraFollow.Instance.Target = TPlayer.Instance.gameObject;
                        TStatus_Plane.Instance.Show();
                        TCircle_Mask.Instance.FaderOut(TPlayer.Instance.Position + new Vector3(0.0f, 1.28f, 0.0f), 1.0f, true);
                        TMapName.Instance.Show(Map_Data.Name);
                    }
                    else
                    {
                        //Actor_Infoの名前表示とイベントメールの表示
                        //プレイヤー
                        if (_actor_id == 0)
                        {
                            _actor = null;
                            TPlayer.Instance.Actor_Info.Display_Talk_Info();
                        }
                        else
                        {
                            _actor = TActors.Instance.Get_Actor(_actor_id);
                            if (_actor != null) { _actor.Actor_Info.Display_Talk_Info(); }
                        }

                        _ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
                        while (_ins.Wait_Text_Flag) { yield return null; }

                        if (_actor != null) { _actor.Actor_Info.Hiden(); }
                        TPlayer.Instance.Actor_Info.Hiden();
                    }
                }
            }
            else
            {
                // Refusal path: actor 10 says 12, 13 and 32, then leaves the same way as in the
                // spouse path.
                _ary = new int[,]{
				{10,12},{10,13},{10,32},{-1,0}};

                _cc = _ary.GetLength(0);
                for (int i = 0; i < _cc; i++)
                {
                    int _actor_id = _ary[i, 0];
                    int _message_no = _ary[i, 1];
                    if (_actor_id == -1)
                    {
                        _actor = TActors.Instance.Get_Actor(10);
                        _actor.MoveTo(new Vector3(3.2f, 0.0f, 0.0f));
                        yield return new WaitForSeconds(2.0f);
                        _actor.Hiden();
                    }
                    else
                    {
                        //Actor_Infoの名前表示とイベントメールの表示
                        //プレイヤー
                        if (_actor_id == 0)
                        {
                            _actor = null;
                            TPlayer.Instance.Actor_Info.Display_Talk_Info();
                        }
                        else
                        {
                            _actor = TActors.Instance.Get_Actor(_actor_id);
                            if (_actor != null) { _actor.Actor_Info.Display_Talk_Info(); }
                        }

                        _ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
                        while (_ins.Wait_Text_Flag) { yield return null; }

                        if (_actor != null) { _actor.Actor_Info.Hiden(); }
                        TPlayer.Instance.Actor_Info.Hiden();
                    }
                }
            }

            // Both menu answers of the non-spouse path reach this closing, including after the two
            // map changes.
            _ins.Hiden(true);
            TPlayer.Instance.Actor_Info.Hiden();

            //BGMの演奏
            PlayBgm(0.5f);

            yield break;
        }
    }

    /// <summary>
    /// Plays four fixed lines, then closes the text plane and marks flag 15 as 1 and flag 16 as -1.
    /// The flag writes come only after the last line has been waited on.
    /// </summary>
    private IEnumerator OnCoroutine_Disp_Event15()
    {
        int _eventno = 15;
        TText_Plane _ins = TText_Plane.Instance;
        // Any text still on screen is cleared before the first row, since this event does not hide
        // a map area or move anyone.
        _ins.Hiden_Text();

        int[,] _ary = new int[,]{
			{2,1},{0,2},{2,3},{2,4}
		};

        TActor _actor = null;
        int _cc = _ary.GetLength(0);
        for (int i = 0; i < _cc; i++)
        {
            int _actor_id = _ary[i, 0];
            int _message_no = _ary[i, 1];
            //Actor_Infoの名前表示とイベントメールの表示
            //プレイヤー
            if (_actor_id == 0)
            {
                _actor = null;
                TPlayer.Instance.Actor_Info.Display_Talk_Info();
            }
            else
            {
                _actor = TActors.Instance.Get_Actor(_actor_id);
                if (_actor != null) { _actor.Actor_Info.Display_Talk_Info(); }
            }

            _ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
            while (_ins.Wait_Text_Flag) { yield return null; }

            if (_actor != null) { _actor.Actor_Info.Hiden(); }
            TPlayer.Instance.Actor_Info.Hiden();
        }

        _ins.Hiden(true);
        TPlayer.Instance.Actor_Info.Hiden();

        // Event 14 reads this 1 and then opens flag 16 during the purchase. Writing -1 to flag 16
        // here opens it directly as well.
        TGameData.Instance.Set_Events_Flag(15, 1);
        TGameData.Instance.Set_Events_Flag(16, -1);
    }

    //女王推奨ルートとのイベント
    private IEnumerator OnCoroutine_Disp_Event16()
    {
        // FMapArea is used with no null check. It is hidden first and later serves as the player's
        // walk target.
        FMapArea.Hiden();

        int _eventno = 16;
        TText_Plane _ins = TText_Plane.Instance;
        int[,] _ary;

        // Actor 12 says 1, the -1 row walks the player to FMapArea's position, and the player says
        // 2. Message 3 and the menu follow.
        _ary = new int[,]{
			{12,1},{-1,0}
			,{0,2}
		};

        TActor _actor = null;
        int _cc = _ary.GetLength(0);
        for (int i = 0; i < _cc; i++)
        {
            int _actor_id = _ary[i, 0];
            int _message_no = _ary[i, 1];
            if (_actor_id == -1)
            {
                //プレイヤーの移動
                TPlayer.Instance.MoveTo_Position(FMapArea.transform.position);
                // The next row waits until the walk ends, as in event 14.
                while (TPlayer.Instance.Wait_MoveTo_End) { yield return null; }
            }
            else
            {
                //Actor_Infoの名前表示とイベントメールの表示
                //プレイヤー
                if (_actor_id == 0)
                {
                    _actor = null;
                    TPlayer.Instance.Actor_Info.Display_Talk_Info();
                }
                else
                {
                    _actor = TActors.Instance.Get_Actor(_actor_id);
                    if (_actor != null) { _actor.Actor_Info.Display_Talk_Info(); }
                }

                _ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
                while (_ins.Wait_Text_Flag) { yield return null; }

                if (_actor != null) { _actor.Actor_Info.Hiden(); }
                TPlayer.Instance.Actor_Info.Hiden();
            }
        }

        // As in event 14, the fixed line before the menu is waited on with Check_Disp_Text_End and
        // not Wait_Text_Flag.
        _ins.Display_Event_Text(_eventno, 3, TGameData.Instance.Player_Name);
        while (_ins.Check_Disp_Text_End) { yield return null; }

        //固定メニューの表示
        _ins.Display_Talk_Menu(0,
        TText_Datas.Instance.Get_Menu_Text(54), TText_Datas.Instance.Get_Menu_Text(55));

        while (_ins.Wait_Talk_Menu) { yield return null; }

        // Both answers end with a -1 row. In this second table that row hides the text, moves
        // actor 12 by (0, 3.2, 0), waits 2 seconds and hides the actor. Only the lines before it
        // differ.
        if (_ins.Talk_Menu_Ans == 0)
        {
            _ary = new int[,]{
				{0,4},{12,5},{-1,0}
			};
        }
        else
        {
            _ary = new int[,]{
				{0,6},{12,7},{0,8},{12,9},{-1,0}
			};
        }

        // _ary was replaced by the branch above, so _cc is recounted: 3 rows for answer 0, 5
        // otherwise.
        _cc = _ary.GetLength(0);
        for (int i = 0; i < _cc; i++)
        {
            int _actor_id = _ary[i, 0];
            int _message_no = _ary[i, 1];
            if (_actor_id == -1)
            {
                _ins.Hiden_Text();
                _actor = TActors.Instance.Get_Actor(12);
                _actor.MoveTo(new Vector3(0.0f, 3.2f, 0.0f));
                yield return new WaitForSeconds(2.0f);
                _actor.Hiden();
            }
            else
            {
                //Actor_Infoの名前表示とイベントメールの表示
                //プレイヤー
                if (_actor_id == 0)
                {
                    _actor = null;
                    TPlayer.Instance.Actor_Info.Display_Talk_Info();
                }
                else
                {
                    _actor = TActors.Instance.Get_Actor(_actor_id);
                    if (_actor != null) { _actor.Actor_Info.Display_Talk_Info(); }
                }

                _ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
                while (_ins.Wait_Text_Flag) { yield return null; }

                if (_actor != null) { _actor.Actor_Info.Hiden(); }
                TPlayer.Instance.Actor_Info.Hiden();
            }
        }

        _ins.Hiden(true);
        TPlayer.Instance.Actor_Info.Hiden();

        // The flags are written after the text plane closes, opening flag 17 for the next event.
        TGameData.Instance.Set_Events_Flag(16, 1);
        TGameData.Instance.Set_Events_Flag(17, -1);
    }

    //女王推奨ルートとのイベント
    private IEnumerator OnCoroutine_Disp_Event17()
    {
        // Chooses between two tables using flag 17. Reading 0 gives a short talk whose -1 row
        // calls OnRpg_MoveTo. Any other value gives the longer scene with actor 8.
        FMapArea.Hiden();

        int _eventno = 17;
        TText_Plane _ins = TText_Plane.Instance;
        int[,] _ary;

        //ジャーナルの発見より前
        if (TGameData.Instance.Get_Events_Flag(17) == 0)
        {
            _ary = new int[,] {
				{1,1},{0,2},{1,3}
				,{0,4},{1,5},{-1,0}
			};
        }
        else
        {
            _ary = new int[,] {
				{1,1},{0,2},{1,3}
				,{0,4},{1,5},{8,6},{-2,0},{8,7},{1,8}
				,{0,9},{-3,0},{8,10},{-4,0}
			};

            // The flags are written before the table plays, so a later run of this event with flag
            // 17 at 1 also takes this long table.
            TGameData.Instance.Set_Events_Flag(17, 1);
            TGameData.Instance.Set_Events_Flag(18, -1);
        }


        TActor _actor = null;
        int _cc = _ary.GetLength(0);
        for (int i = 0; i < _cc; i++)
        {
            int _actor_id = _ary[i, 0];
            int _message_no = _ary[i, 1];
            if (_actor_id == -1)
            {
                _ins.Hiden_Text();
                //ルナのいる場所に移動
                OnRpg_MoveTo(0, 43, 4);
                // OnRpg_MoveTo is not polled; a fixed 2-second wait follows instead.
                yield return new WaitForSeconds(2.0f);
            }
            else if (_actor_id == -2)
            {
                _ins.Hiden_Text();
                _actor = TActors.Instance.Get_Actor(8);

                // Actor 8 is placed at a fixed world position, then moved by (0, 1.28, 0). The
                // loop polls the actor's own Wait_MoveTo_End.
                _actor.transform.position = new Vector3(19.36f, 15.52f, 0.0f);
                _actor.MoveTo(new Vector3(0.0f, 1.28f, 0.0f));

                while (_actor.Wait_MoveTo_End) { yield return null; }
            }
            else if (_actor_id == -3)
            {
                _ins.Hiden_Text();

                //ゴミ箱を持ち上げたフラグ
                _actor = TActors.Instance.Get_Actor(8);
                // -3 moves actor 8 by only (0, 0.32, 0) and waits for the move to end before the
                // next line.
                _actor.MoveTo(new Vector3(0.0f, 0.32f, 0.0f));

                while (_actor.Wait_MoveTo_End) { yield return null; }
            }
            else if (_actor_id == -4)
            {
                _ins.Hiden_Text();

                //ゴミ箱を持ち上げたフラグ
                _actor = TActors.Instance.Get_Actor(8);
                _actor.MoveTo(new Vector3(0.0f, 1.28f, 0.0f));

                while (_actor.Wait_MoveTo_End) { yield return null; }

                // After moving, actor 8 is put at another fixed position and Init is called on it.
                _actor.transform.position = new Vector3(19.52f, 24.40f, 0.0f);
                _actor.Init();
            }
            else
            {
                //Actor_Infoの名前表示とイベントメールの表示
                //プレイヤー
                if (_actor_id == 0)
                {
                    _actor = null;
                    TPlayer.Instance.Actor_Info.Display_Talk_Info();
                }
                else
                {
                    _actor = TActors.Instance.Get_Actor(_actor_id);
                    if (_actor != null) { _actor.Actor_Info.Display_Talk_Info(); }
                }

                _ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
                while (_ins.Wait_Text_Flag) { yield return null; }

                if (_actor != null) { _actor.Actor_Info.Hiden(); }
                TPlayer.Instance.Actor_Info.Hiden();
            }
        }

        _ins.Hiden(true);
        TPlayer.Instance.Actor_Info.Hiden();
    }

    //女王推奨ルートとのイベント
    private IEnumerator OnCoroutine_Disp_Event18()
    {
        // Plays one long scene with actors 12, 7 and 8. The player walks to FMapArea, and the -2
        // row calls OnRpg_MoveTo(0, 43, 4) as event 17 does. FMapArea is hidden first with no null
        // check.
        FMapArea.Hiden();

        int _eventno = 18;
        TText_Plane _ins = TText_Plane.Instance;

        // Rows traced: the player says 1, walks to FMapArea, and actor 12 says 2 and 3. Actor 7
        // says 4 to 7, the player says 8 to 12, actor 8 says 13 and the player 14. The -2 row ends
        // the table.
        int[,] _ary = new int[,] {
			{0,1},{-1,0},{12,2},{12,3},{7,4},{7,5},{7,6},{7,7}
			,{0,8},{0,9},{0,10},{0,11},{0,12},{8,13},{0,14}
			,{-2,0}
		};

        TActor _actor = null;
        int _cc = _ary.GetLength(0);
        for (int i = 0; i < _cc; i++)
        {
            int _actor_id = _ary[i, 0];
            int _message_no = _ary[i, 1];
            if (_actor_id == -1)
            {
                _ins.Hiden_Text();
                //プレイヤーの移動
                TPlayer.Instance.MoveTo_Position(FMapArea.transform.position);
                while (TPlayer.Instance.Wait_MoveTo_End) { yield return null; }
            }
            else if (_actor_id == -2)
            {
                _ins.Hiden_Text();
                //ルナのいる場所に移動
                OnRpg_MoveTo(0, 43, 4);
                yield return new WaitForSeconds(2.0f);
            }
            else
            {
                //Actor_Infoの名前表示とイベントメールの表示
                //プレイヤー
                if (_actor_id == 0)
                {
                    _actor = null;
                    TPlayer.Instance.Actor_Info.Display_Talk_Info();
                }
                else
                {
                    _actor = TActors.Instance.Get_Actor(_actor_id);
                    if (_actor != null) { _actor.Actor_Info.Display_Talk_Info(); }
                }

                if (_message_no == 6)
                {
                    // Message 6 gets Get_Secret_Door_Password() as its argument instead of the
                    // player name.
                    _ins.Display_Event_Text(_eventno, _message_no, Get_Secret_Door_Password());
                }
                else
                {
                    if (_message_no == 1 || _message_no == 8 || _message_no == 9 || _message_no == 10)
                    {
                        // Messages 1, 8, 9 and 10 also play Noice_Voice_AudioClip just before
                        // their text.
                        THelper.PlaySound(Noice_Voice_AudioClip);
                    }

                    _ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
                }

                while (_ins.Wait_Text_Flag) { yield return null; }

                if (_actor != null) { _actor.Actor_Info.Hiden(); }
                TPlayer.Instance.Actor_Info.Hiden();
            }
        }

        // Unlike events 15 and 16, the flags are written before the text plane closes, opening
        // flag 19.
        TGameData.Instance.Set_Events_Flag(18, 1);
        TGameData.Instance.Set_Events_Flag(19, -1);

        _ins.Hiden(true);
        TPlayer.Instance.Actor_Info.Hiden();
    }

    //地下離宮入口でのイベント
    private IEnumerator OnCoroutine_Disp_Map20_Chamber()
    {
        // Uses event number 19 for its texts. It reads and writes no event flag, and it hides map
        // area 2 through a local instead of FMapArea.
        int _eventno = 19;
        TText_Plane _ins = TText_Plane.Instance;
        int[,] _ary = new int[,] {
			{0,13},{-1,0},{0,14}
		};

        TMapArea _mapArea = TMapAreas.Instance.Get_MapArea(2);
        if (_mapArea != null) { _mapArea.Hiden(); }

        TActor _actor = null;
        int _cc = _ary.GetLength(0);
        for (int i = 0; i < _cc; i++)
        {
            int _actor_id = _ary[i, 0];
            int _message_no = _ary[i, 1];
            if (_actor_id == -1)
            {
                // The -1 row gives eight map cells sprite 154, turns off their colliders and plays
                // effect 20 on each. Cells change one at a time in the listed order, 0.1 seconds
                // apart, about 0.8 seconds in all.
                int _idx = 154;

                int[,] _ary0 = new int[,]{
					{102,85},{103,85},{103,84},{102,84},{102,83},{103,83},{103,82},{102,82}
				};

                int _c1 = _ary0.GetLength(0);
                for (int j = 0; j < _c1; j++)
                {
                    int _x = _ary0[j, 0];
                    int _y = _ary0[j, 1];

                    // MapCell_Tbl is indexed [x, y], and GetComponent is called on each cell for
                    // both its TMapCell and its BoxCollider2D.
                    TMapCells.Instance.MapCell_Tbl[_x, _y].GetComponent<TMapCell>().SprNo = _idx;
                    TMapCells.Instance.MapCell_Tbl[_x, _y].GetComponent<BoxCollider2D>().enabled = false;
                    Disp_Map_FX(20, TMapCells.Instance.MapCell_Tbl[_x, _y].transform.position);

                    yield return new WaitForSeconds(0.1f);
                }
            }
            else
            {
                //Actor_Infoの名前表示とイベントメールの表示
                //プレイヤー
                if (_actor_id == 0)
                {
                    _actor = null;
                    TPlayer.Instance.Actor_Info.Display_Talk_Info();
                }
                else
                {
                    _actor = TActors.Instance.Get_Actor(_actor_id);
                    if (_actor != null) { _actor.Actor_Info.Display_Talk_Info(); }
                }

                _ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
                while (_ins.Wait_Text_Flag) { yield return null; }

                if (_actor != null) { _actor.Actor_Info.Hiden(); }
                TPlayer.Instance.Actor_Info.Hiden();
            }
        }

        _ins.Hiden(true);
        TPlayer.Instance.Actor_Info.Hiden();
    }
}
