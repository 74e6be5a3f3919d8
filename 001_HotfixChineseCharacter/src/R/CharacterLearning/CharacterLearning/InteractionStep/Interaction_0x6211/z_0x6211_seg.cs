/*
 * Maps each asset of the z_0x6211 segment to its string path. The paths are grouped in nested
 * static classes whose names mirror the subfolder after the "z_0x6211.seg/" root. Each path is a
 * constant, so callers refer to these names instead of repeating the literal. Categories with more
 * than one asset also expose an `all` array listing the same constants in declaration order, for
 * code that must walk a whole group. The prefab and texture categories hold a single asset each
 * and have no such array. There are no methods and no call order to keep, and the arrays are built
 * when their class is first used.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x6211
{
    public static class z_0x6211_seg
    {
        /// <summary>
        /// Block materials; every path ends in ".mat" and sits under the material subfolder.
        /// </summary>
        public static class material
        {
            public const string _xin_han_zi__xin_zi_jiao_xue__di28_ke_dao_ju__ji_mu_tu_an01_mat = "z_0x6211.seg/material/新汉字-新字教学-第28课道具-积木图案01.mat";
            public const string _xin_han_zi__xin_zi_jiao_xue__di28_ke_dao_ju__ji_mu_tu_an03_mat = "z_0x6211.seg/material/新汉字-新字教学-第28课道具-积木图案03.mat";
            public const string _xin_han_zi__xin_zi_jiao_xue__di28_ke_dao_ju__ji_mu_tu_an04_mat = "z_0x6211.seg/material/新汉字-新字教学-第28课道具-积木图案04.mat";
            public const string _xin_han_zi__xin_zi_jiao_xue__di28_ke_dao_ju__ji_mu_tu_an05_mat = "z_0x6211.seg/material/新汉字-新字教学-第28课道具-积木图案05.mat";
            public const string _xin_han_zi__xin_zi_jiao_xue__di28_ke_dao_ju__ji_mu_wu_tu_an_mat = "z_0x6211.seg/material/新汉字-新字教学-第28课道具-积木无图案.mat";

            /// <summary>
            /// Holds five entries, and the numbered files skip 02, so position does not follow the
            /// number in the name: index 1 is pattern 03, index 3 is pattern 05 and index 4 is the
            /// one without a pattern. readonly fixes only the array reference, so any caller can
            /// still overwrite the elements.
            /// </summary>
            public static readonly string[] all =
            {
                _xin_han_zi__xin_zi_jiao_xue__di28_ke_dao_ju__ji_mu_tu_an01_mat,
                _xin_han_zi__xin_zi_jiao_xue__di28_ke_dao_ju__ji_mu_tu_an03_mat,
                _xin_han_zi__xin_zi_jiao_xue__di28_ke_dao_ju__ji_mu_tu_an04_mat,
                _xin_han_zi__xin_zi_jiao_xue__di28_ke_dao_ju__ji_mu_tu_an05_mat,
                _xin_han_zi__xin_zi_jiao_xue__di28_ke_dao_ju__ji_mu_wu_tu_an_mat
            };
        }

        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// Sound effects numbered 08801 to 08812, with no gaps.
                /// </summary>
                public const string sfxcgxzwo08801_ogg = "z_0x6211.seg/audio/sound/sfxcgxzwo08801.ogg";
                public const string sfxcgxzwo08802_ogg = "z_0x6211.seg/audio/sound/sfxcgxzwo08802.ogg";
                public const string sfxcgxzwo08803_ogg = "z_0x6211.seg/audio/sound/sfxcgxzwo08803.ogg";
                public const string sfxcgxzwo08804_ogg = "z_0x6211.seg/audio/sound/sfxcgxzwo08804.ogg";
                public const string sfxcgxzwo08805_ogg = "z_0x6211.seg/audio/sound/sfxcgxzwo08805.ogg";
                public const string sfxcgxzwo08806_ogg = "z_0x6211.seg/audio/sound/sfxcgxzwo08806.ogg";
                public const string sfxcgxzwo08807_ogg = "z_0x6211.seg/audio/sound/sfxcgxzwo08807.ogg";
                public const string sfxcgxzwo08808_ogg = "z_0x6211.seg/audio/sound/sfxcgxzwo08808.ogg";
                public const string sfxcgxzwo08809_ogg = "z_0x6211.seg/audio/sound/sfxcgxzwo08809.ogg";
                public const string sfxcgxzwo08810_ogg = "z_0x6211.seg/audio/sound/sfxcgxzwo08810.ogg";
                public const string sfxcgxzwo08811_ogg = "z_0x6211.seg/audio/sound/sfxcgxzwo08811.ogg";
                public const string sfxcgxzwo08812_ogg = "z_0x6211.seg/audio/sound/sfxcgxzwo08812.ogg";

                /// <summary>
                /// Twelve entries in numeric order, so index i holds file 08801 + i; for example,
                /// index 11 is 08812.
                /// </summary>
                public static readonly string[] all =
                {
                    sfxcgxzwo08801_ogg,
                    sfxcgxzwo08802_ogg,
                    sfxcgxzwo08803_ogg,
                    sfxcgxzwo08804_ogg,
                    sfxcgxzwo08805_ogg,
                    sfxcgxzwo08806_ogg,
                    sfxcgxzwo08807_ogg,
                    sfxcgxzwo08808_ogg,
                    sfxcgxzwo08809_ogg,
                    sfxcgxzwo08810_ogg,
                    sfxcgxzwo08811_ogg,
                    sfxcgxzwo08812_ogg
                };
            }

            public static class voice
            {
                /// <summary>
                /// Seven voice clips, vxzwo001 through vxzwo007.
                /// </summary>
                public const string vxzwo001_ogg = "z_0x6211.seg/audio/voice/vxzwo001.ogg";
                public const string vxzwo002_ogg = "z_0x6211.seg/audio/voice/vxzwo002.ogg";
                public const string vxzwo003_ogg = "z_0x6211.seg/audio/voice/vxzwo003.ogg";
                public const string vxzwo004_ogg = "z_0x6211.seg/audio/voice/vxzwo004.ogg";
                public const string vxzwo005_ogg = "z_0x6211.seg/audio/voice/vxzwo005.ogg";
                public const string vxzwo006_ogg = "z_0x6211.seg/audio/voice/vxzwo006.ogg";
                public const string vxzwo007_ogg = "z_0x6211.seg/audio/voice/vxzwo007.ogg";

                /// <summary>
                /// Index i holds clip number i + 1, so index 6 is vxzwo007.
                /// </summary>
                public static readonly string[] all =
                {
                    vxzwo001_ogg,
                    vxzwo002_ogg,
                    vxzwo003_ogg,
                    vxzwo004_ogg,
                    vxzwo005_ogg,
                    vxzwo006_ogg,
                    vxzwo007_ogg
                };
            }
        }

        public static class prefab
        {
            /// <summary>
            /// Main prefab for this step; it is the only prefab, so no `all` list exists here.
            /// </summary>
            public const string interaction_0x6211_prefab = "z_0x6211.seg/prefab/interaction_0x6211.prefab";
        }

        public static class texture
        {
            /// <summary>
            /// Lone texture, again without an `all` array, so code that loops over the category
            /// arrays will not reach it.
            /// </summary>
            public const string bookpage_png = "z_0x6211.seg/texture/bookpage.png";
        }
    }
}
