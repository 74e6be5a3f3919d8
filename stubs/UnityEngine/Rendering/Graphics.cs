// Stand-in for the engine's Graphics, GL, Gizmos, QualitySettings, RenderSettings and SortingLayer: settings kept, nothing drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Graphics
    {
        public static void SetRenderTarget(RenderTexture rt)
        {
            RenderTexture.active = rt;
        }

        /// <summary>Copies the source's pixels into dest (nearest pixel when the sizes differ); no shader runs.</summary>
        public static void Blit(Texture source, RenderTexture dest)
        {
            // A null dest returns at once, unlike Unity, where a null dest means drawing to the
            // screen.
            if (source == null || dest == null)
            {
                return;
            }
            var from = source.EnsurePixels();
            var to = dest.EnsurePixels();
            if (from.Length == 0)
            {
                return;
            }
            for (var y = 0; y < dest.height; y++)
            {
                for (var x = 0; x < dest.width; x++)
                {
                    var sx = x * source.width / dest.width;
                    var sy = y * source.height / dest.height;
                    to[y * dest.width + x] = from[sy * source.width + sx];
                }
            }
        }
    }

    /// <summary>Immediate-mode drawing: nothing is drawn; Clear fills the active render texture.</summary>
    public static class GL
    {
        public const int QUADS = 7;

        public static void PushMatrix()
        {
        }

        public static void PopMatrix()
        {
        }

        public static void LoadOrtho()
        {
        }

        public static void Begin(int mode)
        {
        }

        public static void End()
        {
        }

        public static void Vertex3(float x, float y, float z)
        {
        }

        public static void TexCoord2(float x, float y)
        {
        }

        /// <summary>
        /// Only the colour of the active render texture is cleared, and clearDepth is ignored; with
        /// no active texture nothing happens, unlike Unity, which clears the current target's depth
        /// and colour.
        /// </summary>
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
        {
            var target = RenderTexture.active;
            if (clearColor && target != null)
            {
                var pixels = target.EnsurePixels();
                for (var i = 0; i < pixels.Length; i++)
                {
                    pixels[i] = backgroundColor;
                }
            }
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawRay(Vector3 from, Vector3 direction)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    public enum ShadowResolution
    {
        Medium = 1
    }

    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }
        public static ShadowResolution shadowResolution { get; set; } = ShadowResolution.Medium;
        public static float shadowDistance { get; set; } = 40f;
    }

    public enum FogMode
    {
        Linear = 1,
        Exponential = 2,
        ExponentialSquared = 3
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = Color.gray;
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static float fogDensity { get; set; } = 0.01f;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
        public static float haloStrength { get; set; } = 0.5f;
        public static float flareStrength { get; set; } = 1f;
        public static float flareFadeSpeed { get; set; } = 3f;
    }

    /// <summary>
    /// The project's sorting layers are not here: "Default" is id 0 and each other name gets its
    /// own id, in the order it is first named.
    /// </summary>
    public struct SortingLayer
    {
        static readonly List<string> _names = new List<string> { "Default" };

        int _id;

        public string name => IDToName(_id);

        public static SortingLayer[] layers
        {
            get
            {
                var all = new SortingLayer[_names.Count];
                for (var i = 0; i < all.Length; i++)
                {
                    all[i] = new SortingLayer { _id = i };
                }
                return all;
            }
        }

        public static int NameToID(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return 0;
            }
            var index = _names.IndexOf(name);
            if (index < 0)
            {
                _names.Add(name);
                index = _names.Count - 1;
            }
            return index;
        }

        internal static string IDToName(int id) => id >= 0 && id < _names.Count ? _names[id] : "";
    }
}
