/*
 * Shows a floating money amount that rises from a given position, settles back slightly and hides
 * its own entity after one second. OnShow reads the position, facing and amount from
 * BillMoneyTextData and starts the tween, while OnUpdate counts time toward the hide.
 */
using DG.Tweening;
using GameFramework.Event;
using TMPro;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace Restaurant.Game
{
    public class BillMoneyText : EntityLogic
    {
        private float m_ShowTime;
        private TextMeshPro text;

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            text = CachedTransform.Find("txt").GetComponent<TextMeshPro>();
        }

        protected override void OnShow(object userData)
        {
            base.OnShow(userData);
            var data = userData as BillMoneyTextData;
            var position = data.ShowPosition;
            // Trace: a ShowPosition.y of 0 starts the text at y 1 plus the normalized forward
            // step, and the tween below lifts it to y 2.5 over half a second.
            position.y += 1f;
            CachedTransform.position = position + data.forward.normalized;
            CachedTransform.forward = data.forward;
            // Reset on each show so that a reused entity gets a full second again.
            m_ShowTime = 0;
            CachedTransform.DOLocalMoveY(position.y + 1.5f, 0.5f).OnComplete(StopMove);
            text.text = data.money;
        }

        private void StopMove()
        {
            CachedTransform.DOLocalMoveY(CachedTransform.position.y - 0.5f, 0.2f);
        }

        protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(elapseSeconds, realElapseSeconds);
            m_ShowTime += elapseSeconds;
            if (m_ShowTime > 1f)
            {
                GameEntry.Entity.HideEntity(Entity);
            }
        }
    }
}
