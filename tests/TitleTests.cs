// The title screen after a guest login, its menu, the exit window, the links and the disconnect window.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests
{
    /// <summary>
    /// Routes engine output into the returned list so the lines printed after the call can be
    /// checked. Each call replaces the earlier route.
    /// </summary>
    static List<string> Printed()
    {
        List<string> lines = new List<string>();
        Engine.Output = lines.Add;
        return lines;
    }

    // The title at the next start, once the server keeps Played_Flag (a game was begun).
    internal static void Played_Title()
    {
        // Engine.Run lets the flag request reach the server before Restart drops the running game.
        TLoadGame_Client.Instance.Req_Set_GameFlag("Played_Flag", 1);
        Engine.Run(0.5f);
        Game.Restart();
        Player.Start("Title");
    }

    [Fact]
    public void Start_shows_the_version_and_the_first_time_menu_then_the_played_menu()
    {
        using Game game = new Game();
        // A fresh start logs in as a guest, and the first-time menu shows only the start button.
        Assert.Contains("Version_Text: Version 1.0", game.Screen);
        Assert.True(TSend_Cmd.Is_Login());
        Assert.True(Game.Active("StartGame_Button"));
        Assert.False(Game.Active("LoadGame_Button"));
        Assert.False(Game.Active("Enemy_Illustrations_Button"));

        // Once Played_Flag is kept, load and illustrations appear while the staff button stays
        // hidden.
        Played_Title();
        Assert.True(Game.Active("LoadGame_Button"));
        Assert.True(Game.Active("Enemy_Illustrations_Button"));
        Assert.False(Game.Active("GameStaff_Button"));
    }

    [Fact]
    public void A_first_click_moves_the_cursor_and_a_second_loads_the_scene()
    {
        using Game game = new Game();
        Played_Title();

        game.Do("click Enemy_Illustrations_Button");
        Assert.Equal("Title", Engine.SceneName);
        // The first click only moves the cursor: the scene stays Title, the button turns red and
        // the load button white.
        Assert.Equal(Color.red, Game.Find("Enemy_Illustrations_Button").GetComponent<Image>().color);
        Assert.Equal(Color.white, Game.Find("LoadGame_Button").GetComponent<Image>().color);

        game.Do("click Enemy_Illustrations_Button");
        Assert.True(game.Until(() => Engine.SceneName == "Enemy_Illustrations", 5));
    }

    [Fact]
    public void Leaderboard_loads_in_one_click()
    {
        using Game game = new Game();
        // Unlike the cursor buttons, this one loads its scene in a single click.
        game.Do("click LeaderBoard_Button");
        Assert.True(game.Until(() => Engine.SceneName == "LeaderBoard", 5));
    }

    [Fact]
    public void Escape_opens_the_exit_window_whose_exit_ends_the_game()
    {
        using Game game = new Game();
        game.Do("key Escape");
        Assert.Contains("Exit_Window/Message_Text: " + TText_Datas.Instance.Get_Menu_Text(100), game.Screen);
        game.Do("click Exit_Window/Cancel_Button");
        // Cancel removes the whole window from the screen.
        Assert.DoesNotContain("Exit_Window", game.Screen);

        game.Do("key Escape");
        game.Do("click Exit_Window/Exit_Button");
        Assert.True(game.Until(() => Engine.QuitRequested, 5));
        // Exit asks the engine to quit and loads the ExitGame scene.
        Assert.Equal("ExitGame", Engine.SceneName);
    }

    [Fact]
    public void Studio_and_rate_buttons_print_their_urls()
    {
        using Game game = new Game();
        List<string> printed = Printed();
        game.Do("click Kingformation_Button");
        game.Do("click Rate_Button");
        // Both buttons print an open-url line, and the rate link carries the app's bundle
        // identifier.
        Assert.Contains("open url: https://studio.example/", printed);
        Assert.Contains("open url: market://details?id=" + Application.bundleIdentifier, printed);
    }

    [Fact]
    public void Without_the_server_the_disconnect_window_ends_the_game()
    {
        using Game game = new Game(server: false);
        // With no server the login fails, and the disconnect window shows text 98. Its exit button
        // quits.
        Assert.False(TSend_Cmd.Is_Login());
        Assert.Contains("Discount_Window/Message_Text: " + TText_Datas.Instance.Get_Menu_Text(98), game.Screen);
        game.Do("click Discount_Window/Exit_Button");
        Assert.True(game.Until(() => Engine.QuitRequested, 5));
    }
}
