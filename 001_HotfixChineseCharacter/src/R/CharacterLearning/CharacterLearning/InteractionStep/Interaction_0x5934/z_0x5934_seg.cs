/*
 * Defines the asset paths of the z_0x5934.seg bundle as const strings, grouped into nested static
 * classes by folder: prefabs, textures, sound and voice clips, an animator controller and a
 * material. The prefab, texture, sound and voice groups each add an all array that repeats their
 * paths in declaration order. The animator and material groups hold one path each and expose no
 * list.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5934
{
    public static class z_0x5934_seg
    {
        public static class prefab
        {
            public const string interaction_0x5934_prefab = "z_0x5934.seg/prefab/interaction_0x5934.prefab";
            public const string optionitem_bandage1_prefab = "z_0x5934.seg/prefab/optionitem_bandage1.prefab";
            public const string optionitem_bandage2_prefab = "z_0x5934.seg/prefab/optionitem_bandage2.prefab";
            public const string optionitem_bandage3_prefab = "z_0x5934.seg/prefab/optionitem_bandage3.prefab";

            /// <summary>
            /// Four prefabs, with the interaction prefab first and the three numbered option items
            /// after it, so option item n sits at index n, e.g. optionitem_bandage2 is at index 2,
            /// not 1.
            /// </summary>
            public static readonly string[] all =
            {
                "z_0x5934.seg/prefab/interaction_0x5934.prefab",
                "z_0x5934.seg/prefab/optionitem_bandage1.prefab",
                "z_0x5934.seg/prefab/optionitem_bandage2.prefab",
                "z_0x5934.seg/prefab/optionitem_bandage3.prefab",
            };
        }

        public static class texture
        {
            public const string bookpage_png = "z_0x5934.seg/texture/bookpage.png";
            public const string dirtywound_png = "z_0x5934.seg/texture/dirtywound.png";

            /// <summary>
            /// Two entries: the page texture at index 0 and the wound texture at index 1.
            /// </summary>
            public static readonly string[] all =
            {
                "z_0x5934.seg/texture/bookpage.png",
                "z_0x5934.seg/texture/dirtywound.png",
            };
        }

        public static class audio
        {
            public static class sound
            {
                public const string sfxcgxzba03903_ogg = "z_0x5934.seg/audio/sound/sfxcgxzba03903.ogg";
                public const string sfxcgxzkou00204_ogg = "z_0x5934.seg/audio/sound/sfxcgxzkou00204.ogg";
                public const string sfxcgxzshou00302_ogg = "z_0x5934.seg/audio/sound/sfxcgxzshou00302.ogg";
                public const string sfxcgxzshou00303_ogg = "z_0x5934.seg/audio/sound/sfxcgxzshou00303.ogg";
                public const string sfxcgxztou05801_ogg = "z_0x5934.seg/audio/sound/sfxcgxztou05801.ogg";
                public const string sfxcgxztou05802_ogg = "z_0x5934.seg/audio/sound/sfxcgxztou05802.ogg";
                public const string sfxcgxztou05803_ogg = "z_0x5934.seg/audio/sound/sfxcgxztou05803.ogg";

                /// <summary>
                /// Seven sound paths whose file names use several prefixes rather than the single
                /// prefix seen in the other steps here; they follow the constants' alphabetical
                /// order, so the three tou clips sit at indexes 4 to 6.
                /// </summary>
                public static readonly string[] all =
                {
                    "z_0x5934.seg/audio/sound/sfxcgxzba03903.ogg",
                    "z_0x5934.seg/audio/sound/sfxcgxzkou00204.ogg",
                    "z_0x5934.seg/audio/sound/sfxcgxzshou00302.ogg",
                    "z_0x5934.seg/audio/sound/sfxcgxzshou00303.ogg",
                    "z_0x5934.seg/audio/sound/sfxcgxztou05801.ogg",
                    "z_0x5934.seg/audio/sound/sfxcgxztou05802.ogg",
                    "z_0x5934.seg/audio/sound/sfxcgxztou05803.ogg",
                };
            }

            public static class voice
            {
                public const string vxztou001_ogg = "z_0x5934.seg/audio/voice/vxztou001.ogg";
                public const string vxztou002_ogg = "z_0x5934.seg/audio/voice/vxztou002.ogg";
                public const string vxztou003_ogg = "z_0x5934.seg/audio/voice/vxztou003.ogg";
                public const string vxztou004_ogg = "z_0x5934.seg/audio/voice/vxztou004.ogg";
                public const string vxztou005_ogg = "z_0x5934.seg/audio/voice/vxztou005.ogg";

                /// <summary>
                /// Five voice paths, vxztou001 to vxztou005, at indexes 0 to 4.
                /// </summary>
                public static readonly string[] all =
                {
                    "z_0x5934.seg/audio/voice/vxztou001.ogg",
                    "z_0x5934.seg/audio/voice/vxztou002.ogg",
                    "z_0x5934.seg/audio/voice/vxztou003.ogg",
                    "z_0x5934.seg/audio/voice/vxztou004.ogg",
                    "z_0x5934.seg/audio/voice/vxztou005.ogg",
                };
            }
        }

        public static class animator
        {
            /// <summary>
            /// This identifier and the material one below start with an underscore because their
            /// file names are not plain ASCII; only the string value must match the asset, and the
            /// identifier can be renamed freely as long as every caller is updated.
            /// </summary>
            public const string _pen_wu_yao_controller = "z_0x5934.seg/animator/喷雾药.controller";
        }

        public static class material
        {
            /// <summary>
            /// A single material, so the group has no all array.
            /// </summary>
            public const string _shang_kou_bian_xiao_mat = "z_0x5934.seg/material/伤口变小.mat";
        }
    }
}
