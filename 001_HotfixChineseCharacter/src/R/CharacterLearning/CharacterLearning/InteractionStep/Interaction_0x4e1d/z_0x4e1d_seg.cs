/*
 * Holds the asset paths of one interaction step rooted at z_0x4e1d.seg/, with sound, voice, prefab
 * and texture classes mirroring its folders. The sound and voice classes each add an all array of
 * the same paths in the same order, written as literals.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e1d
{
    public static class z_0x4e1d_seg
    {
        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// Although its name starts with bgm, the file sits in the sound folder, so it is
                /// placed in this class and counted in sound.all.
                /// </summary>
                public const string bgmxz011_ogg = "z_0x4e1d.seg/audio/sound/bgmxz011.ogg";
                public const string sfxcgxzjin05603_ogg = "z_0x4e1d.seg/audio/sound/sfxcgxzjin05603.ogg";
                public const string sfxcgxzsi05701_ogg = "z_0x4e1d.seg/audio/sound/sfxcgxzsi05701.ogg";
                public const string sfxcgxzsi05702_ogg = "z_0x4e1d.seg/audio/sound/sfxcgxzsi05702.ogg";
                /// <summary>
                /// Four entries in constant order, with bgmxz011 first and then the three effects.
                /// </summary>
                static readonly public string[] all = new string[] {
                    "z_0x4e1d.seg/audio/sound/bgmxz011.ogg",
                    "z_0x4e1d.seg/audio/sound/sfxcgxzjin05603.ogg",
                    "z_0x4e1d.seg/audio/sound/sfxcgxzsi05701.ogg",
                    "z_0x4e1d.seg/audio/sound/sfxcgxzsi05702.ogg",
                };
            }

            public static class voice
            {
                public const string vxzsi001_ogg = "z_0x4e1d.seg/audio/voice/vxzsi001.ogg";
                public const string vxzsi002_ogg = "z_0x4e1d.seg/audio/voice/vxzsi002.ogg";
                /// <summary>
                /// Both voice paths, in the same order as the constants.
                /// </summary>
                static readonly public string[] all = new string[] {
                    "z_0x4e1d.seg/audio/voice/vxzsi001.ogg",
                    "z_0x4e1d.seg/audio/voice/vxzsi002.ogg",
                };
            }

        }

        public static class prefab
        {
            public const string interaction_0x4e1d_prefab = "z_0x4e1d.seg/prefab/interaction_0x4e1d.prefab";
        }

        public static class texture
        {
            /// <summary>
            /// This step's bookpage.png, under its own z_0x4e1d.seg root.
            /// </summary>
            public const string bookpage_png = "z_0x4e1d.seg/texture/bookpage.png";
        }
    }
}
