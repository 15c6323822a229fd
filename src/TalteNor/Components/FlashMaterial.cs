/*
 * Flashes a material brighter and back: each Flash kills any running sequence, sets the base grey,
 * then tweens to the lighter grey over 0.1 s and back over 0.05 s.
 */
using DG.Tweening;
using UnityEngine;

namespace TalteNor.Components
{
    public class FlashMaterial : MonoBehaviour
    {
        private static readonly Color LightNormal = new Color(0.5f, 0.5f, 0.5f);
        private static readonly Color LightFlash = new Color(0.7f, 0.7f, 0.7f);

        public Material material;

        private Sequence m_Sequence;

        public void Flash()
        {
            m_Sequence?.Kill();

            material.color = LightNormal;
            m_Sequence = DOTween.Sequence();
            m_Sequence.Append(material.DOColor(LightFlash, 0.1f));
            m_Sequence.Append(material.DOColor(LightNormal, 0.05f));
        }
    }
}
