/*
 * Maps every asset file of the oldwordreviewavoidbears.seg folder to a path string, so other code
 * can name the scene, music, sound effects, voice lines and UI prefab without spelling paths out.
 * The nested static classes follow the folder tree, and each constant's name is its file name with
 * the dot turned into an underscore. The sound and voice classes also offer an all array for code
 * that wants every file of that folder at once. Nothing here loads files or checks that they
 * exist.
 */
namespace Hotfix.ChineseCharacter.R.Main.OldWordReview
{
    /// <summary>
    /// Holds no state beyond these constants and the two arrays; every path is relative and begins
    /// with the segment folder name rather than with any wider root.
    /// </summary>
    public static class oldwordreviewavoidbears_seg
    {
        /// <summary>
        /// Scene file path; it sits at the top of the segment folder, outside the audio and prefab
        /// subfolders.
        /// </summary>
        public const string oldwordreviewavoidbears_unity = "oldwordreviewavoidbears.seg/oldwordreviewavoidbears.unity";

        /// <summary>
        /// Audio paths: the folder-level music constant, plus the sound and voice subclasses that
        /// mirror audio/sound and audio/voice.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// The one music track; it lives directly in audio/ and so is in neither all array
            /// below.
            /// </summary>
            public const string bgmcgfx01058_ogg = "oldwordreviewavoidbears.seg/audio/bgmcgfx01058.ogg";

            /// <summary>
            /// Effect paths for audio/sound. The numbers skip 01073, 01084 and 01089, so the twenty
            /// files are not a continuous range and their names can't be built by counting.
            /// </summary>
            public static class sound
            {
                public const string sfxcgfx01071_ogg = "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01071.ogg";
                public const string sfxcgfx01072_ogg = "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01072.ogg";
                public const string sfxcgfx01074_ogg = "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01074.ogg";
                public const string sfxcgfx01075_ogg = "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01075.ogg";
                public const string sfxcgfx01076_ogg = "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01076.ogg";
                public const string sfxcgfx01077_ogg = "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01077.ogg";
                public const string sfxcgfx01078_ogg = "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01078.ogg";
                public const string sfxcgfx01079_ogg = "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01079.ogg";
                public const string sfxcgfx01080_ogg = "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01080.ogg";
                public const string sfxcgfx01081_ogg = "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01081.ogg";
                public const string sfxcgfx01082_ogg = "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01082.ogg";
                public const string sfxcgfx01083_ogg = "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01083.ogg";
                public const string sfxcgfx01085_ogg = "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01085.ogg";
                public const string sfxcgfx01086_ogg = "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01086.ogg";
                public const string sfxcgfx01087_ogg = "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01087.ogg";
                public const string sfxcgfx01088_ogg = "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01088.ogg";
                public const string sfxcgfx01090_ogg = "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01090.ogg";
                public const string sfxcgfx01091_ogg = "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01091.ogg";
                public const string sfxcgfx01092_ogg = "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01092.ogg";
                public const string sfxcgfx01093_ogg = "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01093.ogg";

                /// <summary>
                /// Copies the twenty sound paths as literals in declaration order instead of
                /// referring to the constants, so adding, renaming or removing a file means editing
                /// both places. readonly only stops the field from being replaced; the elements can
                /// still be overwritten, and such a write would reach every reader of this shared
                /// array.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01071.ogg",
                    "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01072.ogg",
                    "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01074.ogg",
                    "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01075.ogg",
                    "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01076.ogg",
                    "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01077.ogg",
                    "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01078.ogg",
                    "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01079.ogg",
                    "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01080.ogg",
                    "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01081.ogg",
                    "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01082.ogg",
                    "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01083.ogg",
                    "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01085.ogg",
                    "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01086.ogg",
                    "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01087.ogg",
                    "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01088.ogg",
                    "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01090.ogg",
                    "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01091.ogg",
                    "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01092.ogg",
                    "oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01093.ogg",
                };
            }

            /// <summary>
            /// Voice-line paths for audio/voice, numbered 13001 to 13013 with 13002 absent, twelve
            /// files in all.
            /// </summary>
            public static class voice
            {
                public const string vfx13001_ogg = "oldwordreviewavoidbears.seg/audio/voice/vfx13001.ogg";
                public const string vfx13003_ogg = "oldwordreviewavoidbears.seg/audio/voice/vfx13003.ogg";
                public const string vfx13004_ogg = "oldwordreviewavoidbears.seg/audio/voice/vfx13004.ogg";
                public const string vfx13005_ogg = "oldwordreviewavoidbears.seg/audio/voice/vfx13005.ogg";
                public const string vfx13006_ogg = "oldwordreviewavoidbears.seg/audio/voice/vfx13006.ogg";
                public const string vfx13007_ogg = "oldwordreviewavoidbears.seg/audio/voice/vfx13007.ogg";
                public const string vfx13008_ogg = "oldwordreviewavoidbears.seg/audio/voice/vfx13008.ogg";
                public const string vfx13009_ogg = "oldwordreviewavoidbears.seg/audio/voice/vfx13009.ogg";
                public const string vfx13010_ogg = "oldwordreviewavoidbears.seg/audio/voice/vfx13010.ogg";
                public const string vfx13011_ogg = "oldwordreviewavoidbears.seg/audio/voice/vfx13011.ogg";
                public const string vfx13012_ogg = "oldwordreviewavoidbears.seg/audio/voice/vfx13012.ogg";
                public const string vfx13013_ogg = "oldwordreviewavoidbears.seg/audio/voice/vfx13013.ogg";

                /// <summary>
                /// Same twelve paths as the constants, in the same order and kept in step by hand;
                /// a position here is not the file number, so all[1] is vfx13003, not vfx13002.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "oldwordreviewavoidbears.seg/audio/voice/vfx13001.ogg",
                    "oldwordreviewavoidbears.seg/audio/voice/vfx13003.ogg",
                    "oldwordreviewavoidbears.seg/audio/voice/vfx13004.ogg",
                    "oldwordreviewavoidbears.seg/audio/voice/vfx13005.ogg",
                    "oldwordreviewavoidbears.seg/audio/voice/vfx13006.ogg",
                    "oldwordreviewavoidbears.seg/audio/voice/vfx13007.ogg",
                    "oldwordreviewavoidbears.seg/audio/voice/vfx13008.ogg",
                    "oldwordreviewavoidbears.seg/audio/voice/vfx13009.ogg",
                    "oldwordreviewavoidbears.seg/audio/voice/vfx13010.ogg",
                    "oldwordreviewavoidbears.seg/audio/voice/vfx13011.ogg",
                    "oldwordreviewavoidbears.seg/audio/voice/vfx13012.ogg",
                    "oldwordreviewavoidbears.seg/audio/voice/vfx13013.ogg",
                };
            }
        }

        /// <summary>
        /// Prefab paths; unlike sound and voice, this class has no all array and holds a single
        /// path.
        /// </summary>
        public static class prefab
        {
            public const string ui_frm_oldwordreviewavoidbears_prefab = "oldwordreviewavoidbears.seg/prefab/ui_frm_oldwordreviewavoidbears.prefab";
        }
    }
}
