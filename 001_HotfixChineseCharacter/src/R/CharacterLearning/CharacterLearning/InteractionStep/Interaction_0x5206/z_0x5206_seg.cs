/*
 * Supplies the asset paths for the z_0x5206 step, grouped by folder under the z_0x5206.seg root.
 * Sound and voice each get an all array alongside their single constants. The prefab and texture
 * groups hold one path apiece.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5206 {
    public static class z_0x5206_seg {
        public static class audio {
            public static class sound {
                public const string sfxcgxzfen10301_ogg = "z_0x5206.seg/audio/sound/sfxcgxzfen10301.ogg";
                public const string sfxcgxzfen10302_ogg = "z_0x5206.seg/audio/sound/sfxcgxzfen10302.ogg";
                public const string sfxcgxzfen10303_ogg = "z_0x5206.seg/audio/sound/sfxcgxzfen10303.ogg";
                public const string sfxcgxzfen10304_ogg = "z_0x5206.seg/audio/sound/sfxcgxzfen10304.ogg";
                public const string sfxcgxzfen10305_ogg = "z_0x5206.seg/audio/sound/sfxcgxzfen10305.ogg";
                public static readonly string[] all = new[] { sfxcgxzfen10301_ogg, sfxcgxzfen10302_ogg, sfxcgxzfen10303_ogg, sfxcgxzfen10304_ogg, sfxcgxzfen10305_ogg };
            }
            public static class voice {
                /// <summary>
                /// Voice names here use two stems. The one beginning vtv is declared first, so it
                /// sits at index 0 of the voice list ahead of the three vxz paths, which matters to
                /// any code that picks a voice line by position.
                /// </summary>
                public const string vtvfen001_ogg = "z_0x5206.seg/audio/voice/vtvfen001.ogg";
                public const string vxzfen001_ogg = "z_0x5206.seg/audio/voice/vxzfen001.ogg";
                public const string vxzfen002_ogg = "z_0x5206.seg/audio/voice/vxzfen002.ogg";
                public const string vxzfen003_ogg = "z_0x5206.seg/audio/voice/vxzfen003.ogg";
                public static readonly string[] all = new[] { vtvfen001_ogg, vxzfen001_ogg, vxzfen002_ogg, vxzfen003_ogg };
            }
        }
        public static class prefab {
            public const string interaction_0x5206_prefab = "z_0x5206.seg/prefab/interaction_0x5206.prefab";
        }
        public static class texture {
            public const string bookpage_png = "z_0x5206.seg/texture/bookpage.png";
        }
    }
}
