// Plain stand-ins for the native popup plug-in (MNP preloader and MNPopup), written for this project:
// they print what the device would show, and a shown popup waits for the host to press one of its actions.
using System;
using System.Collections.Generic;
using System.Linq;

public static class MNP
{
    public static void ShowPreloader(string title, string message) { Console.WriteLine("[preloader] " + title + ": " + message); }
    public static void HidePreloader() { Console.WriteLine("[preloader] hidden"); }
}

public class MNPopup
{
    /// <summary>The popup on screen, until one of its actions is pressed.</summary>
    public static MNPopup shown;

    readonly string title, message;
    readonly List<KeyValuePair<string, Action>> actions = new List<KeyValuePair<string, Action>>();
    readonly List<Action> dismissListeners = new List<Action>();

    public MNPopup(string title, string message) { this.title = title; this.message = message; }

    public void AddAction(string name, Action action) { actions.Add(new KeyValuePair<string, Action>(name, action)); }
    public void AddDismissListener(Action listener) { dismissListeners.Add(listener); }

    public void Show()
    {
        shown = this;
        Console.WriteLine("[popup] " + title + ": " + message + " " + string.Join(" ", actions.Select(a => "[" + a.Key + "]")));
    }

    /// <summary>Presses an action of the popup on screen: it runs, then the dismiss listeners. False when there is no such action.</summary>
    public static bool Press(string name)
    {
        MNPopup popup = shown;
        if (popup == null || !popup.actions.Any(a => a.Key == name)) return false;
        shown = null;
        popup.actions.First(a => a.Key == name).Value();
        foreach (Action listener in popup.dismissListeners) listener();
        return true;
    }
}
