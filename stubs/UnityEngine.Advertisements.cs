/*
 * Plain stand-in for Unity Ads (UnityEngine.Advertisements), with no network: supported,
 * initialized by Initialize, ready once initialized; Show plays the video to its end at once.
 */
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished,
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isSupported => true;

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode) => isInitialized = true;

        public static bool IsReady(string placementId) => isInitialized;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("Unity Ads: " + placementId + " played to its end");
            showOptions.resultCallback(ShowResult.Finished);
        }
    }
}
