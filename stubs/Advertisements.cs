// Stand-in for the Unity Ads SDK, an ad service that is not rebuilt here: it holds no video and
// answers at once, Finished once initialized and Failed before.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isSupported => true;
        public static bool isInitialized { get; internal set; }

        public static void Initialize(string gameId, bool testMode) => isInitialized = true;

        public static bool IsReady() => isInitialized;

        public static void Show(string placementId, ShowOptions options) =>
            options.resultCallback(isInitialized ? ShowResult.Finished : ShowResult.Failed);
    }
}
