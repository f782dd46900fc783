using UnityEngine;

/// <summary>
/// Holds the leaderboard ID for the Android build.
/// </summary>
public static class Fut18PackOpenerAndroid
{
    //Must equal the value of the Leaderboard ID key in the Android Google Play On Developer Console.
    public const string leaderboard_best_pack               = "LEADERBOARD_ID_PLACEHOLDER";
}
