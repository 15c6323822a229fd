/*
 * A UI mask whose graphic draws through a stencil material and whose listed hole rects let input
 * through. GetModifiedMaterial builds that stencil material from stencilValue and the show flag,
 * releasing the one it replaces. OnEnable and OnDisable mark the graphic's material dirty, set or
 * clear its pop instruction and tell child masks the stencil state changed; disabling also
 * releases held stencil materials. IsRaycastLocationValid rejects points inside any hole rect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.UI;

namespace TalteNor.Components
{
    /// <summary>
    /// A mask component that supports hollowing out UI elements.
    /// </summary>
    /// <remarks>
    /// Can be used with both a Graphic mask and with a texture mask.
    /// </remarks>
    [AddComponentMenu("UI/HoleMask", 13)]
    [ExecuteAlways]
    [RequireComponent(typeof(RectTransform))]
    [DisallowMultipleComponent]
    public class HoleMask : UIBehaviour, ICanvasRaycastFilter, IMaterialModifier
    {

        [NonSerialized]
        private RectTransform m_RectTransform;

        /// <summary>
        /// Get the rect transform for this mask.
        /// </summary>
        public RectTransform rectTransform { get { return m_RectTransform ?? (m_RectTransform = GetComponent<RectTransform>()); } }

        [SerializeField]
        private bool m_ShowMaskGraphic = true;
        /// <summary>
        /// Show the graphic that is associated with the mask render area.
        /// </summary>
        public bool showMaskGraphic {
            get { return m_ShowMaskGraphic; }
            set
            {
                // An unchanged value returns early; a real change marks the material dirty so the
                // colour write mask is rebuilt.
                if (m_ShowMaskGraphic == value)
                    return;

                m_ShowMaskGraphic = value;
                if (graphic != null)
                    graphic.SetMaterialDirty();
            }
        }

        [NonSerialized]
        private Graphic m_Graphic;

        /// <summary>
        /// Get the graphic that is associated with the mask renderer area.
        /// </summary>
        public Graphic graphic { get { return m_Graphic ?? (m_Graphic = GetComponent<Graphic>()); } }

        [NonSerialized]
        private Material m_MaskMaterial;
        [NonSerialized]
        private Material m_UnmaskMaterial;

        /// <summary>
        /// Screen points inside any of these rects fail this mask's raycast filter, so clicks there
        /// reach what lies beneath.
        /// </summary>
        public List<RectTransform> holeImages = new List<RectTransform>();
        /// <summary>
        /// Reference value for the stencil test; with Greater a pixel draws only where this value
        /// exceeds the stencil buffer, and Keep leaves the buffer unchanged.
        /// </summary>
        public int stencilValue = 0;

        protected HoleMask()
        {}

        /// <summary>
        /// Without an active object and a Graphic on it, GetModifiedMaterial returns the base
        /// material untouched.
        /// </summary>
        public virtual bool MaskEnabled() { return IsActive() && graphic != null; }

        [Obsolete("Not used anymore.")]
        public virtual void OnSiblingGraphicEnabledDisabled() { }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (graphic != null)
            {
                graphic.canvasRenderer.hasPopInstruction = true;
                graphic.SetMaterialDirty();
            }
            MaskUtilities.NotifyStencilStateChanged(this);
        }

        protected override void OnDisable()
        {
            // we call base OnDisable first here
            // as we need to have the IsActive return the
            // correct value when we notify the children
            // that the mask state has changed.
            base.OnDisable();
            if (graphic != null)
            {
                graphic.SetMaterialDirty();
                graphic.canvasRenderer.hasPopInstruction = false;
                // Disabling clears the pop instruction and its count so the renderer stops
                // restoring stencil state for this mask.
                graphic.canvasRenderer.popMaterialCount = 0;
            }

            // Fields are released and nulled so the next GetModifiedMaterial starts from fresh
            // materials.
            StencilMaterial.Remove(m_MaskMaterial);
            m_MaskMaterial = null;

            StencilMaterial.Remove(m_UnmaskMaterial);
            m_UnmaskMaterial = null;
            MaskUtilities.NotifyStencilStateChanged(this);
        }

        public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            // An inactive or disabled mask filters nothing: every point is valid.
            if (!isActiveAndEnabled)
                return true;

            for (int i = 0, count = holeImages.Count; i < count; ++i)
            {
                if (RectTransformUtility.RectangleContainsScreenPoint(holeImages[i], sp, eventCamera))
                {
                    return false;
                }
            }
            return true;
        }

        public virtual Material GetModifiedMaterial(Material baseMaterial)
        {
            if (!MaskEnabled())
                return baseMaterial;

            // With showMaskGraphic false the colour write mask is 0, so the graphic takes part in
            // the stencil test without drawing colour.
            var maskMat = StencilMaterial.Add(baseMaterial, stencilValue, StencilOp.Keep, CompareFunction.Greater,
                m_ShowMaskGraphic ? ColorWriteMask.All : (ColorWriteMask)0);
            // The new material is added before the old is removed, so when both are the same
            // shared StencilMaterial entry its reference count never reaches zero in between.
            StencilMaterial.Remove(m_MaskMaterial);
            m_MaskMaterial = maskMat;

            return m_MaskMaterial;
        }
    }
}
