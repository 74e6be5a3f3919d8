/*
 * Gives each asset file in the opengiftmoveblocks.seg segment a string key. The key for the scene
 * file sits at the top level, and nested classes cover the animation, audio (sound and voice),
 * prefab and texture folders. The animation, sound and voice classes have `all` arrays. The prefab
 * and texture classes each hold one constant and no array. The scene and the background track are
 * outside every array, so code that iterates the arrays alone does not touch them.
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
    /// AssetsEntry: ast.zip/OpenGift1/opengiftmoveblocks.seg
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [Description("开字礼物-叠字替换")]
    public static class opengiftmoveblocks_seg
    {
        /// <summary>
        /// Path of the segment's scene file. It sits at the segment root rather than inside a
        /// folder class.
        /// </summary>
        public const string opengiftmoveblocks_unity =
            "opengiftmoveblocks.seg/opengiftmoveblocks.unity";

        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public static class animation
        {
            /// <summary>
            /// The animation file names are non-Latin. The string keeps each name exactly as it is
            /// on disk, with the .anim extension.
            /// </summary>
            public const string _die_zi_anim =
                "opengiftmoveblocks.seg/animation/叠字.anim";
            public const string _shao_wei_yi_zi_anim =
                "opengiftmoveblocks.seg/animation/少位移字.anim";
            public const string _xiao_guo_anim =
                "opengiftmoveblocks.seg/animation/效果.anim";
            /// <summary>
            /// Holds the three animation paths as copies of the constants above, in the same order.
            /// </summary>
            public static readonly string[] all =
            {
                "opengiftmoveblocks.seg/animation/叠字.anim",
                "opengiftmoveblocks.seg/animation/少位移字.anim",
                "opengiftmoveblocks.seg/animation/效果.anim"
            };
        }

        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public static class audio
        {
            /// <summary>
            /// This track lies directly under audio, and audio has no `all` array, so no list
            /// contains it.
            /// </summary>
            public const string bgmcggg01020_ogg =
                "opengiftmoveblocks.seg/audio/bgmcggg01020.ogg";
            public static class sound
            {
                public const string sfxcggg01020_ogg =
                    "opengiftmoveblocks.seg/audio/sound/sfxcggg01020.ogg";
                public const string sfxcggg01021_ogg =
                    "opengiftmoveblocks.seg/audio/sound/sfxcggg01021.ogg";
                public const string sfxcggg01022_ogg =
                    "opengiftmoveblocks.seg/audio/sound/sfxcggg01022.ogg";
                public const string sfxcggg01100_ogg =
                    "opengiftmoveblocks.seg/audio/sound/sfxcggg01100.ogg";
                public const string sfxcggg01101_ogg =
                    "opengiftmoveblocks.seg/audio/sound/sfxcggg01101.ogg";
                /// <summary>
                /// The "_1" suffix comes from the file name itself. This is a separate file from
                /// sfxcggg01101.ogg, and both appear in sound.all.
                /// </summary>
                public const string sfxcggg01101_1_ogg =
                    "opengiftmoveblocks.seg/audio/sound/sfxcggg01101_1.ogg";
                public const string sfxcggg01102_ogg =
                    "opengiftmoveblocks.seg/audio/sound/sfxcggg01102.ogg";
                public const string sfxcggg01103_ogg =
                    "opengiftmoveblocks.seg/audio/sound/sfxcggg01103.ogg";
                /// <summary>
                /// Holds the eight sound paths, including both 01101 variants, in the same order as
                /// the constants above.
                /// </summary>
                public static readonly string[] all =
                {
                    "opengiftmoveblocks.seg/audio/sound/sfxcggg01020.ogg",
                    "opengiftmoveblocks.seg/audio/sound/sfxcggg01021.ogg",
                    "opengiftmoveblocks.seg/audio/sound/sfxcggg01022.ogg",
                    "opengiftmoveblocks.seg/audio/sound/sfxcggg01100.ogg",
                    "opengiftmoveblocks.seg/audio/sound/sfxcggg01101.ogg",
                    "opengiftmoveblocks.seg/audio/sound/sfxcggg01101_1.ogg",
                    "opengiftmoveblocks.seg/audio/sound/sfxcggg01102.ogg",
                    "opengiftmoveblocks.seg/audio/sound/sfxcggg01103.ogg"
                };
            }
            public static class voice
            {
                public const string vgg05001_ogg =
                    "opengiftmoveblocks.seg/audio/voice/vgg05001.ogg";
                public const string vgg05002_ogg =
                    "opengiftmoveblocks.seg/audio/voice/vgg05002.ogg";
                public const string vgg05003_ogg =
                    "opengiftmoveblocks.seg/audio/voice/vgg05003.ogg";
                public const string vgg05004_ogg =
                    "opengiftmoveblocks.seg/audio/voice/vgg05004.ogg";
                /// <summary>
                /// Holds the four voice paths as copies of the constants above, in the same order.
                /// </summary>
                public static readonly string[] all =
                {
                    "opengiftmoveblocks.seg/audio/voice/vgg05001.ogg",
                    "opengiftmoveblocks.seg/audio/voice/vgg05002.ogg",
                    "opengiftmoveblocks.seg/audio/voice/vgg05003.ogg",
                    "opengiftmoveblocks.seg/audio/voice/vgg05004.ogg"
                };
            }
        }

        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public static class prefab
        {
            /// <summary>
            /// This folder holds a single key and has no `all` array.
            /// </summary>
            public const string charactereffect_prefab =
                "opengiftmoveblocks.seg/prefab/charactereffect.prefab";
        }

        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public static class texture
        {
            /// <summary>
            /// Other segments also have a shadow.rendertexture file. Each path is prefixed with its
            /// own segment folder, so the strings are distinct keys and are not interchangeable.
            /// </summary>
            public const string shadow_rendertexture =
                "opengiftmoveblocks.seg/texture/shadow.rendertexture";
        }
    }
}
