/*
 * Runs the field-side actions a player triggers from menus: teleport items that send the player to
 * a point on map 0, consumables that restore HP, MP or cure poisoning, the save, hotel, item and
 * arms shop dialogues, and loading or saving a slot. Public entry points mostly just start a
 * coroutine on this component. The coroutines drive the TText_Plane and TItems_Image menus by
 * polling their wait flags once per frame, then read answers such as Menu3_Ans or Selected_Item.
 * Results are written into the TGameData singleton and pushed to the screen through TStatus_Plane
 * updates. Teleports turn a map number into a tag on map 0, look it up in TMapTag_Datas and hand
 * it to OnCoroutine_MoveTo.
 */
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public partial class TMap_Manger : MonoBehaviour
{
    /// <summary>
    /// Teleports to the map 0 tag paired with the given map number by a fixed table. Unlike
    /// Get_Map_Tag, it takes the map number as an argument and lists single numbers rather than
    /// ranges. For example, 4 gives tag 22, while 3, which is not listed, falls to the default tag
    /// 0.
    /// </summary>
    public void OnGame_Used_Item9_or_24( int _mapNo )
    {
        int _mapTag = 0;

        switch ( _mapNo )
        {
            case 2:
                _mapTag = 8;
                break;
            case 4:
                _mapTag = 22;
                break;
            case 6:
                _mapTag = 31;
                break;
            case 10:
                _mapTag = 37;
                break;
            case 12:
                _mapTag = 0;
                break;
            case 13:
                _mapTag = 88;
                break;
            case 14:
                _mapTag = 65;
                break;
            case 16:
                _mapTag = 63;
                break;
            case 17:
                _mapTag = 66;
                break;
            case 20:
                _mapTag = 84;
                break;
            case 22:
                _mapTag = 60;
                break;
            case 23:
                _mapTag = 57;
                break;
            case 25:
                _mapTag = 81;
                break;
            case 30:
                _mapTag = 70;
                break;
            case 32:
                _mapTag = 77;
                break;
            case 35:
                _mapTag = 38;
                break;
            case 40:
                _mapTag = 82;
                break;
            case 43:
                _mapTag = 41;
                break;
            case 44:
                _mapTag = 68;
                break;
            case 46:
                _mapTag = 55;
                break;
            case 47:
                _mapTag = 17;
                break;
            case 48:
                _mapTag = 21;
                break;
            case 49:
                _mapTag = 47;
                break;
            case 50:
                _mapTag = 52;
                break;
            case 51:
                _mapTag = 43;
                break;
            case 52:
                _mapTag = 40;
                break;
            default:
                _mapTag = 0;
                break;
        }

        // Tags always come from map 0. If no tag data is found, nothing else happens: no fade, no
        // sound, no move, and the used-items plane stays open.
        TMapTag_Data _map_tag = TMapTag_Datas.Instance.Get( 0, _mapTag );
        if (_map_tag != null)
        {
            TMap_Contect.Instance.FaderOut();
            THelper.StopMusic();
            THelper.PlaySound( Item9_24_AudioClip );
            // These arguments match those in the parameterless OnGame_Used_Item7_or_20, so both
            // teleport items move the same way. StartCoroutine runs the coroutine up to its first
            // yield before returning.
            StartCoroutine( OnCoroutine_MoveTo( 0, _mapTag, 4, 1f, 2f, 8f ) );
            // Runs after the move coroutine has started, so the item plane closes while the
            // transition is already under way.
            TUsed_Items_Plane.Instance.Hiden();
        }
    }

    /// <summary>
    /// Gives the player's position on map 0. On map 0 it is the live local position. On any other
    /// map it is the X and Y stored for the tag that Get_Map_Tag pairs with that map, with Z set to
    /// 0. If no tag data exists, it returns Vector3.zero.
    /// </summary>
    public Vector3 Get_Map0_XY()
    {
        if ( (int) TGameData.Instance.MapNo == 0 )
            return TPlayer.Instance.transform.localPosition;

        int _mapTag = Get_Map_Tag();

        TMapTag_Data _map_tag = TMapTag_Datas.Instance.Get( 0, _mapTag );
        if ( _map_tag != null )
            return new Vector3( _map_tag.X, _map_tag.Y, 0 );

        return Vector3.zero;
    }

    /// <summary>
    /// Turns the current TGameData.MapNo into a tag on map 0, grouping runs of maps under one tag.
    /// For example, maps 7 through 10 all give 37. Maps 22, 23 and 33 choose between two tags by
    /// the player's current position. Map 0, and any number not listed, gives 0.
    /// </summary>
    public int Get_Map_Tag()
    {
        int _mapTag = 0;
        switch ( (int) TGameData.Instance.MapNo )
        {
            case 1:
            case 2:
                _mapTag = 8;
                break;
            case 3:
            case 4:
                _mapTag = 22;
                break;
            case 5:
            case 6:
                _mapTag = 31;
                break;
            case 7:
            case 8:
            case 9:
            case 10:
                _mapTag = 37;
                break;
            case 11:
            case 12:
                _mapTag = 1;
                break;
            case 13:
                _mapTag = 88;
                break;
            case 14:
                _mapTag = 65;
                break;
            case 15:
            case 16:
                _mapTag = 63;
                break;
            case 17:
                _mapTag = 66;
                break;
            case 18:
            case 19:
            case 20:
            case 21:
                _mapTag = 84;
                break;
            case 22:
            case 23:
                // The comparison is strict, so a player at exactly x = 20.48 gets tag 60. Anything
                // to the right of it gets 57.
                if ( TPlayer.Instance.transform.localPosition.x > 20.48f )
                    _mapTag = 57;
                else
                    _mapTag = 60;
                break;
            case 24:
            case 25:
            case 26:
            case 27:
                _mapTag = 81;
                break;
            case 28:
            case 29:
            case 30:
                _mapTag = 70;
                break;
            case 31:
            case 32:
                _mapTag = 77;
                break;
            // Case order inside a switch does not matter, so listing 34 and 35 before 33 changes
            // no result.
            case 34:
            case 35:
                _mapTag = 38;
                break;
            case 33:
                // Same strict threshold on y: y = 20.48 gives 74, and y = 30 gives 72.
                if ( TPlayer.Instance.transform.localPosition.y > 20.48f )
                    _mapTag = 72;
                else
                    _mapTag = 74;
                break;
            case 36:
            case 37:
            case 38:
            case 39:
            case 40:
            case 41:
            case 42:
                _mapTag = 82;
                break;
            case 43:
                _mapTag = 41;
                break;
            case 44:
                _mapTag = 68;
                break;
            case 45:
            case 46:
                _mapTag = 55;
                break;
            case 47:
                _mapTag = 17;
                break;
            case 48:
                _mapTag = 21;
                break;
            case 49:
                _mapTag = 47;
                break;
            case 50:
                _mapTag = 52;
                break;
            case 51:
                _mapTag = 43;
                break;
            case 52:
                _mapTag = 40;
                break;
            // Numbers 0 and 53 and above, as well as gaps in the table, land here.
            default:
                _mapTag = 0;
                break;
        }

        return _mapTag;
    }

    /// <summary>
    /// Teleports from wherever the player currently is, using Get_Map_Tag instead of a passed map
    /// number. Music is stopped before the fade here, the reverse of the order in
    /// OnGame_Used_Item9_or_24.
    /// </summary>
    public void OnGame_Used_Item7_or_20()
    {
        int _mapTag = Get_Map_Tag();

        TMapTag_Data _map_tag = TMapTag_Datas.Instance.Get( 0, _mapTag );
        if ( _map_tag != null )
        {
            THelper.StopMusic();
            THelper.PlaySound( Item7_20_AudioClip );
            TMap_Contect.Instance.FaderOut();
            StartCoroutine( OnCoroutine_MoveTo( 0, _mapTag, 4, 1f, 2f, 8f ) );
            TUsed_Items_Plane.Instance.Hiden();
        }
    }

    /// <summary>
    /// Overload that moves to an explicit map, position and direction. It skips the tag lookup and
    /// its null check, so the sequence always runs. It also turns the map icon off first and uses a
    /// different OnCoroutine_MoveTo overload with its own timing arguments.
    /// </summary>
    public void OnGame_Used_Item7_or_20( int _mapno, Vector3 _rpg_position, int _rpg_dir )
    {
        TControl_Plane.Instance.Map_Icon_Off();
        THelper.StopMusic();
        THelper.PlaySound( Item7_20_AudioClip );
        TMap_Contect.Instance.FaderOut();
        StartCoroutine( OnCoroutine_MoveTo( _mapno, _rpg_position, _rpg_dir, 2f, 8f, 0.5f ) );
        TUsed_Items_Plane.Instance.Hiden();
    }

    /// <summary>
    /// Dialogue loop for the save shop. Each pass shows the menu, optionally saves to a chosen
    /// slot, and ends once a save completes or the player picks anything other than the first
    /// option. Cancelling the slot menu loops back and replays the key sound and prompt.
    /// </summary>
    private IEnumerator OnCoroutine_Record_Shop()
    {
        var _ins = TText_Plane.Instance;

        FActor.Actor_Info.Display_Talk_Info();

        var _exit = false;
        do
        {
            THelper.PlaySound( Press_Key_AudioClip );

            // At level 99 a fixed message 4 is shown with no experience figure.
            if ( (int) TGameData.Instance.Level == 99 )
                _ins.Display_Shop_Menu( "Record_Shop", 4, 2 );
            else
            {
                // Remaining experience to the next level. For example, Get_Level_Exp(Level + 1) =
                // 500 with Exp = 420 gives 80, which is shown through message 1. A result of 0 or
                // less selects message 6 instead.
                var _exp = TGameData.Instance.Get_Level_Exp( (int) TGameData.Instance.Level + 1 ) -
                           (int) TGameData.Instance.Exp;
                if ( _exp > 0 )
                    _ins.Display_Shop_Menu( "Record_Shop", 1, 2, _exp.ToString() );
                else
                    _ins.Display_Shop_Menu( "Record_Shop", 6, 2, _exp.ToString() );
            }

            // Yields one frame at a time until the menu clears its wait flag. Menu3_Ans is only
            // read after that.
            while ( _ins.Wait_Shop_Menu_Flag )
                yield return null;

            if ( _ins.Menu3_Ans == 0 )
            {
                TText_Plane.Instance.Display_LoadGame_Menu();

                while ( _ins.Wait_LoadGame_Menu_Flag )
                    yield return null;

                // A negative selection means no slot was chosen. _exit stays false, so the outer
                // loop shows the shop menu again.
                if ( _ins.LoadGame_Menu_Selected >= 0 )
                {
                    // Slot is stored before saving, so TGameData's current slot follows the slot
                    // just written.
                    TGameData.Instance.Slot = _ins.LoadGame_Menu_Selected;
                    TCircle_Mask.Instance.FaderIn( TPlayer.Instance.transform.position );

                    // The one-second pause lets the circle mask close before the save runs.
                    yield return new WaitForSeconds( 1f );

                    TGameData.Instance.Save( TGameData.Instance.Slot );
                    TCircle_Mask.Instance.FaderOut( TPlayer.Instance.transform.position, 0.5f, true );

                    _ins.Display_Shop_Text( "Record_Shop", 3 );

                    while ( _ins.Wait_Text_Flag )
                        yield return null;

                    _exit = true;
                }
                else
                    _exit = false;
            }
            else
            {
                _ins.Display_Shop_Text( "Record_Shop", 5 );

                while ( _ins.Wait_Text_Flag )
                    yield return null;

                _exit = true;
            }
        }
        while ( !_exit );

        // Both panels opened at the start are hidden on every exit path, since the loop is the
        // only way out.
        _ins.Hiden();
        FActor.Actor_Info.Hiden();


        yield return null;
    }

    /// <summary>
    /// One-shot inn dialogue. The price from Get_Hotel_Gold is read once, before the menu, and the
    /// same value is shown, compared and deducted.
    /// </summary>
    private IEnumerator OnCoroutine_Hotel_Shop()
    {
        var _ins = TText_Plane.Instance;

        FActor.Actor_Info.Display_Talk_Info();

        var _gold = TGameData.Instance.Get_Hotel_Gold();
        THelper.PlaySound( Press_Key_AudioClip );

        _ins.Display_Shop_Menu( "Hotel_Shop", 1, 2, _gold.ToString() );

        while ( _ins.Wait_Shop_Menu_Flag )
            yield return null;

        if ( _ins.Menu3_Ans == 0 )
        {
            // The comparison is strict, so having exactly the price is enough. For example, 50
            // gold at a price of 50 leaves 0.
            if ( (int) TGameData.Instance.Gold < _gold )
            {
                _ins.Display_Shop_Text( "Hotel_Shop", 5 );

                while ( _ins.Wait_Text_Flag )
                    yield return null;
            }
            else
            {
                THelper.PlaySound( Hotel_AudioClip );

                TText_Anime_Image.Instance.Show( TText_Anime_Image.TType.Hotel );
                // The animation gets 1.25 seconds, then the mask gets one second to close before
                // the stats change, so the refill happens off-screen.
                yield return new WaitForSeconds( 1.25f );

                TCircle_Mask.Instance.FaderIn( TPlayer.Instance.transform.position );
                yield return new WaitForSeconds( 1f );

                // HP and MP are set to their maxima outright, whatever they were before.
                TGameData.Instance.HP = TGameData.Instance.Max_HP;
                TGameData.Instance.MP = TGameData.Instance.Max_MP;
                TGameData.Instance.Gold -= _gold;

                TCircle_Mask.Instance.FaderOut( TPlayer.Instance.transform.position, 0.5f, true );

                _ins.Display_Shop_Text( "Hotel_Shop", 3 );

                // Status bars refresh right after the text starts, while the loop below still
                // waits for the player to finish reading.
                TStatus_Plane.Instance.Update_HP();
                TStatus_Plane.Instance.Update_MP();
                TStatus_Plane.Instance.Update_Gold();

                while ( _ins.Wait_Text_Flag )
                    yield return null;
            }
        }
        else
        {
            // Any answer other than 0 declines, shows message 4 and ends the dialogue.
            _ins.Display_Shop_Text( "Hotel_Shop", 4 );

            while ( _ins.Wait_Text_Flag )
                yield return null;
        }

        _ins.Hiden();
        FActor.Actor_Info.Hiden();
    }

    /// <summary>
    /// Item shop loop. The top menu repeats until Menu3_Ans is 2. Answer 0 runs the buy list, 1
    /// runs the sell list, and 2 says goodbye. Any other value matches no case, so the menu simply
    /// shows again.
    /// </summary>
    private IEnumerator OnCoroutine_Item_Shop()
    {
        var _ins = TText_Plane.Instance;

        FActor.Actor_Info.Display_Talk_Info();

        do
        {
            THelper.PlaySound( Press_Key_AudioClip );

            _ins.Display_Shop_Menu( "Item_Shop", 1, 2 );

            while ( _ins.Wait_Shop_Menu_Flag )
                yield return null;

            switch ( _ins.Menu3_Ans )
            {
                case 0:
                    TBuy_Item _buy_item;
                    // The buy list reopens after each purchase and only closes for good when the
                    // menu ends without a selected TBuy_Item.
                    do
                    {
                        TItems_Image.Instance.Show( "Buy_Item" );
                        // Polls once per frame while the item menu is open. The body runs before
                        // the flag is checked, so there is at least one frame of polling.
                        do
                        {
                            // Info_Item holds the entry the player is inspecting. Clearing it
                            // after use makes its message show once per inspection instead of
                            // every frame.
                            _buy_item = TItems_Image.Instance.Info_Item as TBuy_Item;
                            if ( _buy_item != null )
                            {
                                TItems_Image.Instance.Info_Item = null;
                                // Inspecting an item costing more than the current gold shows
                                // message 3. Otherwise it shows message 10. Both take the item's
                                // name and price.
                                if ( (int) TGameData.Instance.Gold < _buy_item.Gold )
                                    _ins.Display_Shop_Text( "Item_Shop", 3, _buy_item.Name,
                                        "$" + _buy_item.Gold.ToString() );
                                else
                                    _ins.Display_Shop_Text( "Item_Shop", 10, _buy_item.Name,
                                        "$" + _buy_item.Gold.ToString() );
                            }

                            yield return null;
                        }
                        while ( _ins.Wait_Items_Menu_Flag );

                        // Read only after the menu has closed. A null result, or an entry of
                        // another type, ends the buy loop.
                        _buy_item = TItems_Image.Instance.Selected_Item as TBuy_Item;
                        if ( _buy_item != null )
                        {
                            THelper.PlaySound( Buy_AudioClip );

                            TText_Anime_Image.Instance.Show( TText_Anime_Image.TType.Buy );

                            _ins.Display_Shop_Text( "Item_Shop", 11, "$" + _buy_item.Gold.ToString(), null );

                            // Gold is deducted and one unit of the item id is added. The gold bar
                            // is then refreshed to match.
                            TGameData.Instance.Gold -= _buy_item.Gold;
                            TGameData.Instance.Add_Item_CC( _buy_item.Id, 1 );
                            TStatus_Plane.Instance.Update_Gold();

                            // Waits for the purchase text to finish, then holds it on screen for
                            // two seconds before the follow-up message.
                            while ( _ins.Check_Disp_Text_End )
                                yield return null;

                            yield return new WaitForSeconds( 2f );

                            _ins.Display_Shop_Text( "Arms_Shop", 4 );
                        }
                    }
                    while ( _buy_item != null );
                    break;
                case 1:
                    // Selling is only offered when Is_Have_Item reports the player owns something.
                    // Otherwise message 7 is shown and the top menu returns.
                    if ( TGameData.Instance.Is_Have_Item() )
                    {
                        TSale_Item _sale_item;
                        do
                        {
                            TItems_Image.Instance.Show( "Sale_Item" );
                            do
                            {
                                _sale_item = TItems_Image.Instance.Info_Item as TSale_Item;
                                if ( _sale_item != null )
                                {
                                    TItems_Image.Instance.Info_Item = null;
                                    // A sale price of 0 gets its own message, 8, rather than the
                                    // usual name-and-price text, 6.
                                    if ( _sale_item.Gold == 0 )
                                        _ins.Display_Shop_Text( "Item_Shop", 8 );
                                    else
                                        _ins.Display_Shop_Text( "Item_Shop", 6, _sale_item.Name,
                                            "$" + _sale_item.Gold.ToString() );
                                }

                                yield return null;
                            }
                            while ( _ins.Wait_Items_Menu_Flag );

                            _sale_item = TItems_Image.Instance.Selected_Item as TSale_Item;
                            if ( _sale_item != null )
                            {
                                THelper.PlaySound( Sale_AudioClip );

                                TText_Anime_Image.Instance.Show( TText_Anime_Image.TType.Sale );

                                _ins.Display_Shop_Text( "Item_Shop", 9, "$" + _sale_item.Gold.ToString() );

                                // Selling adds the sale price and removes one unit of that item
                                // id, the mirror of the buy step.
                                TGameData.Instance.Gold += _sale_item.Gold;
                                TGameData.Instance.Add_Item_CC( _sale_item.Id, -1 );
                                TStatus_Plane.Instance.Update_Gold();

                                while ( _ins.Check_Disp_Text_End )
                                    yield return null;

                                yield return new WaitForSeconds( 2f );

                                _ins.Display_Shop_Text( "Arms_Shop", 4 );
                            }
                        }
                        while ( _sale_item != null );
                    }
                    else
                    {
                        _ins.Display_Shop_Text( "Item_Shop", 7 );

                        while ( _ins.Wait_Text_Flag )
                            yield return null;
                    }

                    break;
                case 2:
                    // Goodbye text. After it, Menu3_Ans is still 2, so the outer do-while ends.
                    _ins.Display_Shop_Text( "Item_Shop", 5 );

                    while ( _ins.Wait_Text_Flag )
                        yield return null;
                    break;
            }
        }
        while ( _ins.Menu3_Ans != 2 );

        _ins.Hiden();
        FActor.Actor_Info.Hiden();
    }

    /// <summary>
    /// Arms shop loop with the same shape as the item shop: 0 buys, 1 sells, 2 leaves, and the top
    /// menu repeats until 2 is chosen. It adds or removes counts through Add_Arms_CC instead of
    /// Add_Item_CC.
    /// </summary>
    private IEnumerator OnCoroutine_Arms_Shop()
    {
        var _ins = TText_Plane.Instance;

        FActor.Actor_Info.Display_Talk_Info();

        do
        {
            THelper.PlaySound( Press_Key_AudioClip );

            _ins.Display_Shop_Menu( "Arms_Shop", 1, 2 );

            while ( _ins.Wait_Shop_Menu_Flag )
                yield return null;

            switch ( _ins.Menu3_Ans )
            {
                case 0:
                    TBuy_Arms _buy_arms;
                    // Reopens the arms list after every purchase until the menu closes without a
                    // TBuy_Arms selection.
                    do
                    {
                        TItems_Image.Instance.Show( "Buy_Arms" );
                        do
                        {
                            _buy_arms = TItems_Image.Instance.Info_Item as TBuy_Arms;
                            if ( _buy_arms != null )
                            {
                                TItems_Image.Instance.Info_Item = null;
                                // Message 3 when the price is above the current gold, message 10
                                // otherwise.
                                if ( (int) TGameData.Instance.Gold < _buy_arms.Gold )
                                    _ins.Display_Shop_Text( "Arms_Shop", 3, _buy_arms.Name,
                                        "$" + _buy_arms.Gold.ToString() );
                                else
                                    _ins.Display_Shop_Text( "Arms_Shop", 10, _buy_arms.Name,
                                        "$" + _buy_arms.Gold.ToString() );
                            }

                            yield return null;
                        }
                        while ( _ins.Wait_Items_Menu_Flag );

                        _buy_arms = TItems_Image.Instance.Selected_Item as TBuy_Arms;
                        if ( _buy_arms != null )
                        {
                            THelper.PlaySound( Buy_AudioClip );

                            TText_Anime_Image.Instance.Show( TText_Anime_Image.TType.Buy );

                            _ins.Display_Shop_Text( "Arms_Shop", 11, _buy_arms.Gold.ToString() );

                            TGameData.Instance.Gold -= _buy_arms.Gold;
                            TGameData.Instance.Add_Arms_CC( _buy_arms.Id, 1 );
                            TStatus_Plane.Instance.Update_Gold();

                            while ( _ins.Check_Disp_Text_End )
                                yield return null;

                            yield return new WaitForSeconds( 2f );

                            _ins.Display_Shop_Text( "Arms_Shop", 4 );
                        }
                    }
                    while ( _buy_arms != null );
                    break;
                case 1:
                    // Is_Have_Arms gates the sell list. Without it, message 7 is shown and the top
                    // menu comes back.
                    if ( TGameData.Instance.Is_Have_Arms() )
                    {
                        TSale_Arms _sale_arms;
                        do
                        {
                            TItems_Image.Instance.Show( "Sale_Arms" );
                            do
                            {
                                _sale_arms = TItems_Image.Instance.Info_Item as TSale_Arms;
                                if ( _sale_arms != null )
                                {
                                    TItems_Image.Instance.Info_Item = null;
                                    // Inspecting a piece that is currently equipped, as armor or
                                    // as weapon, when only one is owned plays an error sound and
                                    // shows message 12. For example, Used_Arms = 5 with
                                    // Get_Arms_CC(5) = 1 gives message 12, while a count of 2
                                    // falls through to the price messages.
                                    if ( ( TGameData.Instance.Used_Armor == _sale_arms.Id ||
                                           TGameData.Instance.Used_Arms == _sale_arms.Id ) &&
                                         TGameData.Instance.Get_Arms_CC( _sale_arms.Id ) == 1 )
                                    {
                                        THelper.PlaySound( Used_Error_AudioClip );
                                        _ins.Display_Shop_Text( "Arms_Shop", 12 );
                                    }
                                    else if ( _sale_arms.Gold == 0 )
                                        _ins.Display_Shop_Text( "Arms_Shop", 8 );
                                    else
                                        _ins.Display_Shop_Text( "Arms_Shop", 6, _sale_arms.Name,
                                            "$" + _sale_arms.Gold.ToString() );
                                }

                                yield return null;
                            }
                            while ( _ins.Wait_Items_Menu_Flag );

                            // A non-null selection here proceeds to the sale steps below. The list
                            // then reopens until nothing is selected.
                            _sale_arms = TItems_Image.Instance.Selected_Item as TSale_Arms;
                            if ( _sale_arms != null )
                            {
                                THelper.PlaySound( Sale_AudioClip );

                                TText_Anime_Image.Instance.Show( TText_Anime_Image.TType.Sale );

                                _ins.Display_Shop_Text( "Arms_Shop", 9, "$" + _sale_arms.Gold.ToString() );

                                // Gold is added and the bar refreshed before the owned count drops
                                // by one.
                                TGameData.Instance.Gold += _sale_arms.Gold;
                                TStatus_Plane.Instance.Update_Gold();

                                TGameData.Instance.Add_Arms_CC( _sale_arms.Id, -1 );

                                while ( _ins.Check_Disp_Text_End )
                                    yield return null;

                                yield return new WaitForSeconds( 2f );

                                _ins.Display_Shop_Text( "Arms_Shop", 4 );
                            }
                        }
                        while ( _sale_arms != null );
                    }
                    else
                    {
                        _ins.Display_Shop_Text( "Arms_Shop", 7 );

                        while ( _ins.Wait_Text_Flag )
                            yield return null;
                    }

                    break;
                case 2:
                    // Goodbye message. Menu3_Ans stays 2, which ends the outer loop.
                    _ins.Display_Shop_Text( "Arms_Shop", 5 );

                    while ( _ins.Wait_Text_Flag )
                        yield return null;

                    break;
            }
        }
        while ( _ins.Menu3_Ans != 2 );

        _ins.Hiden();
        FActor.Actor_Info.Hiden();
    }

    /// <summary>
    /// Starts the load sequence as a coroutine. The caller returns at once while the fade and load
    /// continue over later frames.
    /// </summary>
    public void OnGame_Load( int _slot )
    {
        StartCoroutine( OnCoroutine_Load( _slot ) );
    }

    /// <summary>
    /// Loads a save slot behind a closing circle mask, then rebuilds the scene from the loaded
    /// TGameData in order. Map and music come first, then the player's mode, position and facing.
    /// The camera comes after that, followed by the panels and the reopening mask.
    /// </summary>
    private IEnumerator OnCoroutine_Load( int _slot )
    {
        TControl_Plane.Instance.Hiden();
        // The mask is centred 1.28 units above the player's position. The fade-out below uses the
        // same offset.
        TCircle_Mask.Instance.FaderIn( TPlayer.Instance.Position + new Vector3( 0f, 1.28f, 0f ) );

        // One second lets the mask close fully before the world is rebuilt under it.
        yield return new WaitForSeconds( 1f );

        TGameData.Instance.Load( _slot );

        // The map icon is switched off when the loaded map is map 0.
        if ( (int) TGameData.Instance.MapNo == 0 )
            TControl_Plane.Instance.Map_Icon_Off();

        Builder_Map();

        PlayBgm();

        // Init is told whether the loaded map is map 0 before the saved position and direction are
        // applied.
        TPlayer.Instance.Init( (int) TGameData.Instance.MapNo == 0 );
        TPlayer.Instance.transform.position = new Vector3( TGameData.Instance.Player_X,
            TGameData.Instance.Player_Y, 0f );
        TPlayer.Instance.RpgDir = (int) TGameData.Instance.Player_Dir;
        // Hidden a second time after the rebuild, matching the hide done before loading.
        TControl_Plane.Instance.Hiden();

        // Runs only after the player has been moved to the saved position.
        TCameraFollow.Instance.Init();

        TUsed_Items_Plane.Instance.Hiden();
        TStatus_Plane.Instance.Show();

        TCircle_Mask.Instance.FaderOut( TPlayer.Instance.Position + new Vector3( 0f, 1.28f, 0f ), 0.5f, true );
        Show_MapName();

        // Passes TGameData's Slot value as it stands after Load, not the _slot argument directly.
        TLoadGame_Client.Instance.Req_Load_Gold( TGameData.Instance.Slot );
    }

    /// <summary>
    /// Starts the save sequence as a coroutine and returns immediately.
    /// </summary>
    public void OnGame_Save( int _slot )
    {
        StartCoroutine( OnCoroutine_Save( _slot ) );
    }

    /// <summary>
    /// Closes the mask on the player, waits one second, and writes the slot while the screen is
    /// covered. It then shows the "Admin_LoadSave" view and reopens the mask.
    /// </summary>
    private IEnumerator OnCoroutine_Save( int _slot )
    {
        TCircle_Mask.Instance.FaderIn( TPlayer.Instance.transform.position );

        yield return new WaitForSeconds( 1f );

        TGameData.Instance.Save( _slot );

        TUsed_Items_Image.Instance.Show( "Admin_LoadSave" );

        TCircle_Mask.Instance.FaderOut( TPlayer.Instance.transform.position, 0.5f, true );
    }

    /// <summary>
    /// Chooses the effect's local offset from what the target is. Players, actors, doors and map
    /// events get 0.24 units up. Anything else gets the target's own origin.
    /// </summary>
    private void Disp_Map_FX( int _idx, Transform _tran )
    {
        var _vec = Vector3.zero;
        if ( _tran.GetComponent<TPlayer>() != null || _tran.GetComponent<TActor>() != null ||
             _tran.GetComponent<TMapDoor>() != null || _tran.GetComponent<TMapEvent>() != null )
            _vec = new Vector3( 0f, 0.24f, 0f );

        Disp_Map_FX( _idx, _tran, _vec );
    }

    /// <summary>
    /// Spawns effect prefab _idx as a child of _tran. Indices outside FX_Map_prefab_ary throw from
    /// the array access.
    /// </summary>
    private void Disp_Map_FX( int _idx, Transform _tran, Vector3 _position )
    {
        var _clone = Instantiate( FX_Map_prefab_ary[_idx] );
        // Parenting happens before the position is set, so _position below is applied relative to
        // _tran.
        _clone.transform.parent = _tran;

        // SelfDestruct is added only when the prefab does not already carry one, so each clone
        // gets at most one.
        if ( _clone.GetComponent<SelfDestruct>() == null )
            _clone.AddComponent<SelfDestruct>();

        _clone.transform.localPosition = _position;

        var _renderer = _clone.GetComponent<Renderer>();
        if ( _renderer != null )
            _renderer.sortingLayerName = "FX";

        // GetComponentsInChildren includes the root object, so the root renderer is set again here
        // along with every child renderer.
        var _rays = _clone.GetComponentsInChildren<Renderer>();
        for ( var i = 0; i < _rays.Length; i++ ) _rays[i].sortingLayerName = "FX";
    }

    /// <summary>
    /// Unparented variant. With no parent, localPosition is the world position, so _position is in
    /// world coordinates.
    /// </summary>
    private void Disp_Map_FX( int _idx, Vector3 _position )
    {
        var _clone = Instantiate( FX_Map_prefab_ary[_idx] );
        if ( _clone.GetComponent<SelfDestruct>() == null )
            _clone.AddComponent<SelfDestruct>();

        _clone.transform.localPosition = _position;

        var _renderer = _clone.GetComponent<Renderer>();
        if ( _renderer != null )
            _renderer.sortingLayerName = "FX";

        var _rays = _clone.GetComponentsInChildren<Renderer>();
        for ( var i = 0; i < _rays.Length; i++ ) _rays[i].sortingLayerName = "FX";
    }

    public void OnRpg_Used_Item( int _id )
    {
        StartCoroutine( OnCoroutine_Used_Item( _id ) );
    }

    /// <summary>
    /// Uses item _id in two passes. The first pass plays the effect and, for ids 1, 2, 3, 4 and 10,
    /// spends one unit. The second pass applies the effect and shows its message. Ids 8 and 23 are
    /// not spent here. Ids outside both switches skip straight to restoring the panels.
    /// </summary>
    private IEnumerator OnCoroutine_Used_Item( int _id )
    {
        TMap_Contect.Instance.FaderOut();
        TUsed_Items_Plane.Instance.Hiden();

        // Offset used for every effect below, placing it 0.24 units above the player's origin.
        var _vec = new Vector3( 0f, 0.24f, 0f );

        switch ( _id )
        {
            case 1:
                TGameData.Instance.Add_Item_CC( _id, -1 );
                Disp_Map_FX( 5, TPlayer.Instance.transform, _vec );
                yield return new WaitForSeconds( 1 );
                break;
            case 2:
                TGameData.Instance.Add_Item_CC( _id, -1 );
                Disp_Map_FX( 6, TPlayer.Instance.transform, _vec );
                yield return new WaitForSeconds( 1 );
                break;
            case 3:
                TGameData.Instance.Add_Item_CC( _id, -1 );
                Disp_Map_FX( 7, TPlayer.Instance.transform, _vec );
                yield return new WaitForSeconds( 1 );
                break;
            case 4:
                TGameData.Instance.Add_Item_CC( _id, -1 );
                Disp_Map_FX( 8, TPlayer.Instance.transform, _vec );
                yield return new WaitForSeconds( 1 );
                break;
            case 8:
                Disp_Map_FX( 9, TPlayer.Instance.transform, _vec );
                yield return new WaitForSeconds( 0.2f );
                // Cycles the player's sprite number through 0 to 7. For example, 7 becomes 8 and
                // is wrapped back to 0 before Change_Rpg applies it.
                TGameData.Instance.Player_SpriteNo++;
                if ( (int) TGameData.Instance.Player_SpriteNo >= 8 )
                    TGameData.Instance.Player_SpriteNo = 0;

                TPlayer.Instance.Change_Rpg();
                // The 0.2 and 0.8 second waits add up to the same one second that the other items
                // wait.
                yield return new WaitForSeconds( 0.8f );
                break;
            case 10:
                TGameData.Instance.Add_Item_CC( _id, -1 );
                Disp_Map_FX( 10, TPlayer.Instance.transform, _vec );
                yield return new WaitForSeconds( 1 );
                break;
            case 23:
                Disp_Map_FX( 11, TPlayer.Instance.transform, _vec );
                yield return new WaitForSeconds( 1f );
                break;
        }

        var _ins = TText_Plane.Instance;

        var _player_name = TGameData.Instance.Player_Name;
        var _item_name = TText_Datas.Instance.Get_Item_Name( _id );


        switch ( _id )
        {
            case 1:
                // At or above maximum, HP is clamped to Max_HP and message 14 is shown without
                // healing.
                if ( (int) TGameData.Instance.HP >= (int) TGameData.Instance.Max_HP )
                {
                    TGameData.Instance.HP = TGameData.Instance.Max_HP;
                    _ins.Display_Info_Text( 14, _player_name, _item_name );
                }
                else
                {
                    // Heals a third of Max_HP using float division, then truncates. For example,
                    // Max_HP 100 with HP 90 adds 33 to reach 123, which the next check clamps to
                    // 100.
                    TGameData.Instance.HP += (int) ( (int) TGameData.Instance.Max_HP / (float) 3 );
                    if ( (int) TGameData.Instance.HP > (int) TGameData.Instance.Max_HP )
                        TGameData.Instance.HP = TGameData.Instance.Max_HP;
                    _ins.Display_Info_Text( 15, _player_name, _item_name );
                }

                while ( _ins.Wait_Text_Flag )
                    yield return null;

                break;
            case 2:
                // Message 16 when the player was not poisoned, message 17 when they were.
                // Poisoning is reset to 0 and the blood overlay hidden either way.
                if ( (int) TGameData.Instance.Poisoning == 0 )
                    _ins.Display_Info_Text( 16, _player_name, _item_name );
                else
                {
                    TBlood_Image.Instance.Hiden( false );
                    _ins.Display_Info_Text( 17, _player_name, _item_name );
                }

                TGameData.Instance.Poisoning = 0;
                TBlood_Image.Instance.Hiden( false );

                while ( _ins.Wait_Text_Flag )
                    yield return null;

                break;
            case 3:
                if ( (int) TGameData.Instance.HP >= (int) TGameData.Instance.Max_HP )
                {
                    TGameData.Instance.HP = TGameData.Instance.Max_HP;
                    _ins.Display_Info_Text( 14, _player_name, _item_name );
                }
                else
                {
                    // Same as item 1 but heals half. For example, Max_HP 75 adds 37.
                    TGameData.Instance.HP += (int) ( (int) TGameData.Instance.Max_HP / (float) 2 );
                    if ( (int) TGameData.Instance.HP > (int) TGameData.Instance.Max_HP )
                        TGameData.Instance.HP = TGameData.Instance.Max_HP;
                    _ins.Display_Info_Text( 15, _player_name, _item_name );
                }

                while ( _ins.Wait_Text_Flag )
                    yield return null;
                break;
            case 4:
                if ( (int) TGameData.Instance.HP >= (int) TGameData.Instance.Max_HP )
                {
                    TGameData.Instance.HP = TGameData.Instance.Max_HP;
                    _ins.Display_Info_Text( 14, _player_name, _item_name );
                }
                else
                {
                    // Restores HP to Max_HP in one step. Only the message differs from the
                    // already-full case.
                    TGameData.Instance.HP = TGameData.Instance.Max_HP;
                    _ins.Display_Info_Text( 15, _player_name, _item_name );
                }

                while ( _ins.Wait_Text_Flag )
                    yield return null;
                break;
            // The sprite change was already done in the first switch, so there is no message for
            // this item.
            case 8:
                break;
            case 10:
                // Integer Random.Range excludes its upper bound, so this adds 10 to 19.
                var _add_mp = Random.Range( 10, 20 );
                TGameData.Instance.Adject_MP += _add_mp;

                // Max_MP is rebuilt from the level's base MP plus the accumulated Adject_MP, then
                // MP is filled to it. For example, a base of 40 with Adject_MP 15 gives 55.
                TGameData.Instance.Max_MP = TGameData.Instance.Get_Level_MP( (int) TGameData.Instance.Level ) +
                                            (int) TGameData.Instance.Adject_MP;
                TGameData.Instance.MP = TGameData.Instance.Max_MP;

                _ins.Display_Info_Text( 19, _player_name, _item_name );

                while ( _ins.Wait_Text_Flag )
                    yield return null;
                break;
            case 23:
                if ( (int) TGameData.Instance.Poisoning == 0 )
                    _ins.Display_Info_Text( 16, _player_name, _item_name );
                else
                {
                    TBlood_Image.Instance.Hiden( false );
                    _ins.Display_Info_Text( 17, _player_name, _item_name );
                }

                TGameData.Instance.Poisoning = 0;
                TBlood_Image.Instance.Hiden( false );

                while ( _ins.Wait_Text_Flag )
                    yield return null;

                break;
        }


        // Runs after every id, including unhandled ones, and brings back the control and status
        // panels the field screen needs.
        _ins.Hiden();
        TControl_Plane.Instance.Show();
        TStatus_Plane.Instance.Show();
    }


    /// <summary>
    /// Starts OnCoroutine_Used_Moves on this MonoBehaviour, so it stops if the component is
    /// destroyed or its GameObject is deactivated.
    /// </summary>
    public void OnRpg_Used_Moves( int _id )
    {
        StartCoroutine( OnCoroutine_Used_Moves( _id ) );
    }
}
