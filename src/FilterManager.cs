/*
 * Drives a paged card-collection screen. It shows up to 12 cards per page from the shared saved
 * list, with a normal view, a duplicates-selling view and a trading view. Every Load_ method and
 * every filter choice rebuilds the working list `data` and hands it to the Set_Page coroutine,
 * which fills pooled card objects one at a time. Filters stack: each choice narrows `data` further
 * until Reset rebuilds it from the saved list. A name search narrows the `search_data_incards`
 * snapshot, and OnDelete restores that snapshot when the search is cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FilterManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, so other scripts can reach this component only after it has started.
	/// </summary>
	public static FilterManager instance;
	public UISprite search_sprite;
	public UISprite delete_search_sprite;
	public GameObject base_filter_prefab;
	public UIGrid base_filter_grid;
	public GameObject base_sprite;
	public UIGrid in_filter_grid;
	public GameObject back_to_main_filters_button;
	public GameObject mainFilter;
	public UIPanel panel;

	/// <summary>
	/// The working list that paging reads. Filters and searches replace it with a new narrowed list
	/// rather than editing it.
	/// </summary>
	public List<RoundData> data = new List<RoundData>();
	/// <summary>
	/// Offset of the first card on the current page in `data`, always a multiple of 12. It is not a
	/// page number.
	/// </summary>
	public int page_index;
	/// <summary>
	/// One-based number of the current page, compared against total_page_count to decide whether
	/// paging is allowed.
	/// </summary>
	public int page_count;
	public int total_page_count;
	public GameObject page_forward;
	public GameObject page__backward;
	public GameObject page_count_object;
	/// <summary>
	/// The six top-level filter tiles in Start's creation order. Reset and the index parameters
	/// depend on this order.
	/// </summary>
	private List<GameObject> filter_base_list = new List<GameObject>();
	/// <summary>
	/// Pool of result tiles filled by SetFilterObjects, reused for every category listing.
	/// </summary>
	private List<GameObject> in_filter_base_list = new List<GameObject>();

	public GameObject My_Cards;
	public GameObject My_Duplicates;
	public GameObject cards;
	private string active_Filters;
	/// <summary>
	/// League picked in the last League filter. CLUB needs it, and Reset does not clear it.
	/// </summary>
	private string league;

	/// <summary>
	/// Set when a category listing starts and cleared by CloseMainFilter. Nationality tiles are
	/// shown only while it is true.
	/// </summary>
	private bool tween_items;

	[HideInInspector]
	public bool In_Duplicates_Section;

	[HideInInspector]
	public bool In_Trading_Section;

	public UILabel percentageLabel;
	public UILabel duplicatesLabel;
	/// <summary>
	/// A snapshot of the list before any name search, taken when a section loads, a filter is
	/// chosen or Reset runs. A search narrows it, and OnDelete goes back to it when the search
	/// text is cleared.
	/// </summary>
	private List<RoundData> search_data_incards = new List<RoundData>();

	private void Start()
	{
		// Sets the static instance before the filter tiles are built, so their click handlers can
		// already reach it.
		instance = this;

		// The index argument must match the tile's position in filter_base_list, because
		// GetFilterObjects tweens filter_base_list[index] as the chosen tile.
		Set_BaseFilters ("QUALITY", "quality", new Vector3 (0f, -15f, 0f), 0, "Card_Type");
		Set_BaseFilters ("POSITION", "player_pos", new Vector3 (-10f, -15f, 0f), 1, "Club_Position");
		Set_BaseFilters ("NATIONALITY", "nationality", new Vector3 (0f, -15f, 0f), 2, "Nationality");
		Set_BaseFilters ("LEAGUE", "league", new Vector3 (0f, -15f, 0f), 3, "League");
		Set_BaseFilters ("CLUB", "club", new Vector3 (0f, -15f, 0f), 4, "Club");
		// The empty property marks the tile that is bound to Reset instead of SetFilterType.
		Set_BaseFilters ("RESET", "reset", new Vector3 (0f, -15f, 0f), 5, String.Empty);
		base_filter_grid.Reposition ();
		// Builds the result-tile pool over several seconds. Until it finishes, a category listing
		// shows at most as many groups as tiles created so far.
		StartCoroutine (SetFilterObjects ());
	}

	/// <summary>
	/// Shows the collection summary screen and hides the card grid.
	/// </summary>
	public void My_Cards_start()
	{
		cards.SetActive (false);
		My_Cards.SetActive (true);
		My_Duplicates.SetActive (true);

		// Counts saved entries with at least one duplicate, not the total number of extra copies.
		int dup_num = SaveLoadCards.instance.cardToSave.Where (x => x.Dups >= 1).ToList ().Count;
		// The float cast avoids integer division. For example, 45 saved cards out of 300 gives
		// 0.15 × 100, which rounds to 15%.
		percentageLabel.text = Mathf.Round ((float)SaveLoadCards.instance.cardToSave.Count / PlayerGenerator.instance.allRoundData.Length * 100) + "% of all cards.";
		duplicatesLabel.text = dup_num + " duplicates.";
	}

	public void Load_PlayerData()
	{
		// Children 0–3 of the first child of `cards` are shown and 4–5 hidden in this view. The
		// duplicates and trading views pick different sets.
		cards.transform.GetChild (0).transform.GetChild (0).gameObject.SetActive (true);
		cards.transform.GetChild (0).transform.GetChild (1).gameObject.SetActive (true);
		cards.transform.GetChild (0).transform.GetChild (2).gameObject.SetActive (true);
		cards.transform.GetChild (0).transform.GetChild (3).gameObject.SetActive (true);
		cards.transform.GetChild (0).transform.GetChild (4).gameObject.SetActive (false);
		cards.transform.GetChild (0).transform.GetChild (5).gameObject.SetActive (false);

		In_Duplicates_Section = false;
		In_Trading_Section = false;

		cards.SetActive (true);
		My_Cards.SetActive (false);
		My_Duplicates.SetActive (false);

		// Shares the saved list itself. The sort on the next line makes a new list, so cardToSave
		// keeps its own order.
		data = SaveLoadCards.instance.cardToSave;

		data = data.OrderByDescending (x => x.Rating).ToList ();
		search_data_incards = data;

		page_index = 0;
		page_count = 1;

		// Ceiling division by the page size: 25 cards gives (25 + 11) / 12 = 3 pages, and 0 cards
		// gives 0.
		total_page_count = (data.Count + 12 - 1) / 12;

		StartCoroutine (Set_Page (0, data));

		// Reset rebuilds `data` and the search snapshot from the saved list, keeping one entry per
		// Id for this view.
		Reset ();

		UIManager.instance.playername_textInput.value = String.Empty;
		search_sprite.gameObject.SetActive(true);
		delete_search_sprite.gameObject.SetActive(false);
	}

	/// <summary>
	/// Opens the selling view. It lists only entries with at least one duplicate and totals their
	/// sale value.
	/// </summary>
	public void Load_Duplicates()
	{
		// Set before Reset runs, because Reset and Set_Page both branch on these flags.
		In_Duplicates_Section = true;
		In_Trading_Section = false;
		cards.SetActive (true);
		My_Cards.SetActive (false);
		My_Duplicates.SetActive (false);

		data = SaveLoadCards.instance.cardToSave;

		search_data_incards = data;

		page_index = 0;
		page_count = 1;

		total_page_count = (data.Count + 12 - 1) / 12;

		Reset ();

		// Narrows to entries with duplicates after Reset has run, so the list shown here comes
		// from this filter, not from Reset's list.
		data = data.Where (x => x.Dups >= 1).ToList ();

		data = data.OrderByDescending (x => x.Rating).ToList ();

		StartCoroutine (Set_Page (0, data));

		UIManager.instance.playername_textInput.value = String.Empty;
		search_sprite.gameObject.SetActive(true);
		delete_search_sprite.gameObject.SetActive(false);

		float totalMoney = 0f;

		for(int i = 0; i < data.Count; i++)
		{
			// Each entry adds its price times its duplicate count. For example, a price of 500
			// with 3 duplicates adds 1500.
			totalMoney += SellPlayers.instance.PriceCalculator(data[i])*data[i].Dups;
		}

		// "N0" formats with group separators and no decimals.
		SellPlayers.instance.totalMoneyLabel.text = totalMoney.ToString("N0");
		SellPlayers.instance.totalMoney = totalMoney;

		cards.transform.GetChild (0).transform.GetChild (0).gameObject.SetActive (false);
		cards.transform.GetChild (0).transform.GetChild (1).gameObject.SetActive (false);
		cards.transform.GetChild (0).transform.GetChild (2).gameObject.SetActive (true);
		cards.transform.GetChild (0).transform.GetChild (3).gameObject.SetActive (true);
		cards.transform.GetChild (0).transform.GetChild (4).gameObject.SetActive (true);
		cards.transform.GetChild (0).transform.GetChild (5).gameObject.SetActive (true);
	}

	/// <summary>
	/// Opens the trading view, which shows the same duplicates list. Here the search icon and every
	/// toolbar child are hidden.
	/// </summary>
	public void Load_Duplicates_Trading()
	{
		In_Duplicates_Section = false;
		In_Trading_Section = true;
		cards.SetActive (true);
		My_Cards.SetActive (false);
		My_Duplicates.SetActive (false);

		data = SaveLoadCards.instance.cardToSave;

		search_data_incards = data;

		page_index = 0;
		page_count = 1;

		total_page_count = (data.Count + 12 - 1) / 12;

		Reset ();

		data = data.Where (x => x.Dups >= 1).ToList ();

		data = data.OrderByDescending (x => x.Rating).ToList ();

		StartCoroutine (Set_Page (0, data));

		UIManager.instance.playername_textInput.value = String.Empty;
		search_sprite.gameObject.SetActive(false);
		delete_search_sprite.gameObject.SetActive(false);

		cards.transform.GetChild (0).transform.GetChild (0).gameObject.SetActive (false);
		cards.transform.GetChild (0).transform.GetChild (1).gameObject.SetActive (false);
		cards.transform.GetChild (0).transform.GetChild (2).gameObject.SetActive (false);
		cards.transform.GetChild (0).transform.GetChild (3).gameObject.SetActive (false);
		cards.transform.GetChild (0).transform.GetChild (4).gameObject.SetActive (false);
		cards.transform.GetChild (0).transform.GetChild (5).gameObject.SetActive (false);
	}

	/// <summary>
	/// Narrows the list on each edit of the name field. It reads UIInput.current, so it is meant to
	/// run as an NGUI input callback.
	/// </summary>
	public void OnTypePlayerName()
	{
		page_index = 0;
		page_count = 1;

		// Searches the list as it stood before the search, so any active filters still apply and
		// a shortened text finds more again. Contains is case-sensitive.
		data = search_data_incards.Where(r => r.Name.Contains(UIInput.current.value)).ToList();
		// Zero cell size collapses the grid while the new page loads. Set_Page restores 129 by 145
		// as it fills each card.
		SaveLoadCards.instance.playerGrid.cellWidth = 0f;
		SaveLoadCards.instance.playerGrid.cellHeight = 0f;
		SaveLoadCards.instance.playerGrid.Reposition();

		total_page_count = (data.Count + 12 - 1) / 12;

		StartCoroutine (Set_Page (page_index, data));

		search_sprite.gameObject.SetActive(false);
		delete_search_sprite.gameObject.SetActive(true);

		// Paging is hidden during the load, and Set_Page turns the buttons back on when it
		// finishes.
		page__backward.SetActive (false);
		page_forward.SetActive (false);
	}

	/// <summary>
	/// Fills the pooled card objects with up to 12 entries starting at the given offset. The offset
	/// is a card index, not a page number. It needs at least as many objects in dataObjects as the
	/// page has cards.
	/// </summary>
	private IEnumerator Set_Page(int page_index, List<RoundData> data_list)
	{
		// The page counter is updated from the list right away, before the short wait.
		UIManager.instance.UpdatePageCount (data_list);

		yield return new WaitForSeconds (0.1f);

		// Every pooled card is hidden first, so slots beyond a short last page stay hidden.
		for (int i = 0; i < SaveLoadCards.instance.dataObjects.Count; i++)
		{
			SaveLoadCards.instance.dataObjects[i].SetActive (false);
		}

		// Skip and Take clamp at the end of the list. For example, offset 24 in a 30-card list
		// yields the six cards 24–29.
		List<RoundData> page_data = data_list.Skip(page_index).Take(12).ToList();

		if (page_data.Count > 0)
		{
			for (int i = 0; i < page_data.Count; i++)
			{
				// Child 0 holds the name, child 1 the rating and child 2 the position. Their
				// colours come from the card type.
				SaveLoadCards.instance.dataObjects[i].transform.GetChild (0).GetComponent<UILabel> ().text = Helper.instance.CorrectLastName (page_data [i]);
				SaveLoadCards.instance.dataObjects[i].transform.GetChild (1).GetComponent<UILabel> ().text = String.Empty + page_data [i].Rating;
				SaveLoadCards.instance.dataObjects[i].transform.GetChild (2).GetComponent<UILabel> ().text = page_data [i].Club_Position;

				SaveLoadCards.instance.dataObjects[i].transform.GetChild (0).GetComponent<UILabel> ().color = Helper.instance.NameColor (page_data [i].Card_Type);
				SaveLoadCards.instance.dataObjects[i].transform.GetChild (1).GetComponent<UILabel> ().color = Helper.instance.RatingPositionColor (page_data [i].Card_Type);
				SaveLoadCards.instance.dataObjects[i].transform.GetChild (2).GetComponent<UILabel> ().color = Helper.instance.RatingPositionColor (page_data [i].Card_Type);

				// The normal collection view turns off the click handler and the duplicate badge.
				// The duplicates and trading views bind both to this page's cards.
				if (!In_Duplicates_Section && !In_Trading_Section)
				{
					SaveLoadCards.instance.dataObjects [i].transform.GetChild (6).gameObject.SetActive (false);
					SaveLoadCards.instance.dataObjects[i].GetComponent<UIEventTrigger>().enabled = false;
				}
				else if(In_Duplicates_Section || In_Trading_Section)
				{
					SaveLoadCards.instance.dataObjects[i].GetComponent<UIEventTrigger> ().enabled = true;
					// The badge text sits two levels under child 6. The click handler passes this
					// card to SellPlayers.SetSellWindow.
					SaveLoadCards.instance.dataObjects [i].transform.GetChild (6).transform.GetChild (0).transform.GetChild (0).GetComponent<UILabel> ().text = String.Empty + page_data [i].Dups;
					EventDelegate del = new EventDelegate (SellPlayers.instance, "SetSellWindow");
					del.parameters [0].value = page_data[i];
					EventDelegate.Set (SaveLoadCards.instance.dataObjects [i].GetComponent<UIEventTrigger> ().onClick, del);
					// The badge is shown only for counts above 1, even though these views also
					// list entries with exactly one duplicate.
					if (page_data [i].Dups > 1)
					{
						SaveLoadCards.instance.dataObjects [i].transform.GetChild (6).gameObject.SetActive (true);
					}
					else
					{
						SaveLoadCards.instance.dataObjects [i].transform.GetChild (6).gameObject.SetActive (false);
					}
				}
				// The short waits spread the cards over several frames. The image for child 3
				// loads in its own coroutine, keyed by the card's Id.
				yield return new WaitForSeconds(0.03f);
				StartCoroutine(SaveLoadCards.instance.dataObjects[i].transform.GetChild (3).GetComponent<DownloadImage>().coDownloadImage(page_data[i].Id));
				yield return new WaitForSeconds (0.03f);
				SaveLoadCards.instance.dataObjects[i].transform.GetChild (5).GetComponent<UISprite> ().spriteName = page_data [i].Club_Id;
				SaveLoadCards.instance.dataObjects[i].transform.GetChild (4).GetComponent<UISprite> ().spriteName = page_data [i].Nationality;
				SaveLoadCards.instance.dataObjects[i].transform.GetComponent<UISprite> ().spriteName = page_data [i].Card_Type;

				// The pooled object takes the card's Id as its name.
				SaveLoadCards.instance.dataObjects[i].name = page_data[i].Id;

				SaveLoadCards.instance.dataObjects[i].SetActive (true);

				// Cell size is restored for each card, so the grid re-lays out as every card
				// appears.
				SaveLoadCards.instance.playerGrid.cellWidth = 129f;
				SaveLoadCards.instance.playerGrid.cellHeight = 145f;
				SaveLoadCards.instance.playerGrid.Reposition();
			}
		}

		page__backward.SetActive (true);
		page_forward.SetActive (true);
	}

	/// <summary>
	/// Advances one page when more remain. For example, with 30 cards (3 pages), page 1 at offset 0
	/// becomes page 2 at offset 12.
	/// </summary>
	public void Page_Forward()
	{
		if (page_count < total_page_count)
		{
			page_count++;
			SaveLoadCards.instance.playerGrid.cellWidth = 0f;
			SaveLoadCards.instance.playerGrid.cellHeight = 0f;
			SaveLoadCards.instance.playerGrid.Reposition();
			page_index = page_index + 12;
			// Both buttons are hidden until Set_Page finishes, so one page load cannot start while
			// another is still running.
			page__backward.SetActive (false);
			page_forward.SetActive (false);
			StartCoroutine (Set_Page (page_index, data));
		}
	}

	/// <summary>
	/// The reverse of Page_Forward. It is blocked on page 1, so the offset never goes below 0.
	/// </summary>
	public void Page_Backward()
	{
		if (page_count > 1)
		{
			page_count--;
			SaveLoadCards.instance.playerGrid.cellWidth = 0f;
			SaveLoadCards.instance.playerGrid.cellHeight = 0f;
			SaveLoadCards.instance.playerGrid.Reposition();
			page_index = page_index - 12;
			page__backward.SetActive (false);
			page_forward.SetActive (false);
			StartCoroutine (Set_Page (page_index, data));
		}
	}

	/// <summary>
	/// Clears the name search. It restores `data` from the pre-search snapshot and shows the page
	/// at the current offset, without changing page_count.
	/// </summary>
	public void OnDelete()
	{
		UIManager.instance.playername_textInput.value = String.Empty;
		total_page_count = (search_data_incards.Count + 12 - 1) / 12;
		data = search_data_incards;
		StartCoroutine (Set_Page (page_index, search_data_incards));
		search_sprite.gameObject.SetActive (true);
		delete_search_sprite.gameObject.SetActive (false);
	}

	/// <summary>
	/// Builds one top-level filter tile. The tile starts at zero scale and stays invisible until
	/// OpenBaseFilter tweens it up.
	/// </summary>
	private void Set_BaseFilters(String title ,string spritename, Vector3 position, int index, string property)
	{
		GameObject filter = NGUITools.AddChild (base_filter_grid.gameObject, base_filter_prefab);
		// The tile's name is the RoundData property it filters by. GetFilteredItems finds the tile
		// again through this name.
		filter.name = property;
		filter.transform.GetChild (0).GetComponent<UISprite> ().spriteName = spritename;
		filter.transform.GetChild (1).GetComponent<UILabel> ().text = title;
		filter.transform.GetChild (0).transform.localPosition = position;
		filter.transform.localScale = Vector3.zero;
		filter_base_list.Add (filter);

		// Only the title "RESET" gets the Reset handler. Every other tile passes its title, list
		// index and property to SetFilterType.
		if (title.Equals ("RESET")) 
		{
			EventDelegate del = new EventDelegate (this, "Reset");
			EventDelegate.Set (filter.GetComponent<UIEventTrigger> ().onClick, del);
		}
		else
		{
			EventDelegate del = new EventDelegate (this, "SetFilterType");
			del.parameters [0].value = title;
			del.parameters [1].value = index;
			del.parameters [2].value = property;
			EventDelegate.Set (filter.GetComponent<UIEventTrigger> ().onClick, del);
		}

		NGUITools.SetActive (filter, true);
	}

	/// <summary>
	/// Resets the listing panel's scroll before showing a category's values. The filter title
	/// parameter is passed in but not read.
	/// </summary>
	private void SetFilterType(string filter, int index, string property)
	{
		panel.clipOffset = Vector2.zero;
		panel.transform.localPosition = Vector3.zero;
		StartCoroutine (GetFilterObjects (property, index));
	}

	/// <summary>
	/// Lists the distinct values of one property as clickable tiles. It first tweens the top-level
	/// tiles away, then groups `data`, then fills pooled tiles one every 0.05 s.
	/// </summary>
	private IEnumerator GetFilterObjects(string property, int index)
	{
		List<List<RoundData>> seperatedData = new List<List<RoundData>>();

		tween_items = true;

		// Clubs are listed only within the remembered league. Without one, a popup appears, no
		// groups are built, and the fill loop below does nothing.
		if (property.Equals ("Club")) 
		{
			if (!String.IsNullOrEmpty (league)) 
			{
				Tweener (filter_base_list [index], 0.2f, 0f, Vector3.zero);

				for (int i = 0; i < filter_base_list.Count; i++)
				{
					if (i != index)
					{
						// Other tiles shrink after staggered delays. For example, tile 3 starts at
						// 0.2 + 3/10 = 0.5 s.
						Tweener (filter_base_list [i], 0.2f, 0.2f + i / 10f, Vector3.zero);
					}
				}

				seperatedData = SeparatClub (data, property, league);
				back_to_main_filters_button.SetActive (true);
			} 
			else 
			{
				OptionsManager.instance.PopUp (string.Empty, "Choose the league first");
			}
		} 
		else 
		{
			Tweener (filter_base_list [index], 0.2f, 0f, Vector3.zero);

			for (int i = 0; i < filter_base_list.Count; i++)
			{
				if (i != index)
				{
					Tweener (filter_base_list [i], 0.2f, 0.2f + i / 10f, Vector3.zero);
				}
			}

			// Groups the current narrowed `data`, so the counts on the tiles reflect filters
			// already applied.
			seperatedData = Separat (data, property);
			back_to_main_filters_button.SetActive (true);
		}

		// Waits until the top-level tiles have shrunk before showing the result tiles.
		yield return new WaitForSeconds (0.2f);

		// Each group fills one pooled tile, so only as many groups show as in_filter_base_list holds
		// tiles so far. Groups are never empty, so element [0] always exists.
		for(int i = 0; i < seperatedData.Count && i < in_filter_base_list.Count; i++)
		{
			if (property.Equals ("Card_Type")) 
			{
				in_filter_base_list [i].name = seperatedData [i] [0].Card_Type;
				in_filter_base_list [i].GetComponent<UISprite> ().atlas = PlayerManager.instance.uiAtlas;
				in_filter_base_list [i].GetComponent<UISprite> ().spriteName = seperatedData [i] [0].Card_Type;
				in_filter_base_list [i].transform.GetChild (0).GetComponent<UILabel> ().text = seperatedData [i] [0].Card_Type;
				in_filter_base_list [i].transform.GetChild (1).GetComponent<UILabel> ().text = String.Empty + seperatedData [i].Count;
				in_filter_base_list [i].transform.GetChild (2).GetComponent<UILabel> ().text = String.Empty;
				in_filter_base_list [i].transform.GetChild (3).gameObject.SetActive(false);
				NGUITools.SetActive (in_filter_base_list[i], true);
				in_filter_grid.Reposition ();
				// TweenScale.Begin starts from the tile's current scale, which the pool sets to 2,
				// so each tile shrinks in to normal size.
				TweenScale.Begin (in_filter_base_list [i], 0.1f, Vector3.one);

				EventDelegate del = new EventDelegate (this, "GetFilteredItems");
				del.parameters [0].value = property;
				// Clicking passes the property and the group's value to GetFilteredItems.
				del.parameters [1].value = seperatedData [i][0].Card_Type;
				EventDelegate.Set (in_filter_base_list [i].GetComponent<UIEventTrigger> ().onClick, del);
			}

			if (property.Equals ("Club_Position")) 
			{
				in_filter_base_list [i].name = seperatedData [i] [0].Club_Position;
				in_filter_base_list [i].GetComponent<UISprite> ().atlas = PlayerManager.instance.uiAtlas;
				in_filter_base_list [i].GetComponent<UISprite> ().spriteName = seperatedData [i] [0].Club_Position;
				in_filter_base_list [i].transform.GetChild (0).GetComponent<UILabel> ().text = "CHOOSE POSITION";
				in_filter_base_list [i].transform.GetChild (1).GetComponent<UILabel> ().text = String.Empty + seperatedData [i].Count;
				in_filter_base_list [i].transform.GetChild (2).GetComponent<UILabel> ().text = seperatedData [i] [0].Club_Position;
				in_filter_base_list [i].transform.GetChild (3).gameObject.SetActive(false);
				NGUITools.SetActive(in_filter_base_list[i], true);
				in_filter_grid.Reposition ();
				TweenScale.Begin (in_filter_base_list [i], 0.1f, Vector3.one);

				EventDelegate del = new EventDelegate (this, "GetFilteredItems");
				del.parameters [0].value = property;
				del.parameters [1].value = seperatedData [i][0].Club_Position;
				EventDelegate.Set (in_filter_base_list [i].GetComponent<UIEventTrigger> ().onClick, del);
			}

			if (property.Equals ("Nationality")) 
			{
				in_filter_base_list [i].name = seperatedData [i] [0].Nationality;
				in_filter_base_list [i].GetComponent<UISprite> ().atlas = PlayerManager.instance.uiAtlas;
				in_filter_base_list [i].GetComponent<UISprite> ().spriteName = seperatedData [i] [0].Nationality;
				in_filter_base_list [i].transform.GetChild (0).GetComponent<UILabel> ().text = seperatedData [i] [0].Nationality;
				in_filter_base_list [i].transform.GetChild (1).GetComponent<UILabel> ().text = String.Empty + seperatedData [i].Count;
				in_filter_base_list [i].transform.GetChild (2).GetComponent<UILabel> ().text = String.Empty;
				in_filter_base_list [i].transform.GetChild (3).gameObject.SetActive(false);
				// If CloseMainFilter runs while this loop is still going, later nationality tiles
				// get their text and handler but stay hidden.
				if (tween_items) 
				{
					NGUITools.SetActive (in_filter_base_list [i], true);
					in_filter_grid.Reposition ();
					TweenScale.Begin (in_filter_base_list [i], 0.1f, Vector3.one);
				}

				EventDelegate del = new EventDelegate (this, "GetFilteredItems");
				del.parameters [0].value = property;
				del.parameters [1].value = seperatedData [i][0].Nationality;
				EventDelegate.Set (in_filter_base_list [i].GetComponent<UIEventTrigger> ().onClick, del);
			}

			if (property.Equals ("League")) 
			{
				in_filter_base_list [i].name = seperatedData [i] [0].League;
				in_filter_base_list [i].GetComponent<UISprite> ().atlas = PlayerManager.instance.uiAtlas;
				in_filter_base_list [i].GetComponent<UISprite> ().spriteName = seperatedData [i] [0].League;
				in_filter_base_list [i].transform.GetChild (0).GetComponent<UILabel> ().text = seperatedData [i] [0].League;
				in_filter_base_list [i].transform.GetChild (1).GetComponent<UILabel> ().text = String.Empty + seperatedData [i].Count;
				in_filter_base_list [i].transform.GetChild (2).GetComponent<UILabel> ().text = String.Empty;
				in_filter_base_list [i].transform.GetChild (3).gameObject.SetActive(false);
				NGUITools.SetActive(in_filter_base_list[i], true);
				in_filter_grid.Reposition ();
				TweenScale.Begin (in_filter_base_list [i], 0.1f, Vector3.one);

				EventDelegate del = new EventDelegate (this, "GetFilteredItems");
				del.parameters [0].value = property;
				del.parameters [1].value = seperatedData [i][0].League;
				EventDelegate.Set (in_filter_base_list [i].GetComponent<UIEventTrigger> ().onClick, del);
			}

			if (property.Equals ("Club")) 
			{
				in_filter_base_list [i].name = seperatedData [i] [0].Club;
				// Club tiles use the club atlas keyed by Club_Id, and they show child 3, which the
				// other categories hide.
				in_filter_base_list [i].GetComponent<UISprite> ().atlas = PlayerManager.instance.clubAtlas;
				in_filter_base_list [i].GetComponent<UISprite> ().spriteName = seperatedData [i] [0].Club_Id;
				in_filter_base_list [i].transform.GetChild (0).GetComponent<UILabel> ().text = seperatedData [i] [0].Club;
				in_filter_base_list [i].transform.GetChild (1).GetComponent<UILabel> ().text = String.Empty + seperatedData [i].Count;
				in_filter_base_list [i].transform.GetChild (2).GetComponent<UILabel> ().text = String.Empty;
				in_filter_base_list [i].transform.GetChild (3).gameObject.SetActive(true);
				NGUITools.SetActive(in_filter_base_list[i], true);
				in_filter_grid.Reposition ();
				TweenScale.Begin (in_filter_base_list [i], 0.1f, Vector3.one);

				EventDelegate del = new EventDelegate (this, "GetFilteredItems");
				del.parameters [0].value = property;
				del.parameters [1].value = seperatedData [i][0].Club;
				EventDelegate.Set (in_filter_base_list [i].GetComponent<UIEventTrigger> ().onClick, del);
			}

			yield return new WaitForSeconds (0.05f);
		}
	}

	/// <summary>
	/// Applies one chosen value. It narrows `data`, so filters stack, and makes the result the new
	/// search snapshot.
	/// </summary>
	private void GetFilteredItems(string property, string whattofilter)
	{
		page_index = 0;
		page_count = 1;

		if (property.Equals ("Card_Type")) 
		{
			data = data.Where (x => x.Card_Type == whattofilter).ToList ();
		}

		if (property.Equals ("Club_Position")) 
		{
			data = data.Where (x => x.Club_Position == whattofilter).ToList ();
		}

		if (property.Equals ("Nationality")) 
		{
			data = data.Where (x => x.Nationality == whattofilter).ToList ();
		}

		if (property.Equals ("League")) 
		{
			data = data.Where (x => x.League == whattofilter).ToList ();
			// Remembered so that the CLUB listing can group only this league's cards.
			league = whattofilter;
		}

		if (property.Equals ("Club")) 
		{
			data = data.Where (x => x.Club == whattofilter).ToList ();
		}
		search_data_incards = data;

		// The collider is turned off so this category can't be chosen again until Reset turns it
		// back on. The tile's label shows the chosen value.
		GameObject filter = filter_base_list.Find(x=>x.name == property);
		filter.GetComponent<BoxCollider>().enabled = false;
		filter.transform.GetChild (1).GetComponent<UILabel> ().text = whattofilter;

		total_page_count = (data.Count + 12 - 1) / 12;
		SaveLoadCards.instance.playerGrid.cellWidth = 0f;
		SaveLoadCards.instance.playerGrid.cellHeight = 0f;
		SaveLoadCards.instance.playerGrid.Reposition();
		StartCoroutine (Set_Page (page_index, data));

		// Closing the main filter also clears tween_items.
		CloseMainFilter ();
	}

	/// <summary>
	/// Clears every filter and rebuilds the list from the saved cards. It also re-enables the
	/// top-level tiles and restores their titles, by fixed position 0–4 as set in Start.
	/// </summary>
	public void Reset()
	{
		page_index = 0;
		page_count = 1;
		for (int i = 0; i < filter_base_list.Count; i++) 
		{
			filter_base_list [i].GetComponent<BoxCollider> ().enabled = true;
		}

		filter_base_list [0].transform.GetChild (1).GetComponent<UILabel> ().text = "QUALITY";
		filter_base_list [1].transform.GetChild (1).GetComponent<UILabel> ().text = "POSITION";
		filter_base_list [2].transform.GetChild (1).GetComponent<UILabel> ().text = "NATIONALITY";
		filter_base_list [3].transform.GetChild (1).GetComponent<UILabel> ().text = "LEAGUE";
		filter_base_list [4].transform.GetChild (1).GetComponent<UILabel> ().text = "CLUB";

		// Starts again from the saved list rather than from the current `data`, which undoes every
		// stacked filter.
		data = SaveLoadCards.instance.cardToSave;

		if (!In_Duplicates_Section && !In_Trading_Section)
		{
			// Keeps the first entry per Id. OrderByDescending is stable, so cards with equal
			// ratings keep their saved order.
			data = data.GroupBy (x => x.Id).Select (z => z.First()).ToList();
			data = data.OrderByDescending (x => x.Rating).ToList ();
		}
		else if (In_Duplicates_Section || In_Trading_Section)
		{
			// Selling and trading views keep only entries with duplicates, then deduplicate by Id.
			data = data.Where (x => x.Dups >= 1).ToList ();
			data = data.GroupBy (x => x.Id).Select (z => z.First()).ToList();
			data = data.OrderByDescending (x => x.Rating).ToList ();
		}
		// Every section's Load_ method runs Reset, so a search starts from this narrowed list.
		search_data_incards = data;

		total_page_count = (data.Count + 12 - 1) / 12;
		SaveLoadCards.instance.playerGrid.cellWidth = 0f;
		SaveLoadCards.instance.playerGrid.cellHeight = 0f;
		SaveLoadCards.instance.playerGrid.Reposition();
		StartCoroutine (Set_Page (page_index, data));

		// Only the duplicates view leaves the search text and icons unchanged. The normal and
		// trading views clear the text.
		if (!In_Duplicates_Section) 
		{
			UIManager.instance.playername_textInput.value = String.Empty;

			search_sprite.gameObject.SetActive (true);
			delete_search_sprite.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Creates 130 hidden result tiles, one every 0.05 s, which takes about 6.5 s. Scale 2 lets
	/// each tile shrink in when it is revealed.
	/// </summary>
	private IEnumerator SetFilterObjects()
	{
		for (int i = 0; i < 130; i++) 
		{
			GameObject filter = NGUITools.AddChild (in_filter_grid.gameObject, base_sprite);
			filter.transform.localScale = Vector3.one*2;
			NGUITools.SetActive (filter, false);
			in_filter_base_list.Add (filter);
			yield return new WaitForSeconds (0.05f);
		}
	}

	/// <summary>
	/// Tweens the top-level tiles in, 0.1 s apart, and hides every result tile. Their scale goes
	/// back to 2 for the next reveal.
	/// </summary>
	public void OpenBaseFilter()
	{
		Tweener (filter_base_list [0], 0.2f, 0f, Vector3.one);

		for (int i = 1; i < filter_base_list.Count; i++) 
		{
			Tweener (filter_base_list [i], 0.2f, 0f + i/10f, Vector3.one);
		}

		for (int i = 0; i < in_filter_base_list.Count; i++)
		{
			in_filter_base_list [i].SetActive (false);
			in_filter_base_list[i].transform.localScale = Vector3.one*2;
		}

		back_to_main_filters_button.SetActive (false);
	}

	/// <summary>
	/// Shrinks all top-level tiles at once and hides the result tiles.
	/// </summary>
	public void CloseBaseFilter()
	{
		for (int i = 0; i < filter_base_list.Count; i++) 
		{
			Tweener (filter_base_list [i], 0.2f, 0f, Vector3.zero);
		}

		for (int i = 0; i < in_filter_base_list.Count; i++)
		{
			in_filter_base_list [i].SetActive (false);
			in_filter_base_list[i].transform.localScale = Vector3.one*2;
		}
	}

	/// <summary>
	/// TweenScale.Begin animates from the object's current scale to `to`, and the delay holds back
	/// the start.
	/// </summary>
	public void Tweener(GameObject go, float time, float delay, Vector3 to)
	{
		TweenScale tween = TweenScale.Begin (go, time, to);
		tween.delay = delay;
	}

	public void OpenMainFilter()
	{
		Tweener (mainFilter, 0.2f, 0f, Vector3.one);
	}

	public void CloseMainFilter()
	{
		Tweener (mainFilter, 0.2f, 0f, Vector3.zero);
		tween_items = false;
	}

	/// <summary>
	/// Groups the source by the property, ordered by key, and returns each group as its own list.
	/// Any other property name falls through to grouping by Id.
	/// </summary>
	public List<List<RoundData>> Separat(List<RoundData> source, string property)
	{
		if (property.Equals ("Card_Type")) 
		{
			return source
				.GroupBy (s => s.Card_Type)
				.OrderBy (g => g.Key)
				.Select(g => g.ToList())
				.ToList();
		}
		if (property.Equals ("Club_Position")) 
		{
			return source
				.GroupBy (s => s.Club_Position)
				.OrderBy (g => g.Key)
				.Select(g => g.ToList())
				.ToList();
		}
		if (property.Equals ("Nationality")) 
		{
			return source
				.GroupBy (s => s.Nationality)
				.OrderBy (g => g.Key)
				.Select(g => g.ToList())
				.ToList();
		}
		if (property.Equals ("League")) 
		{
			return source
				.GroupBy (s => s.League)
				.OrderBy (g => g.Key)
				.Select(g => g.ToList())
				.ToList();
		}
		else 
		{
			return source
				.GroupBy (s => s.Id)
				.OrderBy (g => g.Key)
				.Select(g => g.ToList())
				.ToList();
		}
	}

	/// <summary>
	/// Keeps only the given league, then groups by club, ordered by club name. The property
	/// argument is not read.
	/// </summary>
	public List<List<RoundData>> SeparatClub(List<RoundData> source, string property, string league)
	{
		return source
			.Where (q => q.League == league)
			.GroupBy (s => s.Club)
			.OrderBy (g => g.Key)
			.Select (g => g.ToList ())
			.ToList ();
	}
}
