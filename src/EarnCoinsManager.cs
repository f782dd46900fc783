/*
 * Rewards the player once for each social page. Each public handler checks a saved flag on the
 * player data. On the first press it adds gold, sets the flag, saves and refreshes the coin
 * display before opening the page. Later presses only open the page.
 */
using UnityEngine;

public class EarnCoinsManager : MonoBehaviour
{
    public void Instagram()
    {
        if (PlayerManager.instance.p.Instagram == true)
        {
            openUrl("https://www.instagram.com/deveroab/");
            return;
            
        }
        else
        {
            // A first visit here pays 100000 gold, four times the 25000 that each of the other two
            // pages gives.
            PlayerManager.instance.p.Gold = PlayerManager.instance.p.Gold + 100000;
            PlayerManager.instance.p.Instagram = true;
            // The flag and the added gold are saved together, so any later press finds the flag
            // set and pays nothing more.
            PlayerManager.instance.Save();
            UIManager.instance.UpdateCoinsHUD();
            openUrl("https://www.instagram.com/deveroab/");
        }
    }

    public void Twitter()
    {
        if (PlayerManager.instance.p.Twitter == true)
        {
            openUrl("https://twitter.com/PelbenorAB");
            return;

        }
        else
        {
            PlayerManager.instance.p.Gold = PlayerManager.instance.p.Gold + 25000;
            PlayerManager.instance.p.Twitter = true;
            PlayerManager.instance.Save();
            UIManager.instance.UpdateCoinsHUD();

            openUrl("https://twitter.com/PelbenorAB");
        }
    }

    public void Facebook()
    {
        if (PlayerManager.instance.p.Facebook == true)
        {
            openUrl("https://www.facebook.com/Fut18DRAFTbyPelbenor/");
            return;

        }
        else
        {
            PlayerManager.instance.p.Gold = PlayerManager.instance.p.Gold + 25000;
            PlayerManager.instance.p.Facebook = true;
            PlayerManager.instance.Save();
            UIManager.instance.UpdateCoinsHUD();
            openUrl("https://www.facebook.com/Fut18DRAFTbyPelbenor/");
        }
    }

    public void Video()
    {
    }

    void openUrl(string url)
    {
        Application.OpenURL(url);
    }
}
