/*
 * Holds constant relative paths for the assets of this interaction step, rooted at z_0x767e.seg
 * and split into texture, audio (sound and voice) and prefab groups. Groups with several entries
 * pair their constants with an all array in the same order, while the single prefab path stands
 * alone. audio itself has no array, so a full audio list means joining sound.all and voice.all,
 * which gives 7 + 5 = 12 paths, the count in its summary.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x767e
{
    public static class z_0x767e_seg
    {
        /// <summary>
        /// (5)
        /// </summary>
        public static class texture
        {
            /// <summary>
            /// The same bookpage.png name recurs under each step's root, and only the z_0x767e.seg
            /// prefix tells this one apart.
            /// </summary>
            public const string bookpage_png = @"z_0x767e.seg/texture/bookpage.png";
            /// <summary>
            /// The @ verbatim form keeps the Chinese characters and forward slashes exactly as
            /// written, and nothing in the path is escaped.
            /// </summary>
            public const string _xin_han_zi__xin_zi_jiao_xue__di9_ke_jiao_se__xiao_gou_deng_pao01_png = @"z_0x767e.seg/texture/新汉字-新字教学-第9课角色-小狗灯泡01.png";
            public const string _xin_han_zi__xin_zi_jiao_xue__di9_ke_jiao_se__xiao_gou_deng_pao02_png = @"z_0x767e.seg/texture/新汉字-新字教学-第9课角色-小狗灯泡02.png";
            public const string _xin_han_zi__xin_zi_jiao_xue__di9_ke_jiao_se__xiao_gou_deng_pao03_png = @"z_0x767e.seg/texture/新汉字-新字教学-第9课角色-小狗灯泡03.png";
            public const string _han_zi_bai_png = @"z_0x767e.seg/texture/汉字百.png";
            public static readonly string[] all = new string[]{bookpage_png, _xin_han_zi__xin_zi_jiao_xue__di9_ke_jiao_se__xiao_gou_deng_pao01_png, _xin_han_zi__xin_zi_jiao_xue__di9_ke_jiao_se__xiao_gou_deng_pao02_png, _xin_han_zi__xin_zi_jiao_xue__di9_ke_jiao_se__xiao_gou_deng_pao03_png, _han_zi_bai_png};
        }

        /// <summary>
        /// (12)
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// (7)
            /// </summary>
            public static class sound
            {
                public const string sfxcgxzbai03301_ogg = @"z_0x767e.seg/audio/sound/sfxcgxzbai03301.ogg";
                public const string sfxcgxzbai03302_ogg = @"z_0x767e.seg/audio/sound/sfxcgxzbai03302.ogg";
                public const string sfxcgxzbai03303_ogg = @"z_0x767e.seg/audio/sound/sfxcgxzbai03303.ogg";
                public const string sfxcgxzbai03304_ogg = @"z_0x767e.seg/audio/sound/sfxcgxzbai03304.ogg";
                public const string sfxcgxzbai03305_ogg = @"z_0x767e.seg/audio/sound/sfxcgxzbai03305.ogg";
                public const string sfxcgxzbai03306_ogg = @"z_0x767e.seg/audio/sound/sfxcgxzbai03306.ogg";
                public const string sfxcgxzbai03307_ogg = @"z_0x767e.seg/audio/sound/sfxcgxzbai03307.ogg";
                /// <summary>
                /// Seven constants, indexed 0 to 6 in numeric suffix order, so all[2] is
                /// sfxcgxzbai03303_ogg.
                /// </summary>
                public static readonly string[] all = new string[]{sfxcgxzbai03301_ogg, sfxcgxzbai03302_ogg, sfxcgxzbai03303_ogg, sfxcgxzbai03304_ogg, sfxcgxzbai03305_ogg, sfxcgxzbai03306_ogg, sfxcgxzbai03307_ogg};
            }

            /// <summary>
            /// (5)
            /// </summary>
            public static class voice
            {
                public const string vxzbai001_ogg = @"z_0x767e.seg/audio/voice/vxzbai001.ogg";
                public const string vxzbai002_ogg = @"z_0x767e.seg/audio/voice/vxzbai002.ogg";
                public const string vxzbai003_ogg = @"z_0x767e.seg/audio/voice/vxzbai003.ogg";
                public const string vxzbai004_ogg = @"z_0x767e.seg/audio/voice/vxzbai004.ogg";
                public const string vxzbai005_ogg = @"z_0x767e.seg/audio/voice/vxzbai005.ogg";
                /// <summary>
                /// Adding a voice file means adding both a constant and its entry here, and
                /// updating the (5) and (12) summaries, since none of these are derived from one
                /// another.
                /// </summary>
                public static readonly string[] all = new string[]{vxzbai001_ogg, vxzbai002_ogg, vxzbai003_ogg, vxzbai004_ogg, vxzbai005_ogg};
            }
        }

        /// <summary>
        /// (1)
        /// </summary>
        public static class prefab
        {
            public const string interaction_0x767e_prefab = @"z_0x767e.seg/prefab/interaction_0x767e.prefab";
        }

    }

}
