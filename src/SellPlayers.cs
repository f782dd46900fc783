/*
 * Prices and sells duplicate cards. SetSellWindow fills the sell window from one card and prices
 * it with PriceCalculator, but only when FilterManager is in the duplicates section. It also wires
 * the plus and minus buttons to Add and Subtract, which move a sell count between 1 and the card's
 * Dups. Sell depends on the count, amount and card that SetSellWindow stored, so it must run after
 * that call. It lowers Dups, credits gold, updates the card's saved record, then refreshes the
 * duplicate list, the HUD and the player save. QuickSellAll credits totalMoney and sets every
 * duplicate count to zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class SellPlayers : MonoBehaviour
{
	public static SellPlayers instance;
    public GameObject sellWindow;
    public UILabel totalMoneyLabel;


    /// <summary>
    /// Resets to 1 for each new card in SetSellWindow; Add and Subtract keep it within 1 to
    /// maxSellCount.
    /// </summary>
    private int currentSellCount = 1;
    private RoundData currentViewData;
    private int maxSellCount;
    /// <summary>
    /// Running payout: the unit price times currentSellCount, shown rounded with N0.
    /// </summary>
    private float currentSellAmount;
    [HideInInspector]
    public float totalMoney;

	void Start ()
	{
		instance = this;
	}
		
    public void SetSellWindow(RoundData data)
    {
        // Outside the duplicates section the call does nothing, and the stored count, amount and
        // card keep their last values.
        if(FilterManager.instance.In_Duplicates_Section)
        {
            currentSellCount = 1;

            TweenScale.Begin(sellWindow, 0.2f, Vector3.one);

            // The window is addressed by child index: 0 is the card face, 2 the price label, 3 the
            // plus button and 4 the minus button. Reordering the children breaks these lookups.
            sellWindow.transform.GetChild(0).GetComponent<UISprite>().spriteName = data.Card_Type;
            sellWindow.transform.GetChild(0).transform.GetChild(0).GetComponent<UILabel>().text = Helper.instance.CorrectLastName(data);
            sellWindow.transform.GetChild(0).transform.GetChild(1).GetComponent<UILabel>().text = "" + data.Club_Position;
            sellWindow.transform.GetChild(0).transform.GetChild(2).GetComponent<UILabel>().text = "" + data.Rating;
            sellWindow.transform.GetChild(0).transform.GetChild(4).GetComponent<UISprite>().spriteName = data.Nationality;
            sellWindow.transform.GetChild(0).transform.GetChild(0).GetComponent<UILabel>().color = Helper.instance.NameColor(data.Card_Type);
            sellWindow.transform.GetChild(0).transform.GetChild(1).GetComponent<UILabel>().color = Helper.instance.RatingPositionColor(data.Card_Type);
            sellWindow.transform.GetChild(0).transform.GetChild(2).GetComponent<UILabel>().color = Helper.instance.RatingPositionColor(data.Card_Type);
            sellWindow.transform.GetChild(0).transform.GetChild(3).GetComponent<UISprite>().spriteName = data.Club_Id;
            StartCoroutine(sellWindow.transform.GetChild(0).transform.GetChild(5).GetComponent<DownloadImage>().coDownloadImage(data.Id));

            // PriceCalculator also writes the rounded price into data.Price, which Add and
            // Subtract then read as the unit price.
            currentSellAmount = PriceCalculator(data);

            sellWindow.transform.GetChild(2).GetComponent<UILabel>().text = currentSellAmount.ToString("N0");

            maxSellCount = data.Dups;

            // The child 3 button is wired to Add and child 4 to Subtract; the data travels through
            // the delegate parameter.
            EventDelegate plus = new EventDelegate(this, "Add");
            plus.parameters[0].value = data;
            // EventDelegate.Set replaces the button's existing handlers, so opening the window for
            // another card doesn't leave old handlers stacked.
            EventDelegate.Set(sellWindow.transform.GetChild(3).GetComponent<UIEventTrigger>().onClick, plus); 

            EventDelegate minus = new EventDelegate(this, "Subtract");
            minus.parameters[0].value = data;

            EventDelegate.Set(sellWindow.transform.GetChild(4).GetComponent<UIEventTrigger>().onClick, minus); 

            // Sell reads this card, not a parameter, so it always sells the card last shown here.
            currentViewData = data;
        }
    }

    #region Dublikatlarin singull sellemesi zamani
    void Add(RoundData data)
    {
        // For example, with Dups 3 and Price 160, clicks take the count 1→2→3 and the amount
        // 160→320→480; further clicks change nothing.
        if(currentSellCount < maxSellCount)
        {
            currentSellCount++;
            currentSellAmount += data.Price;        
            sellWindow.transform.GetChild(2).GetComponent<UILabel>().text = currentSellAmount.ToString("N0");
        }        
    }

    void Subtract(RoundData data)
    {
        // The count never drops below one, so the amount never falls below one unit price.
        if (currentSellCount > 1)
        {
            currentSellCount--;
            currentSellAmount -= data.Price;           
            sellWindow.transform.GetChild(2).GetComponent<UILabel>().text = currentSellAmount.ToString("N0");
        }
    }

    public void Sell()
    {
        currentViewData.Dups = currentViewData.Dups - currentSellCount;

        // The cast drops any fraction; the amount is already whole because each unit price was
        // rounded.
        PlayerManager.instance.p.Gold += (int)currentSellAmount;

        // If no saved card has this Id, Find returns null and the next line throws a
        // NullReferenceException.
        RoundData data = SaveLoadCards.instance.cardToSave.Find(x => x.Id.Equals(currentViewData.Id)); 
        data.Dups = currentViewData.Dups;

        // The reload replaces cardToSave with new objects read from disk, so earlier references,
        // currentViewData included, no longer point into that list.
        SaveLoadCards.instance.Save();
        SaveLoadCards.instance.Load();

        FilterManager.instance.Load_Duplicates();

        UIManager.instance.UpdateCoinsHUD();

        PlayerManager.instance.Save();
    }
    #endregion

    public void QuickSellAll()
    {    
        // Gold is credited from totalMoney before any card changes.
        PlayerManager.instance.p.Gold += (int) totalMoney;
        totalMoneyLabel.text = "" + 0;
      
        // FindAll returns a new list that holds the same RoundData objects, so setting Dups to 0
        // changes the records in cardToSave that Save then writes.
        List<RoundData> data = SaveLoadCards.instance.cardToSave.FindAll(x => x.Dups >= 1);

        for(int i = 0; i< data.Count; i++)
        {
            data[i].Dups = 0;
        }
        SaveLoadCards.instance.Save();
        SaveLoadCards.instance.Load();  

        FilterManager.instance.Load_Duplicates();

        UIManager.instance.UpdateCoinsHUD();

        PlayerManager.instance.Save();
    }

    #region Price Calculator
    /// <summary>
    /// Multiplies the rating by a factor chosen from Card_Type and rating band, rounds the result
    /// and stores it in data.Price. For example, Gold rated 84 gives 84 × 8.7 = 730.8, which rounds
    /// to 731. Card types not listed here keep a factor of 1, so their price equals their rating.
    /// </summary>
    public float PriceCalculator (RoundData data)
    {
        //All rating
        float price = data.Rating;

        // Equals is case-sensitive, and a null Card_Type throws here.
        if(data.Card_Type.Equals("Silver"))
        {
            price *= 2f;
        }
        if(data.Card_Type.Equals("Gold Unrare"))
        {
            price *= 4.4f;
        }
        // The Gold bands are up to 80, 81–85, 86–90 and 91–94; a Gold card rated 95 or more
        // matches no band and keeps its bare rating as the price.
        if(data.Card_Type.Equals("Gold"))       
        {
            if(data.Rating < 81)
            {
                price *= 8.2f;
            }
            else if(data.Rating > 80 && data.Rating < 86)
            {
                price *= 8.7f;
            }
            else if(data.Rating > 85 && data.Rating < 91)
            {
                price *= 9.9f;
            }
            else if(data.Rating > 90 && data.Rating < 95)
            {
                price *= 12.9f;
            }
        }
        if(data.Card_Type.Equals("Gold Inform"))
        {
            if(data.Rating < 81)
            {
                price *= 12.2f;
            }
            else if(data.Rating > 80 && data.Rating < 86)
            {
                price *= 12.7f;
            }
            else if(data.Rating > 85 && data.Rating < 91)
            {
                price *= 13.9f;
            }
            else if(data.Rating > 90 && data.Rating < 95)
            {
                price *= 16.9f;
            }
        }
        if(data.Card_Type.Equals("Hero"))
        {
            if(data.Rating < 81)
            {
                price *= 14.2f;
            }
            else if(data.Rating > 80 && data.Rating < 86)
            {
                price *= 14.7f;
            }
            else if(data.Rating > 85 && data.Rating < 91)
            {
                price *= 16.9f;
            }
            else if(data.Rating > 90 && data.Rating < 95)
            {
                price *= 18.9f;
            }
        }
        if(data.Card_Type.Equals("OTW"))
        {
            if(data.Rating < 81)
            {
                price *= 14.2f;
            }
            else if(data.Rating > 80 && data.Rating < 86)
            {
                price *= 14.7f;
            }
            else if(data.Rating > 85 && data.Rating < 91)
            {
                price *= 16.9f;
            }
            else if(data.Rating > 90 && data.Rating < 95)
            {
                price *= 18.9f;
            }
        }
        // Icon adds a fifth band of 96–99; a rating of 100 or more matches no band and keeps a
        // factor of 1.
        if(data.Card_Type.Equals("Icon"))
        {
            if(data.Rating < 81)
            {
                price *= 20.2f;
            }
            else if(data.Rating > 80 && data.Rating < 86)
            {
                price *= 20.7f;
            }
            else if(data.Rating > 85 && data.Rating < 91)
            {
                price *= 24.9f;
            }
            else if(data.Rating > 90 && data.Rating < 96)
            {
                price *= 28.9f;
            }
            else if(data.Rating > 95 && data.Rating < 100)
            {
                price *= 36.9f;
            }
        }

        // Mathf.Round sends an exact half to the even neighbour, so 730.5 would become 730.
        price = Mathf.Round(price);      
        data.Price = price;

        return (price);
    }
    #endregion
}
