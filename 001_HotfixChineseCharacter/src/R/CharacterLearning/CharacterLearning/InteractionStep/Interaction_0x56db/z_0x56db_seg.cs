/*
 * Gives one interaction step its asset paths under "z_0x56db.seg/" as constants grouped into
 * prefab, audio and texture classes. The prefab, sound and voice groups pair their named constants
 * with an all array that lists the same literals in the same order, for callers that load or
 * release a whole group. The texture group has one path and no array.
 */
using System.Runtime.CompilerServices;

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x56db
{
    public static class z_0x56db_seg
    {
        /// <summary>
        /// Eight prefabs in total: three de prefabs, four frame prefabs and the interaction prefab.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// de0 to de2 and frame0 to frame3 are separate numbered series of different lengths,
            /// three and four, so an index valid for one series is not always valid for the other.
            /// </summary>
            public const string de0_prefab = "z_0x56db.seg/prefab/de0.prefab";
            public const string de1_prefab = "z_0x56db.seg/prefab/de1.prefab";
            public const string de2_prefab = "z_0x56db.seg/prefab/de2.prefab";
            public const string frame0_prefab = "z_0x56db.seg/prefab/frame0.prefab";
            public const string frame1_prefab = "z_0x56db.seg/prefab/frame1.prefab";
            public const string frame2_prefab = "z_0x56db.seg/prefab/frame2.prefab";
            public const string frame3_prefab = "z_0x56db.seg/prefab/frame3.prefab";
            public const string interaction_0x56db_prefab = "z_0x56db.seg/prefab/interaction_0x56db.prefab";
            /// <summary>
            /// The order is de0 to de2, then frame0 to frame3, then interaction_0x56db. So all[3]
            /// is frame0, all[7] is the interaction prefab, and a loop over all reaches the
            /// interaction prefab last.
            /// </summary>
            public static readonly string[] all =
            {
                "z_0x56db.seg/prefab/de0.prefab", "z_0x56db.seg/prefab/de1.prefab", "z_0x56db.seg/prefab/de2.prefab",
                "z_0x56db.seg/prefab/frame0.prefab", "z_0x56db.seg/prefab/frame1.prefab",
                "z_0x56db.seg/prefab/frame2.prefab", "z_0x56db.seg/prefab/frame3.prefab",
                "z_0x56db.seg/prefab/interaction_0x56db.prefab"
            };
        }

        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// Five sound paths numbered 01701 to 01705.
                /// </summary>
                public const string sfxcgxzsi01701_ogg = "z_0x56db.seg/audio/sound/sfxcgxzsi01701.ogg";
                public const string sfxcgxzsi01702_ogg = "z_0x56db.seg/audio/sound/sfxcgxzsi01702.ogg";
                public const string sfxcgxzsi01703_ogg = "z_0x56db.seg/audio/sound/sfxcgxzsi01703.ogg";
                public const string sfxcgxzsi01704_ogg = "z_0x56db.seg/audio/sound/sfxcgxzsi01704.ogg";
                public const string sfxcgxzsi01705_ogg = "z_0x56db.seg/audio/sound/sfxcgxzsi01705.ogg";
                /// <summary>
                /// all[0] is the 01701 file and all[4] the 01705 file; the literals are repeated,
                /// not taken from the constants.
                /// </summary>
                public static readonly string[] all =
                {
                    "z_0x56db.seg/audio/sound/sfxcgxzsi01701.ogg", "z_0x56db.seg/audio/sound/sfxcgxzsi01702.ogg",
                    "z_0x56db.seg/audio/sound/sfxcgxzsi01703.ogg", "z_0x56db.seg/audio/sound/sfxcgxzsi01704.ogg",
                    "z_0x56db.seg/audio/sound/sfxcgxzsi01705.ogg"
                };
            }

            public static class voice
            {
                /// <summary>
                /// Eleven voice paths numbered 001 to 011, the largest voice group in this class.
                /// </summary>
                public const string vxzsi001_ogg = "z_0x56db.seg/audio/voice/vxzsi001.ogg";
                public const string vxzsi002_ogg = "z_0x56db.seg/audio/voice/vxzsi002.ogg";
                public const string vxzsi003_ogg = "z_0x56db.seg/audio/voice/vxzsi003.ogg";
                public const string vxzsi004_ogg = "z_0x56db.seg/audio/voice/vxzsi004.ogg";
                public const string vxzsi005_ogg = "z_0x56db.seg/audio/voice/vxzsi005.ogg";
                public const string vxzsi006_ogg = "z_0x56db.seg/audio/voice/vxzsi006.ogg";
                public const string vxzsi007_ogg = "z_0x56db.seg/audio/voice/vxzsi007.ogg";
                public const string vxzsi008_ogg = "z_0x56db.seg/audio/voice/vxzsi008.ogg";
                public const string vxzsi009_ogg = "z_0x56db.seg/audio/voice/vxzsi009.ogg";
                public const string vxzsi010_ogg = "z_0x56db.seg/audio/voice/vxzsi010.ogg";
                public const string vxzsi011_ogg = "z_0x56db.seg/audio/voice/vxzsi011.ogg";
                /// <summary>
                /// Eleven entries in numeric order, so all[10] is vxzsi011.ogg. A path added to the
                /// constants above is not in this array unless it is also typed here.
                /// </summary>
                public static readonly string[] all =
                {
                    "z_0x56db.seg/audio/voice/vxzsi001.ogg", "z_0x56db.seg/audio/voice/vxzsi002.ogg",
                    "z_0x56db.seg/audio/voice/vxzsi003.ogg", "z_0x56db.seg/audio/voice/vxzsi004.ogg",
                    "z_0x56db.seg/audio/voice/vxzsi005.ogg", "z_0x56db.seg/audio/voice/vxzsi006.ogg",
                    "z_0x56db.seg/audio/voice/vxzsi007.ogg", "z_0x56db.seg/audio/voice/vxzsi008.ogg",
                    "z_0x56db.seg/audio/voice/vxzsi009.ogg", "z_0x56db.seg/audio/voice/vxzsi010.ogg",
                    "z_0x56db.seg/audio/voice/vxzsi011.ogg"
                };
            }
        }

        public static class texture
        {
            /// <summary>
            /// The only texture, with no all array beside it.
            /// </summary>
            public const string bookpage_png = "z_0x56db.seg/texture/bookpage.png";
        }
    }
}
