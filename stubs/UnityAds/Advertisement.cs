// Stand-in for Unity Ads (UnityEngine.Advertisements). No ad network is reached: placements are ready
// once Unity Ads is initialized, a shown video is watched to the end, and every request is reported to the host.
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
        class State { public bool initialized; }

        public static void Initialize(string gameId, bool testMode)
        {
            Engine.Service<State>().initialized = true;
            Engine.Report("unity ads: initialized " + gameId + (testMode ? " in test mode" : ""));
        }

        public static bool IsReady(string placementId) => Engine.Service<State>().initialized;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            bool ready = IsReady(placementId);
            Engine.Report("unity ads: " + placementId + (ready ? " shown" : " not ready"));
            showOptions.resultCallback?.Invoke(ready ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
