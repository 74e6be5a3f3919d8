/*
 * Supplies the path constants for this interaction step under z_0x77ed.seg: two prefabs, six sound
 * effects, three voice lines and one texture. The groups are static classes with no instances and
 * no state beyond the all arrays. Each array is filled by its field initializer before it is first
 * read.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x77ed
{
    public static class z_0x77ed_seg
    {
        /// <summary>
        /// (2)
        /// </summary>
        public static class prefab
        {
            public const string interaction_0x77ed_prefab = @"z_0x77ed.seg/prefab/interaction_0x77ed.prefab";
            public const string ui_wnd_0x77ed_prefab = @"z_0x77ed.seg/prefab/ui_wnd_0x77ed.prefab";
            /// <summary>
            /// The interaction prefab comes first and the ui_wnd_0x77ed prefab second.
            /// </summary>
            public static readonly string[] all = new string[]{interaction_0x77ed_prefab, ui_wnd_0x77ed_prefab};
        }

        /// <summary>
        /// (9)
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// (6)
            /// </summary>
            public static class sound
            {
                public const string sfxcgxzduan14901_ogg = @"z_0x77ed.seg/audio/sound/sfxcgxzduan14901.ogg";
                public const string sfxcgxzduan14902_ogg = @"z_0x77ed.seg/audio/sound/sfxcgxzduan14902.ogg";
                public const string sfxcgxzduan14903_ogg = @"z_0x77ed.seg/audio/sound/sfxcgxzduan14903.ogg";
                public const string sfxcgxzduan14904_ogg = @"z_0x77ed.seg/audio/sound/sfxcgxzduan14904.ogg";
                public const string sfxcgxzduan14905_ogg = @"z_0x77ed.seg/audio/sound/sfxcgxzduan14905.ogg";
                public const string sfxcgxzduan14906_ogg = @"z_0x77ed.seg/audio/sound/sfxcgxzduan14906.ogg";
                /// <summary>
                /// Six entries, indexes 0 to 5, one for each suffix from 01 to 06; all.Length
                /// equals the (6) in the summary.
                /// </summary>
                public static readonly string[] all = new string[]{sfxcgxzduan14901_ogg, sfxcgxzduan14902_ogg, sfxcgxzduan14903_ogg, sfxcgxzduan14904_ogg, sfxcgxzduan14905_ogg, sfxcgxzduan14906_ogg};
            }

            /// <summary>
            /// (3)
            /// </summary>
            public static class voice
            {
                public const string vxzduan001_ogg = @"z_0x77ed.seg/audio/voice/vxzduan001.ogg";
                public const string vxzduan002_ogg = @"z_0x77ed.seg/audio/voice/vxzduan002.ogg";
                public const string vxzduan003_ogg = @"z_0x77ed.seg/audio/voice/vxzduan003.ogg";
                /// <summary>
                /// Joining sound.all and voice.all yields the nine audio paths counted on the outer
                /// audio class.
                /// </summary>
                public static readonly string[] all = new string[]{vxzduan001_ogg, vxzduan002_ogg, vxzduan003_ogg};
            }
        }

        /// <summary>
        /// (1)
        /// </summary>
        public static class texture
        {
            /// <summary>
            /// There is no array here because the group has a single entry.
            /// </summary>
            public const string bookpage_png = @"z_0x77ed.seg/texture/bookpage.png";
        }

    }

}
