/*
 * Plays a reward video by opening the ad reward video UI form in the DefaultGroup UI group;
 * loading does nothing.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

namespace Restaurant
{
    public class UnityEditorAdvertisementHelper : IAdvertisementHelper
    {
        public void PlayRewardVideo()
        {
            GameEntry.UI.OpenUIForm("Assets/GameMain/UI/UI_Ad/UI_AdRewardVideo.prefab", "DefaultGroup");
        }

        public void LoadRewardVideo()
        {
        }
    }
}
