// Plain stand-ins for the ad plug-ins (UnityEngine.Advertisements and Vungle), written for this project:
// no ad service is reached; they print what the device would show.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>What a shown ad answers: Finished, as the editor's placeholder ad does, unless a test sets another.</summary>
        public static ShowResult result = ShowResult.Finished;

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("[ad] " + placementId + ": " + result);
            if (options != null && options.resultCallback != null) options.resultCallback(result);
        }
    }
}

public static class Vungle
{
    public static void init(string appId, string[] placements, bool initHeaderBiddingDelegate)
    {
        Console.WriteLine("[vungle] started with " + string.Join(", ", placements));
    }

    public static void playAd(string placementId) { Console.WriteLine("[vungle] ad " + placementId); }
}
