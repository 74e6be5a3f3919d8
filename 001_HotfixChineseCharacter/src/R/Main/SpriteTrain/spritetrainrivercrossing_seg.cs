/*
 * Lists the relative paths of the spritetrainrivercrossing.seg assets: a scene at the segment
 * root, two prefabs and three sound clips. Nested static classes match the folders, and an `all`
 * array closes each folder class.
 */
namespace Hotfix.ChineseCharacter.R.Main.SpriteTrain
{
    public static class spritetrainrivercrossing_seg
    {
        /// <remarks>
        /// *.unity
        /// </remarks>
        public const string spritetrainrivercrossing_unity = "spritetrainrivercrossing.seg/spritetrainrivercrossing.unity";

        /// <summary>
        /// Holds two prefab paths; leaf_prefab is declared first and so keeps index 0 in `all`,
        /// with ui_frm_rivercrossing_prefab at index 1.
        /// </summary>
        public static class prefab
        {
            /// <remarks>
            /// *.prefab
            /// </remarks>
            public const string leaf_prefab = "spritetrainrivercrossing.seg/prefab/leaf.prefab";

            /// <remarks>
            /// *.prefab
            /// </remarks>
            public const string ui_frm_rivercrossing_prefab = "spritetrainrivercrossing.seg/prefab/ui_frm_rivercrossing.prefab";

            public static readonly string[] all = new[] {
                spritetrainrivercrossing_seg.prefab.leaf_prefab,
                spritetrainrivercrossing_seg.prefab.ui_frm_rivercrossing_prefab,
            };
        }

        public static class audio
        {
            public static class sound
            {
                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string sfxcgszb01042_ogg = "spritetrainrivercrossing.seg/audio/sound/sfxcgszb01042.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string sfxcgszb01043_ogg = "spritetrainrivercrossing.seg/audio/sound/sfxcgszb01043.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string sfxcgszb01044_ogg = "spritetrainrivercrossing.seg/audio/sound/sfxcgszb01044.ogg";

                /// <summary>
                /// Holds three sound paths, sfxcgszb01042 to sfxcgszb01044 in order. The
                /// bgmcgszb01042 clip in spritetraincommon.seg is a different file in another
                /// segment, so it is not one of these entries.
                /// </summary>
                public static readonly string[] all = new[] {
                    spritetrainrivercrossing_seg.audio.sound.sfxcgszb01042_ogg,
                    spritetrainrivercrossing_seg.audio.sound.sfxcgszb01043_ogg,
                    spritetrainrivercrossing_seg.audio.sound.sfxcgszb01044_ogg,
                };
            }
        }
    }
}
