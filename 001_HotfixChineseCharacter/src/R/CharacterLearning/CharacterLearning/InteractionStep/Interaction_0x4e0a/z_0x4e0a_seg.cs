/*
 * Maps the files of one interaction step under the z_0x4e0a.seg/ root to string constants, split
 * by folder into sound, voice, prefab and texture classes. Sound and voice each pair their
 * constants with an all array listing the same paths in the same order as separate literals, so
 * both must change together. The prefab and the bookpage texture have one constant each and no
 * list.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e0a
{
    public static class z_0x4e0a_seg
    {
        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// Six numbered effects follow, sfxcgxzshang08101 through 08106, without gaps.
                /// </summary>
                public const string sfxcgxzshang08101_ogg = "z_0x4e0a.seg/audio/sound/sfxcgxzshang08101.ogg";
                public const string sfxcgxzshang08102_ogg = "z_0x4e0a.seg/audio/sound/sfxcgxzshang08102.ogg";
                public const string sfxcgxzshang08103_ogg = "z_0x4e0a.seg/audio/sound/sfxcgxzshang08103.ogg";
                public const string sfxcgxzshang08104_ogg = "z_0x4e0a.seg/audio/sound/sfxcgxzshang08104.ogg";
                public const string sfxcgxzshang08105_ogg = "z_0x4e0a.seg/audio/sound/sfxcgxzshang08105.ogg";
                public const string sfxcgxzshang08106_ogg = "z_0x4e0a.seg/audio/sound/sfxcgxzshang08106.ogg";
                /// <summary>
                /// Six entries mirroring the constants; if a file is renamed on disk, its constant
                /// and its entry here both need the new path.
                /// </summary>
                static readonly public string[] all = new string[] {
                    "z_0x4e0a.seg/audio/sound/sfxcgxzshang08101.ogg",
                    "z_0x4e0a.seg/audio/sound/sfxcgxzshang08102.ogg",
                    "z_0x4e0a.seg/audio/sound/sfxcgxzshang08103.ogg",
                    "z_0x4e0a.seg/audio/sound/sfxcgxzshang08104.ogg",
                    "z_0x4e0a.seg/audio/sound/sfxcgxzshang08105.ogg",
                    "z_0x4e0a.seg/audio/sound/sfxcgxzshang08106.ogg",
                };
            }

            public static class voice
            {
                /// <summary>
                /// Three voice lines, vxzshang001 to vxzshang003.
                /// </summary>
                public const string vxzshang001_ogg = "z_0x4e0a.seg/audio/voice/vxzshang001.ogg";
                public const string vxzshang002_ogg = "z_0x4e0a.seg/audio/voice/vxzshang002.ogg";
                public const string vxzshang003_ogg = "z_0x4e0a.seg/audio/voice/vxzshang003.ogg";
                /// <summary>
                /// Three voice paths in constant order.
                /// </summary>
                static readonly public string[] all = new string[] {
                    "z_0x4e0a.seg/audio/voice/vxzshang001.ogg",
                    "z_0x4e0a.seg/audio/voice/vxzshang002.ogg",
                    "z_0x4e0a.seg/audio/voice/vxzshang003.ogg",
                };
            }

        }

        public static class prefab
        {
            /// <summary>
            /// The step's single prefab, with no list around it.
            /// </summary>
            public const string interaction_0x4e0a_prefab = "z_0x4e0a.seg/prefab/interaction_0x4e0a.prefab";
        }

        public static class texture
        {
            /// <summary>
            /// Points at this step's own bookpage.png under z_0x4e0a.seg.
            /// </summary>
            public const string bookpage_png = "z_0x4e0a.seg/texture/bookpage.png";
        }
    }
}
