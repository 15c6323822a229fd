/*
 * Stands in for the Umeng analytics SDK (Umeng.Analytics, Umeng.GA): there is no analytics service
 * here, so each call is logged.
 */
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

    public static class GA
    {
        public static void StartLevel(string level)
        {
            Debug.Log("[Umeng] start level " + level);
        }

        public static void FinishLevel(string level)
        {
            Debug.Log("[Umeng] finish level " + level);
        }
    }
}
