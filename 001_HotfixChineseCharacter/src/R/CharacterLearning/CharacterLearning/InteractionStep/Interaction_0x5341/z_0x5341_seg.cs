/*
 * Holds the asset paths for the z_0x5341 step as constants in folder-named classes. Along with
 * audio, prefab and texture it has a ui group. Each audio group ends with an array of its own
 * paths, built when that class is first touched.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5341 {
    public static class z_0x5341_seg {
        public static class audio {
            public static class sound {
                public const string sfxcgxzshi03101_ogg = "z_0x5341.seg/audio/sound/sfxcgxzshi03101.ogg";
                public const string sfxcgxzshi03102_ogg = "z_0x5341.seg/audio/sound/sfxcgxzshi03102.ogg";
                public const string sfxcgxzshi03103_ogg = "z_0x5341.seg/audio/sound/sfxcgxzshi03103.ogg";
                public const string sfxcgxzshi03104_ogg = "z_0x5341.seg/audio/sound/sfxcgxzshi03104.ogg";
                public const string sfxcgxzshi03105_ogg = "z_0x5341.seg/audio/sound/sfxcgxzshi03105.ogg";
                public const string sfxcgxzshi03106_ogg = "z_0x5341.seg/audio/sound/sfxcgxzshi03106.ogg";
                /// <summary>
                /// The six sound paths share one stem and run from 03101 to 03106 in the array.
                /// </summary>
                public static readonly string[] all = new[] { sfxcgxzshi03101_ogg, sfxcgxzshi03102_ogg, sfxcgxzshi03103_ogg, sfxcgxzshi03104_ogg, sfxcgxzshi03105_ogg, sfxcgxzshi03106_ogg };
            }
            public static class voice {
                public const string vxzshi001_ogg = "z_0x5341.seg/audio/voice/vxzshi001.ogg";
                public const string vxzshi002_ogg = "z_0x5341.seg/audio/voice/vxzshi002.ogg";
                public const string vxzshi003_ogg = "z_0x5341.seg/audio/voice/vxzshi003.ogg";
                public static readonly string[] all = new[] { vxzshi001_ogg, vxzshi002_ogg, vxzshi003_ogg };
            }
        }
        public static class prefab {
            public const string interaction_0x5341_prefab = "z_0x5341.seg/prefab/interaction_0x5341.prefab";
        }
        public static class texture {
            public const string bookpage_png = "z_0x5341.seg/texture/bookpage.png";
        }
        public static class ui {
            /// <summary>
            /// The single ui path, a mark image, lives in its own group. It is not part of any
            /// array in this file and has to be referenced by name.
            /// </summary>
            public const string mark_png = "z_0x5341.seg/ui/mark.png";
        }
    }
}
