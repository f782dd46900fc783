/*
 * Builds the store's pack cards from a prefab at startup and switches between pack pages with
 * staggered flip animations. Start fills four grids through CreatePack, which wires each card's
 * button to PackManager with either a price and name or a name and an owned index. The Open
 * methods share activePage: each flips the current page's cards away, flips the target page's
 * cards in, then records the target as the new active page and toggles the menu and back buttons.
 * OpenMyPacks also fills owned counts from PlayerManager, or shows the level-up prompt when none
 * are owned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StoreManager : MonoBehaviour {

    /// <summary>
    /// Assigned in Start, so it is null until this component's Start has run.
    /// </summary>
    public static StoreManager instance;

    public UISprite menu_button;
    public UISprite back_button;

    public UIGrid pack_grid_regular;
    public UIGrid pack_grid_special;
    public UIGrid pack_grid_pelbenor;
    public UIGrid pack_grid_my_packs;
    public UIGrid pack_grid_all_packs;
    public GameObject pack_prefab;

    public UILabel levelupToEarn;

    /// <summary>
    /// Page whose cards are currently shown; the next Open call flips its cards away.
    /// </summary>
    private GameObject activePage;
    // Use this for initialization
    void Start () {

        instance = this;

        // The all-packs grid is the landing page, so it is the first page an Open call flips away.
        activePage = pack_grid_all_packs.gameObject;
        // Each call adds one card; the second argument is handed to PackManager as the pack's
        // identifier and the last number is its price.
        CreatePack(pack_grid_regular.transform, "Rare_Players_Pack", "RARE PLAYERS PACK", "The most unique top-rated players, all in a single pack. Includes 9 items, all players, all Gold, all rare.", "Gold_Premium_Rare", 50000);
        CreatePack(pack_grid_regular.transform, "Rare_Gold_Pack", "RARE GOLD PACK", "The most unique gold item, all in a single pack. A mix of 9 items, at least 9 Gold and all rare", "Gold_Premium_Rare", 25000);
        CreatePack(pack_grid_regular.transform, "Premium_Gold_Pack", "PREMIUM GOLD PACK", "Triple the rares of a standard gold pack. A mix of 9 items, at least 9 Gold with 6 rare.", "Gold_Premium_Rare", 7500);

        CreatePack(pack_grid_special.transform, "Icon_Pack", "ICON PACK", "The most unique icon item, all in a single pack. Includes 9 items, 8 Gold rare with 1 Icon.", "Icon_Pack", 200000);
        CreatePack(pack_grid_special.transform, "Special_Pack", "SPECIAL PACK", "The most unique special items, all in a single pack. A mix of 9 items, at least one special card.", "Speical_pack", 100000);
        CreatePack(pack_grid_special.transform, "TOTW_Pack", "TOTW PACK", "The most unique top-rated players, all in a single pack. A mix of 9 items, improved chance of packing a TOTW.", "TOTW_Pack", 75000);

        CreatePack(pack_grid_pelbenor.transform, "Pelbenor_Icon_Pack", "PELBENOR ICON PACK", "The most unique icon items, all in a single pack. Includes 9 items, 6 Gold rare with 3 Icons.", "Pelbenor_Special_Pack", 1000000);
        CreatePack(pack_grid_pelbenor.transform, "Pelbenor_Special_Pack", "PELBENOR SPECIAL PACK", "The most unique special items, all in a single Pelbenor pack. A mix of 9 items, 3 Gold rare with 6 Special cards.", "Pelbenor_Special_Pack", 500000);
        CreatePack(pack_grid_pelbenor.transform, "Pelbenor_Gold_Pack", "PELBENOR GOLD PACK", "The most unique top-rated players, all in a single pack. A mix of 9 items, 87+ Gold Players only.", "Pelbenor_Special_Pack", 250000);

        // Owned cards take price 0 and an index into PlayerManager's OwnedPacks (2, 1 and 0 here).
        // OpenMyPacks finds these cards again by their titles, so each title must stay paired with
        // the index it reads.
        CreatePack(pack_grid_my_packs.transform, "Pelbenor_Icon_Pack", "PELBENOR ICON PACK", "The most unique icon item, all in a single pack. Includes 9 items, 6 Gold rare with 3 Icons.", "Pelbenor_Special_Pack", 0, 2);
        CreatePack(pack_grid_my_packs.transform, "Icon_Pack", "ICON PACK", "The most unique icon item, all in a single pack. Includes 9 items, 8 Gold rare with 1 Icon.", "Icon_Pack", 0, 1);
        CreatePack(pack_grid_my_packs.transform, "Rare_Players_Pack", "RARE PLAYERS PACK", "The most unique top-rated players, all in a single pack. Includes 9 items, all players, all Gold, all rare.", "Gold_Premium_Rare", 0, 0);
    }

    /// <summary>
    /// Instantiates pack_prefab under parent and fills it by child position, so the prefab must
    /// keep this order: 0 pack sprite with a nested sprite, 1 description label with a nested title
    /// label, 2 price button, 3 owned-count element, 4 use button. Which buttons show, and which
    /// PackManager method is bound, depends only on whether parent is the my-packs grid.
    /// </summary>
    public void CreatePack(Transform parent, string methodName, string title, string description, string pac_id, int price, int owned_id = 0)
    {
        GameObject pack = NGUITools.AddChild(parent.gameObject, pack_prefab);
        pack.name = title;

        pack.transform.GetChild(0).GetComponent<UISprite>().spriteName = pac_id;
        pack.transform.GetChild(0).transform.GetChild(0).GetComponent<UISprite>().spriteName = pac_id;
        pack.transform.GetChild(1).GetComponent<UILabel>().text = description;
        pack.transform.GetChild(1).transform.GetChild(0).GetComponent<UILabel>().text = title;

        // Compares transforms, so any other parent builds a buy card even when an owned_id is
        // passed.
        if(parent.Equals(pack_grid_my_packs.transform))
        {
            pack.transform.GetChild(2).gameObject.SetActive(false);
            pack.transform.GetChild(3).gameObject.SetActive(true);
            pack.transform.GetChild(4).gameObject.SetActive(true);

            // EventDelegate parameters are filled by position, so this order must match
            // Set_Shop_Pack_Owned: name first, then owned index. PackManager.instance must already
            // be set when Start runs.
            EventDelegate ev = new EventDelegate(PackManager.instance, "Set_Shop_Pack_Owned");
            ev.parameters[0].value = methodName;
            ev.parameters[1].value = owned_id;

            // Set replaces any listeners already on the use button instead of adding another.
            EventDelegate.Set(pack.transform.GetChild(4).GetComponent<UIEventTrigger>().onClick, ev);

        }
        else
        {
            // N0 adds group separators and no decimals, e.g. 50000 becomes 50,000 under a culture
            // that groups with commas.
            pack.transform.GetChild(2).transform.GetChild(0).GetComponent<UILabel>().text = price.ToString("N0");

            pack.transform.GetChild(2).gameObject.SetActive(true);
            pack.transform.GetChild(3).gameObject.SetActive(false);
            pack.transform.GetChild(4).gameObject.SetActive(false);

            // Here the price comes first and the name second, the reverse of the owned case.
            EventDelegate ev = new EventDelegate(PackManager.instance, "Set_Shop_Pack");
            ev.parameters[0].value = price;
            ev.parameters[1].value = methodName;

            EventDelegate.Set(pack.transform.GetChild(2).GetComponent<UIEventTrigger>().onClick, ev);
 
        }

        // Cards start turned 90 degrees on Y, edge-on, until FlipAnimationNext turns them back to
        // zero.
        pack.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));

        // Re-lays out the grid after every added card so the new child gets its slot.
        parent.GetComponent<UIGrid>().Reposition();
        

        NGUITools.SetActive(pack, true);
    }

    public void OpenRegular()
    {
        // Both coroutines start in the same frame; FlipAnimation already holds the old page before
        // activePage is reassigned below. The other Open methods repeat this pattern with their
        // own grids.
        StartCoroutine(FlipAnimation(activePage));
        StartCoroutine(FlipAnimationNext(pack_grid_regular.gameObject));
        activePage = pack_grid_regular.gameObject;
        activePage.SetActive(true);
        menu_button.gameObject.SetActive(false);
        back_button.gameObject.SetActive(true);
    }

    public void OpenSpecial()
    {
        StartCoroutine(FlipAnimation(activePage));
        StartCoroutine(FlipAnimationNext(pack_grid_special.gameObject));
        activePage = pack_grid_special.gameObject;
        activePage.SetActive(true);
        menu_button.gameObject.SetActive(false);
        back_button.gameObject.SetActive(true);
    }

    public void OpenPelbenor()
    {
        StartCoroutine(FlipAnimation(activePage));
        StartCoroutine(FlipAnimationNext(pack_grid_pelbenor.gameObject));
        activePage = pack_grid_pelbenor.gameObject;
        activePage.SetActive(true);
        menu_button.gameObject.SetActive(false);
        back_button.gameObject.SetActive(true);
    }

    public void OpenMyPacks()
    {
        StartCoroutine(FlipAnimation(activePage));
        StartCoroutine(FlipAnimationNext(pack_grid_my_packs.gameObject));


        // Indices 0, 1 and 2 match the owned_id values given in Start. If any is above zero, every
        // owned card is shown, even one whose count is zero; e.g. counts {0, 2, 0} show all three
        // cards, labelled 0, 2 and 0.
        if (PlayerManager.instance.p.OwnedPacks[0] > 0 || PlayerManager.instance.p.OwnedPacks[1] > 0 || PlayerManager.instance.p.OwnedPacks[2] > 0)
        {
            // Shrinks the level-up prompt to zero scale over 0.2 seconds, hiding it.
            TweenScale.Begin(levelupToEarn.gameObject, 0.2f, Vector3.zero);
            for (int i = 0; i < pack_grid_my_packs.transform.childCount; i++)
            {
                pack_grid_my_packs.transform.GetChild(i).gameObject.SetActive(true);
                // Cards are matched by their title label text, so these strings must equal the
                // titles passed to CreatePack.
                if (pack_grid_my_packs.transform.GetChild(i).transform.GetChild(1).transform.GetChild(0).GetComponent<UILabel>().text.Equals("RARE PLAYERS PACK"))
                {
                    pack_grid_my_packs.transform.GetChild(i).transform.GetChild(3).transform.GetChild(0).GetComponent<UILabel>().text = string.Empty + PlayerManager.instance.p.OwnedPacks[0];

                }
                else if (pack_grid_my_packs.transform.GetChild(i).transform.GetChild(1).transform.GetChild(0).GetComponent<UILabel>().text.Equals("ICON PACK")){
                    pack_grid_my_packs.transform.GetChild(i).transform.GetChild(3).transform.GetChild(0).GetComponent<UILabel>().text = string.Empty + PlayerManager.instance.p.OwnedPacks[1];
                }
                else if (pack_grid_my_packs.transform.GetChild(i).transform.GetChild(1).transform.GetChild(0).GetComponent<UILabel>().text.Equals("PELBENOR ICON PACK"))
                {
                    pack_grid_my_packs.transform.GetChild(i).transform.GetChild(3).transform.GetChild(0).GetComponent<UILabel>().text = string.Empty + PlayerManager.instance.p.OwnedPacks[2];
                }
            }
        }
        else
        {
            // tampilin pop up level up biar dapet
            for (int i = 0; i < pack_grid_my_packs.transform.childCount; i++)
            {
                // With no owned packs every card is hidden, leaving only the prompt.
                pack_grid_my_packs.transform.GetChild(i).gameObject.SetActive(false);
            }

            // The one-second delay holds the grow back until after a three-card page's outgoing
            // flips, started at 0, 0.2 and 0.4 seconds, have all begun.
            UITweener tween = TweenScale.Begin(levelupToEarn.gameObject, 0.2f, Vector3.one);
            tween.delay = 1f;
        }

        // Recorded after the counts are filled so the next Open call flips this page away.
        activePage = pack_grid_my_packs.gameObject;
        activePage.SetActive(true);
        menu_button.gameObject.SetActive(false);
        back_button.gameObject.SetActive(true);
    }

    public void OpenAllPacks()
    {

        StartCoroutine(FlipAnimation(activePage));
        StartCoroutine(FlipAnimationNext(pack_grid_all_packs.gameObject));
        activePage = pack_grid_all_packs.gameObject;
        activePage.SetActive(true);
        // Only the all-packs page shows the menu button; every other page shows back instead.
        menu_button.gameObject.SetActive(true);
        back_button.gameObject.SetActive(false);
    }

    /// <summary>
    /// Waits 0.2 seconds before each card, so three cards start turning at 0.2, 0.4 and 0.6
    /// seconds, each rotating to zero over 0.2 seconds.
    /// </summary>
    IEnumerator FlipAnimationNext(GameObject page_next)
    {

        for (int j = 0; j < page_next.transform.childCount; j++)
        {
            yield return new WaitForSeconds(0.2f);
            TweenRotation.Begin(page_next.transform.GetChild(j).gameObject, 0.2f, Quaternion.Euler(Vector3.zero));
        }
    }

    /// <summary>
    /// Starts each card at once and then waits, so three cards begin turning to 90 degrees at 0,
    /// 0.2 and 0.4 seconds, each one step ahead of the incoming card at the same index. The page
    /// itself stays active; its cards are only turned edge-on.
    /// </summary>
    IEnumerator FlipAnimation(GameObject page_before)
    {
        for (int i = 0; i < page_before.transform.childCount; i++)
        {
            TweenRotation.Begin(page_before.transform.GetChild(i).gameObject, 0.2f, Quaternion.Euler(new Vector3(0, 90, 0)));
            yield return new WaitForSeconds(0.2f);
        }
    }
}
