using UnityEngine;

/// <summary>
/// Attaching this script to a popup list will allow you to change the selection between different languages.
/// </summary>

[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
  UIPopupList mList;

  /// <summary>
  /// Fills the list in Awake so it holds the languages before the change handler is attached in
  /// Start.
  /// </summary>
  void Awake() { mList = GetComponent<UIPopupList>(); Refresh(); }
  void Start() { EventDelegate.Add(mList.onChange, () => { Localization.language = UIPopupList.current.value; }); }

  /// <summary>
  /// Refresh the list of available languages.
  /// </summary>

  public void Refresh ()
  {
    if (mList != null && Localization.knownLanguages != null)
    {
    mList.Clear();
    for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i) mList.items.Add(Localization.knownLanguages[i]);
      // Set after the items so the shown selection matches the current language.
      mList.value = Localization.language;
    }
  }
}
