/*
 * Story handlers of the map manager: the Disp_ methods pick a coroutine from the searched actor,
 * door or map event and from the event flags in TGameData. In the checks here, -1 starts an event
 * and 1 picks its follow-up or marks it done. Each dialogue step shows a line through TText_Plane
 * and waits frame by frame on Wait_Text_Flag. OnCoroutine_Find_Item and OnCoroutine_Jump_MoveTo
 * are shared: the first hands out an item and may chain to the stone or treasure lines, and the
 * second switches maps through Builder_Map and drops the player onto a tag.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

//* 地圖劇情：其他 partial 呼叫、但缺少的事件與對話（簡短版本）
public partial class TMap_Manger : MonoBehaviour
{
    //* 事件 0：開新遊戲回到家 (Map2)，事件旗標 0 = -1 時；旗標由事件 0_1 (被迫休息) 結束
    IEnumerator OnCoroutine_Disp_Event0()
    {
        int _eventno = 0;
        TText_Plane _ins = TText_Plane.Instance;

        // 等圓形轉場打開
        yield return new WaitForSeconds(1.0f);
        TSearch_Ptr.Instance.Hiden();
        TControl_Plane.Instance.Hiden();

        int[,] _ary = {
            {0, 0},
            {0, 1}
        };

        TActor _actor = null;
        int _cc = _ary.GetLength(0);
        for (int i = 0; i < _cc; i++)
        {
            int _actor_id = _ary[i, 0];
            int _message_no = _ary[i, 1];
            if (_actor_id == 0)
            {
                _actor = null;
                TPlayer.Instance.Actor_Info.Display_Talk_Info();
            }
            else
            {
                _actor = TActors.Instance.Get_Actor(_actor_id);
                // An id with no actor still shows the line, only without talk info.
                if (_actor != null)
                {
                    _actor.Actor_Info.Display_Talk_Info();
                }
            }
            _ins.Display_Event_Text(_eventno, _message_no, TGameData.Instance.Player_Name);
            while (_ins.Wait_Text_Flag)
            {
                yield return null;
            }
            if (_actor != null)
            {
                _actor.Actor_Info.Hiden();
            }
            // The player's info is hidden after every line, whoever spoke it.
            TPlayer.Instance.Actor_Info.Hiden();
        }

        _ins.Hiden(true);
        TPlayer.Instance.Actor_Info.Hiden();
    }

    // ---------------------------------------------- Map8 Talk ==
    public void Disp_Map8_Talk()
    {
        switch (FActor.Id)
        {
            case 2: // 鑄劍師：事件 35 之後、遺稿上下卷都到手 (旗標 38 = -1) 時是事件 38；他站在草地 (區域) 裡
                if (TGameData.Instance.Get_Events_Flag(38) == -1)
                {
                    StartCoroutine(OnCoroutine_Disp_Event38());
                }
                else
                {
                    // Otherwise actor 2 says message 1, like every other actor in the default
                    // branch.
                    int[,] _ary2 = { {2, 1} };
                    StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, _ary2));
                }
                break;
            default:
                {
                    int[,] _ary = { {FActor.Id, 1} };
                    StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, _ary));
                }
                break;
        }
    }

    // ---------------------------------------------- Map9 Talk ==
    public void Disp_Map9_Talk()
    {
        int[,] _ary = { {FActor.Id, 1} };
        StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, _ary));
    }

    //* 調查門：Map37 的陷阱門 (2 號) 與頭目的門、Map47 的密室門；其他是鎖住的門
    private void Disp_Map_Door()
    {
        switch ((int)TGameData.Instance.MapNo)
        {
            case (int)TData.TMap.Map37_Smoky_Waste:
                // Door 2 is always the trap, whatever the flags. Other doors on this map open the
                // boss scene only while flag 59 is -1, and sound locked afterwards.
                if (FMapDoor.Id == 2)
                {
                    StartCoroutine(OnCoroutine_Disp_Map37_Trap());
                    return;
                }
                if (TGameData.Instance.Get_Events_Flag(59) == -1)
                {
                    StartCoroutine(OnCoroutine_Disp_Event59());
                    return;
                }
                break;
            case (int)TData.TMap.Map47_Mool_House_B1:
                // 事件 18 聽到密碼後可以打開
                if (TGameData.Instance.Get_Events_Flag(18) == 1)
                {
                    TGameData.Instance.Map47_Door_Flag = true;
                    THelper.PlaySound(Open_Door_AudioClip);
                    FMapDoor.Open();
                    TSearch_Ptr.Instance.Hiden();
                    return;
                }
                break;
        }
        // 鎖住了
        THelper.PlaySound(Used_Error_AudioClip);
        TSearch_Ptr.Instance.Hiden();
    }

    //* 調查地圖事件：TMapEvent.Id 為事件編號
    private void Disp_Map_Event()
    {
        // Any other event id, or a flag that is neither -1 nor 1, does nothing.
        switch (FMapEvent.Id)
        {
            case 29:
                if (TGameData.Instance.Get_Events_Flag(29) == -1)
                {
                    StartCoroutine(OnCoroutine_Disp_Event29());
                }
                else if (TGameData.Instance.Get_Events_Flag(29) == 1)
                {
                    StartCoroutine(OnCoroutine_Disp_Event29_0());
                }
                break;
            case 48:
                if (TGameData.Instance.Get_Events_Flag(48) == -1)
                {
                    StartCoroutine(OnCoroutine_Disp_Event48());
                }
                else if (TGameData.Instance.Get_Events_Flag(48) == 1)
                {
                    StartCoroutine(OnCoroutine_Disp_Event48_1());
                }
                break;
        }
    }

    //* 大地圖 19 號區域：跳進煙之荒野 (Map40)
    IEnumerator OnCoroutine_Disp_Map40()
    {
        // Lands on tag 1 facing direction 4.
        yield return StartCoroutine(OnCoroutine_Jump_MoveTo((int)TData.TMap.Map40_Smoky_Waste, 1, 4));
    }

    //* 迷宮 1F：找到道具 15
    IEnumerator OnCoroutine_Disp_Item15_Maze()
    {
        // Found only while item 15 is not held and flag 42 is not 1; otherwise the search gives
        // nothing.
        yield return StartCoroutine(OnCoroutine_Find_Item(15, TGameData.Instance.Get_Item_CC(15) == 0 && TGameData.Instance.Get_Events_Flag(42) != 1, 2));
    }

    //* 迷宮 2F：找到道具 16
    IEnumerator OnCoroutine_Disp_Item16_Maze()
    {
        yield return StartCoroutine(OnCoroutine_Find_Item(16, TGameData.Instance.Get_Item_CC(16) == 0 && TGameData.Instance.Get_Events_Flag(43) != 1, 2));
    }

    //* Map11 的井：結婚戒指 (道具 28)
    IEnumerator OnCoroutine_Disp_Item28_Well()
    {
        // The flag is read before it is set, so only the first search of either the well or the
        // lake gives the ring; both share Get_Item28_Flag.
        bool _find = !TGameData.Instance.Get_Item28_Flag;
        TGameData.Instance.Get_Item28_Flag = true;
        yield return StartCoroutine(OnCoroutine_Find_Item(28, _find, 28));
    }

    //* 壽光洞內的湖：湖裡的東西 (道具 28，井裡還沒找到時)
    IEnumerator OnCoroutine_Disp_Item28_Lake()
    {
        bool _find = !TGameData.Instance.Get_Item28_Flag;
        TGameData.Instance.Get_Item28_Flag = true;
        // The lake flag is set even when the ring was already taken from the well.
        TGameData.Instance.Map12_Lake_Flag = true;
        yield return StartCoroutine(OnCoroutine_Find_Item(28, _find, 28));
    }

    //* Map38 的湖
    IEnumerator OnCoroutine_Disp_Map38_Lake()
    {
        TGameData.Instance.Map38_Lake_Flag = true;
        // Item 0 with _find false always ends in the nothing-found text; only the lake flag
        // changes.
        yield return StartCoroutine(OnCoroutine_Find_Item(0, false, 28));
    }

    //* Map39 的太極：踏上一個太極圖，把三件寶物 (道具 27、28、29) 放回日月時的位置，才傳送到另一個 (1 ↔ 2)
    IEnumerator OnCoroutine_Disp_Map39_TaiChi()
    {
        // Area 1 sends to area 2, and any other id to area 1.
        TMapArea _to = TMapAreas.Instance.Get_MapArea(FMapArea.Id == 1 ? 2 : 1);
        TControl_Plane.Instance.Hiden();

        TMoonSunTime_Window.Instance.Show();
        // Waits frame by frame until the window deactivates. A status of 0 or less then cancels,
        // giving control back with no teleport.
        while (TMoonSunTime_Window.Instance.gameObject.activeSelf)
        {
            yield return null;
        }
        if (TMoonSunTime_Window.Instance.Input_Status <= 0)
        {
            TControl_Plane.Instance.Show();
            yield break;
        }

        Disp_Map_FX(20, TPlayer.Instance.transform);
        yield return new WaitForSeconds(0.5f);

        // 到達的太極圖先收起來，免得馬上又傳回去
        _to.Hiden();
        TPlayer.Instance.Position = _to.transform.position;
        TCameraFollow.Instance.Init();
        Disp_Map_FX(20, TPlayer.Instance.transform);
        yield return new WaitForSeconds(0.5f);

        TControl_Plane.Instance.Show();
    }

    //* Map42 的跳躍點：跳回大地圖（煙之荒野入口，標記 82）
    IEnumerator OnCoroutine_Disp_Map42_Jump()
    {
        yield return StartCoroutine(OnCoroutine_Jump_MoveTo((int)TData.TMap.Map0_World, 82, 4));
    }

    //* Map37 / 38 / 40 / 41 的跳躍點：跳到下一張地圖，落在和區域同編號的標記
    IEnumerator OnCoroutine_Map37_38_40_41_Jump()
    {
        // Map number plus one, landing on the tag numbered like the area: area 3 on map 37 lands
        // on tag 3 of map 38.
        yield return StartCoroutine(OnCoroutine_Jump_MoveTo((int)TGameData.Instance.MapNo + 1, FMapArea.Id, 4));
    }

    //* 奇遇區域：進入時奇怪的音樂與扭曲的畫面，第一次 (旗標 55 = -1) 有對話
    IEnumerator OnCoroutine_Disp_Event55_Enter()
    {
        int _eventno = 55;
        TText_Plane _ins = TText_Plane.Instance;

        // Music and distortion run on every entry; only the first entry also talks.
        THelper.PlayMusic(Event55_0_AudioClip, 0.5f, 0.5f, true);
        TCameraFilter.Instance.Show_Distortion_Dream2(1.0f);

        if (TGameData.Instance.Get_Events_Flag(55) == -1)
        {
            TControl_Plane.Instance.Hiden();
            yield return new WaitForSeconds(1.0f);

            TPlayer.Instance.Actor_Info.Display_Talk_Info();
            _ins.Display_Event_Text(_eventno, 1, TGameData.Instance.Player_Name);
            while (_ins.Wait_Text_Flag)
            {
                yield return null;
            }

            // Set to 1 so the dialogue is not repeated on later entries.
            TGameData.Instance.Set_Events_Flag(55, 1);
            _ins.Hiden(true);
            TPlayer.Instance.Actor_Info.Hiden();
        }
    }

    //* 離開奇遇區域：恢復地圖音樂；回到大地圖以前不再發生
    IEnumerator OnCoroutine_Disp_Event55_Exit()
    {
        PlayBgm(0.5f);
        // FEvent55_Flag is cleared again when a jump lands on map 0 and when a game starts.
        FEvent55_Flag = true;
        yield break;
    }

    //* 找東西：_find 時得到道具 _item_no，否則什麼也沒有；_fx 為主角身上的特效
    private IEnumerator OnCoroutine_Find_Item(int _item_no, bool _find, int _fx)
    {
        TText_Plane _ins = TText_Plane.Instance;

        TSearch_Ptr.Instance.Hiden();
        TControl_Plane.Instance.Hiden();
        Disp_Map_FX(_fx, TPlayer.Instance.transform);
        yield return new WaitForSeconds(1.0f);

        TPlayer.Instance.Actor_Info.Display_Talk_Info();
        if (_find)
        {
            // The item is added before the text, so the stone count below already includes it.
            TGameData.Instance.Add_Item_CC(_item_no, 1);
            _ins.Display_Info_Text(7, TGameData.Instance.Player_Name, TText_Datas.Instance.Get_Item_Name(_item_no));
        }
        else
        {
            _ins.Display_Info_Text(10, TGameData.Instance.Player_Name);
        }
        while (_ins.Wait_Text_Flag)
        {
            yield return null;
        }

        // Only a found item numbered 14 or more goes on to the stone and treasure lines; here that
        // is items 15, 16 and 28.
        if (_find && _item_no >= 14)
        {
            yield return StartCoroutine(OnCoroutine_Disp_Found_Stone(_item_no));
        }

        _ins.Hiden(true);
        TPlayer.Instance.Actor_Info.Hiden();
    }

    //* 找到三石 (道具 14~16，事件 41~43) 或三件寶物 (27~29，事件 32~34) 之一：它的話，事件 40 / 31 之後再說還差幾件
    //  (寶箱裡與地圖上找到時都是)；三石在事件 40 之後找齊時開放事件 44
    private IEnumerator OnCoroutine_Disp_Found_Stone(int _item_no)
    {
        TText_Plane _ins = TText_Plane.Instance;
        // Example: item 28 gives first 27 and event 28 - 27 + 32 = 33; item 15 gives first 14 and
        // event 15 - 14 + 41 = 42.
        int _first = _item_no >= 27 ? 27 : 14;
        int _event_no = _item_no - _first + (_first == 27 ? 32 : 41);
        // Counts the held items of the three, the new one included, so the count is 1 to 3.
        int _cc = 0;
        for (int i = _first; i < _first + 3; i++)
        {
            if (TGameData.Instance.Get_Item_CC(i) > 0) _cc += 1;
        }
        _ins.Display_Event_Text(_event_no, 1, TGameData.Instance.Player_Name);
        while (_ins.Wait_Text_Flag) yield return null;
        if (TGameData.Instance.Get_Events_Flag(_first == 27 ? 31 : 40) == 1)
        {
            // Message _cc + 1: with two of three held, message 3 is shown.
            _ins.Display_Event_Text(_event_no, _cc + 1, TGameData.Instance.Player_Name);
            while (_ins.Wait_Text_Flag) yield return null;
            // Only the stone trio, once all three are held, opens event 44.
            if (_first == 14 && _cc == 3) TGameData.Instance.Set_Events_Flag(44, -1);
            // The find event is marked done only after event 40 or 31, so before that only message
            // 1 plays, and it can play again.
            TGameData.Instance.Set_Events_Flag(_event_no, 1);
        }
    }

    //* 跳到另一張地圖的標記（同內功 11 的跳躍：特效、模糊、從上方落下、地震）
    private IEnumerator OnCoroutine_Jump_MoveTo(int _mapNo, int _tagId, int _rpgDir)
    {
        TSearch_Ptr.Instance.Hiden();
        TControl_Plane.Instance.Hiden();

        Disp_Map_FX(13, TPlayer.Instance.transform);
        yield return new WaitForSeconds(0.5f);

        THelper.PlaySound(Jump_AudioClip);
        TCameraFilter.Instance.Show_Blur_Radial_Fast_In();
        yield return new WaitForSeconds(1.0f);

        // Landing on map 0 turns the map icon off and clears FEvent55_Flag.
        if (_mapNo == 0)
        {
            TControl_Plane.Instance.Map_Icon_Off();
            FEvent55_Flag = false;
        }
        // MapNo is set before Builder_Map, which reads it.
        TGameData.Instance.MapNo = _mapNo;
        Builder_Map();

        TMapTag_Data _maptag_data = TMapTag_Datas.Instance.Get(TGameData.Instance.MapNo, _tagId);
        Vector3 _vec1;
        // A tag missing on the new map falls back to (10, 10).
        if (_maptag_data != null)
        {
            _vec1 = new Vector3(_maptag_data.X, _maptag_data.Y, 0.0f);
        }
        else
        {
            _vec1 = new Vector3(10.0f, 10.0f, 0.0f);
        }
        // The player starts 1.28 units above the tag and drops onto it.
        Vector3 _vec0 = _vec1 + new Vector3(0, 1.28f, 0);
        TPlayer.Instance.Position = _vec0;

        PlayBgm(0.5f);

        TPlayer.Instance.Init(TGameData.Instance.MapNo == (int)TData.TMap.Map0_World);
        TPlayer.Instance.RpgDir = _rpgDir;
        TControl_Plane.Instance.Set_Rpg_Dir(_rpgDir);
        TCameraFollow.Instance.Init();
        TCameraFollow.Instance.Target = TPlayer.Instance.gameObject;

        TStatus_Plane.Instance.Show();
        TCameraFilter.Instance.Show_Blur_Radial_Fast_Out();

        // The drop lasts 0.5 s in fixed steps. _t1 counts down and is clamped at 0, so the last
        // step puts the player exactly on the tag and ends the loop. Example: after 0.25 s the
        // eased input is 0.5.
        float _t0 = 0.5f;
        float _t1 = _t0;
        while (true)
        {
            yield return new WaitForFixedUpdate();

            _t1 -= Time.fixedDeltaTime;
            if (_t1 < 0.0f) _t1 = 0.0f;
            float _t = Mathfx.easeOutSine(0, 1.0f, 1.0f - (_t1 / _t0));

            TPlayer.Instance.Position = Vector3.Lerp(_vec0, _vec1, _t);
            if (_t1 == 0.0f)
            {
                break;
            }
        }

        THelper.PlaySound(Jump1_AudioClip);
        TCameraFilter.Instance.Show_FX_EarthQuake(1.0f);
        // Control returns only after the quake wait and the map name.
        yield return new WaitForSeconds(1.0f);

        Show_MapName();
        TControl_Plane.Instance.Show();
    }
}
