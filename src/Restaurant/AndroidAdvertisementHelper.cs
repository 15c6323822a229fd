/*
 * Plays a reward video by calling PlayRewardVideo on the current Android activity, which it gets
 * from UnityPlayer's static currentActivity field.
 */
using UnityEngine;

namespace Restaurant
{
    public class AndroidAdvertisementHelper : IAdvertisementHelper
    {
        void IAdvertisementHelper.PlayRewardVideo()
        {
            using(AndroidJavaClass jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
                using (AndroidJavaObject jo = jclass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("PlayRewardVideo");
                }
            }
        }
    }
}
