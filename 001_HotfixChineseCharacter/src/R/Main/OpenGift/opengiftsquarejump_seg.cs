/*
 * Gives each asset file in the opengiftsquarejump.seg segment a string key. The scene key sits at
 * the top level, and nested classes mirror the prefab folder (with sequare/big and sequare/small
 * under it) and the audio folder (with sound and voice). Each folder-level `all` array lists only
 * the files directly in that folder, never those in its subfolders. A caller that wants every
 * prefab must therefore join prefab.all, sequare.big.all and sequare.small.all. The scene and the
 * background track appear in no array.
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
    /// AssetsEntry: ast.zip/OpenGift1/opengiftsquarejump.seg
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [Description("开字礼物-方块特效")]
    public static class opengiftsquarejump_seg
    {
        /// <summary>
        /// Path of the segment's scene file, kept outside every array.
        /// </summary>
        public const string opengiftsquarejump_unity =
            "opengiftsquarejump.seg/opengiftsquarejump.unity";

        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public static class prefab
        {
            /// <summary>
            /// p0, p1 and p2 are separate keys with their own files. All three appear in
            /// prefab.all.
            /// </summary>
            public const string p0_prefab =
                "opengiftsquarejump.seg/prefab/p0.prefab";
            public const string p1_prefab =
                "opengiftsquarejump.seg/prefab/p1.prefab";
            public const string p2_prefab =
                "opengiftsquarejump.seg/prefab/p2.prefab";
            public const string ui_wnd_squarejumpanswerpanel_prefab =
                "opengiftsquarejump.seg/prefab/ui_wnd_squarejumpanswerpanel.prefab";

            /// <summary>
            /// Holds the four prefabs that sit directly in the prefab folder. The eight prefabs
            /// under sequare are listed only in the `all` arrays of big and small.
            /// </summary>
            public static readonly string[] all =
            {
                "opengiftsquarejump.seg/prefab/p0.prefab",
                "opengiftsquarejump.seg/prefab/p1.prefab",
                "opengiftsquarejump.seg/prefab/p2.prefab",
                "opengiftsquarejump.seg/prefab/ui_wnd_squarejumpanswerpanel.prefab"
            };

            /// <summary>
            /// sequare has no `all` array of its own. Its keys are reached only through the big and
            /// small subclasses.
            /// </summary>
            [SuppressMessage("ReSharper", "InconsistentNaming")]
            public static class sequare
            {
                [SuppressMessage("ReSharper", "InconsistentNaming")]
                public static class big
                {
                    /// <summary>
                    /// These file names are long and non-Latin, with hyphens. The identifier shows
                    /// each hyphen as a double underscore, and the string keeps the exact name on
                    /// disk.
                    /// </summary>
                    public const string _han_zi_zhu_ban_ben__kai_li_wu9__xuan_fu_bing_kuai_prefab =
                        "opengiftsquarejump.seg/prefab/sequare/big/汉字主版本-开礼物9-悬浮冰块.prefab";
                    public const string _han_zi_zhu_ban_ben__kai_li_wu9__xuan_fu_tu_si_prefab =
                        "opengiftsquarejump.seg/prefab/sequare/big/汉字主版本-开礼物9-悬浮吐司.prefab";
                    public const string _han_zi_zhu_ban_ben__kai_li_wu9__xuan_fu_niu_nai_he_prefab =
                        "opengiftsquarejump.seg/prefab/sequare/big/汉字主版本-开礼物9-悬浮牛奶盒.prefab";
                    public const string _han_zi_zhu_ban_ben__kai_li_wu9__xuan_fu_cao_di_prefab =
                        "opengiftsquarejump.seg/prefab/sequare/big/汉字主版本-开礼物9-悬浮草地.prefab";

                    /// <summary>
                    /// Holds the four paths from the big folder in the same order as the constants
                    /// above.
                    /// </summary>
                    public static readonly string[] all =
                    {
                        "opengiftsquarejump.seg/prefab/sequare/big/汉字主版本-开礼物9-悬浮冰块.prefab",
                        "opengiftsquarejump.seg/prefab/sequare/big/汉字主版本-开礼物9-悬浮吐司.prefab",
                        "opengiftsquarejump.seg/prefab/sequare/big/汉字主版本-开礼物9-悬浮牛奶盒.prefab",
                        "opengiftsquarejump.seg/prefab/sequare/big/汉字主版本-开礼物9-悬浮草地.prefab"
                    };
                }

                [SuppressMessage("ReSharper", "InconsistentNaming")]
                public static class small
                {
                    /// <summary>
                    /// The small folder holds four files, matching the four in big.
                    /// </summary>
                    public const string _bing_kuai_xiao_fang_kuai_prefab =
                        "opengiftsquarejump.seg/prefab/sequare/small/冰块小方块.prefab";
                    public const string _tu_si_xiao_fang_kuai_prefab =
                        "opengiftsquarejump.seg/prefab/sequare/small/吐司小方块.prefab";
                    public const string _niu_nai_he_xiao_fang_kuai_prefab =
                        "opengiftsquarejump.seg/prefab/sequare/small/牛奶盒小方块.prefab";
                    public const string _cao_di_xiao_fang_kuai_prefab =
                        "opengiftsquarejump.seg/prefab/sequare/small/草地小方块.prefab";

                    /// <summary>
                    /// Holds the four paths from the small folder in the same order as the
                    /// constants above. These are not included in big.all or prefab.all.
                    /// </summary>
                    public static readonly string[] all =
                    {
                        "opengiftsquarejump.seg/prefab/sequare/small/冰块小方块.prefab",
                        "opengiftsquarejump.seg/prefab/sequare/small/吐司小方块.prefab",
                        "opengiftsquarejump.seg/prefab/sequare/small/牛奶盒小方块.prefab",
                        "opengiftsquarejump.seg/prefab/sequare/small/草地小方块.prefab"
                    };
                }
            }
        }

        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public static class audio
        {
            /// <summary>
            /// Background track directly under audio. Because audio has no array, no list reaches
            /// it.
            /// </summary>
            public const string bgmcggg01055_ogg =
                "opengiftsquarejump.seg/audio/bgmcggg01055.ogg";
            public static class sound
            {
                public const string sfxcggg01056_ogg =
                    "opengiftsquarejump.seg/audio/sound/sfxcggg01056.ogg";
                public const string sfxcggg01057_ogg =
                    "opengiftsquarejump.seg/audio/sound/sfxcggg01057.ogg";
                public const string sfxcggg01058_ogg =
                    "opengiftsquarejump.seg/audio/sound/sfxcggg01058.ogg";
                public const string sfxcggg01059_ogg =
                    "opengiftsquarejump.seg/audio/sound/sfxcggg01059.ogg";
                public const string sfxcggg01060_ogg =
                    "opengiftsquarejump.seg/audio/sound/sfxcggg01060.ogg";
                public const string sfxcggg01061_ogg =
                    "opengiftsquarejump.seg/audio/sound/sfxcggg01061.ogg";
                public const string sfxcggg01062_ogg =
                    "opengiftsquarejump.seg/audio/sound/sfxcggg01062.ogg";
                public const string sfxcggg01063_ogg =
                    "opengiftsquarejump.seg/audio/sound/sfxcggg01063.ogg";
                public const string sfxcggg01064_ogg =
                    "opengiftsquarejump.seg/audio/sound/sfxcggg01064.ogg";
                public const string sfxcggg01065_ogg =
                    "opengiftsquarejump.seg/audio/sound/sfxcggg01065.ogg";
                public const string sfxcggg01124_ogg =
                    "opengiftsquarejump.seg/audio/sound/sfxcggg01124.ogg";
                public const string sfxcggg01125_ogg =
                    "opengiftsquarejump.seg/audio/sound/sfxcggg01125.ogg";
                public const string sfxcggg01126_ogg =
                    "opengiftsquarejump.seg/audio/sound/sfxcggg01126.ogg";
                /// <summary>
                /// Holds the thirteen sound paths copied from the constants above, in the same
                /// order.
                /// </summary>
                public static readonly string[] all =
                {
                    "opengiftsquarejump.seg/audio/sound/sfxcggg01056.ogg",
                    "opengiftsquarejump.seg/audio/sound/sfxcggg01057.ogg",
                    "opengiftsquarejump.seg/audio/sound/sfxcggg01058.ogg",
                    "opengiftsquarejump.seg/audio/sound/sfxcggg01059.ogg",
                    "opengiftsquarejump.seg/audio/sound/sfxcggg01060.ogg",
                    "opengiftsquarejump.seg/audio/sound/sfxcggg01061.ogg",
                    "opengiftsquarejump.seg/audio/sound/sfxcggg01062.ogg",
                    "opengiftsquarejump.seg/audio/sound/sfxcggg01063.ogg",
                    "opengiftsquarejump.seg/audio/sound/sfxcggg01064.ogg",
                    "opengiftsquarejump.seg/audio/sound/sfxcggg01065.ogg",
                    "opengiftsquarejump.seg/audio/sound/sfxcggg01124.ogg",
                    "opengiftsquarejump.seg/audio/sound/sfxcggg01125.ogg",
                    "opengiftsquarejump.seg/audio/sound/sfxcggg01126.ogg"
                };
            }
            public static class voice
            {
                public const string vgg09002_ogg =
                    "opengiftsquarejump.seg/audio/voice/vgg09002.ogg";
                public const string vgg09003_ogg =
                    "opengiftsquarejump.seg/audio/voice/vgg09003.ogg";
                public const string vgg09004_ogg =
                    "opengiftsquarejump.seg/audio/voice/vgg09004.ogg";
                public const string vgg09005_ogg =
                    "opengiftsquarejump.seg/audio/voice/vgg09005.ogg";
                /// <summary>
                /// Holds the four voice paths copied from the constants above, in the same order.
                /// </summary>
                public static readonly string[] all =
                {
                    "opengiftsquarejump.seg/audio/voice/vgg09002.ogg",
                    "opengiftsquarejump.seg/audio/voice/vgg09003.ogg",
                    "opengiftsquarejump.seg/audio/voice/vgg09004.ogg",
                    "opengiftsquarejump.seg/audio/voice/vgg09005.ogg"
                };
            }
        }
    }
}
