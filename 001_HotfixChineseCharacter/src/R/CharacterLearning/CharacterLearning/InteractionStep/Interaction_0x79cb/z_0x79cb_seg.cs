/*
 * Defines constant path strings for one interaction step's assets under the z_0x79cb.seg root,
 * nested by folder: sound effects, voice lines, the step's prefab and a page texture. The sound
 * and voice classes each end with an all array that repeats their constants in declaration order.
 * New clips must be added both as a constant and to the matching array.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x79cb{
    public static class z_0x79cb_seg{
        public static class audio{
            public static class sound{
                public const string sfxcgxzqiu12301_ogg = "z_0x79cb.seg/audio/sound/sfxcgxzqiu12301.ogg";
                public const string sfxcgxzqiu12302_ogg = "z_0x79cb.seg/audio/sound/sfxcgxzqiu12302.ogg";
                public const string sfxcgxzqiu12303_ogg = "z_0x79cb.seg/audio/sound/sfxcgxzqiu12303.ogg";
                public const string sfxcgxzqiu12304_ogg = "z_0x79cb.seg/audio/sound/sfxcgxzqiu12304.ogg";
                public const string sfxcgxzqiu12305_ogg = "z_0x79cb.seg/audio/sound/sfxcgxzqiu12305.ogg";
                /// <summary>
                /// Five sound paths, qiu12301 to qiu12305 at indexes 0 to 4, matching the
                /// declaration order above.
                /// </summary>
                public static readonly string[] all = new string[]{
                        sfxcgxzqiu12301_ogg,
                        sfxcgxzqiu12302_ogg,
                        sfxcgxzqiu12303_ogg,
                        sfxcgxzqiu12304_ogg,
                        sfxcgxzqiu12305_ogg,
                    };
            }
            public static class voice{
                public const string vxzqiu001_ogg = "z_0x79cb.seg/audio/voice/vxzqiu001.ogg";
                public const string vxzqiu002_ogg = "z_0x79cb.seg/audio/voice/vxzqiu002.ogg";
                public const string vxzqiu003_ogg = "z_0x79cb.seg/audio/voice/vxzqiu003.ogg";
                public const string vxzqiu004_ogg = "z_0x79cb.seg/audio/voice/vxzqiu004.ogg";
                public const string vxzqiu005_ogg = "z_0x79cb.seg/audio/voice/vxzqiu005.ogg";
                public const string vxzqiu006_ogg = "z_0x79cb.seg/audio/voice/vxzqiu006.ogg";
                /// <summary>
                /// Six voice paths, vxzqiu001 to vxzqiu006 at indexes 0 to 5. The field cannot be
                /// reassigned, but callers could still overwrite its elements.
                /// </summary>
                public static readonly string[] all = new string[]{
                        vxzqiu001_ogg,
                        vxzqiu002_ogg,
                        vxzqiu003_ogg,
                        vxzqiu004_ogg,
                        vxzqiu005_ogg,
                        vxzqiu006_ogg,
                    };
            }
        }
        public static class prefab{
            public const string interaction_0x79cb_prefab = "z_0x79cb.seg/prefab/interaction_0x79cb.prefab";
        }
        public static class texture{
            /// <summary>
            /// This segment's own copy of bookpage.png; the same file name also exists under the
            /// other segment roots.
            /// </summary>
            public const string bookpage_png = "z_0x79cb.seg/texture/bookpage.png";
        }
    }
}
