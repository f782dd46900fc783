// Stand-in for NGUI's event delegates, NGUITools and Localization, written for this project from the
// game's calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>A method of a target, by name (private ones too) with its parameters' values, or a callback.</summary>
public class EventDelegate
{
    public delegate void Callback();

    public class Parameter
    {
        public object value;
    }

    readonly MonoBehaviour target;
    readonly MethodInfo method;
    readonly Callback callback;
    public Parameter[] parameters;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        method = Engine.FindMethod(target.GetType(), methodName);
        parameters = method == null ? new Parameter[0] : method.GetParameters().Select(p => new Parameter()).ToArray();
    }

    public EventDelegate(Callback call)
    {
        callback = call;
        parameters = new Parameter[0];
    }

    public void Execute()
    {
        if (callback != null) callback();
        else if (method == null) Debug.Log("EventDelegate: no such method on " + target.GetType().Name);
        else if (target != null) method.Invoke(target, parameters.Select(p => p.value).ToArray());
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        list.Clear();
        list.Add(del);
    }

    public static void Add(List<EventDelegate> list, Callback callback) { list.Add(new EventDelegate(callback)); }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate del in list.ToList()) del.Execute();
    }
}

public static class NGUITools
{
    /// <summary>A copy of the prefab, as a child of parent at its origin.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Engine.Clone(prefab, parent.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        return go;
    }

    public static void SetActive(GameObject go, bool state) { go.SetActive(state); }
}

/// <summary>The languages are the columns after KEY in the header row of the Localization.csv resource.</summary>
public static class Localization
{
    static string[] languages;
    static string current;

    public static string[] knownLanguages
    {
        get
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.csv");
            if (languages == null && File.Exists(file))
                languages = File.ReadLines(file).First().Split(',').Skip(1).Select(l => l.Trim()).ToArray();
            return languages;
        }
    }

    public static string language
    {
        get { return current ?? (knownLanguages != null && knownLanguages.Length > 0 ? knownLanguages[0] : null); }
        set { current = value; }
    }
}
