using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;


public class ClubDownloader : MonoBehaviour
{

    public static ClubDownloader instance;
    private string url = "http://futhead.cursecdn.com/static/img/18/clubs/";

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Runs as a coroutine; each badge is fetched and written before the next request starts, so
    /// downloads are strictly sequential.
    /// </summary>
    public IEnumerator Start()
    {
        // One second delay lets PlayerGenerator populate allRoundData before it is read.
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < PlayerGenerator.instance.allRoundData.Length; i++)
        {
            WWW wwwLoader = new WWW(url + PlayerGenerator.instance.allRoundData[i].Club_Id + ".png");

            yield return wwwLoader;
            

            Texture2D texture = new Texture2D(4, 4, TextureFormat.DXT1, false);
            // Writes into a fixed desktop folder, which must already exist or WriteAllBytes
            // throws. A failed download or a body that is no image writes nothing.
            if (string.IsNullOrEmpty(wwwLoader.error) && texture.LoadImage(wwwLoader.bytes))
                File.WriteAllBytes("/Users/devuser/Desktop/CLUBS/" + PlayerGenerator.instance.allRoundData[i].Club_Id + ".png", texture.EncodeToPNG());
            wwwLoader.Dispose();
        }
        yield break;
    }

}
