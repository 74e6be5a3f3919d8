/*
 * Gives the relative paths of the spritetrainfruitstring.seg assets as string constants: one scene
 * file at the segment root, then the material, audio/sound and prefab folders as nested static
 * classes. Folder classes that hold only files end with an `all` array of their constants. The
 * scene constant and ui_frm_fruitstring_prefab sit in classes without one, so neither appears in
 * any list. The prefab folder has branch and fruit subfolders that reuse the same four file names,
 * told apart only by the folder in the path.
 */
namespace Hotfix.ChineseCharacter.R.Main.SpriteTrain
{
    /// <summary>
    /// Declares the .unity scene path directly rather than inside a folder class, because the file
    /// lies at the root of the segment folder.
    /// </summary>
    public static class spritetrainfruitstring_seg
    {
        /// <remarks>
        /// *.unity
        /// </remarks>
        public const string spritetrainfruitstring_unity = "spritetrainfruitstring.seg/spritetrainfruitstring.unity";

        /// <summary>
        /// Holds two .mat paths whose file names are not ASCII. Only the string values carry those
        /// file names; the identifiers are spelled differently.
        /// </summary>
        public static class material
        {
            /// <remarks>
            /// *.mat
            /// </remarks>
            public const string _tou_ming_shui_guo_mat = "spritetrainfruitstring.seg/material/透明水果.mat";

            /// <remarks>
            /// *.mat
            /// </remarks>
            public const string _tou_ming_tong_dao_shui_guo_mat = "spritetrainfruitstring.seg/material/透明通道水果.mat";

            public static readonly string[] all = new[] {
                spritetrainfruitstring_seg.material._tou_ming_shui_guo_mat,
                spritetrainfruitstring_seg.material._tou_ming_tong_dao_shui_guo_mat,
            };
        }

        /// <summary>
        /// Declares no paths of its own and holds only the sound subfolder, so sound.all is the one
        /// audio list for this segment.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// Holds two .ogg paths under this segment's audio/sound folder. Other segments use the
            /// same folder layout, so the segment prefix in each string is what separates these
            /// files from theirs.
            /// </summary>
            public static class sound
            {
                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string sfxcgszb01055_ogg = "spritetrainfruitstring.seg/audio/sound/sfxcgszb01055.ogg";

                /// <remarks>
                /// *.ogg
                /// </remarks>
                public const string sfxcgszb01056_ogg = "spritetrainfruitstring.seg/audio/sound/sfxcgszb01056.ogg";

                public static readonly string[] all = new[] {
                    spritetrainfruitstring_seg.audio.sound.sfxcgszb01055_ogg,
                    spritetrainfruitstring_seg.audio.sound.sfxcgszb01056_ogg,
                };
            }
        }

        /// <summary>
        /// Holds one prefab directly plus two subfolder classes, with no `all` array of its own. As
        /// a result, ui_frm_fruitstring_prefab is reachable only by name, and neither branch.all
        /// nor fruit.all includes it.
        /// </summary>
        public static class prefab
        {
            /// <remarks>
            /// *.prefab
            /// </remarks>
            public const string ui_frm_fruitstring_prefab = "spritetrainfruitstring.seg/prefab/ui_frm_fruitstring.prefab";

            /// <summary>
            /// Holds four prefab paths under prefab/branch. Its identifiers, for instance
            /// apple_prefab, are the same as in the fruit class, so uses must qualify them with
            /// branch or fruit. For example, branch.apple_prefab is
            /// "spritetrainfruitstring.seg/prefab/branch/apple.prefab".
            /// </summary>
            public static class branch
            {
                /// <remarks>
                /// *.prefab
                /// </remarks>
                public const string apple_prefab = "spritetrainfruitstring.seg/prefab/branch/apple.prefab";

                /// <remarks>
                /// *.prefab
                /// </remarks>
                public const string mangosteen_prefab = "spritetrainfruitstring.seg/prefab/branch/mangosteen.prefab";

                /// <remarks>
                /// *.prefab
                /// </remarks>
                public const string orange_prefab = "spritetrainfruitstring.seg/prefab/branch/orange.prefab";

                /// <remarks>
                /// *.prefab
                /// </remarks>
                public const string peach_prefab = "spritetrainfruitstring.seg/prefab/branch/peach.prefab";

                /// <summary>
                /// Lists apple, mangosteen, orange and peach in that order, the same order as
                /// fruit.all. Index i in one list and index i in the other therefore name files
                /// with the same name in the two folders.
                /// </summary>
                public static readonly string[] all = new[] {
                    spritetrainfruitstring_seg.prefab.branch.apple_prefab,
                    spritetrainfruitstring_seg.prefab.branch.mangosteen_prefab,
                    spritetrainfruitstring_seg.prefab.branch.orange_prefab,
                    spritetrainfruitstring_seg.prefab.branch.peach_prefab,
                };
            }

            /// <summary>
            /// Holds paths under prefab/fruit; for example, fruit.apple_prefab is
            /// "spritetrainfruitstring.seg/prefab/fruit/apple.prefab", which differs from
            /// branch.apple_prefab only in the subfolder.
            /// </summary>
            public static class fruit
            {
                /// <remarks>
                /// *.prefab
                /// </remarks>
                public const string apple_prefab = "spritetrainfruitstring.seg/prefab/fruit/apple.prefab";

                /// <remarks>
                /// *.prefab
                /// </remarks>
                public const string mangosteen_prefab = "spritetrainfruitstring.seg/prefab/fruit/mangosteen.prefab";

                /// <remarks>
                /// *.prefab
                /// </remarks>
                public const string orange_prefab = "spritetrainfruitstring.seg/prefab/fruit/orange.prefab";

                /// <remarks>
                /// *.prefab
                /// </remarks>
                public const string peach_prefab = "spritetrainfruitstring.seg/prefab/fruit/peach.prefab";

                public static readonly string[] all = new[] {
                    spritetrainfruitstring_seg.prefab.fruit.apple_prefab,
                    spritetrainfruitstring_seg.prefab.fruit.mangosteen_prefab,
                    spritetrainfruitstring_seg.prefab.fruit.orange_prefab,
                    spritetrainfruitstring_seg.prefab.fruit.peach_prefab,
                };
            }
        }
    }
}
