// WARNING: Do not modify! Generated file.

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.WriteStep
{
    /// <summary>
    /// Path constants for the writestep_assamblytoymodify.seg folder, laid out like the assamblytoy
    /// class but with its own files. end.png, start.png, bookpage.png and sounds 090, 091, 099 and
    /// 100 share file names with that segment, yet they resolve to different paths.
    /// </summary>
    public static class writestep_assamblytoymodify_seg
    {
        /// <summary>
        /// Prefab paths under prefab/, kept as const so each value is compiled into the code that
        /// uses it.
        /// </summary>
        public static class prefab
        {
            /// writestep_assamblytoymodify.seg/prefab/s_taiyi.prefab
            public const string s_taiyi_prefab = "writestep_assamblytoymodify.seg/prefab/s_taiyi.prefab";
            /// writestep_assamblytoymodify.seg/prefab/w_assamblytoymodify.prefab
            public const string w_assamblytoymodify_prefab = "writestep_assamblytoymodify.seg/prefab/w_assamblytoymodify.prefab";
            /// <summary>
            /// Both prefab paths as literals in ordinal order, s_taiyi at index 0 before
            /// w_assamblytoymodify at 1.
            /// </summary>
            public static readonly string[] all = {
                    "writestep_assamblytoymodify.seg/prefab/s_taiyi.prefab",
                    "writestep_assamblytoymodify.seg/prefab/w_assamblytoymodify.prefab"};
        }

        /// <summary>
        /// UI image paths; start_free.png is a separate file next to start.png.
        /// </summary>
        public static class ui
        {
            /// writestep_assamblytoymodify.seg/ui/end.png
            public const string end_png = "writestep_assamblytoymodify.seg/ui/end.png";
            /// writestep_assamblytoymodify.seg/ui/start.png
            public const string start_png = "writestep_assamblytoymodify.seg/ui/start.png";
            /// writestep_assamblytoymodify.seg/ui/start_free.png
            public const string start_free_png = "writestep_assamblytoymodify.seg/ui/start_free.png";
            /// <summary>
            /// Three paths in ordinal order: end.png at 0, start.png at 1 and start_free.png at 2,
            /// because '.' sorts before '_' when start.png and start_free.png are compared.
            /// </summary>
            public static readonly string[] all = {
                    "writestep_assamblytoymodify.seg/ui/end.png",
                    "writestep_assamblytoymodify.seg/ui/start.png",
                    "writestep_assamblytoymodify.seg/ui/start_free.png"};
        }

        /// <summary>
        /// Audio paths, with sound and voice nested to mirror the audio/sound/ and audio/voice/
        /// folders.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// Sound effect paths. 029 stands apart from the run 090, 091, 099 and 100, so the
            /// numbers do not map to indices by arithmetic.
            /// </summary>
            public static class sound
            {
                /// writestep_assamblytoymodify.seg/audio/sound/sfxcgxzty029.ogg
                public const string sfxcgxzty029_ogg = "writestep_assamblytoymodify.seg/audio/sound/sfxcgxzty029.ogg";
                /// writestep_assamblytoymodify.seg/audio/sound/sfxcgxzty090.ogg
                public const string sfxcgxzty090_ogg = "writestep_assamblytoymodify.seg/audio/sound/sfxcgxzty090.ogg";
                /// writestep_assamblytoymodify.seg/audio/sound/sfxcgxzty091.ogg
                public const string sfxcgxzty091_ogg = "writestep_assamblytoymodify.seg/audio/sound/sfxcgxzty091.ogg";
                /// writestep_assamblytoymodify.seg/audio/sound/sfxcgxzty099.ogg
                public const string sfxcgxzty099_ogg = "writestep_assamblytoymodify.seg/audio/sound/sfxcgxzty099.ogg";
                /// writestep_assamblytoymodify.seg/audio/sound/sfxcgxzty100.ogg
                public const string sfxcgxzty100_ogg = "writestep_assamblytoymodify.seg/audio/sound/sfxcgxzty100.ogg";
                /// <summary>
                /// Five sound paths by ascending number: 029 at index 0, 090 at 1, and 100 at 4.
                /// </summary>
                public static readonly string[] all = {
                        "writestep_assamblytoymodify.seg/audio/sound/sfxcgxzty029.ogg",
                        "writestep_assamblytoymodify.seg/audio/sound/sfxcgxzty090.ogg",
                        "writestep_assamblytoymodify.seg/audio/sound/sfxcgxzty091.ogg",
                        "writestep_assamblytoymodify.seg/audio/sound/sfxcgxzty099.ogg",
                        "writestep_assamblytoymodify.seg/audio/sound/sfxcgxzty100.ogg"};
            }

            /// <summary>
            /// Voice clip paths numbered 0605 to 0609 without gaps, a range that follows on from
            /// the assamblytoy voices.
            /// </summary>
            public static class voice
            {
                /// writestep_assamblytoymodify.seg/audio/voice/vxzty0605.ogg
                public const string vxzty0605_ogg = "writestep_assamblytoymodify.seg/audio/voice/vxzty0605.ogg";
                /// writestep_assamblytoymodify.seg/audio/voice/vxzty0606.ogg
                public const string vxzty0606_ogg = "writestep_assamblytoymodify.seg/audio/voice/vxzty0606.ogg";
                /// writestep_assamblytoymodify.seg/audio/voice/vxzty0607.ogg
                public const string vxzty0607_ogg = "writestep_assamblytoymodify.seg/audio/voice/vxzty0607.ogg";
                /// writestep_assamblytoymodify.seg/audio/voice/vxzty0608.ogg
                public const string vxzty0608_ogg = "writestep_assamblytoymodify.seg/audio/voice/vxzty0608.ogg";
                /// writestep_assamblytoymodify.seg/audio/voice/vxzty0609.ogg
                public const string vxzty0609_ogg = "writestep_assamblytoymodify.seg/audio/voice/vxzty0609.ogg";
                /// <summary>
                /// Five voice paths. The index is the last two digits minus five, so vxzty0607 is
                /// at index 2.
                /// </summary>
                public static readonly string[] all = {
                        "writestep_assamblytoymodify.seg/audio/voice/vxzty0605.ogg",
                        "writestep_assamblytoymodify.seg/audio/voice/vxzty0606.ogg",
                        "writestep_assamblytoymodify.seg/audio/voice/vxzty0607.ogg",
                        "writestep_assamblytoymodify.seg/audio/voice/vxzty0608.ogg",
                        "writestep_assamblytoymodify.seg/audio/voice/vxzty0609.ogg"};
            }
        }

        /// <summary>
        /// One texture path and no all array, so bookpage.png is reachable only through this
        /// constant.
        /// </summary>
        public static class texture
        {
            /// writestep_assamblytoymodify.seg/texture/bookpage.png
            public const string bookpage_png = "writestep_assamblytoymodify.seg/texture/bookpage.png";
        }
    }
}
