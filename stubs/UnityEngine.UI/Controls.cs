/*
 * Stands in for Unity UI's controls and raycaster (UnityEngine.UI Button, Slider,
 * GraphicRaycaster): the values the code sets and the click event; input comes from the callers.
 */
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : UIBehaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Slider : UIBehaviour
    {
        private float m_Value;

        // Kept within the slider's default range, 0 to 1.
        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp01(value); }
        }
    }

    public class GraphicRaycaster : UIBehaviour
    {
    }
}
