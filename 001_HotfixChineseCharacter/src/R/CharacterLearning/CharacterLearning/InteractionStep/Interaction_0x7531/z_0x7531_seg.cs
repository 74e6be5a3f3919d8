/*
 * Lists the asset paths for one interaction step under the z_0x7531.seg root as nested constant
 * strings: sound effects, voice lines, the step's prefab and a page texture. Each constant's name
 * is its file name with the dot as an underscore. The sound and voice classes each gather their
 * constants into an all array in declaration order.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x7531{
    public static class z_0x7531_seg{
        public static class audio{
            public static class sound{
                /// <summary>
                /// dian10002 sorts before the you series, so it comes first. The same file name is
                /// also declared under z_0x7535.seg, but each constant points only at its own
                /// segment's copy.
                /// </summary>
                public const string sfxcgxzdian10002_ogg = "z_0x7531.seg/audio/sound/sfxcgxzdian10002.ogg";
                public const string sfxcgxzyou09701_ogg = "z_0x7531.seg/audio/sound/sfxcgxzyou09701.ogg";
                public const string sfxcgxzyou09702_ogg = "z_0x7531.seg/audio/sound/sfxcgxzyou09702.ogg";
                public const string sfxcgxzyou09703_ogg = "z_0x7531.seg/audio/sound/sfxcgxzyou09703.ogg";
                public const string sfxcgxzyou09704_ogg = "z_0x7531.seg/audio/sound/sfxcgxzyou09704.ogg";
                public const string sfxcgxzyou09705_ogg = "z_0x7531.seg/audio/sound/sfxcgxzyou09705.ogg";
                public const string sfxcgxzyou09706_ogg = "z_0x7531.seg/audio/sound/sfxcgxzyou09706.ogg";
                public const string sfxcgxzyou09707_ogg = "z_0x7531.seg/audio/sound/sfxcgxzyou09707.ogg";
                public const string sfxcgxzyou09708_ogg = "z_0x7531.seg/audio/sound/sfxcgxzyou09708.ogg";
                /// <summary>
                /// Nine sound paths. The dian clip is at index 0 and you09701 to 09708 are at
                /// indexes 1 to 8. For example, you09705 is at index 5, its last digit.
                /// </summary>
                public static readonly string[] all = new string[]{
                        sfxcgxzdian10002_ogg,
                        sfxcgxzyou09701_ogg,
                        sfxcgxzyou09702_ogg,
                        sfxcgxzyou09703_ogg,
                        sfxcgxzyou09704_ogg,
                        sfxcgxzyou09705_ogg,
                        sfxcgxzyou09706_ogg,
                        sfxcgxzyou09707_ogg,
                        sfxcgxzyou09708_ogg,
                    };
            }
            public static class voice{
                public const string vxzyou001_ogg = "z_0x7531.seg/audio/voice/vxzyou001.ogg";
                public const string vxzyou002_ogg = "z_0x7531.seg/audio/voice/vxzyou002.ogg";
                public const string vxzyou003_ogg = "z_0x7531.seg/audio/voice/vxzyou003.ogg";
                public const string vxzyou004_ogg = "z_0x7531.seg/audio/voice/vxzyou004.ogg";
                public const string vxzyou005_ogg = "z_0x7531.seg/audio/voice/vxzyou005.ogg";
                public const string vxzyou006_ogg = "z_0x7531.seg/audio/voice/vxzyou006.ogg";
                /// <summary>
                /// Six voice paths, vxzyou001 to vxzyou006 at indexes 0 to 5.
                /// </summary>
                public static readonly string[] all = new string[]{
                        vxzyou001_ogg,
                        vxzyou002_ogg,
                        vxzyou003_ogg,
                        vxzyou004_ogg,
                        vxzyou005_ogg,
                        vxzyou006_ogg,
                    };
            }
        }
        public static class prefab{
            public const string interaction_0x7531_prefab = "z_0x7531.seg/prefab/interaction_0x7531.prefab";
        }
        public static class texture{
            /// <summary>
            /// Each segment has its own bookpage.png. The file name repeats across segments, but
            /// the root folder at the start of the path keeps them apart.
            /// </summary>
            public const string bookpage_png = "z_0x7531.seg/texture/bookpage.png";
        }
    }
}
