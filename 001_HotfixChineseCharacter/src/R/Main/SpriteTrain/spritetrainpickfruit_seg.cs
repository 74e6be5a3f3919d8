/*
 * Maps the spritetrainpickfruit.seg assets to string constants: a scene path at the root, a prefab
 * folder and an audio/sound folder. Each folder is a nested static class with an `all` array,
 * while the scene path belongs to none.
 */
namespace Hotfix.ChineseCharacter.R.Main.SpriteTrain
{
    public static class spritetrainpickfruit_seg
    {
        /// <remarks>
        /// *.unity
        /// </remarks>
        public const string spritetrainpickfruit_unity = "spritetrainpickfruit.seg/spritetrainpickfruit.unity";

        /// <summary>
        /// Holds five prefab paths placed directly in prefab, with no branch or fruit subfolders.
        /// apple_prefab and the other fruit names also exist as members of
        /// spritetrainfruitstring_seg, but the segment prefix makes these different paths, for
        /// example "spritetrainpickfruit.seg/prefab/apple.prefab".
        /// </summary>
        public static class prefab
        {
            /// <remarks>
            /// *.prefab
            /// </remarks>
            public const string apple_prefab = "spritetrainpickfruit.seg/prefab/apple.prefab";

            /// <remarks>
            /// *.prefab
            /// </remarks>
            public const string mangosteen_prefab = "spritetrainpickfruit.seg/prefab/mangosteen.prefab";

            /// <remarks>
            /// *.prefab
            /// </remarks>
            public const string orange_prefab = "spritetrainpickfruit.seg/prefab/orange.prefab";

            /// <remarks>
            /// *.prefab
            /// </remarks>
            public const string peach_prefab = "spritetrainpickfruit.seg/prefab/peach.prefab";

            /// <remarks>
            /// *.prefab
            /// </remarks>
            public const string ui_frm_pickfruit_prefab = "spritetrainpickfruit.seg/prefab/ui_frm_pickfruit.prefab";

            /// <summary>
            /// Puts the four fruit prefabs first, in the order apple, mangosteen, orange, peach,
            /// with ui_frm_pickfruit_prefab last at index 4. Taking the first four entries
            /// therefore yields only the fruit prefabs.
            /// </summary>
            public static readonly string[] all = new[] {
                spritetrainpickfruit_seg.prefab.apple_prefab,
                spritetrainpickfruit_seg.prefab.mangosteen_prefab,
                spritetrainpickfruit_seg.prefab.orange_prefab,
                spritetrainpickfruit_seg.prefab.peach_prefab,
                spritetrainpickfruit_seg.prefab.ui_frm_pickfruit_prefab,
            };
        }

        public static class audio
        {
            public static class sound
            {
                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string sfxcgszb01040_ogg = "spritetrainpickfruit.seg/audio/sound/sfxcgszb01040.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string sfxcgszb01041_ogg = "spritetrainpickfruit.seg/audio/sound/sfxcgszb01041.ogg";

                public static readonly string[] all = new[] {
                    spritetrainpickfruit_seg.audio.sound.sfxcgszb01040_ogg,
                    spritetrainpickfruit_seg.audio.sound.sfxcgszb01041_ogg,
                };
            }
        }
    }
}
