// Story events from their triggers (talks, areas, doors, searched things), the event methods that were
// missing, and the ending. The opening (Event0, Event0_1) is in MapTests and CombatTests.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds a game with MapTests.Saved from a map number, a place, a number and an optional
/// change to the data. Play then stands in for the player until the event hands back control.
/// </summary>
public class EventTests
{
    static TGameData Data { get { return TGameData.Instance; } }
    static bool Fighting { get { return TFights_Manger.Instance.gameObject.activeSelf; } }
    /// <summary>
    /// Play takes this as the sign that an event has given control back.
    /// </summary>
    static bool Controls { get { return TControl_Plane.Instance.gameObject.activeSelf && !TText_Plane.Instance.gameObject.activeSelf && !Fighting; } }

    // Plays on as the player does until the controls are back for a while (or the condition holds): taps through the
    // lines, takes the first answer of a menu, strikes the first enemy.
    static bool Play(Game game, Func<bool> done = null)
    {
        // At most 400 steps. calm counts steps in a row with the controls back; four of them (two
        // waits of 0.5) end the loop, and any other state sets it back to 0.
        for (int i = 0, calm = 0; i < 400 && calm < 4; i++)
        {
            if (done != null && done()) return true;
            if (Fighting)
            {
                if (Game.Active("TFights_Menu_Image"))
                {
                    game.Do("click Fight_Menu_Image0");
                    for (int k = 0; k < 2 && Game.Active("Fight_Enemy_Image0"); k++) game.Do("click Fight_Enemy_Image0");
                }
                else game.Do("wait 0.5");
                calm = 0;
            }
            else if (Game.Active("Ans_Image0")) { game.Do("click Ans_Image0"); if (Game.Active("Ans_Image0")) game.Do("click Ans_Image0"); calm = 0; }
            else if (Controls) { calm++; game.Do("wait 0.5"); }
            else { calm = 0; game.Do("tap"); }
        }
        // Without a condition, success means having the controls back; with one, it is the
        // condition itself.
        return done == null ? Controls : done();
    }

    [Fact]
    public void A_talk_starts_event_27_which_runs_its_lines_and_opens_the_next()
    {
        using Game game = MapTests.Saved(12, 11.04f, 13.60f, 0, d => d.Set_Events_Flag(27, -1));
        game.Do("click Search_Button");
        Assert.True(game.Until(() => Game.Active("TText_Plane/Wait_Image"), 3));
        // The line shown is the part of the event text after its last full-width colon.
        Assert.Equal(TText_Datas.Instance.Get_Event_Text(27, 0).Split('：').Last(), Game.Text("Text_Image/Text_Text"));
        Assert.True(Play(game));
        // Event 27 is done (1), and 28 is opened (-1).
        Assert.Equal(1, Data.Get_Events_Flag(27));
        Assert.Equal(-1, Data.Get_Events_Flag(28));
    }

    [Fact]
    public void Walking_into_map_26_runs_event_26_its_walk_fight_and_end_and_a_lost_fight_stops_it()
    {
        using Game game = MapTests.Saved(26, 30.16f, 19.36f, 2, d => d.Set_Events_Flag(26, -1));
        Data.Admin_Level_Up(1);
        game.Do("hold RightArrow 0.5");
        Assert.True(Play(game, () => Fighting));
        Assert.True(Play(game, () => Game.Active("TGameOver_Image")));
        // A lost fight leaves event 26 at -1, so it can run again.
        Assert.Equal(-1, Data.Get_Events_Flag(26));

        Game.Restart();
        Data.Admin_Level_Up(99);
        // Restarts and reloads slot 0's save, then walks into the event again.
        Player.Start("LoadGame");
        game.Do("click Slot_Image0/Frame_Image/Load_Button");
        Assert.True(game.Until(() => TPlayer.Instance != null && TPlayer.Instance.Control_Flag, 10));
        game.Do("hold RightArrow 0.5");
        TActor man = TActors.Instance.Get_Actor(1);
        Assert.True(Play(game));
        Assert.Equal(1, Data.Get_Events_Flag(26));
        Assert.Equal(-1, Data.Get_Events_Flag(27));
        // The event hides actor 1 at its end.
        Assert.False(man.gameObject.activeSelf);
    }

    [Fact]
    public void Searching_the_trap_door_on_map_37_floods_the_room_and_a_thing_on_map_30_starts_event_48()
    {
        using Game game = MapTests.Saved(37, 10.24f, 13.44f, 0);
        game.Do("click Search_Button");
        // The flood ends in the game over screen.
        Assert.True(Play(game, () => Game.Active("TGameOver_Image")));

        using Game game2 = MapTests.Saved(30, 20.80f, 23.20f, 0, d => { d.Set_Events_Flag(48, -1); d.Set_Item_CC(13, 1); });
        game2.Do("click Search_Button");
        Assert.True(Play(game2));
        Assert.Equal(1, Data.Get_Events_Flag(48));
        Assert.Equal(-1, Data.Get_Events_Flag(49));
        // Event 48 uses up item 13.
        Assert.Equal(0, (int)Data.Get_Item_CC(13));
    }

    [Fact]
    public void The_smoky_waste_jumps_lead_from_map_to_map_and_back_to_the_world()
    {
        using Game game = MapTests.Saved(37, 30.08f, 25.60f, 2);
        game.Do("hold RightArrow 0.5");
        Assert.True(Play(game, () => Data.MapNo == 38 && TPlayer.Instance.Control_Flag));
        // The jump lands on a fixed point, checked within 0.1.
        Assert.True(Vector3.Distance(new Vector3(24.32f, 20.48f, 0), TPlayer.Instance.Position) < 0.1f);

        using Game game2 = MapTests.Saved(42, 30.08f, 25.60f, 2);
        game2.Do("hold RightArrow 0.5");
        Assert.True(Play(game2, () => Data.MapNo == 0 && TPlayer.Instance.Control_Flag));
        Assert.True(Vector3.Distance(new Vector3(30.72f, 14.72f, 0), TPlayer.Instance.Position) < 0.1f);
        game2.Do("hold RightArrow 0.8");     // the world map's way in leads to map 40
        Assert.True(Play(game2, () => Data.MapNo == 40 && TPlayer.Instance.Control_Flag));
    }

    [Fact]
    public void A_maze_area_gives_its_stone_once_and_the_third_stone_after_event_40_opens_event_44()
    {
        using Game game = MapTests.Saved(7, 27.21f, 30.77f, 2, d => { d.Set_Events_Flag(40, 1); d.Set_Item_CC(14, 1); });
        game.Do("hold RightArrow 0.5");
        Assert.True(Play(game));
        Assert.Equal(1, (int)Data.Get_Item_CC(15));
        Assert.Equal(1, Data.Get_Events_Flag(42));
        // After the first stone, event 44 is not yet opened.
        Assert.NotEqual(-1, Data.Get_Events_Flag(44));
        game.Do("hold LeftArrow 0.5");
        game.Do("hold RightArrow 0.5");
        Assert.True(Play(game));
        Assert.Equal(1, (int)Data.Get_Item_CC(15));

        // From inside this area, the admin's Test of event 43 sets the hero in map 8's maze area: its stone, the third.
        TMap_Manger.Instance.Test_Event(43);
        Assert.True(Play(game, () => Data.Get_Events_Flag(43) == 1));
        Assert.Equal(1, (int)Data.Get_Item_CC(16));
        // The third stone opens event 44 (-1).
        Assert.Equal(-1, Data.Get_Events_Flag(44));
    }

    [Fact]
    public void The_taichi_moves_the_hero_only_when_the_three_treasures_are_set_right()
    {
        using Game game = MapTests.Saved(39, 12.16f, 20.48f, 2, d => { d.Set_Item_CC(27, 1); d.Set_Item_CC(28, 1); d.Set_Item_CC(29, 1); });
        game.Do("hold RightArrow 0.5");
        Assert.True(game.Until(() => Game.Active("MoonSunTime_Window"), 3));
        game.Do("click MoonSunTime_Window/Cancel_Button");
        Assert.True(Play(game));
        // After Cancel, the hero is not moved across and stays west of x 13.5.
        Assert.True(TPlayer.Instance.Position.x < 13.5f);

        game.Do("hold LeftArrow 0.5");
        game.Do("hold RightArrow 0.5");
        Assert.True(game.Until(() => Game.Active("MoonSunTime_Window"), 3));
        foreach ((string stone, int place) in new[] { ("Moon_Image", 0), ("Sun_Image", 1), ("Time_Image", 2) })
        {
            Vector2 to = Scenes.Place(place).position;     // the stone's place in the window
            Vector2 at = Game.Find("MoonSunTime_Window/" + stone).GetComponent<RectTransform>().anchoredPosition;
            // Each drag moves the stone by the offset from its anchored position to its place;
            // Invariant keeps a dot as the decimal sign.
            game.Do(FormattableString.Invariant($"drag MoonSunTime_Window/{stone} {to.x - at.x} {to.y - at.y}"));
        }
        // 1 means the three treasures are set right.
        Assert.Equal(1, TMoonSunTime_Window.Instance.Input_Status);
        Assert.True(Play(game));
        Assert.True(Vector3.Distance(new Vector3(28.16f, 20.48f, 0), TPlayer.Instance.Position) < 0.1f);
    }

    [Fact]
    public void The_odd_ground_plays_its_music_and_speaks_the_first_time_and_leaving_it_brings_the_map_music_back_for_the_trip()
    {
        using Game game = MapTests.Saved(40, 20.88f, 4.64f, 0, d => d.Set_Events_Flag(55, -1));
        game.Do("hold UpArrow 0.6");
        Assert.True(game.Until(() => Game.Active("TText_Plane"), 3));
        Assert.True(Play(game));
        Assert.Equal(1, Data.Get_Events_Flag(55));
        string map_music = "bgm/map" + TMap_Manger.Instance.Map_Data.Bgm_No;
        game.Do("hold DownArrow 1");
        // Leaving the ground brings back the map's music, named from its Bgm_No.
        Assert.Equal(map_music, MusicManager.currentClip.name);
        game.Do("hold UpArrow 1");                          // not again until the world map
        Assert.Equal(map_music, MusicManager.currentClip.name);
    }

    [Fact]
    public void The_ending_event_60_ends_in_the_staff_scene_and_records_the_game_on_the_leaderboard()
    {
        using Game game = MapTests.Saved(37, 21.28f, 12.32f, 4, d => d.Set_Events_Flag(60, -1));
        game.Do("hold DownArrow 0.5");
        Assert.True(Play(game, () => Engine.SceneName == "GameStaff"));
        Player.Start("LeaderBoard");
        Assert.True(game.Until(() => Game.Active("LeaderBoard_Index_CellView(Clone)"), 5));
        // The leaderboard's first row shows the new game's name.
        Assert.Equal("Hero", Game.Text("LeaderBoard_Index_CellView(Clone)/NickName_Text"));
    }
}
