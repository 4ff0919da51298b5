// The introduction story and the LoadGame scene (slots, new game, delete, load, back).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoadGameTests
{
    // A new game in a slot, made through the LoadGame scene as the player does it.
    internal static void New_Game(Game game, int slot = 0, string name = "Hero")
    {
        // The slot index goes into the path, so slot 2 clicks "Slot_Image2/New_Button"; Do fails
        // the test if nothing by that path is found.
        game.Do("click Slot_Image" + slot + "/New_Button");
        game.Do("type Name_InputField " + name);
        game.Do("click New_Player_Window/OK_Button");
        // Five simulated seconds at 30 frames each, so at most 150 frames for the scene change,
        // and a stuck save fails here rather than in the caller.
        Assert.True(game.Until(() => Engine.SceneName == "Map0", 5));
    }

    // Whether a part of a slot shows, wherever it sits in the slot.
    static bool Shows(int slot, string part) { return THelper.GetChild_GameObject(Game.Find("Slot_Image" + slot), part).activeInHierarchy; }

    [Fact]
    public void The_story_changes_pictures_with_its_music_and_ends_in_LoadGame()
    {
        using Game game = new Game("Introduction_Story");
        // The names are read afresh on each call, and the ?. turns an image with no sprite into a
        // null entry instead of an exception.
        string[] Pictures() => new[] { "Story_Image0", "Story_Image1" }.Select(n => Game.Find(n).GetComponent<Image>().sprite?.name).ToArray();
        Assert.Contains("TIntroduction_Story_Manger.Story_Sprite_ary0", Pictures());
        Assert.DoesNotContain("TIntroduction_Story_Manger.Story_Sprite_ary1", Pictures());
        // After 30 seconds the scene must still be the story, now showing the second picture.
        game.Do("wait 30");
        Assert.Equal("Introduction_Story", Engine.SceneName);
        Assert.Contains("TIntroduction_Story_Manger.Story_Sprite_ary1", Pictures());
        // Up to 120 simulated seconds, 3600 frames, for the story to end by itself.
        Assert.True(game.Until(() => Engine.SceneName == "LoadGame", 120));
    }

    [Fact]
    public void A_tap_skips_the_story_and_escape_offers_the_way_back()
    {
        using Game game = new Game("Introduction_Story");
        game.Do("key Escape");
        // Screen is the player's rendering of visible text as "path: text", so this checks that
        // the back window shows menu text 96.
        Assert.Contains("Back_Window/Message_Text: " + TText_Datas.Instance.Get_Menu_Text(96), game.Screen);
        game.Do("click Back_Window/Back_Button");
        Assert.True(game.Until(() => Engine.SceneName == "Title", 5));

        // Same engine and prefs as before; only the scene is started again, so the tap test runs
        // without the back window open.
        Player.Start("Introduction_Story");
        game.Do("tap");
        Assert.True(game.Until(() => Engine.SceneName == "LoadGame", 5));
    }

    [Fact]
    public void Four_slots_show_empty_ones_offer_New_and_used_ones_their_save()
    {
        using Game game = new Game("LoadGame");
        // A fresh prefs file holds no saves, so each of the four slots offers New.
        for (int i = 0; i < 4; i++) Assert.True(Game.Active("Slot_Image" + i + "/New_Button"));
        // Shows searches the whole slot, so Load_Button is found wherever it sits under
        // Frame_Image.
        Assert.False(Shows(0, "Load_Button"));
        New_Game(game, 2, "Hero");
        // Reopening the scene makes slot 2 draw from the save that New_Game wrote.
        Player.Start("LoadGame");
        Assert.False(Shows(2, "New_Text"));
        Assert.Equal("Hero", Game.Text("Slot_Image2/Frame_Image/Name_Text"));
        Assert.Equal(TGameData.Instance.Get_Map_Data(2).Name, Game.Text("Slot_Image2/Frame_Image/Map_Text"));
        Assert.StartsWith("Lv", Game.Text("Slot_Image2/Frame_Image/Level_Text"));
        // The date must be a four-digit year, then two-digit month and day, a space, and two-digit
        // hour and minute.
        Assert.Matches(@"^\d{4}/\d\d/\d\d \d\d:\d\d$", Game.Text("Slot_Image2/Frame_Image/DateTime_Text"));
    }

    [Fact]
    public void New_game_names_the_hero_saves_the_slot_and_loads_Map0()
    {
        using Game game = new Game("LoadGame");
        game.Do("click Slot_Image0/New_Button");
        InputField name = Game.Find("Name_InputField").GetComponent<InputField>();
        Assert.Equal(TUsers.Instance.Owner.NickName, name.text);
        // Typing nothing empties the field, and with an empty name OK stops being interactable.
        game.Do("type Name_InputField ");
        Assert.False(Game.Find("New_Player_Window/OK_Button").GetComponent<Button>().interactable);
        game.Do("click Random_Button");
        Assert.NotEqual(string.Empty, name.text);
        game.Do("click New_Player_Window/Cancel_Button");
        Assert.False(Game.Active("New_Player_Window"));

        New_Game(game, 0, "Hero");
        Assert.Equal("Hero", TGameData.Instance.Get_Slot_Player_Name(0));
        Assert.True(TGameData.Instance.Played_Flag);

        // The server has the save and the flag: a new install on this device downloads them.
        System.IO.File.WriteAllText(System.Environment.GetEnvironmentVariable("UNITY_PREFS"), "{}");
        // Restart resets statics and rereads the prefs file just blanked, so the slot and
        // Played_Flag below must come from the server.
        Game.Restart();
        Player.Start("LoadGame");
        Assert.Equal("Hero", Game.Text("Slot_Image0/Frame_Image/Name_Text"));
        Assert.True(TGameData.Instance.Played_Flag);
    }

    [Fact]
    public void Delete_asks_and_OK_empties_the_slot_here_and_on_the_server()
    {
        using Game game = new Game("LoadGame");
        New_Game(game, 1, "Hero");
        Player.Start("LoadGame");
        game.Do("click Slot_Image1/Cancel_Button");
        // The slot's Cancel_Button asks first, with menu text 43, before anything is deleted.
        Assert.Contains("Message_Window/Message_Text: " + TText_Datas.Instance.Get_Menu_Text(43), game.Screen);
        game.Do("click Message_Window/Cancel_Button");
        Assert.False(TGameData.Instance.Is_Empty(1));

        game.Do("click Slot_Image1/Cancel_Button");
        game.Do("click Message_Window/OK_Button");
        // Three seconds let the delete reach the server before the slot is checked.
        game.Do("wait 3");
        Assert.True(Game.Active("Slot_Image1/New_Button"));
        Assert.False(Shows(1, "Name_Text"));

        // Blanking the prefs and restarting shows the slot empty on the server too, not only
        // locally.
        System.IO.File.WriteAllText(System.Environment.GetEnvironmentVariable("UNITY_PREFS"), "{}");
        Game.Restart();
        Player.Start("LoadGame");
        Assert.True(Game.Active("Slot_Image1/New_Button"));
    }

    [Fact]
    public void Choosing_a_used_slot_loads_Map0_with_its_data_and_Back_returns_to_the_title()
    {
        using Game game = new Game("LoadGame");
        New_Game(game, 3, "Hero");
        Player.Start("LoadGame");
        // Slot is set to 0 first, so reading 3 afterwards proves the Load button chose it.
        TGameData.Instance.Slot = 0;
        game.Do("click Slot_Image3/Frame_Image/Load_Button");
        Assert.True(game.Until(() => Engine.SceneName == "Map0", 5));
        Assert.Equal(3, TGameData.Instance.Slot);

        Player.Start("LoadGame");
        game.Do("click Back_Button");
        Assert.True(game.Until(() => Engine.SceneName == "Title", 5));
    }
}
