/*
 * Initializes Vungle with one placement and plays it on about one ShowAd call in four.
 */
using UnityEngine;

public class VungleAds : MonoBehaviour {
    public static VungleAds instance;

    string[] vunglePlaceMents = { "INTERST59053" };
    // Use this for initialization
    void Awake () {
        instance = this;
	}

    void Start()
    {
        Vungle.init("VUNGLE_APP_ID_PLACEHOLDER", vunglePlaceMents, false);
    }

    public void ShowAd()
    {
        // The integer overload excludes the upper bound, so values run 0 to 3 and only 0 plays.
        int random = Random.Range(0, 4);
        if (random == 0)
        {
            Vungle.playAd("INTERST59053");
        }
    }

    // Update is called once per frame
    void Update () {
		
	}
}
