/*
 * Gathers the asset paths of the 0x5c11 interaction segment as string constants rooted at
 * "z_0x5c11.seg/". There is one nested static class per folder: material, texture, audio.sound,
 * audio.voice and prefab. Each class with more than one file adds an all array of its constants in
 * declaration order, built when that class is first touched. The constants are inlined into
 * calling code at compile time, so renaming or moving a file means updating the string here and
 * rebuilding the callers.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5c11
{
    /// <summary>
    /// Interaction_0x5c11-代码管理器
    /// </summary>
    public static class z_0x5c11_seg
    {
        /// <summary>
        /// The folder in these strings is "material", singular, while the 0x5c3a segment uses
        /// "materials". Each class name follows the folder of its own segment.
        /// </summary>
        public static class material
        {
            public const string _xin_han_zi__xin_zi_jiao_xue__di19_ke_chang_jing__lian_jie_xing_xing_mat = "z_0x5c11.seg/material/新汉字-新字教学-第19课场景-连接星星.mat";
            public const string _xin_han_zi__xin_zi_jiao_xue__di19_ke_jiao_se__dan_mat = "z_0x5c11.seg/material/新汉字-新字教学-第19课角色-蛋.mat";

        public static readonly string[] all = new string[]{_xin_han_zi__xin_zi_jiao_xue__di19_ke_chang_jing__lian_jie_xing_xing_mat, _xin_han_zi__xin_zi_jiao_xue__di19_ke_jiao_se__dan_mat};
        }
        public static class texture
        {
            public const string bookpage_png = "z_0x5c11.seg/texture/bookpage.png";
            /// <summary>
            /// Four image files numbered 0 to 3 by their last digit. Their constant names carry the
            /// same digit, which also fixes their order in the all array below.
            /// </summary>
            public const string _xin_han_zi__xin_zi_jiao_xue__di19_ke_jiao_se__dan__lie_wen0_jpg = "z_0x5c11.seg/texture/新汉字-新字教学-第19课角色-蛋-裂纹0.jpg";
            public const string _xin_han_zi__xin_zi_jiao_xue__di19_ke_jiao_se__dan__lie_wen1_jpg = "z_0x5c11.seg/texture/新汉字-新字教学-第19课角色-蛋-裂纹1.jpg";
            public const string _xin_han_zi__xin_zi_jiao_xue__di19_ke_jiao_se__dan__lie_wen2_jpg = "z_0x5c11.seg/texture/新汉字-新字教学-第19课角色-蛋-裂纹2.jpg";
            public const string _xin_han_zi__xin_zi_jiao_xue__di19_ke_jiao_se__dan__lie_wen3_jpg = "z_0x5c11.seg/texture/新汉字-新字教学-第19课角色-蛋-裂纹3.jpg";

        /// <summary>
        /// Starts with bookpage_png, so the numbered images sit at indexes 1 to 4: index 1 is the
        /// file ending 0, and index 4 is the file ending 3.
        /// </summary>
        public static readonly string[] all = new string[]{bookpage_png, _xin_han_zi__xin_zi_jiao_xue__di19_ke_jiao_se__dan__lie_wen0_jpg, _xin_han_zi__xin_zi_jiao_xue__di19_ke_jiao_se__dan__lie_wen1_jpg, _xin_han_zi__xin_zi_jiao_xue__di19_ke_jiao_se__dan__lie_wen2_jpg, _xin_han_zi__xin_zi_jiao_xue__di19_ke_jiao_se__dan__lie_wen3_jpg};
        }
        public static class audio
        {
            public static class sound
            {
                public const string sfxcgxzshao09001_ogg = "z_0x5c11.seg/audio/sound/sfxcgxzshao09001.ogg";
                public const string sfxcgxzshao09002_ogg = "z_0x5c11.seg/audio/sound/sfxcgxzshao09002.ogg";
                public const string sfxcgxzshao09003_ogg = "z_0x5c11.seg/audio/sound/sfxcgxzshao09003.ogg";
                public const string sfxcgxzshao09004_ogg = "z_0x5c11.seg/audio/sound/sfxcgxzshao09004.ogg";
                public const string sfxcgxzshao09005_ogg = "z_0x5c11.seg/audio/sound/sfxcgxzshao09005.ogg";

            public static readonly string[] all = new string[]{sfxcgxzshao09001_ogg, sfxcgxzshao09002_ogg, sfxcgxzshao09003_ogg, sfxcgxzshao09004_ogg, sfxcgxzshao09005_ogg};
            }
            public static class voice
            {
                public const string vxzshao001_ogg = "z_0x5c11.seg/audio/voice/vxzshao001.ogg";
                public const string vxzshao002_ogg = "z_0x5c11.seg/audio/voice/vxzshao002.ogg";
                public const string vxzshao003_ogg = "z_0x5c11.seg/audio/voice/vxzshao003.ogg";
                public const string vxzshao004_ogg = "z_0x5c11.seg/audio/voice/vxzshao004.ogg";
                public const string vxzshao005_ogg = "z_0x5c11.seg/audio/voice/vxzshao005.ogg";
                public const string vxzshao006_ogg = "z_0x5c11.seg/audio/voice/vxzshao006.ogg";

            /// <summary>
            /// Six voice paths, with vxzshao001 at index 0 through vxzshao006 at index 5.
            /// </summary>
            public static readonly string[] all = new string[]{vxzshao001_ogg, vxzshao002_ogg, vxzshao003_ogg, vxzshao004_ogg, vxzshao005_ogg, vxzshao006_ogg};
            }
        }
        public static class prefab
        {
            public const string interaction_0x5c11_prefab = "z_0x5c11.seg/prefab/interaction_0x5c11.prefab";
        }
    }
}
