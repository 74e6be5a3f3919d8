/*
 * Groups the string paths of one interaction step's assets into nested static classes by kind:
 * prefab, texture, and audio split into sound and voice. Each class offers a const per file plus
 * an all array repeating the same paths in the same order, so callers can fetch one asset by name
 * or walk the whole set, for example to load or release them together.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x8d70
{
/// <summary>
/// Asset paths for this step, all under "z_0x8d70.seg/", as the step's own files name them.
/// </summary>
public static class z_0x8d70_seg
{
    /// <summary>
    /// Two prefabs: prefab.all[0] is the interaction prefab and prefab.all[1] is the mask window
    /// prefab, matching the order of the consts.
    /// </summary>
    public static class prefab
    {
        public const string interaction_0x8d70_prefab = "z_0x8d70.seg/prefab/interaction_0x8d70.prefab";

        public const string ui_wnd_0x8d70mask_prefab = "z_0x8d70.seg/prefab/ui_wnd_0x8d70mask.prefab";

        /// <summary>
        /// The literals are typed again instead of reusing the consts above. A path changed in one
        /// place must also be changed in the other, or the const and the array entry will point at
        /// different files.
        /// </summary>
        public static readonly string[] all = new string[] {
            "z_0x8d70.seg/prefab/interaction_0x8d70.prefab",
            "z_0x8d70.seg/prefab/ui_wnd_0x8d70mask.prefab",
        };
    }

    public static class texture
    {
        public const string bookpage_png = "z_0x8d70.seg/texture/bookpage.png";

        public static readonly string[] all = new string[] {
            "z_0x8d70.seg/texture/bookpage.png",
        };
    }

    public static class audio
    {
        public static class sound
        {
            public const string sfxcgxzjiu08002_ogg = "z_0x8d70.seg/audio/sound/sfxcgxzjiu08002.ogg";

            public const string sfxcgxzzou15401_ogg = "z_0x8d70.seg/audio/sound/sfxcgxzzou15401.ogg";

            public const string sfxcgxzzou15402_ogg = "z_0x8d70.seg/audio/sound/sfxcgxzzou15402.ogg";

            public const string sfxcgxzzou15404_ogg = "z_0x8d70.seg/audio/sound/sfxcgxzzou15404.ogg";

            public const string sfxcgxzzou15405_ogg = "z_0x8d70.seg/audio/sound/sfxcgxzzou15405.ogg";

            public static readonly string[] all = new string[] {
                "z_0x8d70.seg/audio/sound/sfxcgxzjiu08002.ogg",
                "z_0x8d70.seg/audio/sound/sfxcgxzzou15401.ogg",
                "z_0x8d70.seg/audio/sound/sfxcgxzzou15402.ogg",
                "z_0x8d70.seg/audio/sound/sfxcgxzzou15404.ogg",
                "z_0x8d70.seg/audio/sound/sfxcgxzzou15405.ogg",
            };
        }

        public static class voice
        {
            public const string vxzzou001_ogg = "z_0x8d70.seg/audio/voice/vxzzou001.ogg";

            public const string vxzzou002_ogg = "z_0x8d70.seg/audio/voice/vxzzou002.ogg";

            public const string vxzzou003_ogg = "z_0x8d70.seg/audio/voice/vxzzou003.ogg";

            public static readonly string[] all = new string[] {
                "z_0x8d70.seg/audio/voice/vxzzou001.ogg",
                "z_0x8d70.seg/audio/voice/vxzzou002.ogg",
                "z_0x8d70.seg/audio/voice/vxzzou003.ogg",
            };
        }
    }
}
}
