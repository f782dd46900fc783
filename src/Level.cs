/*
 * Serializable record of one level: its number, reward text, gold and pack reward, and completion
 * state.
 */
using UnityEngine;

[System.Serializable]
public class Level
{
    public int LevelInteger;

    public string LevelReward;
    public int LevelRewardCoins;
    public int LevelRewardPackCount;
    public string LevelRewardPack;

    public bool LevelCompleted;

}
