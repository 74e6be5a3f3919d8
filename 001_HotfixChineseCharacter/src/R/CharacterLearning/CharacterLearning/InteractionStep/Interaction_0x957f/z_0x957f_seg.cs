/*
 * Collects asset path strings for one interaction step, split by kind into nested static classes
 * for prefab, texture, sound and voice. The constants and the all arrays carry the same literals:
 * constants for direct use by name, and arrays for code that must process every asset of one kind.
 * The arrays hold one prefab, one texture, nine sounds and eight voices.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x957f
{
/// <summary>
/// Asset paths for this step, all under "z_0x957f.seg/", as the step's own files name them.
/// </summary>
public static class z_0x957f_seg
{
    /// <summary>
    /// A nested static class cannot be instantiated, so prefab and its siblings act only as dotted
    /// paths, such as z_0x957f_seg.prefab.interaction_0x957f_prefab.
    /// </summary>
    public static class prefab
    {
        public const string interaction_0x957f_prefab = "z_0x957f.seg/prefab/interaction_0x957f.prefab";

        public static readonly string[] all = new string[] {
            "z_0x957f.seg/prefab/interaction_0x957f.prefab",
        };
    }

    public static class texture
    {
        public const string bookpage_png = "z_0x957f.seg/texture/bookpage.png";

        public static readonly string[] all = new string[] {
            "z_0x957f.seg/texture/bookpage.png",
        };
    }

    public static class audio
    {
        public static class sound
        {
            /// <summary>
            /// Sound files are numbered 14801 to 14809, and the numbering gives the order:
            /// sound.all[0] is the 14801 file and sound.all[8] is the 14809 file.
            /// </summary>
            public const string sfxcgxzchang14801_ogg = "z_0x957f.seg/audio/sound/sfxcgxzchang14801.ogg";

            public const string sfxcgxzchang14802_ogg = "z_0x957f.seg/audio/sound/sfxcgxzchang14802.ogg";

            public const string sfxcgxzchang14803_ogg = "z_0x957f.seg/audio/sound/sfxcgxzchang14803.ogg";

            public const string sfxcgxzchang14804_ogg = "z_0x957f.seg/audio/sound/sfxcgxzchang14804.ogg";

            public const string sfxcgxzchang14805_ogg = "z_0x957f.seg/audio/sound/sfxcgxzchang14805.ogg";

            public const string sfxcgxzchang14806_ogg = "z_0x957f.seg/audio/sound/sfxcgxzchang14806.ogg";

            public const string sfxcgxzchang14807_ogg = "z_0x957f.seg/audio/sound/sfxcgxzchang14807.ogg";

            public const string sfxcgxzchang14808_ogg = "z_0x957f.seg/audio/sound/sfxcgxzchang14808.ogg";

            public const string sfxcgxzchang14809_ogg = "z_0x957f.seg/audio/sound/sfxcgxzchang14809.ogg";

            /// <summary>
            /// Nine literal paths. Adding a sound needs both a new constant and a new entry here;
            /// otherwise code that loops over sound.all will never reach the new file.
            /// </summary>
            public static readonly string[] all = new string[] {
                "z_0x957f.seg/audio/sound/sfxcgxzchang14801.ogg",
                "z_0x957f.seg/audio/sound/sfxcgxzchang14802.ogg",
                "z_0x957f.seg/audio/sound/sfxcgxzchang14803.ogg",
                "z_0x957f.seg/audio/sound/sfxcgxzchang14804.ogg",
                "z_0x957f.seg/audio/sound/sfxcgxzchang14805.ogg",
                "z_0x957f.seg/audio/sound/sfxcgxzchang14806.ogg",
                "z_0x957f.seg/audio/sound/sfxcgxzchang14807.ogg",
                "z_0x957f.seg/audio/sound/sfxcgxzchang14808.ogg",
                "z_0x957f.seg/audio/sound/sfxcgxzchang14809.ogg",
            };
        }

        public static class voice
        {
            /// <summary>
            /// Voice clip constants run from vxzchang001 to vxzchang008. The three-digit suffix is
            /// zero padded, so text order and number order agree.
            /// </summary>
            public const string vxzchang001_ogg = "z_0x957f.seg/audio/voice/vxzchang001.ogg";

            public const string vxzchang002_ogg = "z_0x957f.seg/audio/voice/vxzchang002.ogg";

            public const string vxzchang003_ogg = "z_0x957f.seg/audio/voice/vxzchang003.ogg";

            public const string vxzchang004_ogg = "z_0x957f.seg/audio/voice/vxzchang004.ogg";

            public const string vxzchang005_ogg = "z_0x957f.seg/audio/voice/vxzchang005.ogg";

            public const string vxzchang006_ogg = "z_0x957f.seg/audio/voice/vxzchang006.ogg";

            public const string vxzchang007_ogg = "z_0x957f.seg/audio/voice/vxzchang007.ogg";

            public const string vxzchang008_ogg = "z_0x957f.seg/audio/voice/vxzchang008.ogg";

            /// <summary>
            /// Eight entries, one fewer than sound.all, so an index that is valid for sound.all may
            /// be out of range here: index 8 would throw IndexOutOfRangeException.
            /// </summary>
            public static readonly string[] all = new string[] {
                "z_0x957f.seg/audio/voice/vxzchang001.ogg",
                "z_0x957f.seg/audio/voice/vxzchang002.ogg",
                "z_0x957f.seg/audio/voice/vxzchang003.ogg",
                "z_0x957f.seg/audio/voice/vxzchang004.ogg",
                "z_0x957f.seg/audio/voice/vxzchang005.ogg",
                "z_0x957f.seg/audio/voice/vxzchang006.ogg",
                "z_0x957f.seg/audio/voice/vxzchang007.ogg",
                "z_0x957f.seg/audio/voice/vxzchang008.ogg",
            };
        }
    }
}
}
