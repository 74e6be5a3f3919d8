/*
 * Maps one interaction step's assets under the z_0x76ee.seg root to constant path strings, nested
 * by folder: sound effects, voice lines, an animator controller, a material, the step's prefab and
 * a page texture. Only the sound and voice classes have an all array. The animator and material
 * file names use non-ASCII characters, so their constant names cannot simply copy the file name as
 * the others do.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x76ee{
    public static class z_0x76ee_seg{
        public static class audio{
            public static class sound{
                /// <summary>
                /// The kou and ya clips are declared alongside the four mu clips and sort around
                /// them, so in all the mu series takes indexes 1 to 4, with kou at 0 and ya at 5.
                /// </summary>
                public const string sfxcgxzkou00204_ogg = "z_0x76ee.seg/audio/sound/sfxcgxzkou00204.ogg";
                public const string sfxcgxzmu04001_ogg = "z_0x76ee.seg/audio/sound/sfxcgxzmu04001.ogg";
                public const string sfxcgxzmu04002_ogg = "z_0x76ee.seg/audio/sound/sfxcgxzmu04002.ogg";
                public const string sfxcgxzmu04003_ogg = "z_0x76ee.seg/audio/sound/sfxcgxzmu04003.ogg";
                public const string sfxcgxzmu04004_ogg = "z_0x76ee.seg/audio/sound/sfxcgxzmu04004.ogg";
                public const string sfxcgxzya01508_ogg = "z_0x76ee.seg/audio/sound/sfxcgxzya01508.ogg";
                public static readonly string[] all = new string[]{
                        sfxcgxzkou00204_ogg,
                        sfxcgxzmu04001_ogg,
                        sfxcgxzmu04002_ogg,
                        sfxcgxzmu04003_ogg,
                        sfxcgxzmu04004_ogg,
                        sfxcgxzya01508_ogg,
                    };
            }
            public static class voice{
                public const string vxzmu001_ogg = "z_0x76ee.seg/audio/voice/vxzmu001.ogg";
                public const string vxzmu002_ogg = "z_0x76ee.seg/audio/voice/vxzmu002.ogg";
                public const string vxzmu003_ogg = "z_0x76ee.seg/audio/voice/vxzmu003.ogg";
                public const string vxzmu004_ogg = "z_0x76ee.seg/audio/voice/vxzmu004.ogg";
                /// <summary>
                /// Four voice paths, vxzmu001 to vxzmu004 at indexes 0 to 3.
                /// </summary>
                public static readonly string[] all = new string[]{
                        vxzmu001_ogg,
                        vxzmu002_ogg,
                        vxzmu003_ogg,
                        vxzmu004_ogg,
                    };
            }
        }
        public static class animator{
            /// <summary>
            /// The file name is in non-ASCII characters that the identifier does not reuse. The
            /// identifier instead has a leading underscore and Latin letters, so renaming the file
            /// means editing the string and, for consistency, the identifier.
            /// </summary>
            public const string _di_yan_ye_controller = "z_0x76ee.seg/animator/滴眼液.controller";
        }
        public static class material{
            /// <summary>
            /// Follows the same naming scheme as the animator entry. Each hyphen in the file name
            /// becomes a double underscore in the identifier, and the .mat extension becomes a
            /// trailing _mat.
            /// </summary>
            public const string _xin_han_zi__xin_zi_jiao_xue__di1_ke_jiao_se__nan_huan_zhe1__hong_yan_kuang_mat = "z_0x76ee.seg/material/新汉字-新字教学-第1课角色-男患者1-红眼眶.mat";
        }
        public static class prefab{
            public const string interaction_0x76ee_prefab = "z_0x76ee.seg/prefab/interaction_0x76ee.prefab";
        }
        public static class texture{
            public const string bookpage_png = "z_0x76ee.seg/texture/bookpage.png";
        }
    }
}
