/*
 * Holds constant path strings for one interaction step's assets under the z_0x73a9.seg root,
 * arranged by folder: sound effects, voice lines, the step's prefab and a page texture. Each sound
 * and voice class ends with an all array that repeats its constants in declaration order. Code can
 * use a single constant for one clip or the array for the whole group.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x73a9{
    public static class z_0x73a9_seg{
        public static class audio{
            public static class sound{
                /// <summary>
                /// This first sound has a different name pattern from the four wan clips that
                /// follow, yet it lives in the same folder. It comes first in all because the list
                /// is sorted by file name, and sfxcgty sorts before sfxcgxz.
                /// </summary>
                public const string sfxcgty01013_ogg = "z_0x73a9.seg/audio/sound/sfxcgty01013.ogg";
                public const string sfxcgxzwan15701_ogg = "z_0x73a9.seg/audio/sound/sfxcgxzwan15701.ogg";
                public const string sfxcgxzwan15702_ogg = "z_0x73a9.seg/audio/sound/sfxcgxzwan15702.ogg";
                public const string sfxcgxzwan15703_ogg = "z_0x73a9.seg/audio/sound/sfxcgxzwan15703.ogg";
                public const string sfxcgxzwan15704_ogg = "z_0x73a9.seg/audio/sound/sfxcgxzwan15704.ogg";
                /// <summary>
                /// Holds all five sound paths. Index 0 is sfxcgty01013 and indexes 1 to 4 are
                /// sfxcgxzwan15701 to 15704, so a clip's index is one less than the last digits of
                /// its name.
                /// </summary>
                public static readonly string[] all = new string[]{
                        sfxcgty01013_ogg,
                        sfxcgxzwan15701_ogg,
                        sfxcgxzwan15702_ogg,
                        sfxcgxzwan15703_ogg,
                        sfxcgxzwan15704_ogg,
                    };
            }
            public static class voice{
                public const string vxzwan001_ogg = "z_0x73a9.seg/audio/voice/vxzwan001.ogg";
                public const string vxzwan002_ogg = "z_0x73a9.seg/audio/voice/vxzwan002.ogg";
                public const string vxzwan003_ogg = "z_0x73a9.seg/audio/voice/vxzwan003.ogg";
                public const string vxzwan004_ogg = "z_0x73a9.seg/audio/voice/vxzwan004.ogg";
                public const string vxzwan005_ogg = "z_0x73a9.seg/audio/voice/vxzwan005.ogg";
                public const string vxzwan006_ogg = "z_0x73a9.seg/audio/voice/vxzwan006.ogg";
                public const string vxzwan007_ogg = "z_0x73a9.seg/audio/voice/vxzwan007.ogg";
                public const string vxzwan008_ogg = "z_0x73a9.seg/audio/voice/vxzwan008.ogg";
                /// <summary>
                /// Eight voice paths, vxzwan001 at index 0 through vxzwan008 at index 7. Any voice
                /// constant added above must also be appended here, or iterating the array will
                /// miss it.
                /// </summary>
                public static readonly string[] all = new string[]{
                        vxzwan001_ogg,
                        vxzwan002_ogg,
                        vxzwan003_ogg,
                        vxzwan004_ogg,
                        vxzwan005_ogg,
                        vxzwan006_ogg,
                        vxzwan007_ogg,
                        vxzwan008_ogg,
                    };
            }
        }
        public static class prefab{
            public const string interaction_0x73a9_prefab = "z_0x73a9.seg/prefab/interaction_0x73a9.prefab";
        }
        public static class texture{
            public const string bookpage_png = "z_0x73a9.seg/texture/bookpage.png";
        }
    }
}
