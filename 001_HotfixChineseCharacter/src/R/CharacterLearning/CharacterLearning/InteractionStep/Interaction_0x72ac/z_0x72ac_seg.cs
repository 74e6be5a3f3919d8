/*
 * Names the asset paths of one interaction step under the z_0x72ac.seg root as constant strings
 * nested by folder: audio clips, an animator controller, the step's prefab and a page texture. The
 * sound and voice classes each add an all array over their own constants, which covers every clip
 * except the background track.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x72ac{
    public static class z_0x72ac_seg{
        public static class audio{
            /// <summary>
            /// This background track is a direct member of audio, outside sound and voice, so
            /// neither all array contains it. Code that loads clips by iterating those arrays has
            /// to load it separately.
            /// </summary>
            public const string bgmxz009_ogg = "z_0x72ac.seg/audio/bgmxz009.ogg";
            public static class sound{
                public const string sfxcgxzquan09601_ogg = "z_0x72ac.seg/audio/sound/sfxcgxzquan09601.ogg";
                public const string sfxcgxzquan09602_ogg = "z_0x72ac.seg/audio/sound/sfxcgxzquan09602.ogg";
                public const string sfxcgxzquan09603_ogg = "z_0x72ac.seg/audio/sound/sfxcgxzquan09603.ogg";
                /// <summary>
                /// Three entries, sfxcgxzquan09601 to 09603 at indexes 0 to 2, in declaration
                /// order.
                /// </summary>
                public static readonly string[] all = new string[]{
                        sfxcgxzquan09601_ogg,
                        sfxcgxzquan09602_ogg,
                        sfxcgxzquan09603_ogg,
                    };
            }
            public static class voice{
                public const string vxzquan001_ogg = "z_0x72ac.seg/audio/voice/vxzquan001.ogg";
                public const string vxzquan002_ogg = "z_0x72ac.seg/audio/voice/vxzquan002.ogg";
                public const string vxzquan003_ogg = "z_0x72ac.seg/audio/voice/vxzquan003.ogg";
                /// <summary>
                /// Three voice paths, vxzquan001 to vxzquan003 at indexes 0 to 2; add any new voice
                /// constant here too.
                /// </summary>
                public static readonly string[] all = new string[]{
                        vxzquan001_ogg,
                        vxzquan002_ogg,
                        vxzquan003_ogg,
                    };
            }
        }
        public static class animator{
            /// <summary>
            /// The controller path follows the same root, subfolder and file name pattern as the
            /// other assets, but it has no list of its own.
            /// </summary>
            public const string bigelf_controller = "z_0x72ac.seg/animator/bigelf.controller";
        }
        public static class prefab{
            public const string interaction_0x72ac_prefab = "z_0x72ac.seg/prefab/interaction_0x72ac.prefab";
        }
        public static class texture{
            public const string bookpage_png = "z_0x72ac.seg/texture/bookpage.png";
        }
    }
}
