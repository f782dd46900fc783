using UnityEngine;

/// <summary>
/// Holds the leaderboard ID for the iOS build.
/// </summary>
public static class Fut18PackOpener
{
    //Must equal the value of the Leaderboard ID key in the iOS Google Play On Developer Console.
    public const string leaderboard_best_pack               = "LEADERBOARD_ID_PLACEHOLDER";
}
