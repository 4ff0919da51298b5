// The options window from the title, and the Facebook and Google sign-in buttons.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OptionsTests
{
    /// <summary>
    /// Reads the volume from the music player's AudioSource, so the checks see what the engine
    /// plays.
    /// </summary>
    static AudioSource Music() { return MusicManager.getMusicPlayer().GetComponent<AudioSource>(); }

    [Fact]
    public void Music_sound_and_frame_rate_settings_act_and_are_kept()
    {
        using Game game = new Game();
        game.Do("click Options_Button");
        game.Do("click Music_Button");
        game.Do("wait 1");
        // Muting brings the played volume to 0 after the wait.
        Assert.Equal(0f, Music().volume);
        Assert.True(Game.Active("Music_Disabled_Image"));
        game.Do("drag Music_Slider -50 0");
        game.Do("wait 1");
        // The drag sets 0.5, checked to two decimals, and hides the disabled image.
        Assert.Equal(0.5f, Music().volume, 2);
        Assert.False(Game.Active("Music_Disabled_Image"));
        game.Do("click Sound_Button");
        Assert.True(Game.Active("Sound_Disabled_Image"));
        game.Do("click Frame_60_Button");
        Assert.Equal(60, Application.targetFrameRate);
        // The chosen rate's text turns white and the others grey.
        Assert.Equal(Color.white, Game.Find("Frame_60_Text").GetComponent<Text>().color);
        Assert.Equal(Color.gray, Game.Find("Frame_30_Text").GetComponent<Text>().color);

        // A restart shows the settings were saved: the title reads them back, and the map then
        // runs at the same rate.
        Game.Restart();
        Player.Start("Title");
        Assert.Equal(0.5f, THelper.Music_Volume, 2);
        Assert.False(THelper.Sound_Flag);
        Assert.Equal(60, THelper.Screen_FrameRate);
        Player.Start("LoadGame");
        LoadGameTests.New_Game(game);
        game.Do("wait 0.5");
        Assert.Equal(60, Application.targetFrameRate);      // the map runs at the rate chosen
    }

    [Fact]
    public void A_language_button_switches_the_texts_and_is_kept()
    {
        using Game game = new Game();
        // Text 100 is read in the language first in use, before the switch.
        string traditional = TText_Datas.Instance.Get_Menu_Text(100);
        game.Do("click Options_Button");
        game.Do("click zh_CN_Button");
        game.Do("click Options_Window/Cancel_Button");
        // Escape opens the exit window, whose message is text 100 in the new language.
        game.Do("key Escape");
        string simplified = Game.Text("Exit_Window/Message_Text");
        Assert.NotEqual(traditional, simplified);

        Game.Restart();
        Player.Start("Title");
        // After the restart both the language and its texts remain.
        Assert.Equal(SystemLanguage.ChineseSimplified, TGameData.Instance.systemLanguage);
        Assert.Equal(simplified, TText_Datas.Instance.Get_Menu_Text(100));
    }

    [Fact]
    public void A_new_nickname_is_kept_by_the_server_and_an_empty_one_refused()
    {
        using Game game = new Game();
        game.Do("click Options_Button");
        game.Do("type NickName_InputField Swordsman");
        // An empty name after a valid one leaves the server's nickname unchanged.
        game.Do("type NickName_InputField ");
        Assert.Equal("Swordsman", TUsers.Instance.Owner.NickName);

        Game.Restart();
        Player.Start("Title");
        Assert.Equal("Swordsman", TUsers.Instance.Owner.NickName);
        game.Do("click Options_Button");
        // After the restart the field shows the kept name.
        Assert.Equal("Swordsman", Game.Find("NickName_InputField").GetComponent<InputField>().text);
    }

    [Fact]
    public void A_picture_from_the_gallery_is_sent_and_shown()
    {
        using Game game = new Game();
        game.Do("click Options_Button");
        game.Do("click Options_Window/ProFile_Image");
        // The picked picture is sent, and the owner then has an image URL.
        Assert.NotEqual(string.Empty, TUsers.Instance.Owner.Image_Url);

        Game.Restart();
        Player.Start("Title");
        game.Do("click Options_Button");
        Sprite shown = Game.Find("Options_Window/ProFile_Image").GetComponent<Image>().sprite;
        // After the restart the picture is loaded back at 128 pixels wide.
        Assert.Equal(128, shown.texture.width);
    }

    [Theory]
    [InlineData("FaceBook_Button", "FaceBook_Checked_Image", "FacebookPlayer")]
    [InlineData("Google_Button", "Google_Checked_Image", "GooglePlayer")]
    public void A_sign_in_button_binds_the_account_and_a_second_press_falls_back_to_the_guest(string button, string mark, string account)
    {
        using Game game = new Game();
        // Binding moves the owner to another id. A second press returns to the guest account, its
        // first id and a hidden mark.
        int guest = TUsers.Instance.Owner.Id;
        game.Do("click " + button);
        Assert.Equal(account, TClient.Instance.Binding_Account);
        Assert.NotEqual(guest, TUsers.Instance.Owner.Id);
        Assert.True(Game.Active(mark));

        game.Do("click " + button);
        Assert.Equal("GuestPlayer", TClient.Instance.Binding_Account);
        Assert.Equal(guest, TUsers.Instance.Owner.Id);
        Assert.False(Game.Active(mark));
    }
}
