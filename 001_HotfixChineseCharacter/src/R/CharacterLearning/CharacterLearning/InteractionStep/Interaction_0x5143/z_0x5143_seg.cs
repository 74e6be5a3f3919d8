/*
 * Holds the asset paths for the z_0x5143 step, each a const string whose nested class path matches
 * its folder. C# copies const values into the compiled code of any other assembly that uses them,
 * so such callers see a changed path only after they are rebuilt. The two string arrays are the
 * only values built at run time.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5143 {
    public static class z_0x5143_seg {
        public static class audio {
            public static class sound {
                public const string sfxcgxzyuan10101_ogg = "z_0x5143.seg/audio/sound/sfxcgxzyuan10101.ogg";
                public const string sfxcgxzyuan10102_ogg = "z_0x5143.seg/audio/sound/sfxcgxzyuan10102.ogg";
                public const string sfxcgxzyuan10103_ogg = "z_0x5143.seg/audio/sound/sfxcgxzyuan10103.ogg";
                public const string sfxcgxzyuan10104_ogg = "z_0x5143.seg/audio/sound/sfxcgxzyuan10104.ogg";
                public const string sfxcgxzyuan10105_ogg = "z_0x5143.seg/audio/sound/sfxcgxzyuan10105.ogg";
                /// <summary>
                /// Filled from the five constants above when this class is first used. readonly
                /// fixes the array reference, not its entries.
                /// </summary>
                public static readonly string[] all = new[] { sfxcgxzyuan10101_ogg, sfxcgxzyuan10102_ogg, sfxcgxzyuan10103_ogg, sfxcgxzyuan10104_ogg, sfxcgxzyuan10105_ogg };
            }
            public static class voice {
                public const string vxzyuan001_ogg = "z_0x5143.seg/audio/voice/vxzyuan001.ogg";
                public const string vxzyuan002_ogg = "z_0x5143.seg/audio/voice/vxzyuan002.ogg";
                public const string vxzyuan003_ogg = "z_0x5143.seg/audio/voice/vxzyuan003.ogg";
                public static readonly string[] all = new[] { vxzyuan001_ogg, vxzyuan002_ogg, vxzyuan003_ogg };
            }
        }
        public static class prefab {
            public const string interaction_0x5143_prefab = "z_0x5143.seg/prefab/interaction_0x5143.prefab";
        }
        public static class texture {
            public const string bookpage_png = "z_0x5143.seg/texture/bookpage.png";
        }
    }
}
