/*
 * Lists the asset paths of segment z_0x7530.seg as const strings in nested static classes:
 * material, texture, audio with sound, voice and bgm, and prefab. The material, texture, sound and
 * voice groups repeat their constants in an all array in declaration order. The bgm and prefab
 * groups each hold a single constant with no array.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x7530
{
    public static class z_0x7530_seg
    {
        public static class material
        {
            /// <summary>
            /// The three material variants differ only in the last word of their file names. The
            /// identifiers are ASCII spellings, and the path strings keep the original characters.
            /// </summary>
            public const string _xin_han_zi__xin_zi_jiao_xue__di13_ke_jiao_se__ri_jing_ling_zi_se_mat = "z_0x7530.seg/material/新汉字-新字教学-第13课角色-日精灵紫色.mat";
            public const string _xin_han_zi__xin_zi_jiao_xue__di13_ke_jiao_se__ri_jing_ling_la_se_mat = "z_0x7530.seg/material/新汉字-新字教学-第13课角色-日精灵蓝色.mat";
            public const string _xin_han_zi__xin_zi_jiao_xue__di13_ke_jiao_se__ri_jing_ling_huang_se_mat = "z_0x7530.seg/material/新汉字-新字教学-第13课角色-日精灵黄色.mat";
            /// <summary>
            /// Three entries, in the same order as the constants above.
            /// </summary>
            public static readonly string[] all = new string[] {_xin_han_zi__xin_zi_jiao_xue__di13_ke_jiao_se__ri_jing_ling_zi_se_mat,_xin_han_zi__xin_zi_jiao_xue__di13_ke_jiao_se__ri_jing_ling_la_se_mat,_xin_han_zi__xin_zi_jiao_xue__di13_ke_jiao_se__ri_jing_ling_huang_se_mat};
        }

        public static class texture
        {
            public const string bookpage_png = "z_0x7530.seg/texture/bookpage.png";
            public const string icon_png = "z_0x7530.seg/texture/icon.png";
            /// <summary>
            /// Two entries: bookpage_png at index 0 and icon_png at index 1.
            /// </summary>
            public static readonly string[] all = new string[] {bookpage_png,icon_png };
        }

        public static class audio
        {
            public static class sound
            {
                public const string sfxcgxztian07701_ogg = "z_0x7530.seg/audio/sound/sfxcgxztian07701.ogg";
                public const string sfxcgxztian07702_ogg = "z_0x7530.seg/audio/sound/sfxcgxztian07702.ogg";
                public const string sfxcgxztian07703_ogg = "z_0x7530.seg/audio/sound/sfxcgxztian07703.ogg";
                /// <summary>
                /// Three entries, with sfxcgxztian0770n at index n - 1.
                /// </summary>
                public static readonly string[] all = new string[] {sfxcgxztian07701_ogg,sfxcgxztian07702_ogg,sfxcgxztian07703_ogg};
            }

            public static class voice
            {
                public const string vxztian001_ogg = "z_0x7530.seg/audio/voice/vxztian001.ogg";
                public const string vxztian002_ogg = "z_0x7530.seg/audio/voice/vxztian002.ogg";
                public const string vxztian003_ogg = "z_0x7530.seg/audio/voice/vxztian003.ogg";
                /// <summary>
                /// Three entries, with vxztian00n at index n - 1.
                /// </summary>
                public static readonly string[] all = new string[] {vxztian001_ogg,vxztian002_ogg,vxztian003_ogg};
            }
            
            /// <summary>
            /// This single track has no all array, so it is absent from every group list in this
            /// file.
            /// </summary>
            public static class bgm
            {
                public const string bgmxz011_ogg = "z_0x7530.seg/audio/bgm/bgmxz011.ogg";
            }

        }
        
        public static class prefab
        {
            /// <summary>
            /// The only prefab, with no all array.
            /// </summary>
            public const string interaction_0x7530_prefab = "z_0x7530.seg/prefab/interaction_0x7530.prefab";
        }

    }
}
