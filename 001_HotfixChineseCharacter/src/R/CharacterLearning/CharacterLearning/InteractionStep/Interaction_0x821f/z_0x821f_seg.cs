/*
 * Relative asset paths of one interaction step, as constants grouped into prefab, texture, audio
 * and ui classes. Each path is the step's folder, the kind's subfolder and the file name. The
 * constant's name is the file name with the dot turned into an underscore. Each class's all array
 * repeats its paths in declaration order, so a loop over all sees the same files as the constants.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x821f
{
/// <summary>
/// Asset paths for this step, all under "z_0x821f.seg/", as the step's own files name them.
/// </summary>
public static class z_0x821f_seg
{
    public static class prefab
    {
        public const string interaction_0x821f_prefab = "z_0x821f.seg/prefab/interaction_0x821f.prefab";

        public static readonly string[] all = new string[] {
            "z_0x821f.seg/prefab/interaction_0x821f.prefab",
        };
    }

    /// <summary>
    /// The page texture is one png; texture.all holds just that path.
    /// </summary>
    public static class texture
    {
        public const string bookpage_png = "z_0x821f.seg/texture/bookpage.png";

        public static readonly string[] all = new string[] {
            "z_0x821f.seg/texture/bookpage.png",
        };
    }

    public static class audio
    {
        public static class sound
        {
            public const string sfxcgxzzhou09201_ogg = "z_0x821f.seg/audio/sound/sfxcgxzzhou09201.ogg";

            public const string sfxcgxzzhou09202_ogg = "z_0x821f.seg/audio/sound/sfxcgxzzhou09202.ogg";

            public const string sfxcgxzzhou09203_ogg = "z_0x821f.seg/audio/sound/sfxcgxzzhou09203.ogg";

            public const string sfxcgxzzhou09204_ogg = "z_0x821f.seg/audio/sound/sfxcgxzzhou09204.ogg";

            public const string sfxcgxzzhou09205_ogg = "z_0x821f.seg/audio/sound/sfxcgxzzhou09205.ogg";

            /// <summary>
            /// The numbering jumps from 09205 to 09210: only the seven files listed exist as
            /// constants, and sound.all has those seven, with 09210 at index 5 and 09211 at index
            /// 6.
            /// </summary>
            public const string sfxcgxzzhou09210_ogg = "z_0x821f.seg/audio/sound/sfxcgxzzhou09210.ogg";

            public const string sfxcgxzzhou09211_ogg = "z_0x821f.seg/audio/sound/sfxcgxzzhou09211.ogg";

            public static readonly string[] all = new string[] {
                "z_0x821f.seg/audio/sound/sfxcgxzzhou09201.ogg",
                "z_0x821f.seg/audio/sound/sfxcgxzzhou09202.ogg",
                "z_0x821f.seg/audio/sound/sfxcgxzzhou09203.ogg",
                "z_0x821f.seg/audio/sound/sfxcgxzzhou09204.ogg",
                "z_0x821f.seg/audio/sound/sfxcgxzzhou09205.ogg",
                "z_0x821f.seg/audio/sound/sfxcgxzzhou09210.ogg",
                "z_0x821f.seg/audio/sound/sfxcgxzzhou09211.ogg",
            };
        }

        /// <summary>
        /// Three voice lines; voice.all lists 001, 002 and 003 in that order.
        /// </summary>
        public static class voice
        {
            public const string vxzzhou001_ogg = "z_0x821f.seg/audio/voice/vxzzhou001.ogg";

            public const string vxzzhou002_ogg = "z_0x821f.seg/audio/voice/vxzzhou002.ogg";

            public const string vxzzhou003_ogg = "z_0x821f.seg/audio/voice/vxzzhou003.ogg";

            public static readonly string[] all = new string[] {
                "z_0x821f.seg/audio/voice/vxzzhou001.ogg",
                "z_0x821f.seg/audio/voice/vxzzhou002.ogg",
                "z_0x821f.seg/audio/voice/vxzzhou003.ogg",
            };
        }
    }

    /// <summary>
    /// This step also has a ui subfolder, which the neighbouring steps here lack. It holds one
    /// image, mark.png, and ui.all has that single path.
    /// </summary>
    public static class ui
    {
        public const string mark_png = "z_0x821f.seg/ui/mark.png";

        public static readonly string[] all = new string[] {
            "z_0x821f.seg/ui/mark.png",
        };
    }
}
}
