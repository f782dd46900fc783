/*
 * Fetches a player portrait PNG by id and shows it on this object's UITexture, falling back to the
 * bundled player_empty resource when the request reports an error; run coDownloadImage as a
 * coroutine after Start has cached the texture.
 */
using UnityEngine;
using System.Collections;

public class DownloadImage : MonoBehaviour {

    private UITexture thumbnail;



    void Start()
    {
        thumbnail = GetComponent<UITexture>();
    }


    public IEnumerator coDownloadImage(string imageUrl)
    {


        string url = string.Empty;

        // Ids containing the letter p are loaded from the alternate portrait folder, all others
        // from the regular one.
        if (imageUrl.Contains("p"))
        {
            url = "http://futhead.cursecdn.com/static/img/18/players_alt/" + imageUrl + ".png";
        }
        else {
            url = "http://futhead.cursecdn.com/static/img/18/players/" + imageUrl + ".png";
        }


        var www = new WWW(url);
        yield return www;
        try
        {
            if (!string.IsNullOrEmpty(www.error)) {
                thumbnail.mainTexture = Resources.Load("player_empty") as Texture2D;
                www.Dispose();
            } else
            {
                thumbnail.mainTexture = new Texture2D(4, 4, TextureFormat.DXT1, false);
                www.LoadImageIntoTexture(thumbnail.mainTexture as Texture2D);
                www.Dispose();
                www = null;
            }
        }
        catch { }
    }
	
}
