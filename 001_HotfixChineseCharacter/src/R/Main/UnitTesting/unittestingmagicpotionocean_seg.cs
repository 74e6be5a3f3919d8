/*
 * Holds the path strings for the unittestingmagicpotionocean.seg folder: its scene, four sound
 * effects numbered 034 to 037 that are also listed in an all array, and the oceanbattery prefab.
 */
namespace Hotfix.ChineseCharacter.R.Main.UnitTesting
{
    public static class unittestingmagicpotionocean_seg
    {
        public const string unittestingmagicpotionocean_unity = "unittestingmagicpotionocean.seg/unittestingmagicpotionocean.unity";

        public static class audio
        {
            public static class sound
            {
                public const string sfxcgcs034_ogg = "unittestingmagicpotionocean.seg/audio/sound/sfxcgcs034.ogg";
                public const string sfxcgcs035_ogg = "unittestingmagicpotionocean.seg/audio/sound/sfxcgcs035.ogg";
                public const string sfxcgcs036_ogg = "unittestingmagicpotionocean.seg/audio/sound/sfxcgcs036.ogg";
                public const string sfxcgcs037_ogg = "unittestingmagicpotionocean.seg/audio/sound/sfxcgcs037.ogg";

                /// <summary>
                /// The four sound paths in declaration order as literal copies, so all[0] ends in
                /// sfxcgcs034 and all[3] in sfxcgcs037; adding a file means editing both the
                /// constants and this list.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "unittestingmagicpotionocean.seg/audio/sound/sfxcgcs034.ogg",
                    "unittestingmagicpotionocean.seg/audio/sound/sfxcgcs035.ogg",
                    "unittestingmagicpotionocean.seg/audio/sound/sfxcgcs036.ogg",
                    "unittestingmagicpotionocean.seg/audio/sound/sfxcgcs037.ogg",
                };
            }
        }

        public static class prefab
        {
            /// <summary>
            /// The segment's only prefab path, with no all array beside it.
            /// </summary>
            public const string oceanbattery_prefab = "unittestingmagicpotionocean.seg/prefab/oceanbattery.prefab";
        }
    }
}
