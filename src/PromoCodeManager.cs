/*
 * Keeps a list of redeemable codes in data_code.txt. On first run, when that file is missing, the
 * list is filled from a built-in table and saved. UseCode compares the typed text with each code.
 * An unredeemed match adds its coins to PlayerManager's gold, saves the player, refreshes the coin
 * HUD, marks the code used and saves the list. The Used flags live in the XML file, so while that
 * file is kept each code pays out only once.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;

[System.Serializable]
public class PromoCodeManager : MonoBehaviour 
{

    public UIInput inputField;
    /// <summary>
    /// Despite its name, this list holds every code, redeemed or not; the Used flag on each entry
    /// records redemption.
    /// </summary>
    public List<Code> usedCodes = new List<Code>();

	// Use this for initialization
	void Start () 
	{
		// This is the same file that Serialize and GenericDeSerialize reach by string
		// concatenation.
		if(File.Exists(Path.Combine(Application.persistentDataPath, "data_code.txt")))
        {
            Load();
        }
        else
        {
            // SetCodes appends to usedCodes. Save then creates the file, so every later start
            // takes the Load branch.
            SetCodes();
            Save();           
        }
		
		for(int i = 0; i < usedCodes.Count; i++)
		{
			Debug.Log(usedCodes[i].Used);
		}
	}

    public void UseCode()
    {
        // An empty string passes this check and simply matches no entry in the table.
        if(inputField.value != null)
        {
            for(int i = 0; i < usedCodes.Count; i++)
            {
                Debug.Log (usedCodes[i].Hex);
                // The comparison is exact and case-sensitive, so "ujvvpwhn" does not match
                // "UJVVPWHN".
                if(inputField.value == usedCodes[i].Hex)
                {
                    // A code that is already used ends the search without paying. Each text
                    // appears once in the table, so stopping at the first match skips nothing.
                    if(usedCodes[i].Used)
                    {
                        Debug.Log("Used Code");
                        break;
                    }
                    // Gold is added and saved through PlayerManager before the code is flagged and
                    // the code list is saved.
                    PlayerManager.instance.p.Gold += usedCodes[i].Coins;
                    PlayerManager.instance.Save();
                    UIManager.instance.UpdateCoinsHUD();
                    usedCodes[i].Used = true;
                    Save();
                    Debug.Log("Congratz, You received "+ usedCodes[i].Coins +" coins.");
                    break;
                } 
            }
        }          
    }
    
    #region Save & Load
    public void Save()
    {
        Serialize<Code>(usedCodes);
    }

    public void Load()
    { 
        usedCodes = GenericDeSerialize<Code>();
    }

    /// <summary>
    /// T must be Code so that the serializer's List&lt;T&gt; matches the List&lt;Code&gt; passed
    /// in.
    /// </summary>
    void Serialize<T>(List<Code> list)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(List<T>));

        string path = Application.persistentDataPath + "/data_code.txt";
        TextWriter writer = new StreamWriter(path);
        serializer.Serialize(writer, list);
        writer.Close();
    }

    List<T> GenericDeSerialize<T>()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(List<T>));

        string path = Application.persistentDataPath + "/data_code.txt";

        TextReader reader = new StreamReader(path);
        List<T> codes = (List<T>)serializer.Deserialize(reader);
        reader.Close();

        return codes;
    }    
    #endregion

    /// <summary>
    /// Seeds twelve codes: four worth 100,000, two worth 250,000, three worth 500,000, one worth
    /// 750,000 and two worth 1,000,000.
    /// </summary>
    void SetCodes()
    {
        var Code1  = new Code();
        Code1.Hex = "UJVVPWHN";
        Code1.Used = false;
        Code1.Coins = 100000;
        usedCodes.Add(Code1);

        var Code2 = new Code();
        Code2.Hex = "8YD5BLMF";
        Code2.Used = false;
        Code2.Coins = 100000;
        usedCodes.Add(Code2);

        var Code3 = new Code();
        Code3.Hex = "77GV8RUA";
        Code3.Used = false;
        Code3.Coins = 100000;
        usedCodes.Add(Code3);

        var Code4 = new Code();
        Code4.Hex = "H3AFJMAH";
        Code4.Used = false;
        Code4.Coins = 100000;
        usedCodes.Add(Code4);


        // 250000 Cash Code
        var Code5 = new Code();
        Code5.Hex = "B2GXZJYU";
        Code5.Used = false;
        // Code5 is added before its Coins is set. The list holds a reference to the same object,
        // so the later assignment still shows in the list.
        usedCodes.Add(Code5);
        Code5.Coins = 250000;

        var Code6 = new Code();
        Code6.Hex = "K26XUTVH";
        Code6.Used = false;
        Code6.Coins = 250000;
        usedCodes.Add(Code6);


        // 500000 Cash Code
        var Code7 = new Code();
        Code7.Hex = "LML5WPDT";
        Code7.Used = false;
        Code7.Coins = 500000;
        usedCodes.Add(Code7);

        var Code8 = new Code();
        Code8.Hex = "FQPP5R3M";
        Code8.Used = false;
        Code8.Coins = 500000;
        usedCodes.Add(Code8);

        var Code9 = new Code();
        Code9.Hex = "L9VSMLX3";
        Code9.Used = false;
        Code9.Coins = 500000;
        usedCodes.Add(Code9);


        // 750000 Cash Code
        var Code10 = new Code();
        Code10.Hex = "7FAKW5GW";
        Code10.Used = false;
        Code10.Coins = 750000;
        usedCodes.Add(Code10);


        // 1 000 000 Cash Code
        var Code11 = new Code();
        Code11.Hex = "CZ68GQHE";
        Code11.Used = false;
        Code11.Coins = 1000000;
        usedCodes.Add(Code11);

        var Code12 = new Code();
        Code12.Hex = "PPARZQ5P";
        Code12.Used = false;
        Code12.Coins = 1000000;
        usedCodes.Add(Code12);
    }
}
