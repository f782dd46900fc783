/*
 * Plays a Unity Ads rewarded video and handles the outcome: a finished view grants 10,000 gold,
 * saves the player and refreshes the coin display, a skip does nothing, and a failure shows a
 * retry message.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class VideoManager : MonoBehaviour {


    public void ShowRewardedVideo()
    {
        var options = new ShowOptions { resultCallback = HandleShowResult };
        Advertisement.Show("rewardedVideo", options);
    }

    private void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            PlayerManager.instance.p.Gold += 10000;
            PlayerManager.instance.Save();
            UIManager.instance.UpdateCoinsHUD();
        }
        else if (result == ShowResult.Skipped)
        {
            
        }
        else if (result == ShowResult.Failed)
        {
            OptionsManager.instance.PopUp("", "Video failed to show... Try again later!");
        }
    }
}
