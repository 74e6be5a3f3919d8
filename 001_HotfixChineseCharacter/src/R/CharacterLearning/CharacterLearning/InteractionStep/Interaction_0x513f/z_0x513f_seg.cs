/*
 * Maps the assets of one interaction step to path strings, grouped in nested static classes that
 * mirror the folder tree under the z_0x513f.seg root: audio/sound, audio/voice, prefab and
 * texture. A caller reads a constant and passes it to whatever loads assets, so each string has to
 * match the stored file's path exactly, extension included. The code holds only text, and nothing
 * here loads, checks or caches a file.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x513f {
    public static class z_0x513f_seg {
        public static class audio {
            public static class sound {
                public const string sfxcgxzer12701_ogg = "z_0x513f.seg/audio/sound/sfxcgxzer12701.ogg";
                public const string sfxcgxzer12702_ogg = "z_0x513f.seg/audio/sound/sfxcgxzer12702.ogg";
                public const string sfxcgxzer12703_ogg = "z_0x513f.seg/audio/sound/sfxcgxzer12703.ogg";
                public const string sfxcgxzer12704_ogg = "z_0x513f.seg/audio/sound/sfxcgxzer12704.ogg";
                public const string sfxcgxzer12705_ogg = "z_0x513f.seg/audio/sound/sfxcgxzer12705.ogg";
                public const string sfxcgxzer12706_ogg = "z_0x513f.seg/audio/sound/sfxcgxzer12706.ogg";
                public const string sfxcgxzer12707_ogg = "z_0x513f.seg/audio/sound/sfxcgxzer12707.ogg";
                /// <summary>
                /// The last sound path has a different name stem from the seven before it, but it
                /// sits in the same folder. The sound list below holds all eight paths in
                /// declaration order.
                /// </summary>
                public const string sfxcgxzshou00302_ogg = "z_0x513f.seg/audio/sound/sfxcgxzshou00302.ogg";
                public static readonly string[] all = new[] { sfxcgxzer12701_ogg, sfxcgxzer12702_ogg, sfxcgxzer12703_ogg, sfxcgxzer12704_ogg, sfxcgxzer12705_ogg, sfxcgxzer12706_ogg, sfxcgxzer12707_ogg, sfxcgxzshou00302_ogg };
            }
            public static class voice {
                public const string vxzer001_ogg = "z_0x513f.seg/audio/voice/vxzer001.ogg";
                public const string vxzer002_ogg = "z_0x513f.seg/audio/voice/vxzer002.ogg";
                public const string vxzer003_ogg = "z_0x513f.seg/audio/voice/vxzer003.ogg";
                public const string vxzer004_ogg = "z_0x513f.seg/audio/voice/vxzer004.ogg";
                public static readonly string[] all = new[] { vxzer001_ogg, vxzer002_ogg, vxzer003_ogg, vxzer004_ogg };
            }
        }
        public static class prefab {
            public const string interaction_0x513f_prefab = "z_0x513f.seg/prefab/interaction_0x513f.prefab";
        }
        public static class texture {
            public const string bookpage_png = "z_0x513f.seg/texture/bookpage.png";
        }
    }
}
