/*
 * Gives each asset file in the opengiftshootingpolo.seg segment a string key. The scene key sits
 * at the top level, and nested classes mirror the prefab, audio (sound and voice) and texture
 * folders. The prefab, sound and voice classes have `all` arrays that copy their constants in the
 * same order. The scene path, the background track and the single render texture are in no array,
 * so callers that need them must name the constants directly.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Babybus.Evo.AssetToolkit;
using UnityEngine;
using UnityObject = UnityEngine.Object;

// ReSharper disable InconsistentNaming
namespace Hotfix.ChineseCharacter.R.Main.OpenGift
{
    /// <summary>
    /// AssetsEntry: ast.zip/OpenGift1/opengiftshootingpolo.seg
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [Description("开字礼物-筒子跳跳")]
    public static class opengiftshootingpolo_seg
    {
        /// <summary>
        /// Path of the segment's scene file, kept at the segment root.
        /// </summary>
        public const string opengiftshootingpolo_unity =
            "opengiftshootingpolo.seg/opengiftshootingpolo.unity";

        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public static class prefab
        {
            /// <summary>
            /// Every prefab path starts with "opengiftshootingpolo.seg/prefab/". Changing a file's
            /// name or folder means changing both this string and the matching entry in prefab.all.
            /// </summary>
            public const string poloitemfour_prefab =
                "opengiftshootingpolo.seg/prefab/poloitemfour.prefab";
            public const string poloitemthree_prefab =
                "opengiftshootingpolo.seg/prefab/poloitemthree.prefab";
            public const string ui_wnd_shootpoloanswerpanel_prefab =
                "opengiftshootingpolo.seg/prefab/ui_wnd_shootpoloanswerpanel.prefab";

            /// <summary>
            /// Holds the three prefab paths as literals in the same order as the constants.
            /// `readonly` guards only the array reference, not its elements.
            /// </summary>
            public static readonly string[] all =
            {
                "opengiftshootingpolo.seg/prefab/poloitemfour.prefab",
                "opengiftshootingpolo.seg/prefab/poloitemthree.prefab",
                "opengiftshootingpolo.seg/prefab/ui_wnd_shootpoloanswerpanel.prefab"
            };
        }

        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public static class audio
        {
            /// <summary>
            /// Background track directly under audio. Because audio has no `all` array, it belongs
            /// to no list.
            /// </summary>
            public const string bgmcggg01015_ogg =
                "opengiftshootingpolo.seg/audio/bgmcggg01015.ogg";
            public static class sound
            {
                public const string sfxcggg01016_ogg =
                    "opengiftshootingpolo.seg/audio/sound/sfxcggg01016.ogg";
                public const string sfxcggg01018_ogg =
                    "opengiftshootingpolo.seg/audio/sound/sfxcggg01018.ogg";
                public const string sfxcggg01019_ogg =
                    "opengiftshootingpolo.seg/audio/sound/sfxcggg01019.ogg";
                public const string sfxcggg01129_ogg =
                    "opengiftshootingpolo.seg/audio/sound/sfxcggg01129.ogg";
                public const string sfxcggg01130_ogg =
                    "opengiftshootingpolo.seg/audio/sound/sfxcggg01130.ogg";
                public const string sfxcggg01131_ogg =
                    "opengiftshootingpolo.seg/audio/sound/sfxcggg01131.ogg";
                public const string sfxcggg01132_ogg =
                    "opengiftshootingpolo.seg/audio/sound/sfxcggg01132.ogg";
                public const string sfxcggg01133_ogg =
                    "opengiftshootingpolo.seg/audio/sound/sfxcggg01133.ogg";
                public const string sfxcggg01136_ogg =
                    "opengiftshootingpolo.seg/audio/sound/sfxcggg01136.ogg";
                /// <summary>
                /// Holds the nine sound paths in the same order as the constants above.
                /// </summary>
                public static readonly string[] all =
                {
                    "opengiftshootingpolo.seg/audio/sound/sfxcggg01016.ogg",
                    "opengiftshootingpolo.seg/audio/sound/sfxcggg01018.ogg",
                    "opengiftshootingpolo.seg/audio/sound/sfxcggg01019.ogg",
                    "opengiftshootingpolo.seg/audio/sound/sfxcggg01129.ogg",
                    "opengiftshootingpolo.seg/audio/sound/sfxcggg01130.ogg",
                    "opengiftshootingpolo.seg/audio/sound/sfxcggg01131.ogg",
                    "opengiftshootingpolo.seg/audio/sound/sfxcggg01132.ogg",
                    "opengiftshootingpolo.seg/audio/sound/sfxcggg01133.ogg",
                    "opengiftshootingpolo.seg/audio/sound/sfxcggg01136.ogg"
                };
            }
            public static class voice
            {
                public const string vgg07001_ogg =
                    "opengiftshootingpolo.seg/audio/voice/vgg07001.ogg";
                public const string vgg07002_ogg =
                    "opengiftshootingpolo.seg/audio/voice/vgg07002.ogg";
                public const string vgg07003_ogg =
                    "opengiftshootingpolo.seg/audio/voice/vgg07003.ogg";
                public const string vgg07004_ogg =
                    "opengiftshootingpolo.seg/audio/voice/vgg07004.ogg";
                public const string vgg07005_ogg =
                    "opengiftshootingpolo.seg/audio/voice/vgg07005.ogg";
                /// <summary>
                /// Holds the five voice paths in the same order as the constants above.
                /// </summary>
                public static readonly string[] all =
                {
                    "opengiftshootingpolo.seg/audio/voice/vgg07001.ogg",
                    "opengiftshootingpolo.seg/audio/voice/vgg07002.ogg",
                    "opengiftshootingpolo.seg/audio/voice/vgg07003.ogg",
                    "opengiftshootingpolo.seg/audio/voice/vgg07004.ogg",
                    "opengiftshootingpolo.seg/audio/voice/vgg07005.ogg"
                };
            }
        }

        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public static class texture
        {
            /// <summary>
            /// The texture folder here holds one key and has no array. The same file name in other
            /// segments resolves to a different string because of the segment prefix.
            /// </summary>
            public const string shadow_rendertexture =
                "opengiftshootingpolo.seg/texture/shadow.rendertexture";
        }
    }
}
