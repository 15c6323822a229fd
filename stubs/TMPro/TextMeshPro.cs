/*
 * Stands in for TextMesh Pro's world-space text (TMPro.TextMeshPro): holds the text the code sets;
 * nothing is drawn.
 */
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        public string text { get; set; } = "";
    }
}
