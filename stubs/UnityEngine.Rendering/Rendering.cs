/*
 * Stands in for the UnityEngine.Rendering enums a stencil mask passes to StencilMaterial.
 */
namespace UnityEngine.Rendering
{
    public enum StencilOp
    {
        Keep = 0
    }

    public enum CompareFunction
    {
        Greater = 5
    }

    [System.Flags]
    public enum ColorWriteMask
    {
        All = 15
    }
}
