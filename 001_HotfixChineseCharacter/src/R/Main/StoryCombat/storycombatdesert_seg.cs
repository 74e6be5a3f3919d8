/*
 * Lists the desert story-combat assets under "storycombatdesert.seg/": the scene path, a boss ship
 * prefab, an option prefab and four sound effects. The prefab and audio.sound groups each carry an
 * all array in constant order, and the scene constant stands outside both. None of these sound
 * file names appears in storycombatbase_seg, which has 01087_1 and 01087_2 but no plain 01087.
 */
namespace Hotfix.ChineseCharacter.R.Main.StoryCombat
{
    public static class storycombatdesert_seg
    {
        /// <summary>
        /// StoryCombatDesert.unity
        /// </summary>
        public const string storycombatdesert_unity = "storycombatdesert.seg/storycombatdesert.unity";

        /// <summary>
        /// Mixed-case summary names are stored lowercased. For example,
        /// "prefab/BossShipDesert.prefab" becomes
        /// "storycombatdesert.seg/prefab/bossshipdesert.prefab", and DesertOption becomes
        /// desertoption.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// prefab/BossShipDesert.prefab
            /// </summary>
            public const string bossshipdesert_prefab = "storycombatdesert.seg/prefab/bossshipdesert.prefab";

            /// <summary>
            /// prefab/DesertOption.prefab
            /// </summary>
            public const string desertoption_prefab = "storycombatdesert.seg/prefab/desertoption.prefab";

            /// <summary>
            /// Two entries, the boss ship at index 0 and the option prefab at index 1, matching the
            /// constants.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                "storycombatdesert.seg/prefab/bossshipdesert.prefab",
                "storycombatdesert.seg/prefab/desertoption.prefab"
            };
        }

        public static class audio
        {
            /// <summary>
            /// The stored names drop the underscore after "sfx": "audio/sound/sfx_cggg01084.ogg"
            /// becomes "storycombatdesert.seg/audio/sound/sfxcggg01084.ogg".
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// audio/sound/sfx_cggg01084.ogg
                /// </summary>
                public const string sfxcggg01084_ogg = "storycombatdesert.seg/audio/sound/sfxcggg01084.ogg";

                /// <summary>
                /// audio/sound/sfx_cggg01087.ogg
                /// </summary>
                public const string sfxcggg01087_ogg = "storycombatdesert.seg/audio/sound/sfxcggg01087.ogg";

                /// <summary>
                /// audio/sound/sfx_cggg01088.ogg
                /// </summary>
                public const string sfxcggg01088_ogg = "storycombatdesert.seg/audio/sound/sfxcggg01088.ogg";

                /// <summary>
                /// audio/sound/sfx_cggg01089.ogg
                /// </summary>
                public const string sfxcggg01089_ogg = "storycombatdesert.seg/audio/sound/sfxcggg01089.ogg";

                /// <summary>
                /// Four entries in constant order, 01084 followed by 01087 to 01089.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "storycombatdesert.seg/audio/sound/sfxcggg01084.ogg",
                    "storycombatdesert.seg/audio/sound/sfxcggg01087.ogg",
                    "storycombatdesert.seg/audio/sound/sfxcggg01088.ogg",
                    "storycombatdesert.seg/audio/sound/sfxcggg01089.ogg"
                };
            }
        }
    }
}
