/*
 * Shows a food item held by a visitor. On show it attaches itself to the owner taken from
 * FoodData, and once attached it sits at local offset 0.5 on each axis. Hiding clears the data.
 */
using UnityEngine;
using UnityGameFramework.Runtime;

namespace Restaurant.Game
{
    public class Food : EntityLogic
    {
        private FoodData data;

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
        }

        protected override void OnShow(object userData)
        {
            base.OnShow(userData);
            data = userData as FoodData;
            // Owner must be set through FoodData.SetOwner before showing.
            GameEntry.Entity.AttachEntity(Entity, data.Owner.Entity);
        }

        protected override void OnAttachTo(EntityLogic parentEntity, Transform parentTransform, object userData)
        {
            base.OnAttachTo(parentEntity, parentTransform, userData);
            var localOffset = Vector3.one * 0.5f;
            CachedTransform.localPosition = localOffset;
        }

        protected override void OnHide(object userData)
        {
            base.OnHide(userData);
            data = null;
        }
    }
}
