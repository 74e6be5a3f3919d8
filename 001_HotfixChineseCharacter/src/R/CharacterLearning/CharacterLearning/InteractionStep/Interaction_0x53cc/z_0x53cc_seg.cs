/*
 * Lists the asset paths of the z_0x53cc step, the largest audio set in this group of steps, with
 * nine sound and ten voice files. Every path starts with the z_0x53cc.seg folder, then the
 * subfolder its nested class is named for. Each audio group closes with an array in declaration
 * order, which callers can index or loop over. The prefab and texture groups hold one path each.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x53cc {
    public static class z_0x53cc_seg {
        public static class audio {
            public static class sound {
                public const string sfxcgxzshuang15101_ogg = "z_0x53cc.seg/audio/sound/sfxcgxzshuang15101.ogg";
                public const string sfxcgxzshuang15102_ogg = "z_0x53cc.seg/audio/sound/sfxcgxzshuang15102.ogg";
                public const string sfxcgxzshuang15103_ogg = "z_0x53cc.seg/audio/sound/sfxcgxzshuang15103.ogg";
                public const string sfxcgxzshuang15104_ogg = "z_0x53cc.seg/audio/sound/sfxcgxzshuang15104.ogg";
                public const string sfxcgxzshuang15105_ogg = "z_0x53cc.seg/audio/sound/sfxcgxzshuang15105.ogg";
                public const string sfxcgxzshuang15106_ogg = "z_0x53cc.seg/audio/sound/sfxcgxzshuang15106.ogg";
                public const string sfxcgxzshuang15107_ogg = "z_0x53cc.seg/audio/sound/sfxcgxzshuang15107.ogg";
                public const string sfxcgxzshuang15108_ogg = "z_0x53cc.seg/audio/sound/sfxcgxzshuang15108.ogg";
                public const string sfxcgxzshuang15109_ogg = "z_0x53cc.seg/audio/sound/sfxcgxzshuang15109.ogg";
                /// <summary>
                /// The nine sound entries sit at indexes 0 to 8, matching the file numbers 15101 to
                /// 15109 in order.
                /// </summary>
                public static readonly string[] all = new[] { sfxcgxzshuang15101_ogg, sfxcgxzshuang15102_ogg, sfxcgxzshuang15103_ogg, sfxcgxzshuang15104_ogg, sfxcgxzshuang15105_ogg, sfxcgxzshuang15106_ogg, sfxcgxzshuang15107_ogg, sfxcgxzshuang15108_ogg, sfxcgxzshuang15109_ogg };
            }
            public static class voice {
                public const string vxzshuang001_ogg = "z_0x53cc.seg/audio/voice/vxzshuang001.ogg";
                public const string vxzshuang002_ogg = "z_0x53cc.seg/audio/voice/vxzshuang002.ogg";
                public const string vxzshuang003_ogg = "z_0x53cc.seg/audio/voice/vxzshuang003.ogg";
                public const string vxzshuang004_ogg = "z_0x53cc.seg/audio/voice/vxzshuang004.ogg";
                public const string vxzshuang005_ogg = "z_0x53cc.seg/audio/voice/vxzshuang005.ogg";
                public const string vxzshuang006_ogg = "z_0x53cc.seg/audio/voice/vxzshuang006.ogg";
                public const string vxzshuang007_ogg = "z_0x53cc.seg/audio/voice/vxzshuang007.ogg";
                public const string vxzshuang008_ogg = "z_0x53cc.seg/audio/voice/vxzshuang008.ogg";
                public const string vxzshuang009_ogg = "z_0x53cc.seg/audio/voice/vxzshuang009.ogg";
                /// <summary>
                /// The tenth voice file carries 010, so the zero-padded numbers keep name order and
                /// array order the same. A sort by name would not move it ahead of 002.
                /// </summary>
                public const string vxzshuang010_ogg = "z_0x53cc.seg/audio/voice/vxzshuang010.ogg";
                /// <summary>
                /// This array has ten voice entries. readonly fixes only the array reference, so
                /// its elements stay writable and any write is seen by every reader of this field.
                /// </summary>
                public static readonly string[] all = new[] { vxzshuang001_ogg, vxzshuang002_ogg, vxzshuang003_ogg, vxzshuang004_ogg, vxzshuang005_ogg, vxzshuang006_ogg, vxzshuang007_ogg, vxzshuang008_ogg, vxzshuang009_ogg, vxzshuang010_ogg };
            }
        }
        public static class prefab {
            public const string interaction_0x53cc_prefab = "z_0x53cc.seg/prefab/interaction_0x53cc.prefab";
        }
        public static class texture {
            public const string bookpage_png = "z_0x53cc.seg/texture/bookpage.png";
        }
    }
}
