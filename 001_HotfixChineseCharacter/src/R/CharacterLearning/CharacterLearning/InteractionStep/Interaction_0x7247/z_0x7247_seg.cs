/*
 * Maps each asset of segment z_0x7247.seg to its path string. The paths are grouped in nested
 * static classes whose names match the folder under "z_0x7247.seg/" that holds each file: prefab,
 * texture, audio (split into sound and voice) and materials. Every path is a const string. Most
 * groups also expose a static readonly all array that repeats the group's constants in declaration
 * order, so callers can take one asset by name or a whole group at once. Nothing here loads or
 * checks files; the only state is those arrays.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x7247
{
    /// <summary>
    /// A static class cannot be instantiated, so this type only serves as the outer name for the
    /// nested groups.
    /// </summary>
    public static class z_0x7247_seg
    {
        public static class prefab
        {
            /// <summary>
            /// Because this is a const, C# copies the string into every compiled reference, so
            /// callers in other assemblies see an edited path only after they are rebuilt.
            /// </summary>
            public const string interaction_0x7247_prefab = "z_0x7247.seg/prefab/interaction_0x7247.prefab";
            public const string ui_wnd_0x7247_prefab = "z_0x7247.seg/prefab/ui_wnd_0x7247.prefab";

            /// <summary>
            /// Two entries in declaration order. The static initializer builds this array once.
            /// readonly stops the field from being reassigned but does not stop its elements from
            /// being written.
            /// </summary>
            public static readonly string[] all =
            {
                interaction_0x7247_prefab,
                ui_wnd_0x7247_prefab
            };
        }

        public static class texture
        {
            /// <summary>
            /// The file name bookpage.png also appears in every other segment in this group of
            /// files, and only the z_0x7247.seg prefix keeps these paths apart.
            /// </summary>
            public const string
                bookpage_png = "z_0x7247.seg/texture/bookpage.png";

            /// <summary>
            /// The identifier is an ASCII spelling of the file name, with a leading underscore and
            /// the extension turned into a suffix. The path keeps the original characters, so
            /// renaming the file means editing this string; the identifier alone does not name the
            /// file.
            /// </summary>
            public const string
                _xin_han_zi__xin_zi_jiao_xue__di35_ke_jiao_se__mao_mao_chong01_jpg =
                    "z_0x7247.seg/texture/新汉字-新字教学-第35课角色-毛毛虫01.jpg";

            public const string
                _xin_han_zi__xin_zi_jiao_xue__di35_ke_jiao_se__mao_mao_chong02_jpg =
                    "z_0x7247.seg/texture/新汉字-新字教学-第35课角色-毛毛虫02.jpg";

            public const string
                _xin_han_zi__xin_zi_jiao_xue__di35_ke_jiao_se__mao_mao_chong03_jpg =
                    "z_0x7247.seg/texture/新汉字-新字教学-第35课角色-毛毛虫03.jpg";

            public const string
                _xin_han_zi__xin_zi_jiao_xue__di35_ke_jiao_se__mao_mao_chong04_jpg =
                    "z_0x7247.seg/texture/新汉字-新字教学-第35课角色-毛毛虫04.jpg";

            public const string
                _xin_han_zi__xin_zi_jiao_xue__di35_ke_jiao_se__mao_mao_chong05_jpg =
                    "z_0x7247.seg/texture/新汉字-新字教学-第35课角色-毛毛虫05.jpg";

            /// <summary>
            /// The images 01 to 06 form a numbered run. Nothing enforces it, so a seventh image
            /// needs its own constant and a matching entry in all.
            /// </summary>
            public const string
                _xin_han_zi__xin_zi_jiao_xue__di35_ke_jiao_se__mao_mao_chong06_jpg =
                    "z_0x7247.seg/texture/新汉字-新字教学-第35课角色-毛毛虫06.jpg";

            /// <summary>
            /// Seven entries: bookpage_png is at index 0 and the numbered images follow at indexes
            /// 1 to 6, so image 04 is all[4] and image n is all[n].
            /// </summary>
            public static readonly string[] all =
            {
                bookpage_png,
                _xin_han_zi__xin_zi_jiao_xue__di35_ke_jiao_se__mao_mao_chong01_jpg,
                _xin_han_zi__xin_zi_jiao_xue__di35_ke_jiao_se__mao_mao_chong02_jpg,
                _xin_han_zi__xin_zi_jiao_xue__di35_ke_jiao_se__mao_mao_chong03_jpg,
                _xin_han_zi__xin_zi_jiao_xue__di35_ke_jiao_se__mao_mao_chong04_jpg,
                _xin_han_zi__xin_zi_jiao_xue__di35_ke_jiao_se__mao_mao_chong05_jpg,
                _xin_han_zi__xin_zi_jiao_xue__di35_ke_jiao_se__mao_mao_chong06_jpg
            };
        }

        public static class audio
        {
            public static class sound
            {
                public const string sfxcgxzpian11301_ogg = "z_0x7247.seg/audio/sound/sfxcgxzpian11301.ogg";
                public const string sfxcgxzpian11302_ogg = "z_0x7247.seg/audio/sound/sfxcgxzpian11302.ogg";
                public const string sfxcgxzpian11303_ogg = "z_0x7247.seg/audio/sound/sfxcgxzpian11303.ogg";
                public const string sfxcgxzpian11304_ogg = "z_0x7247.seg/audio/sound/sfxcgxzpian11304.ogg";
                public const string sfxcgxzpian11305_ogg = "z_0x7247.seg/audio/sound/sfxcgxzpian11305.ogg";
                public const string sfxcgxzpian11306_ogg = "z_0x7247.seg/audio/sound/sfxcgxzpian11306.ogg";

                /// <summary>
                /// Six entries in numeric order: sfxcgxzpian11301_ogg is all[0] and
                /// sfxcgxzpian11306_ogg is all[5], so the file ending 1130k sits at index k - 1.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    sfxcgxzpian11301_ogg, sfxcgxzpian11302_ogg, sfxcgxzpian11303_ogg, sfxcgxzpian11304_ogg,
                    sfxcgxzpian11305_ogg,
                    sfxcgxzpian11306_ogg
                };
            }

            public static class voice
            {
                public const string vxzpian001_ogg = "z_0x7247.seg/audio/voice/vxzpian001.ogg";
                public const string vxzpian002_ogg = "z_0x7247.seg/audio/voice/vxzpian002.ogg";
                public const string vxzpian003_ogg = "z_0x7247.seg/audio/voice/vxzpian003.ogg";
                public const string vxzpian004_ogg = "z_0x7247.seg/audio/voice/vxzpian004.ogg";
                public const string vxzpian005_ogg = "z_0x7247.seg/audio/voice/vxzpian005.ogg";
                public const string vxzpian006_ogg = "z_0x7247.seg/audio/voice/vxzpian006.ogg";
                public const string vxzpian007_ogg = "z_0x7247.seg/audio/voice/vxzpian007.ogg";
                public const string vxzpian008_ogg = "z_0x7247.seg/audio/voice/vxzpian008.ogg";
                public const string vxzpian009_ogg = "z_0x7247.seg/audio/voice/vxzpian009.ogg";
                public const string vxzpian010_ogg = "z_0x7247.seg/audio/voice/vxzpian010.ogg";
                public const string vxzpian011_ogg = "z_0x7247.seg/audio/voice/vxzpian011.ogg";
                public const string vxzpian012_ogg = "z_0x7247.seg/audio/voice/vxzpian012.ogg";
                public const string vxzpian013_ogg = "z_0x7247.seg/audio/voice/vxzpian013.ogg";

                /// <summary>
                /// Thirteen entries, running from vxzpian001 at index 0 to vxzpian013 at index 12,
                /// so voice n is all[n - 1]. The list is written out by hand, so a new voice needs
                /// both a constant and an entry here.
                /// </summary>
                public static readonly string[] all =
                {
                    vxzpian001_ogg, vxzpian002_ogg, vxzpian003_ogg, vxzpian004_ogg, vxzpian005_ogg, vxzpian006_ogg,
                    vxzpian007_ogg, vxzpian008_ogg, vxzpian009_ogg, vxzpian010_ogg, vxzpian011_ogg, vxzpian012_ogg,
                    vxzpian013_ogg
                };
            }
        }

        /// <summary>
        /// Unlike the other groups, materials has no all array, so its single path is reachable
        /// only through the constant itself.
        /// </summary>
        public static class materials
        {
            public const string
                _qi_miao_han_zi__dao_ju__zhu_si_he_zhu_si_qiu_mat = "z_0x7247.seg/materials/奇妙汉字-道具-蛛丝和蛛丝球.mat";
        }
    }
}
