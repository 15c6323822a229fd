/*
 * Plays rewarded videos through a platform helper and reports the result to a caller's callback.
 * PlayRewardVideo stores the callback and sets Playing. OnRewardVideoFinished, called when the
 * video ends, invokes the callback once with true and clears Playing.
 */
using System;
using GameFramework.Event;
using UnityGameFramework.Runtime;

namespace Restaurant
{
    public class AdvertisementData { }

    public class AdvertisementComponent : GameFrameworkComponent
    {
        private Action<bool> m_OnFinished;

        private IAdvertisementHelper m_AdvertisementHelper;

        private bool m_RewardVideoLoaded = false;

        public bool Playing { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            // The helper is created here, so PlayRewardVideo can only work after Awake has run.
            m_AdvertisementHelper = new AndroidAdvertisementHelper();
        }

        public void LoadRewardVideo()
        {
        }

        public void PlayRewardVideo(Action<bool> onFinished)
        {
            // Starting a new video replaces any callback still waiting, so the earlier caller is
            // never notified.
            m_OnFinished = onFinished;
            m_AdvertisementHelper.PlayRewardVideo();
            Playing = true;
        }

        public void OnRewardVideoFinished(string resp = "")
        {
            if (m_OnFinished != null)
            {
                m_OnFinished(true);
                // Cleared after the call, so a second finish notification does not invoke the
                // callback again.
                m_OnFinished = null;
            }

            Playing = false;
        }
    }
}
