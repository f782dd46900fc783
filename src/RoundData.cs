/*
 * Data shapes for card records. GameData wraps the array that JsonUtility fills from data.json,
 * and each RoundData is one card that is also written to the XML card save.
 */
using UnityEngine;

[System.Serializable]
public class GameData
{
    public RoundData[] allRoundData;
}

[System.Serializable]
public class RoundData
{
    public string Id;
    public string League;
    public string Club_Id;
    public string Name;
    public string Nationality;
    public string Club;
    public string Club_Position;
    public int Rating;
    public string Card_Type;
    /// <summary>
    /// Dups is the count of spare copies; selling lowers it and a quick sell sets it to 0.
    /// </summary>
    public int Dups;
    public float Price;

    /// <summary>
    /// Hidden fields are left out of the Inspector, but as public fields they are still serialized.
    /// </summary>
    [HideInInspector]
    public int Speed;
    [HideInInspector]
    public int Dribbling;
    [HideInInspector]
    public int Shot_Power;
    [HideInInspector]
    public int Stamina;
    [HideInInspector]
    public int Short_Pass;    
    [HideInInspector]
    public int Strength;
}
