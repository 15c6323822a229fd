// Stands in for the Umeng analytics SDK (Umeng.Analytics): there is no analytics service here, so
// each call is logged.
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Debug.Log("[Umeng] start, app key " + appKey + ", channel " + channelId);
        }
    }
}
