/*
 * Holds the asset paths of segment z_0x7259.seg as const strings. They sit in nested static
 * classes named after the folders under it: material, prefab, texture, and audio with sound and
 * voice. Every group here has an all array that repeats its constants in declaration order, which
 * gives callers both single-asset and whole-group access. The values are fixed at compile time,
 * and the only runtime state is those arrays.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x7259
{
    public static class z_0x7259_seg
    {
        public static class material
        {
            public const string goodmat_mat = "z_0x7259.seg/material/goodmat.mat";
            public const string redmat_mat = "z_0x7259.seg/material/redmat.mat";

            /// <summary>
            /// Two entries: goodmat_mat at index 0 and redmat_mat at index 1.
            /// </summary>
            public static readonly string[] all = new string[] {goodmat_mat, redmat_mat};
        }

        public static class prefab
        {
            public const string interaction_0x7259_prefab = "z_0x7259.seg/prefab/interaction_0x7259.prefab";

            /// <summary>
            /// The option item names carry the digits 0, 1 and 2 and are declared in that order
            /// after the interaction prefab.
            /// </summary>
            public const string optionitem_0whitetooth7259_prefab =
                "z_0x7259.seg/prefab/optionitem_0whitetooth7259.prefab";

            public const string optionitem_1goldtooth7259_prefab =
                "z_0x7259.seg/prefab/optionitem_1goldtooth7259.prefab";

            public const string optionitem_2dimondtooth7259_prefab =
                "z_0x7259.seg/prefab/optionitem_2dimondtooth7259.prefab";

            /// <summary>
            /// Four entries. The interaction prefab is at index 0, and the option item with digit n
            /// is at all[n + 1], so the item with digit 2 is all[3].
            /// </summary>
            public static readonly string[] all = new string[]
            {
                interaction_0x7259_prefab, optionitem_0whitetooth7259_prefab, optionitem_1goldtooth7259_prefab,
                optionitem_2dimondtooth7259_prefab
            };
        }

        public static class texture
        {
            public const string bookpage_png = "z_0x7259.seg/texture/bookpage.png";

            /// <summary>
            /// The identifier is an ASCII spelling of the non-ASCII file name. The path string
            /// keeps the original characters, so that string is what has to change if the file is
            /// renamed.
            /// </summary>
            public const string _xin_han_zi__xin_shou_jiao_xue__di1_ke_dao_ju__han_zi_kou_ya_e__ya01_png =
                "z_0x7259.seg/texture/新汉字-新手教学-第1课道具-汉字口牙耳-牙01.png";

            public const string _xin_han_zi__xin_shou_jiao_xue__di1_ke_dao_ju__han_zi_kou_ya_e__ya02_png =
                "z_0x7259.seg/texture/新汉字-新手教学-第1课道具-汉字口牙耳-牙02.png";

            public const string _xin_han_zi__xin_shou_jiao_xue__di1_ke_dao_ju__han_zi_kou_ya_e__ya03_png =
                "z_0x7259.seg/texture/新汉字-新手教学-第1课道具-汉字口牙耳-牙03.png";

            public const string _xin_han_zi__xin_shou_jiao_xue__di1_ke_dao_ju__han_zi_kou_ya_e__ya04_png =
                "z_0x7259.seg/texture/新汉字-新手教学-第1课道具-汉字口牙耳-牙04.png";

            /// <summary>
            /// Five entries: bookpage_png at index 0, then images 01 to 04 at indexes 1 to 4.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                bookpage_png, _xin_han_zi__xin_shou_jiao_xue__di1_ke_dao_ju__han_zi_kou_ya_e__ya01_png,
                _xin_han_zi__xin_shou_jiao_xue__di1_ke_dao_ju__han_zi_kou_ya_e__ya02_png,
                _xin_han_zi__xin_shou_jiao_xue__di1_ke_dao_ju__han_zi_kou_ya_e__ya03_png,
                _xin_han_zi__xin_shou_jiao_xue__di1_ke_dao_ju__han_zi_kou_ya_e__ya04_png
            };
        }

        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// This sound has a different stem and number from the ya run that follows, yet it
                /// is still first in all.
                /// </summary>
                public const string sfxcgxzkou00204_ogg = "z_0x7259.seg/audio/sound/sfxcgxzkou00204.ogg";
                public const string sfxcgxzya01501_ogg = "z_0x7259.seg/audio/sound/sfxcgxzya01501.ogg";
                public const string sfxcgxzya01502_ogg = "z_0x7259.seg/audio/sound/sfxcgxzya01502.ogg";
                public const string sfxcgxzya01503_ogg = "z_0x7259.seg/audio/sound/sfxcgxzya01503.ogg";
                public const string sfxcgxzya01504_ogg = "z_0x7259.seg/audio/sound/sfxcgxzya01504.ogg";
                public const string sfxcgxzya01505_ogg = "z_0x7259.seg/audio/sound/sfxcgxzya01505.ogg";
                public const string sfxcgxzya01506_ogg = "z_0x7259.seg/audio/sound/sfxcgxzya01506.ogg";
                public const string sfxcgxzya01507_ogg = "z_0x7259.seg/audio/sound/sfxcgxzya01507.ogg";
                public const string sfxcgxzya01508_ogg = "z_0x7259.seg/audio/sound/sfxcgxzya01508.ogg";
                public const string sfxcgxzya01509_ogg = "z_0x7259.seg/audio/sound/sfxcgxzya01509.ogg";

                /// <summary>
                /// Ten entries. sfxcgxzkou00204_ogg is at index 0, followed by sfxcgxzya01501 to
                /// 01509 at indexes 1 to 9, so the file ending 0150k is all[k].
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    sfxcgxzkou00204_ogg, sfxcgxzya01501_ogg, sfxcgxzya01502_ogg, sfxcgxzya01503_ogg,
                    sfxcgxzya01504_ogg,
                    sfxcgxzya01505_ogg, sfxcgxzya01506_ogg, sfxcgxzya01507_ogg, sfxcgxzya01508_ogg, sfxcgxzya01509_ogg
                };
            }

            public static class voice
            {
                public const string vxzya001_ogg = "z_0x7259.seg/audio/voice/vxzya001.ogg";
                public const string vxzya002_ogg = "z_0x7259.seg/audio/voice/vxzya002.ogg";
                public const string vxzya003_ogg = "z_0x7259.seg/audio/voice/vxzya003.ogg";
                public const string vxzya004_ogg = "z_0x7259.seg/audio/voice/vxzya004.ogg";

                /// <summary>
                /// Four entries, with vxzya00n at index n - 1.
                /// </summary>
                public static readonly string[] all = new string[] {vxzya001_ogg, vxzya002_ogg, vxzya003_ogg, vxzya004_ogg};
            }

        }
    }
}
