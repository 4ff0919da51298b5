/*
 * Turns the player's contact with map objects into game actions and handles moving between maps.
 * Trigger enter, stay and exit callbacks read the TMapArea on the touched collider, store it in
 * FMapArea, and branch on area type, current MapNo and area Id to start event coroutines, set
 * world-map encounter tables (FBgNo_ary, FEnemy_ary, FCombat_Distance0) or apply poison. Map
 * changes follow one pattern: close the circle mask or blur the screen, set TGameData MapNo, call
 * Builder_Map, place and re-init the player and camera, then reopen the view. Boat travel animates
 * a sprite along a waypoint table on the world map before handing off to the tag-based move.
 * FEvent55_Flag is shared by the encounter branches and the moves back to map 0, and search,
 * combat start, retry and game-over entry points also live here.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public partial class TMap_Manger : MonoBehaviour 
{
    /// <summary>
    /// Both components are checked independently, so a collider carrying a TActTag and a TMapArea
    /// starts a map move and also runs the area branch. For Trigger areas the current map picks a
    /// case and the area Id picks the coroutine; for example, on Map5_Boss_1F an area with Id 2
    /// starts Event40.
    /// </summary>
    public void OnRpg_TriggerEnter2D(Collider2D other)
    {
        // The field is overwritten on every entry, so it holds null after touching a collider
        // without a TActTag.
        FActTag = other.GetComponent<TActTag>();
        if (FActTag != null)
        {
            // The move only fades and waits at first; the map is rebuilt after the coroutine's
            // delay.
            StartCoroutine(OnCoroutine_MoveTo(FActTag.MoveTo_MapNo, FActTag.MoveTo_TagId, FActTag.MoveTo_RpgDir));
        }
        TMapArea _map_area = other.GetComponent<TMapArea>();
        if (_map_area != null)
        {
            // Stored before the switch so the cases below, and the coroutines they start, can read
            // the area through FMapArea; here it is the same object as _map_area.
            FMapArea = _map_area;
            switch (_map_area.Type)
            {
                case (int)TData.TArea.AreaType.Trigger:
                    switch ((int)TGameData.Instance.MapNo)
                    {
                        case (int)TData.TMap.Map0_World:
                            if (_map_area.Id == 19)
                            {
                                StartCoroutine(OnCoroutine_Disp_Map40());
							}
                            break;
                        case (int)TData.TMap.Map2_House_1F:
                            if (_map_area.Id == 1)
                            {
                                StartCoroutine(OnCoroutine_Disp_Event0_1()); // 被迫休息
							}
                            break;
                        case (int)TData.TMap.Map5_Boss_1F:
                            if (_map_area.Id == 1) StartCoroutine(OnCoroutine_Disp_Event31());
                            if (_map_area.Id == 2) StartCoroutine(OnCoroutine_Disp_Event40());
                            break;
                        case (int)TData.TMap.Map7_Maze_1F:
                            // Every trigger area on this map starts the item coroutine, whatever
                            // its Id.
                            StartCoroutine(OnCoroutine_Disp_Item15_Maze());
                            break;
                        case (int)TData.TMap.Map8_Maze_2F:
                            // Id 13 gives Event35; any other Id on this map gives the Item16
                            // coroutine.
                            if (_map_area.Id == 13) StartCoroutine(OnCoroutine_Disp_Event35()); else StartCoroutine(OnCoroutine_Disp_Item16_Maze());
                            break;
                        case (int)TData.TMap.Map10_City:
                            if (FMapArea.Id == 1) StartCoroutine(OnCoroutine_Disp_Event14()); else if (FMapArea.Id == 2) StartCoroutine(OnCoroutine_Disp_Event16()); 
                            break;
                        case (int)TData.TMap.Map11_City:
                            // Ids 1 to 5 inclusive share the well coroutine; Id 0 or 6 does
                            // nothing.
                            if (FMapArea.Id >= 1 && FMapArea.Id <= 5) StartCoroutine(OnCoroutine_Disp_Item28_Well()); 
                            break;
                        case (int)TData.TMap.Map12_City:
                            if (FMapArea.Id == 1) StartCoroutine(OnCoroutine_Disp_Item28_Lake()); 
                            // These are separate ifs, but an area has one Id, so at most one of
                            // them starts.
                            if (FMapArea.Id == 2) StartCoroutine(OnCoroutine_Disp_Event24()); 
                            if (FMapArea.Id == 3) StartCoroutine(OnCoroutine_Disp_Event25()); 
                            break;
                        case (int)TData.TMap.Map13_Ruins_Outside:
                            // Any trigger area on this map starts Event2, whatever its Id.
                            StartCoroutine(OnCoroutine_Disp_Event2()); 
                            break;
                        case (int)TData.TMap.Map14_Ruins_1F:
                            if (FMapArea.Id == 5) StartCoroutine(OnCoroutine_Disp_Event4()); 
                            break;
                        case (int)TData.TMap.Map15_Ruins_2F:
                            if (FMapArea.Id == 1) StartCoroutine(OnCoroutine_Disp_Event7()); 
                            break;
                        case (int)TData.TMap.Map17_Ruins_3F:
                            if (FMapArea.Id == 1) StartCoroutine(OnCoroutine_Disp_Event12()); 
                            break;
                        case (int)TData.TMap.Map20_Big:
                            if (FMapArea.Id == 1) StartCoroutine(OnCoroutine_Disp_Event19()); else if (FMapArea.Id == 2) StartCoroutine(OnCoroutine_Disp_Map20_Chamber());
                            break;
                        case (int)TData.TMap.Map21_Big_Chamber:
                            if (FMapArea.Id == 1)
							{
                                // Event21 starts while its flag reads -1; Event20 is tried only
                                // once Event21's flag holds another value, and only while its own
                                // flag is still -1, so Event21 always takes the first entry.
                                if (TGameData.Instance.Get_Events_Flag((int)TGameData.TData_Events.Event_21) == -1)
								{
                                    StartCoroutine(OnCoroutine_Disp_Event21());
								}
								else if (TGameData.Instance.Get_Events_Flag((int)TGameData.TData_Events.Event_20) == -1)
								{
                                    StartCoroutine(OnCoroutine_Disp_Event20());
								}
							}
                            break;
                        case (int)TData.TMap.Map22_Big_Chamber:
                            if (FMapArea.Id == 1) StartCoroutine(OnCoroutine_Disp_Event23());
                            break;
                        case (int)TData.TMap.Map26_Mountain:
                            // Checking the flag here means re-entering the area after Event26 has
                            // set its flag starts nothing.
                            if (FMapArea.Id == 1 && TGameData.Instance.Get_Events_Flag((int)TGameData.TData_Events.Event_26) == -1) StartCoroutine(OnCoroutine_Disp_Event26());
                            break;
						
                        case (int)TData.TMap.Map29_Sky_City_1F:
                            if (FMapArea.Id == 1) StartCoroutine(OnCoroutine_Disp_Event28());
                            break;
                        #region Smoky Waste
                        case (int)TData.TMap.Map37_Smoky_Waste:
                            if (FMapArea.Id == 1)
							{
                                StartCoroutine(OnCoroutine_Disp_Event57());
							}
							else if (FMapArea.Id == 2 || FMapArea.Id == 3 || FMapArea.Id == 5)
							{
                                // Ids 2, 3 and 5 share one jump coroutine that maps 38, 40 and 41
                                // also use.
                                StartCoroutine(OnCoroutine_Map37_38_40_41_Jump());
							}
							else if (FMapArea.Id == 4)
							{
                                StartCoroutine(OnCoroutine_Disp_Event60());
							}
                            break;
						
                        case (int)TData.TMap.Map38_Smoky_Waste:
                            if (FMapArea.Id == 1)
							{
                                StartCoroutine(OnCoroutine_Disp_Map38_Lake());
							}
							else if (FMapArea.Id == 2)
							{
                                StartCoroutine(OnCoroutine_Map37_38_40_41_Jump());
							}
                            break;
						
                        case (int)TData.TMap.Map39_Smoky_Waste:
                            if (FMapArea.Id == 1 || FMapArea.Id == 2)
							{
                                StartCoroutine(OnCoroutine_Disp_Map39_TaiChi());
							}
                            break;

                        case (int)TData.TMap.Map40_Smoky_Waste:
                            if (FMapArea.Id == 2) StartCoroutine(OnCoroutine_Map37_38_40_41_Jump());
                            break;

                        case (int)TData.TMap.Map41_Smoky_Waste:
                            if (FMapArea.Id == 1) StartCoroutine(OnCoroutine_Map37_38_40_41_Jump());
                            break;

                        case (int)TData.TMap.Map42_Smoky_Waste:
                            if (FMapArea.Id == 1) StartCoroutine(OnCoroutine_Disp_Map42_Jump());
                            break;
                        #endregion

                        case (int)TData.TMap.Map43_Begonia:
                            // Any trigger area on this map starts Event58, whatever its Id.
                            StartCoroutine(OnCoroutine_Disp_Event58());
                            break;
                        case (int)TData.TMap.Map45_A_Room:
                            // Any trigger area on this map starts Event51, whatever its Id.
                            StartCoroutine(OnCoroutine_Disp_Event51());
                            break;
                        case (int)TData.TMap.Map46_Mool_House:
                            if (FMapArea.Id == 1) StartCoroutine(OnCoroutine_Disp_Event50());
                            break;

                        case (int)TData.TMap.Map50_World3:
                            if (FMapArea.Id == 1) StartCoroutine(OnCoroutine_Disp_Event13());
                            break;
                        case (int)TData.TMap.Map51_World3:
                            if (FMapArea.Id == 1) StartCoroutine(OnCoroutine_Disp_Event17());
                            else if (FMapArea.Id == 2) StartCoroutine(OnCoroutine_Disp_Event18());
                            break;

                    }
                    break;
                case (int)TData.TArea.AreaType.Encounter:
                    // While FEvent55_Flag is true the enter coroutine is skipped; both MoveTo
                    // paths that return to map 0 clear the flag.
                    if (!FEvent55_Flag)
                    {
                        StartCoroutine(OnCoroutine_Disp_Event55_Enter());
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Only Encounter and Grass areas act on exit; Poison and Boat cases exist but do nothing.
    /// </summary>
    public void OnRpg_TriggerExit2D(Collider2D other)
    {
        TMapArea _map_area = other.GetComponent<TMapArea>();
        if (_map_area != null)
        {
            FMapArea = _map_area;
            switch (_map_area.Type)
            {
                case (int)TData.TArea.AreaType.Encounter:
                    if (!FEvent55_Flag)
                    {
                        StartCoroutine(OnCoroutine_Disp_Event55_Exit());
                    }
                    break;
                case (int)TData.TArea.AreaType.Poison:
                    break;
                case (int)TData.TArea.AreaType.Boat:
                    break;
                case (int)TData.TArea.AreaType.Grass:
                    // Both tables are cleared so they stop applying outside the grass; the stay
                    // handler fills them again while the player overlaps another grass area.
                    FBgNo_ary = null;
                    FEnemy_ary = null;
                    break;
            }
        }
    }

    /// <summary>
    /// Runs on every physics step of overlap, so Poison is throttled by time inside
    /// OnMapArea_Poisoning, and Grass tables are rewritten on each call.
    /// </summary>
    public void OnRpg_TriggerStay2D(Collider2D other)
    {
        TMapArea _map_area = other.GetComponent<TMapArea>();
        if (_map_area != null)
        {
            FMapArea = _map_area;
            switch (_map_area.Type)
            {
                case (int)TData.TArea.AreaType.Poison:
                    OnMapArea_Poisoning();
                    break;
                case (int)TData.TArea.AreaType.Grass:
                    // Encounter tables are set only on the world map while Martial_Flag is false;
                    // in any other state the fields keep whatever they held.
                    if (TGameData.Instance.MapNo == (int)TData.TMap.Map0_World && TGameData.Instance.Martial_Flag == false)
                    {
                        // Records the Id of the grass area most recently stood in.
                        if (FOld_MapArea_Id != FMapArea.Id) FOld_MapArea_Id = FMapArea.Id;
                        // Each case sets the background choices, the enemy list and
                        // FCombat_Distance0 together; Ids with no case, such as 3 or 19, leave all
                        // three fields as they were.
                        switch (FMapArea.Id)
                        {
                            case 4:
                                // For Id 4 the backgrounds are 14 to 16, and enemy 1 appears three
                                // times in a four-entry list.
                                FBgNo_ary = new [] {14, 15, 16};
                                FEnemy_ary = new [] {1, 2, 1, 1};
                                FCombat_Distance0 = 1.00f;
                                break;
                            case 5:
                                FBgNo_ary = new[] { 0, 1, 2, 3, 4 };
                                // Enemy lists mix enum values with plain ids such as 3 and 4.
                                FEnemy_ary = new [] {(int)TGameData.TEnemy.Enemy7_Golem, 3, 4, 1, 2}; //0 - 7
                                FCombat_Distance0 = 1.00f;
                                break;
                            case 6:
                                FBgNo_ary = new [] {0, 1, 2, 7, 8};
                                FEnemy_ary = new [] {(int)TGameData.TEnemy.Enemy11_Bull_Boy, 12, 13, 1, 2}; //11 - 13
                                // FCombat_Distance0 takes 1.00, 0.75 or 0.5 depending on the area.
                                FCombat_Distance0 = 0.75f;
                                break;
                            case 7:
                                FBgNo_ary = new [] {0, 1, 2, 3, 4, 7, 8, 14, 15, 16};
                                FEnemy_ary = new[] { 15, 16 };
                                FCombat_Distance0 = 0.75f;
                                break;
                            case 8:
                                FBgNo_ary = new [] {0, 1, 2, 7, 8, 9, 10, 17, 18};
                                FEnemy_ary = new [] {(int)TGameData.TEnemy.Alchemist1, (int)TGameData.TEnemy.Alchemist2, (int)TGameData.TEnemy.Alchemist3}; //18 - 20
                                FCombat_Distance0 = 0.5f;
                                break;
                            case 9:
                                FBgNo_ary = new [] {0, 1, 2, 7, 8, 9, 10, 14, 15, 16, 17, 18};
                                FEnemy_ary = new[] { 15, 16, 1, 2, 3 };
                                FCombat_Distance0 = 0.75f;
                                break;
                            case 10:
                                FBgNo_ary = new [] {0, 1, 2, 3, 4, 14, 15, 16};
                                FEnemy_ary = new [] {(int)TGameData.TEnemy.Kid1, (int)TGameData.TEnemy.Kid3, (int)TGameData.TEnemy.Kid4}; //23, 25 - 26
                                FCombat_Distance0 = 0.5f;
                                break;
                            case 11:
                                FBgNo_ary = new [] {7, 8, 14, 15, 16};
                                FEnemy_ary = new [] {(int)TGameData.TEnemy.Kid1, (int)TGameData.TEnemy.Kid3, (int)TGameData.TEnemy.Kid4}; //23, 25 - 26
                                FCombat_Distance0 = 0.5f;
                                break;
                            case 12:
                                FBgNo_ary = new [] {7, 8, 14, 15, 16};
                                FEnemy_ary = new [] {(int)TGameData.TEnemy.LakeToad1, (int)TGameData.TEnemy.LakeToad2}; //33 - 34
                                FCombat_Distance0 = 0.5f;
                                break;
                            case 13:
                                FBgNo_ary = new [] {0, 1, 2, 3, 14, 15, 16};
                                FEnemy_ary = new [] {(int)TGameData.TEnemy.Goblin1, (int)TGameData.TEnemy.LakeToad1, (int)TGameData.TEnemy.LakeToad2}; //31, 33 - 34
                                FCombat_Distance0 = 0.5f;
                                break;
                            case 14:
                                FBgNo_ary = new [] {0, 1, 2, 3, 4, 14, 15, 16};
                                FEnemy_ary = new [] {(int)TGameData.TEnemy.Enemy7_Golem, (int)TGameData.TEnemy.Kid1, (int)TGameData.TEnemy.Kid3, (int)TGameData.TEnemy.Kid4, (int)TGameData.TEnemy.Nephilim1, (int)TGameData.TEnemy.Nephilim2}; //7, 23, 25 - 26, 45 - 46
                                FCombat_Distance0 = 0.5f;
                                break;
                            case 15:
                                FBgNo_ary = new [] {0, 1, 2, 3, 7, 8, 9, 10, 17, 18};
                                FEnemy_ary = new [] {(int)TGameData.TEnemy.LakeToad2, (int)TGameData.TEnemy.Desert_Goblin1}; //34, 42
                                FCombat_Distance0 = 0.5f;
                                break;
                            case 16:
                                FBgNo_ary = new [] {0, 1, 2, 3, 4, 14, 15, 16};
                                FEnemy_ary = new [] {(int)TGameData.TEnemy.Bat1, (int)TGameData.TEnemy.Bat2, (int)TGameData.TEnemy.Bat3}; //39 - 41
                                FCombat_Distance0 = 0.5f;
                                break;
                            case 17:
                                FBgNo_ary = new [] {3, 4, 7, 8};
                                FEnemy_ary = new [] {(int)TGameData.TEnemy.Desert_Goblin1, (int)TGameData.TEnemy.Desert_Goblin2}; //42 - 43
                                FCombat_Distance0 = 0.5f;
                                break;
                            case 18:
                                FBgNo_ary = new [] {3, 4, 7, 8};
                                FEnemy_ary = new [] {(int)TGameData.TEnemy.Desert_Goblin3, (int)TGameData.TEnemy.Bat2, (int)TGameData.TEnemy.Bat3}; //47, 40 - 41
                                FCombat_Distance0 = 0.5f;
                                break;
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Does nothing while already poisoned, while armor id 28 is worn, or while at least one
    /// Item23_Gas_Mask is held. Otherwise, at most once per second of real time, it rolls
    /// Random.Range(0, 100), whose results run 0 to 99, so values 0 to 29 poison: a 30 in 100
    /// chance.
    /// </summary>
    private void OnMapArea_Poisoning()
    {
        if (TGameData.Instance.Poisoning > 0 || TGameData.Instance.Used_Armor == 28 || TGameData.Instance.Get_Item_CC((int)TData.TItem.Item23_Gas_Mask) > 0)
        {
            return;
        }

        // Real time is used, so the one-second spacing is unaffected by Time.timeScale; the
        // timestamp resets whenever a second has passed, whether or not the roll then poisons.
        float _t = Time.realtimeSinceStartup - FPoisoning_Time;
        if (_t > 1.0f)
        {
            FPoisoning_Time = Time.realtimeSinceStartup;
            if (Random.Range(0, 100) < 30)
            {
                Disp_Map_FX(0, TPlayer.Instance.transform);

                // Poisoning becomes 10, so the first check returns early on later calls while it
                // stays above zero.
                TGameData.Instance.Poisoning = 10;
                TBlood_Image.Instance.Show();
            }
        }
    }

    // ----------------------------

	private IEnumerator OnCoroutine_MoveTo(int _mapNo, int _tagId, int _rpgDir, float _zoom_time = 0.5f, float _delay = 1.0f, float _music_delay = 0.5f)
	{
        // Hides controls, closes the circle mask, waits, rebuilds the target map, places the
        // player at the map tag's X and Y, or at (10, 10) when the tag is not found, then re-inits
        // player and camera and reopens the mask at the new spot.
        TControl_Plane.Instance.Hiden();
		// The mask is centred 1.28 units above the player's Position; every fade in this class
		// uses that offset.
		TCircle_Mask.Instance.FaderIn(TPlayer.Instance.Position + new Vector3(0, 1.28f, 0), _zoom_time);
		// With the defaults the mask has 0.5 s to close and the map switch comes at 1.0 s.
		yield return new WaitForSeconds(_delay);

        if (_mapNo == 0)
        {
            TControl_Plane.Instance.Map_Icon_Off();
            // Returning to map 0 clears FEvent55_Flag so the encounter enter and exit coroutines
            // can run again.
            FEvent55_Flag = false;
        }

        // MapNo must be set before Builder_Map and before the tag lookup, since the lookup is
        // keyed by the new MapNo.
        TGameData.Instance.MapNo = _mapNo;
        Builder_Map();

        TMapTag_Data _maptag_data = TMapTag_Datas.Instance.Get(TGameData.Instance.MapNo, _tagId);
		if (_maptag_data != null)
		{
            TPlayer.Instance.Position = new Vector3(_maptag_data.X, _maptag_data.Y, 0.0f);
		}
		else
		{
            TPlayer.Instance.Position = new Vector3(10.0f, 10.0f, 0.0f);
		}

        PlayBgm(0.5f);

        // Arriving at tag 82 lifts MP to 5 when its int value is below 5; the cast truncates
        // first, so an MP of 4.6 reads as 4 and is raised.
        if (_tagId == 82 && (int)TGameData.Instance.MP < 5) TGameData.Instance.MP = 5;

        // Init gets true only when the new map is the world map.
        TPlayer.Instance.Init(TGameData.Instance.MapNo == (int)TData.TMap.Map0_World);
        TPlayer.Instance.RpgDir = _rpgDir;
        TControl_Plane.Instance.Hiden();
        TControl_Plane.Instance.Set_Rpg_Dir(_rpgDir);
        // The camera is re-initialised before its Target is set to the player.
        TCameraFollow.Instance.Init();
        TCameraFollow.Instance.Target = TPlayer.Instance.gameObject;

        TStatus_Plane.Instance.Show();

        TCircle_Mask.Instance.FaderOut(TPlayer.Instance.Position + new Vector3(0, 1.28f, 0), _zoom_time, true);
        Show_MapName();
    	        
        THelper.ShowBanner(false);
	}

	/// <summary>
	/// Same fade, rebuild and re-init sequence as the tag overload, but the player goes to an
	/// explicit position. This overload does not clear FEvent55_Flag on map 0, and it may start
	/// Event0 after the fade-out begins.
	/// </summary>
	private IEnumerator OnCoroutine_MoveTo(int _mapNo, Vector3 _player_position, int _rpgDir, float _zoom_time = 0.5f, float _delay = 1.0f, float _music_delay = 0.5f)
	{
        TControl_Plane.Instance.Hiden();
		TCircle_Mask.Instance.FaderIn(TPlayer.Instance.Position + new Vector3(0, 1.28f, 0), _zoom_time);
		yield return new WaitForSeconds(_delay);

        if (_mapNo == 0)
        {
            TControl_Plane.Instance.Map_Icon_Off();
        }

        TGameData.Instance.MapNo = _mapNo;
        Builder_Map();

        TPlayer.Instance.Position = _player_position;

        PlayBgm(0.5f);

        TPlayer.Instance.Init(TGameData.Instance.MapNo == (int)TData.TMap.Map0_World);
        TPlayer.Instance.RpgDir = _rpgDir;
        TControl_Plane.Instance.Hiden();
        TControl_Plane.Instance.Set_Rpg_Dir(_rpgDir);
        TCameraFollow.Instance.Init();
        TCameraFollow.Instance.Target = TPlayer.Instance.gameObject;

        TStatus_Plane.Instance.Show();

        TCircle_Mask.Instance.FaderOut(TPlayer.Instance.Position + new Vector3(0, 1.28f, 0), _zoom_time, true);
        Show_MapName();

        // Event0 starts automatically on Map2_House_1F only while its flag still reads -1.
        if (TGameData.Instance.MapNo == (int)TData.TMap.Map2_House_1F && TGameData.Instance.Get_Events_Flag((int)TGameData.TData_Events.Event_0) == -1)
        {
            StartCoroutine(OnCoroutine_Disp_Event0());
        }
	}

    // 瞬時移動
	public void OnRpg_MoveTo(int _mapNo, int _mapTag_Id, int _rpgDir)
	{
        // Uses the tag overload with default timings; the boat coroutine also ends through this
        // call.
        StartCoroutine(OnCoroutine_MoveTo(_mapNo, _mapTag_Id, _rpgDir));
	}

    // 船移動
    public void OnRpg_Boat_MoveTo(int _id)
    {
        // The id picks a waypoint table and the destination map, tag and facing. Case 4 sets only
        // the table, so its destination stays map 0, tag 0, facing 0, and unknown ids take the
        // same route as id 0.
        int _mapNo = 0;
        int _mapTag_Id = 0;
        int _rpgDir = 0;

        float[,] _ary = null;

        switch (_id)
        {
            case 1:
                _ary = Boat1_ary;
                _mapNo = (int)TData.TMap.Map50_World3;
                _mapTag_Id = 1;
                _rpgDir = 0;
                break;
            case 2:
                _ary = Boat2_ary;
                _mapNo = (int)TData.TMap.Map10_City;
                _mapTag_Id = 2;
                _rpgDir = 2;
                break;
            case 3:
                _ary = Boat3_ary;
                _mapNo = (int)TData.TMap.Map51_World3;
                _mapTag_Id = 1;
                _rpgDir = 4;
                break;
            case 4:
                _ary = Boat4_ary;
                break;
            case 0:
            default:
                _ary = Boat0_ary;
                _mapNo = (int)TData.TMap.Map10_City;
                _mapTag_Id = 1;
                _rpgDir = 4;
                break;
        }
        StartCoroutine(OnCoroutine_Boat_MoveTo(_ary, _mapNo, _mapTag_Id, _rpgDir));
    }

    /// <summary>
    /// Closes the mask for 1.0 s and waits 1.5 s, switches to the world map, builds a boat sprite
    /// under TActors, and moves it along each segment of _ary in turn. After the route it waits,
    /// starts the normal tag move, waits again and destroys the boat.
    /// </summary>
    private IEnumerator OnCoroutine_Boat_MoveTo(float[,] _ary, int _mapNo, int _mapTag_Id, int _rpgDir)
    {
        PlayBgm(0.5f);
        TCircle_Mask.Instance.FaderIn(TPlayer.Instance.Position + new Vector3(0, 1.28f, 0), 1.0f);
        yield return new WaitForSeconds(0.5f + 1.0f);

        TGameData.Instance.MapNo = (int)TData.TMap.Map0_World;
        Builder_Map();
        PlayBgm(0.5f);

        bool _faderOut = false;

        // Each row of _ary is an x, y waypoint; N rows give N - 1 segments, so a table with one
        // row moves nothing.
        int _len = _ary.GetLength(0);

        GameObject _boat = new GameObject();
        _boat.name = "Boat";
        _boat.transform.parent = TActors.Instance.transform;
        _boat.transform.localScale = Vector3.one * 0.5f;

        SpriteRenderer _spr_renderer = _boat.AddComponent<SpriteRenderer>();
        _spr_renderer.sortingLayerName = "Default";
        _spr_renderer.sortingOrder = 100;

        int _old_idx = -1;

        // Frames cycle 1, 0, 2, 0, advancing every 0.25 s of real time, which gives a three-frame
        // animation that returns to the middle frame.
        int[] _spr_index_ary = new [] {1, 0, 2, 0};
        for (int i = 0; i < _len - 1; i++)
        {
            Vector3 _from_vex = new Vector3(_ary[i, 0], _ary[i, 1], 0.0f);
            Vector3 _to_vex = new Vector3(_ary[i + 1, 0], _ary[i + 1, 1], 0.0f);

            // _t0 is the segment length and _t1 counts it down by deltaTime, so the boat covers
            // one unit per second; a segment 3 units long takes about 3 s.
            float _t0 = Vector3.Distance(_from_vex, _to_vex);
            float _t1 = _t0;

            // The angle minus 90 is split into bands: (-45, 45] gives 0, (-135, -45] gives 2,
            // (-225, -135] gives 4, and anything else gives 6. For example, -90 gives direction 2.
            float _r = TControl_Plane.AngleInDeg(_from_vex, _to_vex) - 90;
            int _dir;
            if (_r > -45 && _r <= 45)
            {
                _dir = 0;
            }
            else if (_r > -135 && _r <= -45)
            {
                _dir = 2;
            }
            else if (_r > -225 && _r <= -135)
            {
                _dir = 4;
            }
            else
            {
                _dir = 6;
            }

            while (true)
            {
                // The lerp factor 1 - _t1/_t0 runs from 0 at the segment start to 1 when _t1
                // reaches 0.
                _boat.transform.localPosition = Vector3.Lerp(_from_vex, _to_vex, 1.0f - _t1 / _t0);

                int _idx = _spr_index_ary[(int)(Time.realtimeSinceStartup / 0.25f) % 4];
                // Direction picks a block of three frames: 4 uses 0 to 2, 0 (the default) uses 3
                // to 5, 6 uses 6 to 8, and 2 uses 9 to 11.
                switch (_dir)
                {
                    case 2: _idx += 9; break;
                    case 4: _idx += 0; break;
                    case 6: _idx += 6; break;
                    default: _idx += 3; break;
                }
                // The sprite and rotation are only touched when the frame index changes.
                if (_old_idx != _idx)
                {
                    // Frames 9 to 11 reuse the sprites at idx - 3, rotated -180 degrees about Y to
                    // mirror them; idx 10 shows sprite 1089 + 7 flipped.
                    if (_idx >= 9 && _idx <= 11)
                    {
                        _spr_renderer.sprite = TAsset_Data.Instance.Get_Actor_Sprite(1089 + (_idx - 3));
                        _spr_renderer.transform.localRotation = Quaternion.Euler(0.0f, -180.0f, 0.0f);
                    }
                    else
                    {
                        _spr_renderer.sprite = TAsset_Data.Instance.Get_Actor_Sprite(1089 + _idx);
                        _spr_renderer.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
                    }
                    _old_idx = _idx;
                }

                // _faderOut is declared outside the segment loop, so the mask opens on the boat
                // and the camera is retargeted only on the very first frame of the route.
                if (!_faderOut)
                {
                    _faderOut = true;
                    TCircle_Mask.Instance.FaderOut(_spr_renderer.transform.position, 1.0f, false);
                    TCameraFollow.Instance.Init();
                    TCameraFollow.Instance.Target = _boat;
                }

                yield return new WaitForEndOfFrame();

                // _t1 is clamped to exactly 0 below, so this equality ends the segment after the
                // frame drawn at the endpoint.
                if (_t1 == 0.0f)
                {
                    break;
                }

                _t1 -= Time.deltaTime;
                if (_t1 < 0) _t1 = 0.0f;
            }
        }
        yield return new WaitForSeconds(1.0f);

        // The tag move starts its own mask close and switches maps after its 1.0 s delay; the boat
        // is destroyed about one second after that move starts.
        OnRpg_MoveTo(_mapNo, _mapTag_Id, _rpgDir);
        yield return new WaitForSeconds(1.0f);

        DestroyImmediate(_boat);
    }

    /// <summary>
    /// true sends the player to world-map tag 82 facing 4; false sends them to tag 89 facing 0.
    /// </summary>
    public void OnRpg_Moves11_MoveTo(bool _dir)
    {
        StartCoroutine(OnCoroutine_Moves11_MoveTo(_dir));
    }

    /// <summary>
    /// Unlike the MoveTo coroutines, this uses a radial blur instead of the circle mask, and drops
    /// the player in from above the tag point with a landing effect.
    /// </summary>
    private IEnumerator OnCoroutine_Moves11_MoveTo(bool _dir)
    {
        TUsed_Items_Plane.Instance.Off();
        TMap_Contect.Instance.FaderOut();

        Disp_Map_FX(13, TPlayer.Instance.transform);

        yield return new WaitForSeconds(0.5f);

        int _mapTag_Id;
        int _rpgDir;

        if (_dir)
        {
            _mapTag_Id = 82;
            _rpgDir = 4;
        }
        else
        {
            _mapTag_Id = 89;
            _rpgDir = 0;
        }

        TControl_Plane.Instance.Hiden();

        // The map is rebuilt only after the blur has had 0.5 s to cover the screen.
        TCameraFilter.Instance.Show_Blur_Radial_Fast_In();
        yield return new WaitForSeconds(0.5f);

        TControl_Plane.Instance.Map_Icon_Off();
        // Clears FEvent55_Flag, as the tag move does when it returns to map 0.
        FEvent55_Flag = false;
        TGameData.Instance.MapNo = (int)TData.TMap.Map0_World;
        Builder_Map();

        TMapTag_Data _maptag_data = TMapTag_Datas.Instance.Get(TGameData.Instance.MapNo, _mapTag_Id);
        
        Vector3 _vec1;
        if (_maptag_data != null)
        {
            _vec1 = new Vector3(_maptag_data.X, _maptag_data.Y, 0.0f);
        }
        else
        {
            _vec1 = new Vector3(10.0f, 10.0f, 0.0f);
        }

        // The player starts 1.28 units above the tag point and slides down to it over 0.5 s with
        // an ease-out sine curve.
        Vector3 _vec0 = _vec1 + new Vector3(0, 1.28f, 0);

        TPlayer.Instance.Position = _vec0;
        
        PlayBgm(0.5f);

        TPlayer.Instance.Init(TGameData.Instance.MapNo == (int)TData.TMap.Map0_World);
        TPlayer.Instance.RpgDir = _rpgDir;
        TControl_Plane.Instance.Hiden();
        TControl_Plane.Instance.Set_Rpg_Dir(_rpgDir);
        TCameraFollow.Instance.Init();
        TCameraFollow.Instance.Target = TPlayer.Instance.gameObject;

        TStatus_Plane.Instance.Show();

        TCameraFilter.Instance.Show_Blur_Radial_Fast_Out();
        TCameraFilter.Instance.Show_Blur_Radial_Fast_Out();

        float _t0 = 0.5f;
        float _t1 = _t0;

        while (true)
        {
            // Each step waits for a fixed update, so the countdown uses fixedDeltaTime to match.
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

        // The landing plays a sound and a 1 s screen shake; only after that are the map name,
        // status and control panels shown.
        THelper.PlaySound(Jump1_AudioClip);
        TCameraFilter.Instance.Show_FX_EarthQuake(1.0f);
        yield return new WaitForSeconds(1.0f);

        TMapName.Instance.Show(Map_Data.Name);

        TStatus_Plane.Instance.Show();
        TControl_Plane.Instance.Show();
        Show_MapName();
    }

    /// <summary>
    /// All four fields are reassigned from the target on every call, with null where a component is
    /// absent. The first non-null of actor, door, treasure and event is handled, so a target with
    /// both an actor and a door only talks.
    /// </summary>
    public void OnRpg_Search(GameObject _target)
    {
        TText_Anime_Image.Instance.Hiden();

        FActor = _target.GetComponent<TActor>();
        FMapDoor = _target.GetComponent<TMapDoor>();
        FMapTreasure = _target.GetComponent<TMapTreasure>();
        FMapEvent = _target.GetComponent<TMapEvent>();
        if (FActor != null)
        {
            Disp_Map_Talk();
            return;
        }
        if (FMapDoor != null)
        {
            Disp_Map_Door();
            return;
        }
        if (FMapTreasure != null)
        {
            Disp_Map_Treasure();
            return;
        }
        if (FMapEvent != null)
        {
            Disp_Map_Event();
            return;
        }
    }

    /// <summary>
    /// Maps with no case here do nothing when an actor is searched.
    /// </summary>
    private void Disp_Map_Talk()
    {
        switch ((int)TGameData.Instance.MapNo)
        {
            case (int)TData.TMap.Map1_Table_Room: Disp_Map1_Talk(); break;
            case (int)TData.TMap.Map2_House_1F: Disp_Map2_Talk(); break;
            case (int)TData.TMap.Map4_Ruins_1F: Disp_Map4_Talk(); break;
            case (int)TData.TMap.Map5_Boss_1F: Disp_Map5_Talk(); break;
            case (int)TData.TMap.Map6_Sniper_1F: Disp_Map6_Talk(); break;
            case (int)TData.TMap.Map7_Maze_1F: Disp_Map7_Talk(); break;
            case (int)TData.TMap.Map8_Maze_2F: Disp_Map8_Talk(); break;
            case (int)TData.TMap.Map9_Maze_3F: Disp_Map9_Talk(); break;
            case (int)TData.TMap.Map10_City: Disp_Map10_Talk(); break;
            case (int)TData.TMap.Map12_City: Disp_Map12_Talk(); break;
            case (int)TData.TMap.Map13_Ruins_Outside: Disp_Map13_Talk(); break;
            case (int)TData.TMap.Map17_Ruins_3F: Disp_Map17_Talk(); break;
            case (int)TData.TMap.Map23_Big_Chamber: Disp_Map23_Talk(); break;
            case (int)TData.TMap.Map34_Begonia: Disp_Map34_Talk(); break;
            case (int)TData.TMap.Map44_Begonia: Disp_Map44_Talk(); break;
            case (int)TData.TMap.Map46_Mool_House: Disp_Map46_Talk(); break;
            case (int)TData.TMap.Map47_Mool_House_B1: Disp_Map47_Talk(); break;
            case (int)TData.TMap.Map48_Voice_House: Disp_Map48_Talk(); break;
            case (int)TData.TMap.Map49_Begonia: Disp_Map49_Talk(); break;
            case (int)TData.TMap.Map50_World3: Disp_Map50_Talk(); break;
            case (int)TData.TMap.Map51_World3: Disp_Map51_Talk(); break;
            case (int)TData.TMap.Map52_Egypt: Disp_Map52_Talk(); break;
        }
    }

    /// <summary>
    /// Hides the map layers, player and panels; Map_On reverses the same set and restarts the
    /// music.
    /// </summary>
    public void Map_Off()
    {
        FMapCells.gameObject.SetActive(false);
        FMapCells.gameObject.SetActive(false);
        FMapTops.gameObject.SetActive(false);
        FActTags.gameObject.SetActive(false);
        FActors.gameObject.SetActive(false);
        FMapDoors.gameObject.SetActive(false);
        FMapTreasures.gameObject.SetActive(false);
        FMapEvents.gameObject.SetActive(false);
        TPlayer.Instance.Hiden();
        TStatus_Plane.Instance.Hiden();
        TControl_Plane.Instance.Hiden();
    }

    public void Map_On()
    {
		PlayBgm(0.5f);

        FMapCells.gameObject.SetActive(true);
        FMapCells.gameObject.SetActive(true);
        FMapTops.gameObject.SetActive(true);
        FActTags.gameObject.SetActive(true);
        FActors.gameObject.SetActive(true);
        FMapDoors.gameObject.SetActive(true);
        FMapTreasures.gameObject.SetActive(true);
        FMapEvents.gameObject.SetActive(true);
        TPlayer.Instance.Show();
        TStatus_Plane.Instance.Show();
        TControl_Plane.Instance.Show();
    }

    /// <summary>
    /// A combat id of 0 or less reuses the id last saved under the "Combat_Id" key in PlayerPrefs,
    /// defaulting to 1; a positive id is saved for later calls. After an earlier call with 12,
    /// OnGame_Combat(-1, 0, 3) fights combat 12.
    /// </summary>
    public void OnGame_Combat(int _bgNo, int _combat_id, int _cc)
    {
        if (_combat_id <= 0)
        {
            _combat_id = PlayerPrefs.GetInt("Combat_Id", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Combat_Id", _combat_id);
        }

        StartCoroutine(OnCoroutine_Combat(_bgNo, _combat_id, _cc));
    }

    private IEnumerator OnCoroutine_Combat(int _bgNo, int _combat_id, int _cc = 3)
    {
        // A negative background number picks one at random; the int Range excludes its maximum, so
        // the result is 0 to 22.
        if (_bgNo < 0)
        {
            _bgNo = Random.Range(0, 23);
        }

        // Player control is turned off before the blur, so movement stops during the transition.
        TPlayer.Instance.Control_Flag = false;
		THelper.PlaySound(CombatStart_AudioClip);
        TCameraFilter.Instance.Show_Blur_Radial_Fast_In();
        yield return new WaitForSeconds(0.5f);

        TAdmin_Enemy _admin_enemy = TGameData.Instance.Get_Admin_Enemys(_combat_id);

        // _cc sets how many enemy slots are filled: 1 passes only Enemy_No_0, 2 adds Enemy_No_1,
        // and 3 or more passes all three; unused slots get 0. With _cc of 2 the call passes
        // Enemy_No_0, Enemy_No_1, 0.
        TFights_Manger.Instance.Show(_bgNo, _admin_enemy.Bgm_No, _admin_enemy.Enemy_No_0, (_cc >= 2) ? _admin_enemy.Enemy_No_1 : 0, (_cc >= 3) ? _admin_enemy.Enemy_No_2 : 0, true, true, 0);
        TCameraFilter.Instance.Show_Blur_Radial_Fast_Out();
    }

    public void OnGame_Retry()
    {
        Next(TGameState.Retry, 0.0f);
    }

    /// <summary>
    /// Hides the fight layers and curtain and masks the screen before moving to the Start_Game
    /// state.
    /// </summary>
    private void OnNext_Retry()
    {
        TFights_Plane.Instance.Hiden();
        TFights_Manger.Instance.Hiden();

        TCurtainScript.Instance.Hiden();
        TCircle_Mask.Instance.Mask();

        Next(TGameState.Start_Game, 0.0f);
    }

    private void OnNext_GameOver()
    {
        TBlood_Image.Instance.Hiden(false);
        // Poisoning is reset to 0 so the next game does not start poisoned, and the poison check
        // in OnMapArea_Poisoning is not skipped.
        TGameData.Instance.Poisoning = 0;

        TGameOver_Image.Instance.Show();
        Map_Off();
    }
}
