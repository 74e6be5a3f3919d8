/*
 * Names the asset files of one interaction step under its own folder prefix: two prefabs, one
 * texture, six sound effects and two voice clips. Per-file constants serve lookups of one asset,
 * while each category's all array gives the same paths as a list for bulk work, such as loading a
 * whole category at once.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x91d1
{
/// <summary>
/// Asset paths for this step, all under "z_0x91d1.seg/", as the step's own files name them.
/// </summary>
public static class z_0x91d1_seg
{
    public static class prefab
    {
        public const string interaction_0x91d1_prefab = "z_0x91d1.seg/prefab/interaction_0x91d1.prefab";

        /// <summary>
        /// This mask window prefab sits in the same prefab folder as the interaction prefab and is
        /// second in prefab.all, at index 1.
        /// </summary>
        public const string ui_wnd_0x91d1mask_prefab = "z_0x91d1.seg/prefab/ui_wnd_0x91d1mask.prefab";

        public static readonly string[] all = new string[] {
            "z_0x91d1.seg/prefab/interaction_0x91d1.prefab",
            "z_0x91d1.seg/prefab/ui_wnd_0x91d1mask.prefab",
        };
    }

    public static class texture
    {
        /// <summary>
        /// Several steps have a texture called bookpage.png, but each path starts with its own step
        /// folder. This constant therefore does not refer to any other step's file.
        /// </summary>
        public const string bookpage_png = "z_0x91d1.seg/texture/bookpage.png";

        public static readonly string[] all = new string[] {
            "z_0x91d1.seg/texture/bookpage.png",
        };
    }

    public static class audio
    {
        public static class sound
        {
            public const string sfxcgxzjin04301_ogg = "z_0x91d1.seg/audio/sound/sfxcgxzjin04301.ogg";

            public const string sfxcgxzjin04302_ogg = "z_0x91d1.seg/audio/sound/sfxcgxzjin04302.ogg";

            public const string sfxcgxzjin04303_ogg = "z_0x91d1.seg/audio/sound/sfxcgxzjin04303.ogg";

            public const string sfxcgxzjin04304_ogg = "z_0x91d1.seg/audio/sound/sfxcgxzjin04304.ogg";

            public const string sfxcgxzjin04305_ogg = "z_0x91d1.seg/audio/sound/sfxcgxzjin04305.ogg";

            public const string sfxcgxzjin04306_ogg = "z_0x91d1.seg/audio/sound/sfxcgxzjin04306.ogg";

            /// <summary>
            /// Six entries, 04301 through 04306, in the same order as the constants above;
            /// sound.all[5] is the 04306 file.
            /// </summary>
            public static readonly string[] all = new string[] {
                "z_0x91d1.seg/audio/sound/sfxcgxzjin04301.ogg",
                "z_0x91d1.seg/audio/sound/sfxcgxzjin04302.ogg",
                "z_0x91d1.seg/audio/sound/sfxcgxzjin04303.ogg",
                "z_0x91d1.seg/audio/sound/sfxcgxzjin04304.ogg",
                "z_0x91d1.seg/audio/sound/sfxcgxzjin04305.ogg",
                "z_0x91d1.seg/audio/sound/sfxcgxzjin04306.ogg",
            };
        }

        public static class voice
        {
            public const string vxzjin001_ogg = "z_0x91d1.seg/audio/voice/vxzjin001.ogg";

            public const string vxzjin002_ogg = "z_0x91d1.seg/audio/voice/vxzjin002.ogg";

            public static readonly string[] all = new string[] {
                "z_0x91d1.seg/audio/voice/vxzjin001.ogg",
                "z_0x91d1.seg/audio/voice/vxzjin002.ogg",
            };
        }
    }
}
}
