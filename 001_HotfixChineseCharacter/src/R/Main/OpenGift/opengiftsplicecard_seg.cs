/*
 * Gives each asset file in the opengiftsplicecard.seg segment a string key. The scene key sits at
 * the top level, and nested classes mirror the material, prefab, texture and audio (sound and
 * voice) folders. Each of material, prefab, texture, sound and voice has an `all` array that
 * repeats its paths as literals in the same order as the constants. Unlike the texture classes of
 * the neighbouring OpenGift segments, the texture class here does have an array. The scene path
 * and the background track are the only keys outside every list.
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
    /// AssetsEntry: ast.zip/OpenGift1/opengiftsplicecard.seg
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [Description("开字礼物-情景回忆")]
    public static class opengiftsplicecard_seg
    {
        /// <summary>
        /// Path of the segment's scene file. No array includes it.
        /// </summary>
        public const string opengiftsplicecard_unity =
            "opengiftsplicecard.seg/opengiftsplicecard.unity";

        /// <summary>
        /// Keys for the nineteen .mat files in the material folder.
        /// </summary>
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public static class material
        {
            public const string erasemat_mat =
                "opengiftsplicecard.seg/material/erasemat.mat";
            /// <summary>
            /// On disk the file name uses a hyphen, "frame-cardbackl". The identifier turns the
            /// hyphen into an underscore, so searching the code for the file name will not find the
            /// constant; search for the string value instead.
            /// </summary>
            public const string frame_cardbackl_mat =
                "opengiftsplicecard.seg/material/frame-cardbackl.mat";
            public const string frame_cardbackr_mat =
                "opengiftsplicecard.seg/material/frame-cardbackr.mat";
            public const string frame_cardfrontl_mat =
                "opengiftsplicecard.seg/material/frame-cardfrontl.mat";
            public const string frame_cardfrontr_mat =
                "opengiftsplicecard.seg/material/frame-cardfrontr.mat";
            public const string frame_cardpicl_mat =
                "opengiftsplicecard.seg/material/frame-cardpicl.mat";
            public const string frame_cardpicr_mat =
                "opengiftsplicecard.seg/material/frame-cardpicr.mat";
            public const string frame_green_mat =
                "opengiftsplicecard.seg/material/frame-green.mat";
            public const string frame_intactcard_mat =
                "opengiftsplicecard.seg/material/frame-intactcard.mat";
            public const string frame_intactcardback_mat =
                "opengiftsplicecard.seg/material/frame-intactcardback.mat";
            public const string frame_intactcardfront_mat =
                "opengiftsplicecard.seg/material/frame-intactcardfront.mat";
            public const string frame_red_mat =
                "opengiftsplicecard.seg/material/frame-red.mat";
            public const string halfcardbackl_mat =
                "opengiftsplicecard.seg/material/halfcardbackl.mat";
            public const string halfcardbackr_mat =
                "opengiftsplicecard.seg/material/halfcardbackr.mat";
            public const string halfcardfrontl_mat =
                "opengiftsplicecard.seg/material/halfcardfrontl.mat";
            public const string halfcardfrontr_mat =
                "opengiftsplicecard.seg/material/halfcardfrontr.mat";
            public const string halfcardl_mat =
                "opengiftsplicecard.seg/material/halfcardl.mat";
            public const string halfcardr_mat =
                "opengiftsplicecard.seg/material/halfcardr.mat";
            public const string smokemat_mat =
                "opengiftsplicecard.seg/material/smokemat.mat";

            /// <summary>
            /// Holds the nineteen material paths, hyphenated names included, in the same order as
            /// the constants. A material added to or removed from the folder has to be changed both
            /// as a constant and here.
            /// </summary>
            public static readonly string[] all =
            {
                "opengiftsplicecard.seg/material/erasemat.mat",
                "opengiftsplicecard.seg/material/frame-cardbackl.mat",
                "opengiftsplicecard.seg/material/frame-cardbackr.mat",
                "opengiftsplicecard.seg/material/frame-cardfrontl.mat",
                "opengiftsplicecard.seg/material/frame-cardfrontr.mat",
                "opengiftsplicecard.seg/material/frame-cardpicl.mat",
                "opengiftsplicecard.seg/material/frame-cardpicr.mat",
                "opengiftsplicecard.seg/material/frame-green.mat",
                "opengiftsplicecard.seg/material/frame-intactcard.mat",
                "opengiftsplicecard.seg/material/frame-intactcardback.mat",
                "opengiftsplicecard.seg/material/frame-intactcardfront.mat",
                "opengiftsplicecard.seg/material/frame-red.mat",
                "opengiftsplicecard.seg/material/halfcardbackl.mat",
                "opengiftsplicecard.seg/material/halfcardbackr.mat",
                "opengiftsplicecard.seg/material/halfcardfrontl.mat",
                "opengiftsplicecard.seg/material/halfcardfrontr.mat",
                "opengiftsplicecard.seg/material/halfcardl.mat",
                "opengiftsplicecard.seg/material/halfcardr.mat",
                "opengiftsplicecard.seg/material/smokemat.mat"
            };
        }

        /// <summary>
        /// Keys for the two prefabs in this segment.
        /// </summary>
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public static class prefab
        {
            public const string giftboxcommon_prefab =
                "opengiftsplicecard.seg/prefab/giftboxcommon.prefab";
            public const string ui_wnd_sceraser_prefab =
                "opengiftsplicecard.seg/prefab/ui_wnd_sceraser.prefab";

            /// <summary>
            /// Holds both prefab paths in the same order as the constants above.
            /// </summary>
            public static readonly string[] all =
            {
                "opengiftsplicecard.seg/prefab/giftboxcommon.prefab",
                "opengiftsplicecard.seg/prefab/ui_wnd_sceraser.prefab"
            };
        }

        /// <summary>
        /// This texture folder mixes one .png with two .rendertexture files. All three share one
        /// `all` array.
        /// </summary>
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public static class texture
        {
            public const string brush_png =
                "opengiftsplicecard.seg/texture/brush.png";
            /// <summary>
            /// Unlike the others, this render texture exists only in this segment. The shadow key
            /// below shares its file name with the other OpenGift segments, but its segment prefix
            /// keeps its path distinct.
            /// </summary>
            public const string erasert_rendertexture =
                "opengiftsplicecard.seg/texture/erasert.rendertexture";
            public const string shadow_rendertexture =
                "opengiftsplicecard.seg/texture/shadow.rendertexture";

            /// <summary>
            /// Holds the three texture paths, the .png first, in the same order as the constants
            /// above.
            /// </summary>
            public static readonly string[] all =
            {
                "opengiftsplicecard.seg/texture/brush.png",
                "opengiftsplicecard.seg/texture/erasert.rendertexture",
                "opengiftsplicecard.seg/texture/shadow.rendertexture"
            };
        }

        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public static class audio
        {
            /// <summary>
            /// Background track directly under audio. It is in no `all` array because audio has
            /// none of its own.
            /// </summary>
            public const string bgmcggg01029_ogg =
                "opengiftsplicecard.seg/audio/bgmcggg01029.ogg";
            public static class sound
            {
                public const string sfxcggg01031_ogg =
                    "opengiftsplicecard.seg/audio/sound/sfxcggg01031.ogg";
                /// <summary>
                /// The "_1" suffix is part of the file name. This is a different file from
                /// sfxcggg01031.ogg, and both are in sound.all.
                /// </summary>
                public const string sfxcggg01031_1_ogg =
                    "opengiftsplicecard.seg/audio/sound/sfxcggg01031_1.ogg";
                public const string sfxcggg01032_ogg =
                    "opengiftsplicecard.seg/audio/sound/sfxcggg01032.ogg";
                public const string sfxcggg01033_ogg =
                    "opengiftsplicecard.seg/audio/sound/sfxcggg01033.ogg";
                public const string sfxcggg01034_ogg =
                    "opengiftsplicecard.seg/audio/sound/sfxcggg01034.ogg";
                public const string sfxcggg01035_ogg =
                    "opengiftsplicecard.seg/audio/sound/sfxcggg01035.ogg";
                public const string sfxcggg01036_ogg =
                    "opengiftsplicecard.seg/audio/sound/sfxcggg01036.ogg";
                public const string sfxcggg01104_ogg =
                    "opengiftsplicecard.seg/audio/sound/sfxcggg01104.ogg";
                public const string sfxcggg01105_ogg =
                    "opengiftsplicecard.seg/audio/sound/sfxcggg01105.ogg";
                public const string sfxcggg01106_ogg =
                    "opengiftsplicecard.seg/audio/sound/sfxcggg01106.ogg";
                public const string sfxcggg01107_ogg =
                    "opengiftsplicecard.seg/audio/sound/sfxcggg01107.ogg";
                public const string sfxcggg01108_ogg =
                    "opengiftsplicecard.seg/audio/sound/sfxcggg01108.ogg";
                public const string sfxcggg01109_ogg =
                    "opengiftsplicecard.seg/audio/sound/sfxcggg01109.ogg";
                public const string sfxcggg01110_ogg =
                    "opengiftsplicecard.seg/audio/sound/sfxcggg01110.ogg";
                /// <summary>
                /// Holds all fourteen sound paths, both 01031 variants included, copied from the
                /// constants in the same order.
                /// </summary>
                public static readonly string[] all =
                {
                    "opengiftsplicecard.seg/audio/sound/sfxcggg01031.ogg",
                    "opengiftsplicecard.seg/audio/sound/sfxcggg01031_1.ogg",
                    "opengiftsplicecard.seg/audio/sound/sfxcggg01032.ogg",
                    "opengiftsplicecard.seg/audio/sound/sfxcggg01033.ogg",
                    "opengiftsplicecard.seg/audio/sound/sfxcggg01034.ogg",
                    "opengiftsplicecard.seg/audio/sound/sfxcggg01035.ogg",
                    "opengiftsplicecard.seg/audio/sound/sfxcggg01036.ogg",
                    "opengiftsplicecard.seg/audio/sound/sfxcggg01104.ogg",
                    "opengiftsplicecard.seg/audio/sound/sfxcggg01105.ogg",
                    "opengiftsplicecard.seg/audio/sound/sfxcggg01106.ogg",
                    "opengiftsplicecard.seg/audio/sound/sfxcggg01107.ogg",
                    "opengiftsplicecard.seg/audio/sound/sfxcggg01108.ogg",
                    "opengiftsplicecard.seg/audio/sound/sfxcggg01109.ogg",
                    "opengiftsplicecard.seg/audio/sound/sfxcggg01110.ogg"
                };
            }
            public static class voice
            {
                public const string vgg04001_ogg =
                    "opengiftsplicecard.seg/audio/voice/vgg04001.ogg";
                public const string vgg04002_ogg =
                    "opengiftsplicecard.seg/audio/voice/vgg04002.ogg";
                public const string vgg04003_ogg =
                    "opengiftsplicecard.seg/audio/voice/vgg04003.ogg";
                public const string vgg04004_ogg =
                    "opengiftsplicecard.seg/audio/voice/vgg04004.ogg";
                public const string vgg04005_ogg =
                    "opengiftsplicecard.seg/audio/voice/vgg04005.ogg";
                /// <summary>
                /// Holds the five voice paths copied from the constants above, in the same order.
                /// </summary>
                public static readonly string[] all =
                {
                    "opengiftsplicecard.seg/audio/voice/vgg04001.ogg",
                    "opengiftsplicecard.seg/audio/voice/vgg04002.ogg",
                    "opengiftsplicecard.seg/audio/voice/vgg04003.ogg",
                    "opengiftsplicecard.seg/audio/voice/vgg04004.ogg",
                    "opengiftsplicecard.seg/audio/voice/vgg04005.ogg"
                };
            }
        }
    }
}
