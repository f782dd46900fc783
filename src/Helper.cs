/*
 * Shared color and name helpers, reached through a static instance that Start sets, plus a static
 * screen-size calculation. Both color pickers map a card-type string to a fixed six-digit hex code
 * and turn it into a Color through HexToColor, so they need a Helper to have run Start first. Any
 * unlisted type falls back to the same dark grey.
 */
using UnityEngine;
using System.Globalization;

public class Helper : MonoBehaviour
{
    public static Helper instance;

    public TweenPosition _slider;
    public TweenPosition _sliderReverser;

    void Start()
    {
        instance = this;
    }

    /// <summary>
    /// Divides pixel sizes by dots per inch to get inches, then takes the diagonal: 1080x1920 at
    /// 480 dpi gives 2.25 by 4 inches, about 4.59 diagonal. A dpi of 0 yields infinity.
    /// </summary>
    public static float DeviceDiagonalSizeInInches()
    {
        float screenWidth = Screen.width / Screen.dpi;
        float screenHeight = Screen.height / Screen.dpi;
        float diagonalInches = Mathf.Sqrt(Mathf.Pow(screenWidth, 2) + Mathf.Pow(screenHeight, 2));

        Debug.Log("Getting device inches: " + diagonalInches);

        return diagonalInches;
    }


    /// <summary>
    /// Only three card types get their own color here. Any other string, including null, gets the
    /// default grey.
    /// </summary>
    public Color RatingPositionColor(string card_type)
    {
        Color myColor = new Color();
        if (card_type == "OTW")
        {
            myColor = instance.HexToColor("f2df93");
        }

        else if (card_type == "SBC")
        {
            myColor = instance.HexToColor("d7e9f3");
        }
        else if (card_type == "Scream")
        {
            myColor = instance.HexToColor("ff7b29");
        }

        else
        {
            myColor = instance.HexToColor("434343");
        }
        return myColor;
    }

    /// <summary>
    /// Unlike RatingPositionColor, "Gold Inform" shares the OTW color, "Hero" has its own color,
    /// and "Scream" draws the name in black rather than orange.
    /// </summary>
    public Color NameColor(string card_type)
    {
        Color myColor = new Color();
        if (card_type == "Gold Inform" || card_type == "OTW")
        {
            myColor = instance.HexToColor("f2df93");
        }
        else if (card_type == "Hero")
        {
            myColor = instance.HexToColor("8a7caf");
        }
        else if (card_type == "SBC")
        {
            myColor = instance.HexToColor("d7e9f3");
        }
        else if (card_type == "Scream")
        {

            myColor = instance.HexToColor("000000");
        }
        else
        {
            myColor = instance.HexToColor("434343");
        }

        return myColor;
    }

    /// <summary>
    /// The loop overwrites the result on every word, so it returns the last space-separated word:
    /// "Alpha Beta Gamma" gives "Gamma". A trailing space gives an empty string, because Split
    /// keeps empty entries.
    /// </summary>
    public string CorrectLastName(RoundData inputData)
    {
        string[] nameWords = inputData.Name.Split(' ');
        string nameString = string.Empty;

        for (int i = 0; i < nameWords.Length; i++)
        {
            if (nameWords[i] == null)
            {
                nameString = nameWords[0];
                break;
            }
            else
            {
                nameString = nameWords[i];
            }


        }
        return nameString;
    }

    /// <summary>
    /// Reads three two-character hex pairs as red, green and blue with full alpha, so "f2df93"
    /// gives 242, 223, 147. Fewer than six characters or any non-hex character throws, and a
    /// leading '#' is not skipped.
    /// </summary>
    public Color HexToColor(string hex)
    {
        byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
        return new Color32(r, g, b, 255);

    }
}
