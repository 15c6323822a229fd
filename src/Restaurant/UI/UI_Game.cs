/*
 * A game UI form that keeps a list of HUD elements and, on every update, moves each one over its
 * target object in the world. Opening the form creates one HUD from the prefab; elements without a
 * target are skipped until one is assigned.
 */
using DG.Tweening;
using TalteNor.Time;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Restaurant.UI
{
    public class UI_Game : UGui
    {

        public List<HudComponent> m_Huds = new List<HudComponent>();
        [SerializeField]
        private GameObject hudPrefab;
        protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(elapseSeconds, realElapseSeconds);

         
            foreach (var uiElement in m_Huds)
            {
                if (uiElement.target == null)
                {
                    continue;
                }
                Transform trans = uiElement.transform;
                // The 5 unit upward offset in world space places the HUD above its target; the
                // main camera gives the screen point.
                var screenPoint = Camera.main.WorldToScreenPoint(uiElement.target.transform.position + Vector3.up * 5);
                var canvas = GetComponent<Canvas>();
                Vector2 localPoint;
                // Converts the screen point into this form's local space using the canvas camera,
                // so the result can be assigned directly as localPosition.
                RectTransformUtility.ScreenPointToLocalPointInRectangle(
                    CachedTransform as RectTransform,
                    screenPoint, 
                    canvas.worldCamera, out localPoint);
                trans.localPosition = localPoint;
            }
        }
        protected override void OnOpen(object userData)
        {
            Debug.LogError("opened");
            base.OnOpen(userData);
            CreateHUD();
        }
        public RectTransform CreateHUD()
        {
            var go = Instantiate(hudPrefab);
            var rectTransform = go.GetComponent<RectTransform>();
            // False keeps the prefab's local layout instead of preserving its world position under
            // the new parent.
            rectTransform.SetParent(CachedTransform, false);
            var hudCom = go.AddComponent<HudComponent>();
            m_Huds.Add(hudCom);

            return rectTransform;
        }
    }
}
