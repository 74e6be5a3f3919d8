/*
 * Gives one segment's scene, twelve sound effects and one prefab as path constants, nested by
 * folder under a class for the segment. A caller uses a constant wherever a path string is wanted,
 * or walks sound.all to handle every effect in order.
 */
namespace Hotfix.ChineseCharacter.R.Main.UnitTesting
{
    /// <summary>
    /// 本类为翻译 源表名: UnitTestingFindRabbitDessertWorld.seg
    /// </summary>    
    public static class unittestingfindrabbitdessertworld_seg
    {
        /// <summary>
        /// Scene path at the segment root: the segment folder plus the .unity file, with no
        /// subfolder between them.
        /// </summary>
        public const string unittestingfindrabbitdessertworld_unity = "unittestingfindrabbitdessertworld.seg/unittestingfindrabbitdessertworld.unity";

        public static class audio
        {
            public static class sound
            {
                public const string sfxcgcs058_ogg = "unittestingfindrabbitdessertworld.seg/audio/sound/sfxcgcs058.ogg";
                public const string sfxcgcs059_ogg = "unittestingfindrabbitdessertworld.seg/audio/sound/sfxcgcs059.ogg";
                public const string sfxcgcs060_ogg = "unittestingfindrabbitdessertworld.seg/audio/sound/sfxcgcs060.ogg";
                public const string sfxcgcs061_ogg = "unittestingfindrabbitdessertworld.seg/audio/sound/sfxcgcs061.ogg";
                public const string sfxcgcs062_ogg = "unittestingfindrabbitdessertworld.seg/audio/sound/sfxcgcs062.ogg";
                public const string sfxcgcs063_ogg = "unittestingfindrabbitdessertworld.seg/audio/sound/sfxcgcs063.ogg";
                public const string sfxcgcs064_ogg = "unittestingfindrabbitdessertworld.seg/audio/sound/sfxcgcs064.ogg";
                public const string sfxcgcs065_ogg = "unittestingfindrabbitdessertworld.seg/audio/sound/sfxcgcs065.ogg";
                public const string sfxcgcs066_ogg = "unittestingfindrabbitdessertworld.seg/audio/sound/sfxcgcs066.ogg";
                public const string sfxcgcs067_ogg = "unittestingfindrabbitdessertworld.seg/audio/sound/sfxcgcs067.ogg";
                public const string sfxcgcs068_ogg = "unittestingfindrabbitdessertworld.seg/audio/sound/sfxcgcs068.ogg";
                public const string sfxcgcs069_ogg = "unittestingfindrabbitdessertworld.seg/audio/sound/sfxcgcs069.ogg";
                /// <summary>
                /// Holds the 12 sounds sfxcgcs058_ogg to sfxcgcs069_ogg in declaration order, so
                /// all.Length is 12 and all[11] is sfxcgcs069_ogg. readonly keeps the field from
                /// being reassigned, but the elements can still be overwritten, and that change is
                /// seen by every user of the shared array.
                /// </summary>
                public static readonly string[] all = new string[] {sfxcgcs058_ogg,sfxcgcs059_ogg,sfxcgcs060_ogg,sfxcgcs061_ogg,sfxcgcs062_ogg,sfxcgcs063_ogg,sfxcgcs064_ogg,sfxcgcs065_ogg,sfxcgcs066_ogg,sfxcgcs067_ogg,sfxcgcs068_ogg,sfxcgcs069_ogg};
            }
        }

        public static class prefab
        {
            /// <summary>
            /// There is only one prefab, so this group has no all array to iterate.
            /// </summary>
            public const string dessertworldhidepoint_prefab = "unittestingfindrabbitdessertworld.seg/prefab/dessertworldhidepoint.prefab";
        }
    }
}
