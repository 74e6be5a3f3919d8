/*
 * Path constants for a segment with a scene, two sound effects and one prefab, nested by folder.
 */
namespace Hotfix.ChineseCharacter.R.Main.UnitTesting
{
    /// <summary>
    /// 本类为翻译 源表名: UnitTestingMagicPotionDessert.seg
    /// </summary>    
    public static class unittestingmagicpotiondessert_seg
    {
        /// <summary>
        /// Scene path at the segment root.
        /// </summary>
        public const string unittestingmagicpotiondessert_unity = "unittestingmagicpotiondessert.seg/unittestingmagicpotiondessert.unity";

        public static class audio
        {
            public static class sound
            {
                public const string sfxcgcs028_ogg = "unittestingmagicpotiondessert.seg/audio/sound/sfxcgcs028.ogg";
                public const string sfxcgcs029_ogg = "unittestingmagicpotiondessert.seg/audio/sound/sfxcgcs029.ogg";
                /// <summary>
                /// Holds both sounds, sfxcgcs028_ogg then sfxcgcs029_ogg, so all.Length is 2; the
                /// lone prefab below gets no such array.
                /// </summary>
                public static readonly string[] all = new string[] {sfxcgcs028_ogg,sfxcgcs029_ogg};
            }
        }

        public static class prefab
        {
            public const string dessertbattery_prefab = "unittestingmagicpotiondessert.seg/prefab/dessertbattery.prefab";
        }
    }
}
