/*
 * Drives each feature end to end. A test starts the game, usually registers the fixed club, runs
 * tap, type, wait, press and pick scripts, and then reads labels, scene objects, player fields and
 * the proxy's request log. Several tests call StartGame again to check what the saved files bring
 * back, and some set player or collection fields directly to reach a state that would take many
 * taps. Coin totals are built from amounts the tests pin: a promo code gives 100,000, the level 2
 * reward 5,000, each social link 50,000 and a video 10,000.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test for each job of the game, driving it as the example does.</summary>
public class JobTests : GameTest
{
    /// <summary>
    /// Before registering, only the register page shows and no pack is armed. The catalogue size of
    /// 81 is what later percentage and filter counts rest on.
    /// </summary>
    [Fact]
    public void Job01_first_start_loads_the_catalogue_and_shows_the_register_page()
    {
        StartGame();
        Assert.Equal(81, Catalogue.Length);
        Assert.NotNull(Find("Register_Page/Register"));
        Assert.Null(Find("Pack_sprite"));
        Assert.Equal("0", Label("top/coins"));
    }

    [Fact]
    public void Job02_a_returning_start_loads_the_saved_game()
    {
        StartGame();
        Register();
        // The promo code pays 100,000, and Open Packs returns to the pack screen.
        Do("tap Earn Coins", "type code UJVVPWHN", "tap Use Code", "tap Open Packs");
        // 50 XP is above the 21.1 needed at level 1, so the next pack raises the level to 2 and
        // pays its 5,000.
        Player.XP = 50;
        OpenPack();
        StartGame();
        Assert.Null(Find("Register_Page"));
        Assert.NotNull(Find("open_packs/Pack_sprite"));
        Assert.Equal("Tigers", Player.Player_Name);
        // 100,000 from the code plus 5,000 from the level reward, both read back from the saved
        // profile.
        Assert.Equal("105,000", Label("top/coins"));
        Assert.Equal(9, Collection.Count);
        Assert.True(Levels.LevelList.First(l => l.LevelInteger == 2).LevelCompleted);
        // The code was already used before the restart, so it pays nothing this time and gold
        // stays at 105,000.
        Do("tap Earn Coins", "type code UJVVPWHN", "tap Use Code");
        Assert.Equal(105000, Player.Gold);
        string cards = Path.Combine(Application.persistentDataPath, "data_cards_saved_pack_opener.txt");
        // A truncated XML document. Loading it throws, and the game logs an
        // InvalidOperationException instead of stopping.
        File.WriteAllText(cards, "<ArrayOfRoundData");
        StartGame();
        Assert.Contains("InvalidOperationException", output.ToString());
        Do("tap Open Packs", "tap Pack_sprite", "wait 6", "tap best_card", "wait 3");
        // When the next pack is saved, the unreadable text is kept in a ".damaged" file beside the
        // new one.
        Assert.Equal("<ArrayOfRoundData", File.ReadAllText(cards + ".damaged"));
    }

    [Fact]
    public void Job03_register_saves_the_profile()
    {
        StartGame();
        Register();
        Assert.True(Saved("player_stats_pack_opener_pelbenor.txt"));
        // Olive Athletic gives Club_Id "202". A new profile starts at level 1 with 0 XP and needs
        // 21.1.
        Assert.Equal(("Tigers", "202", 1f, 0f, 21.1f), (Player.Player_Name, Player.Club_Id, Player.Level, Player.XP, Player.RequieredXP));
        Assert.True(Player.Registered);
        Assert.NotNull(Find("open_packs/Pack_sprite"));
        Assert.Null(Find("Register_Page"));
    }

    [Fact]
    public void Job04_a_regular_pack_shows_nine_cards_that_join_the_collection()
    {
        StartGame();
        Register();
        // Six seconds covers the reveal, after which the pack art is fully transparent.
        Do("tap Pack_sprite", "wait 6");
        Assert.Equal(0f, Find("Pack_sprite").GetComponent<UITexture>().alpha);
        Do("tap best_card", "wait 3");
        // All nine slots become visible, and the cards are already in the collection and saved
        // before Save is tapped. Save itself counts the opened pack and adds XP.
        Assert.Equal(9, Find("pack_grid").transform.Children().Count(slot => slot.GetComponent<UISprite>().alpha == 1f));
        Assert.Equal(9, Collection.Count);
        Assert.True(Saved("data_cards_saved_pack_opener.txt"));
        Do("tap Save");
        Assert.Equal(1, Player.Opened_Packs);
        Assert.True(Player.XP > 0f);
        Assert.NotNull(Find("Pack_sprite"));
    }

    [Fact]
    public void Job05_level_up_grants_the_reward_and_stays_marked_after_a_restart()
    {
        StartGame();
        Register();
        Player.XP = 50;
        OpenPack();
        // One pack lifts XP past the level 1 need, so the level goes to 2 and the 5,000 reward
        // lands in gold. The notice text is asserted exactly as displayed.
        Assert.Equal(2f, Player.Level);
        Assert.Equal(5000, Player.Gold);
        Assert.Equal("YOU WILL BE REWRADED  5,000 COINS", Label("level_notice/reward"));
        Do("wait 0.5");
        // After half a second the notice has moved to its resting height.
        Assert.Equal(341f, Find("level_notice").transform.localPosition.y);
        // Completed levels are drawn in this colour and open ones in red. The same check after
        // StartGame shows the mark comes from the saved level data.
        Color done = Helper.instance.HexToColor("BEFF09");
        Do("tap Levels", "wait 0.5");
        Assert.Equal(done, Find("level_grid/2/status").GetComponent<UISprite>().color);
        Assert.Equal(Color.red, Find("level_grid/3/status").GetComponent<UISprite>().color);
        StartGame();
        Do("tap Levels", "wait 0.5");
        Assert.Equal(done, Find("level_grid/2/status").GetComponent<UISprite>().color);
        Assert.True(Levels.LevelList.First(l => l.LevelInteger == 2).LevelCompleted);
    }

    [Fact]
    public void Job06_store_sells_a_pack_for_coins_after_the_native_popup()
    {
        StartGame();
        Register();
        // Gold is 100,000 from the code before buying. Opening the Pelbenor category turns the
        // other category cards 90 degrees away.
        Do("tap Earn Coins", "type code UJVVPWHN", "tap Use Code", "tap Store", "wait 1", "tap Pelbenor", "wait 1");
        Assert.Equal(90f, Find("all_packs/Regular").transform.localRotation.eulerAngles.y, 1);
        Do("tap PELBENOR ICON PACK/Buy");
        // 100,000 is not enough for the Pelbenor icon pack, so only the message is logged.
        Assert.Contains("Not enough coins", output.ToString());
        // Cancelling the native popup leaves gold unchanged.
        Do("tap back_button", "wait 1", "tap Regular", "wait 1", "tap regular/RARE PLAYERS PACK/Buy", "press Cancel");
        Assert.Equal(100000, Player.Gold);
        Do("tap regular/RARE PLAYERS PACK/Buy");
        Assert.Contains("Spend 50,000 coins", output.ToString());
        // Confirming takes 50,000 and arms the pack with the higher-tier gold art.
        Do("press Ok");
        Assert.Equal(50000, Player.Gold);
        Assert.Equal("Gold_Pack_HigerTire", Find("open_packs/Pack_sprite").GetComponent<UITexture>().mainTexture.name);
        OpenPack();
        // By the pack rules in RulesTests, this pack holds one gold card rated 86 to 91 and eight
        // gold cards rated 79 to 84. So all nine are gold at 79 or more, and one reaches 86.
        Assert.Equal(9, Collection.Count(c => c.Card_Type == "Gold" && c.Rating >= 79));
        Assert.Contains(Collection, c => c.Rating >= 86);
        // Back in the store, every category card faces front and the back button from the earlier
        // visit is gone.
        Do("tap Store", "wait 1");
        Assert.All(Find("all_packs").transform.Children(), b => Assert.Equal(0f, b.localRotation.eulerAngles.y, 1));
        Assert.Null(Find("store/back_button"));
        Do("tap Special", "wait 1");
        Assert.All(Find("special").transform.Children(), c => Assert.Equal(0f, c.localRotation.eulerAngles.y, 1));
    }

    [Fact]
    public void Job07_my_packs_opens_an_owned_pack_and_shows_one_earned_later()
    {
        StartGame();
        Register();
        // After Register each owned count is 1. Index 0 is the rare pack, 1 the icon pack and 2
        // the Pelbenor pack, as CompleteLevel's expectations show.
        Do("tap Store", "wait 1", "tap My Packs", "wait 1");
        Assert.Equal("1", Label("my_packs/ICON PACK/owned/count"));
        Do("tap my_packs/ICON PACK/Open");
        Assert.Equal(0, Player.OwnedPacks[1]);
        Assert.Equal("Icon_Pack", Find("open_packs/Pack_sprite").GetComponent<UITexture>().mainTexture.name);
        OpenPack();
        Assert.Single(Collection, c => c.Card_Type == "Icon");
        // Emptying the other two counts leaves nothing to list, so the level-up hint shows at full
        // scale.
        Player.OwnedPacks[0] = Player.OwnedPacks[2] = 0;
        Do("tap Store", "wait 1", "tap My Packs", "wait 1.5");
        Assert.Empty(ShownIn("my_packs"));
        Assert.Equal(Vector3.one, Find("levelup_to_earn").transform.localScale);
        // With XP at the level 4 need, the next pack lifts the player to 5, and level 5 grants a
        // rare pack.
        Player.Level = 4;
        Player.XP = Player.RequieredXP;
        Do("tap Open Packs");
        OpenPack();
        Assert.Equal(5f, Player.Level);
        Do("tap Store", "wait 1", "tap My Packs", "wait 1");
        Assert.Equal("1", Label("my_packs/RARE PLAYERS PACK/owned/count"));
        // With a pack owned again, the hint is hidden by scale zero.
        Assert.Equal(Vector3.zero, Find("levelup_to_earn").transform.localScale);
        Do("tap my_packs/ICON PACK/Open");
        // The icon pack count is zero, so Open only logs the message and arms nothing.
        Assert.Contains("No packs left!", output.ToString());
        Do("tap my_packs/RARE PLAYERS PACK/Open");
        Assert.Equal(0, Player.OwnedPacks[0]);
        Assert.Equal("Gold_Pack_HigerTire", Find("open_packs/Pack_sprite").GetComponent<UITexture>().mainTexture.name);
    }

    [Fact]
    public void Job08_the_free_icon_pack_arms_an_icon_pack()
    {
        StartGame();
        Register();
        // The free icon pack button arms an icon pack directly, without spending coins or owned
        // packs.
        Do("tap icon_pack_admob");
        Assert.Equal("Icon_Pack", Find("Pack_sprite").GetComponent<UITexture>().mainTexture.name);
        Do("tap Pack_sprite", "wait 6");
        Assert.Equal("Icon", Find("best_card").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void Job09_my_cards_pages_the_collection_and_searches_by_name()
    {
        StartGame();
        Register();
        // 27 of the 81 catalogue cards is 33%. The label counts the two cards that carry
        // duplicates, not their three extra copies.
        SaveLoadCards.instance.cardToSave = Catalogue.Skip(30).Take(27).ToList();
        Collection[0].Dups = 2;
        Collection[5].Dups = 1;
        Do("tap My Cards");
        Assert.Equal("33% of all cards.", Label("percentage"));
        Assert.Equal("2 duplicates.", Label("duplicates"));
        Do("tap My_Cards", "wait 2");
        RoundData best = Collection.OrderByDescending(c => c.Rating).First();
        Assert.Equal(best.Name.Split(' ').Last(), Label(best.Id + "/name"));
        // Three pages for 27 cards with 3 on the last means 12 per page: 12, 12, 3.
        Assert.Equal("1 / 3", Label("page_count"));
        // Paging back from the first page, and forward from the last, leaves the page unchanged.
        Do("tap page__backward", "wait 1");
        Assert.Equal("1 / 3", Label("page_count"));
        Do("tap page_forward", "wait 2", "tap page_forward", "wait 2");
        Assert.Equal("3 / 3", Label("page_count"));
        Assert.Equal(3, ShownIn("player_grid").Length);
        Do("tap page_forward", "wait 1");
        Assert.Equal("3 / 3", Label("page_count"));
        RoundData sought = Collection[7];
        // The name with an extra letter is searched first, then the exact name, which must leave
        // only that card.
        Do("type search " + sought.Name + "x", "wait 1", "type search " + sought.Name, "wait 1");
        Assert.Equal(new[] { sought.Id }, ShownIn("player_grid"));
        Do("tap delete_search_sprite", "wait 2");
        // Clearing the search restores all 27.
        Assert.Equal(27, FilterManager.instance.data.Count);
    }

    [Fact]
    public void Job10_filters_narrow_the_cards_and_reset_clears_them()
    {
        StartGame();
        Register();
        SaveLoadCards.instance.cardToSave = Catalogue.ToList();
        // The long wait lets startup work finish. Tapping Club before any league is chosen only
        // logs a message.
        Do("wait 7", "tap My Cards", "tap My_Cards", "wait 1", "tap Filter", "wait 1", "tap Club", "wait 1");
        Assert.Contains("Choose the league first", output.ToString());
        // Each filter must keep at least one card yet drop at least one, and the chosen value
        // becomes the button's label.
        foreach (var (property, value) in new[] { ("League", "Northern League"), ("Club", "Harbor City"), ("Card_Type", "Gold"), ("Club_Position", "GK"), ("Nationality", "Avaland") })
        {
            int before = FilterManager.instance.data.Count;
            Do("tap " + property, "wait 2", "tap in_filter_grid/" + value, "wait 1", "tap Filter", "wait 1");
            Assert.Equal(value, Label(property + "/label"));
            Assert.InRange(FilterManager.instance.data.Count, 1, before - 1);
        }
        Assert.All(FilterManager.instance.data, c => Assert.Equal(("Harbor City", "Gold", "GK", "Avaland"), (c.Club, c.Card_Type, c.Club_Position, c.Nationality)));
        // Searching inside the filtered set keeps the club filter.
        Do("type search a", "wait 1");
        Assert.All(FilterManager.instance.data, c => Assert.Equal("Harbor City", c.Club));
        // Reset brings back all 81 cards and the quality button's default label.
        Do("tap Reset", "wait 1");
        Assert.Equal(81, FilterManager.instance.data.Count);
        Assert.Equal("QUALITY", Label("Card_Type/label"));
        // 140 cards, each with its own nationality, give the Nationality list far more entries
        // than the catalogue does. The check only asks that building the list throws no
        // ArgumentOutOfRangeException.
        SaveLoadCards.instance.cardToSave = Enumerable.Range(0, 140).Select(i => new RoundData { Id = "x" + i, Name = "N " + i, Nationality = "Land " + i,
            Card_Type = "Gold", Club = "Harbor City", League = "Northern League", Club_Position = "GK", Club_Id = "101" }).ToList();
        Do("tap Reset", "wait 1", "tap Filter", "wait 1", "tap Nationality", "wait 8");
        Assert.DoesNotContain("ArgumentOutOfRangeException", output.ToString());
    }

    [Fact]
    public void Job11_duplicates_sell_one_stack_or_all_for_their_price()
    {
        StartGame();
        Register();
        // By the price rule, gold 84 sells for 731 and this silver 69 for 138, twice its rating.
        RoundData gold = Catalogue.First(c => c.Card_Type == "Gold" && c.Rating == 84), silver = Catalogue.First(c => c.Rating == 69);
        SaveLoadCards.instance.cardToSave = new[] { gold, silver, Catalogue[0] }.ToList();
        gold.Dups = 3;
        silver.Dups = 1;
        Do("tap My Cards", "tap My_Duplicates", "wait 1");
        // 3 × 731 + 1 × 138 = 2,331.
        Assert.Equal("2,331", Label("total_money"));
        Do("type search " + silver.Name, "wait 1", "tap delete_search_sprite", "wait 1");
        // The duplicates list holds only cards whose Dups is above zero, in collection order.
        // Clearing the search brings both back.
        Assert.Equal(new[] { gold, silver }, FilterManager.instance.data);
        Do("tap " + gold.Id, "wait 0.5");
        // The sell window opens priced for one copy.
        Assert.Equal("731", Label("sell_window/price"));
        Do("tap Fewer", "tap More", "tap More", "tap More");
        // 2,193 is three copies. One more Fewer before Sell sells two, so gold becomes 2 × 731 =
        // 1,462 and one copy is left.
        Assert.Equal("2,193", Label("sell_window/price"));
        Do("tap Fewer", "tap Sell", "wait 1");
        Assert.Equal(1462, Player.Gold);
        Assert.Equal(1, Collection.First(c => c.Id == gold.Id).Dups);
        // 731 + 138 remain. Quick Sell pays that and clears every duplicate while keeping all
        // three cards.
        Assert.Equal("869", Label("total_money"));
        Do("tap Quick Sell", "wait 1");
        Assert.Equal(1462 + 869, Player.Gold);
        Assert.All(Collection, c => Assert.Equal(0, c.Dups));
        Assert.Equal(3, Collection.Count);
    }

    [Fact]
    public void Job12_trading_shows_the_duplicates_without_the_header()
    {
        StartGame();
        Register();
        SaveLoadCards.instance.cardToSave = Catalogue.Take(5).ToList();
        Collection[3].Dups = 2;
        // Visiting My Cards first builds a header that the trading view must then drop.
        Do("tap My Cards", "tap My_Cards", "wait 1", "tap Back", "tap Trade", "wait 1");
        // Only the card with duplicates is shown, and its count appears on the badge.
        Assert.Equal(new[] { Collection[3].Id }, ShownIn("player_grid"));
        Assert.Null(Find("header/Filter"));
        Assert.Null(Find("header/search"));
        Assert.True(FilterManager.instance.In_Trading_Section);
        Assert.Equal("2", Label(Collection[3].Id + "/badge/badge_back/dups"));
    }

    [Fact]
    public void Job13_my_club_shows_level_and_completion()
    {
        StartGame();
        Register();
        SaveLoadCards.instance.cardToSave = Catalogue.Where(c => c.Club == "Harbor City" || c.Card_Type == "Silver").ToList();
        Player.Completed_Trades = 3;
        Do("tap My Club", "wait 7");
        // Labels join a caption and a value with a newline. The completion figures rest on the
        // Harbor City and silver cards set as the collection above.
        Assert.Equal("LVL \n1", Label("lvl_label"));
        Assert.Equal((0.05f, "3"), (Find("lvl_fill").GetComponent<UISprite>().fillAmount, Label("streak")));
        Assert.Equal(("ICON \n17 %", "GOLD \n13 %", "SILVER \n100 %"), (Label("special_label"), Label("gold_label"), Label("silver_label")));
        Assert.Equal(("19%", "1", "1"), (Label("overall_label"), Label("club_label"), Label("cards_label")));
        Assert.Equal("Tigers", Label("my_club/profile_name"));
        Do("tap Menu");
        // The menu shows the club name and uses Club_Id 202 as the profile sprite name.
        Assert.Equal(("Tigers", "202"), (Label("menu_slider/profile_name"), Find("menu_slider/profile_pic").GetComponent<UISprite>().spriteName));
    }

    [Fact]
    public void Job14_earn_coins_pays_each_link_once_the_video_and_a_promo_code_once()
    {
        StartGame();
        Register();
        // Instagram tapped twice opens its link twice but pays once, so the three links pay
        // 150,000.
        Do("tap Earn Coins", "tap Instagram", "tap Instagram", "tap Twitter", "tap Facebook");
        Assert.Equal(150000, Player.Gold);
        Assert.Equal(2, output.ToString().Split("[open] https://www.instagram.com/deveroab/").Length - 1);
        Do("tap Video");
        Assert.Equal(160000, Player.Gold);
        // A failed ad logs the message and pays nothing.
        UnityEngine.Advertisements.Advertisement.result = UnityEngine.Advertisements.ShowResult.Failed;
        Do("tap Video");
        Assert.Contains("Video failed to show", output.ToString());
        // The code pays 100,000 once. The second tap and the unknown code add nothing.
        Do("type code 8YD5BLMF", "tap Use Code", "tap Use Code", "type code NOSUCHCD", "tap Use Code");
        Assert.Equal(260000, Player.Gold);
        Assert.Equal("260,000", Label("top/coins"));
    }

    [Fact]
    public void Job15_restart_keeps_the_catalogue_and_the_language_list_sets_the_language()
    {
        StartGame();
        Register();
        PlayerGenerator catalogue = PlayerGenerator.instance;
        UIManager oldUi = UIManager.instance;
        // Restart rebuilds the UI but keeps the same catalogue object and exactly one
        // PlayerGenerator root.
        Do("tap Menu", "tap Restart", "wait 0.1");
        Assert.Same(catalogue, PlayerGenerator.instance);
        Assert.Single(Engine.Roots, r => r.name == "PlayerGenerator");
        Assert.NotSame(oldUi, UIManager.instance);
        Assert.NotNull(Find("open_packs/Pack_sprite"));
        Do("tap Levels", "wait 0.5");
        // One row per level; 21 is the last level, as the Experience rule test shows.
        Assert.Equal(21, Find("level_grid").transform.childCount);
        // An unknown language is set first, so picking English from a one-item list proves the
        // choice is applied.
        Localization.language = "Klingon";
        Do("tap Menu", "pick Language English");
        Assert.Equal(new[] { "English" }, Find("Language").GetComponent<UIPopupList>().items);
        Assert.Equal("English", Localization.language);
    }

    [Fact]
    public void Job16_vungle_starts_and_a_revealed_pack_plays_an_ad_about_one_time_in_four()
    {
        StartGame();
        Assert.Contains("[vungle] started with INTERST59053", output.ToString());
        // 400 calls at about one in four expect 100 ads. The range 60 to 150 allows for
        // randomness.
        for (int i = 0; i < 400; i++) VungleAds.instance.ShowAd();
        int ads = output.ToString().Split("[vungle] ad INTERST59053").Length - 1;
        Assert.InRange(ads, 60, 150);
    }

    [Fact]
    public void Job17_card_pictures_download_or_show_the_placeholder()
    {
        StartGame();
        Register();
        Do("tap Pack_sprite", "wait 6");
        // Height 3 is the height of the proxy's picture, so the best card shows the downloaded
        // image.
        Assert.Equal(3, Find("best_card/picture").GetComponent<UITexture>().mainTexture.height);
        Do("tap best_card", "wait 3");
        Assert.All(Find("pack_grid").transform.Children(), slot => Assert.Equal(3, slot.GetChild(3).GetComponent<UITexture>().mainTexture.height));
        // Each card's picture is requested under players_alt when its Id contains "p", otherwise
        // under players.
        Assert.All(Collection, c => Assert.Contains(Proxy.Requests, r => r.EndsWith((c.Id.Contains("p") ? "/players_alt/" : "/players/") + c.Id + ".png")));
        Proxy.Fail = true;
        // With the proxy answering 404, the next pack shows the placeholder picture.
        Do("tap Save", "tap Pack_sprite", "wait 6");
        Assert.Equal("player_empty", Find("best_card/picture").GetComponent<UITexture>().mainTexture.name);
        Proxy.Fail = false;
        Do("tap My Club");
        DownloadClubImage crest = Find("my_club/crest").GetComponent<DownloadClubImage>();
        // The crest coroutine is started by hand for club 202. A tenth of a second is enough for
        // the local download.
        crest.StartCoroutine(crest.coDownloadImage("202"));
        Do("wait 0.1");
        Assert.Equal(3, crest.GetComponent<UITexture>().mainTexture.height);
        Assert.Contains(Proxy.Requests, r => r.EndsWith("/clubs/202.png"));
    }

    [Fact]
    public void Job18_the_flare_turns_and_draws_behind_the_pack()
    {
        StartGame();
        Register();
        Transform flare = Find("flare_holder").transform;
        Do("wait 1");
        Assert.NotEqual(Quaternion.identity, flare.localRotation);
        // Its render queue is one below the pack's draw call, so the flare draws behind the pack.
        Assert.Equal(Find("Pack_sprite").GetComponent<UITexture>().drawCall.renderQueue - 1, flare.GetComponent<Renderer>().materials[0].renderQueue);
    }

    [Fact]
    public void Job19_crest_export_writes_every_crest_or_logs_the_missing_folder()
    {
        // The export writes to this absolute folder. When the folder is absent, startup logs a
        // DirectoryNotFoundException.
        const string folder = "/Users/devuser/Desktop/CLUBS/";
        bool hadUsers = Directory.Exists("/Users");
        StartGame();
        Do("wait 1.5");
        Assert.Contains("DirectoryNotFoundException", output.ToString());
        // The finally clause removes only what this test made: the folder if /Users already
        // existed, otherwise /Users itself.
        Directory.CreateDirectory(folder);
        try
        {
            StartGame();
            Do("wait 4");
            // Every catalogue club gets a file holding exactly the proxy's bytes.
            Assert.All(Catalogue, c => Assert.Equal(Proxy.Picture, File.ReadAllBytes(folder + c.Club_Id + ".png")));
            Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            Proxy.Fail = true;
            StartGame();
            Do("wait 4");
            // With 404 answers, no file is written.
            Assert.Empty(Directory.GetFiles(folder));
        }
        finally { Directory.Delete(hadUsers ? folder : "/Users", true); }
    }

    [Fact]
    public void Job20_the_device_diagonal_comes_from_the_screen()
    {
        StartGame();
        Assert.Equal(22.95f, Helper.DeviceDiagonalSizeInInches(), 2);
        Assert.Contains("Getting device inches", output.ToString());
    }

    [Fact]
    public void Job21_the_preloader_hides_three_seconds_after_it_shows()
    {
        StartGame();
        OptionsManager.instance.PopUp("Title", "Message");
        Assert.Contains("[preloader] Title: Message", output.ToString());
        // 2.9 seconds is just short of three; the further 0.2 passes it.
        Do("wait 2.9");
        Assert.DoesNotContain("[preloader] hidden", output.ToString());
        Do("wait 0.2");
        Assert.Contains("[preloader] hidden", output.ToString());
    }
}
