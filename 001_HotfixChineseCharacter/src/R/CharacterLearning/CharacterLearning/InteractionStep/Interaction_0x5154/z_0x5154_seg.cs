/*
 * Lists the asset paths for the z_0x5154 step as const strings under audio, prefab and texture
 * groups, each prefixed with the z_0x5154.seg folder. Besides sound and voice, the audio group
 * here also carries background music. Each audio subgroup's all array lets a caller walk every
 * path of one kind without naming each constant.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5154 {
    public static class z_0x5154_seg {
        public static class audio {
            /// <summary>
            /// Of the steps in this set, only this one has a bgm group. Its names jump from 001 to
            /// 003, and the array holds just these two.
            /// </summary>
            public static class bgm {
                public const string bgmxz001_ogg = "z_0x5154.seg/audio/bgm/bgmxz001.ogg";
                public const string bgmxz003_ogg = "z_0x5154.seg/audio/bgm/bgmxz003.ogg";
                public static readonly string[] all = new[] { bgmxz001_ogg, bgmxz003_ogg };
            }
            public static class sound {
                public const string sfxcgxztu12001_ogg = "z_0x5154.seg/audio/sound/sfxcgxztu12001.ogg";
                public const string sfxcgxztu12002_ogg = "z_0x5154.seg/audio/sound/sfxcgxztu12002.ogg";
                public const string sfxcgxztu12003_ogg = "z_0x5154.seg/audio/sound/sfxcgxztu12003.ogg";
                public const string sfxcgxztu12004_ogg = "z_0x5154.seg/audio/sound/sfxcgxztu12004.ogg";
                public static readonly string[] all = new[] { sfxcgxztu12001_ogg, sfxcgxztu12002_ogg, sfxcgxztu12003_ogg, sfxcgxztu12004_ogg };
            }
            public static class voice {
                public const string vxztu001_ogg = "z_0x5154.seg/audio/voice/vxztu001.ogg";
                public const string vxztu002_ogg = "z_0x5154.seg/audio/voice/vxztu002.ogg";
                public static readonly string[] all = new[] { vxztu001_ogg, vxztu002_ogg };
            }
        }
        public static class prefab {
            public const string interaction_0x5154_prefab = "z_0x5154.seg/prefab/interaction_0x5154.prefab";
        }
        public static class texture {
            public const string bookpage_png = "z_0x5154.seg/texture/bookpage.png";
        }
    }
}
