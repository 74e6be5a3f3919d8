/*
 * Declares constant path strings for one interaction step's assets under the z_0x7533.seg root,
 * nested by folder: sound effects, voice lines, the step's prefab and a page texture. The sound
 * and voice classes close with all arrays that list their constants in the same order, sorted by
 * file name. Several sound file names here also appear under other segment roots, each with its
 * own path.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x7533{
    public static class z_0x7533_seg{
        public static class audio{
            public static class sound{
                public const string sfxcgxzjia09805_ogg = "z_0x7533.seg/audio/sound/sfxcgxzjia09805.ogg";
                public const string sfxcgxzshen09901_ogg = "z_0x7533.seg/audio/sound/sfxcgxzshen09901.ogg";
                public const string sfxcgxzshen09902_ogg = "z_0x7533.seg/audio/sound/sfxcgxzshen09902.ogg";
                public const string sfxcgxzshen09903_ogg = "z_0x7533.seg/audio/sound/sfxcgxzshen09903.ogg";
                /// <summary>
                /// Only the odd-numbered you clips 09701, 09703, 09705 and 09707 are declared in
                /// this segment, so there is no constant for 09702 or the other even numbers.
                /// </summary>
                public const string sfxcgxzyou09701_ogg = "z_0x7533.seg/audio/sound/sfxcgxzyou09701.ogg";
                public const string sfxcgxzyou09703_ogg = "z_0x7533.seg/audio/sound/sfxcgxzyou09703.ogg";
                public const string sfxcgxzyou09705_ogg = "z_0x7533.seg/audio/sound/sfxcgxzyou09705.ogg";
                public const string sfxcgxzyou09707_ogg = "z_0x7533.seg/audio/sound/sfxcgxzyou09707.ogg";
                /// <summary>
                /// Eight sound paths in sorted order: jia09805 at 0, shen09901 to 09903 at 1 to 3,
                /// then you09701, 09703, 09705 and 09707 at 4 to 7. Because of the gaps in the you
                /// numbers, no single rule links an index to a file's number.
                /// </summary>
                public static readonly string[] all = new string[]{
                        sfxcgxzjia09805_ogg,
                        sfxcgxzshen09901_ogg,
                        sfxcgxzshen09902_ogg,
                        sfxcgxzshen09903_ogg,
                        sfxcgxzyou09701_ogg,
                        sfxcgxzyou09703_ogg,
                        sfxcgxzyou09705_ogg,
                        sfxcgxzyou09707_ogg,
                    };
            }
            public static class voice{
                public const string vxzshen001_ogg = "z_0x7533.seg/audio/voice/vxzshen001.ogg";
                public const string vxzshen002_ogg = "z_0x7533.seg/audio/voice/vxzshen002.ogg";
                public const string vxzshen003_ogg = "z_0x7533.seg/audio/voice/vxzshen003.ogg";
                public const string vxzshen004_ogg = "z_0x7533.seg/audio/voice/vxzshen004.ogg";
                public const string vxzshen005_ogg = "z_0x7533.seg/audio/voice/vxzshen005.ogg";
                /// <summary>
                /// Five voice paths, vxzshen001 at index 0 through vxzshen005 at index 4.
                /// </summary>
                public static readonly string[] all = new string[]{
                        vxzshen001_ogg,
                        vxzshen002_ogg,
                        vxzshen003_ogg,
                        vxzshen004_ogg,
                        vxzshen005_ogg,
                    };
            }
        }
        public static class prefab{
            public const string interaction_0x7533_prefab = "z_0x7533.seg/prefab/interaction_0x7533.prefab";
        }
        public static class texture{
            public const string bookpage_png = "z_0x7533.seg/texture/bookpage.png";
        }
    }
}
