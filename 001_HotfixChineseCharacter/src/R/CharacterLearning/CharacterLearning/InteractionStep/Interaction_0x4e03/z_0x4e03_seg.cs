/*
 * Holds the asset paths of one interaction step as string constants, each rooted at z_0x4e03.seg/
 * and grouped by folder into sound, voice, prefab and texture classes. Only the two audio classes
 * carry an all array, which repeats their paths as literals in constant order; the prefab and the
 * bookpage texture are reached only through their single constants.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e03
{
    public static class z_0x4e03_seg
    {
        public static class audio
        {
            public static class sound
            {
                public const string sfxcgxzqi02901_ogg = "z_0x4e03.seg/audio/sound/sfxcgxzqi02901.ogg";
                public const string sfxcgxzqi02902_ogg = "z_0x4e03.seg/audio/sound/sfxcgxzqi02902.ogg";
                public const string sfxcgxzqi02903_ogg = "z_0x4e03.seg/audio/sound/sfxcgxzqi02903.ogg";
                /// <summary>
                /// Three sound paths, the same as the constants above and in the same order.
                /// </summary>
                static readonly public string[] all = new string[] {
                    "z_0x4e03.seg/audio/sound/sfxcgxzqi02901.ogg",
                    "z_0x4e03.seg/audio/sound/sfxcgxzqi02902.ogg",
                    "z_0x4e03.seg/audio/sound/sfxcgxzqi02903.ogg",
                };
            }

            public static class voice
            {
                public const string vxzqi001_ogg = "z_0x4e03.seg/audio/voice/vxzqi001.ogg";
                public const string vxzqi002_ogg = "z_0x4e03.seg/audio/voice/vxzqi002.ogg";
                public const string vxzqi003_ogg = "z_0x4e03.seg/audio/voice/vxzqi003.ogg";
                public const string vxzqi004_ogg = "z_0x4e03.seg/audio/voice/vxzqi004.ogg";
                /// <summary>
                /// Four voice paths, vxzqi001 to vxzqi004, matching the constants.
                /// </summary>
                static readonly public string[] all = new string[] {
                    "z_0x4e03.seg/audio/voice/vxzqi001.ogg",
                    "z_0x4e03.seg/audio/voice/vxzqi002.ogg",
                    "z_0x4e03.seg/audio/voice/vxzqi003.ogg",
                    "z_0x4e03.seg/audio/voice/vxzqi004.ogg",
                };
            }

        }

        public static class prefab
        {
            public const string interaction_0x4e03_prefab = "z_0x4e03.seg/prefab/interaction_0x4e03.prefab";
        }

        public static class texture
        {
            /// <summary>
            /// Resolves to the bookpage.png under z_0x4e03.seg; other step classes hold files with
            /// the same name under their own roots.
            /// </summary>
            public const string bookpage_png = "z_0x4e03.seg/texture/bookpage.png";
        }
    }
}
