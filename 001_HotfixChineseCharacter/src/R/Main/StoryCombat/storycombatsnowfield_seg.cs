/*
 * Lists the snowfield story-combat assets under "storycombatsnowfield.seg/": the scene path, a
 * boss ship prefab, an option prefab and four sound effects. The prefab and audio.sound groups
 * each end with an all array that restates their constants in declaration order. The scene
 * constant stands alone on the outer class and is in no array.
 */
namespace Hotfix.ChineseCharacter.R.Main.StoryCombat
{
    public static class storycombatsnowfield_seg
    {
        /// <summary>
        /// StoryCombatSnowfield.unity
        /// </summary>
        public const string storycombatsnowfield_unity = "storycombatsnowfield.seg/storycombatsnowfield.unity";

        /// <summary>
        /// The boss ship summary is mixed case and is lowercased in the value, giving
        /// "storycombatsnowfield.seg/prefab/bossshipsnowfield.prefab".
        /// "prefab/snowfieldoption.prefab" is already lowercase, so it only gains the segment
        /// prefix.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// prefab/BossShipSnowfield.prefab
            /// </summary>
            public const string bossshipsnowfield_prefab = "storycombatsnowfield.seg/prefab/bossshipsnowfield.prefab";

            /// <summary>
            /// prefab/snowfieldoption.prefab
            /// </summary>
            public const string snowfieldoption_prefab = "storycombatsnowfield.seg/prefab/snowfieldoption.prefab";

            /// <summary>
            /// Two entries, the boss ship at index 0 and the option prefab at index 1.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                "storycombatsnowfield.seg/prefab/bossshipsnowfield.prefab",
                "storycombatsnowfield.seg/prefab/snowfieldoption.prefab"
            };
        }

        public static class audio
        {
            /// <summary>
            /// Four effect paths numbered 01076, 01079, 01081 and 01082. 01080 between them belongs
            /// to storycombatbase_seg. "sfx_cggg01076.ogg" is stored as "sfxcggg01076.ogg".
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// audio/sound/sfx_cggg01076.ogg
                /// </summary>
                public const string sfxcggg01076_ogg = "storycombatsnowfield.seg/audio/sound/sfxcggg01076.ogg";

                /// <summary>
                /// audio/sound/sfx_cggg01079.ogg
                /// </summary>
                public const string sfxcggg01079_ogg = "storycombatsnowfield.seg/audio/sound/sfxcggg01079.ogg";

                /// <summary>
                /// audio/sound/sfx_cggg01081.ogg
                /// </summary>
                public const string sfxcggg01081_ogg = "storycombatsnowfield.seg/audio/sound/sfxcggg01081.ogg";

                /// <summary>
                /// audio/sound/sfx_cggg01082.ogg
                /// </summary>
                public const string sfxcggg01082_ogg = "storycombatsnowfield.seg/audio/sound/sfxcggg01082.ogg";

                /// <summary>
                /// Four entries in the same order as the constants above; a sound added as a
                /// constant must also be added here for iteration to reach it.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "storycombatsnowfield.seg/audio/sound/sfxcggg01076.ogg",
                    "storycombatsnowfield.seg/audio/sound/sfxcggg01079.ogg",
                    "storycombatsnowfield.seg/audio/sound/sfxcggg01081.ogg",
                    "storycombatsnowfield.seg/audio/sound/sfxcggg01082.ogg"
                };
            }
        }
    }
}
