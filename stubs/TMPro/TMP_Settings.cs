// Stand-in for TextMesh Pro's settings (with the maker's fallback-font additions), font asset and shader property ids: what is set is kept.
using System.Collections.Generic;
using UnityEngine;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject
    {
    }

    public class TMP_Settings : ScriptableObject
    {
        static TMP_Settings _instance;
        static readonly List<TMP_FontAsset> _fallbackFonts = new List<TMP_FontAsset>();

        public static TMP_Settings instance => _instance ?? (_instance = CreateInstance<TMP_Settings>());

        /// <summary>The font the app chose for its language.</summary>
        public static TMP_FontAsset LocalFontAsset { get; set; }

        public bool ForceArabicAlignToRight { get; set; }

        /// <summary>The global fallback list that AddFallbackFontAsset adds to.</summary>
        public static List<TMP_FontAsset> fallbackFontAssets => _fallbackFonts;

        /// <summary>Adds a font to the global fallback list; false for a font that did not load.</summary>
        public static bool AddFallbackFontAsset(TMP_FontAsset font)
        {
            if (font == null)
            {
                return false;
            }
            if (!_fallbackFonts.Contains(font))
            {
                _fallbackFonts.Add(font);
            }
            return true;
        }
    }

    public static class ShaderUtilities
    {
        public static int ID_FaceColor { get; } = Shader.PropertyToID("_FaceColor");
        public static int ID_FaceDilate { get; } = Shader.PropertyToID("_FaceDilate");
        public static int ID_FaceTex { get; } = Shader.PropertyToID("_FaceTex");
        public static int ID_OutlineColor { get; } = Shader.PropertyToID("_OutlineColor");
        public static int ID_OutlineSoftness { get; } = Shader.PropertyToID("_OutlineSoftness");
        public static int ID_OutlineTex { get; } = Shader.PropertyToID("_OutlineTex");
        public static int ID_OutlineWidth { get; } = Shader.PropertyToID("_OutlineWidth");
    }
}
