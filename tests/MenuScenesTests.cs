// Enemy illustrations, game staff, leaderboard, exit, and the finish-story and staff pages.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Opens the remaining menu scenes and the two story pages directly, each test on its own Game.
/// Cells finds the active clones a list view instantiates, by their prefab name. Where a scene
/// reads saved state, the test sets that state first, runs half a second so it reaches the prefs or
/// the server, then restarts the game before opening the scene, so it is read as a new start would
/// read it.
/// </summary>
public class MenuScenesTests
{
    /// <summary>
    /// Unity names each instantiated copy "(Clone)" after its prefab; inactive copies are left out.
    /// </summary>
    static GameObject[] Cells(string name) { return Engine.AllObjects().Where(g => g.name == name + "(Clone)" && g.activeInHierarchy).ToArray(); }

    [Fact]
    public void Illustrations_list_every_enemy_and_name_only_those_met()
    {
        using Game game = new Game("Title");
        TGameData.Instance.Set_Enemy_Illustrations_Flag(2, true);
        // Half a second of frames before the restart, so the flag set above reaches the saved
        // data.
        Engine.Run(0.5f);
        Game.Restart();
        Player.Start("Enemy_Illustrations");

        GameObject[] rows = Cells("Enemy_Illustrations_CellView");
        // The list shows 19 rows.
        Assert.Equal(19, rows.Length);
        Text known = THelper.GetChild_Component<Text>(rows[0], "Name_Text1");
        Text unknown = THelper.GetChild_Component<Text>(rows[0], "Name_Text0");
        Assert.Equal(TText_Datas.Instance.Get_Enemy_Name(2), known.text);
        Assert.Equal(TText_Datas.Instance.Get_Menu_Text(38), unknown.text);
        int stars = TGameData.Instance.Get_Enemy_Star(2);
        // The number of active stars from Star1_0 to Star1_4 must equal enemy 2's star count.
        Assert.Equal(stars, Enumerable.Range(0, 5).Count(k => THelper.GetChild_GameObject(rows[0], "Star1_" + k).activeSelf));
        Assert.Equal(Color.black, THelper.GetChild_Component<Image>(rows[0], "Enemy_Image0").color);

        Image cell = THelper.GetChild_Component<Image>(rows[0], "Enemy_Background_Image1");
        // The cell is clicked by its full path, since many rows share its name.
        game.Do("click " + Engine.PathOf(cell.transform));
        Assert.Equal(Color.red, cell.color);
        game.Do("click Back_Button");
        Assert.True(game.Until(() => Engine.SceneName == "Title", 5));
    }

    [Fact]
    public void Game_staff_runs_with_its_music_sets_the_flag_and_ends_on_a_tap()
    {
        using Game game = new Game("GameStaff");
        Assert.True(TGameData.Instance.GameStaff_Flag);
        // The staff roll runs 130 seconds before the tap ends it.
        game.Do("wait 130");
        game.Do("tap");
        Assert.True(game.Until(() => Engine.SceneName == "Title", 5));
        TitleTests.Played_Title();
        Assert.True(Game.Active("GameStaff_Button"));
    }

    [Fact]
    public void Leaderboard_shows_my_card_and_the_ranked_rows_or_the_empty_row()
    {
        using Game game = new Game("LeaderBoard");
        // With no finished games the board shows a single empty row.
        Assert.Single(Cells("LeaderBoard_NoneData_CellView"));

        TGameData.Instance.Player_Name = "Hero";
        // Finishing a game as Hero gives the board one ranked row after the restart.
        TLoadGame_Client.Instance.Req_Finish_Game();
        Engine.Run(0.5f);
        Game.Restart();
        Player.Start("LeaderBoard");
        Assert.Empty(Cells("LeaderBoard_NoneData_CellView"));
        GameObject row = Cells("LeaderBoard_Index_CellView").Single();
        Assert.Equal("Hero", THelper.GetChild_Component<Text>(row, "NickName_Text").text);
        Assert.False(THelper.GetChild_GameObject(row, "Busy_Image").activeSelf);
        // The title row shows rank 1 as Print_Rank formats it.
        Assert.Equal(THelper.Print_Rank(1), Game.Text("LeaderBoard_Title_CellView(Clone)/Index_Text"));
        game.Do("click Back_Button");
        Assert.True(game.Until(() => Engine.SceneName == "Title", 5));
    }

    [Fact]
    public void A_leaderboard_row_shows_its_busy_mark_until_its_data_arrives()
    {
        using Game game = new Game("Title");
        TLoadGame_Client.Instance.Req_Finish_Game();
        Engine.Run(0.5f);
        // Loaded without a restart, so the row is drawn before its data arrives and shows the busy
        // mark first.
        Engine.LoadSceneNow("LeaderBoard");
        Assert.True(game.Until(() => Cells("LeaderBoard_Index_CellView").Length == 1));
        GameObject row = Cells("LeaderBoard_Index_CellView")[0];
        Assert.True(THelper.GetChild_GameObject(row, "Busy_Image").activeSelf);
        Assert.True(game.Until(() => !THelper.GetChild_GameObject(row, "Busy_Image").activeSelf));
    }

    [Fact]
    public void ExitGame_ends_the_player()
    {
        using Game game = new Game("ExitGame");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void The_finish_story_shows_its_pictures_in_turn()
    {
        using Game game = new Game("Finish_Story");
        Image image = Game.Find("Backgound_Image").GetComponent<Image>();
        Sprite before = image.sprite;
        // Twelve seconds in, the scene is still the finish story but its picture has changed.
        game.Do("wait 12");
        Assert.Equal("Finish_Story", Engine.SceneName);
        Assert.NotNull(image.sprite);
        Assert.NotEqual(before, image.sprite);
    }

    [Fact]
    public void The_staff_page_shows_its_six_pictures_with_its_music_and_Back_covers_it()
    {
        using Game game = new Game("Staff");
        // Sprites DM0_Image to DM5_Image must end in dm/dm0.jpg up to dm/dm5.jpg.
        for (int i = 0; i < 6; i++) Assert.EndsWith("dm/dm" + i + ".jpg", Game.Find("DM" + i + "_Image").GetComponent<Image>().sprite.name);
        Assert.Equal("bgm/staff", MusicManager.currentClip.name);
        // The mask window is hidden until Back shows it over the page.
        Assert.False(Game.Active("TMask_Window"));
        game.Do("click Back_Button");
        Assert.True(Game.Active("TMask_Window"));
    }
}
