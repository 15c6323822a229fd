/*
 * Moves a UI pointer hand onto a target UI element and rotates it to point down, left or up.
 * PointTo and SetDirection return the pointer so they can be chained, and PointTo also shows it.
 * The RectTransform is cached in Awake, so these calls expect Awake to have run.
 */
using TalteNor;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Restaurant.Guide
{
    /// <summary>
    /// 引导手
    /// </summary>
    public class UIGuidePointer : MonoBehaviour
    {

        RectTransform m_RectTransform;

        void Start()
        {

        }

        void Awake()
        {
            m_RectTransform = transform as RectTransform;
        }

        public UIGuidePointer PointTo(GameObject go, Vector2 offset = default(Vector2))
        {
            return PointTo(go.GetComponent<RectTransform>(), offset);
        }

        public UIGuidePointer PointTo(RectTransform rectTransform, Vector2 offset = default(Vector2))
        {
            // The target's world position plus the offset is converted into the parent's local
            // space, so the pointer lands on the target wherever its own parent is.
            var pos = rectTransform.position + new Vector3(offset.x, offset.y);
            m_RectTransform.localPosition = m_RectTransform.parent.InverseTransformPoint(pos);
            Show();
            return this;
        }

        /// <summary>
        /// 设置引导方向
        /// </summary>
        /// <param name="dir"></param>
        public UIGuidePointer SetDirection(Vector2 dir)
        {
            var quat = m_RectTransform.localRotation;
            // Only exact down, left and up vectors rotate the pointer, to 180, 90 and 0 degrees
            // about z. Any other input, including right, leaves the rotation unchanged.
            if (Vector2.down.Equals(dir))
            {
                quat.eulerAngles = new Vector3(0, 0, 180);
            }
            else if (Vector2.left.Equals(dir))
            {
                quat.eulerAngles = new Vector3(0, 0, 90);
            }
            else if (Vector2.up.Equals(dir))
            {
                quat.eulerAngles = Vector3.zero;
            }
            else
            {
                return this;
            }
            m_RectTransform.localRotation = quat;
            return this;
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

    }
}
