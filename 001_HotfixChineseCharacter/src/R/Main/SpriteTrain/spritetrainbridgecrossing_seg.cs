/*
 * Maps the asset files of the spritetrainbridgecrossing.seg folder to path strings: the scene, the
 * effects in audio/sound, the UI frame prefab and the props in prefab/prop. Sound and prop each
 * add an all array that lists their constants in the same order. There is no music or voice path
 * here, and nothing loads or checks the files.
 */
namespace Hotfix.ChineseCharacter.R.Main.SpriteTrain
{
    public static class spritetrainbridgecrossing_seg
    {
        public const string spritetrainbridgecrossing_unity = "spritetrainbridgecrossing.seg/spritetrainbridgecrossing.unity";

        public static class audio
        {
            /// <summary>
            /// Effect paths; 01049, 01051 and 01052 are absent, and 01054 has three extra variants
            /// suffixed _1 to _3 next to the plain file.
            /// </summary>
            public static class sound
            {
                public const string sfxcgszb01047_ogg = "spritetrainbridgecrossing.seg/audio/sound/sfxcgszb01047.ogg";
                public const string sfxcgszb01048_ogg = "spritetrainbridgecrossing.seg/audio/sound/sfxcgszb01048.ogg";
                public const string sfxcgszb01050_ogg = "spritetrainbridgecrossing.seg/audio/sound/sfxcgszb01050.ogg";
                public const string sfxcgszb01053_ogg = "spritetrainbridgecrossing.seg/audio/sound/sfxcgszb01053.ogg";
                public const string sfxcgszb01054_ogg = "spritetrainbridgecrossing.seg/audio/sound/sfxcgszb01054.ogg";
                public const string sfxcgszb01054_1_ogg = "spritetrainbridgecrossing.seg/audio/sound/sfxcgszb01054_1.ogg";
                public const string sfxcgszb01054_2_ogg = "spritetrainbridgecrossing.seg/audio/sound/sfxcgszb01054_2.ogg";
                public const string sfxcgszb01054_3_ogg = "spritetrainbridgecrossing.seg/audio/sound/sfxcgszb01054_3.ogg";

                /// <summary>
                /// All eight effect paths in declaration order, with the plain 01054 file followed
                /// by its three variants; these are literal copies, so keep them in step with the
                /// constants.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "spritetrainbridgecrossing.seg/audio/sound/sfxcgszb01047.ogg",
                    "spritetrainbridgecrossing.seg/audio/sound/sfxcgszb01048.ogg",
                    "spritetrainbridgecrossing.seg/audio/sound/sfxcgszb01050.ogg",
                    "spritetrainbridgecrossing.seg/audio/sound/sfxcgszb01053.ogg",
                    "spritetrainbridgecrossing.seg/audio/sound/sfxcgszb01054.ogg",
                    "spritetrainbridgecrossing.seg/audio/sound/sfxcgszb01054_1.ogg",
                    "spritetrainbridgecrossing.seg/audio/sound/sfxcgszb01054_2.ogg",
                    "spritetrainbridgecrossing.seg/audio/sound/sfxcgszb01054_3.ogg",
                };
            }
        }

        public static class prefab
        {
            /// <summary>
            /// UI frame prefab path at the top of prefab/, so it is not in prop.all.
            /// </summary>
            public const string ui_frm_bridgecrossing_prefab = "spritetrainbridgecrossing.seg/prefab/ui_frm_bridgecrossing.prefab";

            /// <summary>
            /// Prop prefab paths: seven files, declared in alphabetical order of file name.
            /// </summary>
            public static class prop
            {
                public const string bubble_prefab = "spritetrainbridgecrossing.seg/prefab/prop/bubble.prefab";
                public const string challengecup_prefab = "spritetrainbridgecrossing.seg/prefab/prop/challengecup.prefab";
                public const string chili_prefab = "spritetrainbridgecrossing.seg/prefab/prop/chili.prefab";
                public const string coconut_prefab = "spritetrainbridgecrossing.seg/prefab/prop/coconut.prefab";
                public const string mushroom_prefab = "spritetrainbridgecrossing.seg/prefab/prop/mushroom.prefab";
                public const string peach_prefab = "spritetrainbridgecrossing.seg/prefab/prop/peach.prefab";
                public const string rainbowcandy_prefab = "spritetrainbridgecrossing.seg/prefab/prop/rainbowcandy.prefab";

                /// <summary>
                /// The seven prop paths in the same alphabetical order; all[0] is bubble and all[6]
                /// is rainbowcandy, and a new prop needs both a constant and an entry here.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "spritetrainbridgecrossing.seg/prefab/prop/bubble.prefab",
                    "spritetrainbridgecrossing.seg/prefab/prop/challengecup.prefab",
                    "spritetrainbridgecrossing.seg/prefab/prop/chili.prefab",
                    "spritetrainbridgecrossing.seg/prefab/prop/coconut.prefab",
                    "spritetrainbridgecrossing.seg/prefab/prop/mushroom.prefab",
                    "spritetrainbridgecrossing.seg/prefab/prop/peach.prefab",
                    "spritetrainbridgecrossing.seg/prefab/prop/rainbowcandy.prefab",
                };
            }
        }
    }
}
