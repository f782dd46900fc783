/*
 * Builds the "main" scene in code when the engine loads it. It makes one root object per manager
 * component, placeholder textures and prefab templates, then one root per page with its widgets,
 * and wires the managers' public fields and each button's click list to named methods. Hidden
 * deactivates a page, so Commands' Find and Show skip it. Shrunk scales a page to zero, which
 * leaves it findable and listed as off screen. Open packs is the only page left active at start.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>The scene "main", built in code as the engine would load it: the managers in their start
/// order, the panels, the prefabs, every public field and each button's click list.</summary>
public static class MainScene
{
    /// <summary>Registers the scene and loads it, then runs the first frame, as the engine does at start.</summary>
    public static void Start()
    {
        Engine.RegisterScene("main", Build);
        SceneManager.LoadScene("main");
        Engine.Step();
    }

    static void Build()
    {
        // Managers are created top to bottom, each on its own root named after its type.
        // PlayerGenerator, VungleAds and ClubDownloader are created but kept in no local, so no
        // field below refers to them.
        Obj("PlayerGenerator", null, typeof(PlayerGenerator));
        Helper helper = Manager<Helper>();
        Packs packs = Manager<Packs>();
        OptionsManager options = Manager<OptionsManager>();
        Manager<VungleAds>();
        SaveLoadCards saveLoad = Manager<SaveLoadCards>();
        PoolManager pool = Manager<PoolManager>();
        PackManager packManager = Manager<PackManager>();
        PlayerManager player = Manager<PlayerManager>();
        UIManager ui = Manager<UIManager>();
        StoreManager store = Manager<StoreManager>();
        FilterManager filter = Manager<FilterManager>();
        SellPlayers sell = Manager<SellPlayers>();
        LevelManager levels = Manager<LevelManager>();
        MyClubManager club = Manager<MyClubManager>();
        PromoCodeManager promo = Manager<PromoCodeManager>();
        EarnCoinsManager earn = Manager<EarnCoinsManager>();
        VideoManager video = Manager<VideoManager>();
        TweenManager tweens = Manager<TweenManager>();
        Manager<ClubDownloader>();

        // Assets: art placeholders and prefabs, outside the scene.
        packs.Gold_Pack_Regular = Art("Gold_Pack_Regular");
        packs.Gold_Pack_HigerTire = Art("Gold_Pack_HigerTire");
        packs.Icon_Pack = Art("Icon_Pack");
        packs.Special_Pack = Art("Special_Pack");
        packs.TOTW_Pack = Art("TOTW_Pack");
        packs.Pelbenor_Icon_Pack = Art("Pelbenor_Icon_Pack");
        // Atlases are objects passed through MarkAsset, and the player manager keeps their UIAtlas
        // components rather than the objects.
        player.uiAtlas = Engine.MarkAsset(Obj("ui_atlas", null, typeof(UIAtlas))).GetComponent<UIAtlas>();
        player.clubAtlas = Engine.MarkAsset(Obj("club_atlas", null, typeof(UIAtlas))).GetComponent<UIAtlas>();
        // The chained assignment below gives player.base_sprite and filter.base_sprite the same
        // tile template object.
        GameObject tile = Tappable("tile", null, typeof(UIEventTrigger));
        Labels(tile, "title", "count", "value");
        Obj("club_mark", tile, typeof(UISprite));
        player.base_sprite = filter.base_sprite = Engine.MarkAsset(tile);
        pool.Saved_Player_Prefab = Card("card");
        packManager.Pack_Object_Prefab = Card("pack_card");
        packManager.best_player_prefab = Card("best_card");
        // The level row has no collider or click component, so a tap on it runs nothing. Its
        // children are level, reward and status, in that order.
        GameObject row = Obj("level_row", null);
        Labels(row, "level", "reward");
        Obj("status", row, typeof(UISprite));
        levels.levelPrefab = Engine.MarkAsset(row);
        GameObject baseFilter = Tappable("base_filter", null, typeof(UIEventTrigger));
        Obj("icon", baseFilter, typeof(UISprite));
        Obj("label", baseFilter, typeof(UILabel));
        filter.base_filter_prefab = Engine.MarkAsset(baseFilter);
        // Some widgets are nested: the price label sits inside the tappable Buy, and the count
        // label inside the owned sprite. The pack's children are art, description, Buy, owned and
        // Open, in that order.
        GameObject storePack = Obj("store_pack", null);
        Obj("art_inner", Obj("art", storePack, typeof(UISprite)), typeof(UISprite));
        Obj("title", Obj("description", storePack, typeof(UILabel)), typeof(UILabel));
        Obj("price", Tappable("Buy", storePack, typeof(UIEventTrigger)), typeof(UILabel));
        Obj("count", Obj("owned", storePack, typeof(UISprite)), typeof(UILabel));
        Tappable("Open", storePack, typeof(UIEventTrigger));
        store.pack_prefab = Engine.MarkAsset(storePack);

        // The top menu and the slide-out menu with the options.
        GameObject top = Obj("top", null);
        // Each (component, method) pair becomes one onClick delegate, and the delegates run in the
        // listed order. Tapping My Cards runs ui.My_Cards and then filter.My_Cards_start.
        tweens.open_packs_button = Button("Open Packs", top, (ui, "Open_Packs"));
        tweens.my_cards_button = Button("My Cards", top, (ui, "My_Cards"), (filter, "My_Cards_start"));
        tweens.my_club_button = Button("My Club", top, (ui, "My_Club"), (club, "MyClub"));
        tweens.earn_coins_button = Button("Earn Coins", top, (ui, "Earn_Coins"));
        tweens.store_button = Button("Store", top, (ui, "Store"), (store, "OpenAllPacks"));
        // Multiplayer gets an empty click list, so tapping it does nothing.
        tweens.multiplayer_button = Button("Multiplayer", top);
        // Menu runs Get_Slider_Information, then StartTween. packManager keeps the object, and
        // store keeps the UISprite that Tappable added.
        GameObject menu = Button("Menu", top, (club, "Get_Slider_Information"), (tweens, "StartTween"));
        packManager.menu_button = menu;
        store.menu_button = menu.GetComponent<UISprite>();
        ui.coinsLabel = Obj("coins", top, typeof(UILabel)).GetComponent<UILabel>();
        GameObject slider = Obj("menu_slider", null, typeof(TweenPosition));
        // Both slide tweens start disabled through Idle, so they do not run in Update until
        // something enables them.
        helper._slider = Idle(slider.GetComponent<TweenPosition>());
        helper._sliderReverser = Idle(Obj("slider_reverser", slider, typeof(TweenPosition)).GetComponent<TweenPosition>());
        club.Profile_Pic_Slider = Obj("profile_pic", slider, typeof(UISprite)).GetComponent<UISprite>();
        club.Profile_Name_Label = Obj("profile_name", slider, typeof(UILabel)).GetComponent<UILabel>();
        Button("Restart", slider, (options, "Restart"));
        // The language picker has a collider but no sprite or click component. "pick Language
        // VALUE" sets its value and runs whatever is in its onChange.
        Obj("Language", slider, typeof(UIPopupList), typeof(LanguageSelection), typeof(BoxCollider));
        GameObject notice = Obj("level_notice", null);
        // The notice stays active at y 395.8. Labels adds title and then reward, so child 0 is the
        // title label that gets the LEVEL UP text.
        notice.transform.localPosition = new Vector3(0f, 395.8f, 0f);
        Labels(notice, "title", "reward");
        notice.transform.GetChild(0).GetComponent<UILabel>().text = "LEVEL UP";
        levels.levelNotice = notice;

        // The register pages.
        GameObject register = ui.Register_Page = Hidden(Obj("Register_Page", null));
        // These children are created under an inactive page, so Find reaches none of them until
        // the page is shown.
        Button("Choose League", register, (player, "ChooseLeague"));
        player.Club = Obj("club", register, typeof(UISprite)).GetComponent<UISprite>();
        player.uiInput = Obj("club_name", register, typeof(UIInput), typeof(UILabel)).GetComponent<UIInput>();
        Button("Register", register, (player, "Register"));
        GameObject choose = ui.Choose_Club_Page = Hidden(Obj("Choose_Club_Page", null));
        player.Choose_label = Obj("choose_label", choose, typeof(UILabel)).GetComponent<UILabel>();
        player.league_grid = Obj("league_grid", choose, typeof(UIGrid)).GetComponent<UIGrid>();
        // back_from_League runs CloseLeague, while back_from_club runs ChooseLeague, the same
        // method as the Choose League button on the register page.
        player.back_from_League = Button("back_from_League", choose, (player, "CloseLeague"));
        player.back_from_club = Button("back_from_club", choose, (player, "ChooseLeague"));

        // Open packs.
        GameObject openPacks = ui.open_packs = Obj("open_packs", null);
        // The pack art is a UITexture, not a sprite, with a collider and a button whose click runs
        // Regular_Pack. It first shows the Gold_Pack_Regular art.
        GameObject packSprite = packManager.Pack_sprite = Obj("Pack_sprite", openPacks, typeof(UITexture), typeof(BoxCollider), typeof(UIButton));
        packSprite.GetComponent<UIButton>().onClick.Add(new EventDelegate(packManager, "Regular_Pack"));
        packSprite.GetComponent<UITexture>().mainTexture = packs.Gold_Pack_Regular;
        // The flare's UISortBehavior is pointed at the pack's texture widget.
        Obj("flare_holder", openPacks, typeof(Renderer), typeof(RotateFlareHolder), typeof(UISortBehavior))
            .GetComponent<UISortBehavior>().widgetInFrontOfMe = packSprite.GetComponent<UITexture>();
        packManager.pack_objects_grid = Obj("pack_grid", openPacks, typeof(UIGrid)).GetComponent<UIGrid>();
        // Save starts hidden, inside the active open packs page.
        packManager.saveButton = Hidden(Button("Save", openPacks, (packManager, "SavePack")));
        packManager.icon_pack_admob = Button("icon_pack_admob", openPacks, (packManager, "Set_Admob"));
        Button("Levels", openPacks, (levels, "OpenLevels"));
        // Unlike the card templates, the billboards are plain children of the page.
        packManager.billBoard_Left = Billboard("billBoard_Left", openPacks);
        packManager.billBoard_Right = Billboard("billBoard_Right", openPacks);
        packManager.rocket = Obj("rocket", openPacks, typeof(ParticleSystem));
        packManager.cameraFlashes = Obj("cameraFlashes", openPacks, typeof(ParticleSystem));
        packManager.confetti = Obj("confetti", openPacks, typeof(ParticleSystem));
        // The level window is shrunk, not hidden. Show lists it as off screen, and Find's second
        // pass still reaches level_grid inside its scroll view.
        GameObject levelWindow = levels.levelWindow = Shrunk(Obj("level_window", openPacks));
        levels.levelGrid = Obj("level_grid", Obj("scroll", levelWindow, typeof(UIScrollView)), typeof(UIGrid)).GetComponent<UIGrid>();

        // My cards.
        GameObject myCards = ui.my_cards = Hidden(Obj("my_cards", null));
        filter.My_Cards = Button("My_Cards", myCards, (filter, "Load_PlayerData"));
        filter.My_Duplicates = Button("My_Duplicates", myCards, (filter, "Load_Duplicates"));
        Button("Trade", myCards, (filter, "Load_Duplicates_Trading"));
        filter.percentageLabel = Obj("percentage", myCards, typeof(UILabel)).GetComponent<UILabel>();
        filter.duplicatesLabel = Obj("duplicates", myCards, typeof(UILabel)).GetComponent<UILabel>();
        GameObject cards = filter.cards = Hidden(Obj("cards", myCards));
        GameObject header = Obj("header", cards);
        // Filter runs OpenMainFilter and then OpenBaseFilter; Close below runs the two close
        // methods in the same order.
        Button("Filter", header, (filter, "OpenMainFilter"), (filter, "OpenBaseFilter"));
        Button("Reset", header, (filter, "Reset"));
        // The search input's delegate is on onChange, not a click: "type search TEXT" sets the
        // value and runs OnTypePlayerName.
        UIInput search = ui.playername_textInput = Obj("search", header, typeof(UIInput), typeof(UILabel)).GetComponent<UIInput>();
        search.onChange.Add(new EventDelegate(filter, "OnTypePlayerName"));
        filter.search_sprite = Obj("search_sprite", search.gameObject, typeof(UISprite)).GetComponent<UISprite>();
        // This button is a child of the search object, so its path is search/delete_search_sprite.
        // filter keeps its UISprite.
        filter.delete_search_sprite = Button("delete_search_sprite", search.gameObject, (filter, "OnDelete")).GetComponent<UISprite>();
        Button("Back", header, (ui, "My_Cards"), (filter, "My_Cards_start"));
        Button("Quick Sell", header, (sell, "QuickSellAll"));
        sell.totalMoneyLabel = Obj("total_money", header, typeof(UILabel)).GetComponent<UILabel>();
        saveLoad.playerGrid = Obj("player_grid", cards, typeof(UIGrid)).GetComponent<UIGrid>();
        filter.page_forward = Button("page_forward", cards, (filter, "Page_Forward"));
        filter.page__backward = Button("page__backward", cards, (filter, "Page_Backward"));
        // The page counter object is shared: filter keeps the object, and ui keeps its label.
        filter.page_count_object = Obj("page_count", cards, typeof(UILabel));
        ui.page_count = filter.page_count_object.GetComponent<UILabel>();
        // The filter window is shrunk, and in_filter_grid sits inside the tiles panel rather than
        // directly in the window.
        GameObject mainFilter = filter.mainFilter = Shrunk(Obj("filter", cards));
        filter.base_filter_grid = Obj("base_filter_grid", mainFilter, typeof(UIGrid)).GetComponent<UIGrid>();
        filter.panel = Obj("tiles", mainFilter, typeof(UIPanel)).GetComponent<UIPanel>();
        filter.in_filter_grid = Obj("in_filter_grid", filter.panel.gameObject, typeof(UIGrid)).GetComponent<UIGrid>();
        filter.back_to_main_filters_button = Hidden(Button("back_to_main_filters_button", mainFilter, (filter, "OpenBaseFilter")));
        Button("Close", mainFilter, (filter, "CloseMainFilter"), (filter, "CloseBaseFilter"));
        // The sell window hangs under my_cards, not cards, so hiding cards leaves it in place. Its
        // card holds name, position and rating, a different order from Card's name, rating and
        // position.
        GameObject sellWindow = sell.sellWindow = Shrunk(Obj("sell_window", myCards));
        GameObject sellCard = Obj("card", sellWindow, typeof(UISprite));
        Labels(sellCard, "name", "position", "rating");
        Obj("club", sellCard, typeof(UISprite));
        Obj("nation", sellCard, typeof(UISprite));
        Obj("picture", sellCard, typeof(UITexture), typeof(DownloadImage));
        Button("Sell", sellWindow, (sell, "Sell"));
        Obj("price", sellWindow, typeof(UILabel));
        // More and Fewer are tappable but get no delegates here.
        Tappable("More", sellWindow, typeof(UIEventTrigger));
        Tappable("Fewer", sellWindow, typeof(UIEventTrigger));

        // My club.
        GameObject myClub = ui.my_club = Hidden(Obj("my_club", null));
        club.General = Obj("General", myClub, typeof(UISprite));
        club.Level = Obj("Level", myClub, typeof(UISprite));
        club.Multiplayer = Obj("Multiplayer", myClub, typeof(UISprite));
        club.Cards = Obj("Cards", myClub, typeof(UISprite));
        club.Colection = Obj("Colection", myClub, typeof(UISprite));
        club.Profile_Pic_My_Club = Obj("profile_pic", myClub, typeof(UISprite)).GetComponent<UISprite>();
        // Labels returns labels in the order of the names, so each index below is tied to a name:
        // index 12 is "empty". Inserting a name shifts every later index.
        UILabel[] clubLabels = Labels(myClub, "profile_name", "date_registered", "lvl_label", "xp_label", "wins", "streak",
            "special_label", "gold_label", "silver_label", "club_label", "cards_label", "overall_label", "empty");
        club.Profile_Name_Label_My_Club = clubLabels[0]; club.Date_Registered_Label = clubLabels[1]; club.lvl_label = clubLabels[2];
        club.xp_label = clubLabels[3]; club.Wins_Label = clubLabels[4]; club.Streak_Label = clubLabels[5];
        club.Special_label = clubLabels[6]; club.Gold_label = clubLabels[7]; club.Silver_Label = clubLabels[8];
        club.club_label = clubLabels[9]; club.cards_label = clubLabels[10]; club.overall_label = clubLabels[11]; club.empty = clubLabels[12];
        // The thirteen meter sprites use the same index mapping, from 0 for lvl_fill to 12 for
        // empty_sprite.
        UISprite[] meters = Sprites(myClub, "lvl_fill", "xp_fill", "lvl_sprite", "xp_sprite", "special_fill", "gold_fill", "silver_fill",
            "special_sprite", "gold_sprite", "silver_sprite", "overall_fill", "overall_sprite", "empty_sprite");
        club.lvl_fill = meters[0]; club.xp_fill = meters[1]; club.lvl_sprite = meters[2]; club.xp_sprite = meters[3];
        club.Special_Fill = meters[4]; club.Gold_Fill = meters[5]; club.Silver_Fill = meters[6]; club.Special_Sprite = meters[7];
        club.Gold_Sprite = meters[8]; club.Silver_Sprite = meters[9]; club.overall_fill = meters[10]; club.overall_sprite = meters[11];
        club.empty_sprite = meters[12];
        // The crest texture carries a DownloadClubImage and is referenced by no field.
        Obj("crest", myClub, typeof(UITexture), typeof(DownloadClubImage));

        // Earn coins.
        GameObject earnCoins = ui.earn_coins = Hidden(Obj("earn_coins", null));
        Button("Instagram", earnCoins, (earn, "Instagram"));
        Button("Twitter", earnCoins, (earn, "Twitter"));
        Button("Facebook", earnCoins, (earn, "Facebook"));
        Button("Video", earnCoins, (video, "ShowRewardedVideo"));
        // The promo code is typed with "type code TEXT"; the Use Code button then runs
        // promo.UseCode.
        promo.inputField = Obj("code", earnCoins, typeof(UIInput), typeof(UILabel)).GetComponent<UIInput>();
        Button("Use Code", earnCoins, (promo, "UseCode"));

        // Store.
        GameObject storePage = ui.store = Hidden(Obj("store", null));
        store.pack_grid_all_packs = Obj("all_packs", storePage, typeof(UIGrid)).GetComponent<UIGrid>();
        // The four category buttons are children of the all_packs grid object, which store keeps
        // as pack_grid_all_packs.
        Button("Regular", store.pack_grid_all_packs.gameObject, (store, "OpenRegular"));
        Button("Special", store.pack_grid_all_packs.gameObject, (store, "OpenSpecial"));
        Button("Pelbenor", store.pack_grid_all_packs.gameObject, (store, "OpenPelbenor"));
        Button("My Packs", store.pack_grid_all_packs.gameObject, (store, "OpenMyPacks"));
        store.pack_grid_regular = Obj("regular", storePage, typeof(UIGrid)).GetComponent<UIGrid>();
        store.pack_grid_special = Obj("special", storePage, typeof(UIGrid)).GetComponent<UIGrid>();
        store.pack_grid_pelbenor = Obj("pelbenor", storePage, typeof(UIGrid)).GetComponent<UIGrid>();
        store.pack_grid_my_packs = Obj("my_packs", storePage, typeof(UIGrid)).GetComponent<UIGrid>();
        // The back button starts hidden, and store keeps only its UISprite.
        store.back_button = Hidden(Button("back_button", storePage, (store, "OpenAllPacks"))).GetComponent<UISprite>();
        // The level-up label is shrunk, so it is off screen until scaled up. Its text is set after
        // creation.
        store.levelupToEarn = Shrunk(Obj("levelup_to_earn", storePage, typeof(UILabel))).GetComponent<UILabel>();
        store.levelupToEarn.text = "LEVEL UP TO EARN PACKS";

        ui.multiplayer = Hidden(Obj("multiplayer", null));
    }

    /// <summary>
    /// A null parent makes a root. Components are added in the given order, and an empty list makes
    /// a bare object.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        foreach (Type type in components) go.AddComponent(type);
        return go;
    }

    /// <summary>
    /// The object is named after the type, for example a root called Helper with a Helper
    /// component, and Commands can find it by that name.
    /// </summary>
    static T Manager<T>() where T : Component { return Obj(typeof(T).Name, null, typeof(T)).GetComponent<T>(); }

    /// <summary>A sprite that takes taps through a collider and the given click component.</summary>
    static GameObject Tappable(string name, GameObject parent, Type click) { return Obj(name, parent, typeof(UISprite), typeof(BoxCollider), click); }

    /// <summary>
    /// Each delegate looks up the target's method by name, and the onClick list keeps the order of
    /// the tuples.
    /// </summary>
    static GameObject Button(string name, GameObject parent, params (MonoBehaviour target, string method)[] clicks)
    {
        GameObject go = Tappable(name, parent, typeof(UIButton));
        foreach (var click in clicks) go.GetComponent<UIButton>().onClick.Add(new EventDelegate(click.target, click.method));
        return go;
    }

    /// <summary>
    /// Array.ConvertAll keeps the names' order, so the returned array and the new children are in
    /// the same order.
    /// </summary>
    static UILabel[] Labels(GameObject parent, params string[] names)
    {
        return Array.ConvertAll(names, n => Obj(n, parent, typeof(UILabel)).GetComponent<UILabel>());
    }

    static UISprite[] Sprites(GameObject parent, params string[] names)
    {
        return Array.ConvertAll(names, n => Obj(n, parent, typeof(UISprite)).GetComponent<UISprite>());
    }

    /// <summary>A card: 0 name, 1 rating, 2 position, 3 picture, 4 nationality, 5 club, 6 badge with the duplicate count.</summary>
    static GameObject Card(string name)
    {
        // Children are added in the order of the indices in the summary. The duplicate-count label
        // is nested two levels deep, at badge/badge_back/dups.
        GameObject card = Tappable(name, null, typeof(UIEventTrigger));
        Labels(card, "name", "rating", "position");
        Obj("picture", card, typeof(UITexture), typeof(DownloadImage));
        Sprites(card, "nation", "club");
        Obj("dups", Obj("badge_back", Obj("badge", card, typeof(UISprite)), typeof(UISprite)), typeof(UILabel));
        return Engine.MarkAsset(card);
    }

    /// <summary>A walk-out billboard: 0 nationality, 1 club, 2 rating.</summary>
    static GameObject Billboard(string name, GameObject parent)
    {
        // Unlike Card, a billboard is a scene object under its parent and is not passed through
        // MarkAsset.
        GameObject board = Obj(name, parent);
        Sprites(board, "nation", "club");
        Labels(board, "rating");
        return board;
    }

    static Texture2D Art(string name)
    {
        Texture2D art = new Texture2D(1, 1, TextureFormat.DXT1, false);
        art.name = name;
        return art;
    }

    static GameObject Hidden(GameObject go) { go.SetActive(false); return go; }

    static GameObject Shrunk(GameObject go) { go.transform.localScale = Vector3.zero; return go; }

    /// <summary>
    /// Disabling the tween stops its Update from running; it resumes once enabled.
    /// </summary>
    static T Idle<T>(T tween) where T : UITweener { tween.enabled = false; return tween; }
}
