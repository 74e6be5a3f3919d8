/*
 * Lists the asset paths of segment z_0x725b.seg in nested static classes that mirror its folders:
 * prefab, texture, ui, and audio with sound and voice. Each group pairs const path strings with an
 * all array in declaration order. The ui images live in their own folder and array, separate from
 * texture.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x725b
{
    public static class z_0x725b_seg
    {
        public static class prefab
        {
            /// <summary>
            /// Declared in alphabetical order, and all keeps that order, so the interaction prefab
            /// is all[2].
            /// </summary>
            public const string colorball_prefab = "z_0x725b.seg/prefab/colorball.prefab";
            public const string decorationitem_prefab = "z_0x725b.seg/prefab/decorationitem.prefab";
            public const string interaction_0x725b_prefab = "z_0x725b.seg/prefab/interaction_0x725b.prefab";

            public static readonly string[] all =
                {colorball_prefab, decorationitem_prefab, interaction_0x725b_prefab};
        }

        public static class texture
        {
            /// <summary>
            /// The textures come in blue, red and white sets of ball, body and head, plus bookpage.
            /// Because the names are declared alphabetically, each colour's three files are
            /// adjacent.
            /// </summary>
            public const string blueball_jpg = "z_0x725b.seg/texture/blueball.jpg";
            public const string bluebody_jpg = "z_0x725b.seg/texture/bluebody.jpg";
            public const string bluehead_jpg = "z_0x725b.seg/texture/bluehead.jpg";
            public const string bookpage_png = "z_0x725b.seg/texture/bookpage.png";
            public const string redball_jpg = "z_0x725b.seg/texture/redball.jpg";
            public const string redbody_jpg = "z_0x725b.seg/texture/redbody.jpg";
            public const string redhead_jpg = "z_0x725b.seg/texture/redhead.jpg";
            public const string whiteball_jpg = "z_0x725b.seg/texture/whiteball.jpg";
            public const string whitebody_jpg = "z_0x725b.seg/texture/whitebody.jpg";
            public const string whitehead_jpg = "z_0x725b.seg/texture/whitehead.jpg";

            /// <summary>
            /// Ten entries in alphabetical order. bookpage_png sits at index 3, between the blue
            /// and red files, so blue is at 0 to 2, red at 4 to 6 and white at 7 to 9.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                blueball_jpg, bluebody_jpg, bluehead_jpg, bookpage_png, redball_jpg, redbody_jpg, redhead_jpg,
                whiteball_jpg, whitebody_jpg, whitehead_jpg
            };
        }

        /// <summary>
        /// These three images are not part of texture.all, so code that walks only the texture
        /// group never sees them.
        /// </summary>
        public static class ui
        {
            public const string d1_png = "z_0x725b.seg/ui/d1.png";

            public const string d2_png = "z_0x725b.seg/ui/d2.png";

            public const string d3_png = "z_0x725b.seg/ui/d3.png";

            /// <summary>
            /// Three entries, with dn at all[n - 1].
            /// </summary>
            public static readonly string[] all = new string[] { d1_png,d2_png,d3_png };
        }

        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// The entry with the ty stem comes first, the niu run 01001 to 01004 follows, and
                /// the si file comes last.
                /// </summary>
                public const string sfxcgty01011_ogg = "z_0x725b.seg/audio/sound/sfxcgty01011.ogg";
                public const string sfxcgxzniu01001_ogg = "z_0x725b.seg/audio/sound/sfxcgxzniu01001.ogg";
                public const string sfxcgxzniu01002_ogg = "z_0x725b.seg/audio/sound/sfxcgxzniu01002.ogg";
                public const string sfxcgxzniu01003_ogg = "z_0x725b.seg/audio/sound/sfxcgxzniu01003.ogg";
                public const string sfxcgxzniu01004_ogg = "z_0x725b.seg/audio/sound/sfxcgxzniu01004.ogg";
                public const string sfxcgxzsi01704_ogg = "z_0x725b.seg/audio/sound/sfxcgxzsi01704.ogg";

                /// <summary>
                /// Six entries: the ty file at index 0, the niu files at 1 to 4 and the si file at
                /// 5.
                /// </summary>
                public static readonly string[] all =
                {
                    sfxcgty01011_ogg, sfxcgxzniu01001_ogg, sfxcgxzniu01002_ogg, sfxcgxzniu01003_ogg, sfxcgxzniu01004_ogg,
                    sfxcgxzsi01704_ogg
                };
            }

            public static class voice
            {
                public const string vxzniu001_ogg = "z_0x725b.seg/audio/voice/vxzniu001.ogg";
                public const string vxzniu002_ogg = "z_0x725b.seg/audio/voice/vxzniu002.ogg";
                public const string vxzniu003_ogg = "z_0x725b.seg/audio/voice/vxzniu003.ogg";
                public const string vxzniu004_ogg = "z_0x725b.seg/audio/voice/vxzniu004.ogg";
                /// <summary>
                /// Four entries, with vxzniu00n at index n - 1.
                /// </summary>
                public static readonly string[] all = new string[] {vxzniu001_ogg,vxzniu002_ogg,vxzniu003_ogg,vxzniu004_ogg};
            }
        }

    }
}
