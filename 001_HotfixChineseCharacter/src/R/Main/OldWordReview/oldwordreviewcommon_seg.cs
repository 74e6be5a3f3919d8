/*
 * Gives each asset file in the oldwordreviewcommon.seg bundle segment a string key. The keys are
 * grouped in nested static classes that follow the folder layout inside the segment: prefab with
 * its _hu_dong subfolder, audio with sound and voice, and ui with resui. Every value is a path
 * that starts with the segment folder name, so callers can pass a constant instead of typing the
 * path by hand. Each folder class also has an `all` array for callers that need every key in that
 * folder at once. No method runs here. The only values created at runtime are those arrays, which
 * the type's static initialization builds before they are first read.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Babybus.Evo.AssetToolkit;
using UnityEngine;
using UnityObject = UnityEngine.Object;

// ReSharper disable InconsistentNaming
namespace Hotfix.ChineseCharacter.R.Main.OldWordReview
{
    /// <summary>
    /// AssetsEntry: ast.zip/OldWordReview/oldwordreviewcommon.seg
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [Description("老字复习-题目通用组件")]
    public static class oldwordreviewcommon_seg
    {
        /// <summary>
        /// Keys for files directly in the prefab folder. Every value starts with
        /// "oldwordreviewcommon.seg/prefab/". If an asset is renamed or moved, its string here must
        /// change too, or it will no longer match the file's path.
        /// </summary>
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public static class prefab
        {
            /// <summary>
            /// Const strings are copied into each caller when the caller is built. A changed value
            /// here only reaches other assemblies after they are rebuilt.
            /// </summary>
            public const string dbddprogress_prefab =
                "oldwordreviewcommon.seg/prefab/dbddprogress.prefab";
            public const string error_prefab =
                "oldwordreviewcommon.seg/prefab/error.prefab";
            public const string oldwordreviewquestionbase_prefab =
                "oldwordreviewcommon.seg/prefab/oldwordreviewquestionbase.prefab";
            public const string questionpanecar_prefab =
                "oldwordreviewcommon.seg/prefab/questionpanecar.prefab";
            public const string questionpanelone_prefab =
                "oldwordreviewcommon.seg/prefab/questionpanelone.prefab";
            public const string questionpaneltwo_prefab =
                "oldwordreviewcommon.seg/prefab/questionpaneltwo.prefab";
            public const string questionpanepop_prefab =
                "oldwordreviewcommon.seg/prefab/questionpanepop.prefab";
            public const string right_prefab =
                "oldwordreviewcommon.seg/prefab/right.prefab";
            public const string ui_frm_oldwordreview_prefab =
                "oldwordreviewcommon.seg/prefab/ui_frm_oldwordreview.prefab";

            /// <summary>
            /// Holds the nine paths above, in the same order, as separate literals rather than
            /// references to the constants. An edited path must therefore be changed in both places
            /// to keep the two equal. The array covers only files directly in prefab: the four
            /// paths under _hu_dong are listed in that class's own `all`. `readonly` fixes only the
            /// array reference, so any caller can still overwrite an element, and every other user
            /// of the array would then see the changed path.
            /// </summary>
            public static readonly string[] all =
            {
                "oldwordreviewcommon.seg/prefab/dbddprogress.prefab",
                "oldwordreviewcommon.seg/prefab/error.prefab",
                "oldwordreviewcommon.seg/prefab/oldwordreviewquestionbase.prefab",
                "oldwordreviewcommon.seg/prefab/questionpanecar.prefab",
                "oldwordreviewcommon.seg/prefab/questionpanelone.prefab",
                "oldwordreviewcommon.seg/prefab/questionpaneltwo.prefab",
                "oldwordreviewcommon.seg/prefab/questionpanepop.prefab",
                "oldwordreviewcommon.seg/prefab/right.prefab",
                "oldwordreviewcommon.seg/prefab/ui_frm_oldwordreview.prefab"
            };

            /// <summary>
            /// Keys for the prefab/互动 subfolder. These paths keep their non-Latin folder and file
            /// names exactly as they appear on disk, so the string values cannot be rebuilt from
            /// the identifiers.
            /// </summary>
            [SuppressMessage("ReSharper", "InconsistentNaming")]
            public static class _hu_dong
            {
                public const string _jiu_xiao_di_da_prefab =
                    "oldwordreviewcommon.seg/prefab/互动/救小滴答.prefab";
                public const string _pa_ti_cai_guai_prefab =
                    "oldwordreviewcommon.seg/prefab/互动/爬梯踩怪.prefab";
                public const string _tiao_sha_keng_prefab =
                    "oldwordreviewcommon.seg/prefab/互动/跳沙坑.prefab";
                public const string _duo_bi_xiao_xiong_prefab =
                    "oldwordreviewcommon.seg/prefab/互动/躲避小熊.prefab";

                /// <summary>
                /// Holds the four subfolder paths in the same order as the constants above. The
                /// parent prefab.all does not include them.
                /// </summary>
                public static readonly string[] all =
                {
                    "oldwordreviewcommon.seg/prefab/互动/救小滴答.prefab",
                    "oldwordreviewcommon.seg/prefab/互动/爬梯踩怪.prefab",
                    "oldwordreviewcommon.seg/prefab/互动/跳沙坑.prefab",
                    "oldwordreviewcommon.seg/prefab/互动/躲避小熊.prefab"
                };
            }
        }

        /// <summary>
        /// The background track bgmcgfx01002 sits directly in the audio folder and is in no `all`
        /// array. Only the sound and voice subfolders have lists, and audio has no combined array,
        /// so a caller that walks the arrays never reaches the track.
        /// </summary>
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public static class audio
        {
            public const string bgmcgfx01002_ogg =
                "oldwordreviewcommon.seg/audio/bgmcgfx01002.ogg";
            public static class sound
            {
                public const string sfxcgcs040_ogg =
                    "oldwordreviewcommon.seg/audio/sound/sfxcgcs040.ogg";
                public const string sfxcgcs041_ogg =
                    "oldwordreviewcommon.seg/audio/sound/sfxcgcs041.ogg";
                public const string sfxcgcs042_ogg =
                    "oldwordreviewcommon.seg/audio/sound/sfxcgcs042.ogg";
                public const string sfxcgfx01007_ogg =
                    "oldwordreviewcommon.seg/audio/sound/sfxcgfx01007.ogg";
                public const string sfxcgfx01008_ogg =
                    "oldwordreviewcommon.seg/audio/sound/sfxcgfx01008.ogg";
                public const string sfxcgfx01009_ogg =
                    "oldwordreviewcommon.seg/audio/sound/sfxcgfx01009.ogg";
                public const string sfxcgfx01014_ogg =
                    "oldwordreviewcommon.seg/audio/sound/sfxcgfx01014.ogg";
                public const string sfxcgfx01038_ogg =
                    "oldwordreviewcommon.seg/audio/sound/sfxcgfx01038.ogg";
                public const string sfxcgfx01040_ogg =
                    "oldwordreviewcommon.seg/audio/sound/sfxcgfx01040.ogg";
                /// <summary>
                /// Holds the nine sound paths as copies of the constants above, in the same order.
                /// </summary>
                public static readonly string[] all =
                {
                    "oldwordreviewcommon.seg/audio/sound/sfxcgcs040.ogg",
                    "oldwordreviewcommon.seg/audio/sound/sfxcgcs041.ogg",
                    "oldwordreviewcommon.seg/audio/sound/sfxcgcs042.ogg",
                    "oldwordreviewcommon.seg/audio/sound/sfxcgfx01007.ogg",
                    "oldwordreviewcommon.seg/audio/sound/sfxcgfx01008.ogg",
                    "oldwordreviewcommon.seg/audio/sound/sfxcgfx01009.ogg",
                    "oldwordreviewcommon.seg/audio/sound/sfxcgfx01014.ogg",
                    "oldwordreviewcommon.seg/audio/sound/sfxcgfx01038.ogg",
                    "oldwordreviewcommon.seg/audio/sound/sfxcgfx01040.ogg"
                };
            }
            public static class voice
            {
                public const string vboss01028_ogg =
                    "oldwordreviewcommon.seg/audio/voice/vboss01028.ogg";
                public const string vboss01029_ogg =
                    "oldwordreviewcommon.seg/audio/voice/vboss01029.ogg";
                public const string vcs03002_ogg =
                    "oldwordreviewcommon.seg/audio/voice/vcs03002.ogg";
                public const string vfx11005_ogg =
                    "oldwordreviewcommon.seg/audio/voice/vfx11005.ogg";
                public const string vfx11006_ogg =
                    "oldwordreviewcommon.seg/audio/voice/vfx11006.ogg";
                public const string vfx11007_ogg =
                    "oldwordreviewcommon.seg/audio/voice/vfx11007.ogg";
                public const string vfx11008_ogg =
                    "oldwordreviewcommon.seg/audio/voice/vfx11008.ogg";
                public const string vjld00015_ogg =
                    "oldwordreviewcommon.seg/audio/voice/vjld00015.ogg";
                /// <summary>
                /// Holds the eight voice paths as copies of the constants above, in the same order.
                /// </summary>
                public static readonly string[] all =
                {
                    "oldwordreviewcommon.seg/audio/voice/vboss01028.ogg",
                    "oldwordreviewcommon.seg/audio/voice/vboss01029.ogg",
                    "oldwordreviewcommon.seg/audio/voice/vcs03002.ogg",
                    "oldwordreviewcommon.seg/audio/voice/vfx11005.ogg",
                    "oldwordreviewcommon.seg/audio/voice/vfx11006.ogg",
                    "oldwordreviewcommon.seg/audio/voice/vfx11007.ogg",
                    "oldwordreviewcommon.seg/audio/voice/vfx11008.ogg",
                    "oldwordreviewcommon.seg/audio/voice/vjld00015.ogg"
                };
            }
        }

        /// <summary>
        /// The ui folder has only the resui subfolder, so its keys are reached through ui.resui.
        /// </summary>
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public static class ui
        {
            [SuppressMessage("ReSharper", "InconsistentNaming")]
            public static class resui
            {
                /// <summary>
                /// The file names here contain non-Latin characters and a hyphen. The identifier
                /// shows the hyphen as a double underscore, while the string keeps the name exactly
                /// as it is on disk.
                /// </summary>
                public const string _da_ti_jin_du_tiao__zheng_que_png =
                    "oldwordreviewcommon.seg/ui/resui/答题进度条-正确.png";
                public const string _da_ti_jin_du_tiao__cuo_wu_png =
                    "oldwordreviewcommon.seg/ui/resui/答题进度条-错误.png";

                /// <summary>
                /// Holds the two progress-bar images in the same order as the constants above.
                /// </summary>
                public static readonly string[] all =
                {
                    "oldwordreviewcommon.seg/ui/resui/答题进度条-正确.png",
                    "oldwordreviewcommon.seg/ui/resui/答题进度条-错误.png"
                };
            }
        }
    }
}
