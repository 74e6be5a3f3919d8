/*
 * Maps the files of the z_0x592a.seg bundle to path strings: textures, sound and voice clips, the
 * interaction prefab and a ui image. Each folder is a nested static class of constants. Folders
 * with more than one file also expose an all array holding the same paths in the same order.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x592a
{
    public static class z_0x592a_seg
    {
        public static class texture
        {
            public const string bigelf2_png = "z_0x592a.seg/texture/bigelf2.png";
            public const string bigelf3_png = "z_0x592a.seg/texture/bigelf3.png";
            public const string bigelf4_png = "z_0x592a.seg/texture/bigelf4.png";
            public const string bigelf7_png = "z_0x592a.seg/texture/bigelf7.png";
            public const string bookpage_png = "z_0x592a.seg/texture/bookpage.png";

            /// <summary>
            /// Five entries in constant order; the elf texture numbers skip values, so an index
            /// into this array is not the number in the file name, e.g. index 3 holds bigelf7.png
            /// and index 4 holds bookpage.png.
            /// </summary>
            public static readonly string[] all =
            {
                "z_0x592a.seg/texture/bigelf2.png",
                "z_0x592a.seg/texture/bigelf3.png",
                "z_0x592a.seg/texture/bigelf4.png",
                "z_0x592a.seg/texture/bigelf7.png",
                "z_0x592a.seg/texture/bookpage.png",
            };
        }

        public static class audio
        {
            public static class sound
            {
                public const string sfxcgxztai09501_ogg = "z_0x592a.seg/audio/sound/sfxcgxztai09501.ogg";
                public const string sfxcgxztai09502_ogg = "z_0x592a.seg/audio/sound/sfxcgxztai09502.ogg";
                public const string sfxcgxztai09503_ogg = "z_0x592a.seg/audio/sound/sfxcgxztai09503.ogg";
                public const string sfxcgxztai09504_ogg = "z_0x592a.seg/audio/sound/sfxcgxztai09504.ogg";
                public const string sfxcgxztai09505_ogg = "z_0x592a.seg/audio/sound/sfxcgxztai09505.ogg";

                /// <summary>
                /// The array is created once by the class's static initialization, before the field
                /// is first read, and holds the five sound paths numbered 01 to 05.
                /// </summary>
                public static readonly string[] all =
                {
                    "z_0x592a.seg/audio/sound/sfxcgxztai09501.ogg",
                    "z_0x592a.seg/audio/sound/sfxcgxztai09502.ogg",
                    "z_0x592a.seg/audio/sound/sfxcgxztai09503.ogg",
                    "z_0x592a.seg/audio/sound/sfxcgxztai09504.ogg",
                    "z_0x592a.seg/audio/sound/sfxcgxztai09505.ogg",
                };
            }

            public static class voice
            {
                public const string vxztai001_ogg = "z_0x592a.seg/audio/voice/vxztai001.ogg";
                public const string vxztai002_ogg = "z_0x592a.seg/audio/voice/vxztai002.ogg";
                public const string vxztai003_ogg = "z_0x592a.seg/audio/voice/vxztai003.ogg";
                public const string vxztai004_ogg = "z_0x592a.seg/audio/voice/vxztai004.ogg";

                /// <summary>
                /// Four voice paths; a loop over this group sees exactly 4 items, vxztai001 at
                /// index 0 through vxztai004 at index 3.
                /// </summary>
                public static readonly string[] all =
                {
                    "z_0x592a.seg/audio/voice/vxztai001.ogg",
                    "z_0x592a.seg/audio/voice/vxztai002.ogg",
                    "z_0x592a.seg/audio/voice/vxztai003.ogg",
                    "z_0x592a.seg/audio/voice/vxztai004.ogg",
                };
            }
        }

        public static class prefab
        {
            public const string interaction_0x592a_prefab = "z_0x592a.seg/prefab/interaction_0x592a.prefab";
        }

        /// <summary>
        /// The ui folder is a separate group beside texture, so its single png is not part of
        /// texture.all.
        /// </summary>
        public static class ui
        {
            public const string tai_png = "z_0x592a.seg/ui/tai.png";
        }
    }
}
