/*
 * Stand-in for Unity's rendering, animation and physics types: plain holders of what the project
 * sets and reads. Nothing is drawn, animated or simulated.
 */
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The first active, enabled camera tagged MainCamera.</summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        public RenderTexture targetTexture { get; set; }
        public float fieldOfView { get; set; } = 60f;

        /// <summary>The height of the view, in world units, at a depth in front of the camera.</summary>
        private float ViewHeight(float depth) =>
            2 * depth * Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float scale = ViewHeight(position.z) / Screen.height;
            var local = new Vector3((position.x - Screen.width * 0.5f) * scale, (position.y - Screen.height * 0.5f) * scale, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float scale = ViewHeight(local.z) / Screen.height;
            return scale == 0 ? new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, local.z)
                : new Vector3(local.x / scale + Screen.width * 0.5f, local.y / scale + Screen.height * 0.5f, local.z);
        }
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
        public Camera worldCamera { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public float pitch { get; set; } = 1f;
    }

    /// <summary>The built-in layers, then each new name takes the next free user layer.</summary>
    public static class LayerMask
    {
        private static readonly System.Collections.Generic.List<string> s_Layers =
            new System.Collections.Generic.List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public static int NameToLayer(string layerName)
        {
            // An unknown name is added and given the next index here, whereas Unity returns -1 for
            // a layer name that is not defined.
            if (!s_Layers.Contains(layerName)) s_Layers.Add(layerName);
            return s_Layers.IndexOf(layerName);
        }
    }

    public class Material : Object
    {
        public Material()
        {
        }

        public Material(Material source)
        {
            color = source.color;
        }

        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        private Material m_Material;

        /// <summary>Reading gives this renderer its own copy of the shared material, as in Unity.</summary>
        public Material material
        {
            get
            {
                m_Material = m_Material == null ? new Material() : m_Owned ? m_Material : new Material(m_Material);
                m_Owned = true;
                return m_Material;
            }
            set
            {
                m_Material = value;
                m_Owned = false;
            }
        }

        private bool m_Owned;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Texture : Object
    {
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0
    }

    public class RenderTexture : Texture
    {
        private RenderTexture()
        {
        }

        public RenderTexture(int width, int height, int depth)
        {
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth)
        {
        }

        public bool Create() => true;

        public void Release()
        {
        }
    }

    public class Sprite : Object
    {
    }

    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            public float duration { get; set; }
            public MinMaxCurve startSpeed { get; set; }
            public MinMaxCurve startLifetime { get; set; }
        }

        public struct EmissionModule
        {
            public MinMaxCurve rateOverTime { get; set; }
        }

        public struct MinMaxCurve
        {
            public static implicit operator MinMaxCurve(float value) => new MinMaxCurve();
        }

        /// <summary>
        /// Each read gives a fresh module, and MinMaxCurve drops its value, so settings assigned
        /// through main or emission are lost. In Unity, module setters write through to the
        /// particle system.
        /// </summary>
        public MainModule main => new MainModule();
        public EmissionModule emission => new EmissionModule();

        public void Play()
        {
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; set; }
    }

    public class Animator : Behaviour
    {
        public void SetBool(string name, bool value)
        {
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    /// <summary>The curve an inspector would draw is a straight line here: time in, the same value out.</summary>
    [Serializable]
    public class AnimationCurve
    {
        public float Evaluate(float time) => time;
    }

    public struct RaycastHit
    {
        public Transform transform { get; set; }
    }
}
