/*
 * Maps the z_0x5343 step's assets to path strings, including an animator controller that no other
 * step in the set declares. The strings follow the folder layout, with audio split into sound and
 * voice. Each audio group is listed in a two-entry array.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5343 {
    public static class z_0x5343_seg {
        public static class audio {
            public static class sound {
                public const string sfxcgxzqian03401_ogg = "z_0x5343.seg/audio/sound/sfxcgxzqian03401.ogg";
                public const string sfxcgxzqian03402_ogg = "z_0x5343.seg/audio/sound/sfxcgxzqian03402.ogg";
                public static readonly string[] all = new[] { sfxcgxzqian03401_ogg, sfxcgxzqian03402_ogg };
            }
            public static class voice {
                public const string vxzqian001_ogg = "z_0x5343.seg/audio/voice/vxzqian001.ogg";
                public const string vxzqian002_ogg = "z_0x5343.seg/audio/voice/vxzqian002.ogg";
                public static readonly string[] all = new[] { vxzqian001_ogg, vxzqian002_ogg };
            }
        }
        public static class animator {
            /// <summary>
            /// The path ends in .controller and sits in an animator folder. Like the prefab and
            /// texture paths it belongs to no array, so only code that names this field reaches it.
            /// </summary>
            public const string qian_target_controller = "z_0x5343.seg/animator/qian_target.controller";
        }
        public static class prefab {
            public const string interaction_0x5343_prefab = "z_0x5343.seg/prefab/interaction_0x5343.prefab";
        }
        public static class texture {
            public const string bookpage_png = "z_0x5343.seg/texture/bookpage.png";
        }
    }
}
