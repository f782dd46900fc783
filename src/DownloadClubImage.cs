/*
 * Fetches a club badge PNG by id and shows it on the UITexture attached to the same object;
 * callers run coDownloadImage as a coroutine after Start has cached that texture.
 */
using UnityEngine;
using System.Collections;

public class DownloadClubImage : MonoBehaviour {

    private UITexture thumbnail;



    void Start()
    {
        thumbnail = GetComponent<UITexture>();
    }


    public IEnumerator coDownloadImage(string imageUrl)
    {
        string url = "http://futhead.cursecdn.com/static/img/18/clubs/" + imageUrl + ".png";
        var www = new WWW(url);
        yield return www;
        try
        {
            thumbnail.mainTexture = new Texture2D(4, 4, TextureFormat.DXT1, false);
            www.LoadImageIntoTexture(thumbnail.mainTexture as Texture2D);
            www.Dispose();
            www = null;
        }
        catch { }
    }
	
}
