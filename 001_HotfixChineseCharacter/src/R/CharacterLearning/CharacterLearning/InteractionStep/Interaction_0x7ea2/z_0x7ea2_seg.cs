/*
 * Holds constant path strings for one interaction step's assets under the z_0x7ea2.seg root,
 * arranged by folder: sound effects, voice lines, the step's prefab and a page texture. The sound
 * and voice classes list their constants again in all arrays, in declaration order, so all clips
 * of a kind can be handled in one loop.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x7ea2{
    public static class z_0x7ea2_seg{
        public static class audio{
            public static class sound{
                public const string sfxcgxzhong16401_ogg = "z_0x7ea2.seg/audio/sound/sfxcgxzhong16401.ogg";
                public const string sfxcgxzhong16402_ogg = "z_0x7ea2.seg/audio/sound/sfxcgxzhong16402.ogg";
                public const string sfxcgxzhong16403_ogg = "z_0x7ea2.seg/audio/sound/sfxcgxzhong16403.ogg";
                public const string sfxcgxzhong16404_ogg = "z_0x7ea2.seg/audio/sound/sfxcgxzhong16404.ogg";
                public const string sfxcgxzhong16405_ogg = "z_0x7ea2.seg/audio/sound/sfxcgxzhong16405.ogg";
                public const string sfxcgxzhong16406_ogg = "z_0x7ea2.seg/audio/sound/sfxcgxzhong16406.ogg";
                /// <summary>
                /// Six sound paths, sfxcgxzhong16401 to 16406 at indexes 0 to 5. A constant added
                /// above stays out of this list until it is added here as well.
                /// </summary>
                public static readonly string[] all = new string[]{
                        sfxcgxzhong16401_ogg,
                        sfxcgxzhong16402_ogg,
                        sfxcgxzhong16403_ogg,
                        sfxcgxzhong16404_ogg,
                        sfxcgxzhong16405_ogg,
                        sfxcgxzhong16406_ogg,
                    };
            }
            public static class voice{
                public const string vxzhong001_ogg = "z_0x7ea2.seg/audio/voice/vxzhong001.ogg";
                public const string vxzhong002_ogg = "z_0x7ea2.seg/audio/voice/vxzhong002.ogg";
                public const string vxzhong003_ogg = "z_0x7ea2.seg/audio/voice/vxzhong003.ogg";
                public const string vxzhong004_ogg = "z_0x7ea2.seg/audio/voice/vxzhong004.ogg";
                /// <summary>
                /// Four voice paths, vxzhong001 to vxzhong004 at indexes 0 to 3.
                /// </summary>
                public static readonly string[] all = new string[]{
                        vxzhong001_ogg,
                        vxzhong002_ogg,
                        vxzhong003_ogg,
                        vxzhong004_ogg,
                    };
            }
        }
        public static class prefab{
            /// <summary>
            /// The prefab's file name repeats the segment's number, so both parts of the path
            /// change together if the segment is renamed.
            /// </summary>
            public const string interaction_0x7ea2_prefab = "z_0x7ea2.seg/prefab/interaction_0x7ea2.prefab";
        }
        public static class texture{
            public const string bookpage_png = "z_0x7ea2.seg/texture/bookpage.png";
        }
    }
}
