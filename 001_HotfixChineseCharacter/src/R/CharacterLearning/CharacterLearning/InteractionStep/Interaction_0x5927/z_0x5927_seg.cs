/*
 * Holds the asset paths for one interaction step as compile-time string constants, grouped by
 * asset kind in nested static classes that mirror the folders under the z_0x5927.seg root. A group
 * with more than one file also gets an all array listing the same paths in declaration order, so a
 * caller can walk or load the whole group at once.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5927
{
    public static class z_0x5927_seg
    {
        public static class texture
        {
            public const string bookpage_png = "z_0x5927.seg/texture/bookpage.png";
            public const string _han_zi_da_png = "z_0x5927.seg/texture/汉字大.png";

            /// <summary>
            /// The array repeats the literals instead of referring to the constants above, so
            /// renaming or moving an asset means editing both the constant and its entry here; it
            /// has 2 entries.
            /// </summary>
            public static readonly string[] all =
            {
                "z_0x5927.seg/texture/bookpage.png",
                "z_0x5927.seg/texture/汉字大.png",
            };
        }

        public static class audio
        {
            public static class sound
            {
                public const string sfxcgxzda06901_ogg = "z_0x5927.seg/audio/sound/sfxcgxzda06901.ogg";
                public const string sfxcgxzda06902_ogg = "z_0x5927.seg/audio/sound/sfxcgxzda06902.ogg";

                public static readonly string[] all =
                {
                    "z_0x5927.seg/audio/sound/sfxcgxzda06901.ogg",
                    "z_0x5927.seg/audio/sound/sfxcgxzda06902.ogg",
                };
            }

            public static class voice
            {
                public const string vxzda001_ogg = "z_0x5927.seg/audio/voice/vxzda001.ogg";
                public const string vxzda002_ogg = "z_0x5927.seg/audio/voice/vxzda002.ogg";
                public const string vxzda003_ogg = "z_0x5927.seg/audio/voice/vxzda003.ogg";

                public static readonly string[] all =
                {
                    "z_0x5927.seg/audio/voice/vxzda001.ogg",
                    "z_0x5927.seg/audio/voice/vxzda002.ogg",
                    "z_0x5927.seg/audio/voice/vxzda003.ogg",
                };
            }
        }

        public static class material
        {
            /// <summary>
            /// The material and prefab groups hold one path each and carry no all array, so code
            /// that gathers paths through each group's all field finds nothing for them.
            /// </summary>
            public const string _xin_han_zi__xin_zi_jiao_xue__jiao_se__da_jing_ling1_1_mat = "z_0x5927.seg/material/新汉字-新字教学-角色-大精灵1 1.mat";
        }

        public static class prefab
        {
            public const string interaction_0x5927_prefab = "z_0x5927.seg/prefab/interaction_0x5927.prefab";
        }
    }
}
