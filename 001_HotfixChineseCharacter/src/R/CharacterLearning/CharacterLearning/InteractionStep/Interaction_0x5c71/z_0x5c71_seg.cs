/*
 * Holds the 0x5c71 interaction segment's asset paths as constants under "z_0x5c71.seg/", with one
 * nested class per folder. The prefab, sound and voice groups have all arrays, and the texture
 * group holds a lone constant.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5c71
{
    /// <summary>
    /// Interaction_0x5c71-代码管理器
    /// </summary>
    public static class z_0x5c71_seg
    {
        public static class prefab
        {
            public const string interaction_0x5c71_prefab = "z_0x5c71.seg/prefab/interaction_0x5c71.prefab";
            public const string ui_wnd_blood_prefab = "z_0x5c71.seg/prefab/ui_wnd_blood.prefab";

        /// <summary>
        /// Lists the interaction prefab first and the window prefab second, matching declaration
        /// order.
        /// </summary>
        public static readonly string[] all = new string[]{interaction_0x5c71_prefab, ui_wnd_blood_prefab};
        }
        public static class audio
        {
            public static class sound
            {
                public const string sfxcgxzshan07501_ogg = "z_0x5c71.seg/audio/sound/sfxcgxzshan07501.ogg";
                public const string sfxcgxzshan07502_ogg = "z_0x5c71.seg/audio/sound/sfxcgxzshan07502.ogg";
                public const string sfxcgxzshan07503_ogg = "z_0x5c71.seg/audio/sound/sfxcgxzshan07503.ogg";
                public const string sfxcgxzshan07504_ogg = "z_0x5c71.seg/audio/sound/sfxcgxzshan07504.ogg";
                public const string sfxcgxzshan07505_ogg = "z_0x5c71.seg/audio/sound/sfxcgxzshan07505.ogg";

            public static readonly string[] all = new string[]{sfxcgxzshan07501_ogg, sfxcgxzshan07502_ogg, sfxcgxzshan07503_ogg, sfxcgxzshan07504_ogg, sfxcgxzshan07505_ogg};
            }
            public static class voice
            {
                /// <summary>
                /// This voice file uses a different prefix from the four after it, yet sits in the
                /// same folder and the same all array.
                /// </summary>
                public const string vtvshan001_ogg = "z_0x5c71.seg/audio/voice/vtvshan001.ogg";
                public const string vxzshan001_ogg = "z_0x5c71.seg/audio/voice/vxzshan001.ogg";
                public const string vxzshan002_ogg = "z_0x5c71.seg/audio/voice/vxzshan002.ogg";
                public const string vxzshan003_ogg = "z_0x5c71.seg/audio/voice/vxzshan003.ogg";
                public const string vxzshan004_ogg = "z_0x5c71.seg/audio/voice/vxzshan004.ogg";

            /// <summary>
            /// Five entries: vtvshan001 at index 0, then vxzshan001 to vxzshan004 at indexes 1 to
            /// 4, so each vxzshan file's number equals its index.
            /// </summary>
            public static readonly string[] all = new string[]{vtvshan001_ogg, vxzshan001_ogg, vxzshan002_ogg, vxzshan003_ogg, vxzshan004_ogg};
            }
        }
        public static class texture
        {
            /// <summary>
            /// A single texture, so this group has no all array.
            /// </summary>
            public const string bookpage_png = "z_0x5c71.seg/texture/bookpage.png";
        }
    }
}
