/*
 * Gives one interaction step its asset paths under "z_0x591a.seg/" as constants in prefab, audio
 * and texture groups. The prefab, sound and voice groups also expose an all array with the same
 * literals in declaration order, and the texture group holds a single path.
 */
using System.Runtime.CompilerServices;

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x591a
{
    public static class z_0x591a_seg
    {
        public static class prefab
        {
            public const string interaction_0x591a_prefab = "z_0x591a.seg/prefab/interaction_0x591a.prefab";
            /// <summary>
            /// Alongside the interaction prefab, this group has a staricon prefab and a
            /// ui_wnd_endshow prefab.
            /// </summary>
            public const string staricon_prefab = "z_0x591a.seg/prefab/staricon.prefab";
            public const string ui_wnd_endshow_prefab = "z_0x591a.seg/prefab/ui_wnd_endshow.prefab";
            /// <summary>
            /// Three entries, with the interaction prefab first; the trailing comma adds no fourth
            /// element.
            /// </summary>
            public static readonly string[] all =
            {
                "z_0x591a.seg/prefab/interaction_0x591a.prefab", "z_0x591a.seg/prefab/staricon.prefab",
                "z_0x591a.seg/prefab/ui_wnd_endshow.prefab",
            };
        }

        public static class audio
        {
            public static class sound
            {
                public const string sfxcgxzduo08901_ogg = "z_0x591a.seg/audio/sound/sfxcgxzduo08901.ogg";
                public const string sfxcgxzduo08902_ogg = "z_0x591a.seg/audio/sound/sfxcgxzduo08902.ogg";
                public const string sfxcgxzduo08903_ogg = "z_0x591a.seg/audio/sound/sfxcgxzduo08903.ogg";
                public const string sfxcgxzduo08904_ogg = "z_0x591a.seg/audio/sound/sfxcgxzduo08904.ogg";
                /// <summary>
                /// This path uses a different name stem and number series from the four before it,
                /// yet it sits in the same folder and is included in all.
                /// </summary>
                public const string sfxcgxzjiu08002_ogg = "z_0x591a.seg/audio/sound/sfxcgxzjiu08002.ogg";
                /// <summary>
                /// Five entries: the four duo files in order, then the jiu file at all[4].
                /// </summary>
                public static readonly string[] all =
                {
                    "z_0x591a.seg/audio/sound/sfxcgxzduo08901.ogg", "z_0x591a.seg/audio/sound/sfxcgxzduo08902.ogg",
                    "z_0x591a.seg/audio/sound/sfxcgxzduo08903.ogg", "z_0x591a.seg/audio/sound/sfxcgxzduo08904.ogg",
                    "z_0x591a.seg/audio/sound/sfxcgxzjiu08002.ogg",
                };
            }

            public static class voice
            {
                public const string vxzduo001_ogg = "z_0x591a.seg/audio/voice/vxzduo001.ogg";
                public const string vxzduo002_ogg = "z_0x591a.seg/audio/voice/vxzduo002.ogg";
                public const string vxzduo003_ogg = "z_0x591a.seg/audio/voice/vxzduo003.ogg";
                /// <summary>
                /// Three voice entries, 001 to 003, in declaration order.
                /// </summary>
                public static readonly string[] all =
                {
                    "z_0x591a.seg/audio/voice/vxzduo001.ogg", "z_0x591a.seg/audio/voice/vxzduo002.ogg",
                    "z_0x591a.seg/audio/voice/vxzduo003.ogg"
                };
            }
        }

        public static class texture
        {
            /// <summary>
            /// The only texture, with no all array.
            /// </summary>
            public const string bookpage_png = "z_0x591a.seg/texture/bookpage.png";
        }
    }
}
