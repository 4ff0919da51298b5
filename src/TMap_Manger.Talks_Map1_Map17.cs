/*
 * Runs a map manager's in-map scripted behaviour. It applies restorative moves, picks the map
 * title and music, and counts down walked distance to start random encounters. It also starts a
 * move to a preset map position by table index, and dispatches talks with map actors by FActor.Id.
 * Each talk routine is a coroutine on TText_Plane.Instance: it shows speaker info, displays text
 * or a menu, yields until the plane's wait flags clear, then hides the text plane and the speaker
 * info. Talks can also spend Gold, start boat travel, open doors or restore HP and MP. Map_Data,
 * FActor and the FCombat_ fields are shared with the rest of the class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class TMap_Manger : MonoBehaviour
{
    /// <summary>
    /// Applies move _id once the item plane is hidden. An effect sprite and a one-second pause come
    /// first, then the stat change, then one info text that must finish before the control and
    /// status planes come back. Ids other than 1, 3, 4 and 12 skip both switches and only restore
    /// the UI.
    /// </summary>
    IEnumerator OnCoroutine_Used_Moves( int _id ) {
        TMap_Contect.Instance.FaderOut();
        TUsed_Items_Plane.Instance.Hiden();
        // Vertical offset for the effect sprite, so it is drawn slightly above the player's
        // transform.
        Vector3 _vec = new Vector3( 0, 0.24f ,0 );
        // Each handled move shows its own effect index (14 to 17), then waits one second before
        // any text appears.
        switch ( _id ) {
            case 1:
                Disp_Map_FX( 14, TPlayer.Instance.transform, _vec );
                yield return new WaitForSeconds( 1 );
                break;
            case 3:
                Disp_Map_FX( 15, TPlayer.Instance.transform, _vec );
                yield return new WaitForSeconds( 1 );
                break;
            case 4:
                Disp_Map_FX( 16, TPlayer.Instance.transform, _vec );
                yield return new WaitForSeconds( 1 );
                break;
            case 12:
                Disp_Map_FX( 17, TPlayer.Instance.transform, _vec );
                yield return new WaitForSeconds( 1 );
                break;
        }
        // Message 14 or 16 is shown when the move changes nothing, and 15 or 17 when it takes
        // effect. Both the player name and the move name are passed for the text to use.
        TText_Plane _ins = TText_Plane.Instance;
        string _player_name = TGameData.Instance.Player_Name;
        string _moves_name = TText_Datas.Instance.Get_Moves_Name( _id );
        switch ( _id ) {
            case 1:
                // Move 1 heals a third of Max_HP, cast down to int. Example: with Max_HP 100 and
                // HP 80, HP becomes 80 + 33 = 113 and is clamped to 100. Message 15 is still
                // shown, because fullness is only checked before healing.
                if ( TGameData.Instance.HP == TGameData.Instance.Max_HP ) {
                    TGameData.Instance.HP = TGameData.Instance.Max_HP;
                    _ins.Display_Info_Text( 14, _player_name, _moves_name );
                } else {
                    // The third is computed in float and then truncated. With Max_HP 10, the heal
                    // is 3.
                    TGameData.Instance.HP += (int)( TGameData.Instance.Max_HP / 3f );
                    if ( TGameData.Instance.HP > TGameData.Instance.Max_HP ) TGameData.Instance.HP = TGameData.Instance.Max_HP;
                    _ins.Display_Info_Text( 15, _player_name, _moves_name );   
                }
                while( _ins.Wait_Text_Flag ) yield return null;
                break;
            case 3:
                // Move 3 heals half of Max_HP and decides the message after the clamp. Example:
                // with Max_HP 100 and HP 60, HP reaches 110, is set to 100, and message 14 is
                // shown. With HP 30, HP becomes 80 and message 15 is shown.
                TGameData.Instance.HP += (int)( TGameData.Instance.Max_HP / 2f );
                if ( TGameData.Instance.HP >= TGameData.Instance.Max_HP ) {
                    TGameData.Instance.HP = TGameData.Instance.Max_HP;
                    _ins.Display_Info_Text( 14, _player_name, _moves_name );
                } else {
                    _ins.Display_Info_Text( 15, _player_name, _moves_name );
                }
                while( _ins.Wait_Text_Flag ) yield return null;
                break;
            case 4:
                // Move 4 cures poison. Message 16 is shown when Poisoning is already 0, and 17
                // otherwise.
                if ( TGameData.Instance.Poisoning == 0 ) {
                    _ins.Display_Info_Text( 16, _player_name, _moves_name );
                } else {
                    TBlood_Image.Instance.Hiden( false );
                    _ins.Display_Info_Text( 17, _player_name, _moves_name );
                }
                // Poisoning is zeroed and the blood overlay is hidden whichever message was
                // chosen.
                TGameData.Instance.Poisoning = 0;
                TBlood_Image.Instance.Hiden( false );
                while( _ins.Wait_Text_Flag ) yield return null;
                break;
            case 12:
                // Move 12 restores HP to Max_HP in one step. Message 14 is shown when HP is
                // already full.
                if ( TGameData.Instance.HP == TGameData.Instance.Max_HP ) {
                    _ins.Display_Info_Text( 14, _player_name, _moves_name );
                } else {
                    TGameData.Instance.HP = TGameData.Instance.Max_HP;
                    _ins.Display_Info_Text( 15, _player_name, _moves_name );
                }
                while( _ins.Wait_Text_Flag ) yield return null;
                break;
        }
        // Runs after any move, including unhandled ids, so the dialogue is closed and the control
        // and status planes always return.
        _ins.Hiden( true );
        TControl_Plane.Instance.Show();
        TStatus_Plane.Instance.Show();
    }

    /// <summary>
    /// Map 43 shows menu text 82 instead of its own name until event flag 58 equals 1. Every other
    /// map shows Map_Data.Name.
    /// </summary>
    private void Show_MapName() {  
        if ( Map_Data.Id == 43 && TGameData.Instance.Get_Events_Flag( 58 ) != 1 ) {
            TMapName.Instance.Show( TText_Datas.Instance.Get_Menu_Text( 82 ) );   
        } else {
            TMapName.Instance.Show( Map_Data.Name );   
        }       
    }

    #region Test_Event

    /// <summary>
    /// Looks up row _eventId in the table and starts OnCoroutine_MoveTo with that row's map,
    /// position and event number. _eventId must be between 0 and the row count minus one.
    /// </summary>
    public void Test_Event( int _eventId ) {
        // Each row holds a map number, an x and y position, and an event number. The numbers are
        // kept as floats so they fit one array, and the integer columns are cast back below. Row
        // 0, for example, sends the player to map 2 at (29.84, 19.52). The last column is 4 in
        // every row.
        float[,] _ary = new float[,] {
            { 2, 29.84f, 19.52f, 4},
            { 47, 12.32f, 28.64f, 4},
            { 13, 18.40f, 22.88f, 4},
            { 48, 11.36f, 31.20f, 4},
            { 14, 19.36f, 30.24f, 4},
            { 4, 13.28f, 20.96f, 4},
            { 49, 18.72f, 15.20f, 4},
            { 15, 25.12f, 33.76f, 4},
            { 6, 25.12f, 31.20f, 4},
            { 44, 24.16f, 23.52f, 4},
            { 44, 16.16f, 23.52f, 4},
            { 44, 10.40f, 17.76f, 4},
            { 17, 7.52f, 15.52f, 4},
            { 50, 19.04f, 23.52f, 4},
            { 10, 20.00f, 19.36f, 4},
            { 10, 24.80f, 21.92f, 4},
            { 10, 20.32f, 7.84f, 4},
            { 51, 19.68f, 16.16f, 4},
            { 51, 19.36f, 21.28f, 4},
            { 20, 20.96f, 9.12f, 4},
            { 21, 35.36f, 8.16f, 4},
            { 21, 35.36f, 8.16f, 4},
            { 0, 18.08f, 14.56f, 4},
            { 22, 16.16f, 26.08f, 4},
            { 12, 26.08f, 31.20f, 4},
            { 12, 8.16f, 29.60f, 4},
            { 26, 30.80f, 19.36f, 4},
            { 12, 11.04f, 14.56f, 4},
            { 29, 25.12f, 14.88f, 4},
            { 30, 20.16f, 24.16f, 4},
            { 12, 11.04f, 14.56f, 4},
            { 5, 13.52f, 27.68f, 4},
            { 4, 20.64f, 25.76f, 4},
            { 11, 14.24f, 15.52f, 4},
            { 9, 17.44f, 30.56f, 4},
            { 8, 9.44f, 32.48f, 4},
            { 26, 30.80f, 19.36f, 4},
            { 9, 8.80f, 24.16f, 4},
            { 8, 9.44f, 32.48f, 4},
            { 5, 20.00f, 32.80f, 4},
            { 5, 8.80f, 15.84f, 4},
            { 8, 13.60f, 10.08f, 4},
            { 7, 27.85f, 30.77f, 4},
            { 8, 21.92f, 33.76f, 4},
            { 5, 8.80f, 15.84f, 4},
            { 1, 7.52f, 33.44f, 4},
            { 1, 15.84f, 6.88f, 4},
            { 32, 18.64f, 23.84f, 4},
            { 30, 20.16f, 24.16f, 4},
            { 12, 11.04f, 14.56f, 4},
            { 46, 16.96f, 34.32f, 4},
            { 45, 21.60f, 20.64f, 4},
            { 12, 11.04f, 14.56f, 4},
            { 34, 15.52f, 25.44f, 4},
            { 12, 11.04f, 14.56f, 4},
            { 40, 20.88f, 5.92f, 4},
            { 36, 20.56f, 20.00f, 4},
            { 37, 20.96f, 20.00f, 4},
            { 43, 16.56f, 28.48f, 4},
            { 37, 19.36f, 14.24f, 4},
            { 37, 21.28f, 11.68f, 4},
        };
        // Columns 0 and 3 are truncated to int. The z position is always 0.
        int _map_no = (int)_ary[ _eventId, 0 ];
        Vector3 _vec = new Vector3( _ary[ _eventId, 1 ], _ary[ _eventId, 2 ], 0 );
        int _event_no = (int)_ary[ _eventId, 3 ];
        StartCoroutine( OnCoroutine_MoveTo( _map_no, _vec, _event_no, 0.5f, 1, 0.5f ) );
    }
    
    #endregion

    #region MapArea Combat
    /// <summary>
    /// Builds the resource path bgm/map{n} from the map's Bgm_No. _music_delay is passed straight
    /// through to THelper.PlayMusic.
    /// </summary>
    public void PlayBgm( float _music_delay = 0.5f ) {
        int _bgm_no = Map_Data.Bgm_No;

        // On map 17, track 5 replaces the map's own track while event flag 12 is 0 or below.
        if ( Map_Data.Id == 17 ) {
            if ( TGameData.Instance.Get_Events_Flag( 12 ) <= 0 ) _bgm_no = 5;
        }
        
        THelper.PlayMusic( string.Format( "bgm/map{0}", _bgm_no ), 0.5f, _music_delay, true );
    }

    /// <summary>
    /// Called repeatedly. It subtracts the distance the player moved since the last call from a
    /// random budget in FCombat_Distance1, and starts a combat once the budget is used up. Maps
    /// without background or enemy arrays never have encounters.
    /// </summary>
    private void OnMapArea_Combat() {
        if ( FBgNo_ary == null || FEnemy_ary == null ) return;

        // A budget of 0 means none is set, so a new one is rolled. It is FCombat_Distance0 times a
        // random factor from 1 to 2, times 15. Example: FCombat_Distance0 of 2 and a factor of 1.5
        // give 45 units of walking.
        if ( FCombat_Distance1 == 0 ) {
            FCombat_Distance1 = FCombat_Distance0 * Random.Range( 1f, 2f ) * 15f;
            Debug.Log( FCombat_Distance1 );
        }
        float _distance = 0;
        // A zero FCombat_Position is taken as "no previous position", so the first call only
        // records where the player is and subtracts nothing.
        if ( FCombat_Position != Vector3.zero ) {
            _distance = Vector3.Distance( FCombat_Position, TPlayer.Instance.transform.position );
            if ( _distance > 0 ) {
                FCombat_Distance1 -= _distance;
            }
        }
        // The current position is stored every call, so the next call measures only the new
        // movement.
        FCombat_Position = TPlayer.Instance.transform.position;
        // Resetting to 0 makes the next call roll a fresh budget after this encounter.
        if ( FCombat_Distance1 <= 0 ) {
            FCombat_Distance1 = 0;
            int _bg_no = FBgNo_ary[ Random.Range( 0, FBgNo_ary.Length ) ];
            int _enemy_no = FEnemy_ary[ Random.Range( 0, FEnemy_ary.Length ) ];
            int _count_no;
            // Random.Range with ints excludes the upper bound. Levels 1 to 2 always meet one
            // enemy, levels 3 to 4 meet 1 or 2, and higher levels meet 1 to 3.
            if ( TGameData.Instance.Level <= 2 ) {
                _count_no = 1;
            } else if ( TGameData.Instance.Level <= 4) {
                _count_no = Random.Range( 1, 3);
            } else {
                _count_no = Random.Range( 1, 4 );
            }
            // The background and enemy are picked uniformly from FBgNo_ary and FEnemy_ary, with
            // indices from 0 to Length minus 1.
            StartCoroutine( OnCoroutine_Combat( _bg_no, _enemy_no, _count_no ) );
        }
    }
    #endregion
    
    #region Map_Talk

    // ----------------------------------------------------------------------
    public void Disp_Map1_Talk() {
        // Each talk table row is {actor id, message number} and is passed to
        // OnCoroutine_Disp_Actor_Talk. A negative flag value sends the actor to its event
        // coroutine instead.
        switch ( FActor.Id ) {
            case 1:
                // Flag 45 at 0 or above gives actor 1 its normal line. A negative value starts
                // event 45.
                if ( TGameData.Instance.Get_Events_Flag( 45 ) >= 0 ) {
                    int[,] _messege_ary = new int[,] {
                        {1, 1}
                    };
                    StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _messege_ary ) );
                } else {
                    StartCoroutine( OnCoroutine_Disp_Event45() );
                }
                break;
            case 2:
                if ( TGameData.Instance.Get_Events_Flag( 46 ) >= 0 ) {
                    int[,] _messege_ary = new int[,] {
                        {2, 1},
                        {2, 2}
                    };
                    StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _messege_ary ) );
                } else {
                    StartCoroutine( OnCoroutine_Disp_Event46() );
                }
                break;
        }
    }
    // ----------------------------------------------------------------------
    public void Disp_Map10_Talk() {
        // Dispatches map 10 actors by FActor.Id. Some actors get fixed message tables, some get
        // their own coroutines, and actors 14 to 17 open the shared shop and hotel routines.
        switch ( FActor.Id ) {
            case 1:
                int[,] _ary0 = new int[,] {
                    {1, 1}
                };
                StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary0 ) );
                break;
            case 2:
                // Flag 15 has three states here: -1 starts event 15, 0 gives message 3, and any
                // other value gives messages 1 and 2.
                if ( TGameData.Instance.Get_Events_Flag( 15 ) == -1 ) {
                    StartCoroutine( OnCoroutine_Disp_Event15() );
                } else if ( TGameData.Instance.Get_Events_Flag( 15 ) == 0 ) {
                    int[,] _ary2 = new int[,] {
                        {2, 3}
                    };
                    StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary2 ) );
                } else {
                    int[,] _ary2 = new int[,] {
                        {2, 1},
                        {2, 2}
                    };
                    StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary2 ) );
                }
                break;
            case 3:
                int[,] _ary3 = new int[,] {
                    {3, 1}
                };
                StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary3 ) );
                break;
            case 4:
                int[,] _ary4 = new int[,] {
                    {4, 1}
                };
                StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary4 ) ); 
                break;
            case 5:
                int[,] _ary5 = new int[,] {
                    {5, 1}
                };
                StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary5 ) ); 
                break;
            case 6:
                int[,] _ary6 = new int[,] {
                    {6, 1}
                };
                StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary6 ) ); 
                break;
            case 7:
                int[,] _ary7 = new int[,] {
                    {7, 1},
                    {7, 2}
                };
                StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary7 ) ); 
                break;
            case 8:
                int[,] _ary8 = new int[,] {
                    {8, 1}
                };
                StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary8 ) ); 
                break;
            case 9:
                StartCoroutine( OnCoroutine_Disp_Event14() );
                break;
            case 10:
                int[,] _ary10 = new int[,] {
                    {10, 1}
                };
                StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary10 ) ); 
                break;
            case 11:
                StartCoroutine( OnCoroutine_Map10_Actor11() );
                break;
            // Actor 12 has no talk on this map, and ids without a case do nothing.
            case 12:

                break;
            case 13:
                StartCoroutine( OnCoroutine_Map10_Actor13() );
                break;
            case 14:
                StartCoroutine( OnCoroutine_Record_Shop() );
                break;
            case 15:
                StartCoroutine( OnCoroutine_Hotel_Shop() );
                break;
            case 16:
                StartCoroutine( OnCoroutine_Item_Shop() );
                break;
            case 17:
                StartCoroutine( OnCoroutine_Arms_Shop() );
                break;
            case 18:
                StartCoroutine( OnCoroutine_Map10_Actor18() );
                break;
            case 19:
                StartCoroutine( OnCoroutine_Map10_Actor19() ); 
                break;
        }
    }
    // ----------------------------------------------------------------------
    IEnumerator OnCoroutine_Map10_Actor11() {
        TText_Plane _ins = TText_Plane.Instance;
        FActor.Actor_Info.Display_Talk_Info(); 
        // Waits on Check_Disp_Text_End rather than Wait_Text_Flag, so the yes and no menu opens
        // once the offer text is shown.
        _ins.Display_Actor_Text( 11, 1 );
        while( _ins.Check_Disp_Text_End ) yield return null;

        THelper.PlaySound( Talk_Menu_AudioClip );
        // Talk_Menu_Ans 0 is the first entry, menu text 54. Any other answer closes the dialogue.
        _ins.Display_Talk_Menu( 0, 
            TText_Datas.Instance.Get_Menu_Text( 54 ),
            TText_Datas.Instance.Get_Menu_Text( 45 )
        );
        while( _ins.Wait_Talk_Menu ) yield return null;
        if ( _ins.Talk_Menu_Ans == 0 ) {
            // Exactly 20 Gold is enough. Example: Gold 20 pays the fare and leaves 0, while Gold
            // 19 gives refusal message 3.
            if ( TGameData.Instance.Gold < 20 ) {
                _ins.Display_Actor_Text( 11, 3 );
                while( _ins.Wait_Text_Flag ) yield return null;
                _ins.Hiden( true );
            } else {
                _ins.Display_Actor_Text( 11, 2, TGameData.Instance.Player_Name );
                while( _ins.Wait_Text_Flag ) yield return null;
                // Update_Gold refreshes the status display after the deduction.
                TGameData.Instance.Gold -= 20;
                TStatus_Plane.Instance.Update_Gold();
                // The boat trip starts before the text plane is hidden, and that hide call passes
                // false where the other paths pass true.
                Instance.OnRpg_Boat_MoveTo( 1 );
                _ins.Hiden( false );
            }
        } else {
            _ins.Hiden( true );
        }
        FActor.Actor_Info.Hiden();
    }
    // ----------------------------------------------------------------------
    IEnumerator OnCoroutine_Map10_Actor13() {
        // Same flow as the actor 11 ferry, but the fare is 50 Gold and the destination is boat
        // route 3.
        TText_Plane _ins = TText_Plane.Instance;
        FActor.Actor_Info.Display_Talk_Info(); 
        _ins.Display_Actor_Text( 13, 1 );
        while( _ins.Check_Disp_Text_End ) yield return null;

        THelper.PlaySound( Talk_Menu_AudioClip );
        _ins.Display_Talk_Menu( 0, 
            TText_Datas.Instance.Get_Menu_Text( 54 ),
            TText_Datas.Instance.Get_Menu_Text( 45 )
        );
        while( _ins.Wait_Talk_Menu ) yield return null;
        if ( _ins.Talk_Menu_Ans == 0 ) {
            if ( TGameData.Instance.Gold < 50 ) {
                _ins.Display_Actor_Text( 13, 3 );
                while( _ins.Wait_Text_Flag ) yield return null;
                _ins.Hiden( true );
            } else {
                _ins.Display_Actor_Text( 13, 2, TGameData.Instance.Player_Name );
                while( _ins.Wait_Text_Flag ) yield return null;
                TGameData.Instance.Gold -= 50;
                TStatus_Plane.Instance.Update_Gold();
                Instance.OnRpg_Boat_MoveTo( 3 );
                _ins.Hiden( false );
            }
        } else {
            _ins.Hiden( true );
        }
        FActor.Actor_Info.Hiden();
    }
    // ----------------------------------------------------------------------
    IEnumerator OnCoroutine_Map10_Actor18() {
        // Single-line talk: shows message 1, waits for it to close, then hides the text plane and
        // the speaker info.
        TText_Plane _ins = TText_Plane.Instance;
        FActor.Actor_Info.Display_Talk_Info(); 
        _ins.Display_Actor_Text( 18, 1 );
        while( _ins.Wait_Text_Flag ) yield return null;
        _ins.Hiden( true );
        FActor.Actor_Info.Hiden();
    }
    // ----------------------------------------------------------------------
    IEnumerator OnCoroutine_Map10_Actor19() {
        TText_Plane _ins = TText_Plane.Instance;
        FActor.Actor_Info.Display_Talk_Info(); 
        _ins.Display_Actor_Text( 19, 1 );
        while( _ins.Wait_Text_Flag ) yield return null;
        _ins.Hiden( true );
        FActor.Actor_Info.Hiden();
    }
    // ----------------------------------------------------------------------
    public void Disp_Map12_Talk() {
        // Dispatches map 12 actors. Most get a one-line table, and actor 4 gets three lines in
        // sequence.
        switch ( FActor.Id ) {
            case 1:
                int[,] _ary1 = new int[,] {
                    {1, 1}
                };
                StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary1 ) ); 
                break;
            case 2:
                int[,] _ary2 = new int[,] {
                    {2, 1}
                };
                StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary2 ) ); 
                break;
            case 3:
                int[,] _ary3 = new int[,] {
                    {3, 1}
                };
                StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary3 ) ); 
                break;
            case 4:
                int[,] _ary4 = new int[,] {
                    {4, 1},
                    {4, 2},
                    {4, 3}
                };
                StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary4 ) ); 
                break;
            case 5:
                int[,] _ary5 = new int[,] {
                    {5, 1}
                };
                StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary5 ) ); 
                break;
            case 6:
                int[,] _ary6 = new int[,] {
                    {6, 1}
                };
                StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary6 ) ); 
                break;
            case 7:
                int[,] _ary7 = new int[,] {
                    {7, 1}
                };
                StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary7 ) ); 
                break;
            case 8:
                int[,] _ary8 = new int[,] {
                    {8, 1}
                };
                StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary8 ) ); 
                break;
            // Actor 9 has no talk here.
            case 9:
                break;
            case 10:
                // Actor 10 starts the first event whose flag is still -1, in order: 27, 30, 49,
                // 52, 54. Once none is pending, its regular conversation runs.
                if ( TGameData.Instance.Get_Events_Flag( 27 ) == -1 ) {
                    StartCoroutine( OnCoroutine_Disp_Event27() );
                } else if ( TGameData.Instance.Get_Events_Flag( 30 ) == -1 ) {
                    StartCoroutine( OnCoroutine_Disp_Event30() );
                } else if ( TGameData.Instance.Get_Events_Flag( 49 ) == -1 ) {
                    StartCoroutine( OnCoroutine_Disp_Event49() );
                } else if ( TGameData.Instance.Get_Events_Flag( 52 ) == -1 ) {
                    StartCoroutine( OnCoroutine_Disp_Event52() );
                } else if ( TGameData.Instance.Get_Events_Flag( 54 ) == -1 ) {
                    StartCoroutine( OnCoroutine_Disp_Event54() );
                } else { 
                    StartCoroutine( OnCoroutine_Map12_Actor10() );
                }
                break;
            case 11:
                StartCoroutine( OnCoroutine_Record_Shop() );
                break;
            case 12:
                StartCoroutine( OnCoroutine_Hotel_Shop() );
                break;
            case 13:
                StartCoroutine( OnCoroutine_Item_Shop() );
                break;
            case 14:
                StartCoroutine( OnCoroutine_Arms_Shop() );
                break;
            case 15:
                StartCoroutine( OnCoroutine_Disp_Event24() );
                break;
            case 16:
                StartCoroutine( OnCoroutine_Map12_Actor16() );
                break;
        }
    }
    // ----------------------------------------------------------------------
    IEnumerator OnCoroutine_Map12_Actor10() {
        TText_Plane _ins = TText_Plane.Instance;
        int[,] _ary;
        // The first flag still at -1 decides the conversation, checked in order: 28, 31, 50, 53,
        // 55, 58, 59. Each row is {speaker id, message number}, and speaker 0 means the player.
        if ( TGameData.Instance.Get_Events_Flag( 28 ) == -1 ) {
            _ary = new int[,] {
                {10, 0},
                { 0, 1}
            };
        } else if ( TGameData.Instance.Get_Events_Flag( 31 ) == -1 ) {
            _ary = new int[,] {
                {10, 15},
                { 0, 16}
            };
        } else if ( TGameData.Instance.Get_Events_Flag( 50 ) == -1 ) {
            _ary = new int[,] {
                {10, 17},
                { 0, 18}
            };
        } else if ( TGameData.Instance.Get_Events_Flag( 53 ) == -1 ) {
            _ary = new int[,] {
                {10, 19},
                { 0, 20 }
            };
        } else if ( TGameData.Instance.Get_Events_Flag( 55 ) == -1 ) {
            _ary = new int[,] {
                {10, 21},
                { 0, 22}
            };
        } else if ( TGameData.Instance.Get_Events_Flag( 58 ) == -1 ) {
            _ary = new int[,] {
                {10, 23},
                { 0, 24},
                {10, 25},
                {10, 26},
                { 0, 27},
                {10, 28},
                {10, 29},
                {10, 30},
                {10, 31},
                {10, 32},
                {10, 33}
            };
        } else if ( TGameData.Instance.Get_Events_Flag( 59 ) == -1 ) {
            _ary = new int[,] {
                {10, 34},
                { 0, 35},
                {10, 36},
                {10, 37},
                {10, 38},
                {10, 39},
                { 0, 40}
            };
        } else {
            // After every listed flag is set, actor 10 speaks messages 2 to 14 alone.
            _ary = new int[,] {
                {10, 2},
                {10, 3},
                {10, 4},
                {10, 5},
                {10, 6},
                {10, 7},
                {10, 8},
                {10, 9},
                {10, 10},
                {10, 11},
                {10, 12},
                {10, 13},
                {10, 14}
            };
        }
        TActor _actor = null;
        TActor _actor8 = TActors.Instance.Get_Actor( 8 );
        TActor _actor15 = TActors.Instance.Get_Actor( 15 );
        // GetLength(0) is the row count, so each row becomes one line of dialogue.
        int _cc = _ary.GetLength( 0 );
        for ( int i = 0; i < _cc; i++ ) { 
            int _actor_id = _ary[ i, 0 ];
            int _message_no = _ary[ i, 1 ];

            // For speaker 0 the player's own talk info is shown. Other ids are looked up in
            // TActors, and a missing actor simply shows no info.
            if ( _actor_id == 0 ) {
                _actor = null;
                TPlayer.Instance.Actor_Info.Display_Talk_Info(); 
            } else {
                _actor = TActors.Instance.Get_Actor( _actor_id );
                if ( _actor != null ) _actor.Actor_Info.Display_Talk_Info(); 
            }

            // The player name is passed with every message for the text to use.
            _ins.Display_Actor_Text( 10, _message_no, TGameData.Instance.Player_Name );
            while( _ins.Wait_Text_Flag ) yield return null;
            
            // Both the speaker's info and the player's info are hidden after each line, so only
            // one indicator shows at a time.
            if ( _actor != null ) _actor.Actor_Info.Hiden();
            TPlayer.Instance.Actor_Info.Hiden();
        }
        _ins.Hiden( true );
        FActor.Actor_Info.Hiden();
    }

    /// <summary>
    /// Free rest offer. It switches the music to bgm/AKM026 and offers menu texts 73 and 49.
    /// Choosing the first entry restores HP and MP and shows picture 17 with two closing lines.
    /// </summary>
    IEnumerator OnCoroutine_Map12_Actor16() {
        THelper.PlayMusic( "bgm/AKM026", 0.5f, 0.5f, true );
        TText_Plane _ins = TText_Plane.Instance;
        FActor.Actor_Info.Display_Talk_Info(); 
        _ins.Display_Actor_Text( 16, 0 );
        while( _ins.Check_Disp_Text_End ) yield return null;

        THelper.PlaySound( Talk_Menu_AudioClip );
        _ins.Display_Talk_Menu( 0, 
            TText_Datas.Instance.Get_Menu_Text( 73 ),
            TText_Datas.Instance.Get_Menu_Text( 49 )
        );
        while( _ins.Wait_Talk_Menu ) yield return null;
        if ( _ins.Talk_Menu_Ans == 0 ) {
            THelper.PlaySound( Hotel_AudioClip );
            TText_Anime_Image.Instance.Show( TText_Anime_Image.TType.Hotel );
            // The 1.25 second wait lets the hotel animation play before the circle mask closes on
            // the player.
            yield return new WaitForSeconds( 1.25f );
            TCircle_Mask.Instance.FaderIn( TPlayer.Instance.transform.position, 0.5f );
            yield return new WaitForSeconds( 1f );
            // HP and MP are set while the mask covers the screen, and the status plane is
            // refreshed after the fade-out has been started.
            TGameData.Instance.HP = TGameData.Instance.Max_HP;
            TGameData.Instance.MP = TGameData.Instance.Max_MP;
            TCircle_Mask.Instance.FaderOut( TPlayer.Instance.transform.position, 0.5f, true );
            _ins.Display_Picture( 17, 1f );
            _ins.Display_Actor_Text( 16, 1 );
            TStatus_Plane.Instance.Update_HP();
            TStatus_Plane.Instance.Update_MP();
            while( _ins.Wait_Text_Flag ) yield return null;
            _ins.Display_Actor_Text( 16, 2, TGameData.Instance.Player_Name );
            while( _ins.Wait_Text_Flag ) yield return null;
            _ins.Hiden_Picture();
        }
        _ins.Hiden( true );
        FActor.Actor_Info.Hiden();
    }
    // ----------------------------------------------------------------------
    public void Disp_Map13_Talk() {
        int _actor_no = FActor.Id;
        switch ( _actor_no ) {
            case 1:
                StartCoroutine( OnCoroutine_Map13_Actor1() );
                break;
        }
    }
    /// <summary>
    /// Map 13 actor 1 scene. It hides the search pointer and the control plane and shows an
    /// exclamation on the player. While door 1 is active, a scripted exchange ends with the door
    /// opening. Otherwise event message 11 is shown.
    /// </summary>
    IEnumerator OnCoroutine_Map13_Actor1() {
        TText_Plane _ins = TText_Plane.Instance;
        TSearch_Ptr.Instance.Hiden();
        TPlayer.Instance.Actor_Info.Display_Exclamation_Info();
        TControl_Plane.Instance.Hiden();
        TMapDoor _mapdoor = TMapDoors.Instance.Get_Door( 1 );
        TActor _actor = null;
        // Rows are {speaker id, event message number}. Speaker 0 is the player, and speaker -1
        // marks an action step instead of a line of text.
        if ( _mapdoor.gameObject.activeSelf ) {
            int[,] _ary0 = new int[,] {
                {1, 7},
                {0, 8},
                {1, 9},
                {-1, 0},
                {1, 10}
            };
            int _cc = _ary0.GetLength( 0 );
            TActor _actor1 = TActors.Instance.Get_Actor( 1 );
            for( int i = 0; i < _cc; i++ ) {
                int _actor_id = _ary0[ i, 0 ];
                int _message_no = _ary0[ i, 1 ];
                // The action step hides the text and calls MoveTo on actor 1 with (-0.64, 0, 0).
                // After one second it plays the door sound and opens door 1, before the last line
                // (message 10) is shown.
                if ( _actor_id == -1 ) {
                    _ins.Hiden_Text();
                    _actor1.MoveTo( new Vector3( -0.64f, 0f, 0f ) );
                    yield return new WaitForSeconds( 1f );
                    THelper.PlaySound( Open_Door_AudioClip );
                    _mapdoor.Open();
                } else {
                    if ( _actor_id == 0 ) {
                        _actor = null;
                        TPlayer.Instance.Actor_Info.Display_Talk_Info(); 
                    } else {
                        _actor = TActors.Instance.Get_Actor( _actor_id );
                        if ( _actor != null ) _actor.Actor_Info.Display_Talk_Info(); 
                    }    
                    // Messages come from event text set 1 rather than an actor's set.
                    _ins.Display_Event_Text( 1, _message_no, TGameData.Instance.Player_Name );
                    while( _ins.Wait_Text_Flag ) yield return null;
                    if ( _actor != null ) _actor.Actor_Info.Hiden();
                    TPlayer.Instance.Actor_Info.Hiden();
                }
            }
        } else {
            // Once the door is no longer active, only message 11 is shown.
            _actor = TActors.Instance.Get_Actor( 1 );
            _ins.Display_Event_Text( 1, 11, TGameData.Instance.Player_Name );
            while( _ins.Wait_Text_Flag ) yield return null;
        }
        _ins.Hiden( true );
        TPlayer.Instance.Actor_Info.Hiden();
    }
    // ----------------------------------------------------------------------
    public void Disp_Map17_Talk() {
        // Actors 2 and 3 share one routine on map 17. Ids with no case do nothing.
        int _actor_no = FActor.Id;
        switch ( _actor_no ) {
            case 2:
            case 3:
                StartCoroutine( OnCoroutine_Map17_Actor2_3() );
                break;
            case 4:
                StartCoroutine( OnCoroutine_Map17_Actor4() );
                break;
            case 5:
                StartCoroutine( OnCoroutine_Map17_Actor5() );
                break;            
            case 6:
                StartCoroutine( OnCoroutine_Map17_Actor6() );
                break;
        }
    }
    /// <summary>
    /// Uses a different talk depending on whether Is_Spouse(2) holds. For the spouse, it plays
    /// music and offers a free rest like map 12's actor 16, showing picture 15. Otherwise it shows
    /// message 2 of actor 2's set.
    /// </summary>
    IEnumerator OnCoroutine_Map17_Actor2_3() {
        TText_Plane _ins = TText_Plane.Instance;      
        FActor.Actor_Info.Display_Talk_Info();
        // Both actors 2 and 3 read their text from actor 2's message set.
        if ( TGameData.Instance.Is_Spouse( 2 ) ) {
            THelper.PlayMusic( "bgm/AKM026", 0.5f, 0.5f, true );
            _ins.Display_Actor_Text( 2, 2 );
            while( _ins.Check_Disp_Text_End ) yield return null;

            THelper.PlaySound( Talk_Menu_AudioClip );
            _ins.Display_Talk_Menu( 0, 
                TText_Datas.Instance.Get_Menu_Text( 73 ),
                TText_Datas.Instance.Get_Menu_Text( 49 )
            );
            while( _ins.Wait_Talk_Menu ) yield return null;
            // The first menu entry (text 73) runs the rest sequence: a 1.25 second animation, a
            // circle mask for one second, HP and MP restored, then two lines containing the player
            // name.
            if ( _ins.Talk_Menu_Ans == 0 ) {
                THelper.PlaySound( Hotel_AudioClip );
                TText_Anime_Image.Instance.Show( TText_Anime_Image.TType.Hotel );
                yield return new WaitForSeconds( 1.25f );
                TCircle_Mask.Instance.FaderIn( TPlayer.Instance.transform.position, 0.5f );
                yield return new WaitForSeconds( 1f );
                TGameData.Instance.HP = TGameData.Instance.Max_HP;
                TGameData.Instance.MP = TGameData.Instance.Max_MP;
                TCircle_Mask.Instance.FaderOut( TPlayer.Instance.transform.position, 0.5f, true );
                _ins.Display_Picture( 15, 1f );
                _ins.Display_Actor_Text( 2, 3, TGameData.Instance.Player_Name );
                TStatus_Plane.Instance.Update_HP();
                TStatus_Plane.Instance.Update_MP();
                while( _ins.Wait_Text_Flag ) yield return null;
                _ins.Display_Actor_Text( 2, 4, TGameData.Instance.Player_Name );
                while( _ins.Wait_Text_Flag ) yield return null;
                _ins.Hiden_Picture();
            }
        } else {
            _ins.Display_Actor_Text( 2, 1 );
            while( _ins.Wait_Text_Flag ) yield return null;
        }
        _ins.Hiden( true );
        FActor.Actor_Info.Hiden();
    }

    /// <summary>
    /// Actors 4, 5 and 6 each choose message 2 when Is_Spouse(2) is true and message 1 otherwise,
    /// then wait and close.
    /// </summary>
    IEnumerator OnCoroutine_Map17_Actor4() {
        TText_Plane _ins = TText_Plane.Instance;      
        FActor.Actor_Info.Display_Talk_Info();
        if ( TGameData.Instance.Is_Spouse( 2 ) ) {
            _ins.Display_Actor_Text( 4, 2 );
        } else {
            _ins.Display_Actor_Text( 4, 1 );
        }
        while( _ins.Wait_Text_Flag ) yield return null;
        _ins.Hiden( true );
        FActor.Actor_Info.Hiden();
    }

    IEnumerator OnCoroutine_Map17_Actor5() {
        TText_Plane _ins = TText_Plane.Instance;      
        FActor.Actor_Info.Display_Talk_Info();
        if ( TGameData.Instance.Is_Spouse( 2 ) ) {
            _ins.Display_Actor_Text( 5, 2 );
        } else {
            _ins.Display_Actor_Text( 5, 1 );
        }
        while( _ins.Wait_Text_Flag ) yield return null;
        _ins.Hiden( true );
        FActor.Actor_Info.Hiden();
    }

    IEnumerator OnCoroutine_Map17_Actor6() {
        TText_Plane _ins = TText_Plane.Instance;      
        FActor.Actor_Info.Display_Talk_Info();
        if ( TGameData.Instance.Is_Spouse( 2 ) ) {
            _ins.Display_Actor_Text( 6, 2 );
        } else {
            _ins.Display_Actor_Text( 6, 1 );
        }
        while( _ins.Wait_Text_Flag ) yield return null;
        _ins.Hiden( true );
        FActor.Actor_Info.Hiden();
    }

    #endregion
}
