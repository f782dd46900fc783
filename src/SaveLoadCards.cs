using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Owns the player's card collection, saved as XML in data_cards_saved_pack_opener.txt.
/// </summary>
public class SaveLoadCards : MonoBehaviour
{
    public static SaveLoadCards instance;

	public UIGrid playerGrid;
    public int page_index;
    public int page_count;
	public List<GameObject> dataObjects = new List<GameObject> ();
	public List<RoundData> cardToSave = new List<RoundData>();

    private void Awake()
    {
        instance = this;

        // On first run the file is missing and the read throws; that exception is ignored and the
        // collection stays empty. A file that can't be read is copied aside before the error goes
        // on, so the next Save doesn't overwrite the only copy of the collection.
        try
        {
            cardToSave = GenericDeSerialize<RoundData>();
        }
        catch (FileNotFoundException)
        {
            
        }
        catch
        {
            string path = Application.persistentDataPath + "/data_cards_saved_pack_opener.txt";
            File.Copy(path, path + ".damaged", true);
            throw;
        }
    }

    #region XML Save/Load
    public void Save()
    {
        Serialize<RoundData>(cardToSave);
    }

    public void Load()
    {
        // Replaces cardToSave with new objects, so any RoundData reference taken from the old list
        // no longer points into the collection.
        cardToSave = GenericDeSerialize<RoundData>();
    }

    void Serialize<T>(List<RoundData> list)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(List<T>));

        string path = Application.persistentDataPath + "/data_cards_saved_pack_opener.txt";
        TextWriter writer = new StreamWriter(path);
        serializer.Serialize(writer, list);
        writer.Close();
    }

    List<T> GenericDeSerialize<T>()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(List<T>));

        string path = Application.persistentDataPath + "/data_cards_saved_pack_opener.txt";

        using (TextReader reader = new StreamReader(path))
        {
            return (List<T>)serializer.Deserialize(reader);
        }
    }
    #endregion
}
