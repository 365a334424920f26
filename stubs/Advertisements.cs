// Stand-in for the engine's ad service (UnityEngine.Advertisements). There is no ad network here to
// play an ad from: Show reports at once, Failed when no game id was given to Initialize, else Finished.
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
        static string initializedGameId;

        public static void Initialize(string gameId) => initializedGameId = gameId;

        public static void Show(string placementId, ShowOptions showOptions) =>
            showOptions.resultCallback?.Invoke(string.IsNullOrEmpty(initializedGameId) ? ShowResult.Failed : ShowResult.Finished);
    }
}
