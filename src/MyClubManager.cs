/*
 * Fills a club profile screen with the player's stats and card-collection progress and animates
 * each part into view. MyClub starts GetMyClub, which blanks every element through ResetStats and
 * then schedules delayed fade and scale tweens and counter coroutines, so sections appear in a
 * staggered order. Player data comes from PlayerManager.instance.p, the full card catalog from
 * PlayerGenerator.instance.allRoundData, and owned cards from SaveLoadCards.instance.cardToSave,
 * de-duplicated by Id. Collection progress is found by grouping and counting cards by Card_Type
 * and by Club.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

public class MyClubManager : MonoBehaviour
{

  /// <summary>
  /// Assigned in Start, so it stays null until this component's Start has run.
  /// </summary>
  public static MyClubManager instance;
  /// <summary>
  /// Section panels that GetMyClub fades and scales in; each needs a UISprite, since ResetStats
  /// reads one from each for its alpha.
  /// </summary>
  public GameObject General, Level, Multiplayer, Cards, Colection;
  public UISprite Profile_Pic_Slider, Profile_Pic_My_Club;
  /// <summary>
  /// empty receives the text of counter calls that only need to drive a fill sprite.
  /// </summary>
  public UILabel Profile_Name_Label, Profile_Name_Label_My_Club, Date_Registered_Label, lvl_label, xp_label, Wins_Label, Streak_Label, Special_label, Gold_label, Silver_Label, club_label, cards_label, overall_label, empty;
  /// <summary>
  /// empty_sprite receives the fill of counter calls that only need to drive a label.
  /// </summary>
  public UISprite lvl_fill, xp_fill, lvl_sprite, xp_sprite, Special_Fill, Gold_Fill, Silver_Fill, Special_Sprite, Gold_Sprite, Silver_Sprite, overall_fill, overall_sprite, empty_sprite;

  void Start()
  {

    instance = this;
  }

  public void Get_Slider_Information()
  {
    // The club id is used directly as the sprite name.
    Profile_Pic_Slider.spriteName = PlayerManager.instance.p.Club_Id;
    Profile_Name_Label.text = PlayerManager.instance.p.Player_Name;
  }

  /// <summary>
  /// Puts every animated element in its start state (scale 2, alpha 0, fill 0, empty text), so the
  /// tweens shrink in from double size and the counters start from blank.
  /// </summary>
  void ResetStats()
  {
    General.transform.localScale = Vector3.one * 2f;
    Level.transform.localScale = Vector3.one * 2f;
    Multiplayer.transform.localScale = Vector3.one * 2f;
    Cards.transform.localScale = Vector3.one * 2f;
    Colection.transform.localScale = Vector3.one * 2f;
    General.GetComponent<UISprite>().alpha = 0f;
    Level.GetComponent<UISprite>().alpha = 0f;
    Multiplayer.GetComponent<UISprite>().alpha = 0f;
    Cards.GetComponent<UISprite>().alpha = 0f;
    Colection.GetComponent<UISprite>().alpha = 0f;
    Profile_Pic_My_Club.transform.localScale = Vector3.one * 2f;
    Profile_Name_Label_My_Club.transform.localScale = Vector3.one * 2f;
    Date_Registered_Label.transform.localScale = Vector3.one * 2f;
    Profile_Pic_My_Club.alpha = 0f;
    Profile_Name_Label_My_Club.alpha = 0f;
    Date_Registered_Label.alpha = 0f;
    lvl_fill.fillAmount = 0f; xp_fill.fillAmount = 0f;
    lvl_sprite.fillAmount = 0f; xp_sprite.fillAmount = 0f;
    lvl_label.text = string.Empty;
    xp_label.gameObject.transform.localScale = Vector3.one * 2f;
    xp_label.alpha = 0f;
    Wins_Label.text = string.Empty;
    Streak_Label.text = string.Empty;
    Special_label.text = string.Empty;
    Gold_label.text = string.Empty;
    Silver_Label.text = string.Empty;
    Special_Fill.fillAmount = 0f; Gold_Fill.fillAmount = 0f; Silver_Fill.fillAmount = 0f;
    Special_Sprite.fillAmount = 0f; Gold_Sprite.fillAmount = 0f; Silver_Sprite.fillAmount = 0f;
    overall_sprite.fillAmount = 0f;
    overall_fill.fillAmount = 0f;
    cards_label.text = string.Empty;
    club_label.text = string.Empty;
    overall_label.text = string.Empty;
  }
  public void MyClub()
  {
    // Each call runs the whole reveal again from the reset state.
    StartCoroutine("GetMyClub");
  }

  /// <summary>
  /// Panel reveals start at 0, 0.5, 1.5, 2.5 and 3.5 seconds; the counter groups wait 1, 2, 3 and 4
  /// seconds, matching the Level, Multiplayer, Cards and Collection panels.
  /// </summary>
  IEnumerator GetMyClub()
  {
    ResetStats();
    StartCoroutine(Tweener(General, 0.2f, 1f, 0f));
    StartCoroutine(Tweener(Level, 0.2f, 1f, 0.5f));
    StartCoroutine(Tweener(Multiplayer, 0.2f, 1f, 1.5f));
    StartCoroutine(Tweener(Cards, 0.2f, 1f, 2.5f));
    StartCoroutine(Tweener(Colection, 0.2f, 1f, 3.5f));
    StartCoroutine(TweenerScale(General, 0.4f, Vector3.one, 0f));
    StartCoroutine(TweenerScale(Level, 0.4f, Vector3.one, 0.5f));
    StartCoroutine(TweenerScale(Multiplayer, 0.4f, Vector3.one, 1.5f));
    StartCoroutine(TweenerScale(Cards, 0.4f, Vector3.one, 2.5f));
    StartCoroutine(TweenerScale(Colection, 0.4f, Vector3.one, 3.5f));
    // Profile fields are filled only after the General panel has begun to appear.
    yield return new WaitForSeconds(0.5f);
    Profile_Pic_My_Club.spriteName = PlayerManager.instance.p.Club_Id;
    Profile_Name_Label_My_Club.text = PlayerManager.instance.p.Player_Name;
    Date_Registered_Label.text = PlayerManager.instance.p.Date_Registered;
    TweenScale.Begin(Profile_Pic_My_Club.gameObject, 0.5f, Vector3.one);
    TweenScale.Begin(Profile_Name_Label_My_Club.gameObject, 0.5f, Vector3.one);
    TweenScale.Begin(Date_Registered_Label.gameObject, 0.5f, Vector3.one);
    TweenAlpha.Begin(Profile_Pic_My_Club.gameObject, 0.5f, 1f, 0f);
    TweenAlpha.Begin(Profile_Name_Label_My_Club.gameObject, 0.5f, 1f, 0f);
    TweenAlpha.Begin(Date_Registered_Label.gameObject, 0.5f, 1f, 0f);
    // Level as a percentage of _maxLevel minus one: level 5 with _maxLevel 11 gives 5 / 10 * 100 =
    // 50, so lvl_fill ends at 0.5.
    StartCoroutine(SetScoreAnimation(PlayerManager.instance.p.Level/ (PlayerManager.instance._maxLevel-1f) * 100, string.Empty, empty, lvl_fill, 1f, 1f, 0f));
    StartCoroutine(SetScoreAnimation(PlayerManager.instance.p.XP / PlayerManager.instance.p.RequieredXP * 100, string.Empty, empty, xp_fill, 1f, 1f, 0f));
    StartCoroutine(SetScoreAnimation(PlayerManager.instance.p.Level, "LVL \n", lvl_label, empty_sprite, 1f, 1f, 0f));
    // A target of 100 fills the sprite completely, drawing the full background track behind the
    // partial fill.
    StartCoroutine(SetScoreAnimation(100, string.Empty, empty, lvl_sprite, 1f, 1f, 0f));
    StartCoroutine(SetScoreAnimation(100, string.Empty, empty, xp_sprite, 1f, 1f, 0f));
    var xp_label_scale = TweenScale.Begin(xp_label.gameObject, 0.3f, Vector3.one);
    // The delay is set on the tweener that Begin returns, so the XP label appears together with
    // the one-second level counters.
    xp_label_scale.delay = 1.0f;
    var xp_label_alpha = TweenAlpha.Begin(xp_label.gameObject, 0.3f, 1f, 0f);
    xp_label_alpha.delay = 1.0f;

    StartCoroutine(SetScoreAnimation(PlayerManager.instance.p.Completed_Trades, string.Empty, empty, empty_sprite, 2f, 1f, 0f));
    // Streak_Label shows Completed_Trades and Wins_Label shows Entered_Trades.
    StartCoroutine(SetScoreAnimation(PlayerManager.instance.p.Completed_Trades, string.Empty, Streak_Label, empty_sprite, 2f, 1f, 0f));
    StartCoroutine(SetScoreAnimation(PlayerManager.instance.p.Entered_Trades, string.Empty, Wins_Label, empty_sprite, 2f, 1f, 0f));

    float _icon_count, _gold_count, _silver_count;
    float _icon_count_g, _gold_count_g, _silver_count_g;

    _icon_count = ReturnCardCount("Icon", 0, PlayerGenerator.instance.allRoundData.ToList());
    _gold_count = ReturnCardCount("Gold", 0, PlayerGenerator.instance.allRoundData.ToList());
    _silver_count = ReturnCardCount("Silver", 0, PlayerGenerator.instance.allRoundData.ToList());

    // Owned cards are grouped by Id and only the first of each group is kept, so duplicates count
    // once; the result is the owned share of the catalog for that type.
    _icon_count_g = ReturnCardCount("Icon", 0, SaveLoadCards.instance.cardToSave.GroupBy(x => x.Id).Select(r => r.First()).ToList()) / _icon_count;
    _gold_count_g = ReturnCardCount("Gold", 0, SaveLoadCards.instance.cardToSave.GroupBy(x => x.Id).Select(r => r.First()).ToList()) / _gold_count;
    _silver_count_g = ReturnCardCount("Silver", 0, SaveLoadCards.instance.cardToSave.GroupBy(x => x.Id).Select(r => r.First()).ToList()) / _silver_count;

    // Example: 3 distinct owned Gold cards out of 12 in the catalog give 0.25, rounded to 25,
    // shown as "GOLD" then "25 %" with Gold_Fill at 0.25.
    StartCoroutine(SetScoreAnimation(Mathf.Round(_icon_count_g * 100f), "ICON \n", Special_label, Special_Fill, 3f, 1f, 0f, " %"));
    StartCoroutine(SetScoreAnimation(Mathf.Round(_gold_count_g * 100f), "GOLD \n", Gold_label, Gold_Fill, 3f, 1f, 0f, " %"));
    StartCoroutine(SetScoreAnimation(Mathf.Round(_silver_count_g * 100f), "SILVER \n", Silver_Label, Silver_Fill, 3f, 1f, 0f, " %"));

    StartCoroutine(SetScoreAnimation(100, string.Empty, empty, Special_Sprite, 3f, 1f, 0f));
    StartCoroutine(SetScoreAnimation(100, string.Empty, empty, Gold_Sprite, 3f, 1f, 0f));
    StartCoroutine(SetScoreAnimation(100, string.Empty, empty, Silver_Sprite, 3f, 1f, 0f));

    List<RoundData> _temp = SaveLoadCards.instance.cardToSave.GroupBy(x => x.Id).Select(r => r.First()).ToList();
    // The cast makes this a float division: 30 distinct owned cards out of 120 give 0.25 rather
    // than integer 0.
    float _overallValue = (float)_temp.Count / PlayerGenerator.instance.allRoundData.Length;

    StartCoroutine(SetScoreAnimation(100, string.Empty, empty, overall_sprite, 4f, 1f, 0f));
    StartCoroutine(SetScoreAnimation(Mathf.Round(_overallValue * 100f), string.Empty, overall_label, empty_sprite, 4f, 1f, 0f, "%"));
    StartCoroutine(SetScoreAnimation(Mathf.Round(_overallValue * 100f), string.Empty, empty, overall_fill, 4f, 1f, 0f));
    // Number of clubs, and below of card types, whose whole catalog set is owned.
    StartCoroutine(SetScoreAnimation(CompletedClubs(_temp, 0), string.Empty, club_label, empty_sprite, 4f, 1f, 0f));
    StartCoroutine(SetScoreAnimation(CompletedCards(_temp, 0), string.Empty, cards_label, empty_sprite, 4f, 1f, 0f));
  }

  /// <summary>
  /// The count argument is overwritten with 0; matching uses string.Equals, so it is exact and
  /// case-sensitive.
  /// </summary>
  float ReturnCardCount(string card_type, float count, List<RoundData> data)
  {
    count = 0;
    foreach (var item in data)
    {
      if (item.Card_Type.Equals(card_type))
        count++;
    }
    return count;
  }

  /// <summary>
  /// Groups owned cards and the catalog by Club and counts the clubs where both groups have the
  /// same size.
  /// </summary>
  int CompletedClubs(List<RoundData> data, int Cards_Completed)
  {
    List<List<RoundData>> _n_data = this.Seperat(data);
    List<List<RoundData>> _m_data = this.Seperat(PlayerGenerator.instance.allRoundData.ToList());
    Cards_Completed = 0;
    for (var m = 0; m < _n_data.Count; m++)
    {
      for (var n = 0; n < _m_data.Count; n++)
      {
        // Each club key occurs once per list, so each club adds at most 1: owning 4 distinct cards
        // of a 4-card club counts it, owning 3 does not.
        if (_n_data[m].Count.Equals(_m_data[n].Count) && _n_data[m][0].Club.Equals(_m_data[n][0].Club))
        {
          Cards_Completed++;
        }
      }
    }
    return Cards_Completed;
  }

  /// <summary>
  /// Same comparison as CompletedClubs, grouped by Card_Type instead of Club.
  /// </summary>
  int CompletedCards(List<RoundData> data, int Cards_Completed)
  {
    List<List<RoundData>> _n_data = this.SeperatCards(data);
    List<List<RoundData>> _m_data = this.SeperatCards(PlayerGenerator.instance.allRoundData.ToList());
    Cards_Completed = 0;
    for (var m = 0; m < _n_data.Count; m++)
    {
      for (var n = 0; n < _m_data.Count; n++)
      {
        if (_n_data[m].Count.Equals(_m_data[n].Count) && _n_data[m][0].Card_Type.Equals(_m_data[n][0].Card_Type))
        {
          Cards_Completed++;
        }
      }
    }
    return Cards_Completed;
  }
  /// <summary>
  /// Returns one list per distinct Club, ordered by club name; every group has at least one card,
  /// so index 0 always exists.
  /// </summary>
  public List<List<RoundData>> Seperat(List<RoundData> source)
  {
    return
    (from s in source
     group s by s.Club into g
     orderby g.Key
     select g).ToList<IGrouping<string, RoundData>>().
        Select(g => g.ToList()).ToList<List<RoundData>>();
  }

  public List<List<RoundData>> SeperatCards(List<RoundData> source)
  {
    return
    (from s in source
     group s by s.Card_Type into g
     orderby g.Key
     select g).ToList<IGrouping<string, RoundData>>().
        Select(g => g.ToList()).ToList<List<RoundData>>();
  }

  /// <summary>
  /// Waits waitTime seconds, then counts totalScore up to targetScore one step per frame, writing
  /// the prefix, value and suffix to text and value / 100 / divider to spriteToFill.
  /// </summary>
  IEnumerator SetScoreAnimation(float targetScore, string type_of_text, UILabel text, UISprite spriteToFill, float waitTime, float divider, float totalScore, string extra = "")
  {
    yield return new WaitForSeconds(waitTime);
    // A zero target skips the loop, so the label is written here to show 0 instead of staying
    // empty.
    if (targetScore == 0)
    {
      text.text = type_of_text + "0" + extra;                                                            // for anim on start
    }
    while (totalScore < targetScore)
    {
      // With a nonzero smoothDeltaTime this adds 2 per frame regardless of frame time: target 37
      // goes 2, 4 … 36, then clamps to 37 after 19 frames.
      totalScore += Time.smoothDeltaTime / Time.smoothDeltaTime + 1f;
      totalScore = Mathf.Clamp(totalScore, 0, targetScore);
      text.text = type_of_text + totalScore.ToString() + extra;
      // With divider 1, a score of 50 gives fillAmount 0.5.
      spriteToFill.fillAmount = totalScore / 100f / divider;
      yield return null;
    }
  }

  /// <summary>
  /// Starts an alpha tween toward alpha over duriation seconds after waittime seconds.
  /// </summary>
  IEnumerator Tweener(GameObject obj, float duriation, float alpha, float waittime)
  {
    yield return new WaitForSeconds(waittime);
    TweenAlpha.Begin(obj, duriation, alpha, 0f);
  }

  /// <summary>
  /// Starts a scale tween toward size over duriation seconds after waittime seconds.
  /// </summary>
  IEnumerator TweenerScale(GameObject obj, float duriation, Vector3 size, float waittime)
  {
    yield return new WaitForSeconds(waittime);
    TweenScale.Begin(obj, duriation, size);
  }
}
