/*
 * Names every asset path of this interaction step as a constant under z_0x770b.seg, with prefab,
 * texture and audio groups in that order. No group here has a single entry, so every leaf class
 * offers an all list, including prefab. audio still holds only its nested sound and voice classes
 * and has no array of its own.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x770b
{
    public static class z_0x770b_seg
    {
        /// <summary>
        /// (2)
        /// </summary>
        public static class prefab
        {
            public const string interaction_0x770b_prefab = @"z_0x770b.seg/prefab/interaction_0x770b.prefab";
            /// <summary>
            /// This second prefab sits in the same folder as the interaction prefab and is at index
            /// 1 of the all array below.
            /// </summary>
            public const string ui_wnd_0x770bmask_prefab = @"z_0x770b.seg/prefab/ui_wnd_0x770bmask.prefab";
            public static readonly string[] all = new string[]{interaction_0x770b_prefab, ui_wnd_0x770bmask_prefab};
        }

        /// <summary>
        /// (2)
        /// </summary>
        public static class texture
        {
            public const string bookpage_png = @"z_0x770b.seg/texture/bookpage.png";
            public const string _han_zi_kan_png = @"z_0x770b.seg/texture/汉字看.png";
            /// <summary>
            /// bookpage_png is at index 0 and _han_zi_kan_png at index 1.
            /// </summary>
            public static readonly string[] all = new string[]{bookpage_png, _han_zi_kan_png};
        }

        /// <summary>
        /// (12)
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// (8)
            /// </summary>
            public static class sound
            {
                public const string sfxcgxzkan15501_ogg = @"z_0x770b.seg/audio/sound/sfxcgxzkan15501.ogg";
                public const string sfxcgxzkan15502_ogg = @"z_0x770b.seg/audio/sound/sfxcgxzkan15502.ogg";
                public const string sfxcgxzkan15503_ogg = @"z_0x770b.seg/audio/sound/sfxcgxzkan15503.ogg";
                public const string sfxcgxzkan15504_ogg = @"z_0x770b.seg/audio/sound/sfxcgxzkan15504.ogg";
                public const string sfxcgxzkan15505_ogg = @"z_0x770b.seg/audio/sound/sfxcgxzkan15505.ogg";
                public const string sfxcgxzkan15506_ogg = @"z_0x770b.seg/audio/sound/sfxcgxzkan15506.ogg";
                public const string sfxcgxzkan15507_ogg = @"z_0x770b.seg/audio/sound/sfxcgxzkan15507.ogg";
                public const string sfxcgxzkan15508_ogg = @"z_0x770b.seg/audio/sound/sfxcgxzkan15508.ogg";
                /// <summary>
                /// Eight sound paths, all[0] through all[7], in suffix order 01 to 08.
                /// </summary>
                public static readonly string[] all = new string[]{sfxcgxzkan15501_ogg, sfxcgxzkan15502_ogg, sfxcgxzkan15503_ogg, sfxcgxzkan15504_ogg, sfxcgxzkan15505_ogg, sfxcgxzkan15506_ogg, sfxcgxzkan15507_ogg, sfxcgxzkan15508_ogg};
            }

            /// <summary>
            /// (4)
            /// </summary>
            public static class voice
            {
                public const string vxzkan001_ogg = @"z_0x770b.seg/audio/voice/vxzkan001.ogg";
                public const string vxzkan002_ogg = @"z_0x770b.seg/audio/voice/vxzkan002.ogg";
                public const string vxzkan003_ogg = @"z_0x770b.seg/audio/voice/vxzkan003.ogg";
                public const string vxzkan004_ogg = @"z_0x770b.seg/audio/voice/vxzkan004.ogg";
                /// <summary>
                /// Together with sound's 8, these 4 voice paths give the 12 recorded on audio. The
                /// counts are plain text and must be edited by hand if entries change.
                /// </summary>
                public static readonly string[] all = new string[]{vxzkan001_ogg, vxzkan002_ogg, vxzkan003_ogg, vxzkan004_ogg};
            }
        }

    }

}
