/*
 * Gives the z_0x5347 step three sound paths, three voice paths, a prefab and a book page texture,
 * each a const string rooted at the z_0x5347.seg folder, with one array per audio group.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5347 {
    public static class z_0x5347_seg {
        public static class audio {
            public static class sound {
                public const string sfxcgxzsheng15901_ogg = "z_0x5347.seg/audio/sound/sfxcgxzsheng15901.ogg";
                public const string sfxcgxzsheng15902_ogg = "z_0x5347.seg/audio/sound/sfxcgxzsheng15902.ogg";
                public const string sfxcgxzsheng15903_ogg = "z_0x5347.seg/audio/sound/sfxcgxzsheng15903.ogg";
                /// <summary>
                /// The three sound paths are in numeric order. Because this array and its constants
                /// hold equal strings, using one in place of the other in calling code changes only
                /// how the value is reached.
                /// </summary>
                public static readonly string[] all = new[] { sfxcgxzsheng15901_ogg, sfxcgxzsheng15902_ogg, sfxcgxzsheng15903_ogg };
            }
            public static class voice {
                public const string vxzsheng001_ogg = "z_0x5347.seg/audio/voice/vxzsheng001.ogg";
                public const string vxzsheng002_ogg = "z_0x5347.seg/audio/voice/vxzsheng002.ogg";
                public const string vxzsheng003_ogg = "z_0x5347.seg/audio/voice/vxzsheng003.ogg";
                public static readonly string[] all = new[] { vxzsheng001_ogg, vxzsheng002_ogg, vxzsheng003_ogg };
            }
        }
        public static class prefab {
            public const string interaction_0x5347_prefab = "z_0x5347.seg/prefab/interaction_0x5347.prefab";
        }
        public static class texture {
            public const string bookpage_png = "z_0x5347.seg/texture/bookpage.png";
        }
    }
}
