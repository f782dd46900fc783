/*
 * Keeps one instance of this component across scene loads and, on Start, parses data.json from the
 * streaming assets folder into allRoundData. On Android the file is fetched through WWW; on other
 * platforms it is read straight from disk.
 */
using UnityEngine;
using System.IO;

public class PlayerGenerator : MonoBehaviour {

	public static PlayerGenerator instance;
	public RoundData[] allRoundData;

	// Use this for initialization
	void Awake ()
    {
        // The first instance survives scene loads, and any later copy destroys its own GameObject.
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        LoadData();
    }

    void LoadData()
    {
        string path = Application.streamingAssetsPath + "/data.json";
        string dataAsJson;

        if (Application.platform == RuntimePlatform.Android)
        {
            WWW reader = new WWW(path);
            // This loop spins on the main thread until the download finishes, so the frame stalls
            // for the whole read.
            while (!reader.isDone) { }
            dataAsJson = reader.text;
        }
        else
        {
            dataAsJson = File.ReadAllText(path);
        }

        GameData data = JsonUtility.FromJson<GameData>(dataAsJson);
        allRoundData = data.allRoundData;
    }


}
