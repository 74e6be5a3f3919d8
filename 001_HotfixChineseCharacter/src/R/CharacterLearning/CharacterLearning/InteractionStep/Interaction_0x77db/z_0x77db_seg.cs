/*
 * Declares the asset paths used by this interaction step as string constants under z_0x77db.seg.
 * The prefab group is the largest here, with six entries and an all array in declaration order.
 * texture holds only bookpage.png and so has no array, while sound and voice each have one.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x77db
{
    public static class z_0x77db_seg
    {
        /// <summary>
        /// (6)
        /// </summary>
        public static class prefab
        {
            public const string interaction_0x77db_prefab = @"z_0x77db.seg/prefab/interaction_0x77db.prefab";
            public const string ui_wnd_maoui_prefab = @"z_0x77db.seg/prefab/ui_wnd_maoui.prefab";
            public const string _xuan_xiang1_prefab = @"z_0x77db.seg/prefab/选项1.prefab";
            public const string _xuan_xiang2_prefab = @"z_0x77db.seg/prefab/选项2.prefab";
            public const string _xuan_xiang3_prefab = @"z_0x77db.seg/prefab/选项3.prefab";
            public const string _xuan_xiang4_prefab = @"z_0x77db.seg/prefab/选项4.prefab";
            /// <summary>
            /// Index 0 is the interaction prefab and index 1 the ui_wnd_maoui prefab. The four
            /// _xuan_xiang prefabs follow at indexes 2 to 5, so _xuan_xiang1_prefab is all[2], not
            /// all[0].
            /// </summary>
            public static readonly string[] all = new string[]{interaction_0x77db_prefab, ui_wnd_maoui_prefab, _xuan_xiang1_prefab, _xuan_xiang2_prefab, _xuan_xiang3_prefab, _xuan_xiang4_prefab};
        }

        /// <summary>
        /// (7)
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// (3)
            /// </summary>
            public static class sound
            {
                public const string sfxcgxzmao10801_ogg = @"z_0x77db.seg/audio/sound/sfxcgxzmao10801.ogg";
                public const string sfxcgxzmao10802_ogg = @"z_0x77db.seg/audio/sound/sfxcgxzmao10802.ogg";
                public const string sfxcgxzmao10803_ogg = @"z_0x77db.seg/audio/sound/sfxcgxzmao10803.ogg";
                /// <summary>
                /// Three sound paths, all[0] to all[2], in suffix order.
                /// </summary>
                public static readonly string[] all = new string[]{sfxcgxzmao10801_ogg, sfxcgxzmao10802_ogg, sfxcgxzmao10803_ogg};
            }

            /// <summary>
            /// (4)
            /// </summary>
            public static class voice
            {
                public const string vxzmao001_ogg = @"z_0x77db.seg/audio/voice/vxzmao001.ogg";
                public const string vxzmao002_ogg = @"z_0x77db.seg/audio/voice/vxzmao002.ogg";
                public const string vxzmao003_ogg = @"z_0x77db.seg/audio/voice/vxzmao003.ogg";
                public const string vxzmao004_ogg = @"z_0x77db.seg/audio/voice/vxzmao004.ogg";
                /// <summary>
                /// Holds the four voice paths, 001 to 004; with the three sounds this gives audio's
                /// count of 7.
                /// </summary>
                public static readonly string[] all = new string[]{vxzmao001_ogg, vxzmao002_ogg, vxzmao003_ogg, vxzmao004_ogg};
            }
        }

        /// <summary>
        /// (1)
        /// </summary>
        public static class texture
        {
            /// <summary>
            /// This is the only texture entry, so there is no texture.all, and a caller preloading
            /// every group must add this path on its own.
            /// </summary>
            public const string bookpage_png = @"z_0x77db.seg/texture/bookpage.png";
        }

    }

}
