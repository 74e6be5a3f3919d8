/*
 * Lists the asset paths of the z_0x5929.seg bundle: materials, sound and voice clips, an animator
 * controller, a prefab and a page texture. Each is a const string under a static class named after
 * its folder. Groups with several files add an all array in declaration order, and groups with a
 * single file expose only that path.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5929
{
    public static class z_0x5929_seg
    {
        public static class material
        {
            public const string tian_1_mat = "z_0x5929.seg/material/tian 1.mat";
            public const string tian_2_mat = "z_0x5929.seg/material/tian 2.mat";
            public const string tian_3_mat = "z_0x5929.seg/material/tian 3.mat";
            public const string tian_mat = "z_0x5929.seg/material/tian.mat";

            /// <summary>
            /// The order follows the constants, so the unnumbered tian.mat comes last, at index 3,
            /// after the three numbered materials; any code that picks a material by position
            /// depends on this order.
            /// </summary>
            public static readonly string[] all =
            {
                "z_0x5929.seg/material/tian 1.mat",
                "z_0x5929.seg/material/tian 2.mat",
                "z_0x5929.seg/material/tian 3.mat",
                "z_0x5929.seg/material/tian.mat",
            };
        }

        /// <summary>
        /// Audio holds no paths of its own; it only nests the sound and voice groups, each with its
        /// own all array.
        /// </summary>
        public static class audio
        {
            public static class sound
            {
                public const string sfxcgxztian09301_ogg = "z_0x5929.seg/audio/sound/sfxcgxztian09301.ogg";
                public const string sfxcgxztian09302_ogg = "z_0x5929.seg/audio/sound/sfxcgxztian09302.ogg";
                public const string sfxcgxztian09303_ogg = "z_0x5929.seg/audio/sound/sfxcgxztian09303.ogg";
                public const string sfxcgxztian09304_ogg = "z_0x5929.seg/audio/sound/sfxcgxztian09304.ogg";

                /// <summary>
                /// Four entries, one per sound constant, kept in step with those constants by hand.
                /// </summary>
                public static readonly string[] all =
                {
                    "z_0x5929.seg/audio/sound/sfxcgxztian09301.ogg",
                    "z_0x5929.seg/audio/sound/sfxcgxztian09302.ogg",
                    "z_0x5929.seg/audio/sound/sfxcgxztian09303.ogg",
                    "z_0x5929.seg/audio/sound/sfxcgxztian09304.ogg",
                };
            }

            public static class voice
            {
                public const string vxztian001_ogg = "z_0x5929.seg/audio/voice/vxztian001.ogg";
                public const string vxztian002_ogg = "z_0x5929.seg/audio/voice/vxztian002.ogg";
                public const string vxztian003_ogg = "z_0x5929.seg/audio/voice/vxztian003.ogg";

                public static readonly string[] all =
                {
                    "z_0x5929.seg/audio/voice/vxztian001.ogg",
                    "z_0x5929.seg/audio/voice/vxztian002.ogg",
                    "z_0x5929.seg/audio/voice/vxztian003.ogg",
                };
            }
        }

        /// <summary>
        /// Const values are copied into a calling assembly when it compiles, so a changed path here
        /// reaches that caller only after the caller is rebuilt.
        /// </summary>
        public static class animator
        {
            public const string bigelf_controller = "z_0x5929.seg/animator/bigelf.controller";
        }

        public static class prefab
        {
            public const string interaction_0x5929_prefab = "z_0x5929.seg/prefab/interaction_0x5929.prefab";
        }

        public static class texture
        {
            public const string bookpage_png = "z_0x5929.seg/texture/bookpage.png";
        }
    }
}
