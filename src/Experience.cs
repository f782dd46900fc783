/*
 * Computes level thresholds and XP gains and applies level-ups to PlayerManager's player record.
 */
using UnityEngine;

public class Experience {
    

    public static float exp_to_next_level { get; set; }
    public static float level { get; set; }


    public static float RequieredXP() {

        // Level is a float, so the cubic term keeps its fraction: level 1 needs 0.1 + 1 + 10 + 10
        // = 21.1.
        PlayerManager.instance.p.RequieredXP = PlayerManager.instance.p.Level * PlayerManager.instance.p.Level * PlayerManager.instance.p.Level / 10 + PlayerManager.instance.p.Level * PlayerManager.instance.p.Level + PlayerManager.instance.p.Level * 10 + 10;


        return PlayerManager.instance.p.RequieredXP;

    }

    public static float AddXP (float Pack_Rating) {

        return ((PlayerManager.instance.p.XP + 1 + Pack_Rating) / 10) * PlayerManager.instance.p.Level;
    }

    public static void LevelUP() {
        if (PlayerManager.instance.p.XP >= PlayerManager.instance.p.RequieredXP && PlayerManager.instance.p.Level < PlayerManager.instance._maxLevel)
        {
            PlayerManager.instance.p.Level += 1;
            LevelManager.CompleteLevel(PlayerManager.instance.p.Level);
            // The old threshold is read before RequieredXP() overwrites it, so the stored result
            // is old plus new, e.g. 21.1 + 34.8 when reaching level 2.
            PlayerManager.instance.p.RequieredXP += RequieredXP();
            PlayerManager.instance.p.XP = 0;
        }
        
    }
     
}
