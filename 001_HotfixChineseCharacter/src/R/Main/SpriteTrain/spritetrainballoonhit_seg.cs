/*
 * Holds the balloon-hit mini-game's asset paths as compile-time string constants, grouped by asset
 * kind. Every value starts with "spritetrainballoonhit.seg/", followed by a lowercased relative
 * path. The nested classes mirror the folders audio/sound and prefab. Each of those two leaf
 * groups ends with an all array that repeats its paths in declaration order, for code that wants
 * the whole group at once. The scene path sits on the outer class and is in no array.
 */
namespace Hotfix.ChineseCharacter.R.Main.SpriteTrain
{
    public static class spritetrainballoonhit_seg
    {
        /// <summary>
        /// SpriteTrainBalloonHit.unity
        /// </summary>
        public const string spritetrainballoonhit_unity = "spritetrainballoonhit.seg/spritetrainballoonhit.unity";

        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// audio/sound/sfx_cgszb01072.ogg
                /// </summary>
                public const string sfxcgszb01072_ogg = "spritetrainballoonhit.seg/audio/sound/sfxcgszb01072.ogg";

                /// <summary>
                /// audio/sound/sfx_cgszb01073.ogg
                /// </summary>
                public const string sfxcgszb01073_ogg = "spritetrainballoonhit.seg/audio/sound/sfxcgszb01073.ogg";

                /// <summary>
                /// audio/sound/sfx_cgszb01074.ogg
                /// </summary>
                public const string sfxcgszb01074_ogg = "spritetrainballoonhit.seg/audio/sound/sfxcgszb01074.ogg";

                /// <summary>
                /// The array repeats the literals instead of referring to the constants above, so a
                /// changed path must be edited in both places. For example, the summary's
                /// "audio/sound/sfx_cgszb01072.ogg" appears in both as
                /// "spritetrainballoonhit.seg/audio/sound/sfxcgszb01072.ogg".
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "spritetrainballoonhit.seg/audio/sound/sfxcgszb01072.ogg",
                    "spritetrainballoonhit.seg/audio/sound/sfxcgszb01073.ogg",
                    "spritetrainballoonhit.seg/audio/sound/sfxcgszb01074.ogg"
                };
            }
        }

        public static class prefab
        {
            /// <summary>
            /// prefab/Balloon.prefab
            /// </summary>
            public const string balloon_prefab = "spritetrainballoonhit.seg/prefab/balloon.prefab";

            /// <summary>
            /// prefab/Ui_Frm_BalloonHit.prefab
            /// </summary>
            public const string ui_frm_balloonhit_prefab = "spritetrainballoonhit.seg/prefab/ui_frm_balloonhit.prefab";

            /// <summary>
            /// Two entries, balloon first and then the UI frame, matching the constants. The array
            /// object is shared, so a write into one of its slots is seen by every later reader.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                "spritetrainballoonhit.seg/prefab/balloon.prefab",
                "spritetrainballoonhit.seg/prefab/ui_frm_balloonhit.prefab"
            };
        }
    }
}
