/*
 * Collects the asset paths of the z_0x592b.seg bundle as string constants, one nested static class
 * per folder. Unlike some other steps, both the animator and prefab groups hold two files here, so
 * each has an all array alongside the sound and voice groups. The texture and ui groups hold one
 * path each and expose only that constant.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x592b
{
    public static class z_0x592b_seg
    {
        public static class animator
        {
            public const string bigelf_controller = "z_0x592b.seg/animator/bigelf.controller";
            public const string casserole_controller = "z_0x592b.seg/animator/casserole.controller";

            /// <summary>
            /// Both controllers are listed, bigelf before casserole as declared, so loading
            /// animator.all brings in both.
            /// </summary>
            public static readonly string[] all =
            {
                "z_0x592b.seg/animator/bigelf.controller",
                "z_0x592b.seg/animator/casserole.controller",
            };
        }

        public static class prefab
        {
            public const string interaction_0x592b_prefab = "z_0x592b.seg/prefab/interaction_0x592b.prefab";
            public const string ui_wnd_blackmask_prefab = "z_0x592b.seg/prefab/ui_wnd_blackmask.prefab";

            /// <summary>
            /// Holds the step's main prefab together with a second window prefab, so loading
            /// prefab.all fetches both rather than the interaction prefab alone.
            /// </summary>
            public static readonly string[] all =
            {
                "z_0x592b.seg/prefab/interaction_0x592b.prefab",
                "z_0x592b.seg/prefab/ui_wnd_blackmask.prefab",
            };
        }

        public static class audio
        {
            public static class sound
            {
                public const string sfxcgxzfu09401_ogg = "z_0x592b.seg/audio/sound/sfxcgxzfu09401.ogg";
                public const string sfxcgxzfu09402_ogg = "z_0x592b.seg/audio/sound/sfxcgxzfu09402.ogg";
                public const string sfxcgxzfu09403_ogg = "z_0x592b.seg/audio/sound/sfxcgxzfu09403.ogg";
                public const string sfxcgxzfu09404_ogg = "z_0x592b.seg/audio/sound/sfxcgxzfu09404.ogg";
                public const string sfxcgxzfu09405_ogg = "z_0x592b.seg/audio/sound/sfxcgxzfu09405.ogg";

                /// <summary>
                /// Five sound paths numbered 01 to 05 in order; index i holds the file ending in 0
                /// followed by i + 1, e.g. index 0 is sfxcgxzfu09401.ogg and index 4 is
                /// sfxcgxzfu09405.ogg.
                /// </summary>
                public static readonly string[] all =
                {
                    "z_0x592b.seg/audio/sound/sfxcgxzfu09401.ogg",
                    "z_0x592b.seg/audio/sound/sfxcgxzfu09402.ogg",
                    "z_0x592b.seg/audio/sound/sfxcgxzfu09403.ogg",
                    "z_0x592b.seg/audio/sound/sfxcgxzfu09404.ogg",
                    "z_0x592b.seg/audio/sound/sfxcgxzfu09405.ogg",
                };
            }

            public static class voice
            {
                public const string vxzfu001_ogg = "z_0x592b.seg/audio/voice/vxzfu001.ogg";
                public const string vxzfu002_ogg = "z_0x592b.seg/audio/voice/vxzfu002.ogg";
                public const string vxzfu003_ogg = "z_0x592b.seg/audio/voice/vxzfu003.ogg";
                public const string vxzfu004_ogg = "z_0x592b.seg/audio/voice/vxzfu004.ogg";

                /// <summary>
                /// Four voice paths; index 0 is vxzfu001.ogg and index 3 is vxzfu004.ogg.
                /// </summary>
                public static readonly string[] all =
                {
                    "z_0x592b.seg/audio/voice/vxzfu001.ogg",
                    "z_0x592b.seg/audio/voice/vxzfu002.ogg",
                    "z_0x592b.seg/audio/voice/vxzfu003.ogg",
                    "z_0x592b.seg/audio/voice/vxzfu004.ogg",
                };
            }
        }

        /// <summary>
        /// The texture and ui groups each hold one path and so carry no all array.
        /// </summary>
        public static class texture
        {
            public const string bookpage_png = "z_0x592b.seg/texture/bookpage.png";
        }

        public static class ui
        {
            public const string fu_png = "z_0x592b.seg/ui/fu.png";
        }
    }
}
