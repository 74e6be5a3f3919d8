/*
 * Relative asset paths of one interaction step, grouped by kind into nested classes, each with an
 * all array. Every path begins with the step's folder, then the kind's subfolder, then the file
 * name. The constants and the arrays hold separate copies of each string, so they must be kept in
 * step by hand.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x8033
{
/// <summary>
/// Asset paths for this step, all under "z_0x8033.seg/", as the step's own files name them.
/// </summary>
public static class z_0x8033_seg
{
    public static class prefab
    {
        public const string interaction_0x8033_prefab = "z_0x8033.seg/prefab/interaction_0x8033.prefab";

        public static readonly string[] all = new string[] {
            "z_0x8033.seg/prefab/interaction_0x8033.prefab",
        };
    }

    /// <summary>
    /// A single bookpage.png, the same file name the other steps here use under their own folders.
    /// </summary>
    public static class texture
    {
        public const string bookpage_png = "z_0x8033.seg/texture/bookpage.png";

        public static readonly string[] all = new string[] {
            "z_0x8033.seg/texture/bookpage.png",
        };
    }

    public static class audio
    {
        public static class sound
        {
            public const string sfxcgxzer01601_ogg = "z_0x8033.seg/audio/sound/sfxcgxzer01601.ogg";

            public const string sfxcgxzer01602_ogg = "z_0x8033.seg/audio/sound/sfxcgxzer01602.ogg";

            public const string sfxcgxzer01603_ogg = "z_0x8033.seg/audio/sound/sfxcgxzer01603.ogg";

            public const string sfxcgxzer01604_ogg = "z_0x8033.seg/audio/sound/sfxcgxzer01604.ogg";

            /// <summary>
            /// Unlike the other four effects, this one has a different stem and number. It still
            /// sits in the same folder and comes last in all, after 01604, because the list follows
            /// file-name order.
            /// </summary>
            public const string sfxcgxzkou00204_ogg = "z_0x8033.seg/audio/sound/sfxcgxzkou00204.ogg";

            public static readonly string[] all = new string[] {
                "z_0x8033.seg/audio/sound/sfxcgxzer01601.ogg",
                "z_0x8033.seg/audio/sound/sfxcgxzer01602.ogg",
                "z_0x8033.seg/audio/sound/sfxcgxzer01603.ogg",
                "z_0x8033.seg/audio/sound/sfxcgxzer01604.ogg",
                "z_0x8033.seg/audio/sound/sfxcgxzkou00204.ogg",
            };
        }

        public static class voice
        {
            public const string vxzer001_ogg = "z_0x8033.seg/audio/voice/vxzer001.ogg";

            public const string vxzer002_ogg = "z_0x8033.seg/audio/voice/vxzer002.ogg";

            public const string vxzer003_ogg = "z_0x8033.seg/audio/voice/vxzer003.ogg";

            /// <summary>
            /// Three voice lines, 001 to 003; voice.all.Length is 3.
            /// </summary>
            public static readonly string[] all = new string[] {
                "z_0x8033.seg/audio/voice/vxzer001.ogg",
                "z_0x8033.seg/audio/voice/vxzer002.ogg",
                "z_0x8033.seg/audio/voice/vxzer003.ogg",
            };
        }
    }
}
}
