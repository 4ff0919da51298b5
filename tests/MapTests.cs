// The map scene Map0 (enter, walk, change maps, talk, treasures, areas, save), then the rules they rest on.
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Exercises the Map0 scene first through whole player jobs, then through the rules those jobs rest
/// on. Saved builds a game without the menus: it fills slot 0 straight through TGameData, marks the
/// opening event done, lets the caller change the data, saves, starts Map0 and waits until the
/// player takes input; the caller owns the returned Game and disposes it with using. Positions are
/// compared within 0.05 units, and Waiting, the text plane's wait mark, is what each tap through a
/// talk waits for.
/// </summary>
public class MapTests
{
    // A saved game in slot 0 (the opening event over) on map MAP at (X, Y) facing DIR, entered as LoadGame enters a slot.
    internal static Game Saved(int map, float x, float y, int dir, Action<TGameData> more = null)
    {
        // The LoadGame scene is started so TGameData and the server client exist before the data
        // is written.
        Game game = new Game("LoadGame");
        TGameData data = TGameData.Instance;
        data.Init(0, "Hero");
        data.MapNo = map;
        data.Player_X = x;
        data.Player_Y = y;
        data.Player_Dir = dir;
        // Event 0 set to 1 is what keeps the opening talk from running on entry.
        data.Set_Events_Flag(0, 1);
        // more runs after every default above and before the save, so it can override any of them.
        more?.Invoke(data);
        data.Save(0);
        Player.Start("Map0");
        // Three simulated seconds, 90 frames, for the scene to hand control to the player.
        Assert.True(game.Until(() => TPlayer.Instance.Control_Flag, 3));
        return game;
    }

    static Vector3 Tag(int map, int tag) { TMapTag_Data t = TMapTag_Datas.Instance.Get(map, tag); return new Vector3(t.X, t.Y, 0); }
    /// <summary>
    /// The message shows both points so a failed check says how far off the player was.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual, float d = 0.05f) { Assert.True(Vector3.Distance(expected, actual) <= d, expected + " != " + actual); }
    static bool Waiting() { return Game.Active("TText_Plane/Wait_Image"); }
    /// <summary>
    /// Fails if the wait mark does not show within 3 seconds, so a tap is never sent to a talk that
    /// has not paused.
    /// </summary>
    static void Next(Game game) { Assert.True(game.Until(Waiting, 3)); game.Do("tap"); }
    static bool Fighting() { return TFights_Manger.Instance.gameObject.activeSelf; }

    // A line as the text plane shows it: the speaker's name (up to "：") apart from the words.
    static void Shows(string line)
    {
        // For "Name：words" the index falls on the full-width colon, the name text must read
        // "Name：" with it and the body "words"; with no colon i is -1, the name must be empty and
        // Substring(0) gives the whole line.
        int i = line.IndexOf("：");
        Assert.Equal(i < 0 ? "" : line.Substring(0, i + 1), Game.Text("Text_Image/Name_Text"));
        Assert.Equal(line.Substring(i + 1), Game.Text("Text_Image/Text_Text"));
    }

    // ---- the jobs ----

    [Fact]
    public void Enter_a_new_game_on_map_2_with_the_HUD_name_music_and_the_opening_talk()
    {
        using Game game = new Game("LoadGame");
        // Slot 0 named Hero, the same path a player takes.
        LoadGameTests.New_Game(game);
        game.Do("wait 0.5");
        Assert.True(game.Until(Waiting, 3));

        TGameData data = TGameData.Instance;
        Assert.Equal(2, (int)data.MapNo);
        // A new game places the player at map 2's tag 3.
        Near(Tag(2, 3), TPlayer.Instance.Position);
        Assert.Equal(data.HP + "/" + data.Max_HP, Game.Text("TStatus_Plane/HP_Bar/Value_Text"));
        Assert.Equal(data.MP + "/" + data.Max_MP, Game.Text("TStatus_Plane/MP_Bar/Value_Text"));
        Assert.StartsWith("$", Game.Text("TStatus_Plane/Gold_Text/Value_Text"));
        Assert.Equal("Lv" + data.Level, Game.Text("TStatus_Plane/Level_Text/Value_Text"));
        Assert.Equal(data.Get_Map_Data(2).Name, Game.Text("MapName_Text"));
        // The music clip's name is built from the map's Bgm_No.
        Assert.Equal("bgm/map" + data.Get_Map_Data(2).Bgm_No, MusicManager.currentClip.name);

        // The opening talk holds the controls until its lines are tapped through.
        Assert.False(Game.Active("TControl_Plane"));
        // The opening talk takes two taps, each after its wait mark shows.
        Next(game);
        Next(game);
        Assert.True(Game.Active("TControl_Plane/Search_Button"));
    }

    [Fact]
    public void Walk_with_the_arrow_keys_turns_the_player_and_the_camera_follows()
    {
        using Game game = Saved(2, 12.8f, 19.2f, 4);
        Transform camera = Camera.main.transform;
        // One second of walking moves one unit: x goes from 12.8 to 13.8, and the facing becomes
        // 2.
        game.Do("hold RightArrow 1");
        Near(new Vector3(13.8f, 19.2f, 0), TPlayer.Instance.Position);
        Assert.Equal(2, TPlayer.Instance.RpgDir);
        game.Do("hold UpArrow 1");
        Near(new Vector3(13.8f, 20.2f, 0), TPlayer.Instance.Position);
        Assert.Equal(0, TPlayer.Instance.RpgDir);
        // Facing up (RpgDir 0) shows this sprite on the body.
        Assert.Equal("actor/Actor000_03", Game.Find("TPlayer/Body").GetComponent<SpriteRenderer>().sprite.name);
        // Only x and y are compared; the camera's own z is dropped.
        Near(TPlayer.Instance.Position, new Vector3(camera.position.x, camera.position.y, 0));
    }

    [Fact]
    public void Change_maps_on_a_warp_tag_through_the_iris_to_the_destination_tag()
    {
        using Game game = Saved(0, 3.84f, 4.48f, 0);
        _2dxFX_CircleFade iris = Game.Find("TCircle_Mask/Mask_Image").GetComponent<_2dxFX_CircleFade>();
        game.Do("hold UpArrow 0.8");
        // The iris offset falls to -0.2 within a second while the map number is still 0.
        Assert.True(game.Until(() => iris._Offset <= -0.2f, 1));
        Assert.Equal(0, (int)TGameData.Instance.MapNo);

        // Once the mask hides, the player is on map 2 at its tag 1 and has control again.
        Assert.True(game.Until(() => !Game.Active("TCircle_Mask"), 3));
        Assert.Equal(2, (int)TGameData.Instance.MapNo);
        Near(Tag(2, 1), TPlayer.Instance.Position);
        Assert.Equal(TGameData.Instance.Get_Map_Data(2).Name, Game.Text("MapName_Text"));
        Assert.True(Game.Active("TMapName"));
        Assert.True(TPlayer.Instance.Control_Flag);

        // Straight back: the world's name stays up its own time, though map 2's banner was still showing.
        game.Do("hold DownArrow 1.2");
        // Walking down from tag 1 for 1.2 seconds leads back onto map 0.
        Assert.True(game.Until(() => (int)TGameData.Instance.MapNo == 0 && !Game.Active("TCircle_Mask"), 3));
        // After three more seconds the banner is still up and names map 0, not map 2.
        game.Do("wait 3");
        Assert.True(Game.Active("TMapName"));
        Assert.Equal(TGameData.Instance.Get_Map_Data(0).Name, Game.Text("MapName_Text"));
    }

    [Fact]
    public void Talk_by_searching_toward_an_NPC_each_line_with_its_speaker_and_a_tap_advances()
    {
        using Game game = Saved(2, 28.16f, 34.56f, 0);
        // Actor 4 is the one this search reaches; its info panel shows only during the talk.
        TActor men = TActors.Instance.Get_Actor(4);
        game.Do("click Search_Button");
        Assert.True(game.Until(Waiting, 3));
        // The two lines differ only in the last argument, 1 then 2.
        Shows(TText_Datas.Instance.Get_Actor_Text(2, 4, 1));
        Assert.Equal(Vector3.one, Game.Find("Text_Image").transform.localScale);   // grown to full size
        Assert.True(men.Actor_Info.gameObject.activeSelf);
        game.Do("hold DownArrow 0.5");   // the text plane covers the controls
        Near(new Vector3(28.16f, 34.56f, 0), TPlayer.Instance.Position);
        Next(game);
        Assert.True(game.Until(Waiting, 3));
        Shows(TText_Datas.Instance.Get_Actor_Text(2, 4, 2));
        // The last line closes the plane on a tap without waiting for a wait mark.
        game.Do("tap");
        Assert.False(Game.Active("TText_Plane"));
        Assert.False(men.Actor_Info.gameObject.activeSelf);
        Assert.True(TPlayer.Instance.Control_Flag);
    }

    [Fact]
    public void Treasure_asks_opens_gives_its_gold_then_is_empty_also_after_a_save_and_load()
    {
        using Game game = Saved(2, 36.48f, 30.4f, 0, d => d.Gold = 100);
        game.Do("click Search_Button");
        Assert.True(game.Until(() => Game.Active("Menu3_Image"), 3));
        game.Do("click Search_Button");     // the map's buttons do nothing while it asks
        game.Do("click Ans_Image0");
        Assert.True(game.Until(Waiting, 3));
        Assert.Equal(150, (int)TGameData.Instance.Gold);
        game.Do("tap");
        Assert.True(game.Until(() => Game.Text("TStatus_Plane/Gold_Text/Value_Text") == "$150", 2));

        // A second search on the opened chest gets info text 6, with "$0" replaced by the player's
        // name, asks nothing and pays nothing.
        void Empty()
        {
            game.Do("click Search_Button");
            Assert.True(game.Until(Waiting, 3));
            Assert.False(Game.Active("Menu3_Image"));
            Shows(TText_Datas.Instance.Get_Info_Text(6).Replace("$0", "Hero"));
            game.Do("tap");
            Assert.Equal(150, (int)TGameData.Instance.Gold);
        }
        Empty();
        // Saving then restarting without blanking the prefs reloads from the file, so the chest
        // stays empty after a load.
        TGameData.Instance.Save(TGameData.Instance.Slot);
        Game.Restart();
        Player.Start("Map0");
        Empty();
    }

    [Fact]
    public void Areas_poison_drains_HP_and_walking_in_the_world_grass_counts_down_to_a_fight()
    {
        using Game game = Saved(0, 39.04f, 22.4f, 0);
        // Up to 30 seconds, 900 frames, at this spot for poison to set in.
        Assert.True(game.Until(() => TGameData.Instance.Poisoning > 0, 30));
        Assert.True(Game.Active("TBlood_Image"));
        int hp = TGameData.Instance.HP;
        // 1.5 seconds of poison must take some HP.
        game.Do("wait 1.5");
        Assert.True(TGameData.Instance.HP < hp);

        // Grass area 8: no fight before walking 7.5 (its least distance), one within 15.
        game.Do("hold LeftArrow 1");
        game.Do("hold UpArrow 4.6");
        game.Do("hold LeftArrow 6");
        Assert.False(Fighting());
        game.Do("hold RightArrow 6");
        game.Do("hold LeftArrow 3");
        // Only one second, 30 frames, is allowed after the last walk for the fight to start.
        Assert.True(game.Until(Fighting, 1));
        Assert.False(TPlayer.Instance.Control_Flag);
    }

    [Fact]
    public void Save_at_the_record_shop_keeps_where_the_player_stands_and_loading_puts_it_there()
    {
        using Game game = Saved(2, 31.0f, 34.56f, 6);
        // 1.56 seconds left takes x from 31.0 to 29.44.
        game.Do("hold LeftArrow 1.56");
        // A single key press turns the player up, the facing that the load must restore.
        game.Do("key UpArrow");
        Vector3 spot = TPlayer.Instance.Position;
        game.Do("click Search_Button");
        Assert.True(game.Until(() => Game.Active("Menu3_Image"), 3));
        Assert.False(Game.Active("LoadGame_Image"));   // it asks first
        game.Do("click Ans_Image0");
        game.Do("click Ans_Image0");
        Assert.True(Game.Active("LoadGame_Image"));
        game.Do("click LoadGame_Image1");
        game.Do("click LoadGame_Image1");
        Assert.True(game.Until(Waiting, 3));
        game.Do("tap");
        // Walking away after the save means only the load can put the player back on the spot.
        game.Do("hold RightArrow 1");

        // No blanking of the prefs here, so slot 1 loads from the saved file.
        Game.Restart();
        Player.Start("LoadGame");
        game.Do("click Slot_Image1/Frame_Image/Load_Button");
        Assert.True(game.Until(() => Engine.SceneName == "Map0", 5));
        Assert.True(game.Until(() => TPlayer.Instance.Control_Flag, 3));
        Assert.Equal(2, (int)TGameData.Instance.MapNo);
        // A tighter 0.01 tolerance, as the spot is restored from saved numbers rather than walked
        // to.
        Near(spot, TPlayer.Instance.Position, 0.01f);
        Assert.Equal(0, TPlayer.Instance.RpgDir);
    }

    // ---- the rules they rest on ----

    [Fact]
    public void Search_looks_the_way_the_player_faces_the_chest_on_the_left_gives_its_item()
    {
        using Game game = Saved(2, 35.84f, 30.72f, 6, d => d.Gold = 100);   // between chest 2 (left) and chest 1 (right)
        // The player faces left (6), so the search opens chest 2, not chest 1 on the right.
        game.Do("click Search_Button");
        Assert.True(game.Until(() => Game.Active("Menu3_Image"), 3));
        game.Do("click Ans_Image0");
        Assert.True(game.Until(Waiting, 3));
        // Chest 2 gives one of item 2 and no gold, and chest 1 stays closed.
        Assert.Equal(1, TGameData.Instance.Get_Item_CC(2));
        Assert.Equal(100, (int)TGameData.Instance.Gold);
        Assert.False(TGameData.Instance.Get_MapTreasure_Opened(1));
    }

    [Fact]
    public void A_chest_opened_on_one_map_leaves_the_same_id_on_another_closed_and_this_one_poisons()
    {
        using Game game = Saved(3, 35.2f, 30.4f, 0, d => { d.MapNo = 2; d.Set_MapTreasure_Opened(2, true); d.MapNo = 3; });
        // The setup opened treasure 2 with MapNo set to 2 and then set 3 again, so treasure 2 on
        // this map is still closed.
        game.Do("click Search_Button");
        Assert.True(game.Until(() => Game.Active("Menu3_Image"), 3));
        game.Do("click Ans_Image0");
        Assert.True(game.Until(Waiting, 3));
        // This chest sets Poisoning to 10 and shows the blood image.
        Assert.Equal(10, (int)TGameData.Instance.Poisoning);
        Assert.True(Game.Active("TBlood_Image"));
    }

    [Fact]
    public void Poison_that_takes_the_last_HP_ends_the_game()
    {
        using Game game = Saved(2, 12.8f, 19.2f, 4, d => { d.HP = 35; d.Poisoning = 10; });
        // Poison set in the save shows the blood image as soon as the map starts.
        Assert.True(Game.Active("TBlood_Image"));
        // Within five seconds the poison drains the 35 HP to exactly 0 and the game over image
        // shows.
        Assert.True(game.Until(() => Game.Active("TGameOver_Image"), 5));
        Assert.Equal(0, (int)TGameData.Instance.HP);
        Assert.False(TPlayer.Instance.Control_Flag);
    }

    [Fact]
    public void Entering_a_slot_adds_the_gold_bought_for_it()
    {
        using Game game = new Game("LoadGame");
        TGameData.Instance.Init(0, "Hero");
        TGameData.Instance.Gold = 100;
        TGameData.Instance.Save(0);
        // Asks the server to record 500 bought gold for slot 0.
        TLoadGame_Client.Instance.Req_Save_Gold(0, 500);
        Player.Start("Map0");
        // The 100 saved plus the 500 bought make 600 as soon as Map0 starts.
        Assert.Equal(600, (int)TGameData.Instance.Gold);
        Assert.True(game.Until(() => Game.Text("TStatus_Plane/Gold_Text/Value_Text") == "$600", 2));
    }
}
