/*
 * Stands in for Unity UI's graphics (UnityEngine.UI Graphic, Image, RawImage, Text): plain holders
 * of what the code sets and reads; nothing is drawn.
 */
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;

        public CanvasRenderer canvasRenderer
        {
            get
            {
                var canvasRenderer = GetComponent<CanvasRenderer>();
                return canvasRenderer != null ? canvasRenderer : gameObject.AddComponent<CanvasRenderer>();
            }
        }

        // Unity rebuilds the material before the next draw; nothing is drawn here, so there is
        // nothing to rebuild.
        public void SetMaterialDirty()
        {
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }
}
