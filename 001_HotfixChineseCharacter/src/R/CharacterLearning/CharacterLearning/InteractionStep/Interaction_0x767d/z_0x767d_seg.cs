/*
 * Lists the asset paths for one interaction step as string constants, grouped in nested static
 * classes whose names match the folder under the z_0x767d.seg root. Each group with more than one
 * entry also exposes an all array holding the same strings in declaration order, so callers can
 * load a whole group at once. The number in each summary equals that group's entry count, and
 * audio's count is the sum of its sound and voice groups.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x767d
{
    public static class z_0x767d_seg
    {
        /// <summary>
        /// (3)
        /// </summary>
        public static class material
        {
            public const string _xin_han_zi__xin_zi_jiao_xue__di13_ke_jiao_se__ri_jing_ling_zi_mat = @"z_0x767d.seg/material/新汉字-新字教学-第13课角色-日精灵紫.mat";
            public const string _xin_han_zi__xin_zi_jiao_xue__di13_ke_jiao_se__ri_jing_ling_la_mat = @"z_0x767d.seg/material/新汉字-新字教学-第13课角色-日精灵蓝.mat";
            public const string _xin_han_zi__xin_zi_jiao_xue__di13_ke_jiao_se__ri_jing_ling_huang_mat = @"z_0x767d.seg/material/新汉字-新字教学-第13课角色-日精灵黄.mat";
            /// <summary>
            /// The array follows the order of the constants above, so all[0] is the zi entry and
            /// all[2] is the huang entry. readonly fixes only the array reference, so a write into
            /// one of its slots would be seen by every reader, since they all share this one array.
            /// </summary>
            public static readonly string[] all = new string[]{_xin_han_zi__xin_zi_jiao_xue__di13_ke_jiao_se__ri_jing_ling_zi_mat, _xin_han_zi__xin_zi_jiao_xue__di13_ke_jiao_se__ri_jing_ling_la_mat, _xin_han_zi__xin_zi_jiao_xue__di13_ke_jiao_se__ri_jing_ling_huang_mat};
        }

        /// <summary>
        /// (2)
        /// </summary>
        public static class texture
        {
            public const string bookpage_png = @"z_0x767d.seg/texture/bookpage.png";
            public const string icon_png = @"z_0x767d.seg/texture/icon.png";
            public static readonly string[] all = new string[]{bookpage_png, icon_png};
        }

        /// <summary>
        /// (7)
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// (4)
            /// </summary>
            public static class sound
            {
                public const string sfxcgxzbai07801_ogg = @"z_0x767d.seg/audio/sound/sfxcgxzbai07801.ogg";
                public const string sfxcgxzbai07802_ogg = @"z_0x767d.seg/audio/sound/sfxcgxzbai07802.ogg";
                public const string sfxcgxzbai07803_ogg = @"z_0x767d.seg/audio/sound/sfxcgxzbai07803.ogg";
                public const string sfxcgxzbai07804_ogg = @"z_0x767d.seg/audio/sound/sfxcgxzbai07804.ogg";
                /// <summary>
                /// Four sound paths in suffix order 01 to 04, so all.Length is 4, matching the (4)
                /// summary.
                /// </summary>
                public static readonly string[] all = new string[]{sfxcgxzbai07801_ogg, sfxcgxzbai07802_ogg, sfxcgxzbai07803_ogg, sfxcgxzbai07804_ogg};
            }

            /// <summary>
            /// (3)
            /// </summary>
            public static class voice
            {
                public const string vxzbai001_ogg = @"z_0x767d.seg/audio/voice/vxzbai001.ogg";
                public const string vxzbai002_ogg = @"z_0x767d.seg/audio/voice/vxzbai002.ogg";
                public const string vxzbai003_ogg = @"z_0x767d.seg/audio/voice/vxzbai003.ogg";
                /// <summary>
                /// These three voice paths plus the four sounds give the 7 recorded on audio; none
                /// of the counts are computed, so adding a file means editing the constant, this
                /// array and both summaries by hand.
                /// </summary>
                public static readonly string[] all = new string[]{vxzbai001_ogg, vxzbai002_ogg, vxzbai003_ogg};
            }
        }

        /// <summary>
        /// (1)
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// This is the group's only entry, so no all array sits beside it, and code that walks
            /// the groups must use this constant directly.
            /// </summary>
            public const string interaction_0x767d_prefab = @"z_0x767d.seg/prefab/interaction_0x767d.prefab";
        }

    }

}
