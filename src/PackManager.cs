/*
 * Builds packs of card records drawn from PlayerGenerator.instance.allRoundData by rating range
 * and card type, stages a timed reveal of the pack's lead card, then turns the cards over in a
 * nine-slot grid and records them in SaveLoadCards. Entry methods bind the pack sprite's click, by
 * method name, to one of the pack methods. That method runs CreatePack, which ends by binding a
 * click on the revealed card to StartShowPack, which runs ShowPack. ShowPack shows the save
 * button, and SavePack then resets the screen, awards XP from pack_rate and rebinds the pack
 * sprite to Regular_Pack. The grid slots built in Start, the pack_rate total and the billboard
 * layout are shared between these steps, so they must run in that order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PackManager : MonoBehaviour
{

    /// <summary>
    /// Set in Awake to the PackManager that woke last; SavePack also reads icon_pack_admob through
    /// it.
    /// </summary>
    public static PackManager instance;

    public UIGrid pack_objects_grid;
    public GameObject Pack_Object_Prefab;
    /// <summary>
    /// The nine reusable grid slots made in Start. CreatePack and ShowPack index them by a card's
    /// place in the rating-sorted pack, so a pack may hold at most nine cards.
    /// </summary>
    private List<GameObject> pack_objects = new List<GameObject>();

    /// <summary>
    /// Particle effects started for walkouts and light walkouts near the end of CreatePack and
    /// stopped in StartShowPack.
    /// </summary>
    public GameObject rocket, cameraFlashes, confetti;

    /// <summary>
    /// Pack_sprite is the pack art whose click binding changes with the pack chosen; the two
    /// billboards carry the nationality, club and rating badges shown for a walkout.
    /// </summary>
    public GameObject Pack_sprite, best_player_prefab, menu_button, saveButton, billBoard_Left, billBoard_Right, icon_pack_admob;

    /// <summary>
    /// Priority of card types used to pick the lead card: a lower index wins, and types not in the
    /// list rank after all of them.
    /// </summary>
    private List<string> _cardTypes;
    /// <summary>
    /// Sum of the pack's ratings divided by 100, written by ShowPack and turned into XP by
    /// SavePack.
    /// </summary>
    private float pack_rate;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Creates the grid slots once. Each starts turned 90 degrees on Y and fully transparent, the
    /// hidden state that ShowPack flips to zero rotation and SavePack restores.
    /// </summary>
    void Start()
    {
        for(int i = 0;i<9;i++)
        {
            GameObject pack_object = NGUITools.AddChild(pack_objects_grid.gameObject, Pack_Object_Prefab);
            pack_objects.Add(pack_object);
            pack_object.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
            pack_object.GetComponent<UISprite>().alpha = 0f;
        }
    }

    /// <summary>
    /// Draws the free regular pack in two rolls. Unity's integer Random.Range excludes its maximum,
    /// so Range(0, 25) hits 0 one time in 25. Only the other 24 in 25 reach the second roll, so the
    /// light walkout path happens 0.96 × 0.1 = 9.6% of the time overall and the plain path 86.4%.
    /// </summary>
    public void Regular_Pack()
    {
        Pack p = new Pack();
        int chance = UnityEngine.Random.Range(0, 25);
        if (chance == 0) // 4%
        {
            // A min of 88 sends CreatePack down its fixed eight-plus-walkout branch, where the max
            // passed here is not read.
            StartCoroutine(CreatePack(p, 88, (90 + (int)PlayerManager.instance.p.Level), true));
        }
        else
        {
            int second_Chance = UnityEngine.Random.Range(0, 10);
            if (second_Chance == 0) // 10%
            {
                p.Light_Walk_Out = true;
                // Range(86, 87) can only return 86, so the pool is ratings 83 to 86.
                StartCoroutine(CreatePack(p, 83, UnityEngine.Random.Range(86, 87), true));
            }
            else // 86%
            {
                // Range(80, 83) yields 80, 81 or 82 as the top rating.
                StartCoroutine(CreatePack(p, 70, UnityEngine.Random.Range(80, 83), true));
            }
        }
    }

    /// <summary>
    /// Offers a paid pack. The gold check runs before the popup, and nothing changes until Ok is
    /// pressed. methodName must name one of the pack methods below, because it is bound by name as
    /// the pack sprite's click handler and also picks the pack texture.
    /// </summary>
    public void Set_Shop_Pack(int price, string methodName)
    {
        if (PlayerManager.instance.p.Gold >= price)
        {
            MNPopup myPopup = new MNPopup("Buy pack", "Spend " + price.ToString("N0") + " coins to open this pack?");
            myPopup.AddAction("Ok", delegate
            {
                UIManager.instance.Open_Packs();
                EventDelegate del = new EventDelegate(this, methodName);
                // EventDelegate.Set replaces any earlier click handler, so the next pack click
                // opens exactly the chosen pack.
                EventDelegate.Set(Pack_sprite.GetComponent<UIButton>().onClick, del);

                // The menu and back buttons stay blocked until SavePack turns the menu collider
                // back on.
                menu_button.GetComponent<BoxCollider>().enabled = false;
                StoreManager.instance.back_button.gameObject.SetActive(false);
                PlayerManager.instance.p.Gold -= price;

                Pack_sprite.GetComponent<UITexture>().mainTexture = Packs.instance.SetPackTexture(methodName);
                UIManager.instance.UpdateCoinsHUD();

            });
            myPopup.AddAction("Cancel", delegate
            {

            });
            //done button click
            myPopup.AddDismissListener(delegate
            {

            });
            //show the popup
            myPopup.Show();
        }
        else
        {
            OptionsManager.instance.PopUp("", "Not enough coins");
        }
    }

    /// <summary>
    /// Same setup as a shop pack, but always for Icon_Pack, with no price and without hiding the
    /// store's back button.
    /// </summary>
    public void Set_Admob()
    {
        UIManager.instance.Open_Packs();
        EventDelegate del = new EventDelegate(this, "Icon_Pack");
        EventDelegate.Set(Pack_sprite.GetComponent<UIButton>().onClick, del);

        menu_button.GetComponent<BoxCollider>().enabled = false;
        Pack_sprite.GetComponent<UITexture>().mainTexture = Packs.instance.SetPackTexture("Icon_Pack");
    }

    /// <summary>
    /// Spends one pack from the owned count at index id instead of gold; when that count is zero or
    /// below, only a message is shown.
    /// </summary>
    public void Set_Shop_Pack_Owned(string methodName, int id)
    {
        if(PlayerManager.instance.p.OwnedPacks[id] > 0)
        {
            UIManager.instance.Open_Packs();
            EventDelegate del = new EventDelegate(this, methodName);
            EventDelegate.Set(Pack_sprite.GetComponent<UIButton>().onClick, del);

            menu_button.GetComponent<BoxCollider>().enabled = false;
            StoreManager.instance.back_button.gameObject.SetActive(false);
            PlayerManager.instance.p.OwnedPacks[id]--;

            Pack_sprite.GetComponent<UITexture>().mainTexture = Packs.instance.SetPackTexture(methodName);
        }
        else
        {
            OptionsManager.instance.PopUp("", "No packs left! Level up to earn more packs!");
        }
    }

    /// <summary>
    /// The pack methods below are reached by name through EventDelegate, so renaming one breaks its
    /// binding. Each pair of counts they give CreatePack sums to nine, one card per grid slot; this
    /// one asks for seven Gold Unrare cards and two Gold cards, all rated 70 to 79.
    /// </summary>
    void Gold_Pack()
    {
        Pack p = new Pack();
        StartCoroutine(CreatePack(p, 70, 79, false, "Gold Unrare", "Gold", 7, 2, 70, 79));
    }
    void Premium_Gold_Pack()
    {
        Pack p = new Pack();
        StartCoroutine(CreatePack(p, 70, 81, false, "Gold Unrare", "Gold", 3, 6, 70, 81));
    }
    void Rare_Gold_Pack()
    {
        Pack p = new Pack();
        // A Gold first group with a top of 85 falls in CreatePack's 83 to 87 band, so this pack is
        // a light walkout. Both groups are Gold with overlapping ranges, 79–85 and 75–83, so one
        // record can be drawn in both.
        StartCoroutine(CreatePack(p, 79, 85, false, "Gold", "Gold", 1, 8, 75, 83));
    }
    void Rare_Players_Pack()
    {
        Pack p = new Pack();
        // Gold with a max of 90 plus the player's level makes CreatePack mark a full walkout, as
        // does the Icon type in the next method.
        StartCoroutine(CreatePack(p, 86, 90 + (int)PlayerManager.instance.p.Level, false, "Gold", "Gold", 1, 8, 79, 84));
    }
    void Icon_Pack()
    {
        Pack p = new Pack();
        StartCoroutine(CreatePack(p, 86, 90 + (int)PlayerManager.instance.p.Level, false, "Icon", "Gold", 1, 8, 79, 84));
    }
    /// <summary>
    /// One draw in five gives Icon; the rest split evenly over Gold Inform, OTW and Hero, 4 in 15
    /// each. An OTW result sets neither walkout flag in CreatePack, so that pack opens without
    /// effects.
    /// </summary>
    void Special_Pack()
    {
        Pack p = new Pack();
        int type = UnityEngine.Random.Range(0, 3);
        int iconChance = UnityEngine.Random.Range(0, 5);
        string cardType = string.Empty;
        if (iconChance != 0)
        {
            if (type == 0)
            {
                cardType = "Gold Inform";
            }
            else if (type == 1)
            {
                cardType = "OTW";
            }
            else if (type == 2)
            {
                cardType = "Hero";
            }
        }
        else if (iconChance == 0)
        {
            cardType = "Icon";
        }
        StartCoroutine(CreatePack(p, 84, (90 + (int)PlayerManager.instance.p.Level), false, cardType, "Gold", 1, 8, 79, 83));
    }

    /// <summary>
    /// Gold comes from type 1 or 2 and Gold Inform from 0. Either way CreatePack marks a full
    /// walkout, since the max exceeds 87 for any level of zero or more.
    /// </summary>
    void TOTW_Pack()
    {
        Pack p = new Pack();
        int type = UnityEngine.Random.Range(0, 3);
        string cardType = string.Empty;
        if (type != 0)
        { // 66
            cardType = "Gold";
        }
        else if (type == 0)
        {
            cardType = "Gold Inform";
        }
        StartCoroutine(CreatePack(p, 84, (90 + (int)PlayerManager.instance.p.Level), false, cardType, "Gold", 1, 8, 79, 83));
    }
    void Pelbenor_Icon_Pack()
    {
        Pack p = new Pack();
        StartCoroutine(CreatePack(p, 85, 90 + (int)PlayerManager.instance.p.Level, false, "Icon", "Gold", 3, 6, 85, 90 + (int)PlayerManager.instance.p.Level));
    }
    /// <summary>
    /// Like Special_Pack with five types, so each non-Icon type comes up 4 in 25 and Icon 1 in 5;
    /// here six cards are of the chosen type and three are Gold rated 85 to 88.
    /// </summary>
    void Pelbenor_Special_Pack()
    {
        Pack p = new Pack();
        int type = UnityEngine.Random.Range(0, 5);
        int iconChance = UnityEngine.Random.Range(0, 5);
        string cardType = string.Empty;
        if (iconChance != 0)
        {
            if (type == 0)
            {
                cardType = "Gold Inform";
            }
            else if (type == 1)
            {
                cardType = "OTW";
            }
            else if (type == 2)
            {
                cardType = "Hero";
            }
            else if (type == 3)
            {
                cardType = "TOTY";
            }
            else if (type == 4)
            {
                cardType = "TOTGS";
            }
        }
        else if (iconChance == 0)
        {
            cardType = "Icon";
        }
        StartCoroutine(CreatePack(p, 84, (90 + (int)PlayerManager.instance.p.Level), false, cardType, "Gold", 6, 3, 85, 88));
    }
    /// <summary>
    /// Nine Gold cards rated 87 up to 92 plus the level. The second group asks for zero cards, so
    /// PickSomeInRandomOrder returns none.
    /// </summary>
    void Pelbenor_Gold_Pack()
    {
        Pack p = new Pack();
        StartCoroutine(CreatePack(p, 87, 92 + (int)PlayerManager.instance.p.Level, false, "Gold", "Gold", 9, 0, 85, 90 + (int)PlayerManager.instance.p.Level));
    }

    /// <summary>
    /// Fills p.Data, decides the walkout flags and plays the timed reveal of the lead card; the
    /// lead card only becomes clickable at the very end. The colliders disabled first stay off
    /// until SavePack, so a second pack can't start mid-animation.
    /// </summary>
    public IEnumerator CreatePack(Pack p, int min_rating, int max_rating, bool regular, string typeOne = "", string typeTwo = "", int amountOne = 0, int amountTwo = 0, int min_rating_two = 0, int max_rating_two = 0)
    {
        icon_pack_admob.SetActive(false);
        menu_button.GetComponent<BoxCollider>().enabled = false;
        Pack_sprite.GetComponent<BoxCollider>().enabled = false;
        // Open PACK
        if (regular)
        {

            if(min_rating >= 88) // new way to select player from +88 because there are -88 players that could possibly get choosen.
            {
                // 8 non gold
                RoundData[] items = Array.FindAll(PlayerGenerator.instance.allRoundData, c => c.Rating >= 78 && c.Rating <= 85 && c.Card_Type == "Gold" || c.Card_Type == "Silver");
                // Eight filler cards come first; the walkout card is appended as the ninth.
                IEnumerable<RoundData> chosenItems = PickSomeInRandomOrder(items.ToList(), 8);
                List<RoundData> randomList = chosenItems.ToList();

                for (int i = 0; i < randomList.Count; i++)
                {
                    p.Data.Add(randomList[i]);
                }
                // 9th or walk out
                RoundData[] gold_player = Array.FindAll(PlayerGenerator.instance.allRoundData, x => x.Rating >= 88);
                // Needs at least one record rated 88 or more: with none, Range(0, 0) returns 0 and
                // indexing the empty array fails.
                RoundData item = gold_player[UnityEngine.Random.Range(0, gold_player.Length)];
                p.Walk_out = true;
                p.Data.Add(item);

            }
            else
            {
                
                // Replaces p.Data with up to nine cards of the common types in the requested
                // range; fewer come back when fewer records match.
                RoundData[] items = Array.FindAll(PlayerGenerator.instance.allRoundData, c => c.Rating >= min_rating && c.Rating <= max_rating && (c.Card_Type == "Gold" ||
            c.Card_Type == "Gold Unrare" || c.Card_Type == "Silver"));
                IEnumerable<RoundData> chosenItems = PickSomeInRandomOrder(items.ToList(), 9);
                p.Data = chosenItems.ToList();
            }

        }
        else
        {
            // Two independent draws: amountOne cards of typeOne in min..max, then amountTwo cards
            // of typeTwo in the second range, appended in that order.
            RoundData[] items = Array.FindAll(PlayerGenerator.instance.allRoundData, c => c.Rating >= min_rating && c.Rating <= max_rating && c.Card_Type == typeOne);
            IEnumerable<RoundData> chosenItems = PickSomeInRandomOrder(items.ToList(), amountOne);
            List<RoundData> randomList = chosenItems.ToList();

            for (int i = 0; i < randomList.Count; i++)
            {
                p.Data.Add(randomList[i]);
            }

            RoundData[] itemsTwo = Array.FindAll(PlayerGenerator.instance.allRoundData, c => c.Rating >= min_rating_two && c.Rating <= max_rating_two && c.Card_Type == typeTwo);
            chosenItems = PickSomeInRandomOrder(itemsTwo.ToList(), amountTwo);
            randomList = chosenItems.ToList();

            for (int i = 0; i < randomList.Count; i++)
            {
                p.Data.Add(randomList[i]);
            }
            // The flags follow the requested type and top rating, not the cards actually drawn. &&
            // binds tighter than ||, so the max test applies only to Gold, and the named special
            // types always make a full walkout. Example: Gold with max 85 fails > 87 and lands in
            // the light band below; Gold Unrare or OTW set neither flag.
            if (typeOne.Equals("Icon") || typeOne.Equals("Gold Inform") || typeOne.Equals("TOTGS") || typeOne.Equals("TOTY") || typeOne.Equals("Hero")||
                typeOne.Equals("Gold") && (max_rating > 87))
            {
                p.Walk_out = true;
                p.Light_Walk_Out = false;
            }
            else if (typeOne.Equals("Gold") && (max_rating >= 83 && max_rating <= 87))
            {
                p.Light_Walk_Out = true;
                p.Walk_out = false;
            }
        }


        // animation
        TweenRotation.Begin(Pack_sprite, 0.5f, Quaternion.Euler(new Vector3(0, 90, 0)));
        // The closed pack turns edge-on and fades out over half a second while the lead card is
        // prepared.
        TweenAlpha.Begin(Pack_sprite, 0.5f, 0f, 0);

        _cardTypes = new List<string>
        {
            "Icon",
            "TOTY",
            "TOTGS",
            "Hero",
            "Scream",
            "OTW",
            "SBC",
            "",
            "Gold Inform",
            "Gold",
            "Gold Unrare",
            "Silver",
        };
        // LINQ's OrderBy is stable, so the second sort keeps rating order within each type. The
        // lead card is therefore the highest-rated card of the highest-priority type. Example: an
        // 84 Hero (index 3) beats an 88 Gold (index 9). First throws if the pack is empty.
        RoundData foundItem = p.Data.OrderByDescending(item => item.Rating).OrderBy
    (
        d =>
        {
            var index = _cardTypes.IndexOf(d.Card_Type);
            return index == -1 ? int.MaxValue : index;
        }).First();

        // Uses the same descending-rating order that ShowPack rebuilds, so slot i's image download
        // matches the labels written there later.
        List<RoundData> sortedPack = p.Data.OrderByDescending(o => o.Rating).ToList();


        for (int i = 0; i < sortedPack.Count; i++)
        {
            // Child 3 of each slot is its picture, and it starts downloading now so images are
            // ready when the grid turns over.
            StartCoroutine(pack_objects[i].transform.GetChild(3).GetComponent<DownloadImage>().coDownloadImage(sortedPack[i].Id));
        }

        // Billboard children are 0 nationality, 1 club and 2 rating. The delayed coroutines below
        // start now and run on their own clock: nationality fills at 1.5 s and fades out at 2.5 s,
        // club fills at 2.5 s and fades at 4 s, and the rating scales up and fades in from 4.5 s.
        if (p.Walk_out)
        {
            TweenPosition.Begin(billBoard_Left, 0.5f, new Vector2(-164, 67));
            TweenPosition.Begin(billBoard_Right, 0.5f, new Vector2(164, -109));

            billBoard_Left.transform.GetChild(0).GetComponent<UISprite>().spriteName = foundItem.Nationality;
            billBoard_Right.transform.GetChild(0).GetComponent<UISprite>().spriteName = foundItem.Nationality;

            billBoard_Left.transform.GetChild(1).GetComponent<UISprite>().spriteName = foundItem.Club_Id;
            billBoard_Right.transform.GetChild(1).GetComponent<UISprite>().spriteName = foundItem.Club_Id;

            billBoard_Left.transform.GetChild(2).GetComponent<UILabel>().text = "" + foundItem.Rating;
            billBoard_Right.transform.GetChild(2).GetComponent<UILabel>().text = "" + foundItem.Rating;


            StartCoroutine(FillGenerator(billBoard_Left.transform.GetChild(0).gameObject, 1.5f, 1f, 1f));
            StartCoroutine(FillGenerator(billBoard_Right.transform.GetChild(0).gameObject, 1.5f, 1f, 1f));

            StartCoroutine(TweenGeneratorAlpha(billBoard_Left.transform.GetChild(0).gameObject, 2.5f, 0.2f, 0f));
            StartCoroutine(TweenGeneratorAlpha(billBoard_Right.transform.GetChild(0).gameObject, 2.5f, 0.2f, 0f));

            StartCoroutine(FillGenerator(billBoard_Left.transform.GetChild(1).gameObject, 2.5f, 1f, 1f));
            StartCoroutine(FillGenerator(billBoard_Right.transform.GetChild(1).gameObject, 2.5f, 1f, 1f));

            StartCoroutine(TweenGeneratorAlpha(billBoard_Left.transform.GetChild(1).gameObject, 4f, 0.2f, 0f));
            StartCoroutine(TweenGeneratorAlpha(billBoard_Right.transform.GetChild(1).gameObject, 4f, 0.2f, 0f));

            StartCoroutine(TweenGeneratorScale(billBoard_Left.transform.GetChild(2).gameObject, 4.5f, 0.5f, Vector3.one));
            StartCoroutine(TweenGeneratorScale(billBoard_Right.transform.GetChild(2).gameObject, 4.5f, 0.5f, Vector3.one));

            StartCoroutine(TweenGeneratorAlpha(billBoard_Left.transform.GetChild(2).gameObject, 4.5f, 0.5f, 1f));
            StartCoroutine(TweenGeneratorAlpha(billBoard_Right.transform.GetChild(2).gameObject, 4.5f, 0.5f, 1f));

            // Confetti colours follow the lead card's type; any other type keeps whatever start
            // colours the particle system last had.
            if (foundItem.Card_Type == "Icon")
            {
                var confetti_main = confetti.GetComponent<ParticleSystem>().main;
                confetti_main.startColor = new ParticleSystem.MinMaxGradient(Helper.instance.HexToColor("968454"), Helper.instance.HexToColor("203A63"));
            }
            else if (foundItem.Card_Type == "Gold Inform" || foundItem.Card_Type == "OTW")
            {
                var confetti_main = confetti.GetComponent<ParticleSystem>().main;
                confetti_main.startColor = new ParticleSystem.MinMaxGradient(Helper.instance.HexToColor("B99B41"), Helper.instance.HexToColor("1F1F1F"));
            }

            else if (foundItem.Card_Type == "Gold")
            {
                var confetti_main = confetti.GetComponent<ParticleSystem>().main;
                confetti_main.startColor = new ParticleSystem.MinMaxGradient(Helper.instance.HexToColor("BFA34F"), Helper.instance.HexToColor("E7D07E"));
            }
            else if (foundItem.Card_Type == "Hero")
            {
                var confetti_main = confetti.GetComponent<ParticleSystem>().main;
                confetti_main.startColor = new ParticleSystem.MinMaxGradient(Helper.instance.HexToColor("987CCE"), Helper.instance.HexToColor("2B1E4D"));
            }
            else if (foundItem.Card_Type == "Scream")
            {
                var confetti_main = confetti.GetComponent<ParticleSystem>().main;
                confetti_main.startColor = new ParticleSystem.MinMaxGradient(Helper.instance.HexToColor("000000"), Helper.instance.HexToColor("ff7b29"));
            }
            else if (foundItem.Card_Type == "SBC")
            {
                var confetti_main = confetti.GetComponent<ParticleSystem>().main;
                confetti_main.startColor = new ParticleSystem.MinMaxGradient(Helper.instance.HexToColor("279fe5"), Helper.instance.HexToColor("d161a7"));
            }
            else if (foundItem.Card_Type == "TOTY")
            {
                var confetti_main = confetti.GetComponent<ParticleSystem>().main;
                confetti_main.startColor = new ParticleSystem.MinMaxGradient(Helper.instance.HexToColor("0a2052"), Helper.instance.HexToColor("e8d170"));
            }
            else if (foundItem.Card_Type == "TOTGS")
            {
                var confetti_main = confetti.GetComponent<ParticleSystem>().main;
                confetti_main.startColor = new ParticleSystem.MinMaxGradient(Helper.instance.HexToColor("256bd6"), Helper.instance.HexToColor("e6eeff"));
            }
        }


        // Half a second lets the pack art finish fading before the lead card appears.
        yield return new WaitForSeconds(0.5f);

        // A new lead-card view is created for each pack and destroyed in ShowPack.
        GameObject best_player = Instantiate(best_player_prefab, Vector3.zero, Quaternion.identity);


        // The view flips from edge-on (90 degrees on Y) to face the camera; from is set right
        // after Begin so the tween starts edge-on.
        TweenRotation tr = TweenRotation.Begin(best_player, 0.5f, Quaternion.Euler(Vector3.zero));
        tr.from = new Vector3(0, 90, 0);
        best_player.transform.parent = UIManager.instance.open_packs.transform;
        best_player.transform.localScale = Vector3.one;
        best_player.transform.localPosition = new Vector3(0, -21, 0);

        // Child layout of the card view: 0 name, 1 rating, 2 position, 3 picture, 4 nationality, 5
        // club, 6 new-card marker. Labels start hidden and are faded in by the timed steps below.
        best_player.transform.GetChild(0).GetComponent<UILabel>().text = Helper.instance.CorrectLastName(foundItem);
        best_player.transform.GetChild(1).GetComponent<UILabel>().text = "" + foundItem.Rating;
        best_player.transform.GetChild(2).GetComponent<UILabel>().text = foundItem.Club_Position;
        best_player.transform.GetChild(0).GetComponent<UILabel>().color = Helper.instance.NameColor(foundItem.Card_Type);
        best_player.transform.GetChild(0).GetComponent<UILabel>().alpha = 0;
        best_player.transform.GetChild(1).GetComponent<UILabel>().color = Helper.instance.RatingPositionColor(foundItem.Card_Type);
        best_player.transform.GetChild(2).GetComponent<UILabel>().color = Helper.instance.RatingPositionColor(foundItem.Card_Type);
        best_player.transform.GetChild(1).GetComponent<UILabel>().alpha = 0;
        best_player.transform.GetChild(2).GetComponent<UILabel>().alpha = 0;

        // The marker shows only when no stored card has this Id. ShowPack stores the cards
        // afterwards, so this check sees the collection as it was before this pack.
        bool containsItem = SaveLoadCards.instance.cardToSave.Any(item => item.Id == foundItem.Id);
        if (containsItem)
        {
            best_player.transform.GetChild(6).gameObject.SetActive(false);
        }
        else
        {
            best_player.transform.GetChild(6).gameObject.SetActive(true);
        }

        StartCoroutine(best_player.transform.GetChild(3).GetComponent<DownloadImage>().coDownloadImage(foundItem.Id));
        best_player.transform.GetChild(5).GetComponent<UISprite>().spriteName = foundItem.Club_Id;
        best_player.transform.GetChild(4).GetComponent<UISprite>().spriteName = foundItem.Nationality;
        best_player.transform.GetComponent<UISprite>().spriteName = foundItem.Card_Type;

        // Label appear
        yield return new WaitForSeconds(1.0f);
        // One second after the card appears, nationality and position fade and scale in; club
        // follows a second later and the picture a second after that.
        TweenAlpha.Begin(best_player.transform.GetChild(4).gameObject, 0.5f, 1f, 0);
        TweenAlpha.Begin(best_player.transform.GetChild(2).gameObject, 0.5f, 1f, 0);
        TweenScale.Begin(best_player.transform.GetChild(4).gameObject, 0.5f, Vector3.one);
        TweenScale.Begin(best_player.transform.GetChild(2).gameObject, 0.5f, Vector3.one);
        // Club_Pic
        yield return new WaitForSeconds(1.0f);
        TweenAlpha.Begin(best_player.transform.GetChild(5).gameObject, 0.5f, 1f, 0);
        TweenScale.Begin(best_player.transform.GetChild(5).gameObject, 0.5f, Vector3.one);
        // Player_pic
        yield return new WaitForSeconds(1.0f);
        TweenAlpha.Begin(best_player.transform.GetChild(3).gameObject, 0.5f, 1f, 0);
        TweenScale.Begin(best_player.transform.GetChild(3).gameObject, 0.5f, Vector3.one);

        // for explosion etc.
        if (p.Walk_out)
        {
            // A full walkout always fires rocket and flashes; confetti joins only when the light
            // flag is off. A light walkout alone gets confetti in fixed gold colours.
            rocket.GetComponent<ParticleSystem>().Play();
            cameraFlashes.GetComponent<ParticleSystem>().Play();
            if (!p.Light_Walk_Out)
            {
                confetti.GetComponent<ParticleSystem>().Play();
            }

        }
        else if (p.Light_Walk_Out)
        {
            var confetti_main = confetti.GetComponent<ParticleSystem>().main;
            confetti_main.startColor = new ParticleSystem.MinMaxGradient(Helper.instance.HexToColor("BFA34F"), Helper.instance.HexToColor("E7D07E"));
            confetti.GetComponent<ParticleSystem>().Play();
        }

        yield return new WaitForSeconds(1.0f);
        // Name and rating appear last, about four seconds after the card view is created.
        TweenAlpha.Begin(best_player.transform.GetChild(0).gameObject, 0.5f, 1f, 0);
        TweenAlpha.Begin(best_player.transform.GetChild(1).gameObject, 0.5f, 1f, 0);
        TweenScale.Begin(best_player.transform.GetChild(0).gameObject, 0.5f, Vector3.one);
        TweenScale.Begin(best_player.transform.GetChild(1).gameObject, 0.5f, Vector3.one);

        // Name&Rating

        if (p.Walk_out)
        {
            // set sizes and positions back to normal
            billBoard_Left.transform.GetChild(0).transform.localPosition = new Vector2(-31.2f, 0.8f);
            // Returns the badges to their small layout and fades them all in at once, overriding
            // the fades scheduled above. StartShowPack later sets the large layout with the zero
            // fill, full alpha, hidden rating and double scale that the next walkout animates
            // from.
            billBoard_Left.transform.GetChild(1).transform.localPosition = new Vector2(33f, 63.2f);
            billBoard_Left.transform.GetChild(2).transform.localPosition = new Vector2(68.8f, 106f);

            billBoard_Left.transform.GetChild(0).GetComponent<UISprite>().width = 100;
            billBoard_Left.transform.GetChild(0).GetComponent<UISprite>().height = 60;
            billBoard_Left.transform.GetChild(1).GetComponent<UISprite>().width = 60;
            billBoard_Left.transform.GetChild(1).GetComponent<UISprite>().height = 60;
            billBoard_Left.transform.GetChild(2).GetComponent<UILabel>().width = 50;
            billBoard_Left.transform.GetChild(2).GetComponent<UILabel>().height = 50;

            billBoard_Right.transform.GetChild(0).transform.localPosition = new Vector2(29.7f, 12.2f);
            billBoard_Right.transform.GetChild(1).transform.localPosition = new Vector2(-28.4f, -55f);
            billBoard_Right.transform.GetChild(2).transform.localPosition = new Vector2(-70.8f, -90.7f);

            billBoard_Right.transform.GetChild(0).GetComponent<UISprite>().width = 100;
            billBoard_Right.transform.GetChild(0).GetComponent<UISprite>().height = 60;
            billBoard_Right.transform.GetChild(1).GetComponent<UISprite>().width = 60;
            billBoard_Right.transform.GetChild(1).GetComponent<UISprite>().height = 60;
            billBoard_Right.transform.GetChild(2).GetComponent<UILabel>().width = 50;
            billBoard_Right.transform.GetChild(2).GetComponent<UILabel>().height = 50;

            // alpha
            StartCoroutine(TweenGeneratorAlpha(billBoard_Left.transform.GetChild(0).gameObject, 0f, 0.5f, 1f));
            StartCoroutine(TweenGeneratorAlpha(billBoard_Right.transform.GetChild(0).gameObject, 0f, 0.5f, 1f));

            StartCoroutine(TweenGeneratorAlpha(billBoard_Left.transform.GetChild(1).gameObject, 0f, 0.5f, 1f));
            StartCoroutine(TweenGeneratorAlpha(billBoard_Right.transform.GetChild(1).gameObject, 0f, 0.5f, 1f));

            StartCoroutine(TweenGeneratorAlpha(billBoard_Left.transform.GetChild(2).gameObject, 0f, 0.5f, 1f));
            StartCoroutine(TweenGeneratorAlpha(billBoard_Right.transform.GetChild(2).gameObject, 0f, 0.5f, 1f));
        }

        yield return new WaitForSeconds(1.0f);


        // The card becomes clickable only after the reveal ends. NGUI fills the delegate's
        // parameters by position, so index 0 is StartShowPack's Pack and index 1 its GameObject.
        EventDelegate del = new EventDelegate(this, "StartShowPack");
        del.parameters[0].value = p;
        del.parameters[1].value = best_player;
        EventDelegate.Set(best_player.GetComponent<UIEventTrigger>().onClick, del);
    }

    /// <summary>
    /// Clears the reveal and moves to the grid. For a walkout it slides the billboards away and
    /// resets their badges to the start state that CreatePack's next walkout animates from; the
    /// stops end effects that CreatePack started.
    /// </summary>
    public void StartShowPack(Pack p, GameObject best_player)
    {
        VungleAds.instance.ShowAd();
        if (p.Walk_out)
        {
            // animation
            TweenPosition.Begin(billBoard_Left, 0.5f, new Vector2(-432, -165));
            TweenPosition.Begin(billBoard_Right, 0.5f, new Vector2(481, 123));

            // set size and position for badges
            billBoard_Left.transform.GetChild(0).transform.localPosition = new Vector2(13.3f, 39.4f);
            billBoard_Left.transform.GetChild(1).transform.localPosition = new Vector2(31.3f, 57.1f);
            billBoard_Left.transform.GetChild(2).transform.localPosition = new Vector2(32.3f, 66.4f);

            billBoard_Left.transform.GetChild(0).GetComponent<UISprite>().width = 130;
            billBoard_Left.transform.GetChild(0).GetComponent<UISprite>().height = 80;
            billBoard_Left.transform.GetChild(1).GetComponent<UISprite>().width = 80;
            billBoard_Left.transform.GetChild(1).GetComponent<UISprite>().height = 80;
            billBoard_Left.transform.GetChild(2).GetComponent<UILabel>().width = 80;
            billBoard_Left.transform.GetChild(2).GetComponent<UILabel>().height = 80;

            billBoard_Right.transform.GetChild(0).transform.localPosition = new Vector2(-16.2f, -41.1f);
            billBoard_Right.transform.GetChild(1).transform.localPosition = new Vector2(-33.4f, -58.7f);
            billBoard_Right.transform.GetChild(2).transform.localPosition = new Vector2(-39.2f, -54.1f);

            billBoard_Right.transform.GetChild(0).GetComponent<UISprite>().width = 130;
            billBoard_Right.transform.GetChild(0).GetComponent<UISprite>().height = 80;
            billBoard_Right.transform.GetChild(1).GetComponent<UISprite>().width = 80;
            billBoard_Right.transform.GetChild(1).GetComponent<UISprite>().height = 80;
            billBoard_Right.transform.GetChild(2).GetComponent<UILabel>().width = 80;
            billBoard_Right.transform.GetChild(2).GetComponent<UILabel>().height = 80;


            billBoard_Left.transform.GetChild(0).GetComponent<UISprite>().fillAmount = 0;
            billBoard_Right.transform.GetChild(0).GetComponent<UISprite>().fillAmount = 0;
            billBoard_Left.transform.GetChild(0).GetComponent<UISprite>().alpha = 1f;
            billBoard_Right.transform.GetChild(0).GetComponent<UISprite>().alpha = 1f;

            billBoard_Left.transform.GetChild(1).GetComponent<UISprite>().fillAmount = 0;
            billBoard_Right.transform.GetChild(1).GetComponent<UISprite>().fillAmount = 0;
            billBoard_Left.transform.GetChild(1).GetComponent<UISprite>().alpha = 1f;
            billBoard_Right.transform.GetChild(1).GetComponent<UISprite>().alpha = 1f;

            billBoard_Left.transform.GetChild(2).GetComponent<UILabel>().alpha = 0f;
            billBoard_Right.transform.GetChild(2).GetComponent<UILabel>().alpha = 0f;

            billBoard_Left.transform.GetChild(2).transform.localScale = Vector3.one * 2;
            billBoard_Right.transform.GetChild(2).transform.localScale = Vector3.one * 2;

            rocket.GetComponent<ParticleSystem>().Stop();
            cameraFlashes.GetComponent<ParticleSystem>().Stop();
            confetti.GetComponent<ParticleSystem>().Stop();
        }
        else if (p.Light_Walk_Out)
        {
            confetti.GetComponent<ParticleSystem>().Stop();
        }
        // Sets the grid's cell size and enables it so NGUI lays the slots out.
        pack_objects_grid.cellWidth = 133.1f;
        pack_objects_grid.cellHeight = 200f;
        pack_objects_grid.enabled = true;

        StartCoroutine(ShowPack(p, best_player));
    }

    /// <summary>
    /// Turns the cards over one slot at a time, stores each new card or counts a duplicate, then
    /// saves.
    /// </summary>
    IEnumerator ShowPack(Pack p, GameObject best_player)
    {

        // The pack art and the best-card view are hidden so only the grid shows. The best-card view
        // is made anew for each pack, so this one is destroyed.
        Pack_sprite.SetActive(false);
        best_player.SetActive(false);
        Destroy(best_player);
        float pack_rate_total = 0f;


        // Rebuilt in the order CreatePack used for the image downloads. Slots beyond the pack's
        // size keep their hidden state.
        List<RoundData> sortedPack = p.Data.OrderByDescending(o => o.Rating).ToList();
        for (int i = 0; i < sortedPack.Count; i++)
        {
            pack_objects[i].transform.GetChild(0).GetComponent<UILabel>().text = Helper.instance.CorrectLastName(sortedPack[i]);
            pack_objects[i].transform.GetChild(1).GetComponent<UILabel>().text = "" + sortedPack[i].Rating;
            pack_objects[i].transform.GetChild(2).GetComponent<UILabel>().text = sortedPack[i].Club_Position;
            pack_objects[i].transform.GetChild(0).GetComponent<UILabel>().color = Helper.instance.NameColor(sortedPack[i].Card_Type);
            pack_objects[i].transform.GetChild(1).GetComponent<UILabel>().color = Helper.instance.RatingPositionColor(sortedPack[i].Card_Type);
            pack_objects[i].transform.GetChild(2).GetComponent<UILabel>().color = Helper.instance.RatingPositionColor(sortedPack[i].Card_Type);
            pack_objects[i].transform.GetChild(5).GetComponent<UISprite>().spriteName = sortedPack[i].Club_Id;
            pack_objects[i].transform.GetChild(4).GetComponent<UISprite>().spriteName = sortedPack[i].Nationality;
            pack_objects[i].transform.GetComponent<UISprite>().spriteName = sortedPack[i].Card_Type;
            pack_objects[i].GetComponent<UISprite>().alpha = 1;
            // Any runs at once, so the loop variable captured here is the current slot. A record
            // drawn twice in one pack is stored the first time and counted as a duplicate the
            // second time.
            bool containsItem = SaveLoadCards.instance.cardToSave.Any(item => item.Id == sortedPack[i].Id);
            if (containsItem)
            {
                pack_objects[i].transform.GetChild(6).gameObject.SetActive(false);
                // A card already owned is not added again. Its duplicate counter is raised on every
                // stored copy with the same Id, which may be the drawn copy itself.
                SaveLoadCards.instance.cardToSave.Where(x => x.Id == sortedPack[i].Id).ToList().ForEach(c => c.Dups++);
            }
            else
            {
                pack_objects[i].transform.GetChild(6).gameObject.SetActive(true);
                SaveLoadCards.instance.cardToSave.Add(sortedPack[i]);
            }
            // Each slot flips over in a quarter second before the next starts, so nine cards take
            // about 2.25 s.
            TweenRotation.Begin(pack_objects[i], 0.25f, Quaternion.Euler(Vector3.zero));
            yield return new WaitForSeconds(0.25f);
            pack_rate_total += sortedPack[i].Rating;
        }

        // Example: nine cards averaging 80 give 720 / 100 = 7.2.
        pack_rate = pack_rate_total / 100f;
        saveButton.gameObject.SetActive(true);
        // Saves the card collection once, after every card of the pack is processed.
        SaveLoadCards.instance.Save();

    }

    /// <summary>
    /// Ends a pack: hides the slots again in their Start state, restores the menu and the regular
    /// pack art, credits the pack, and rebinds the pack sprite to Regular_Pack.
    /// </summary>
    public void SavePack()
    {
        for (int i = 0; i < pack_objects.Count; i++)
        {
            pack_objects[i].GetComponent<UISprite>().alpha = 0;
            pack_objects[i].transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
        }
        saveButton.SetActive(false);
        menu_button.SetActive(true);
        menu_button.GetComponent<BoxCollider>().enabled = true;
        Pack_sprite.GetComponent<BoxCollider>().enabled = true;
        Pack_sprite.GetComponent<UITexture>().mainTexture = Packs.instance.SetPackTexture("Regular_Pack");
        Pack_sprite.GetComponent<UITexture>().alpha = 1;
        Pack_sprite.transform.rotation = Quaternion.Euler(Vector3.zero);
        Pack_sprite.SetActive(true);

        PlayerManager.instance.p.Opened_Packs++;
        // XP is added before Experience.LevelUP is called and before PlayerManager saves, so both
        // run on the new total.
        PlayerManager.instance.p.XP += Experience.AddXP(pack_rate);
        Experience.LevelUP();
        PlayerManager.instance.Save();
        // change pack setting to regular
        EventDelegate del = new EventDelegate(this, "Regular_Pack");
        EventDelegate.Set(Pack_sprite.GetComponent<UIButton>().onClick, del);
        instance.icon_pack_admob.SetActive(true);
    }
    /// <summary>
    /// These three helpers wait, then start an NGUI tween; CreatePack uses them to stagger the
    /// billboard animation without blocking its own timeline.
    /// </summary>
    IEnumerator FillGenerator(GameObject spriteToFill, float waitTime, float duration, float fillAmount)
    {
        yield return new WaitForSeconds(waitTime);
        TweenFill.Begin(spriteToFill, duration, fillAmount);
    }
    IEnumerator TweenGeneratorAlpha(GameObject tweenObject, float waitTime, float duration, float alpha)
    {
        yield return new WaitForSeconds(waitTime);
        TweenAlpha.Begin(tweenObject, duration, alpha);
    }

    IEnumerator TweenGeneratorScale(GameObject tweenObject, float waitTime, float duration, Vector3 size)
    {
        yield return new WaitForSeconds(waitTime);
        TweenScale.Begin(tweenObject, duration, size);
    }

    /// <summary>
    /// Returns up to maxCount items in random order: each item gets a random key, the items are
    /// sorted by key, and the first maxCount are kept. A source smaller than maxCount yields all of
    /// it; a maxCount of zero yields nothing.
    /// </summary>
    static IEnumerable<T> PickSomeInRandomOrder<T>(IEnumerable<T> items, int maxCount)
    {
        // A fresh generator for each call, seeded from the current millisecond value, 0 to 999.
        System.Random rand = new System.Random(DateTime.Now.Millisecond);
        var orderedRandom = new Dictionary<double, T>(); // dict of arbitrary order

        foreach (var item in items) // may be 1 or 1 000 000 or 1 000 000 000 or...
        {
            orderedRandom[rand.NextDouble()] = item;
        }

        // The query is lazy; callers enumerate it once with ToList.
        var result = orderedRandom.OrderBy(KVP => KVP.Key)
                                    .Take(maxCount)
                                    .Select(KVP => KVP.Value);

        return result;
    }

}
