/*
 * Lists the asset paths of segment z_0x7532.seg as const strings in nested static classes:
 * materials, prefab, audio sound and voice, and texture. The first three groups carry all arrays
 * that repeat their constants in declaration order. The texture group holds only bookpage with no
 * array.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x7532
{
    public static class z_0x7532_seg
    {
        public static class materials
        {
            /// <summary>
            /// The file names use non-ASCII characters, and the identifiers are ASCII spellings of
            /// them. The path strings are what name the files.
            /// </summary>
            public const string _xin_han_zi__xin_zi_jiao_xue__di14_ke_chang_jing__han_zi_you_jia_shen_dian__xiao_qiao_ti_shi_mat = "z_0x7532.seg/materials/新汉字-新字教学-第14课场景-汉字由甲申电-小桥提示.mat";
            public const string _xin_han_zi__xin_zi_jiao_xue__di17_ke_chang_jing__han_zi_shui__shui_guan_mat = "z_0x7532.seg/materials/新汉字-新字教学-第17课场景-汉字水-水管.mat";
            public const string _xin_han_zi__xin_zi_jiao_xue__di17_ke_chang_jing__han_zi_shui__shui_guan_shan_shuo_mat = "z_0x7532.seg/materials/新汉字-新字教学-第17课场景-汉字水-水管闪烁.mat";

            /// <summary>
            /// Three entries, in the same order as the constants above.
            /// </summary>
            public static readonly string[] all =
            {
                _xin_han_zi__xin_zi_jiao_xue__di14_ke_chang_jing__han_zi_you_jia_shen_dian__xiao_qiao_ti_shi_mat,
                _xin_han_zi__xin_zi_jiao_xue__di17_ke_chang_jing__han_zi_shui__shui_guan_mat,
                _xin_han_zi__xin_zi_jiao_xue__di17_ke_chang_jing__han_zi_shui__shui_guan_shan_shuo_mat
            };
        }

        public static class prefab
        {
            public const string interaction_0x7532_prefab = "z_0x7532.seg/prefab/interaction_0x7532.prefab";
            /// <summary>
            /// The four option item bases are numbered 0 to 3 in their names and declared in that
            /// order.
            /// </summary>
            public const string optionitemobjbase0_prefab = "z_0x7532.seg/prefab/optionitemobjbase0.prefab";
            public const string optionitemobjbase1_prefab = "z_0x7532.seg/prefab/optionitemobjbase1.prefab";
            public const string optionitemobjbase2_prefab = "z_0x7532.seg/prefab/optionitemobjbase2.prefab";
            public const string optionitemobjbase3_prefab = "z_0x7532.seg/prefab/optionitemobjbase3.prefab";
            public const string ui_wnd_0x7532_prefab = "z_0x7532.seg/prefab/ui_wnd_0x7532.prefab";

            /// <summary>
            /// Six entries. The interaction prefab is at 0, optionitemobjbase0 to 3 are at indexes
            /// 1 to 4 (base n is all[n + 1], so base 3 is all[4]), and the ui window prefab is at
            /// 5.
            /// </summary>
            public static readonly string[] all =
            {
                interaction_0x7532_prefab,
                optionitemobjbase0_prefab,
                optionitemobjbase1_prefab,
                optionitemobjbase2_prefab,
                optionitemobjbase3_prefab,
                ui_wnd_0x7532_prefab
            };
        }

        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// The sounds are declared alphabetically by stem: the dian file, then the jia run,
                /// then the you files.
                /// </summary>
                public const string sfxcgxzdian10002_ogg = "z_0x7532.seg/audio/sound/sfxcgxzdian10002.ogg";
                public const string sfxcgxzjia09801_ogg = "z_0x7532.seg/audio/sound/sfxcgxzjia09801.ogg";
                public const string sfxcgxzjia09802_ogg = "z_0x7532.seg/audio/sound/sfxcgxzjia09802.ogg";
                public const string sfxcgxzjia09803_ogg = "z_0x7532.seg/audio/sound/sfxcgxzjia09803.ogg";
                public const string sfxcgxzjia09804_ogg = "z_0x7532.seg/audio/sound/sfxcgxzjia09804.ogg";
                public const string sfxcgxzjia09805_ogg = "z_0x7532.seg/audio/sound/sfxcgxzjia09805.ogg";
                public const string sfxcgxzyou09701_ogg = "z_0x7532.seg/audio/sound/sfxcgxzyou09701.ogg";
                public const string sfxcgxzyou09705_ogg = "z_0x7532.seg/audio/sound/sfxcgxzyou09705.ogg";
                public const string sfxcgxzyou09707_ogg = "z_0x7532.seg/audio/sound/sfxcgxzyou09707.ogg";

                /// <summary>
                /// Nine entries. The dian file is at index 0, jia09801 to 09805 are at 1 to 5, and
                /// the you files are at 6 to 8. The you numbers skip (01, 05, 07), so their index
                /// cannot be worked out from the number.
                /// </summary>
                public static readonly string[] all =
                {
                    sfxcgxzdian10002_ogg, sfxcgxzjia09801_ogg, sfxcgxzjia09802_ogg, sfxcgxzjia09803_ogg,
                    sfxcgxzjia09804_ogg, sfxcgxzjia09805_ogg, sfxcgxzyou09701_ogg, sfxcgxzyou09705_ogg, sfxcgxzyou09707_ogg
                };
            }

            public static class voice
            {
                public const string vxzjia001_ogg = "z_0x7532.seg/audio/voice/vxzjia001.ogg";
                public const string vxzjia002_ogg = "z_0x7532.seg/audio/voice/vxzjia002.ogg";
                public const string vxzjia003_ogg = "z_0x7532.seg/audio/voice/vxzjia003.ogg";
                public const string vxzjia004_ogg = "z_0x7532.seg/audio/voice/vxzjia004.ogg";
                public const string vxzjia005_ogg = "z_0x7532.seg/audio/voice/vxzjia005.ogg";
                public const string vxzjia006_ogg = "z_0x7532.seg/audio/voice/vxzjia006.ogg";
                public const string vxzjia007_ogg = "z_0x7532.seg/audio/voice/vxzjia007.ogg";

                /// <summary>
                /// Seven entries, with vxzjia00n at index n - 1.
                /// </summary>
                public static readonly string[] all =
                {
                    vxzjia001_ogg, vxzjia002_ogg, vxzjia003_ogg, vxzjia004_ogg, vxzjia005_ogg, vxzjia006_ogg, vxzjia007_ogg
                };
            }
        }

        public static class texture
        {
            /// <summary>
            /// This is the only texture in the segment and, unlike the other groups, it has no all
            /// array.
            /// </summary>
            public const string bookpage_png = "z_0x7532.seg/texture/bookpage.png";
        }
    }
}
