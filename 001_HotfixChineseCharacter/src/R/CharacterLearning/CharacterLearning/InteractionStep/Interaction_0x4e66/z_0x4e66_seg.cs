/*
 * String constants for the asset paths of one interaction step, each rooted at z_0x4e66.seg/ and
 * grouped into sound, voice, prefab and texture classes after its folders. The sound and voice
 * classes each add an all array that repeats their two paths in constant order.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e66
{
    public static class z_0x4e66_seg
    {
        public static class audio
        {
            public static class sound
            {
                public const string sfxcgxzshu06101_ogg = "z_0x4e66.seg/audio/sound/sfxcgxzshu06101.ogg";
                public const string sfxcgxzshu06102_ogg = "z_0x4e66.seg/audio/sound/sfxcgxzshu06102.ogg";
                /// <summary>
                /// Both effect paths, repeated as literals rather than taken from the constants.
                /// </summary>
                static readonly public string[] all = new string[] {
                    "z_0x4e66.seg/audio/sound/sfxcgxzshu06101.ogg",
                    "z_0x4e66.seg/audio/sound/sfxcgxzshu06102.ogg",
                };
            }

            public static class voice
            {
                public const string vxzshu001_ogg = "z_0x4e66.seg/audio/voice/vxzshu001.ogg";
                public const string vxzshu002_ogg = "z_0x4e66.seg/audio/voice/vxzshu002.ogg";
                /// <summary>
                /// Both voice paths, in the same order as the constants.
                /// </summary>
                static readonly public string[] all = new string[] {
                    "z_0x4e66.seg/audio/voice/vxzshu001.ogg",
                    "z_0x4e66.seg/audio/voice/vxzshu002.ogg",
                };
            }

        }

        public static class prefab
        {
            public const string interaction_0x4e66_prefab = "z_0x4e66.seg/prefab/interaction_0x4e66.prefab";
        }

        public static class texture
        {
            /// <summary>
            /// Resolves to this step's own bookpage.png; other step classes hold a file of the same
            /// name under their own roots.
            /// </summary>
            public const string bookpage_png = "z_0x4e66.seg/texture/bookpage.png";
        }
    }
}
