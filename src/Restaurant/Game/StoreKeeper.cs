/*
 * Shows a shop's store keeper. On show it attaches itself to the shop entity named in its
 * StoreKeeperData, then takes the shop config's keeper position, a 1.1 scale and the shop's
 * facing. It plays an endless cooking walk that is killed on hide.
 */
using DG.Tweening;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace Restaurant.Game
{
    public class StoreKeeper : Entity
    {
        private static readonly Vector3 Size = Vector3.one * 1.1f;
        private Sequence m_Sequence;
        const float CookingMoveTime = 1f;
        const float CookingRotateTime = 0.2f;
        //向前走2米
        const float CookingMoveDistance = 2f;
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
        }

        /// <summary>
        /// The loop turns to -90° around Y, moves 2 units toward -X from the captured position,
        /// turns back, waits one second, turns to +90°, walks back and faces front again.
        /// SetLoops(-1) repeats it forever.
        /// </summary>
        private void ShowCooking()
        {
            m_Sequence = DOTween.Sequence();

            var curPosition = CachedTransform.localPosition;


            m_Sequence.Append(CachedTransform.DOLocalRotate(Vector3.up * -90, CookingRotateTime))
                      .Append(CachedTransform.DOLocalMove(curPosition - Vector3.right * CookingMoveDistance, CookingMoveTime))
                      .Append(CachedTransform.DOLocalRotate(Vector3.zero, CookingRotateTime))
                      .AppendInterval(CookingMoveTime)
                      .Append(CachedTransform.DOLocalRotate(Vector3.up * 90, CookingRotateTime))
                      .Append(CachedTransform.DOLocalMove(curPosition, CookingMoveTime))
                      .Append(CachedTransform.DOLocalRotate(Vector3.zero, CookingRotateTime));
            m_Sequence.SetLoops(-1);
            m_Sequence.SetDelay(CookingMoveDistance);
        }

        protected override void OnShow(object userData)
        {
            base.OnShow(userData);
            var storeKeeperData = (StoreKeeperData)userData;
            GameEntry.Entity.AttachEntity(Entity, storeKeeperData.ShopEntityId);

            // The null check keeps a second show from stacking another loop on a running one.
            if (m_Sequence == null) ShowCooking();
        }

        protected override void OnAttachTo(EntityLogic parentEntity, Transform parentTransform, object userData)
        {
            base.OnAttachTo(parentEntity, parentTransform, userData);

            var shop = (Shop)parentEntity;
            CachedTransform.localPosition = shop.ShopData.Config.StoreKeeperPosition;
            CachedTransform.localScale = Size;
            CachedTransform.forward = parentEntity.CachedTransform.forward;
        }

        protected override void OnHide(object userData)
        {
            base.OnHide(userData);
            if (m_Sequence != null)
            {
                // Kill(false) stops the sequence where it is without jumping to its end. Clearing
                // the field lets the next OnShow build a new one.
                m_Sequence.Kill(false);
                m_Sequence = null;
            }
        }
    }
}
