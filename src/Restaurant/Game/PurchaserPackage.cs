/*
 * Shows a present box entity at a fixed scene position and removes it once no gift is pending. It
 * polls GiftManager every five seconds, starting one second after Start.
 */
using UnityGameFramework.Runtime;
using UnityEngine;

namespace Restaurant.Game
{
    public class PurchaserPackage : EntityLogic
    {
        public static void Create()
        {
            GameEntry.Entity.ShowEntity<PurchaserPackage>("Assets/GameMain/prefab/scene/present_box1.prefab",
                "DefaultGroup", null);
        }

        private void Start()
        {
            InvokeRepeating("CheckHasGift", 1.0f, 5.0f);
        }

        protected override void OnShow(object userData)
        {
            base.OnShow(userData);
            CachedTransform.localPosition = new Vector3(16.71f, 0, -35.65f);
        }

        private void CheckHasGift()
        {
            // With no GiftManager instance the result is null rather than false, so the box stays
            // shown.
            bool? ret = GiftManager.inst?.CheckGift();
            if (ret == false)
            {
                GameEntry.Entity.HideEntity(Entity);
            }
        }
    }
}
