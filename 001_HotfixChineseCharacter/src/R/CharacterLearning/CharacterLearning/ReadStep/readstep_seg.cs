/*
 * Holds the asset paths under "readstep.seg/" as string constants, sorted into prefab, texture and
 * audio classes, with audio split again into sound and voice. Each leaf class pairs one constant
 * per file with an all array that repeats those paths as literals. Unlike the interaction step's
 * table, the constant names here drop the file extension, so sfxcgdu005 holds
 * ".../sfxcgdu005.ogg". Callers always receive the full path, extension included.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.ReadStep
{
/// <summary>
/// Asset paths under "readstep.seg/", as the code that loads them names them.
/// </summary>
public static class readstep_seg
{
    public static class prefab
    {
        /// <summary>
        /// The name and the value differ only by the folder prefix and the ".prefab" ending. Keep
        /// that pattern when adding a prefab, since nothing checks it.
        /// </summary>
        public const string readinteractionmanager = "readstep.seg/prefab/readinteractionmanager.prefab";

        public const string ui_wnd_readstepcharacterpanel = "readstep.seg/prefab/ui_wnd_readstepcharacterpanel.prefab";

        /// <summary>
        /// The same two entries as the constants above, in the same order. The array is not built
        /// from them, so every change has to be made in both.
        /// </summary>
        public static readonly string[] all = new string[] {
            "readstep.seg/prefab/readinteractionmanager.prefab",
            "readstep.seg/prefab/ui_wnd_readstepcharacterpanel.prefab",
        };
    }

    /// <summary>
    /// Twelve .png textures. The constant names keep the file names as they stand, including the
    /// "tex" ending that some carry and others lack.
    /// </summary>
    public static class texture
    {
        /// <summary>
        /// Because these are const, each use is compiled in as a literal copy. A changed path
        /// reaches only the code that is rebuilt after the change.
        /// </summary>
        public const string cottoncandymachine = "readstep.seg/texture/cottoncandymachine.png";

        public const string eggtwistingmachine = "readstep.seg/texture/eggtwistingmachine.png";

        public const string fireworkbooktex = "readstep.seg/texture/fireworkbooktex.png";

        public const string layeggsbooktex = "readstep.seg/texture/layeggsbooktex.png";

        public const string magicmirrortex = "readstep.seg/texture/magicmirrortex.png";

        public const string makejuicebooktex = "readstep.seg/texture/makejuicebooktex.png";

        public const string openflowerbooktex = "readstep.seg/texture/openflowerbooktex.png";

        public const string playjetbooktex = "readstep.seg/texture/playjetbooktex.png";

        public const string readstepballoontex = "readstep.seg/texture/readstepballoontex.png";

        public const string readstepcameratex = "readstep.seg/texture/readstepcameratex.png";

        public const string readstepfishingtex = "readstep.seg/texture/readstepfishingtex.png";

        public const string tugofwarbooktex = "readstep.seg/texture/tugofwarbooktex.png";

        /// <summary>
        /// Twelve entries in file-name order, matching the constants above one for one. A texture
        /// added only as a constant would be missing from any code that walks this array.
        /// </summary>
        public static readonly string[] all = new string[] {
            "readstep.seg/texture/cottoncandymachine.png",
            "readstep.seg/texture/eggtwistingmachine.png",
            "readstep.seg/texture/fireworkbooktex.png",
            "readstep.seg/texture/layeggsbooktex.png",
            "readstep.seg/texture/magicmirrortex.png",
            "readstep.seg/texture/makejuicebooktex.png",
            "readstep.seg/texture/openflowerbooktex.png",
            "readstep.seg/texture/playjetbooktex.png",
            "readstep.seg/texture/readstepballoontex.png",
            "readstep.seg/texture/readstepcameratex.png",
            "readstep.seg/texture/readstepfishingtex.png",
            "readstep.seg/texture/tugofwarbooktex.png",
        };
    }

    public static class audio
    {
        /// <summary>
        /// Thirteen sound files whose names fall into three prefix groups (sfxcgdu, sfxcgty,
        /// sfxcgxzty), listed in file-name order.
        /// </summary>
        public static class sound
        {
            /// <summary>
            /// The numbers in these names do not form a continuous run, so the names cannot be
            /// produced by counting.
            /// </summary>
            public const string sfxcgdu005 = "readstep.seg/audio/sound/sfxcgdu005.ogg";

            public const string sfxcgdu006 = "readstep.seg/audio/sound/sfxcgdu006.ogg";

            public const string sfxcgdu012 = "readstep.seg/audio/sound/sfxcgdu012.ogg";

            public const string sfxcgdu014 = "readstep.seg/audio/sound/sfxcgdu014.ogg";

            public const string sfxcgdu015 = "readstep.seg/audio/sound/sfxcgdu015.ogg";

            public const string sfxcgty01003 = "readstep.seg/audio/sound/sfxcgty01003.ogg";

            public const string sfxcgty01004 = "readstep.seg/audio/sound/sfxcgty01004.ogg";

            public const string sfxcgty01041 = "readstep.seg/audio/sound/sfxcgty01041.ogg";

            public const string sfxcgxzty013 = "readstep.seg/audio/sound/sfxcgxzty013.ogg";

            public const string sfxcgxzty014 = "readstep.seg/audio/sound/sfxcgxzty014.ogg";

            public const string sfxcgxzty017 = "readstep.seg/audio/sound/sfxcgxzty017.ogg";

            public const string sfxcgxzty113 = "readstep.seg/audio/sound/sfxcgxzty113.ogg";

            public const string sfxcgxzty114 = "readstep.seg/audio/sound/sfxcgxzty114.ogg";

            /// <summary>
            /// Thirteen literals: the same paths as the constants above, in the same order.
            /// </summary>
            public static readonly string[] all = new string[] {
                "readstep.seg/audio/sound/sfxcgdu005.ogg",
                "readstep.seg/audio/sound/sfxcgdu006.ogg",
                "readstep.seg/audio/sound/sfxcgdu012.ogg",
                "readstep.seg/audio/sound/sfxcgdu014.ogg",
                "readstep.seg/audio/sound/sfxcgdu015.ogg",
                "readstep.seg/audio/sound/sfxcgty01003.ogg",
                "readstep.seg/audio/sound/sfxcgty01004.ogg",
                "readstep.seg/audio/sound/sfxcgty01041.ogg",
                "readstep.seg/audio/sound/sfxcgxzty013.ogg",
                "readstep.seg/audio/sound/sfxcgxzty014.ogg",
                "readstep.seg/audio/sound/sfxcgxzty017.ogg",
                "readstep.seg/audio/sound/sfxcgxzty113.ogg",
                "readstep.seg/audio/sound/sfxcgxzty114.ogg",
            };
        }

        public static class voice
        {
            public const string vxzty1204 = "readstep.seg/audio/voice/vxzty1204.ogg";

            public const string vxzty1206 = "readstep.seg/audio/voice/vxzty1206.ogg";

            public const string vxzty1304 = "readstep.seg/audio/voice/vxzty1304.ogg";

            public const string vxzty1504 = "readstep.seg/audio/voice/vxzty1504.ogg";

            public const string vxzty1505 = "readstep.seg/audio/voice/vxzty1505.ogg";

            /// <summary>
            /// The same five paths as the voice constants, in the same order. Editing one list
            /// without the other leaves them disagreeing.
            /// </summary>
            public static readonly string[] all = new string[] {
                "readstep.seg/audio/voice/vxzty1204.ogg",
                "readstep.seg/audio/voice/vxzty1206.ogg",
                "readstep.seg/audio/voice/vxzty1304.ogg",
                "readstep.seg/audio/voice/vxzty1504.ogg",
                "readstep.seg/audio/voice/vxzty1505.ogg",
            };
        }
    }
}
}
