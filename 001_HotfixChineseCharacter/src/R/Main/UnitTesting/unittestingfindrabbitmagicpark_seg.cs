/*
 * Path constants for one segment: its scene, four sound effects and one prefab, grouped by folder.
 */
namespace Hotfix.ChineseCharacter.R.Main.UnitTesting
{
    /// <summary>
    /// 本类为翻译 源表名: UnitTestingFindRabbitMagicPark.seg
    /// </summary>    
    public static class unittestingfindrabbitmagicpark_seg
    {
        public const string unittestingfindrabbitmagicpark_unity = "unittestingfindrabbitmagicpark.seg/unittestingfindrabbitmagicpark.unity";

        public static class audio
        {
            public static class sound
            {
                public const string sfxcgcs082_ogg = "unittestingfindrabbitmagicpark.seg/audio/sound/sfxcgcs082.ogg";
                public const string sfxcgcs083_ogg = "unittestingfindrabbitmagicpark.seg/audio/sound/sfxcgcs083.ogg";
                public const string sfxcgcs084_ogg = "unittestingfindrabbitmagicpark.seg/audio/sound/sfxcgcs084.ogg";
                public const string sfxcgcs085_ogg = "unittestingfindrabbitmagicpark.seg/audio/sound/sfxcgcs085.ogg";
                /// <summary>
                /// Four entries, sfxcgcs082_ogg to sfxcgcs085_ogg in declaration order; an index
                /// past 3 throws IndexOutOfRangeException.
                /// </summary>
                public static readonly string[] all = new string[] {sfxcgcs082_ogg,sfxcgcs083_ogg,sfxcgcs084_ogg,sfxcgcs085_ogg};
            }
        }

        public static class prefab
        {
            /// <summary>
            /// The path lies under prefab/ inside the segment folder, just as this class sits under
            /// the segment class.
            /// </summary>
            public const string magicparkhidepoint_prefab = "unittestingfindrabbitmagicpark.seg/prefab/magicparkhidepoint.prefab";
        }
    }
}
