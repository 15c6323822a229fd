/*
 * Links an emotion icon to its visitor and a camera. rotate reads the camera transform on each
 * access, so the icon follows later camera turns.
 */
using UnityEngine;

namespace Restaurant.Game
{
    public class EmotionData : EntityData
    {
        public Visitor visitor { get; private set; }
        
        private Camera m_Camera;
        private Transform m_CachedCameraTransform;

        public Quaternion rotate => m_CachedCameraTransform.rotation;

        public EmotionData(Visitor v, Camera c)
        {
            visitor = v;
            m_Camera = c;
            m_CachedCameraTransform = c.transform;
        }
    }
}
