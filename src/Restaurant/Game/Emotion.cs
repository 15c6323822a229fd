/*
 * Shows one emotion icon above a visitor. On show it attaches itself to the visitor. Whenever
 * emotionId changes, the next update hides the previous icon child and activates the child named
 * for the new ID. Each frame it copies the camera rotation from EmotionData, so the icon faces the
 * same way as the camera.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace Restaurant.Game
{
    public class Emotion : Entity
    {
        private EmotionID m_EmotionId;

        /// <summary>
        /// Maps each ID to a child object name. emotionId must be None or one of these keys, since
        /// the lookup indexes the dictionary directly.
        /// </summary>
        private static readonly Dictionary<EmotionID, string> m_EmotionObjectName = new Dictionary<EmotionID, string>
        {
            {EmotionID.Sad, "sad"},
            {EmotionID.Rich, "rich"},
            {EmotionID.Smile, "happy"},
        };

        /// <summary>
        /// Starts true so that the first update applies the initial emotion.
        /// </summary>
        private bool m_Dirty = true;
        private EmotionData m_Data;
        private GameObject m_CurrentActive;

        public EmotionID emotionId
        {
            get => m_EmotionId;
            set
            {
                if (value != m_EmotionId)
                {
                    m_EmotionId = value;
                    m_Dirty = true;
                }
            }
        }

        protected override void OnShow(object userData)
        {
            base.OnShow(userData);
            if (userData is EmotionData data)
            {
                m_Data = data;
                GameEntry.Entity.AttachEntity(Entity, m_Data.visitor.Entity);
            }
        }

        protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(elapseSeconds, realElapseSeconds);
            if (m_Dirty)
            {
                UpdateEmotion();
                m_Dirty = false;
            }

            // Requires show data of type EmotionData, because m_Data is set nowhere else.
            this.CachedTransform.rotation = m_Data.rotate;
        }

        private void UpdateEmotion()
        {
            m_CurrentActive?.SetActive(false);
            if (m_EmotionId == EmotionID.None)
            {
                return;
            }

            var node = CachedTransform.Find(m_EmotionObjectName[m_EmotionId]);
            if (node == null)
            {
                return;
            }
            // Centers the chosen icon on this entity.
            node.localPosition = Vector3.zero;
            var activeGo = node.gameObject;
            activeGo.SetActive(true);
            m_CurrentActive = activeGo;
        }

        protected override void OnAttachTo(EntityLogic parentEntity, Transform parentTransform, object userData)
        {
            base.OnAttachTo(parentEntity, parentTransform, userData);
            if (parentEntity is Visitor)
            {
                CachedTransform.localPosition = new Vector3(0, 3f, 0);
            }
        }
    }
}
