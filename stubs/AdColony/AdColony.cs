// Stand-in for the AdColony video ad SDK: configuring makes each zone's ad ready; showing one
// plays it to the end and reports through the callbacks registered, on a frame after the show.
using System;

/// <summary>
/// What the SDK tells of a video once it has played.
/// </summary>
public class AdColonyAd
{
    public string zoneId;
    public bool shown;
}

namespace AdColony
{
    public static class Ads
    {
        public static event Action OnVideoStarted;
        public static event Action<bool> OnVideoFinished;
        public static event Action<AdColonyAd> OnVideoFinishedWithInfo;
        public static event Action<bool, string> OnAdAvailabilityChange;

        private static string[] zones = new string[0];

        /// <summary>
        /// Every zone configured has an ad ready at once.
        /// </summary>
        public static void Configure(string appId, params string[] zoneIds)
        {
            zones = zoneIds;
            foreach (string zoneId in zoneIds)
            {
                OnAdAvailabilityChange?.Invoke(true, zoneId);
            }
        }

        /// <summary>
        /// Plays the zone's ad to its end on the next frame; false for a zone that was not
        /// configured.
        /// </summary>
        public static bool ShowVideoAd(string zoneId)
        {
            if (Array.IndexOf(zones, zoneId) < 0)
            {
                return false;
            }
            UnityEngine.EngineLoop.NextFrame(() =>
            {
                OnVideoStarted?.Invoke();
                OnVideoFinished?.Invoke(true);
                OnVideoFinishedWithInfo?.Invoke(new AdColonyAd { zoneId = zoneId, shown = true });
            });
            return true;
        }
    }
}
