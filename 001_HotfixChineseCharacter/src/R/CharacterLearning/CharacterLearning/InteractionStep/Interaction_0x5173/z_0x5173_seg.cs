/*
 * Lists the z_0x5173 step's asset paths as const strings in groups that follow the folder layout,
 * with one array per audio group collecting that group's paths.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5173 {
    public static class z_0x5173_seg {
        public static class audio {
            public static class sound {
                public const string sfxcgxzguan11201_ogg = "z_0x5173.seg/audio/sound/sfxcgxzguan11201.ogg";
                public const string sfxcgxzguan11202_ogg = "z_0x5173.seg/audio/sound/sfxcgxzguan11202.ogg";
                public const string sfxcgxzguan11203_ogg = "z_0x5173.seg/audio/sound/sfxcgxzguan11203.ogg";
                /// <summary>
                /// This array holds three sound paths and the next one holds two voice paths. Each
                /// entry is the same string as the constant it names, so a path taken from either
                /// source compares equal.
                /// </summary>
                public static readonly string[] all = new[] { sfxcgxzguan11201_ogg, sfxcgxzguan11202_ogg, sfxcgxzguan11203_ogg };
            }
            public static class voice {
                public const string vxzguan001_ogg = "z_0x5173.seg/audio/voice/vxzguan001.ogg";
                public const string vxzguan002_ogg = "z_0x5173.seg/audio/voice/vxzguan002.ogg";
                public static readonly string[] all = new[] { vxzguan001_ogg, vxzguan002_ogg };
            }
        }
        public static class prefab {
            public const string interaction_0x5173_prefab = "z_0x5173.seg/prefab/interaction_0x5173.prefab";
        }
        public static class texture {
            public const string bookpage_png = "z_0x5173.seg/texture/bookpage.png";
        }
    }
}
