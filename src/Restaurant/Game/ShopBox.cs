/*
 * Plays a drop-in and shake animation for a box at a shop's position, then completes and removes
 * itself. On init and on each show, the box is placed 20 units above the shop's initial position
 * with a 90° yaw. A DOTween sequence then drops it to the shop's height in 0.25 s and waits 0.5 s.
 * It sets the Animator's "shake" flag for 2.5 s, clears it, and after another 0.1 s calls the
 * data's Complete and hides the entity. The whole run takes about 3.35 s. OnHide kills the
 * sequence, so a box hidden early fires none of the remaining callbacks.
 */
using DG.Tweening;
using UnityEngine;

namespace Restaurant.Game
{
    public class ShopBox : Entity
    {
        private ShopBoxData m_Data;
        private Animator m_Animator;
        private Sequence m_OpenTweenSeq;

        private ShopData m_ShopData => m_Data.Data;

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);

            m_Data = (ShopBoxData) userData;
            m_Animator = GetComponentInChildren<Animator>();
            InitPosition();
        }

        private void InitPosition()
        {
            Vector3 position = m_ShopData.InitPosition + new Vector3(0, 20, 0);
            CachedTransform.localPosition = position;
            CachedTransform.rotation = Quaternion.Euler(0, 90, 0);
        }

        protected override void OnShow(object userData)
        {
            base.OnShow(userData);
            // The data is read again on each show, so a reused entity follows the new shop's
            // position.
            m_Data = (ShopBoxData) userData;
            InitPosition();

            m_OpenTweenSeq = DOTween.Sequence()
                .Append(CachedTransform.DOLocalMoveY(m_ShopData.InitPosition.y, 0.25f))
                .AppendInterval(0.5f)
                .AppendCallback(() => { m_Animator.SetBool("shake", true); })
                .AppendInterval(2.5f)
                .AppendCallback(() => { m_Animator.SetBool("shake", false); })
                .AppendInterval(0.1f)
                .AppendCallback(() => { m_Data.Complete(); })
                .AppendCallback(() => { GameEntry.Entity.HideEntity(Entity); });
        }

        protected override void OnHide(object userData)
        {
            base.OnHide(userData);
            if (m_OpenTweenSeq == null)
            {
                return;
            }

            m_OpenTweenSeq.Kill();
            m_OpenTweenSeq = null;
        }
    }
}
