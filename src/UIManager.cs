/*
 * Switches between top-level panels through a single activeGameObject reference. Each button
 * handler turns the current panel off, swaps the reference and turns the new panel on. It also
 * shows and hides the register page, writes the player's gold into the coin label and shows the
 * current page out of the total page count. The static instance set in Awake lets other components
 * call UpdateCoinsHUD.
 */
using System.Collections.Generic;
using UnityEngine;
//For unity's scene manager!!!!
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour 
{
	public static UIManager instance;
	public GameObject open_packs;
	public GameObject multiplayer;
	public GameObject my_cards;
	public GameObject my_club;
	public GameObject earn_coins;
	public GameObject store;
	public GameObject Register_Page;
    public GameObject Choose_Club_Page;

	public UILabel  page_count;
    public UIInput  playername_textInput;

    public UILabel coinsLabel;

	private GameObject activeGameObject;

	void Awake ()
	{
		instance = this;
		// open_packs is treated as the panel visible at start; any other panel that starts active
		// stays on until it is switched to and away from.
		activeGameObject = open_packs;
	}

    #region Buttons related in the top.
    void Start()
    {
        UpdateCoinsHUD();
    }

    public void Open_Packs()
    {	
        // StopCoroutine with a name stops only coroutines this component started with that same
        // string.
        StopCoroutine("GetMyClub");
		activeGameObject.SetActive(false);
		activeGameObject = open_packs;
		activeGameObject.SetActive(true);
		Register_Page.SetActive(false);
	}

	public void My_Cards()
	{
        activeGameObject.SetActive(false);
        activeGameObject = my_cards;
        activeGameObject.SetActive(true);
    }

	public void My_Club()
	{
        activeGameObject.SetActive(false);
        activeGameObject = my_club;
        activeGameObject.SetActive(true);
    }

	public void Earn_Coins()
	{
        activeGameObject.SetActive(false);
        activeGameObject = earn_coins;
        activeGameObject.SetActive(true);
    }

	public void Store()
	{
        activeGameObject.SetActive(false);
        activeGameObject = store;
        activeGameObject.SetActive(true);
    }
    #endregion
    #region Register a name and club
    public void Register()
    {
        // Register and CloseRegister toggle open_packs directly and leave activeGameObject
        // unchanged.
        Register_Page.SetActive(true);
        open_packs.SetActive(false);
    }

    public void CloseRegister()
    {
        Register_Page.SetActive(false);
        open_packs.SetActive(true);
    }
    #endregion

    public void UpdateCoinsHUD()
    {
        coinsLabel.text = PlayerManager.instance.p.Gold.ToString("N0");
    }

	public void UpdatePageCount(List<RoundData> data)
	{
		// Ceiling division by 12 cards per page: 25 cards give (25 + 11) / 12 = 3 pages, and 0
		// cards give 0.
		page_count.text = FilterManager.instance.page_count + " / " + (data.Count + 12 - 1) / 12;
	}
}
