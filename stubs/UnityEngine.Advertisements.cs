// Stand-in for the Unity Ads service (UnityEngine.Advertisements): an ad-service stand-in that never has an ad unless a test makes one ready.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    /// <summary>There is no ad network: a placement is ready only after MakeReadyForTest, and only for one Show.</summary>
    public static class Advertisement
    {
        private static readonly Dictionary<string, ShowResult> Ready = new Dictionary<string, ShowResult>();

        public static void Initialize(string gameId, bool testMode = false) { }

        public static bool IsReady(string placementId) { return placementId != null && Ready.ContainsKey(placementId); }

        /// <summary>Reports the result made ready for the placement, or Failed if none was; the placement is then used up.</summary>
        public static void Show(string placementId, ShowOptions options)
        {
            var result = ShowResult.Failed;
            if (placementId != null && Ready.TryGetValue(placementId, out var ready))
            {
                result = ready;
                Ready.Remove(placementId);
            }
            options?.resultCallback?.Invoke(result);
        }

        /// <summary>Stand-in only: the next Show of this placement reports the given result.</summary>
        public static void MakeReadyForTest(string placementId, ShowResult result) { Ready[placementId] = result; }

        /// <summary>Stand-in only: forgets ready placements.</summary>
        public static void Reset() { Ready.Clear(); }
    }
}
