// The map's menus and shops: character menu, NPC shops, item shop, tips, options, big and dungeon maps,
// admin pages. Rows of a list share a name; the player tells them apart by rank: Row, Row[1], Row[2]...
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The class keeps no state of its own. Each test builds a fresh Game through New_Game or
/// MapTests.Saved, disposes it with using, and reads and changes the live TGameData, TText_Datas
/// and TUsers singletons directly.
/// </summary>
public class MenuTests
{
    // A new game from LoadGame, past the opening event (Event0), which hides the controls until its talk is read.
    internal static Game New_Game(bool admin = false)
    {
        Game game = new Game("LoadGame");
        if (admin)
        {
            game.Server.Set_Admin(TUsers.Instance.Owner.Id);    // as the server's records would; seen at the next start
            Game.Restart();
            Player.Start("LoadGame");
        }
        // The new game starts from LoadGame on this same Game. Waiting for the control plane to
        // hide first matters: if Read ran before the opening event began, it would find the
        // controls up and return at once, and the talk would appear later in the test.
        LoadGameTests.New_Game(game);
        Assert.True(game.Until(() => !Shown(TControl_Plane.Instance), 10));
        Read(game);
        return game;
    }

    // Taps through the talk on screen until the controls are back.
    static void Read(Game game)
    {
        // Up to 20 taps, stopping as soon as the controls show and no text plane does. The
        // assertion then fails if the talk needs more taps or ends without the menu button.
        for (int i = 0; i < 20 && !Controls(); i++) game.Do("tap");
        Assert.True(Game.Active("TControl_Plane/Menu_Button"));
    }

    // Talks to an NPC of the map through the game's own talk handler (as the search pointer does when it reaches one).
    static void Talk(Game game, int actor)
    {
        // The shop menu is looked up before the talk, and the wait succeeds only once that object
        // turns active within the limit of 5.
        GameObject menu = Game.Find("Menu3_Image");
        // actor is an index into TActors. The calls below use 2 for the inn, 3 for the item shop,
        // 5 for the record shop and 6 for the arms shop.
        TMap_Manger.Instance.OnRpg_Search(TActors.Instance.Get_Actor(actor).gameObject);
        Assert.True(game.Until(() => menu.activeInHierarchy, 5));
    }

    // Chooses an answer of the shop menu: the first click marks it, the next confirms it.
    static void Answer(Game game, int n)
    {
        game.Do("click Ans_Image" + n);
        // The second click goes only while Menu3_Image is still open. If the first click already
        // acted and closed it, a second click would land on whatever replaced the menu.
        if (Game.Active("Menu3_Image")) game.Do("click Ans_Image" + n);
    }

    // A row of a list, chosen as the player does: the first click marks it, the second acts.
    static void Choose(Game game, string row)
    {
        // Two identical clicks: a row that marks on the first click acts on the second, while a
        // row that is only shown takes both with no effect.
        game.Do("click " + row);
        game.Do("click " + row);
    }

    static bool Shown(Component c) { return c.gameObject.activeInHierarchy; }
    static bool Controls() { return Shown(TControl_Plane.Instance) && !Shown(TText_Plane.Instance); }
    /// <summary>
    /// Counts only active clones, so rows that are hidden but kept from an earlier list are not
    /// counted. cell is the prefab name without "(Clone)".
    /// </summary>
    static int Rows(string cell) { return Engine.AllObjects().Count(g => g.activeInHierarchy && g.name == cell + "(Clone)"); }
    /// <summary>
    /// Fills the $0 and $1 places of menu text n to build the expected message, e.g. Menu(31, arms
    /// name, "+5") for an arms change.
    /// </summary>
    static string Menu(int n, string s0 = "", string s1 = "") { return TText_Datas.Instance.Get_Menu_Text(n).Replace("$0", s0).Replace("$1", s1); }
    /// <summary>
    /// The tests compare this line with Menu after a short wait, since the message does not appear
    /// at once.
    /// </summary>
    static string Message() { return Game.Text("TUsed_Items_Text_Image/Text_Text"); }

    [Fact]
    public void Character_menu_lists_the_save_equips_arms_heals_with_an_item_and_a_move()
    {
        using Game game = New_Game();
        // Two of item 1, arms 2 and move 1 are given straight in the data. HP is set to 100 so
        // both heals below have room to raise it.
        TGameData data = TGameData.Instance;
        data.Add_Item_CC(1, 2);
        data.Add_Arms_CC(2, 1);
        data.Set_Internal_Forces_Flag(1, true);
        data.HP = 100;

        game.Do("click Menu_Button");
        // The item row shows the count after an "x", so two of item 1 read "x2".
        Assert.Equal("x2", Game.Text("Used_Item_CellView(Clone)/Value_Text"));
        game.Do("click Menu_Button2");
        Assert.Equal(2, Rows("Used_Armor_CellView"));
        game.Do("click Menu_Button1");
        Assert.Equal(3, Rows("Used_Arms_CellView"));
        // Attack is read before the change so the message can be checked against the real
        // difference.
        int attack = data.Get_Player_Attack();
        // Picking rank [2] must make arms 2 the one in use. Its check mark shows and row [1] shows
        // none.
        Choose(game, "Used_Arms_CellView(Clone)[2]");
        Assert.Equal(2, data.Used_Arms);
        Assert.True(Game.Active("Used_Arms_CellView(Clone)[2]/Checked_Image"));
        Assert.False(Game.Active("Used_Arms_CellView(Clone)[1]/Checked_Image"));
        game.Do("wait 1");
        // The "+0;-0" format signs the difference: 12 gives "+12" and -3 gives "-3". Zero takes
        // the first section and prints "+0".
        string delta = (data.Get_Player_Attack() - attack).ToString("+0;-0");
        Assert.Equal(Menu(31, TText_Datas.Instance.Get_Arms_Name(2), delta), Message());
        game.Do("click Menu_Button4");
        // Status rank [12] holds the attack, which must already be the new value.
        Assert.Equal(data.Get_Player_Attack().ToString(), Game.Text("Player_Status_CellView(Clone)[12]/Value_Text"));
        Choose(game, "Player_Status_CellView(Clone)[12]");         // a status row is only shown

        game.Do("click Menu_Button0");
        Choose(game, "Used_Item_CellView(Clone)");
        Assert.False(Game.Active("Used_Item_CellView(Clone)"));     // the menu closes while the item acts
        Read(game);
        // The heal adds 1001 / 3 in integer division, so HP goes from 100 to 433, and one of the
        // two items is left.
        Assert.Equal(100 + 1001 / 3, (int)data.HP);
        Assert.Equal(1, (int)data.Get_Item_CC(1));

        game.Do("click Menu_Button");
        game.Do("click Menu_Button3");
        // Only move 1 was set here, so the second row comes from the new game's own data.
        Assert.Equal(2, Rows("Used_Internal_Forces_CellView"));
        int mp = data.MP;
        Choose(game, "Used_Internal_Forces_CellView(Clone)");
        Read(game);
        // The move costs Get_Moves_MP(1) and heals by the same 333 as the item, so HP reaches 100
        // + 2 × 333 = 766.
        Assert.Equal(mp - data.Get_Moves_MP(1), (int)data.MP);
        Assert.Equal(100 + 2 * (1001 / 3), (int)data.HP);
    }

    [Fact]
    public void Items_and_moves_that_do_not_work_here_show_their_message_and_cost_nothing()
    {
        using Game game = New_Game();
        TGameData data = TGameData.Instance;
        // Items 5 and 11 become rows [0] and [1]. Each one shows its own message and neither is
        // used up.
        data.Add_Item_CC(5, 1);
        data.Add_Item_CC(11, 1);
        data.Set_Internal_Forces_Flag(1, true);
        game.Do("click Menu_Button");
        Choose(game, "Used_Item_CellView(Clone)");
        // The wait lets the message appear before it is read.
        game.Do("wait 1");
        Assert.Equal(Menu(25, TText_Datas.Instance.Get_Item_Name(5)), Message());
        Choose(game, "Used_Item_CellView(Clone)[1]");
        game.Do("wait 1");
        Assert.Equal(Menu(27, TText_Datas.Instance.Get_Item_Name(11)), Message());
        Assert.Equal(1, (int)data.Get_Item_CC(5));
        Assert.Equal(1, (int)data.Get_Item_CC(11));

        // A fighting move, and a healing move without the MP for it.
        game.Do("click Menu_Button3");
        Choose(game, "Used_Internal_Forces_CellView(Clone)[1]");
        game.Do("wait 1");
        Assert.Equal(Menu(110, TText_Datas.Instance.Get_Moves_Name(2)), Message());
        // MP is one short of the cost of move 1, so the heal is refused and MP stays as set.
        data.MP = data.Get_Moves_MP(1) - 1;
        Choose(game, "Used_Internal_Forces_CellView(Clone)");
        game.Do("wait 1");
        Assert.Equal(Menu(59, TText_Datas.Instance.Get_Moves_Name(1)), Message());
        Assert.Equal(data.Get_Moves_MP(1) - 1, (int)data.MP);
        // After each refusal the used-items plane stays open, unlike a successful use, which
        // closes it.
        Assert.True(Game.Active("TUsed_Items_Plane"));
    }

    [Fact]
    public void NPC_shops_restore_at_the_inn_save_at_the_record_shop_and_buy_and_sell_for_gold()
    {
        using Game game = New_Game();
        TGameData data = TGameData.Instance;
        data.HP = 1;
        data.MP = 1;
        // The expected gold after exactly one stay, from the inn price read before any talk.
        int paid = data.Gold - data.Get_Hotel_Gold();
        Talk(game, 2);                      // inn
        Answer(game, 0);
        // HP and MP are restored to their maximums and the price is taken once.
        Assert.True(game.Until(() => data.HP == data.Max_HP, 5));
        Assert.Equal((int)data.Max_MP, (int)data.MP);
        Assert.Equal(paid, (int)data.Gold);
        Read(game);
        Talk(game, 2);                      // the keys: Down marks "no", Space takes it
        game.Do("key DownArrow");
        // Down colours answer 1 red. Space confirms it, and gold staying at the paid amount shows
        // the second stay was declined.
        Assert.Equal(Color.red, Game.Find("Menu3_Image/Ans_Image1").GetComponent<Image>().color);
        game.Do("key Space");
        Read(game);
        Assert.Equal(paid, (int)data.Gold);

        Talk(game, 5);                      // record shop
        Answer(game, 0);
        // Two clicks on save image 2, mark and confirm, save into slot 2 under the new game's
        // player name.
        game.Do("click LoadGame_Image2");
        game.Do("click LoadGame_Image2");
        Read(game);
        Assert.Equal(2, data.Slot);
        Assert.Equal("Hero", data.Get_Slot_Player_Name(2));

        // Gold is set to 1000 so the price differences can be checked.
        data.Gold = 1000;
        Talk(game, 3);                      // item shop
        Answer(game, 0);
        Choose(game, "Buy_Item_CellView(Clone)[1]");
        Assert.True(game.Until(() => Shown(TItems_Image.Instance), 5));
        // Buying row [1] takes the full price of item 3 and adds one piece.
        Assert.Equal(1000 - data.Get_Item_Gold(3), (int)data.Gold);
        Assert.Equal(1, (int)data.Get_Item_CC(3));
        game.Do("click Items_Image/Cancel_Button");
        Answer(game, 1);
        Choose(game, "Sale_Item_CellView(Clone)");
        Assert.True(game.Until(() => data.Get_Item_CC(3) == 0, 5));
        // The expected end is 1000 minus half the price in integer division. For a price of 25
        // that is 988, so the sale gave back 13 of the 25 paid.
        Assert.Equal(1000 - data.Get_Item_Gold(3) / 2, (int)data.Gold);
    }

    [Fact]
    public void A_shop_refuses_a_buy_short_of_gold_and_the_sale_of_the_last_piece_worn()
    {
        using Game game = New_Game();
        TGameData data = TGameData.Instance;
        // Ten gold is too little for the first arms row. Gold, the count of arms 1 and the open
        // buy list all stay as they were.
        data.Gold = 10;
        Talk(game, 6);                      // arms shop
        Answer(game, 0);
        Choose(game, "Buy_Arms_CellView(Clone)");
        // The wait gives the refusal time to act before the checks.
        game.Do("wait 3");
        Assert.Equal(10, (int)data.Gold);
        Assert.Equal(1, (int)data.Get_Arms_CC(1));
        Assert.True(Game.Active("Buy_Arms_CellView(Clone)"));

        game.Do("click Items_Image/Cancel_Button");
        Answer(game, 1);
        Assert.Equal(2, Rows("Sale_Arms_CellView"));    // the sword and the robe worn
        // Selling the first row, the last piece worn, is refused: gold, the count and Used_Arms
        // stay unchanged.
        Choose(game, "Sale_Arms_CellView(Clone)");
        game.Do("wait 3");
        Assert.Equal(10, (int)data.Gold);
        Assert.Equal(1, (int)data.Get_Arms_CC(1));
        Assert.Equal(1, data.Used_Arms);
    }

    [Fact]
    public void Item_shop_shows_its_tiles_buys_nothing_unpaid_and_the_video_gives_gold_with_no_ad()
    {
        using Game game = New_Game();
        TGameData data = TGameData.Instance;
        game.Do("click Shop_Button");
        // All twelve tiles show, but buy buttons 1 to 11 are not interactable. Only button 0 acts.
        for (int i = 0; i < 12; i++) Assert.True(Game.Active("TShop_Plane/Item_Image" + i));
        for (int i = 1; i < 12; i++) Assert.False(Game.Find("TShop_Plane/Buy_Button" + i).GetComponent<Button>().interactable);
        int gold = data.Gold;
        game.Do("click Buy_Button0");
        // Button 0 adds 200 gold and closes the shop plane.
        Assert.True(game.Until(() => data.Gold == gold + 200, 10));
        Assert.False(Game.Active("TShop_Plane"));

        // A purchase that the store reports is granted by the code.
        game.Do("click Shop_Button");
        // The purchase of "item2" is reported straight to the purchase manager. The code must then
        // add 10000 gold on top of the 200 already given.
        AndroidInAppPurchaseManager.Test_Report_Purchase("item2");
        Assert.True(game.Until(() => data.Gold == gold + 200 + 10000, 10));
    }

    [Fact]
    public void Tips_list_the_events_by_state_and_an_admin_sets_a_flag_and_tests_an_event()
    {
        using Game game = New_Game(true);
        TText_Datas text = TText_Datas.Instance;
        // Event 3 gets flag 1. The title rows then show event 0 by its first name and event 3 by
        // its second, so the name follows the flag.
        TGameData.Instance.Set_Events_Flag(3, 1);
        game.Do("click Tips_Button");
        Assert.Equal(61, Rows("Tips_Title_CellView"));      // an admin sees every event
        Assert.Equal("0." + text.Get_Event_Name0(0), Game.Text("Tips_Title_CellView(Clone)/Title_Text"));
        Assert.Equal("3." + text.Get_Event_Name1(3), Game.Text("Tips_Title_CellView(Clone)[3]/Title_Text"));
        Assert.Equal(1, Rows("Tips_CellView"));             // a note for the event done
        Assert.Equal(text.Get_Event_Doc(3), Game.Text("Tips_CellView(Clone)/Doc_Text"));

        // The trigger button on foot row [5] sets event 5's flag to -1.
        game.Do("click Tips_Foot_CellView(Clone)[5]/Admin_Group/Status_Trigger_Button");
        Assert.Equal(-1, TGameData.Instance.Get_Events_Flag(5));
        // The test button on foot row [1] closes the tips plane and runs that event, after which
        // the map number becomes 47.
        game.Do("click Tips_Foot_CellView(Clone)[1]/Admin_Group/Status_Test_Button");
        Assert.False(Game.Active("TTips_Plane"));
        Assert.True(game.Until(() => TGameData.Instance.MapNo == 47, 10));
    }

    [Fact]
    public void Options_in_the_map_set_music_sound_frame_rate_and_nickname()
    {
        using Game game = New_Game();
        game.Do("click Options_Button");
        // The music button turns music off and shows its disabled image. Dragging the slider 50 to
        // the left turns it back on at 0.5.
        game.Do("click TOptions_Plane/Music_Button");
        Assert.False(THelper.Music_Flag);
        Assert.True(Game.Active("TOptions_Plane/Music_Disabled_Image"));
        game.Do("drag TOptions_Plane/Music_Slider -50 0");
        Assert.True(THelper.Music_Flag);
        Assert.Equal(0.5f, THelper.Music_Silder_Volume, 2);
        game.Do("click TOptions_Plane/Sound_Button");
        Assert.False(THelper.Sound_Flag);
        // The frame button sets the engine's target frame rate at once.
        game.Do("click TOptions_Plane/Frame_50_Button");
        Assert.Equal(50, Application.targetFrameRate);
        // The typed name reaches both the game data's player name and the server owner's nickname.
        game.Do("type TOptions_Plane/NickName_InputField Swordsman");
        Assert.Equal("Swordsman", TGameData.Instance.Player_Name);
        Assert.Equal("Swordsman", TUsers.Instance.Owner.NickName);
        game.Do("click TOptions_Plane/Cancel_Button");
        Assert.True(Game.Active("TControl_Plane/Menu_Button"));
    }

    [Fact]
    public void The_big_map_shows_visited_regions_and_warps_and_the_dungeon_map_escapes_and_teleports()
    {
        // On map 13, whose door the dungeon map marks.
        using Game game = MapTests.Saved(13, 14.08f, 14.08f, 0, d => { d.Add_Item_CC(7, 1); d.Add_Item_CC(20, 1); d.Add_Item_CC(9, 1); d.Set_Maps_Flag(2, true); d.Set_Maps_Flag(10, true); });
        TGameData data = TGameData.Instance;

        // Dungeon map (item 20): a wall is refused, a floor teleports for 50 MP. A click on the 2048-pixel map, 16 a tile.
        game.Do("click Menu_Button");
        Choose(game, "Used_Item_CellView(Clone)[2]");
        Assert.True(Game.Active("TDungeons_Image"));
        Vector3 at = TPlayer.Instance.Position;
        // Tiles are 0.32 units, with rows counted from the top: a hero at 14.08, 14.08 is in
        // column 44, row 128 - 44 = 84.
        int x = Mathf.RoundToInt(at.x / 0.32f), y = 128 - Mathf.RoundToInt(at.y / 0.32f);
        // wall is the first row, counting from 0 in the hero's column, whose sprite counts as a
        // search collider.
        int wall = Enumerable.Range(0, 128).First(i => TMapCells.Instance.Check_Search_Collider2D(TMapCells.Instance.MapCell_Tbl[x, i].GetComponent<TMapCell>().SprNo));
        // The click is the tile centre in map pixels, shifted by 1024 so the map's centre is 0.
        // Column 44 gives 44.5 × 16 - 1024 = -312. Invariant formatting keeps a dot as the decimal
        // point.
        game.Do(FormattableString.Invariant($"click Dungeons_Image1 {(x + 0.5f) * 16 - 1024} {(128 - wall - 0.5f) * 16 - 1024}"));
        Assert.False(Game.Find("TDungeons_Image/Target_Button").GetComponent<Button>().interactable);
        game.Do(FormattableString.Invariant($"click Dungeons_Image1 {(x + 0.5f) * 16 - 1024} {(128 - y - 0.5f) * 16 - 1024}"));   // where the hero stands
        int mp = data.MP;
        // A floor tile enables the target button, and the teleport takes 50 MP.
        game.Do("click Target_Button");
        Assert.True(game.Until(() => !Shown(TDungeons_Image.Instance), 5));
        Assert.Equal(mp - 50, (int)data.MP);

        // Dungeon map (item 7): Escape leads out to the world map.
        Assert.True(game.Until(() => Shown(TControl_Plane.Instance), 10));
        game.Do("click Menu_Button");
        Choose(game, "Used_Item_CellView(Clone)");
        Choose(game, "Escape_Button");
        Assert.True(game.Until(() => data.MapNo == 0, 10));
        Assert.False(Game.Active("TDungeons_Image"));

        // Big map (item 9): the visited towns show; choosing one warps there.
        Assert.True(game.Until(() => Shown(TControl_Plane.Instance), 10));
        game.Do("click Menu_Button");
        Choose(game, "Used_Item_CellView(Clone)[1]");
        // Buttons 2 and 10 show because their map flags were set; flag 12 was not.
        Assert.True(Game.Active("Map_Button2"));
        Assert.True(Game.Active("Map_Button10"));
        Assert.False(Game.Active("Map_Button12"));
        Vector3 before = TPlayer.Instance.Position;
        Choose(game, "Map_Button10");
        Assert.True(game.Until(() => TPlayer.Instance.Position != before && Shown(TControl_Plane.Instance), 15));
        // The expected spot is the X and Y of entry (0, 37), with z 0.
        TMapTag_Data town = TMapTag_Datas.Instance.Get(0, 37);
        Assert.Equal(new Vector3(town.X, town.Y, 0), TPlayer.Instance.Position);
    }

    [Fact]
    public void Admin_pages_start_the_chosen_fight_and_save_and_load_slots()
    {
        using Game game = New_Game(true);
        TGameData data = TGameData.Instance;
        game.Do("click Menu_Button");
        game.Do("click Menu_Button6");
        // There are eight slot rows. Slot 5 starts empty, so its load button is off.
        Assert.Equal(8, Rows("Admin_LoadSave_CellView"));
        Assert.False(Game.Find("Admin_LoadSave_CellView(Clone)[5]/Load_Button").GetComponent<Button>().interactable);   // an empty slot
        int gold = data.Gold;
        // Slot 5 is saved, then gold is changed. Loading slot 5 must restore the saved gold and
        // make 5 the current slot.
        game.Do("click Admin_LoadSave_CellView(Clone)[5]/Save_Button");
        game.Do("wait 2");
        Assert.False(data.Is_Empty(5));
        data.Gold = 5;
        game.Do("click Admin_LoadSave_CellView(Clone)[5]/Load_Button");
        game.Do("wait 2");
        Assert.Equal(5, data.Slot);
        Assert.Equal(gold, (int)data.Gold);

        game.Do("click Menu_Button");
        game.Do("click Menu_Button5");
        // Choosing an enemy row starts a fight and closes the menu plane.
        Assert.Equal(64, Rows("Admin_Enemy_CellView"));
        Choose(game, "Admin_Enemy_CellView(Clone)[3]");
        Assert.True(game.Until(() => Shown(TFights_Plane.Instance), 5));
        Assert.False(Game.Active("TUsed_Items_Plane"));
    }

    [Fact]
    public void Players_see_no_admin_pages_nor_tools_nor_events_not_begun()
    {
        using Game game = New_Game();
        game.Do("click Menu_Button");
        // Without the admin flag, the two admin menu buttons and Sub_Level_Button are hidden.
        Assert.False(Game.Active("Menu_Button5"));
        Assert.False(Game.Active("Menu_Button6"));
        Assert.False(Game.Active("Sub_Level_Button"));
        game.Do("click TUsed_Items_Plane/Cancel_Button");
        game.Do("click Tips_Button");
        Assert.Equal(1, Rows("Tips_Title_CellView"));       // only the events begun
        // No status button of the admin group shows either.
        Assert.False(Game.Active("Status_OK_Button"));
    }
}
