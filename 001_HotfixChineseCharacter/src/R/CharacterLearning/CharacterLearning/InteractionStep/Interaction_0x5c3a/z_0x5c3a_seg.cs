/*
 * Names every asset path of the 0x5c3a interaction segment as a constant under "z_0x5c3a.seg/".
 * The constants are grouped in static classes that mirror the folders: materials, audio.sound,
 * audio.voice, prefab and texture. Groups with several files also carry an all array of their
 * constants in declaration order, while the one-file prefab and texture groups carry none.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5c3a
{
    /// <summary>
    /// Interaction_0x5c3a-代码管理器
    /// </summary>
    public static class z_0x5c3a_seg
    {
        /// <summary>
        /// Named materials, plural, to match the folder written in each path string below.
        /// </summary>
        public static class materials
        {
            public const string _xin_han_zi__xin_zi_jiao_xue__di15_ke_jiao_se__chi_zi1_mat = "z_0x5c3a.seg/materials/新汉字-新字教学-第15课角色-尺子1.mat";
            public const string _xin_han_zi__xin_zi_jiao_xue__di15_ke_jiao_se__chi_zi2_mat = "z_0x5c3a.seg/materials/新汉字-新字教学-第15课角色-尺子2.mat";
            public const string _xin_han_zi__xin_zi_jiao_xue__di15_ke_jiao_se__chi_zi3_mat = "z_0x5c3a.seg/materials/新汉字-新字教学-第15课角色-尺子3.mat";
            public const string _xin_han_zi__xin_zi_jiao_xue__di15_ke_jiao_se__chi_zi4_mat = "z_0x5c3a.seg/materials/新汉字-新字教学-第15课角色-尺子4.mat";

        /// <summary>
        /// Indexes 0 to 3 hold the files numbered 1 to 4, so a zero-based index n maps to the file
        /// ending n+1.
        /// </summary>
        public static readonly string[] all = new string[]{_xin_han_zi__xin_zi_jiao_xue__di15_ke_jiao_se__chi_zi1_mat, _xin_han_zi__xin_zi_jiao_xue__di15_ke_jiao_se__chi_zi2_mat, _xin_han_zi__xin_zi_jiao_xue__di15_ke_jiao_se__chi_zi3_mat, _xin_han_zi__xin_zi_jiao_xue__di15_ke_jiao_se__chi_zi4_mat};
        }
        public static class audio
        {
            public static class sound
            {
                public const string sfxcgxzchi06301_ogg = "z_0x5c3a.seg/audio/sound/sfxcgxzchi06301.ogg";
                public const string sfxcgxzchi06302_ogg = "z_0x5c3a.seg/audio/sound/sfxcgxzchi06302.ogg";
                public const string sfxcgxzchi06303_ogg = "z_0x5c3a.seg/audio/sound/sfxcgxzchi06303.ogg";
                public const string sfxcgxzchi06304_ogg = "z_0x5c3a.seg/audio/sound/sfxcgxzchi06304.ogg";

            public static readonly string[] all = new string[]{sfxcgxzchi06301_ogg, sfxcgxzchi06302_ogg, sfxcgxzchi06303_ogg, sfxcgxzchi06304_ogg};
            }
            public static class voice
            {
                public const string vxzchi001_ogg = "z_0x5c3a.seg/audio/voice/vxzchi001.ogg";
                public const string vxzchi002_ogg = "z_0x5c3a.seg/audio/voice/vxzchi002.ogg";

            /// <summary>
            /// Two voice paths: index 0 is vxzchi001 and index 1 is vxzchi002.
            /// </summary>
            public static readonly string[] all = new string[]{vxzchi001_ogg, vxzchi002_ogg};
            }
        }
        public static class prefab
        {
            public const string interaction_0x5c3a_prefab = "z_0x5c3a.seg/prefab/interaction_0x5c3a.prefab";
        }
        public static class texture
        {
            /// <summary>
            /// The only texture of the segment, reached as z_0x5c3a_seg.texture.bookpage_png.
            /// </summary>
            public const string bookpage_png = "z_0x5c3a.seg/texture/bookpage.png";
        }
    }
}
