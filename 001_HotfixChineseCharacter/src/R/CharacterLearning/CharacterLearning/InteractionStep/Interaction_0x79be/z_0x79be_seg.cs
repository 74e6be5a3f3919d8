/*
 * Sets out one interaction step's asset paths under the z_0x79be.seg root as constant strings
 * nested by folder: background tracks, sound effects, voice lines, the step's prefab and a page
 * texture. Each of the three audio groups has its own all array. This lets callers iterate the
 * background music the same way as the other clips.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x79be{
    public static class z_0x79be_seg{
        public static class audio{
            /// <summary>
            /// Some segments keep a single background track directly in audio. This one gives its
            /// two tracks their own bgm class with an all array.
            /// </summary>
            public static class bgm{
                public const string bgmxz001_ogg = "z_0x79be.seg/audio/bgm/bgmxz001.ogg";
                public const string bgmxz003_ogg = "z_0x79be.seg/audio/bgm/bgmxz003.ogg";
                /// <summary>
                /// Two entries: bgmxz001 at index 0 and bgmxz003 at index 1. No bgmxz002 is
                /// declared here.
                /// </summary>
                public static readonly string[] all = new string[]{
                        bgmxz001_ogg,
                        bgmxz003_ogg,
                    };
            }
            public static class sound{
                public const string sfxcgxzhe05301_ogg = "z_0x79be.seg/audio/sound/sfxcgxzhe05301.ogg";
                public const string sfxcgxzhe05302_ogg = "z_0x79be.seg/audio/sound/sfxcgxzhe05302.ogg";
                public const string sfxcgxzhe05303_ogg = "z_0x79be.seg/audio/sound/sfxcgxzhe05303.ogg";
                public const string sfxcgxzhe05304_ogg = "z_0x79be.seg/audio/sound/sfxcgxzhe05304.ogg";
                public const string sfxcgxzhe05305_ogg = "z_0x79be.seg/audio/sound/sfxcgxzhe05305.ogg";
                public const string sfxcgxzhe05306_ogg = "z_0x79be.seg/audio/sound/sfxcgxzhe05306.ogg";
                /// <summary>
                /// Six sound paths, sfxcgxzhe05301 to 05306 at indexes 0 to 5.
                /// </summary>
                public static readonly string[] all = new string[]{
                        sfxcgxzhe05301_ogg,
                        sfxcgxzhe05302_ogg,
                        sfxcgxzhe05303_ogg,
                        sfxcgxzhe05304_ogg,
                        sfxcgxzhe05305_ogg,
                        sfxcgxzhe05306_ogg,
                    };
            }
            public static class voice{
                public const string vxzhe001_ogg = "z_0x79be.seg/audio/voice/vxzhe001.ogg";
                public const string vxzhe002_ogg = "z_0x79be.seg/audio/voice/vxzhe002.ogg";
                /// <summary>
                /// Two voice paths, vxzhe001 and vxzhe002 at indexes 0 and 1.
                /// </summary>
                public static readonly string[] all = new string[]{
                        vxzhe001_ogg,
                        vxzhe002_ogg,
                    };
            }
        }
        public static class prefab{
            public const string interaction_0x79be_prefab = "z_0x79be.seg/prefab/interaction_0x79be.prefab";
        }
        public static class texture{
            public const string bookpage_png = "z_0x79be.seg/texture/bookpage.png";
        }
    }
}
