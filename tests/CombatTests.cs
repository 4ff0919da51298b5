// Fights (TFights_Manger) from the map: start, fight, moves, items, arms and armor, escape, win and loss.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts a fresh game through MenuTests.New_Game and drives it with the Game object's
/// command strings (click, hold, wait, tap). It then polls with Until for the screen state it
/// expects and checks the singletons' data against the fight log.
/// </summary>
public class CombatTests
{
    // The same game saved at another place and loaded again from the LoadGame scene.
    static void Load_At(Game game, int mapno, float x, float y)
    {
        TGameData.Instance.MapNo = mapno;
        TGameData.Instance.Player_X = x;
        TGameData.Instance.Player_Y = y;
        // The new place only takes effect through a save and a load. The values go into the game's
        // own slot, and the test then clicks the first slot's Load button, so it relies on that
        // slot being the one just written.
        TGameData.Instance.Save(TGameData.Instance.Slot);
        Player.Start("LoadGame");
        game.Do("click Slot_Image0/Frame_Image/Load_Button");
        // The scene is checked to be Map0 whatever mapno is given, and the player must have
        // control again before the test goes on.
        Assert.True(game.Until(() => Engine.SceneName == "Map0" && TPlayer.Instance.Control_Flag, 10));
    }

    // Clicks a list row (found by one of its texts) twice: the first click chooses it, the second confirms.
    static void Choose(Game game, string cellview, string text, string value)
    {
        // Rows are clones of the cell view prefab. Each active one becomes its path, and the first
        // whose child text equals value is taken. First throws when no row matches, which fails
        // the test.
        string row = Engine.AllObjects().Where(g => g.activeInHierarchy && g.name == cellview + "(Clone)")
            .Select(g => Engine.PathOf(g.transform)).First(path => Game.Text(path + "/" + text) == value);
        game.Do("click " + row);
        game.Do("click " + row);
    }

    // A fight picked in the admin list of the map menu (combat group as listed), up to the command menu.
    static void Admin_Fight(Game game, int group)
    {
        // Menu_Button opens the map menu and Menu_Button5 its admin list. The row whose Index_Text
        // reads, for group 1, "1:" starts that fight.
        game.Do("click Menu_Button");
        game.Do("click Menu_Button5");
        Choose(game, "Admin_Enemy_CellView", "Index_Text", group + ":");
        Assert.True(game.Until(() => Menu, 5));
    }

    // Looked up through the singletons, as a search by name costs a walk of the whole map every frame.
    static bool Fighting { get { return TFights_Manger.Instance.gameObject.activeSelf; } }
    static bool Menu { get { return TFights_Menu_Image.Instance.gameObject.activeSelf; } }
    static bool Game_Over { get { return TGameOver_Image.Instance.gameObject.activeSelf; } }
    static bool Level_Up { get { return TFights_LevelUp_SpriteRenderer.Instance.gameObject.activeSelf; } }
    /// <summary>
    /// An index into the manager's live list. A dead enemy is taken out of it (see the second
    /// test), so later slots shift down after a death.
    /// </summary>
    static TFights_Enemy Enemy(int slot) { return TFights_Manger.Instance.Fights_Enemy_List[slot]; }

    // Until the command menu is back (or the fight is over, or what else is asked).
    static bool Until_Menu(Game game, Func<bool> or = null)
    {
        // Any of these ends the wait, so a won fight or a loss does not sit out the whole limit.
        // The result only says whether one of them held.
        return game.Until(() => Menu || !Fighting || Game_Over || (or != null && or()), 15);
    }

    // Fights at the first enemy (a first press chooses it, a second strikes) turn after turn, until the condition.
    static bool Strike_Until(Game game, Func<bool> done)
    {
        // At most 10 turns, and only while the command menu shows. If the menu does not come back,
        // the loop stops early and done() alone gives the result.
        for (int i = 0; i < 10 && !done() && Menu; i++)
        {
            game.Do("click Fight_Menu_Image0");
            // Up to two presses, and only while the enemy picker is open. When the picker closes
            // after the first press, the second is skipped.
            for (int k = 0; k < 2 && Game.Active("Fight_Enemy_Image0"); k++) game.Do("click Fight_Enemy_Image0");
            Until_Menu(game, done);
        }
        return done();
    }

    // The fight log as shown, and one of its lines as the texts make it.
    static string[] Log()
    {
        // Each logged line is a cloned text cell. Only active cells are read, and their order is
        // the order AllObjects yields them, which later asserts such as Last and Skip rely on.
        return Engine.AllObjects().Where(g => g.activeInHierarchy && g.name == "Fights_Text_CellView(Clone)").Select(g => g.GetComponentInChildren<Text>().text).ToArray();
    }
    static string Line(int no, params string[] s)
    {
        string text = TText_Datas.Instance.Get_Fight_Text(no);
        // Placeholders are replaced in argument order. For example, Line(3, "Bandit") turns each
        // "$0" in text 3 into "Bandit".
        for (int i = 0; i < s.Length; i++) text = text.Replace("$" + i, s[i]);
        return text;
    }
    // The damage of every logged hit by the attacker ("$0 hits $1 for $2 damage").
    static int[] Damages(string[] log, string attacker)
    {
        // The template is filled with the attacker and two control characters, escaped, and the
        // characters are then swapped for ".+" (any target) and "(\d+)" (the damage). For attacker
        // Hero the pattern becomes ^Hero\ hits\ .+\ for\ (\d+)\ damage$, since Regex.Escape also
        // escapes the spaces.
        Regex hit = new Regex("^" + Regex.Escape(Line(1, attacker, "\u0001", "\u0002")).Replace("\u0001", ".+").Replace("\u0002", "(\\d+)") + "$");
        // Only lines that match give a number, so misses and every other line are left out. The
        // array is empty when the attacker landed no hit.
        return log.Select(l => hit.Match(l)).Where(m => m.Success).Select(m => int.Parse(m.Groups[1].Value)).ToArray();
    }

    [Fact]
    public void Walking_in_the_world_maps_grass_meets_enemies_on_the_fight_screen()
    {
        using Game game = MenuTests.New_Game(true);
        Load_At(game, 0, 12.16f, 32.64f); // the world map's grass area 10
        // Holds alternate right and left, at most 20 of them, until an encounter turns the fight
        // manager on.
        for (int i = 0; i < 20 && !Fighting; i++) game.Do(i % 2 == 0 ? "hold RightArrow 1.5" : "hold LeftArrow 1.5");
        Assert.True(Fighting);
        Assert.True(Until_Menu(game));

        TGameData gd = TGameData.Instance;
        // The map controls are hidden while the fight runs.
        Assert.False(Game.Active("TControl_Plane"));
        // The background sprite's name must end in a three-digit number under background/.
        Assert.Matches(@"/background/\d{3}\.jpg$", Game.Find("TFights_BackGround").GetComponent<SpriteRenderer>().sprite.name);
        Assert.NotEmpty(TFights_Manger.Instance.Fights_Enemy_List);
        foreach (TFights_Enemy e in TFights_Manger.Instance.Fights_Enemy_List)
        {
            // Grass area 10 only yields enemies 23, 25 and 26.
            Assert.Contains(e.Data.Id, new[] { 23, 25, 26 });
            Assert.True(e.gameObject.activeInHierarchy);
            // The sprite name is the id in three digits plus "a"; id 23, for example, gives
            // enemy/023a.
            Assert.Equal(string.Format("enemy/{0:000}a", e.Data.Id), e.transform.Find("Enemy_Sprite").GetComponent<SpriteRenderer>().sprite.name);
            // Text 0 is the appearance line, logged once for each enemy.
            Assert.Contains(Line(0, e.Data.Name), Log());
        }
        Assert.Equal(gd.HP + "/" + gd.Max_HP, Game.Text("TFights_Plane/HP_Bar/Value_Text"));
        Assert.Equal(gd.MP + "/" + gd.Max_MP, Game.Text("TFights_Plane/MP_Bar/Value_Text"));
        // The six command labels are menu texts 17 to 22, in order.
        for (int i = 0; i < 6; i++) Assert.Equal(TText_Datas.Instance.Get_Menu_Text(17 + i), Game.Text("Fight_Menu_Text" + i));

        // a line that ends inside a tag shows its closing tag too
        string tagged = "<color=red>" + Line(10) + "</color>";
        // The tagged line is added straight to the log panel and must come back unchanged, its
        // closing tag included.
        TFights_Text_Image.Instance.Add_Text(false, tagged);
        game.Do("wait 2");
        Assert.Contains(tagged, Log());
    }

    [Fact]
    public void Fight_hits_the_chosen_enemy_which_dies_at_0_and_then_each_living_enemy_strikes()
    {
        using Game game = MenuTests.New_Game(true);
        TGameData gd = TGameData.Instance;
        Admin_Fight(game, 1); // three bandits of level 1 against the new game's level 99: a blow kills
        TFights_Enemy middle = Enemy(1);
        int hp = gd.HP;

        game.Do("click Fight_Menu_Image0");
        // No second press is needed here, unlike Strike_Until, which may press twice.
        game.Do("click Fight_Enemy_Image1"); // the middle one is chosen at first: one press strikes
        Assert.True(Until_Menu(game));
        game.Do("wait 1");
        string[] log = Log();
        // Single fails unless the player hit exactly once in this turn.
        int damage = Damages(log, gd.Player_Name).Single();
        // The number over the enemy shows the same damage with a minus sign.
        Assert.Equal("-" + damage, middle.transform.Find("Number_SpriteFont").GetComponent<SpriteFont>().Text);
        Assert.Equal(0, middle.Data.HP);
        Assert.Contains(Line(3, middle.Data.Name), log);
        // The dead enemy is hidden and removed from the list, leaving two of the three.
        Assert.False(middle.gameObject.activeSelf);
        Assert.Equal(2, TFights_Manger.Instance.Fights_Enemy_List.Count);
        Assert.DoesNotContain(middle, TFights_Manger.Instance.Fights_Enemy_List);

        // each of the two left strikes once, and the player loses what they hit
        string[] strikes = log.SkipWhile(l => l != Line(3, middle.Data.Name)).Skip(1).ToArray();
        Assert.Equal(2, strikes.Length);
        // All three bandits share one name, so the dead one's name also matches the survivors'
        // lines.
        Assert.All(strikes, l => Assert.StartsWith(middle.Data.Name, l));
        // HP falls by exactly the sum of both strikes; the cast is needed because the data's HP is
        // not an int.
        Assert.Equal(hp - Damages(strikes, middle.Data.Name).Sum(), (int)gd.HP);
    }

    [Fact]
    public void Moves_cost_their_MP_healing_ones_heal_and_all_enemy_ones_hit_every_enemy()
    {
        using Game game = MenuTests.New_Game(true);
        TGameData gd = TGameData.Instance;
        gd.Set_Internal_Forces_Flag(1, true); // moves 1 (heal a third) and 2
        gd.Set_Internal_Forces_Flag(4, true); // move 8 (every enemy)
        // With HP at 100, the heal of Max_HP / 3 (integer division) fits under the maximum, so it
        // is logged at its full amount.
        gd.HP = 100;
        Admin_Fight(game, 1);
        int mp = gd.MP;

        game.Do("click Fight_Menu_Image1");
        // The move is picked by its cost as its row shows it, a minus sign followed by the MP.
        Choose(game, "Used_Moves_CellView", "Value_Text", "-" + gd.Get_Moves_MP(1));
        Assert.True(Until_Menu(game));
        Assert.Equal(mp - gd.Get_Moves_MP(1), (int)gd.MP);
        // Text 5 is the heal line: healer and amount.
        Assert.Contains(Line(5, gd.Player_Name, (gd.Max_HP / 3).ToString()), Log());

        game.Do("click Fight_Menu_Image1");
        Choose(game, "Used_Moves_CellView", "Value_Text", "-" + gd.Get_Moves_MP(8));
        // The all-enemy move kills all three with one blow, so the fight ends without another
        // command.
        Assert.True(game.Until(() => !Fighting, 15));
        Assert.Equal(mp - gd.Get_Moves_MP(1) - gd.Get_Moves_MP(8), (int)gd.MP);
        Assert.Equal(1, TFights_Manger.Instance.Win_Status); // one blow for the three
    }

    [Fact]
    public void Items_heal_as_on_the_map_and_items_5_and_6_go_at_a_chosen_enemy_each_use_counted()
    {
        using Game game = MenuTests.New_Game(true);
        TGameData gd = TGameData.Instance;
        gd.Set_Item_CC(3, 2); // heals half
        gd.Set_Item_CC(5, 3);
        gd.HP = 100;
        Admin_Fight(game, 1);

        game.Do("click Fight_Menu_Image2");
        // Item 3's row is found by its count, "x2".
        Choose(game, "Used_Item_CellView", "Value_Text", "x2");
        Assert.True(Until_Menu(game));
        // One use takes the count from 2 to 1.
        Assert.Equal(1, gd.Get_Item_CC(3));
        Assert.Contains(Line(5, gd.Player_Name, (gd.Max_HP / 2).ToString()), Log());

        TFights_Enemy right = Enemy(2);
        game.Do("click Fight_Menu_Image2");
        Choose(game, "Used_Item_CellView", "Value_Text", "x3");
        // Item 5 opens the enemy picker: the first press chooses the right-hand enemy, the second
        // uses the item on it.
        game.Do("click Fight_Enemy_Image2");
        game.Do("click Fight_Enemy_Image2");
        Assert.True(Until_Menu(game));
        // The count drops from 3 to 2 even if the item misses.
        Assert.Equal(2, gd.Get_Item_CC(5));
        Assert.Contains(Line(20, gd.Player_Name, TText_Datas.Instance.Get_Item_Name(5), right.Data.Name), Log());
        string number = right.transform.Find("Number_SpriteFont").GetComponent<SpriteFont>().Text;
        // The item either misses, leaving full HP, or kills; the shown number becomes the failure
        // message.
        Assert.True(number == "Miss!!" ? right.Data.HP == right.Data.Max_HP : right.Data.HP == 0, number);
    }

    [Fact]
    public void Arms_and_armor_change_in_the_fight_without_giving_the_enemies_a_turn()
    {
        using Game game = MenuTests.New_Game(true);
        TGameData gd = TGameData.Instance;
        // One copy of arms 2 so that it is listed.
        gd.Set_Arms_CC(2, 1);
        Admin_Fight(game, 1);
        int attack = gd.Get_Player_Attack();

        game.Do("click Fight_Menu_Image3");
        // The arms row is found by its attack, shown with a plus sign.
        Choose(game, "Used_Arms_CellView", "Value_Text", "+" + gd.Get_Arms_Attack(2));
        Assert.True(Until_Menu(game));
        Assert.Equal(2, gd.Used_Arms);
        // The attack changes by the difference between arms 1, worn by the new game, and arms 2.
        Assert.Equal(attack - gd.Get_Arms_Attack(1) + gd.Get_Arms_Attack(2), gd.Get_Player_Attack());

        int defense = gd.Get_Player_Dfense();
        game.Do("click Fight_Menu_Image4");
        Choose(game, "Used_Armor_CellView", "Value_Text", string.Empty); // none
        Assert.True(Until_Menu(game));
        Assert.Equal(0, gd.Used_Armor);
        // The defense loses exactly armor 19's value, so that is the armor the new game wears.
        Assert.Equal(defense - gd.Get_Armor_Defense(19), gd.Get_Player_Dfense());

        game.Do("wait 2");
        // Only the two change lines follow the appearances, and no enemy line does, which shows
        // that no enemy turn passed.
        Assert.Equal(new[] {
            Line(17, gd.Player_Name, TText_Datas.Instance.Get_Arms_Name(2), "+" + (gd.Get_Arms_Attack(2) - gd.Get_Arms_Attack(1))),
            Line(18, gd.Player_Name, TText_Datas.Instance.Get_Arms_Name(19), "-" + gd.Get_Armor_Defense(19)) }, Log().Skip(3)); // after the three "appears"
    }

    [Fact]
    public void Escape_returns_to_the_map_with_Win_Status_minus_2()
    {
        using Game game = MenuTests.New_Game(true);
        TGameData gd = TGameData.Instance;
        int gold = gd.Gold, exp = gd.Exp;
        Admin_Fight(game, 1);
        game.Do("click Fight_Menu_Image5");
        Assert.True(game.Until(() => !Fighting, 5));
        // -2 marks an escape; the other tests show -1 for a loss and 1 for a win.
        Assert.Equal(-2, TFights_Manger.Instance.Win_Status);
        Assert.False(Game.Active("TFights_Plane"));
        Assert.True(Game.Active("TControl_Plane"));
        Assert.True(TPlayer.Instance.Control_Flag);
        // An escape gives neither gold nor experience.
        Assert.Equal(gold, (int)gd.Gold);
        Assert.Equal(exp, (int)gd.Exp);
    }

    [Fact]
    public void Winning_adds_experience_and_gold_raises_the_level_marks_the_enemies_and_shows_the_map()
    {
        using Game game = MenuTests.New_Game(true);
        TGameData gd = TGameData.Instance;
        // Level 1 with no experience, and attack and defense raised so that the fight is won.
        gd.Admin_Level_Up(1);
        gd.Exp = 0;
        gd.Adject_Attack = 500;
        gd.Adject_Defense = 500;
        int gold = gd.Gold;
        Assert.False(gd.Get_Enemy_Illustrations_Flag(2));
        Admin_Fight(game, 2); // three wolves: 3 experience and 8 gold each; level 2 from 7 experience

        // Strikes until the level-up banner shows.
        Assert.True(Strike_Until(game, () => Level_Up));
        Assert.Equal(1, TFights_Manger.Instance.Win_Status);
        // 9 = 3 wolves × 3 experience; the gold check is 3 × 8 = 24.
        Assert.Equal(9, (int)gd.Exp);
        Assert.Equal(gold + 24, (int)gd.Gold);
        Assert.Equal(2, (int)gd.Level);
        // The win marks the enemy group in the illustrations.
        Assert.True(gd.Get_Enemy_Illustrations_Flag(2));
        game.Do("wait 2");
        Assert.True(TFights_LevelUp_SpriteRenderer.Instance.GetComponent<SpriteRenderer>().color.a < 0.01f);   // the banner has faded out
        // Text 11 carries experience and gold, and text 13 the new level.
        Assert.Contains(Line(11, "9", "24"), Log());
        Assert.Contains(Line(13, gd.Player_Name, "2"), Log());

        Assert.True(game.Until(() => !Fighting, 5));
        Assert.True(Game.Active("TControl_Plane"));
        // The map's status panel shows the new level, gold and HP once the fight is closed.
        Assert.Equal("Lv2", Game.Text("TStatus_Plane/Level_Text/Value_Text"));
        Assert.Equal("$" + gd.Gold, Game.Text("TStatus_Plane/Gold_Text/Value_Text"));
        Assert.Equal(gd.HP + "/" + gd.Max_HP, Game.Text("TStatus_Plane/HP_Bar/Value_Text"));
    }

    [Fact]
    public void Losing_shows_the_game_over_screen_and_Retry_reloads_the_last_save_on_the_map()
    {
        using Game game = MenuTests.New_Game(true);
        TGameData gd = TGameData.Instance;
        gd.Admin_Level_Up(1); // not saved: the save is at level 99
        Admin_Fight(game, 12); // three spiders of level 8

        Assert.True(Strike_Until(game, () => Game_Over));
        Assert.Equal(-1, TFights_Manger.Instance.Win_Status);
        Assert.True(Fighting); // a story waiting on the fight waits on
        // The Retry button is not shown at once; it can only be clicked after the wait.
        Assert.False(Game.Active("Retry_Button"));
        game.Do("wait 3");
        game.Do("click Retry_Button");
        // Retry reloads the save, so the level is back to 99.
        Assert.True(game.Until(() => TStatus_Plane.Instance.gameObject.activeSelf, 5));
        Assert.False(Fighting);
        Assert.False(Game_Over);
        Assert.Equal(99, (int)gd.Level);
        Assert.Equal("Lv99", Game.Text("TStatus_Plane/Level_Text/Value_Text"));
    }

    // ---- the rules and branches the jobs rest on

    [Fact]
    public void A_hit_takes_off_the_damage_it_shows_by_attack_and_defense_and_a_miss_shows_Miss_and_takes_nothing()
    {
        using Game game = MenuTests.New_Game(true);
        TGameData gd = TGameData.Instance;
        gd.Set_Arms_CC(16, 1);
        gd.Used_Arms = 16; // slow: half the blows miss
        // The huge defense keeps the player alive through up to 12 boss turns.
        gd.Adject_Defense = 5000;
        Admin_Fight(game, 53); // a lone boss with much HP
        TFights_Enemy boss = Enemy(0);
        SpriteFont number = boss.transform.Find("Number_SpriteFont").GetComponent<SpriteFont>();
        // The expected blow is A² / (A + D), with A the player's attack and D the boss's defense;
        // A 300 and D 100, for example, give 90000 / 400 = 225.
        float blow = (float)gd.Get_Player_Attack() * gd.Get_Player_Attack() / (gd.Get_Player_Attack() + boss.Data.Defense);
        bool hit = false, miss = false;
        // Up to 12 turns, until both a hit and a miss have been seen. One press suffices each
        // turn, as the lone boss needs no choosing.
        for (int turn = 0; turn < 12 && !(hit && miss); turn++)
        {
            int hp = boss.Data.HP;
            int lines = Log().Length;
            game.Do("click Fight_Menu_Image0");
            Assert.True(Until_Menu(game));
            game.Do("wait 1");
            // The player's line for this turn is the first new line that starts with the player's
            // name.
            string said = Log().Skip(lines).First(l => l.StartsWith(gd.Player_Name));
            if (said == Line(2, gd.Player_Name, boss.Data.Name))
            {
                miss = true;
                Assert.Equal("Miss!!", number.Text);
                Assert.Equal(hp, boss.Data.HP);
            }
            else
            {
                hit = true;
                int damage = Damages(new[] { said }, gd.Player_Name).Single();
                Assert.Equal("-" + damage, number.Text);
                Assert.Equal(hp - damage, boss.Data.HP);
                // A hit must fall within 90% to 110% of the blow, with 1 of slack for rounding;
                // blow 225, for example, allows 202 to 248.
                Assert.InRange(damage, (int)(blow * 0.9f), (int)(blow * 1.1f) + 1);
            }
        }
        Assert.True(hit && miss);
    }

    [Fact]
    public void A_move_short_of_MP_is_refused_without_a_turn_and_Fight_All_pays_its_MP_to_hit_every_enemy()
    {
        using Game game = MenuTests.New_Game(true);
        TGameData gd = TGameData.Instance;
        gd.Set_Internal_Forces_Flag(4, true); // move 8: 16 MP
        gd.Set_Internal_Forces_Flag(5, true); // Fight_All in the menu: 5 MP
        // 10 MP is short of move 8's 16 but covers Fight_All's 5.
        gd.MP = 10;
        int hp = gd.HP;
        Admin_Fight(game, 1);

        game.Do("click Fight_Menu_Image1");
        Choose(game, "Used_Moves_CellView", "Value_Text", "-" + gd.Get_Moves_MP(8));
        Assert.True(Until_Menu(game));
        game.Do("wait 1");
        // Text 7 is the refusal naming the move.
        Assert.Equal(Line(7, TText_Datas.Instance.Get_Moves_Name(8)), Log().Last());
        // Nothing is paid and no enemy turn follows, so MP and HP stay as they were.
        Assert.Equal(10, (int)gd.MP);
        Assert.Equal(hp, (int)gd.HP);

        // Fight_Menu_Image6 is Fight_All. It is paid at move 11's cost and wins this fight at
        // once.
        game.Do("click Fight_Menu_Image6");
        Assert.True(game.Until(() => !Fighting, 15));
        Assert.Equal(10 - gd.Get_Moves_MP(11), (int)gd.MP);
        Assert.Equal(1, TFights_Manger.Instance.Win_Status);
    }

    [Fact]
    public void The_level_rises_once_the_experience_reaches_the_next_threshold_as_many_levels_as_passed()
    {
        using Game game = MenuTests.New_Game(true);
        TGameData gd = TGameData.Instance;
        gd.Admin_Level_Up(1);
        gd.Adject_Attack = 500;
        gd.Adject_Defense = 5000;
        gd.Adject_Speed = 1000;
        bool banner = false;
        // banner records whether the level-up banner showed at any check during the fight.
        void Win(int group)
        {
            Admin_Fight(game, group);
            banner = false;
            // |= keeps a banner seen at any check, even after it has faded by the end.
            Assert.True(Strike_Until(game, () => { banner |= Level_Up; return !Fighting; }));
            Assert.Equal(1, TFights_Manger.Instance.Win_Status);
        }

        gd.Exp = 0;
        Win(1); // 6 experience: level 2 needs 7
        Assert.Equal(1, (int)gd.Level);
        Assert.False(banner);

        gd.Exp = 1;
        Win(1); // 7
        Assert.Equal(2, (int)gd.Level);
        Assert.True(banner);

        // Group 9 gives 750 (757 - 7). That passes the 700 for level 11 but not the 950 for level
        // 12, so several levels rise in one win.
        Win(9); // 757: level 11 needs 700, level 12 950
        Assert.Equal(11, (int)gd.Level);
        Assert.True(banner);
        // After the level up, HP stands at the new maximum.
        Assert.Equal(gd.Max_HP, gd.HP);
    }

    [Fact]
    public void The_experience_booster_doubles_the_experience_only_while_it_runs()
    {
        using Game game = MenuTests.New_Game(true);
        TGameData gd = TGameData.Instance;
        gd.Add_Exp_Booster_DateTime(1);
        Admin_Fight(game, 1); // 6 experience
        Assert.True(Strike_Until(game, () => !Fighting));
        // Group 1's 6 experience, doubled to 12.
        Assert.Equal(12, (int)gd.Exp);

        // Setting the end a day back, in the format the data keeps, makes the booster run out.
        gd.Exp_Booster_DateTime = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss");
        Admin_Fight(game, 1);
        Assert.True(Strike_Until(game, () => !Fighting));
        // 12 + 6 = 18: no doubling any more.
        Assert.Equal(18, (int)gd.Exp);
    }

    [Fact]
    public void Escape_is_refused_in_a_story_fight_that_forbids_it()
    {
        using Game game = MenuTests.New_Game(true);
        TGameData.Instance.Set_Events_Flag(2, -1); // the ruins' guard waits
        Load_At(game, 13, 18.40f, 21.60f);
        game.Do("hold UpArrow 1");
        // Taps through the lines, up to the limit, until the command menu shows.
        Assert.True(game.Until(() => { if (Menu) return true; game.Do("tap"); return false; }, 30));

        game.Do("click Fight_Menu_Image5");
        Assert.True(Until_Menu(game));
        game.Do("wait 1");
        Assert.True(Fighting);
        // 0 means the fight goes on.
        Assert.Equal(0, TFights_Manger.Instance.Win_Status);
        // Text 15 is the refusal of the escape.
        Assert.Equal(Line(15), Log().Last());
    }

    [Fact]
    public void Items_not_for_fights_are_refused_without_a_turn_and_a_lone_enemy_takes_item_6_unchosen()
    {
        using Game game = MenuTests.New_Game(true);
        TGameData gd = TGameData.Instance;
        gd.Set_Item_CC(7, 2);
        gd.Set_Item_CC(6, 3);
        int hp = gd.HP;
        Admin_Fight(game, 5); // a lone swordsman
        Assert.False(Game.Active("Fight_Menu_Text6"));    // no all-enemy move, nor its label

        game.Do("click Fight_Menu_Image2");
        Choose(game, "Used_Item_CellView", "Value_Text", "x2");
        Assert.True(Until_Menu(game));
        game.Do("wait 1");
        // Text 8 is the refusal naming the item, which is neither used up nor costs a turn.
        Assert.Equal(Line(8, TText_Datas.Instance.Get_Item_Name(7)), Log().Last());
        Assert.Equal(2, gd.Get_Item_CC(7));
        Assert.Equal(hp, (int)gd.HP);

        game.Do("click Fight_Menu_Image2");
        Choose(game, "Used_Item_CellView", "Value_Text", "x3");
        // With one enemy the picker never opens, and item 6 goes straight to that enemy.
        Assert.False(TFights_Enemy_Image.Instance.gameObject.activeSelf);
        Assert.True(Until_Menu(game));
        Assert.Equal(2, gd.Get_Item_CC(6));
        Assert.Contains(Line(20, gd.Player_Name, TText_Datas.Instance.Get_Item_Name(6), Enemy(0).Data.Name), Log());
    }

    [Fact]
    public void After_a_loss_Back_returns_to_the_title_and_a_poisoned_hero_retries_cured()
    {
        using Game game = MenuTests.New_Game(true);
        TGameData gd = TGameData.Instance;
        void Lose()
        {
            gd.Admin_Level_Up(1);
            Admin_Fight(game, 12);
            Assert.True(Strike_Until(game, () => Game_Over));
            game.Do("wait 3");
        }

        gd.Poisoning = 10; // poisoned on the map, the blood showing
        TBlood_Image.Instance.Show();
        Lose();
        game.Do("click Retry_Button");
        Assert.True(game.Until(() => TStatus_Plane.Instance.gameObject.activeSelf, 5));
        game.Do("wait 1");
        // Retry clears the poisoning and hides the blood image.
        Assert.Equal(0, (int)gd.Poisoning);
        Assert.False(TBlood_Image.Instance.gameObject.activeSelf);

        // Taps through whatever follows the load until the map controls show.
        Assert.True(game.Until(() => { if (TControl_Plane.Instance.gameObject.activeSelf) return true; game.Do("tap"); return false; }, 20));
        Lose();
        game.Do("click Back_Button");
        game.Do("click Back_Button"); // chosen, then pressed
        Assert.True(game.Until(() => Engine.SceneName == "Title", 5));
    }

    [Fact]
    public void A_story_fight_that_may_be_lost_lets_its_event_go_on()
    {
        using Game game = MenuTests.New_Game(true);
        TGameData gd = TGameData.Instance;
        gd.Admin_Level_Up(1);
        game.Do("hold UpArrow 4"); // into the room's trigger: the forced rest (event 0_1)
        Assert.True(game.Until(() => { if (Menu) return true; game.Do("tap"); return false; }, 30));
        Assert.True(Strike_Until(game, () => !Fighting));
        // -1 is a loss, yet no game over screen follows, and HP is left at 1.
        Assert.Equal(-1, TFights_Manger.Instance.Win_Status);
        Assert.False(Game_Over);
        Assert.Equal(1, (int)gd.HP);

        // Taps on until event 0 is marked done (1) and the controls are back.
        Assert.True(game.Until(() => { if (TControl_Plane.Instance.gameObject.activeSelf && gd.Get_Events_Flag(0) == 1) return true; game.Do("tap"); return false; }, 60));
        Assert.Equal(8, (int)gd.HP); // the event's end
    }
}
