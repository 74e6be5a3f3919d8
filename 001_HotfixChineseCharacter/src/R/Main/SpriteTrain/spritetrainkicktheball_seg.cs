/*
 * Records where the spritetrainkicktheball.seg assets live, as string constants under nested
 * static classes named after the folders: a scene at the root, three prefabs and three sound
 * clips. Each folder class carries an `all` array with its constants in declaration order. The
 * scene path stands alone outside any list.
 */
namespace Hotfix.ChineseCharacter.R.Main.SpriteTrain
{
    public static class spritetrainkicktheball_seg
    {
        /// <remarks>
        /// *.unity
        /// </remarks>
        public const string spritetrainkicktheball_unity = "spritetrainkicktheball.seg/spritetrainkicktheball.unity";

        /// <summary>
        /// Holds three prefab paths, each of the form
        /// "spritetrainkicktheball.seg/prefab/&lt;name&gt;.prefab". ballitem_prefab and
        /// ballspos_prefab are separate files despite their similar names.
        /// </summary>
        public static class prefab
        {
            /// <remarks>
            /// *.prefab
            /// </remarks>
            public const string ballitem_prefab = "spritetrainkicktheball.seg/prefab/ballitem.prefab";

            /// <remarks>
            /// *.prefab
            /// </remarks>
            public const string ballspos_prefab = "spritetrainkicktheball.seg/prefab/ballspos.prefab";

            /// <remarks>
            /// *.prefab
            /// </remarks>
            public const string ui_frm_kicktheball_prefab = "spritetrainkicktheball.seg/prefab/ui_frm_kicktheball.prefab";

            public static readonly string[] all = new[] {
                spritetrainkicktheball_seg.prefab.ballitem_prefab,
                spritetrainkicktheball_seg.prefab.ballspos_prefab,
                spritetrainkicktheball_seg.prefab.ui_frm_kicktheball_prefab,
            };
        }

        public static class audio
        {
            public static class sound
            {
                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string sfxcgszb01031_ogg = "spritetrainkicktheball.seg/audio/sound/sfxcgszb01031.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string sfxcgszb01032_ogg = "spritetrainkicktheball.seg/audio/sound/sfxcgszb01032.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string sfxcgszb01033_ogg = "spritetrainkicktheball.seg/audio/sound/sfxcgszb01033.ogg";

                /// <summary>
                /// Holds sfxcgszb01031, 01032 and 01033 at indexes 0 to 2, the order in which they
                /// are declared.
                /// </summary>
                public static readonly string[] all = new[] {
                    spritetrainkicktheball_seg.audio.sound.sfxcgszb01031_ogg,
                    spritetrainkicktheball_seg.audio.sound.sfxcgszb01032_ogg,
                    spritetrainkicktheball_seg.audio.sound.sfxcgszb01033_ogg,
                };
            }
        }
    }
}
