/*
 * Builds one grid row per entry in Levels.LevelList at Start and keeps the rows in a list in the
 * same order, so OpenLevels can recolor them by index. Both states use the same mark sprite, and
 * only its color differs: lime green when complete, red otherwise. CompleteLevel marks the
 * matching level, pays its rewards, saves, and slides a notice banner in for four seconds. The
 * static methods reach the scene object through instance, which is only set once Start has run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    public static LevelManager instance;

    public GameObject levelWindow;

    public GameObject levelPrefab;

    public GameObject levelNotice;

    public UIGrid levelGrid;

    List<GameObject> levelPrefabsList = new List<GameObject>();

    private void Start()
    {
        instance = this;

       
        // SetLevels runs before Load, and any exception from Load is swallowed, so rows are built
        // from whatever LevelList holds at that point.
        Levels.SetLevels();
        try
        {
            Levels.Load();
        }
        catch
        {
        }
        
        for (int i = 0; i < Levels.LevelList.Count; i++)
        {
            // Each row prefab needs at least three children in this order: the level number label,
            // the reward label and the completion sprite.
            GameObject gmPrefab = NGUITools.AddChild(levelGrid.gameObject, levelPrefab);
            gmPrefab.name = "" + Levels.LevelList[i].LevelInteger;

            gmPrefab.transform.GetChild(0).GetComponent<UILabel>().text = "" + Levels.LevelList[i].LevelInteger;
            gmPrefab.transform.GetChild(1).GetComponent<UILabel>().text = Levels.LevelList[i].LevelReward;

            if (Levels.LevelList[i].LevelCompleted)
            {
                gmPrefab.transform.GetChild(2).GetComponent<UISprite>().spriteName = "checked";
                gmPrefab.transform.GetChild(2).GetComponent<UISprite>().color = Helper.instance.HexToColor("BEFF09");
            }
            else
            {
                gmPrefab.transform.GetChild(2).GetComponent<UISprite>().spriteName = "checked";
                gmPrefab.transform.GetChild(2).GetComponent<UISprite>().color = Color.red;
            }
           
                // The list position must equal the LevelList position, since OpenLevels finds each
                // row by index.
                levelPrefabsList.Add(gmPrefab);
        }



        levelGrid.Reposition();

    }

    public void OpenLevels()
    {

        levelGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        TweenScale.Begin(levelWindow, 0.2f, Vector3.one);
        levelGrid.Reposition();

        // If LevelList holds more entries than rows were built, the index throws and the catch
        // stops recoloring at that row.
        try
        {
            for (int i = 0; i < Levels.LevelList.Count; i++)
            {
                if (Levels.LevelList[i].LevelCompleted)
                {
                    levelPrefabsList[i].transform.GetChild(2).GetComponent<UISprite>().spriteName = "checked";
                    levelPrefabsList[i].transform.GetChild(2).GetComponent<UISprite>().color = Helper.instance.HexToColor("BEFF09");
                }
                else
                {
                    levelPrefabsList[i].transform.GetChild(2).GetComponent<UISprite>().spriteName = "checked";
                    levelPrefabsList[i].transform.GetChild(2).GetComponent<UISprite>().color = Color.red;
                }
            }
        }
        catch
        {

        }

    }

    /// <summary>
    /// The float is truncated before matching, so 3.9 completes level 3. Only the first match is
    /// handled, and an unmatched number does nothing. A level that is already complete still
    /// matches and pays again.
    /// </summary>
    public static void CompleteLevel(float levelNumber)
    {
        for (int i = 0; i < Levels.LevelList.Count; i++)
        {
            if (Levels.LevelList[i].LevelInteger.Equals((int)levelNumber))
            {
                Levels.LevelList[i].LevelCompleted = true;
               
                // Rewards are applied and the player is saved inside NoticeUserLevelUp before the
                // level list itself is saved.
                NoticeUserLevelUp(Levels.LevelList[i]);
                Levels.Save();
              
                break;
            }
        }
    }

    static void NoticeUserLevelUp(Level levelGranted)
    {
        instance.levelNotice.transform.GetChild(1).GetComponent<UILabel>().text = levelGranted.LevelReward;
        PlayerManager.instance.p.Gold += levelGranted.LevelRewardCoins;

        // A pack reward needs a non-zero count and a name other than the literal "NULL". Known
        // names add to OwnedPacks slots 2, 1 or 0, while any other name grants no pack, though the
        // gold is still paid.
        if (levelGranted.LevelRewardPackCount != 0 && !levelGranted.LevelRewardPack.Equals("NULL"))
        {
            if (levelGranted.LevelRewardPack.Equals("Pelbenor_Icon_Pack"))
            {
                PlayerManager.instance.p.OwnedPacks[2] += levelGranted.LevelRewardPackCount;
            }
            else if (levelGranted.LevelRewardPack.Equals("Icon_Pack"))
            {
                PlayerManager.instance.p.OwnedPacks[1] += levelGranted.LevelRewardPackCount;
            }
            else if (levelGranted.LevelRewardPack.Equals("Rare_Players_Pack"))
            {
                PlayerManager.instance.p.OwnedPacks[0] += levelGranted.LevelRewardPackCount;
            }
        }

        // Static methods cannot start coroutines on their own, so this one runs on the scene
        // instance.
        instance.StartCoroutine(LevelTween(4f));
        PlayerManager.instance.Save();
        UIManager.instance.UpdateCoinsHUD();
    }

    static IEnumerator LevelTween(float showTime)
    {
        // Slides the banner to y 341 over 0.2 seconds, holds it for showTime, then slides it back
        // to y 395.8. Overlapping calls run their own tweens, so an earlier call can hide a later
        // notice early.
        TweenPosition.Begin(instance.levelNotice, 0.2f, new Vector3(0f, 341f, 0f));
        yield return new WaitForSeconds(showTime);
        TweenPosition.Begin(instance.levelNotice, 0.2f, new Vector3(0f, 395.8f, 0f));
    }
}
