/*
 * Turns one text command into the input a player would give, or prints the scene as text. Run
 * dispatches on the first word and ends with Engine.Step, so even an empty or unknown command
 * advances a frame. Find resolves a name path over Engine.Roots and prefers objects on screen. Tap
 * and Change pass the found component's delegate lists to Execute.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>The user's input, as taps and typing through NGUI would give it, and the screen as text.
/// Each command takes one frame.</summary>
public static class Commands
{
    public static void Run(string line)
    {
        // Only the first space splits: "type club_name Red Lions" gives "type", then the name
        // "club_name" and the text "Red Lions". Typed text keeps its spaces, but type and pick
        // names cannot hold any.
        string[] words = line.TrimEnd('\r').Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        string[] target = rest.Split(' ', 2);
        string text = target.Length > 1 ? target[1] : "";
        switch (words[0])
        {
            case "tap": Tap(rest); break;
            case "type": Change<UIInput>(target[0], text); break;
            case "pick": Change<UIPopupList>(target[0], text); break;
            case "press": if (!MNPopup.Press(rest)) Console.WriteLine("no popup with " + rest + " on screen"); break;
            case "wait": Engine.Advance(float.Parse(rest, CultureInfo.InvariantCulture)); break;
            case "show": Show(rest); break;
            case "": break;
            default: Console.WriteLine("commands: tap NAME, type NAME TEXT, pick NAME VALUE, press ACTION, wait SECONDS, show [NAME]"); break;
        }
        Engine.Step();
    }

    /// <summary>The first active object with that name, or that path of names joined by '/': one on screen first.</summary>
    public static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        // The first pass only descends through on-screen objects, so a visible match wins over a
        // scaled-to-zero or edge-on one anywhere in the tree.
        foreach (bool onScreen in new[] { true, false })
            foreach (GameObject root in Engine.Roots)
                if (Search(root.transform, names, onScreen) is GameObject found) return found;
        return null;
    }

    static GameObject Search(Transform t, string[] names, bool onScreen)
    {
        // An inactive object hides its whole subtree, because the search does not descend past it.
        if (!t.gameObject.activeSelf || onScreen && !OnScreen(t)) return null;
        Transform up = t;
        // Matches the path against the end of the ancestor chain: for "cards/header", t must be
        // named header and its parent cards. The chain need not reach a root.
        for (int i = names.Length - 1; i >= 0 && up != null && up.name == names[i]; i--, up = up.parent)
            if (i == 0) return t.gameObject;
        for (int i = 0; i < t.childCount; i++)
            if (Search(t.GetChild(i), names, onScreen) is GameObject found) return found;
        return null;
    }

    /// <summary>Active, not scaled to nothing and not turned edge-on.</summary>
    static bool OnScreen(Transform t)
    {
        float y = t.localRotation.eulerAngles.y;
        // eulerAngles.y lies in [0, 360). y=90 or y=270 gives |90-90|=0, which is edge-on and
        // false; y=0 gives 90, which is true.
        return t.gameObject.activeSelf && t.localScale.x != 0f && t.localScale.y != 0f && Math.Abs(Math.Abs(y - 180f) - 90f) > 1f;
    }

    static void Tap(string path)
    {
        GameObject go = Find(path);
        // Only a collider that is present but disabled blocks the tap; an object with no collider
        // is still tapped.
        BoxCollider collider = go == null ? null : go.GetComponent<BoxCollider>();
        if (go == null) Console.WriteLine("no active object called " + path);
        else if (collider != null && !collider.enabled) Console.WriteLine(path + " does not respond");
        else
        {
            // With both an enabled UIButton and an enabled UIEventTrigger, both click lists run,
            // the button's first.
            if (go.GetComponent<UIButton>() is UIButton button && button.enabled) Execute(button.onClick);
            if (go.GetComponent<UIEventTrigger>() is UIEventTrigger trigger && trigger.enabled) Execute(trigger.onClick);
        }
    }

    static void Change<T>(string path, string value) where T : MonoBehaviour
    {
        T field = Find(path) is GameObject go ? go.GetComponent<T>() : null;
        if (field == null) { Console.WriteLine("no active " + typeof(T).Name + " called " + path); return; }
        // current is set before onChange runs, so handlers can read the changed field through it.
        // It is not reset afterwards.
        if (field is UIInput input) { input.value = value; UIInput.current = input; Execute(input.onChange); }
        if (field is UIPopupList list) { list.value = value; UIPopupList.current = list; Execute(list.onChange); }
    }

    static void Execute(System.Collections.Generic.List<EventDelegate> list)
    {
        // Iterates a copy, so handlers may edit the list. A throwing handler is logged and the
        // rest still run.
        foreach (EventDelegate del in list.ToList())
        {
            try { del.Execute(); }
            catch (Exception e) { Engine.LogException(e); }
        }
    }

    static void Show(string path)
    {
        GameObject start = path.Length > 0 ? Find(path) : null;
        if (path.Length > 0 && start == null) Console.WriteLine("no active object called " + path);
        // An empty name, or one that is not found, prints every root.
        foreach (GameObject root in start != null ? new[] { start } : Engine.Roots.ToArray())
            Console.Write(Describe(root.transform, ""));
    }

    static string Describe(Transform t, string indent)
    {
        if (!t.gameObject.activeSelf) return "";
        if (!OnScreen(t)) return indent + t.name + " (off screen)\n";
        string children = "";
        for (int i = 0; i < t.childCount; i++) children += Describe(t.GetChild(i), indent + "  ");
        string what = "";
        if (t.GetComponent<UILabel>() is UILabel label) what += " \"" + label.text + "\"";
        if (t.GetComponent<UISprite>() is UISprite sprite && sprite.spriteName.Length > 0) what += " [" + sprite.spriteName + "]";
        if (t.GetComponent<UITexture>() is UITexture texture && texture.mainTexture != null)
            what += " <" + (texture.mainTexture.name.Length > 0 ? texture.mainTexture.name : texture.mainTexture.width + "x" + texture.mainTexture.height) + ">";
        if (t.GetComponent<UIInput>() is UIInput input) what += " input: " + input.value;
        if (t.GetComponent<UIPopupList>() is UIPopupList popup) what += " " + popup.value + " of (" + string.Join(", ", popup.items) + ")";
        bool shown = what.Length > 0 || t.GetComponent<UIButton>() != null || t.GetComponent<UIEventTrigger>() != null;
        // An object with no content and no click component is listed only as the parent of listed
        // children.
        return shown || children.Length > 0 ? indent + t.name + what + "\n" + children : "";
    }
}
