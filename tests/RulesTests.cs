/*
 * Checks single rules in isolation: card prices, XP and levels, level rewards, what each pack
 * draws, duplicates, grouping for filters, register checks, pack art and helper colours. Most
 * tests call the rule directly on a started game. Pack tests instead run the pack method by name,
 * as a button would, and read the pack from the revealed card's click handler. Parallel runs are
 * turned off because the games share static singletons, environment variables and the console.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RulesTests : GameTest
{
    /// <summary>
    /// Prices are pinned for each type and rating band. Silver is twice the rating (70 gives 140),
    /// while Icon at 100 and TOTY at 90 return the rating itself.
    /// </summary>
    [Theory]
    [InlineData("Silver", 70, 140f)]
    [InlineData("Gold Unrare", 75, 330f)]
    [InlineData("Gold", 80, 656f)]
    [InlineData("Gold", 84, 731f)]
    [InlineData("Gold", 88, 871f)]
    [InlineData("Gold", 92, 1187f)]
    [InlineData("Gold Inform", 85, 1080f)]
    [InlineData("Hero", 90, 1521f)]
    [InlineData("OTW", 79, 1122f)]
    [InlineData("Icon", 93, 2688f)]
    [InlineData("Icon", 97, 3579f)]
    [InlineData("Icon", 100, 100f)]
    [InlineData("TOTY", 90, 90f)]
    public void PriceCalculator_multiplies_the_rating_by_the_card_type_and_rating_band(string type, int rating, float price)
    {
        var data = new RoundData { Card_Type = type, Rating = rating };
        SellPlayers sell = new GameObject("sell").AddComponent<SellPlayers>();
        // PriceCalculator both returns the price and stores it in Price.
        Assert.Equal(price, sell.PriceCalculator(data));
        Assert.Equal(price, data.Price);
    }

    [Fact]
    public void Experience_gives_required_xp_gain_and_one_level_at_a_time_up_to_the_last()
    {
        StartGame();
        Register();
        // Level 1 needs 21.1 XP and level 2 needs 34.8.
        Assert.Equal(21.1f, Experience.RequieredXP(), 3);
        Player.Level = 2;
        Assert.Equal(34.8f, Experience.RequieredXP(), 3);
        Assert.Equal(2f, Experience.AddXP(9f), 3);
        Player.XP = 34f;
        // 34 is below 34.8, so the level stays at 2.
        Experience.LevelUP();
        Assert.Equal(2f, Player.Level);
        Player.XP = 1000f;
        // Even 1000 XP lifts only one level and resets XP to 0. RequieredXP then holds the sum of
        // the needs, 34.8 + 51.7.
        Experience.LevelUP();
        Assert.Equal((3f, 0f), (Player.Level, Player.XP));
        Assert.Equal(34.8f + 51.7f, Player.RequieredXP, 3);
        Player.Level = 21;
        Player.XP = 1e6f;
        // Level 21 is the last, so no amount of XP lifts past it.
        Experience.LevelUP();
        Assert.Equal(21f, Player.Level);
    }

    [Theory]
    [InlineData(2, 5000, 0, 0, 0)]
    [InlineData(5, 25000, 1, 0, 0)]
    [InlineData(10, 100000, 0, 1, 0)]
    [InlineData(12, 120000, 0, 0, 1)]
    [InlineData(6, 0, 0, 0, 0)]
    public void CompleteLevel_grants_the_coins_and_the_packs_named_by_the_level(int level, int coins, int rare, int icon, int pelbenor)
    {
        StartGame();
        Register();
        // The added fraction shows that only the whole level counts. Level 6 grants nothing, marks
        // nothing and saves no level file.
        LevelManager.CompleteLevel(level + 0.9f);
        Assert.Equal(coins, Player.Gold);
        // After Register each of the three owned counts starts at 1.
        Assert.Equal(new[] { 1 + rare, 1 + icon, 1 + pelbenor }, Player.OwnedPacks);
        Assert.Equal(coins > 0, Levels.LevelList.Any(l => l.LevelInteger == level && l.LevelCompleted));
        Assert.Equal(coins > 0, Saved("data_levels.txt"));
    }

    [Theory]
    [InlineData("Premium_Gold_Pack", "Gold Unrare", 3, 70, 81, 6, 70, 81, false, false)]
    [InlineData("Rare_Gold_Pack", "Gold", 1, 79, 85, 8, 75, 83, false, true)]
    [InlineData("Rare_Players_Pack", "Gold", 1, 86, 91, 8, 79, 84, true, false)]
    [InlineData("Icon_Pack", "Icon", 1, 86, 91, 8, 79, 84, true, false)]
    [InlineData("Special_Pack", "Gold Inform|OTW|Hero|Icon", 1, 84, 91, 8, 79, 83, null, false)]
    [InlineData("TOTW_Pack", "Gold|Gold Inform", 1, 84, 91, 8, 79, 83, true, false)]
    [InlineData("Pelbenor_Icon_Pack", "Icon", 3, 85, 91, 6, 85, 91, true, false)]
    [InlineData("Pelbenor_Special_Pack", "Gold Inform|OTW|Hero|TOTY|TOTGS|Icon", 6, 84, 91, 3, 85, 88, null, false)]
    [InlineData("Pelbenor_Gold_Pack", "Gold", 9, 87, 93, 0, 0, 0, true, false)]
    public void Each_pack_draws_its_card_types_and_ratings_and_walks_out(string method, string types, int count, int min, int max,
        int goldCount, int goldMin, int goldMax, bool? walkOut, bool lightWalkOut)
    {
        StartGame();
        Register();
        // Runs the named PackManager method the way a button's delegate would.
        new EventDelegate(PackManager.instance, method).Execute();
        Do("wait 6");
        // The drawn pack is the first parameter of the revealed card's click handler.
        Pack pack = (Pack)Find("best_card").GetComponent<UIEventTrigger>().onClick[0].parameters[0].value;
        Assert.Equal(count + goldCount, pack.Data.Count);
        // The first count cards are the pack's special draw; any cards after them are gold in
        // their own range.
        Assert.All(pack.Data.Take(count), c => Assert.True(types.Split('|').Contains(c.Card_Type) && c.Rating >= min && c.Rating <= max, c.Card_Type + " " + c.Rating));
        Assert.All(pack.Data.Skip(count), c => Assert.True(c.Card_Type == "Gold" && c.Rating >= goldMin && c.Rating <= goldMax, c.Card_Type + " " + c.Rating));
        // Null means the walk-out depends on the first card: it is on unless that card is OTW.
        Assert.Equal(walkOut ?? pack.Data[0].Card_Type != "OTW", pack.Walk_out);
        Assert.Equal(lightWalkOut, pack.Light_Walk_Out);
    }

    [Theory]
    [InlineData(88, 91)]
    [InlineData(83, 86)]
    public void A_regular_pack_draws_nine_cards_and_from_88_walks_out_with_the_ninth(int min, int max)
    {
        StartGame();
        Pack pack = new Pack();
        PackManager.instance.StartCoroutine(PackManager.instance.CreatePack(pack, min, max, true));
        Assert.Equal(9, pack.Data.Count);
        // From a minimum of 88 the ninth card is a walk-out rated 88 or more, and the other eight
        // are silver, or gold from 78 to 85. Below 88, all nine are gold, unrare gold or silver
        // within the range.
        Assert.Equal(min >= 88, pack.Walk_out);
        if (pack.Walk_out) Assert.True(pack.Data[8].Rating >= 88);
        Assert.All(pack.Data.Take(pack.Walk_out ? 8 : 9), c => Assert.True(pack.Walk_out ? c.Card_Type == "Silver" || c.Card_Type == "Gold" && c.Rating >= 78 && c.Rating <= 85
            : new[] { "Gold", "Gold Unrare", "Silver" }.Contains(c.Card_Type) && c.Rating >= min && c.Rating <= max, c.Card_Type + " " + c.Rating));
    }

    [Fact]
    public void An_owned_card_drawn_again_counts_one_duplicate_and_shows_no_new_badge()
    {
        StartGame();
        Register();
        SaveLoadCards.instance.cardToSave = Catalogue.ToList();
        // The whole catalogue is already owned, so all nine drawn cards are duplicates. Nine get
        // Dups 1, the other 72 stay 0, and no slot shows its new badge at child 6.
        OpenPack();
        Assert.Equal(81, Collection.Count);
        Assert.Equal(9, Collection.Count(c => c.Dups == 1));
        Assert.Equal(72, Collection.Count(c => c.Dups == 0));
        Assert.All(Find("pack_grid").transform.Children(), slot => Assert.False(slot.GetChild(6).gameObject.activeSelf));
    }

    [Fact]
    public void Separat_groups_cards_in_key_order_and_SeparatClub_keeps_one_league()
    {
        StartGame();
        var cards = Catalogue.ToList();
        // Groups come in key order, so the leagues sort by name.
        Assert.Equal(new[] { "Eastern League", "Northern League", "Southern League" }, FilterManager.instance.Separat(cards, "League").Select(g => g[0].League));
        // Sorted by size so the check ignores group order.
        Assert.Equal(new[] { 31, 8, 6, 6, 6, 6, 6, 6, 6 }, FilterManager.instance.Separat(cards, "Card_Type").Select(g => g.Count).OrderByDescending(n => n));
        Assert.Equal(9, FilterManager.instance.Separat(cards, "Club_Position").Count);
        Assert.Equal(5, FilterManager.instance.Separat(cards, "Nationality").Count);
        Assert.Equal(81, FilterManager.instance.Separat(cards, "Club").Count);
        // SeparatClub keeps only the clubs of the given league.
        Assert.Equal(new[] { "Olive Athletic", "Redcliff Town", "Sunport United" }, FilterManager.instance.SeparatClub(cards, "Club", "Southern League").Select(g => g[0].Club));
    }

    [Fact]
    public void Register_refuses_no_club_or_a_name_under_five_characters()
    {
        StartGame();
        // The first try has no club chosen and the second a four-letter name. Both are refused, so
        // the message appears twice and splitting gives three pieces.
        Do("type club_name Tigers", "tap Register");
        Do("wait 0.5", "tap Choose League", "wait 0.5", "tap Southern League", "wait 0.5", "tap Olive Athletic", "type club_name Tige", "tap Register");
        Assert.Equal(3, output.ToString().Split("Club name must be 5-20 characters long.").Length);
        Assert.False(Saved("player_stats_pack_opener_pelbenor.txt"));
        Assert.NotNull(Find("Register_Page/Register"));
        // Five letters is accepted, and the profile is saved.
        Do("type club_name Tiger", "tap Register");
        Assert.True(Saved("player_stats_pack_opener_pelbenor.txt"));
    }

    [Theory]
    [InlineData("Pelbenor_Special_Pack", "Pelbenor_Icon_Pack")]
    [InlineData("Icon_Pack", "Icon_Pack")]
    [InlineData("TOTW_Pack", "TOTW_Pack")]
    [InlineData("Rare_Gold_Pack", "Gold_Pack_HigerTire")]
    [InlineData("Special_Pack", "Special_Pack")]
    [InlineData("Regular_Pack", "Gold_Pack_Regular")]
    public void SetPackTexture_picks_the_art_by_pack_name(string pack, string art)
    {
        StartGame();
        // Several packs share art: rare gold uses the higher-tier gold art, and the Pelbenor
        // special pack uses the Pelbenor icon art.
        Assert.Equal(art, Packs.instance.SetPackTexture(pack).name);
    }

    [Fact]
    public void Helper_gives_colours_by_card_type_the_last_name_and_hex_colours()
    {
        StartGame();
        Helper h = Helper.instance;
        // Each hex pair becomes a channel from 0 to 1, with full alpha. Three digits throw an
        // ArgumentException.
        Assert.Equal(new Color(242 / 255f, 223 / 255f, 147 / 255f, 1f), h.HexToColor("f2df93"));
        Assert.ThrowsAny<ArgumentException>(() => h.HexToColor("f2d"));
        // The last word of the name, or the whole name if it has only one word.
        Assert.Equal("Messi", h.CorrectLastName(new RoundData { Name = "Lionel Andres Messi" }));
        Assert.Equal("Pele", h.CorrectLastName(new RoundData { Name = "Pele" }));
        // Name colours and rating position colours differ per type: Scream is black for names but
        // orange for the rating.
        Assert.Equal(new[] { "f2df93", "8a7caf", "d7e9f3", "000000", "434343" }.Select(h.HexToColor),
            new[] { "Gold Inform", "Hero", "SBC", "Scream", "Gold" }.Select(h.NameColor));
        Assert.Equal(new[] { "f2df93", "d7e9f3", "ff7b29", "434343" }.Select(h.HexToColor),
            new[] { "OTW", "SBC", "Scream", "Gold Inform" }.Select(h.RatingPositionColor));
    }
}
