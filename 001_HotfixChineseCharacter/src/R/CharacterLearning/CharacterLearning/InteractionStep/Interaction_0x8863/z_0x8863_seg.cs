/*
 * Holds fixed relative asset paths for one interaction step, each beginning with "z_0x8863.seg/",
 * sorted into nested static classes for prefabs, textures and audio. The const strings are inlined
 * wherever they are used, so callers must be rebuilt after a path changes. Each group also has an
 * all array that repeats its literals in declaration order and does not refer to the constants, so
 * the two must be kept in step by hand.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x8863
{

public static class z_0x8863_seg
{
    /// <summary>
    /// Four prefab paths: the step's own prefab followed by three option item prefabs; all lists
    /// the four in the same order.
    /// </summary>
    public static class prefab
    {
        public const string interaction_0x8863_prefab = "z_0x8863.seg/prefab/interaction_0x8863.prefab";

        public const string optionitem_bear_prefab = "z_0x8863.seg/prefab/optionitem_bear.prefab";

        public const string optionitem_collar_prefab = "z_0x8863.seg/prefab/optionitem_collar.prefab";

        public const string optionitem_necktie_prefab = "z_0x8863.seg/prefab/optionitem_necktie.prefab";

        public static readonly string[] all = new string[] {
            "z_0x8863.seg/prefab/interaction_0x8863.prefab",
            "z_0x8863.seg/prefab/optionitem_bear.prefab",
            "z_0x8863.seg/prefab/optionitem_collar.prefab",
            "z_0x8863.seg/prefab/optionitem_necktie.prefab",
        };
    }
    /// <summary>
    /// Two texture paths, bookpage.png and brush.png, both repeated in all.
    /// </summary>
    public static class texture
    {
        public const string bookpage_png = "z_0x8863.seg/texture/bookpage.png";

        public const string brush_png = "z_0x8863.seg/texture/brush.png";

        public static readonly string[] all = new string[] {
            "z_0x8863.seg/texture/bookpage.png",
            "z_0x8863.seg/texture/brush.png",
        };
    }
    public static class audio
    {
        /// <summary>
        /// Five sound paths: one from a separate stem numbered 05603, then four numbered 07201 to
        /// 07204, so all[1] to all[4] hold 07201 to 07204 in turn.
        /// </summary>
        public static class sound
        {
            public const string sfxcgxzjin05603_ogg = "z_0x8863.seg/audio/sound/sfxcgxzjin05603.ogg";

            public const string sfxcgxzyi07201_ogg = "z_0x8863.seg/audio/sound/sfxcgxzyi07201.ogg";

            public const string sfxcgxzyi07202_ogg = "z_0x8863.seg/audio/sound/sfxcgxzyi07202.ogg";

            public const string sfxcgxzyi07203_ogg = "z_0x8863.seg/audio/sound/sfxcgxzyi07203.ogg";

            public const string sfxcgxzyi07204_ogg = "z_0x8863.seg/audio/sound/sfxcgxzyi07204.ogg";

            /// <summary>
            /// Readonly fixes only the array reference; writing into an element changes the list
            /// for every other reader of all.
            /// </summary>
            public static readonly string[] all = new string[] {
                "z_0x8863.seg/audio/sound/sfxcgxzjin05603.ogg",
                "z_0x8863.seg/audio/sound/sfxcgxzyi07201.ogg",
                "z_0x8863.seg/audio/sound/sfxcgxzyi07202.ogg",
                "z_0x8863.seg/audio/sound/sfxcgxzyi07203.ogg",
                "z_0x8863.seg/audio/sound/sfxcgxzyi07204.ogg",
            };
        }

        /// <summary>
        /// Five voice paths numbered 001 to 005; the file numbered n sits at all[n - 1].
        /// </summary>
        public static class voice
        {
            public const string vxzyi001_ogg = "z_0x8863.seg/audio/voice/vxzyi001.ogg";

            public const string vxzyi002_ogg = "z_0x8863.seg/audio/voice/vxzyi002.ogg";

            public const string vxzyi003_ogg = "z_0x8863.seg/audio/voice/vxzyi003.ogg";

            public const string vxzyi004_ogg = "z_0x8863.seg/audio/voice/vxzyi004.ogg";

            public const string vxzyi005_ogg = "z_0x8863.seg/audio/voice/vxzyi005.ogg";

            public static readonly string[] all = new string[] {
                "z_0x8863.seg/audio/voice/vxzyi001.ogg",
                "z_0x8863.seg/audio/voice/vxzyi002.ogg",
                "z_0x8863.seg/audio/voice/vxzyi003.ogg",
                "z_0x8863.seg/audio/voice/vxzyi004.ogg",
                "z_0x8863.seg/audio/voice/vxzyi005.ogg",
            };
        }
    }
}
}
