/*
 * Owns the saved player record and the first-run registration screen. On start it either loads the
 * record from an XML file in persistent storage and goes straight to packs, or builds a set of
 * fifty filter tiles and opens registration. The user picks a league, then a club, by clicking
 * tiles that StartChooseLeague and StartChooseClub refill from grouped player data; SetClub stores
 * the club and Register validates the name, initialises level and XP and writes the file.
 * Experience reads and updates the record through the static instance.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Collections;
using System.Linq;



public class PlayerManager : MonoBehaviour {

    /// <summary>
    /// Assigned in Start; it stays null until this component's Start has run.
    /// </summary>
    public static PlayerManager instance;

    public int gold = 0;

    public PlayerM p = new PlayerM();
    /// <summary>
    /// Upper bound checked by Experience.LevelUP; a player at this level stops gaining levels.
    /// </summary>
    public int _maxLevel = 21;





    public UIGrid league_grid;

    public UILabel Choose_label;

    /// <summary>
    /// Reusable tiles filled by SetFilterObjects and shared by both the league and the club lists.
    /// </summary>
    private List<GameObject> in_filter_base_list = new List<GameObject>();

    public GameObject base_sprite;




    public GameObject back_from_League, back_from_club;



    public UIAtlas uiAtlas;


    public UIAtlas clubAtlas;


    public UISprite Club;

    public UIInput uiInput;


    void Start()
    {

        instance = this;



        // The save file's presence alone marks a registered player; the tiles are only built when
        // it is absent.
        if (File.Exists(Path.Combine(Application.persistentDataPath, "player_stats_pack_opener_pelbenor.txt")))
        {

            UIManager.instance.Open_Packs();
            UIManager.instance.CloseRegister();

            Load();


        }
        else
        {

            StartCoroutine(SetFilterObjects());
            UIManager.instance.Register();
        }

    }

  

    public void CloseLeague()
    {
        UIManager.instance.Register_Page.SetActive(true);

        UIManager.instance.Choose_Club_Page.SetActive(false);
    }

    public void ChooseLeague()
    {
        // Started by name so ChooseClub can stop it with StopCoroutine using the same name.
        StartCoroutine("StartChooseLeague");
    }

    IEnumerator StartChooseLeague()
    {
        UIManager.instance.Register_Page.SetActive(false);

        UIManager.instance.Choose_Club_Page.SetActive(true);

        back_from_club.SetActive(false);

        back_from_League.SetActive(true);

        Choose_label.text = "CHOOSE LEAGUE"; 

        // Groups all player rows by league; each group's first row supplies the league name.
        List<List<RoundData>> seperatedData = FilterManager.instance.Separat(PlayerGenerator.instance.allRoundData.ToList(), "League");



        // Every tile is hidden and enlarged first so leftovers from a previous list vanish and
        // each shown tile can tween down from double size.
        for (int a = 0; a < in_filter_base_list.Count; a++)
        {

            in_filter_base_list[a].SetActive(false);
            in_filter_base_list[a].transform.localScale = Vector3.one * 2f;
        }
        // Tile i shows group i, so there must be at least as many built tiles as groups or the
        // indexing fails.
        for (int i = 0; i < seperatedData.Count; i++)
        {

            in_filter_base_list[i].GetComponent<UISprite>().atlas = uiAtlas;
            in_filter_base_list[i].name = seperatedData[i][0].League;
            in_filter_base_list[i].GetComponent<UISprite>().spriteName = seperatedData[i][0].League;
            in_filter_base_list[i].transform.GetChild(0).GetComponent<UILabel>().text = seperatedData[i][0].League;
            in_filter_base_list[i].transform.GetChild(1).GetComponent<UILabel>().text = string.Empty;
            in_filter_base_list[i].transform.GetChild(2).GetComponent<UILabel>().text = string.Empty;
            in_filter_base_list[i].transform.GetChild(3).gameObject.SetActive(false);

            NGUITools.SetActive(in_filter_base_list[i], true);
            league_grid.enabled = true;

            TweenScale.Begin(in_filter_base_list[i], 0.1f, Vector3.one);

            // Clicking the tile calls ChooseClub with the property name and this league.
            EventDelegate del = new EventDelegate(this, "ChooseClub");
            del.parameters[0].value = "League";
            del.parameters[1].value = seperatedData[i][0].League;
            EventDelegate.Set(in_filter_base_list[i].GetComponent<UIEventTrigger>().onClick, del);
            yield return new WaitForSeconds(0.05f);
        }

    }

   

    IEnumerator StartChooseClub(string property, string league)
    {
        back_from_club.SetActive(true);

        back_from_League.SetActive(false);

        Choose_label.text = "CHOOSE CLUB";

        List<List<RoundData>> seperatedData = FilterManager.instance.SeparatClub(PlayerGenerator.instance.allRoundData.ToList(), property, league);



        for (int a = 0; a < in_filter_base_list.Count; a++)
        {

            in_filter_base_list[a].SetActive(false);
            in_filter_base_list[a].transform.localScale = Vector3.one * 2f;
        }
        for (int i = 0; i < seperatedData.Count; i++)
        {
            in_filter_base_list[i].GetComponent<UISprite>().atlas = clubAtlas;
            in_filter_base_list[i].name = seperatedData[i][0].Club;

            // Each pass overwrites the sprite, so the tile shows the last row's Club_Id, while the
            // click below passes the first row's.
            for (int a = 0; a < seperatedData[i].Count; a++)
            {
                in_filter_base_list[i].GetComponent<UISprite>().spriteName = seperatedData[i][a].Club_Id;
            }

            in_filter_base_list[i].transform.GetChild(0).GetComponent<UILabel>().text = seperatedData[i][0].Club;
            in_filter_base_list[i].transform.GetChild(1).GetComponent<UILabel>().text = string.Empty;
            in_filter_base_list[i].transform.GetChild(2).GetComponent<UILabel>().text = string.Empty;
            in_filter_base_list[i].transform.GetChild(3).gameObject.SetActive(false);


            NGUITools.SetActive(in_filter_base_list[i], true);
            league_grid.enabled = true;

            TweenScale.Begin(in_filter_base_list[i], 0.1f, Vector3.one);

            EventDelegate del = new EventDelegate(this, "SetClub");
            del.parameters[0].value = seperatedData[i][0].Club_Id;
            EventDelegate.Set(in_filter_base_list[i].GetComponent<UIEventTrigger>().onClick, del);
            yield return new WaitForSeconds(0.05f);
        }

    }

    public void ChooseClub(string property, string league)
    {

        // Stops the league list from revealing more tiles so both lists don't fill the same tiles
        // at once.
        StopCoroutine("StartChooseLeague");
        StartCoroutine(StartChooseClub(property, league));

    }


    /// <summary>
    /// Shows the chosen badge on the registration page and records the id that Register requires.
    /// </summary>
    public void SetClub(string club_id)
    {
        Club.color = Color.white;
        Club.atlas = clubAtlas;
        Club.spriteName = club_id;
        CloseLeague();
        p.Club_Id = club_id;

    }

    public void Register()
    {
        

      
        // A club must be chosen and the name must be at least five characters.
        if (!string.IsNullOrEmpty(uiInput.value) && !string.IsNullOrEmpty(p.Club_Id) && uiInput.value.Length >= 5)
        {
            
            UIManager.instance.CloseRegister();
            p.Player_Name = uiInput.value;
            p.Registered = true;
            p.Date_Registered = System.DateTime.Now.ToString("d");
            p.Level = 1;
            p.XP = 0;
            // Level is 1 here, so the first threshold is 21.1.
            p.RequieredXP = Experience.RequieredXP();
            Save();
            
            
        }
        else
        {
            OptionsManager.instance.PopUp(string.Empty, "Choose League and a name for your club. Club name must be 5-20 characters long.");
        }
    }

    /// <summary>
    /// Creates fifty hidden tiles under the grid, one every 0.05 seconds, so the set grows over
    /// about 2.5 seconds.
    /// </summary>
    IEnumerator SetFilterObjects()
    {
        for (int i = 0; i < 50; i++)
        {
            var instanceObj = NGUITools.AddChild(league_grid.gameObject, base_sprite);
            instanceObj.transform.localScale = Vector3.one * 2f;
            NGUITools.SetActive(instanceObj, false);
            in_filter_base_list.Add(instanceObj);

            yield return new WaitForSeconds(0.05f);
        }

    }

    public void Save()
    {
        Serialize(p);
    }

    public void Load()
    {
        // Replaces the record wholesale; the file must exist and hold a PlayerM document, which
        // Start checks before calling this.
        p = GenericDeSerialize();
    }

    /// <summary>
    /// Overwrites the whole file with the record's public properties and OwnedPacks as XML.
    /// </summary>
    private void Serialize(PlayerM p)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(PlayerM));

        string path = Application.persistentDataPath + @"/player_stats_pack_opener_pelbenor.txt";
        TextWriter writer = new StreamWriter(path);
        serializer.Serialize(writer, p);
        writer.Close();
    }

    private PlayerM GenericDeSerialize()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(PlayerM));

        string path = Application.persistentDataPath + @"/player_stats_pack_opener_pelbenor.txt";
        TextReader reader = new StreamReader(path);
        var destination = (PlayerM)serializer.Deserialize(reader);
        reader.Close();

        return destination;
    }
}

/// <summary>
/// Plain record written by XmlSerializer, which needs the implicit public parameterless constructor
/// and public members.
/// </summary>
public class PlayerM
{

    public string Player_Name { get; set; }

    public string Profile_Id { get; set; }

    public string Club_Id { get; set; }


    public bool Registered { get; set; }

    public string Date_Registered { get; set; }


    public float XP { get; set; }

    public float Level { get; set; }

    public float RequieredXP { get; set; }

    public int Entered_Trades { get; set; }


    public int Completed_Trades { get; set; }


    public int WalkOuts { get; set; }


    public int Saved_Cards { get; set; }


    public int Special { get; set; }


    public int Gold { get; set; }


    public int Silver { get; set; }

    public int Dupliactes { get; set; }

    public int Opened_Packs { get; set; }


    /// <summary>
    /// Three counters, each starting at 1 for a new record.
    /// </summary>
    public int[] OwnedPacks = new int[] { 1, 1, 1 };

    public bool Instagram { get; set; }

    public bool Twitter { get; set; }

    public bool Facebook { get; set; }


}
