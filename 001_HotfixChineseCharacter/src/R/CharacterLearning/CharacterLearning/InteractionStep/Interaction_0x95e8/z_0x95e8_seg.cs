/*
 * Keeps the asset paths of one interaction step as string constants: ten prefabs, one texture,
 * nine sound effects and ten voice clips. Each nested class also exposes an all array with the
 * same paths in file-name order. Code that wants a whole category takes the array, and code that
 * wants one file takes the constant. The prefab set includes three numbered families, d, lock and
 * nail, each with members 0 to 2.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x95e8
{
/// <summary>
/// Asset paths for this step, all under "z_0x95e8.seg/", as the step's own files name them.
/// </summary>
public static class z_0x95e8_seg
{
    /// <summary>
    /// Ten prefab paths: one interaction prefab plus three groups of three whose file names end in
    /// 0, 1 or 2.
    /// </summary>
    public static class prefab
    {
        /// <summary>
        /// The d, lock and nail prefabs are numbered from 0, unlike the audio files here, which
        /// count from 01 or 001.
        /// </summary>
        public const string d0_prefab = "z_0x95e8.seg/prefab/d0.prefab";

        public const string d1_prefab = "z_0x95e8.seg/prefab/d1.prefab";

        public const string d2_prefab = "z_0x95e8.seg/prefab/d2.prefab";

        public const string interaction_0x95e8_prefab = "z_0x95e8.seg/prefab/interaction_0x95e8.prefab";

        public const string lock0_prefab = "z_0x95e8.seg/prefab/lock0.prefab";

        public const string lock1_prefab = "z_0x95e8.seg/prefab/lock1.prefab";

        public const string lock2_prefab = "z_0x95e8.seg/prefab/lock2.prefab";

        public const string nail0_prefab = "z_0x95e8.seg/prefab/nail0.prefab";

        public const string nail1_prefab = "z_0x95e8.seg/prefab/nail1.prefab";

        public const string nail2_prefab = "z_0x95e8.seg/prefab/nail2.prefab";

        /// <summary>
        /// Entries follow ordinal name order rather than grouping by family. Indices 0 to 2 are d0
        /// to d2, index 3 is the interaction prefab, indices 4 to 6 are lock0 to lock2, and indices
        /// 7 to 9 are nail0 to nail2.
        /// </summary>
        public static readonly string[] all = new string[] {
            "z_0x95e8.seg/prefab/d0.prefab",
            "z_0x95e8.seg/prefab/d1.prefab",
            "z_0x95e8.seg/prefab/d2.prefab",
            "z_0x95e8.seg/prefab/interaction_0x95e8.prefab",
            "z_0x95e8.seg/prefab/lock0.prefab",
            "z_0x95e8.seg/prefab/lock1.prefab",
            "z_0x95e8.seg/prefab/lock2.prefab",
            "z_0x95e8.seg/prefab/nail0.prefab",
            "z_0x95e8.seg/prefab/nail1.prefab",
            "z_0x95e8.seg/prefab/nail2.prefab",
        };
    }

    public static class texture
    {
        /// <summary>
        /// The single texture. texture.all holds only this path, so its length is 1.
        /// </summary>
        public const string bookpage_png = "z_0x95e8.seg/texture/bookpage.png";

        public static readonly string[] all = new string[] {
            "z_0x95e8.seg/texture/bookpage.png",
        };
    }

    public static class audio
    {
        public static class sound
        {
            /// <summary>
            /// Nine sound effects numbered 01301 through 01309, kept in the same order in
            /// sound.all.
            /// </summary>
            public const string sfxcgxzmen01301_ogg = "z_0x95e8.seg/audio/sound/sfxcgxzmen01301.ogg";

            public const string sfxcgxzmen01302_ogg = "z_0x95e8.seg/audio/sound/sfxcgxzmen01302.ogg";

            public const string sfxcgxzmen01303_ogg = "z_0x95e8.seg/audio/sound/sfxcgxzmen01303.ogg";

            public const string sfxcgxzmen01304_ogg = "z_0x95e8.seg/audio/sound/sfxcgxzmen01304.ogg";

            public const string sfxcgxzmen01305_ogg = "z_0x95e8.seg/audio/sound/sfxcgxzmen01305.ogg";

            public const string sfxcgxzmen01306_ogg = "z_0x95e8.seg/audio/sound/sfxcgxzmen01306.ogg";

            public const string sfxcgxzmen01307_ogg = "z_0x95e8.seg/audio/sound/sfxcgxzmen01307.ogg";

            public const string sfxcgxzmen01308_ogg = "z_0x95e8.seg/audio/sound/sfxcgxzmen01308.ogg";

            public const string sfxcgxzmen01309_ogg = "z_0x95e8.seg/audio/sound/sfxcgxzmen01309.ogg";

            public static readonly string[] all = new string[] {
                "z_0x95e8.seg/audio/sound/sfxcgxzmen01301.ogg",
                "z_0x95e8.seg/audio/sound/sfxcgxzmen01302.ogg",
                "z_0x95e8.seg/audio/sound/sfxcgxzmen01303.ogg",
                "z_0x95e8.seg/audio/sound/sfxcgxzmen01304.ogg",
                "z_0x95e8.seg/audio/sound/sfxcgxzmen01305.ogg",
                "z_0x95e8.seg/audio/sound/sfxcgxzmen01306.ogg",
                "z_0x95e8.seg/audio/sound/sfxcgxzmen01307.ogg",
                "z_0x95e8.seg/audio/sound/sfxcgxzmen01308.ogg",
                "z_0x95e8.seg/audio/sound/sfxcgxzmen01309.ogg",
            };
        }

        public static class voice
        {
            /// <summary>
            /// Ten voice clips. The three-digit suffix keeps vxzmen010 after vxzmen009 in ordinal
            /// order, whereas an unpadded 10 would sort before 2.
            /// </summary>
            public const string vxzmen001_ogg = "z_0x95e8.seg/audio/voice/vxzmen001.ogg";

            public const string vxzmen002_ogg = "z_0x95e8.seg/audio/voice/vxzmen002.ogg";

            public const string vxzmen003_ogg = "z_0x95e8.seg/audio/voice/vxzmen003.ogg";

            public const string vxzmen004_ogg = "z_0x95e8.seg/audio/voice/vxzmen004.ogg";

            public const string vxzmen005_ogg = "z_0x95e8.seg/audio/voice/vxzmen005.ogg";

            public const string vxzmen006_ogg = "z_0x95e8.seg/audio/voice/vxzmen006.ogg";

            public const string vxzmen007_ogg = "z_0x95e8.seg/audio/voice/vxzmen007.ogg";

            public const string vxzmen008_ogg = "z_0x95e8.seg/audio/voice/vxzmen008.ogg";

            public const string vxzmen009_ogg = "z_0x95e8.seg/audio/voice/vxzmen009.ogg";

            public const string vxzmen010_ogg = "z_0x95e8.seg/audio/voice/vxzmen010.ogg";

            /// <summary>
            /// voice.all[9] is vxzmen010.ogg. As with every array here, the elements stay writable
            /// even though the field is readonly, and an assignment into it changes the path for
            /// every later reader.
            /// </summary>
            public static readonly string[] all = new string[] {
                "z_0x95e8.seg/audio/voice/vxzmen001.ogg",
                "z_0x95e8.seg/audio/voice/vxzmen002.ogg",
                "z_0x95e8.seg/audio/voice/vxzmen003.ogg",
                "z_0x95e8.seg/audio/voice/vxzmen004.ogg",
                "z_0x95e8.seg/audio/voice/vxzmen005.ogg",
                "z_0x95e8.seg/audio/voice/vxzmen006.ogg",
                "z_0x95e8.seg/audio/voice/vxzmen007.ogg",
                "z_0x95e8.seg/audio/voice/vxzmen008.ogg",
                "z_0x95e8.seg/audio/voice/vxzmen009.ogg",
                "z_0x95e8.seg/audio/voice/vxzmen010.ogg",
            };
        }
    }
}
}
