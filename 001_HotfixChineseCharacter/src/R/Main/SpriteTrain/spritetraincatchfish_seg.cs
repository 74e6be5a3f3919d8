/*
 * Lists the catch-fish scene, two textures, three sound effects, a UI frame prefab and five fish
 * prefabs as path constants under "spritetraincatchfish.seg/". Nested static classes follow the
 * folder tree: texture, audio/sound, prefab and prefab/fish. Only texture, sound and fish carry an
 * all array. The scene path and ui_frm_catchfish_prefab sit outside every array, so code that
 * walks the arrays to reach every asset has to add those two itself. Because the values are const,
 * a caller compiled against them keeps the text it was built with.
 */
namespace Hotfix.ChineseCharacter.R.Main.SpriteTrain
{
    public static class spritetraincatchfish_seg
    {
        /// <summary>
        /// SpriteTrainCatchFish.unity
        /// </summary>
        public const string spritetraincatchfish_unity = "spritetraincatchfish.seg/spritetraincatchfish.unity";

        /// <summary>
        /// Texture values keep the file names exactly as the summaries show them and only gain the
        /// segment prefix. For example, "texture/冰块.jpg" becomes
        /// "spritetraincatchfish.seg/texture/冰块.jpg".
        /// </summary>
        public static class texture
        {
            /// <summary>
            /// texture/冰块.jpg
            /// </summary>
            public const string _bing_kuai_jpg = "spritetraincatchfish.seg/texture/冰块.jpg";

            /// <summary>
            /// texture/冰块破裂.jpg
            /// </summary>
            public const string _bing_kuai_po_lie_jpg = "spritetraincatchfish.seg/texture/冰块破裂.jpg";

            /// <summary>
            /// Two entries in the same order as the constants above. Index 0 is _bing_kuai_jpg and
            /// index 1 is _bing_kuai_po_lie_jpg.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                "spritetraincatchfish.seg/texture/冰块.jpg",
                "spritetraincatchfish.seg/texture/冰块破裂.jpg"
            };
        }

        public static class audio
        {
            /// <summary>
            /// The stored names drop the underscore after "sfx" that the summaries show. For
            /// example, "audio/sound/sfx_cgszb01028.ogg" is stored as
            /// "spritetraincatchfish.seg/audio/sound/sfxcgszb01028.ogg".
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// audio/sound/sfx_cgszb01028.ogg
                /// </summary>
                public const string sfxcgszb01028_ogg = "spritetraincatchfish.seg/audio/sound/sfxcgszb01028.ogg";

                /// <summary>
                /// audio/sound/sfx_cgszb01029.ogg
                /// </summary>
                public const string sfxcgszb01029_ogg = "spritetraincatchfish.seg/audio/sound/sfxcgszb01029.ogg";

                /// <summary>
                /// audio/sound/sfx_cgszb01030.ogg
                /// </summary>
                public const string sfxcgszb01030_ogg = "spritetraincatchfish.seg/audio/sound/sfxcgszb01030.ogg";

                /// <summary>
                /// Three entries numbered 01028 to 01030, with no gaps and in constant order.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "spritetraincatchfish.seg/audio/sound/sfxcgszb01028.ogg",
                    "spritetraincatchfish.seg/audio/sound/sfxcgszb01029.ogg",
                    "spritetraincatchfish.seg/audio/sound/sfxcgszb01030.ogg"
                };
            }
        }

        /// <summary>
        /// This group has no all array of its own, so ui_frm_catchfish_prefab is reachable only by
        /// its constant and not through prefab.fish.all.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// prefab/Ui_Frm_CatchFish.prefab
            /// </summary>
            public const string ui_frm_catchfish_prefab = "spritetraincatchfish.seg/prefab/ui_frm_catchfish.prefab";

            /// <summary>
            /// Fish prefabs live one folder deeper, so their paths contain "prefab/fish/".
            /// Mixed-case summary names are stored fully lowercased, as in
            /// "prefab/fish/lionFish.prefab" becoming
            /// "spritetraincatchfish.seg/prefab/fish/lionfish.prefab".
            /// </summary>
            public static class fish
            {
                /// <summary>
                /// prefab/fish/DenglongFish.prefab
                /// </summary>
                public const string denglongfish_prefab = "spritetraincatchfish.seg/prefab/fish/denglongfish.prefab";

                /// <summary>
                /// prefab/fish/JianFish.prefab
                /// </summary>
                public const string jianfish_prefab = "spritetraincatchfish.seg/prefab/fish/jianfish.prefab";

                /// <summary>
                /// prefab/fish/lionFish.prefab
                /// </summary>
                public const string lionfish_prefab = "spritetraincatchfish.seg/prefab/fish/lionfish.prefab";

                /// <summary>
                /// prefab/fish/TianShiFish.prefab
                /// </summary>
                public const string tianshifish_prefab = "spritetraincatchfish.seg/prefab/fish/tianshifish.prefab";

                /// <summary>
                /// prefab/fish/XiaoChouFish.prefab
                /// </summary>
                public const string xiaochoufish_prefab = "spritetraincatchfish.seg/prefab/fish/xiaochoufish.prefab";

                /// <summary>
                /// Five entries in the same order as the constants, which is alphabetical by
                /// lowercased name. A new fish needs both a constant and a line here, or iteration
                /// over this array will miss it.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "spritetraincatchfish.seg/prefab/fish/denglongfish.prefab",
                    "spritetraincatchfish.seg/prefab/fish/jianfish.prefab",
                    "spritetraincatchfish.seg/prefab/fish/lionfish.prefab",
                    "spritetraincatchfish.seg/prefab/fish/tianshifish.prefab",
                    "spritetraincatchfish.seg/prefab/fish/xiaochoufish.prefab"
                };
            }
        }
    }
}
