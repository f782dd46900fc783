/*
 * Builds a fixed table of level rewards in one static list and stores it as XML in the app's
 * persistent data folder. SetLevels clears and refills the list. Save writes it to
 * data_levels.txt, and Load replaces the list with what that file holds, including each
 * LevelCompleted flag. All callers share the one static LevelList, so a Load overwrites a freshly
 * built table and a SetLevels throws away loaded progress. Load needs the file to exist, because
 * StreamReader throws FileNotFoundException when it is missing.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Xml.Serialization;

public class Levels
{
    /// <summary>
    /// Load assigns a new list to this field instead of filling the old one, so any code still
    /// holding the previous list reference keeps seeing the old contents.
    /// </summary>
    public static List<Level> LevelList = new List<Level>();

    /// <summary>
    /// Fills LevelList with the level table, replacing whatever it held.
    /// </summary>
    public static void SetLevels()
    {
        // Clearing first means calling SetLevels twice rebuilds the table instead of adding a
        // second copy of every level.
        LevelList.Clear();
        var Level2 = new Level();
        Level2.LevelInteger = 2;
        Level2.LevelRewardCoins = 5000;
        Level2.LevelRewardPackCount = 0;
        // A level without a pack stores the literal text "NULL" with a pack count of 0, not a null
        // reference, so the XML file holds that text as it is.
        Level2.LevelRewardPack = "NULL";
        // ToString("N0") adds group separators and drops decimals, so 5000 becomes "5,000" under
        // an English culture; the separator follows the current culture.
        Level2.LevelReward = "YOU WILL BE REWRADED  " + Level2.LevelRewardCoins.ToString("N0") + " COINS";
        Level2.LevelCompleted = false;
        LevelList.Add(Level2);

		var Level3 = new Level ();
		Level3.LevelInteger = 3;
		Level3.LevelRewardCoins = 7500;
		Level3.LevelRewardPackCount = 0;
		Level3.LevelRewardPack = "NULL";
		Level3.LevelReward = "YOU WILL BE REWRADED  " + Level3.LevelRewardCoins.ToString("N0") + " COINS";
		Level3.LevelCompleted = false;
		LevelList.Add (Level3);

		var Level4 = new Level ();
		Level4.LevelInteger = 4;
		Level4.LevelRewardCoins = 10000;
		Level4.LevelRewardPackCount = 0;
		Level4.LevelRewardPack = "NULL";
		Level4.LevelReward = "YOU WILL BE REWRADED  " + Level4.LevelRewardCoins.ToString("N0") + " Coins";
		Level4.LevelCompleted = false;
		LevelList.Add (Level4);

		var Level5 = new Level ();
		Level5.LevelInteger = 5;
		Level5.LevelRewardCoins = 25000;
		Level5.LevelRewardPackCount = 1;
		Level5.LevelRewardPack = "Rare_Players_Pack";
		Level5.LevelReward = "YOU WILL BE REWRADED ONE RARE PLAYERS PACK & " + Level5.LevelRewardCoins.ToString("N0") + " COINS";
		Level5.LevelCompleted = false;
		LevelList.Add (Level5);

		// The table skips levels 6 and 8, as it skips others below 21, so a lookup must match
		// LevelInteger and can't use a list index.
		var Level7 = new Level ();
		Level7.LevelInteger = 7;
		Level7.LevelRewardCoins = 50000;
		Level7.LevelRewardPackCount = 0;
		Level7.LevelRewardPack = "NULL";
		Level7.LevelReward = "YOU WILL BE REWRADED " + Level7.LevelRewardCoins.ToString("N0") + " COINS";
		Level7.LevelCompleted = false;
		LevelList.Add (Level7);

		var Level9 = new Level ();
		Level9.LevelInteger = 9;
		Level9.LevelRewardCoins = 75000;
		Level9.LevelRewardPackCount = 0;
		Level9.LevelRewardPack = "NULL";
		Level9.LevelReward = "YOU WILL BE REWRADED " + Level9.LevelRewardCoins.ToString("N0") + " COINS";
		Level9.LevelCompleted = false;
		LevelList.Add (Level9);

		var Level10 = new Level ();
		Level10.LevelInteger = 10;
		Level10.LevelRewardCoins = 100000;
		Level10.LevelRewardPackCount = 1;
		Level10.LevelRewardPack = "Icon_Pack";
		Level10.LevelReward = "YOU WILL BE REWRADED ONE ICON PACK & " + Level10.LevelRewardCoins.ToString("N0") + " COINS";
		Level10.LevelCompleted = false;
		LevelList.Add (Level10);

		var Level12 = new Level ();
		Level12.LevelInteger = 12;
		Level12.LevelRewardCoins = 120000;
		Level12.LevelRewardPackCount = 1;
		Level12.LevelRewardPack = "Pelbenor_Icon_Pack";
		Level12.LevelReward = "YOU WILL BE REWRADED ONE PELBENOR ICON PACK & " + Level12.LevelRewardCoins.ToString("N0") + " COINS";
		Level12.LevelCompleted = false;
		LevelList.Add (Level12);

		var Level15 = new Level ();
		Level15.LevelInteger = 15;
		Level15.LevelRewardCoins = 250000;
		// One pack name paired with a count: this level grants two of the same pack kind, and the
		// text spells out the number.
		Level15.LevelRewardPackCount = 2;
		Level15.LevelRewardPack = "Rare_Players_Pack";
		Level15.LevelReward = "YOU WILL BE REWRADED TWO RARE PLAYERS PACKS & " + Level15.LevelRewardCoins.ToString("N0") + " COINS";
		Level15.LevelCompleted = false;
		LevelList.Add (Level15);

		var Level17 = new Level ();
		Level17.LevelInteger = 17;
		Level17.LevelRewardCoins = 500000;
		Level17.LevelRewardPackCount = 2;
		Level17.LevelRewardPack = "Icon_Pack";
		Level17.LevelReward = "YOU WILL BE REWRADED TWO ICON PACKS & " + Level17.LevelRewardCoins.ToString("N0") + " COINS";
		Level17.LevelCompleted = false;
		LevelList.Add (Level17);

		var Level20 = new Level ();
		Level20.LevelInteger = 20;
		Level20.LevelRewardCoins = 1000000;
		Level20.LevelRewardPackCount = 3;
		Level20.LevelRewardPack = "Pelbenor_Icon_Pack";
		Level20.LevelReward = "YOU WILL BE REWRADED THREE PELBENOR ICON PACKS & " + Level20.LevelRewardCoins.ToString("N0") + " COINS";
		Level20.LevelCompleted = false;
		LevelList.Add (Level20);

        // From level 21 on, each reward text is a fixed caption plus the coin amount, and the coin
        // amounts start again low: 10,000 here after 1,000,000 at level 20.
        var Level21 = new Level();
        Level21.LevelInteger = 21;
        Level21.LevelRewardCoins = 10000;
        Level21.LevelRewardPackCount = 0;
        Level21.LevelRewardPack = "NULL";
        Level21.LevelReward = "RESTART, " + Level21.LevelRewardCoins.ToString("N0") + " COINS";
        Level21.LevelCompleted = false;
        LevelList.Add(Level21);

		var Level22 = new Level ();
		Level22.LevelInteger = 22;
		Level22.LevelRewardCoins = 15000;
		Level22.LevelRewardPackCount = 0;
		Level22.LevelRewardPack = "NULL";
		Level22.LevelReward = "PELBENOR GIVEAWAY, " + Level22.LevelRewardCoins.ToString("N0") + " COINS";
		Level22.LevelCompleted = false;
		LevelList.Add (Level22);

		var Level23 = new Level ();
		Level23.LevelInteger = 23;
		Level23.LevelRewardCoins = 25000;
		Level23.LevelRewardPackCount = 0;
		Level23.LevelRewardPack = "NULL";
		Level23.LevelReward = "GETTING STARTED, " + Level23.LevelRewardCoins.ToString("N0") + " COINS";
		Level23.LevelCompleted = false;
		LevelList.Add (Level23);

		var Level24 = new Level ();
		Level24.LevelInteger = 24;
		Level24.LevelRewardCoins = 50000;
		Level24.LevelRewardPackCount = 0;
		Level24.LevelRewardPack = "NULL";
		Level24.LevelReward = "YOU HAVE OPENED A LOT OF PACKS, " + Level24.LevelRewardCoins.ToString("N0") + " COINS";
		Level24.LevelCompleted = false;
		LevelList.Add (Level24);

		var Level25 = new Level ();
		Level25.LevelInteger = 25;
		Level25.LevelRewardCoins = 75000;
		Level25.LevelRewardPackCount = 0;
		Level25.LevelRewardPack = "NULL";
		Level25.LevelReward = "HALF WAY TO THE TOP, " + Level25.LevelRewardCoins.ToString("N0") + " COINS";
		Level25.LevelCompleted = false;
		LevelList.Add (Level25);

		var Level26 = new Level ();
		Level26.LevelInteger = 26;
		Level26.LevelRewardCoins = 80000;
		Level26.LevelRewardPackCount = 0;
		Level26.LevelRewardPack = "NULL";
		Level26.LevelReward = "SOON A MILLIONAIRE, " + Level26.LevelRewardCoins.ToString("N0") + " COINS";
		Level26.LevelCompleted = false;
		LevelList.Add (Level26);

		var Level27 = new Level ();
		Level27.LevelInteger = 27;
		Level27.LevelRewardCoins = 90000;
		Level27.LevelRewardPackCount = 0;
		Level27.LevelRewardPack = "NULL";
		Level27.LevelReward = "DO YOU WANT A SHOUTOUT ON INSTAGRAM?, " + Level27.LevelRewardCoins.ToString("N0") + " COINS";
		Level27.LevelCompleted = false;
		LevelList.Add (Level27);

		var Level28 = new Level ();
		Level28.LevelInteger = 28;
		Level28.LevelRewardCoins = 100000;
		Level28.LevelRewardPackCount = 0;
		Level28.LevelRewardPack = "NULL";
		// This text is written out in full rather than built from LevelRewardCoins, so changing
		// the coin value here leaves the text unchanged.
		Level28.LevelReward = "100.000 gift";
		Level28.LevelCompleted = false;
		LevelList.Add (Level28);

		var Level29 = new Level ();
		Level29.LevelInteger = 29;
		Level29.LevelRewardCoins = 150000;
		Level29.LevelRewardPackCount = 0;
		Level29.LevelRewardPack = "NULL";
		Level29.LevelReward = "GETTING CLOSER TO THE TOP, " + Level29.LevelRewardCoins.ToString("N0") + " COINS";
		Level29.LevelCompleted = false;
		LevelList.Add (Level29);

		var Level30 = new Level ();
		Level30.LevelInteger = 30;
		Level30.LevelRewardCoins = 250000;
		Level30.LevelRewardPackCount = 0;
		Level30.LevelRewardPack = "NULL";
		Level30.LevelReward = "FINAL ROUND, " + Level30.LevelRewardCoins.ToString("N0") + " COINS";
		Level30.LevelCompleted = false;
		LevelList.Add (Level30);
    }

    public static void Save()
    {
        // Passing Level as T makes the serializer's type List<Level>, which matches LevelList.
        Serialize<Level>(LevelList);
    }

    public static void Load()
    {
        // The whole list, LevelCompleted flags included, comes from the file. An unreadable or
        // malformed file throws here, and LevelList is left unchanged.
        LevelList = GenericDeSerialize<Level>();
    }

    /// <summary>
    /// The parameter is always a List&lt;Level&gt;, while the serializer is built for
    /// List&lt;T&gt;, so callers must pass Level as T for the types to match.
    /// </summary>
    public static void Serialize<T>(List<Level> list)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(List<T>));

        // The file ends in .txt but holds XML. Save and Load must use the same path string.
        string path = Application.persistentDataPath + "/data_levels.txt";
        // StreamWriter creates the file or truncates an existing one, so each Save replaces the
        // whole file.
        TextWriter writer = new StreamWriter(path);
        serializer.Serialize(writer, list);
        writer.Close();
    }

    public static List<T> GenericDeSerialize<T>()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(List<T>));

        string path = Application.persistentDataPath + "/data_levels.txt";

        // The using block disposes the reader even when Deserialize throws. A missing file throws
        // FileNotFoundException in the StreamReader constructor, before any parsing starts.
        using (TextReader reader = new StreamReader(path))
        {
            return (List<T>)serializer.Deserialize(reader);
        }
    }
}
