/*
 * Gives the z_0x5165 step its asset paths as const strings, each under a class named for its
 * folder: two sound files, two voice files, one prefab and one book page texture.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5165 {
    public static class z_0x5165_seg {
        public static class audio {
            public static class sound {
                public const string sfxcgxzru10501_ogg = "z_0x5165.seg/audio/sound/sfxcgxzru10501.ogg";
                public const string sfxcgxzru10502_ogg = "z_0x5165.seg/audio/sound/sfxcgxzru10502.ogg";
                /// <summary>
                /// Each all array repeats its group's constants in declaration order. A path added
                /// above stays out of the list until it is added here too.
                /// </summary>
                public static readonly string[] all = new[] { sfxcgxzru10501_ogg, sfxcgxzru10502_ogg };
            }
            public static class voice {
                public const string vxzru001_ogg = "z_0x5165.seg/audio/voice/vxzru001.ogg";
                public const string vxzru002_ogg = "z_0x5165.seg/audio/voice/vxzru002.ogg";
                public static readonly string[] all = new[] { vxzru001_ogg, vxzru002_ogg };
            }
        }
        public static class prefab {
            public const string interaction_0x5165_prefab = "z_0x5165.seg/prefab/interaction_0x5165.prefab";
        }
        public static class texture {
            public const string bookpage_png = "z_0x5165.seg/texture/bookpage.png";
        }
    }
}
