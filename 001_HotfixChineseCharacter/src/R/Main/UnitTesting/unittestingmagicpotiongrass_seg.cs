/*
 * Holds the path strings for the unittestingmagicpotiongrass.seg folder: its scene, two sound
 * effects that are also listed in an all array, and one prefab, grassbattery, rather than a UI
 * frame.
 */
namespace Hotfix.ChineseCharacter.R.Main.UnitTesting
{
    public static class unittestingmagicpotiongrass_seg
    {
        public const string unittestingmagicpotiongrass_unity = "unittestingmagicpotiongrass.seg/unittestingmagicpotiongrass.unity";

        public static class audio
        {
            public static class sound
            {
                public const string sfxcgcs031_ogg = "unittestingmagicpotiongrass.seg/audio/sound/sfxcgcs031.ogg";
                public const string sfxcgcs032_ogg = "unittestingmagicpotiongrass.seg/audio/sound/sfxcgcs032.ogg";

                /// <summary>
                /// Both sound paths, 031 then 032, as literal copies that must change along with
                /// the constants.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "unittestingmagicpotiongrass.seg/audio/sound/sfxcgcs031.ogg",
                    "unittestingmagicpotiongrass.seg/audio/sound/sfxcgcs032.ogg",
                };
            }
        }

        public static class prefab
        {
            public const string grassbattery_prefab = "unittestingmagicpotiongrass.seg/prefab/grassbattery.prefab";
        }
    }
}
