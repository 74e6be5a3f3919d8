/*
 * Provides constant path strings for one interaction step's assets under the z_0x7535.seg root,
 * grouped by folder: sound effects, voice lines, the step's prefab and a page texture. The sound
 * and voice classes each gather their constants into an all array, sorted by file name like the
 * declarations. A file name shared with another segment still gets a separate path here, because
 * the root differs.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x7535{
    public static class z_0x7535_seg{
        public static class audio{
            public static class sound{
                /// <summary>
                /// The dian clips 10001 to 10003 come first, followed by single jia and shen clips
                /// and the odd-numbered you clips. Several of these file names are also declared
                /// under z_0x7531.seg and z_0x7533.seg, each with its own path.
                /// </summary>
                public const string sfxcgxzdian10001_ogg = "z_0x7535.seg/audio/sound/sfxcgxzdian10001.ogg";
                public const string sfxcgxzdian10002_ogg = "z_0x7535.seg/audio/sound/sfxcgxzdian10002.ogg";
                public const string sfxcgxzdian10003_ogg = "z_0x7535.seg/audio/sound/sfxcgxzdian10003.ogg";
                public const string sfxcgxzjia09805_ogg = "z_0x7535.seg/audio/sound/sfxcgxzjia09805.ogg";
                public const string sfxcgxzshen09901_ogg = "z_0x7535.seg/audio/sound/sfxcgxzshen09901.ogg";
                public const string sfxcgxzyou09701_ogg = "z_0x7535.seg/audio/sound/sfxcgxzyou09701.ogg";
                public const string sfxcgxzyou09703_ogg = "z_0x7535.seg/audio/sound/sfxcgxzyou09703.ogg";
                public const string sfxcgxzyou09705_ogg = "z_0x7535.seg/audio/sound/sfxcgxzyou09705.ogg";
                public const string sfxcgxzyou09707_ogg = "z_0x7535.seg/audio/sound/sfxcgxzyou09707.ogg";
                /// <summary>
                /// Nine sound paths in sorted order: dian10001 to 10003 at indexes 0 to 2, jia09805
                /// at 3, shen09901 at 4, and you09701, 09703, 09705 and 09707 at 5 to 8.
                /// </summary>
                public static readonly string[] all = new string[]{
                        sfxcgxzdian10001_ogg,
                        sfxcgxzdian10002_ogg,
                        sfxcgxzdian10003_ogg,
                        sfxcgxzjia09805_ogg,
                        sfxcgxzshen09901_ogg,
                        sfxcgxzyou09701_ogg,
                        sfxcgxzyou09703_ogg,
                        sfxcgxzyou09705_ogg,
                        sfxcgxzyou09707_ogg,
                    };
            }
            public static class voice{
                public const string vxzdian001_ogg = "z_0x7535.seg/audio/voice/vxzdian001.ogg";
                public const string vxzdian002_ogg = "z_0x7535.seg/audio/voice/vxzdian002.ogg";
                public const string vxzdian003_ogg = "z_0x7535.seg/audio/voice/vxzdian003.ogg";
                public const string vxzdian004_ogg = "z_0x7535.seg/audio/voice/vxzdian004.ogg";
                public const string vxzdian005_ogg = "z_0x7535.seg/audio/voice/vxzdian005.ogg";
                /// <summary>
                /// Five voice paths, vxzdian001 to vxzdian005 at indexes 0 to 4. A voice constant
                /// added above must be appended here as well.
                /// </summary>
                public static readonly string[] all = new string[]{
                        vxzdian001_ogg,
                        vxzdian002_ogg,
                        vxzdian003_ogg,
                        vxzdian004_ogg,
                        vxzdian005_ogg,
                    };
            }
        }
        public static class prefab{
            public const string interaction_0x7535_prefab = "z_0x7535.seg/prefab/interaction_0x7535.prefab";
        }
        public static class texture{
            public const string bookpage_png = "z_0x7535.seg/texture/bookpage.png";
        }
    }
}
