/*
 * Lists the 0x5b83 interaction segment's asset paths as constants under "z_0x5b83.seg/", split
 * into prefab, audio and texture classes that mirror the folder written in each path. Callers
 * reach a file through the nested class chain, for example
 * z_0x5b83_seg.audio.sound.sfxcgxzta13701_ogg. Groups with more than one file carry an all array.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5b83
{
    /// <summary>
    /// Interaction_0x5b83-代码管理器
    /// </summary>
    public static class z_0x5b83_seg
    {
        public static class prefab
        {
            public const string interaction_0x5b83_prefab = "z_0x5b83.seg/prefab/interaction_0x5b83.prefab";
            public const string ui_wnd_popthink_prefab = "z_0x5b83.seg/prefab/ui_wnd_popthink.prefab";

        /// <summary>
        /// Holds both prefab paths in declaration order and is filled from the constants at type
        /// initialization. A new prefab constant must also be added here to appear in the array.
        /// </summary>
        public static readonly string[] all = new string[]{interaction_0x5b83_prefab, ui_wnd_popthink_prefab};
        }
        public static class audio
        {
            public static class sound
            {
                public const string sfxcgxzta13701_ogg = "z_0x5b83.seg/audio/sound/sfxcgxzta13701.ogg";
                public const string sfxcgxzta13702_ogg = "z_0x5b83.seg/audio/sound/sfxcgxzta13702.ogg";
                public const string sfxcgxzta13703_ogg = "z_0x5b83.seg/audio/sound/sfxcgxzta13703.ogg";
                public const string sfxcgxzta13704_ogg = "z_0x5b83.seg/audio/sound/sfxcgxzta13704.ogg";
                public const string sfxcgxzta13705_ogg = "z_0x5b83.seg/audio/sound/sfxcgxzta13705.ogg";
                public const string sfxcgxzta13706_ogg = "z_0x5b83.seg/audio/sound/sfxcgxzta13706.ogg";
                public const string sfxcgxzta13707_ogg = "z_0x5b83.seg/audio/sound/sfxcgxzta13707.ogg";
                public const string sfxcgxzta13708_ogg = "z_0x5b83.seg/audio/sound/sfxcgxzta13708.ogg";
                public const string sfxcgxzta13709_ogg = "z_0x5b83.seg/audio/sound/sfxcgxzta13709.ogg";

            /// <summary>
            /// Index 0 holds the file ending 13701 and index 8 holds the one ending 13709, so index
            /// i maps to suffix i+1.
            /// </summary>
            public static readonly string[] all = new string[]{sfxcgxzta13701_ogg, sfxcgxzta13702_ogg, sfxcgxzta13703_ogg, sfxcgxzta13704_ogg, sfxcgxzta13705_ogg, sfxcgxzta13706_ogg, sfxcgxzta13707_ogg, sfxcgxzta13708_ogg, sfxcgxzta13709_ogg};
            }
            public static class voice
            {
                public const string vxzta001_ogg = "z_0x5b83.seg/audio/voice/vxzta001.ogg";
                public const string vxzta002_ogg = "z_0x5b83.seg/audio/voice/vxzta002.ogg";
                public const string vxzta003_ogg = "z_0x5b83.seg/audio/voice/vxzta003.ogg";

            public static readonly string[] all = new string[]{vxzta001_ogg, vxzta002_ogg, vxzta003_ogg};
            }
        }
        public static class texture
        {
            /// <summary>
            /// A single texture path, so no all array is declared for this group.
            /// </summary>
            public const string bookpage_png = "z_0x5b83.seg/texture/bookpage.png";
        }
    }
}
