/*
 * Lists one segment's scene, eleven sound effects and one prefab as path strings, with one static
 * class per folder level. The access chain in code, such as audio.sound.sfxcgcs070_ogg, matches
 * the folder chain inside the string.
 */
namespace Hotfix.ChineseCharacter.R.Main.UnitTesting
{
    /// <summary>
    /// 本类为翻译 源表名: UnitTestingFindRabbitToyCity.seg
    /// </summary>    
    public static class unittestingfindrabbittoycity_seg
    {
        /// <summary>
        /// The segment folder in every path is the lowercased form of the source table name, with
        /// .seg kept.
        /// </summary>
        public const string unittestingfindrabbittoycity_unity = "unittestingfindrabbittoycity.seg/unittestingfindrabbittoycity.unity";

        public static class audio
        {
            public static class sound
            {
                public const string sfxcgcs070_ogg = "unittestingfindrabbittoycity.seg/audio/sound/sfxcgcs070.ogg";
                public const string sfxcgcs071_ogg = "unittestingfindrabbittoycity.seg/audio/sound/sfxcgcs071.ogg";
                public const string sfxcgcs072_ogg = "unittestingfindrabbittoycity.seg/audio/sound/sfxcgcs072.ogg";
                public const string sfxcgcs073_ogg = "unittestingfindrabbittoycity.seg/audio/sound/sfxcgcs073.ogg";
                public const string sfxcgcs074_ogg = "unittestingfindrabbittoycity.seg/audio/sound/sfxcgcs074.ogg";
                public const string sfxcgcs075_ogg = "unittestingfindrabbittoycity.seg/audio/sound/sfxcgcs075.ogg";
                public const string sfxcgcs076_ogg = "unittestingfindrabbittoycity.seg/audio/sound/sfxcgcs076.ogg";
                public const string sfxcgcs077_ogg = "unittestingfindrabbittoycity.seg/audio/sound/sfxcgcs077.ogg";
                public const string sfxcgcs078_ogg = "unittestingfindrabbittoycity.seg/audio/sound/sfxcgcs078.ogg";
                public const string sfxcgcs079_ogg = "unittestingfindrabbittoycity.seg/audio/sound/sfxcgcs079.ogg";
                public const string sfxcgcs080_ogg = "unittestingfindrabbittoycity.seg/audio/sound/sfxcgcs080.ogg";
                /// <summary>
                /// Eleven entries in declaration order, from sfxcgcs070_ogg at index 0 to
                /// sfxcgcs080_ogg at index 10. The one array object is shared by all callers, so
                /// writing into it changes what every caller sees.
                /// </summary>
                public static readonly string[] all = new string[] {sfxcgcs070_ogg,sfxcgcs071_ogg,sfxcgcs072_ogg,sfxcgcs073_ogg,sfxcgcs074_ogg,sfxcgcs075_ogg,sfxcgcs076_ogg,sfxcgcs077_ogg,sfxcgcs078_ogg,sfxcgcs079_ogg,sfxcgcs080_ogg};
            }
        }

        public static class prefab
        {
            /// <summary>
            /// Single prefab, so no all array.
            /// </summary>
            public const string toycityhidepoint_prefab = "unittestingfindrabbittoycity.seg/prefab/toycityhidepoint.prefab";
        }
    }
}
