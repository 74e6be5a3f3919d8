/*
 * Lists the grassland story-combat assets under "storycombatgrassland.seg/": the scene path, a
 * boss ship prefab, an option prefab and five sound effects. The prefab and audio.sound groups
 * each end with an all array that repeats their constants in declaration order, and the scene path
 * belongs to neither. The nested classes use the same group names as the desert and snowfield
 * segments, so the same member path reaches a different segment's assets.
 */
namespace Hotfix.ChineseCharacter.R.Main.StoryCombat
{
    public static class storycombatgrassland_seg
    {
        /// <summary>
        /// StoryCombatGrassland.unity
        /// </summary>
        public const string storycombatgrassland_unity = "storycombatgrassland.seg/storycombatgrassland.unity";

        /// <summary>
        /// The summary's internal capitals vanish in the value. "prefab/BossShipGrassLand.prefab"
        /// becomes "storycombatgrassland.seg/prefab/bossshipgrassland.prefab", and CocoOption
        /// becomes cocooption.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// prefab/BossShipGrassLand.prefab
            /// </summary>
            public const string bossshipgrassland_prefab = "storycombatgrassland.seg/prefab/bossshipgrassland.prefab";

            /// <summary>
            /// prefab/CocoOption.prefab
            /// </summary>
            public const string cocooption_prefab = "storycombatgrassland.seg/prefab/cocooption.prefab";

            /// <summary>
            /// Two entries, the boss ship first and then the option prefab, matching the constant
            /// order.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                "storycombatgrassland.seg/prefab/bossshipgrassland.prefab",
                "storycombatgrassland.seg/prefab/cocooption.prefab"
            };
        }

        public static class audio
        {
            /// <summary>
            /// Five effect paths numbered 01001, 01002, 01069, 01074 and 01075. 01069 is the number
            /// missing from the 01066 to 01073 run in storycombatbase_seg.audio.sound. As
            /// elsewhere, "sfx_cggg01001.ogg" is stored as "sfxcggg01001.ogg".
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// audio/sound/sfx_cggg01001.ogg
                /// </summary>
                public const string sfxcggg01001_ogg = "storycombatgrassland.seg/audio/sound/sfxcggg01001.ogg";

                /// <summary>
                /// audio/sound/sfx_cggg01002.ogg
                /// </summary>
                public const string sfxcggg01002_ogg = "storycombatgrassland.seg/audio/sound/sfxcggg01002.ogg";

                /// <summary>
                /// audio/sound/sfx_cggg01069.ogg
                /// </summary>
                public const string sfxcggg01069_ogg = "storycombatgrassland.seg/audio/sound/sfxcggg01069.ogg";

                /// <summary>
                /// audio/sound/sfx_cggg01074.ogg
                /// </summary>
                public const string sfxcggg01074_ogg = "storycombatgrassland.seg/audio/sound/sfxcggg01074.ogg";

                /// <summary>
                /// audio/sound/sfx_cggg01075.ogg
                /// </summary>
                public const string sfxcggg01075_ogg = "storycombatgrassland.seg/audio/sound/sfxcggg01075.ogg";

                /// <summary>
                /// Five entries in constant order. These are different paths from the base
                /// segment's sounds, because each one starts with the grassland segment folder.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "storycombatgrassland.seg/audio/sound/sfxcggg01001.ogg",
                    "storycombatgrassland.seg/audio/sound/sfxcggg01002.ogg",
                    "storycombatgrassland.seg/audio/sound/sfxcggg01069.ogg",
                    "storycombatgrassland.seg/audio/sound/sfxcggg01074.ogg",
                    "storycombatgrassland.seg/audio/sound/sfxcggg01075.ogg"
                };
            }
        }
    }
}
