/*
 * Gives one interaction step's assets under the z_0x7acb.seg root constant path strings, nested by
 * folder: audio clips, the step's prefab and a page texture. The sound and voice classes each
 * carry an all array over their own constants.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x7acb{
    public static class z_0x7acb_seg{
        public static class audio{
            /// <summary>
            /// This background track is a direct member of audio, so neither all array below
            /// includes it; load it by its constant.
            /// </summary>
            public const string bgmxz011_ogg = "z_0x7acb.seg/audio/bgmxz011.ogg";
            public static class sound{
                public const string sfxcgxzli02401_ogg = "z_0x7acb.seg/audio/sound/sfxcgxzli02401.ogg";
                public const string sfxcgxzli02402_ogg = "z_0x7acb.seg/audio/sound/sfxcgxzli02402.ogg";
                public const string sfxcgxzli02403_ogg = "z_0x7acb.seg/audio/sound/sfxcgxzli02403.ogg";
                public const string sfxcgxzli02404_ogg = "z_0x7acb.seg/audio/sound/sfxcgxzli02404.ogg";
                /// <summary>
                /// Four sound paths, sfxcgxzli02401 to 02404 at indexes 0 to 3.
                /// </summary>
                public static readonly string[] all = new string[]{
                        sfxcgxzli02401_ogg,
                        sfxcgxzli02402_ogg,
                        sfxcgxzli02403_ogg,
                        sfxcgxzli02404_ogg,
                    };
            }
            public static class voice{
                public const string vxzli001_ogg = "z_0x7acb.seg/audio/voice/vxzli001.ogg";
                public const string vxzli002_ogg = "z_0x7acb.seg/audio/voice/vxzli002.ogg";
                public const string vxzli003_ogg = "z_0x7acb.seg/audio/voice/vxzli003.ogg";
                /// <summary>
                /// Three voice paths, vxzli001 to vxzli003 at indexes 0 to 2.
                /// </summary>
                public static readonly string[] all = new string[]{
                        vxzli001_ogg,
                        vxzli002_ogg,
                        vxzli003_ogg,
                    };
            }
        }
        public static class prefab{
            public const string interaction_0x7acb_prefab = "z_0x7acb.seg/prefab/interaction_0x7acb.prefab";
        }
        public static class texture{
            public const string bookpage_png = "z_0x7acb.seg/texture/bookpage.png";
        }
    }
}
