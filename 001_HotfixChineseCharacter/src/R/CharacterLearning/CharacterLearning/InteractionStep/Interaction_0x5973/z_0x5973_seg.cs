/*
 * Stores the asset paths of the z_0x5973.seg bundle as const strings in nested static classes that
 * follow its folder layout. Prefab, texture, sound and voice groups each have an all array with
 * the same paths in declaration order. Audio here has a third group, bgm, that holds a single
 * track.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5973
{
    public static class z_0x5973_seg
    {
        public static class prefab
        {
            public const string interaction_0x5973_prefab = "z_0x5973.seg/prefab/interaction_0x5973.prefab";
            public const string ui_wnd_notes5973_prefab = "z_0x5973.seg/prefab/ui_wnd_notes5973.prefab";

            /// <summary>
            /// The main interaction prefab plus a notes window prefab, both loaded when a caller
            /// takes prefab.all.
            /// </summary>
            public static readonly string[] all =
            {
                "z_0x5973.seg/prefab/interaction_0x5973.prefab",
                "z_0x5973.seg/prefab/ui_wnd_notes5973.prefab",
            };
        }

        public static class texture
        {
            public const string bookpage_png = "z_0x5973.seg/texture/bookpage.png";
            public const string icon_png = "z_0x5973.seg/texture/icon.png";

            /// <summary>
            /// Two textures, the page at index 0 and the icon at index 1.
            /// </summary>
            public static readonly string[] all =
            {
                "z_0x5973.seg/texture/bookpage.png",
                "z_0x5973.seg/texture/icon.png",
            };
        }

        public static class audio
        {
            public static class sound
            {
                public const string sfxcgxznv12801_ogg = "z_0x5973.seg/audio/sound/sfxcgxznv12801.ogg";
                public const string sfxcgxznv12802_ogg = "z_0x5973.seg/audio/sound/sfxcgxznv12802.ogg";
                public const string sfxcgxznv12803_ogg = "z_0x5973.seg/audio/sound/sfxcgxznv12803.ogg";
                public const string sfxcgxznv12804_ogg = "z_0x5973.seg/audio/sound/sfxcgxznv12804.ogg";
                public const string sfxcgxznv12805_ogg = "z_0x5973.seg/audio/sound/sfxcgxznv12805.ogg";

                /// <summary>
                /// Five sound paths, numbered 01 to 05, at indexes 0 to 4.
                /// </summary>
                public static readonly string[] all =
                {
                    "z_0x5973.seg/audio/sound/sfxcgxznv12801.ogg",
                    "z_0x5973.seg/audio/sound/sfxcgxznv12802.ogg",
                    "z_0x5973.seg/audio/sound/sfxcgxznv12803.ogg",
                    "z_0x5973.seg/audio/sound/sfxcgxznv12804.ogg",
                    "z_0x5973.seg/audio/sound/sfxcgxznv12805.ogg",
                };
            }

            public static class voice
            {
                public const string vxznv001_ogg = "z_0x5973.seg/audio/voice/vxznv001.ogg";
                public const string vxznv002_ogg = "z_0x5973.seg/audio/voice/vxznv002.ogg";
                public const string vxznv003_ogg = "z_0x5973.seg/audio/voice/vxznv003.ogg";

                /// <summary>
                /// Three voice paths, vxznv001 to vxznv003, at indexes 0 to 2.
                /// </summary>
                public static readonly string[] all =
                {
                    "z_0x5973.seg/audio/voice/vxznv001.ogg",
                    "z_0x5973.seg/audio/voice/vxznv002.ogg",
                    "z_0x5973.seg/audio/voice/vxznv003.ogg",
                };
            }

            /// <summary>
            /// bgm holds one track and no all array, so code that collects audio through each
            /// group's all field will not pick this track up and must use the constant.
            /// </summary>
            public static class bgm
            {
                public const string bgmxz015_ogg = "z_0x5973.seg/audio/bgm/bgmxz015.ogg";
            }
        }
    }
}
