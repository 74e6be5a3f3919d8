/*
 * Names every asset of the z_0x529b step by its path under the z_0x529b.seg folder, split into
 * sound, voice, prefab and texture groups. Callers that need one file use its constant, and
 * callers that need a whole audio group use the group's all array. The values are plain strings,
 * so the compiler cannot tell whether a path names an existing file.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x529b {
    public static class z_0x529b_seg {
        public static class audio {
            public static class sound {
                public const string sfxcgxzli02301_ogg = "z_0x529b.seg/audio/sound/sfxcgxzli02301.ogg";
                public const string sfxcgxzli02302_ogg = "z_0x529b.seg/audio/sound/sfxcgxzli02302.ogg";
                public const string sfxcgxzli02303_ogg = "z_0x529b.seg/audio/sound/sfxcgxzli02303.ogg";
                public const string sfxcgxzli02304_ogg = "z_0x529b.seg/audio/sound/sfxcgxzli02304.ogg";
                public const string sfxcgxzli02305_ogg = "z_0x529b.seg/audio/sound/sfxcgxzli02305.ogg";
                public const string sfxcgxzli02306_ogg = "z_0x529b.seg/audio/sound/sfxcgxzli02306.ogg";
                /// <summary>
                /// The sound list holds the six sound constants in order. It is a separate array
                /// from the voice list, so their indexes are independent.
                /// </summary>
                public static readonly string[] all = new[] { sfxcgxzli02301_ogg, sfxcgxzli02302_ogg, sfxcgxzli02303_ogg, sfxcgxzli02304_ogg, sfxcgxzli02305_ogg, sfxcgxzli02306_ogg };
            }
            public static class voice {
                /// <summary>
                /// As in z_0x5206, the vtv voice path comes first. In the nine-entry voice list,
                /// the vxz files 001 to 008 therefore sit at indexes 1 to 8.
                /// </summary>
                public const string vtvli001_ogg = "z_0x529b.seg/audio/voice/vtvli001.ogg";
                public const string vxzli001_ogg = "z_0x529b.seg/audio/voice/vxzli001.ogg";
                public const string vxzli002_ogg = "z_0x529b.seg/audio/voice/vxzli002.ogg";
                public const string vxzli003_ogg = "z_0x529b.seg/audio/voice/vxzli003.ogg";
                public const string vxzli004_ogg = "z_0x529b.seg/audio/voice/vxzli004.ogg";
                public const string vxzli005_ogg = "z_0x529b.seg/audio/voice/vxzli005.ogg";
                public const string vxzli006_ogg = "z_0x529b.seg/audio/voice/vxzli006.ogg";
                public const string vxzli007_ogg = "z_0x529b.seg/audio/voice/vxzli007.ogg";
                public const string vxzli008_ogg = "z_0x529b.seg/audio/voice/vxzli008.ogg";
                public static readonly string[] all = new[] { vtvli001_ogg, vxzli001_ogg, vxzli002_ogg, vxzli003_ogg, vxzli004_ogg, vxzli005_ogg, vxzli006_ogg, vxzli007_ogg, vxzli008_ogg };
            }
        }
        public static class prefab {
            public const string interaction_0x529b_prefab = "z_0x529b.seg/prefab/interaction_0x529b.prefab";
        }
        public static class texture {
            public const string bookpage_png = "z_0x529b.seg/texture/bookpage.png";
        }
    }
}
