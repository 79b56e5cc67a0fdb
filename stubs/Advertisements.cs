// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network here. Show fails before
// Initialize; after it the ad plays through at once and the callback hears Finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Finished }

    public class ShowOptions
    {
        public bool pause;
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        internal static bool initialized;

        public static void Initialize(string gameId, bool testMode) => initialized = true;

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine(initialized ? "ad: shown" : "ad: not initialized");
            options.resultCallback?.Invoke(initialized ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
