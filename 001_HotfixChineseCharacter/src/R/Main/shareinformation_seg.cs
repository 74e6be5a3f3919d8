/*
 * Lists the shareinformation.seg assets as const path strings: nine files in prefab and ten digit
 * images in ui.number, each class with an all array in declaration order. The digit array is
 * ordered so each element's index equals the digit in its file name, which turns a digit value
 * directly into a path. No member loads or checks a file; the strings are the only data.
 */
namespace Hotfix.ChineseCharacter.R.Main {
    public static class shareinformation_seg {
        /// <summary>
        /// Seven of the nine paths share the shareinfopicmaker stem, and they are declared first.
        /// Indices 0 to 6 of all are that family, and 7 and 8 are the two ui_wnd prefabs.
        /// </summary>
        public static class prefab {
            public const string shareinfopicmaker_prefab = "shareinformation.seg/prefab/shareinfopicmaker.prefab";
            public const string shareinfopicmakerforaward_prefab = "shareinformation.seg/prefab/shareinfopicmakerforaward.prefab";
            public const string shareinfopicmakerforbigtest_prefab = "shareinformation.seg/prefab/shareinfopicmakerforbigtest.prefab";
            public const string shareinfopicmakerforchallengetower_prefab = "shareinformation.seg/prefab/shareinfopicmakerforchallengetower.prefab";
            public const string shareinfopicmakerformiddletest_prefab = "shareinformation.seg/prefab/shareinfopicmakerformiddletest.prefab";
            public const string shareinfopicmakerforstudyreport_prefab = "shareinformation.seg/prefab/shareinfopicmakerforstudyreport.prefab";
            public const string shareinfopicmakerfortest_prefab = "shareinformation.seg/prefab/shareinfopicmakerfortest.prefab";
            public const string ui_wnd_sharepushpop_prefab = "shareinformation.seg/prefab/ui_wnd_sharepushpop.prefab";
            public const string ui_wnd_shareresult_prefab = "shareinformation.seg/prefab/ui_wnd_shareresult.prefab";
            /// <summary>
            /// Adding a prefab needs both a new const and a new entry here. Because the array names
            /// the constants, only a change to an existing value carries over on its own.
            /// </summary>
            public static readonly string[] all = new string[] {
                shareinformation_seg.prefab.shareinfopicmaker_prefab,
                shareinformation_seg.prefab.shareinfopicmakerforaward_prefab,
                shareinformation_seg.prefab.shareinfopicmakerforbigtest_prefab,
                shareinformation_seg.prefab.shareinfopicmakerforchallengetower_prefab,
                shareinformation_seg.prefab.shareinfopicmakerformiddletest_prefab,
                shareinformation_seg.prefab.shareinfopicmakerforstudyreport_prefab,
                shareinformation_seg.prefab.shareinfopicmakerfortest_prefab,
                shareinformation_seg.prefab.ui_wnd_sharepushpop_prefab,
                shareinformation_seg.prefab.ui_wnd_shareresult_prefab,
            };
        }
        public static class ui {
            /// <summary>
            /// The file names are bare digits, and a C# identifier cannot start with a digit, so
            /// each one gets a leading underscore: 7.png becomes _7_png.
            /// </summary>
            public static class number {
                public const string _0_png = "shareinformation.seg/ui/number/0.png";
                public const string _1_png = "shareinformation.seg/ui/number/1.png";
                public const string _2_png = "shareinformation.seg/ui/number/2.png";
                public const string _3_png = "shareinformation.seg/ui/number/3.png";
                public const string _4_png = "shareinformation.seg/ui/number/4.png";
                public const string _5_png = "shareinformation.seg/ui/number/5.png";
                public const string _6_png = "shareinformation.seg/ui/number/6.png";
                public const string _7_png = "shareinformation.seg/ui/number/7.png";
                public const string _8_png = "shareinformation.seg/ui/number/8.png";
                public const string _9_png = "shareinformation.seg/ui/number/9.png";
                /// <summary>
                /// Example: for 305, the digits 3, 0 and 5 select all[3], all[0] and all[5], giving
                /// the paths ending in 3.png, 0.png and 5.png. An index outside 0 to 9 throws
                /// IndexOutOfRangeException, so a value must be split into single digits, and a
                /// minus sign has no entry.
                /// </summary>
                public static readonly string[] all = new string[] {
                    shareinformation_seg.ui.number._0_png,
                    shareinformation_seg.ui.number._1_png,
                    shareinformation_seg.ui.number._2_png,
                    shareinformation_seg.ui.number._3_png,
                    shareinformation_seg.ui.number._4_png,
                    shareinformation_seg.ui.number._5_png,
                    shareinformation_seg.ui.number._6_png,
                    shareinformation_seg.ui.number._7_png,
                    shareinformation_seg.ui.number._8_png,
                    shareinformation_seg.ui.number._9_png,
                };
            }
        }
    }
}
