/*
 * Holds the relative paths of the skiptable.seg assets as string constants, with one nested static
 * class for each folder, so prefab paths read as skiptable_seg.prefab.x and table paths as
 * skiptable_seg.table.y. Each folder class also offers an `all` array that lists its constants, so
 * a caller can walk a whole folder at once.
 */
namespace Hotfix.ChineseCharacter.R.Main.SkipTable
{
    public static class skiptable_seg
    {
        public static class prefab
        {
            /// <remarks>
            /// *.prefab
            /// </remarks>
            public const string chapterline_prefab = "skiptable.seg/prefab/chapterline.prefab";

            /// <remarks>
            /// *.prefab
            /// </remarks>
            public const string ui_frm_skiptablepage_prefab = "skiptable.seg/prefab/ui_frm_skiptablepage.prefab";

            /// <remarks>
            /// *.prefab
            /// </remarks>
            public const string ui_wnd_skipconfirmwindow_prefab = "skiptable.seg/prefab/ui_wnd_skipconfirmwindow.prefab";

            /// <summary>
            /// Holds the three prefab paths in declaration order. A constant added above must also
            /// be added here, or code that iterates `all` will not see it.
            /// </summary>
            public static readonly string[] all = new[] {
                skiptable_seg.prefab.chapterline_prefab,
                skiptable_seg.prefab.ui_frm_skiptablepage_prefab,
                skiptable_seg.prefab.ui_wnd_skipconfirmwindow_prefab,
            };
        }

        public static class table
        {
            /// <remarks>
            /// *.bytes
            /// </remarks>
            public const string skiptablechapter_bytes = "skiptable.seg/table/skiptablechapter.bytes";

            /// <remarks>
            /// *.bytes
            /// </remarks>
            public const string skiptableline_bytes = "skiptable.seg/table/skiptableline.bytes";

            /// <summary>
            /// Holds two entries, both ending in .bytes, in the same order as the constants above.
            /// </summary>
            public static readonly string[] all = new[] {
                skiptable_seg.table.skiptablechapter_bytes,
                skiptable_seg.table.skiptableline_bytes,
            };
        }
    }
}
