/*
 * Holds the pack artwork assigned in the scene and maps a pack name to the texture to display,
 * with a singleton set in Awake for other scripts to call.
 */
using UnityEngine;
using System;



public class Packs : MonoBehaviour
{

    public static Packs instance;

    public Texture2D Gold_Pack_Regular;
    public Texture2D Gold_Pack_HigerTire;
    public Texture2D Icon_Pack;
    public Texture2D Special_Pack;
    public Texture2D TOTW_Pack;
    public Texture2D Pelbenor_Icon_Pack;



    void Awake()
    {
        instance = this;
    }


    public Texture2D SetPackTexture(string methodName)
    {


        // Matching is exact and case-sensitive, and a null name throws; several pack names share
        // one texture, and any unrecognised name falls through to the regular gold pack.
        if (methodName.Equals("Pelbenor_Icon_Pack") || methodName.Equals("Pelbenor_Special_Pack") || methodName.Equals("Pelbenor_Gold_Pack")) {
            return Pelbenor_Icon_Pack;
        } else if (methodName.Equals("Icon_Pack")) {
            return Icon_Pack;
        } else if (methodName.Equals("TOTW_Pack")) {
            return TOTW_Pack;
        } else if (methodName.Equals("Rare_Players_Pack") || methodName.Equals("Premium_Gold_Pack") || methodName.Equals("Rare_Gold_Pack")) {
            return Gold_Pack_HigerTire;
        } else if (methodName.Equals("Special_Pack")) {
            return Special_Pack;
        } else {
            return Gold_Pack_Regular;
        }


    }
}
