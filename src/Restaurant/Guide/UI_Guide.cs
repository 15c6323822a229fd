/*
 * Guide overlay form that holds the dialog, pointer and mask assigned in the inspector, which
 * GuideManager hands to each tutorial step. The instance that ran Awake last becomes inst.
 */
using UnityEngine;

namespace Restaurant.Guide
{
    public class UI_Guide : UGui
    {
        [SerializeField]
        private UIGuideDialog m_Dialog;

        [SerializeField]
        private UIGuidePointer m_Pointer;

        [SerializeField]
        private UIGuideMask m_Mask;

        private static UI_Guide _inst;
        public static UI_Guide inst { get { return _inst; } }

        void Awake()
        {
            _inst = this;
        }

        /// <summary>
        /// The dialog and pointer start hidden. The mask is left as it is, and steps turn its block
        /// on themselves.
        /// </summary>
        private void Start()
        {
            m_Dialog.Hide();
            m_Pointer.Hide();
        }

        public UIGuideDialog GetDialog()
        {
            return m_Dialog;
        }

        public UIGuideDialog ShowDialog()
        {
            m_Dialog.Show();
            return m_Dialog;
        }

        public UIGuidePointer GetUIPointer()
        {
            return m_Pointer;
        }

        public UIGuideMask GetMask()
        {
            return m_Mask;
        }
    }
}
