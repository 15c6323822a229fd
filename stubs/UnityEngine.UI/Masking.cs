/*
 * Stands in for the Unity UI pieces a custom mask uses: the raycast filter and material modifier
 * interfaces, MaskUtilities and StencilMaterial (UnityEngine.UI), CanvasRenderer and
 * RectTransformUtility (UnityEngine). Nothing is drawn, so stencil state changes no pixels.
 */
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine.UI
{
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public interface IMaterialModifier
    {
        Material GetModifiedMaterial(Material baseMaterial);
    }

    public static class MaskUtilities
    {
        // Unity makes the masked children recompute their stencil depth before the next draw;
        // nothing is drawn here.
        public static void NotifyStencilStateChanged(Component mask)
        {
        }
    }

    public static class StencilMaterial
    {
        private static readonly List<Material> s_Materials = new List<Material>();

        public static Material Add(Material baseMat, int stencilID, StencilOp operation, CompareFunction compareFunction, ColorWriteMask colorWriteMask)
        {
            if (stencilID <= 0 && colorWriteMask == ColorWriteMask.All)
            {
                return baseMat;
            }
            var material = new Material(baseMat);
            s_Materials.Add(material);
            return material;
        }

        public static void Remove(Material customMat)
        {
            if (s_Materials.Remove(customMat))
            {
                Object.Destroy(customMat);
            }
        }
    }
}

namespace UnityEngine
{
    public class CanvasRenderer : Component
    {
        public bool hasPopInstruction { get; set; }

        public int popMaterialCount { get; set; }
    }

    public static class RectTransformUtility
    {
        // The canvas lies on the screen and the camera goes unused: nothing sets Canvas.worldCamera,
        // and nothing calls the raycast filter that passes its event camera.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var localPoint);
            return rect.rect.Contains(localPoint);
        }
    }
}
