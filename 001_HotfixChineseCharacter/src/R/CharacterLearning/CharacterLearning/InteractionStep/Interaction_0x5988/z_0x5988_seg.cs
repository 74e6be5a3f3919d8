/*
 * Lists the asset paths of the z_0x5988.seg bundle, the largest set shown. Besides prefabs,
 * materials, audio and a few loose textures, it has two nested texture folders: targettextures,
 * and mattextures with five subfolders of three files each. Every group with more than one file
 * has its own all array in declaration order. An all array never includes the paths of nested
 * classes, so texture.all holds only the five files placed directly under texture. Many constants
 * name non-ASCII files through underscore-joined identifiers; only the string values must match
 * the assets.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5988
{
    public static class z_0x5988_seg
    {
        public static class material
        {
            public const string eyeshadowmat_mat = "z_0x5988.seg/material/eyeshadowmat.mat";
            /// <summary>
            /// The shader file sits in the material folder, so material.all mixes a .mat and a
            /// .shader; code that loads this list should not assume every entry is a material.
            /// </summary>
            public const string mask2_2tex_uv1_transparent_shader = "z_0x5988.seg/material/mask2_2tex_uv1_transparent.shader";

            /// <summary>
            /// Two entries: the material at index 0 and the shader at index 1.
            /// </summary>
            public static readonly string[] all =
            {
                "z_0x5988.seg/material/eyeshadowmat.mat",
                "z_0x5988.seg/material/mask2_2tex_uv1_transparent.shader",
            };
        }

        public static class prefab
        {
            public const string interaction_0x5988_prefab = "z_0x5988.seg/prefab/interaction_0x5988.prefab";
            public const string optionitemobjbase_makeups5988_prefab = "z_0x5988.seg/prefab/optionitemobjbase_makeups5988.prefab";
            public const string ui_wnd_uipart5988_prefab = "z_0x5988.seg/prefab/ui_wnd_uipart5988.prefab";

            /// <summary>
            /// Three prefabs: the step's main prefab at index 0, then an option item base and a UI
            /// part window.
            /// </summary>
            public static readonly string[] all =
            {
                "z_0x5988.seg/prefab/interaction_0x5988.prefab",
                "z_0x5988.seg/prefab/optionitemobjbase_makeups5988.prefab",
                "z_0x5988.seg/prefab/ui_wnd_uipart5988.prefab",
            };
        }

        public static class texture
        {
            public const string bookpage_png = "z_0x5988.seg/texture/bookpage.png";
            public const string particle_png = "z_0x5988.seg/texture/particle.png";
            /// <summary>
            /// Where a file name has a hyphen, the identifier has a double underscore; identifiers
            /// only need to be unique within their class, and the compiler rejects a clash.
            /// </summary>
            public const string _quan_tou_tie_tu_png = "z_0x5988.seg/texture/全透贴图.png";
            public const string _xin_han_zi__xin_zi_jiao_xue__di25_ke_jiao_se__ma_ma__kou_hong_png = "z_0x5988.seg/texture/新汉字-新字教学-第25课角色-妈妈-口红.png";
            public const string _xin_han_zi__xin_zi_jiao_xue__di25_ke_jiao_se__ma_ma__sai_hong_yuan_shi_png = "z_0x5988.seg/texture/新汉字-新字教学-第25课角色-妈妈-腮红原始.png";

            /// <summary>
            /// Five entries for the files directly under texture; the twenty-four files in
            /// targettextures and mattextures appear only in the all arrays of those classes.
            /// </summary>
            public static readonly string[] all =
            {
                "z_0x5988.seg/texture/bookpage.png",
                "z_0x5988.seg/texture/particle.png",
                "z_0x5988.seg/texture/全透贴图.png",
                "z_0x5988.seg/texture/新汉字-新字教学-第25课角色-妈妈-口红.png",
                "z_0x5988.seg/texture/新汉字-新字教学-第25课角色-妈妈-腮红原始.png",
            };

            /// <summary>
            /// Nine target textures in three sets of three numbered files; with set s counted from
            /// 0 and file number n from 1 to 3, a file sits at index 3 * s + n - 1 in all, e.g. the
            /// second set's third file is at 3 * 1 + 3 - 1 = 5.
            /// </summary>
            public static class targettextures
            {
                public const string _xin_han_zi__xin_zi_jiao_xue__di25_ke_jiao_se__ma_ma__kou_hong1_png = "z_0x5988.seg/texture/targettextures/新汉字-新字教学-第25课角色-妈妈-口红1.png";
                public const string _xin_han_zi__xin_zi_jiao_xue__di25_ke_jiao_se__ma_ma__kou_hong2_png = "z_0x5988.seg/texture/targettextures/新汉字-新字教学-第25课角色-妈妈-口红2.png";
                public const string _xin_han_zi__xin_zi_jiao_xue__di25_ke_jiao_se__ma_ma__kou_hong3_png = "z_0x5988.seg/texture/targettextures/新汉字-新字教学-第25课角色-妈妈-口红3.png";
                public const string _xin_han_zi__xin_zi_jiao_xue__di25_ke_jiao_se__ma_ma__sai_hong1_png = "z_0x5988.seg/texture/targettextures/新汉字-新字教学-第25课角色-妈妈-腮红1.png";
                public const string _xin_han_zi__xin_zi_jiao_xue__di25_ke_jiao_se__ma_ma__sai_hong2_png = "z_0x5988.seg/texture/targettextures/新汉字-新字教学-第25课角色-妈妈-腮红2.png";
                public const string _xin_han_zi__xin_zi_jiao_xue__di25_ke_jiao_se__ma_ma__sai_hong3_png = "z_0x5988.seg/texture/targettextures/新汉字-新字教学-第25课角色-妈妈-腮红3.png";
                public const string _xin_han_zi__xin_zi_jiao_xue__di25_ke_jiao_se__ma_ma__hua_wen1_png = "z_0x5988.seg/texture/targettextures/新汉字-新字教学-第25课角色-妈妈-花纹1.png";
                public const string _xin_han_zi__xin_zi_jiao_xue__di25_ke_jiao_se__ma_ma__hua_wen2_png = "z_0x5988.seg/texture/targettextures/新汉字-新字教学-第25课角色-妈妈-花纹2.png";
                public const string _xin_han_zi__xin_zi_jiao_xue__di25_ke_jiao_se__ma_ma__hua_wen3_png = "z_0x5988.seg/texture/targettextures/新汉字-新字教学-第25课角色-妈妈-花纹3.png";

                /// <summary>
                /// The order here must stay grouped by set and then by number for the index rule
                /// above to hold.
                /// </summary>
                public static readonly string[] all =
                {
                    "z_0x5988.seg/texture/targettextures/新汉字-新字教学-第25课角色-妈妈-口红1.png",
                    "z_0x5988.seg/texture/targettextures/新汉字-新字教学-第25课角色-妈妈-口红2.png",
                    "z_0x5988.seg/texture/targettextures/新汉字-新字教学-第25课角色-妈妈-口红3.png",
                    "z_0x5988.seg/texture/targettextures/新汉字-新字教学-第25课角色-妈妈-腮红1.png",
                    "z_0x5988.seg/texture/targettextures/新汉字-新字教学-第25课角色-妈妈-腮红2.png",
                    "z_0x5988.seg/texture/targettextures/新汉字-新字教学-第25课角色-妈妈-腮红3.png",
                    "z_0x5988.seg/texture/targettextures/新汉字-新字教学-第25课角色-妈妈-花纹1.png",
                    "z_0x5988.seg/texture/targettextures/新汉字-新字教学-第25课角色-妈妈-花纹2.png",
                    "z_0x5988.seg/texture/targettextures/新汉字-新字教学-第25课角色-妈妈-花纹3.png",
                };
            }

            /// <summary>
            /// mattextures has no all array of its own; a full list of its fifteen files has to be
            /// built by joining the all arrays of its five subclasses.
            /// </summary>
            public static class mattextures
            {
                /// <summary>
                /// Three jpg files numbered 1 to 3, at indexes 0 to 2 of eyebrushes.all.
                /// </summary>
                public static class eyebrushes
                {
                    public const string _xin_han_zi__xin_zi_jiao_xue__di25_ke_dao_ju__hua_zhuang_yong_pin__yan_ying_shua1_jpg = "z_0x5988.seg/texture/mattextures/eyebrushes/新汉字-新字教学-第25课道具-化妆用品-眼影刷1.jpg";
                    public const string _xin_han_zi__xin_zi_jiao_xue__di25_ke_dao_ju__hua_zhuang_yong_pin__yan_ying_shua2_jpg = "z_0x5988.seg/texture/mattextures/eyebrushes/新汉字-新字教学-第25课道具-化妆用品-眼影刷2.jpg";
                    public const string _xin_han_zi__xin_zi_jiao_xue__di25_ke_dao_ju__hua_zhuang_yong_pin__yan_ying_shua3_jpg = "z_0x5988.seg/texture/mattextures/eyebrushes/新汉字-新字教学-第25课道具-化妆用品-眼影刷3.jpg";

                    public static readonly string[] all =
                    {
                        "z_0x5988.seg/texture/mattextures/eyebrushes/新汉字-新字教学-第25课道具-化妆用品-眼影刷1.jpg",
                        "z_0x5988.seg/texture/mattextures/eyebrushes/新汉字-新字教学-第25课道具-化妆用品-眼影刷2.jpg",
                        "z_0x5988.seg/texture/mattextures/eyebrushes/新汉字-新字教学-第25课道具-化妆用品-眼影刷3.jpg",
                    };
                }

                /// <summary>
                /// Three jpg files numbered 1 to 3; the number in a name is always its index plus
                /// one.
                /// </summary>
                public static class eyeshadows
                {
                    public const string _xin_han_zi__xin_zi_jiao_xue__di25_ke_dao_ju__hua_zhuang_yong_pin__yan_ying1_jpg = "z_0x5988.seg/texture/mattextures/eyeshadows/新汉字-新字教学-第25课道具-化妆用品-眼影1.jpg";
                    public const string _xin_han_zi__xin_zi_jiao_xue__di25_ke_dao_ju__hua_zhuang_yong_pin__yan_ying2_jpg = "z_0x5988.seg/texture/mattextures/eyeshadows/新汉字-新字教学-第25课道具-化妆用品-眼影2.jpg";
                    public const string _xin_han_zi__xin_zi_jiao_xue__di25_ke_dao_ju__hua_zhuang_yong_pin__yan_ying3_jpg = "z_0x5988.seg/texture/mattextures/eyeshadows/新汉字-新字教学-第25课道具-化妆用品-眼影3.jpg";

                    public static readonly string[] all =
                    {
                        "z_0x5988.seg/texture/mattextures/eyeshadows/新汉字-新字教学-第25课道具-化妆用品-眼影1.jpg",
                        "z_0x5988.seg/texture/mattextures/eyeshadows/新汉字-新字教学-第25课道具-化妆用品-眼影2.jpg",
                        "z_0x5988.seg/texture/mattextures/eyeshadows/新汉字-新字教学-第25课道具-化妆用品-眼影3.jpg",
                    };
                }

                /// <summary>
                /// Three files, but not of one type, so treat each path as given.
                /// </summary>
                public static class lips
                {
                    public const string _xin_han_zi__xin_zi_jiao_xue__di25_ke_dao_ju__hua_zhuang_yong_pin__kou_hong1_jpg = "z_0x5988.seg/texture/mattextures/lips/新汉字-新字教学-第25课道具-化妆用品-口红1.jpg";
                    /// <summary>
                    /// The second lips file is a .png while its siblings are .jpg, so a path built
                    /// from a shared extension and a number would miss it; use this constant or
                    /// lips.all instead.
                    /// </summary>
                    public const string _xin_han_zi__xin_zi_jiao_xue__di25_ke_dao_ju__hua_zhuang_yong_pin__kou_hong2_png = "z_0x5988.seg/texture/mattextures/lips/新汉字-新字教学-第25课道具-化妆用品-口红2.png";
                    public const string _xin_han_zi__xin_zi_jiao_xue__di25_ke_dao_ju__hua_zhuang_yong_pin__kou_hong3_jpg = "z_0x5988.seg/texture/mattextures/lips/新汉字-新字教学-第25课道具-化妆用品-口红3.jpg";

                    /// <summary>
                    /// Index 1 is the .png entry, matching the constant order above.
                    /// </summary>
                    public static readonly string[] all =
                    {
                        "z_0x5988.seg/texture/mattextures/lips/新汉字-新字教学-第25课道具-化妆用品-口红1.jpg",
                        "z_0x5988.seg/texture/mattextures/lips/新汉字-新字教学-第25课道具-化妆用品-口红2.png",
                        "z_0x5988.seg/texture/mattextures/lips/新汉字-新字教学-第25课道具-化妆用品-口红3.jpg",
                    };
                }

                /// <summary>
                /// Three jpg files numbered 1 to 3, at indexes 0 to 2 of rougebrushes.all.
                /// </summary>
                public static class rougebrushes
                {
                    public const string _xin_han_zi__xin_zi_jiao_xue__di25_ke_dao_ju__hua_zhuang_yong_pin__sai_hong_shua1_jpg = "z_0x5988.seg/texture/mattextures/rougebrushes/新汉字-新字教学-第25课道具-化妆用品-腮红刷1.jpg";
                    public const string _xin_han_zi__xin_zi_jiao_xue__di25_ke_dao_ju__hua_zhuang_yong_pin__sai_hong_shua2_jpg = "z_0x5988.seg/texture/mattextures/rougebrushes/新汉字-新字教学-第25课道具-化妆用品-腮红刷2.jpg";
                    public const string _xin_han_zi__xin_zi_jiao_xue__di25_ke_dao_ju__hua_zhuang_yong_pin__sai_hong_shua3_jpg = "z_0x5988.seg/texture/mattextures/rougebrushes/新汉字-新字教学-第25课道具-化妆用品-腮红刷3.jpg";

                    public static readonly string[] all =
                    {
                        "z_0x5988.seg/texture/mattextures/rougebrushes/新汉字-新字教学-第25课道具-化妆用品-腮红刷1.jpg",
                        "z_0x5988.seg/texture/mattextures/rougebrushes/新汉字-新字教学-第25课道具-化妆用品-腮红刷2.jpg",
                        "z_0x5988.seg/texture/mattextures/rougebrushes/新汉字-新字教学-第25课道具-化妆用品-腮红刷3.jpg",
                    };
                }

                /// <summary>
                /// Three jpg files numbered 1 to 3, listed in all in the same order.
                /// </summary>
                public static class rouges
                {
                    public const string _xin_han_zi__xin_zi_jiao_xue__di25_ke_dao_ju__hua_zhuang_yong_pin__sai_hong1_jpg = "z_0x5988.seg/texture/mattextures/rouges/新汉字-新字教学-第25课道具-化妆用品-腮红1.jpg";
                    public const string _xin_han_zi__xin_zi_jiao_xue__di25_ke_dao_ju__hua_zhuang_yong_pin__sai_hong2_jpg = "z_0x5988.seg/texture/mattextures/rouges/新汉字-新字教学-第25课道具-化妆用品-腮红2.jpg";
                    public const string _xin_han_zi__xin_zi_jiao_xue__di25_ke_dao_ju__hua_zhuang_yong_pin__sai_hong3_jpg = "z_0x5988.seg/texture/mattextures/rouges/新汉字-新字教学-第25课道具-化妆用品-腮红3.jpg";

                    /// <summary>
                    /// As in the other mattextures subgroups, index i holds the file numbered i +
                    /// 1, e.g. index 2 holds the third file.
                    /// </summary>
                    public static readonly string[] all =
                    {
                        "z_0x5988.seg/texture/mattextures/rouges/新汉字-新字教学-第25课道具-化妆用品-腮红1.jpg",
                        "z_0x5988.seg/texture/mattextures/rouges/新汉字-新字教学-第25课道具-化妆用品-腮红2.jpg",
                        "z_0x5988.seg/texture/mattextures/rouges/新汉字-新字教学-第25课道具-化妆用品-腮红3.jpg",
                    };
                }
            }
        }

        public static class audio
        {
            /// <summary>
            /// Five sound paths numbered 01 to 05; sound.all lists them at indexes 0 to 4.
            /// </summary>
            public static class sound
            {
                public const string sfxcgxzma12601_ogg = "z_0x5988.seg/audio/sound/sfxcgxzma12601.ogg";
                public const string sfxcgxzma12602_ogg = "z_0x5988.seg/audio/sound/sfxcgxzma12602.ogg";
                public const string sfxcgxzma12603_ogg = "z_0x5988.seg/audio/sound/sfxcgxzma12603.ogg";
                public const string sfxcgxzma12604_ogg = "z_0x5988.seg/audio/sound/sfxcgxzma12604.ogg";
                public const string sfxcgxzma12605_ogg = "z_0x5988.seg/audio/sound/sfxcgxzma12605.ogg";

                /// <summary>
                /// Built once by static initialization, before the field is first read; the
                /// constants above are compile-time values and are not read from this array.
                /// </summary>
                public static readonly string[] all =
                {
                    "z_0x5988.seg/audio/sound/sfxcgxzma12601.ogg",
                    "z_0x5988.seg/audio/sound/sfxcgxzma12602.ogg",
                    "z_0x5988.seg/audio/sound/sfxcgxzma12603.ogg",
                    "z_0x5988.seg/audio/sound/sfxcgxzma12604.ogg",
                    "z_0x5988.seg/audio/sound/sfxcgxzma12605.ogg",
                };
            }

            /// <summary>
            /// Five voice paths, vxzma001 to vxzma005.
            /// </summary>
            public static class voice
            {
                public const string vxzma001_ogg = "z_0x5988.seg/audio/voice/vxzma001.ogg";
                public const string vxzma002_ogg = "z_0x5988.seg/audio/voice/vxzma002.ogg";
                public const string vxzma003_ogg = "z_0x5988.seg/audio/voice/vxzma003.ogg";
                public const string vxzma004_ogg = "z_0x5988.seg/audio/voice/vxzma004.ogg";
                public const string vxzma005_ogg = "z_0x5988.seg/audio/voice/vxzma005.ogg";

                /// <summary>
                /// Index i holds vxzma00 followed by i + 1, e.g. index 4 is vxzma005.ogg.
                /// </summary>
                public static readonly string[] all =
                {
                    "z_0x5988.seg/audio/voice/vxzma001.ogg",
                    "z_0x5988.seg/audio/voice/vxzma002.ogg",
                    "z_0x5988.seg/audio/voice/vxzma003.ogg",
                    "z_0x5988.seg/audio/voice/vxzma004.ogg",
                    "z_0x5988.seg/audio/voice/vxzma005.ogg",
                };
            }
        }
    }
}
