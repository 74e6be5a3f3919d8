/*
 * Defines constants for the asset paths under the parentcenter.seg folder: prefabs, one material,
 * a top-level UI image and a tree of option icon images, with class nesting matching folder
 * nesting. The prefab class and each of the seven icon categories hold an all array of their own
 * paths, while bluecell_png and downloadpress_mat can be reached only by name. The categories
 * reuse the same identifiers, such as _1_png, so a reference must be qualified by its category to
 * reach the intended file. Nothing runs beyond the type initializers that fill the arrays on first
 * use of each class.
 */
namespace Hotfix.ChineseCharacter.R.Main.ParentCenter
{
    public static class parentcenter_seg
    {
        public static class prefab
        {
            /// <summary>
            /// Each const here is compiled into the code of its users, so a renamed prefab path
            /// needs those assemblies rebuilt before they load the new file.
            /// </summary>
            public const string defaulthead_prefab =  "parentcenter.seg/prefab/defaulthead.prefab";
            public const string downloadview_prefab =  "parentcenter.seg/prefab/downloadview.prefab";
            public const string reportvierw_prefab =  "parentcenter.seg/prefab/reportvierw.prefab";
            public const string settingview_prefab =  "parentcenter.seg/prefab/settingview.prefab";
            public const string skipworditem_prefab =  "parentcenter.seg/prefab/skipworditem.prefab";
            public const string skipwordview_prefab =  "parentcenter.seg/prefab/skipwordview.prefab";
            public const string switchbutton_prefab =  "parentcenter.seg/prefab/switchbutton.prefab";
            public const string ui_wnd_changeverifypassword_prefab =  "parentcenter.seg/prefab/ui_wnd_changeverifypassword.prefab";

            /// <summary>
            /// Eight prefab paths in ordinal file name order, matching the constants above;
            /// skipworditem_prefab precedes skipwordview_prefab because 'i' sorts before 'v'.
            /// </summary>
            public static readonly string[] all = new string[] {
                defaulthead_prefab,
                downloadview_prefab,
                reportvierw_prefab,
                settingview_prefab,
                skipworditem_prefab,
                skipwordview_prefab,
                switchbutton_prefab,
                ui_wnd_changeverifypassword_prefab,
            };
        }
        public static class ui
        {
            /// <summary>
            /// This image sits directly under ui, outside parentverification, and no array lists
            /// it.
            /// </summary>
            public const string bluecell_png =  "parentcenter.seg/ui/bluecell.png";
            /// <summary>
            /// parentverification and optionicons declare no constants of their own; only the seven
            /// category classes beneath them do, each with seven paths.
            /// </summary>
            public static class parentverification
            {
                public static class optionicons
                {
                    /// <summary>
                    /// Like every category, dress declares constants whose identifiers match those
                    /// of other categories, so only the class qualifier keeps the names from
                    /// clashing.
                    /// </summary>
                    public static class dress
                    {
                        /// <summary>
                        /// A C# identifier cannot start with a digit, so each numbered file gets a
                        /// leading underscore; the digits after it are the file name.
                        /// </summary>
                        public const string _1_png =  "parentcenter.seg/ui/parentverification/optionicons/dress/1.png";
                        public const string _2_png =  "parentcenter.seg/ui/parentverification/optionicons/dress/2.png";
                        public const string _3_png =  "parentcenter.seg/ui/parentverification/optionicons/dress/3.png";
                        public const string _4_png =  "parentcenter.seg/ui/parentverification/optionicons/dress/4.png";
                        public const string _5_png =  "parentcenter.seg/ui/parentverification/optionicons/dress/5.png";
                        public const string _6_png =  "parentcenter.seg/ui/parentverification/optionicons/dress/6.png";
                        public const string _7_png =  "parentcenter.seg/ui/parentverification/optionicons/dress/7.png";

                        /// <summary>
                        /// Seven entries, 1.png to 7.png, where index i holds the file numbered i +
                        /// 1; dress.all[0] and fruit.all[0] share an identifier but are different
                        /// strings.
                        /// </summary>
                        public static readonly string[] all = new string[] {
                            _1_png,
                            _2_png,
                            _3_png,
                            _4_png,
                            _5_png,
                            _6_png,
                            _7_png,
                        };
                    }
                    public static class drinks
                    {
                        /// <summary>
                        /// drinks uses the same 1 to 7 numbering as dress, so only the category
                        /// folder in the path tells the two apart.
                        /// </summary>
                        public const string _1_png =  "parentcenter.seg/ui/parentverification/optionicons/drinks/1.png";
                        public const string _2_png =  "parentcenter.seg/ui/parentverification/optionicons/drinks/2.png";
                        public const string _3_png =  "parentcenter.seg/ui/parentverification/optionicons/drinks/3.png";
                        public const string _4_png =  "parentcenter.seg/ui/parentverification/optionicons/drinks/4.png";
                        public const string _5_png =  "parentcenter.seg/ui/parentverification/optionicons/drinks/5.png";
                        public const string _6_png =  "parentcenter.seg/ui/parentverification/optionicons/drinks/6.png";
                        public const string _7_png =  "parentcenter.seg/ui/parentverification/optionicons/drinks/7.png";

                        /// <summary>
                        /// Same layout as dress.all: index 3 is the drinks/4.png path.
                        /// </summary>
                        public static readonly string[] all = new string[] {
                            _1_png,
                            _2_png,
                            _3_png,
                            _4_png,
                            _5_png,
                            _6_png,
                            _7_png,
                        };
                    }
                    public static class fruit
                    {
                        /// <summary>
                        /// fruit repeats the 1 to 7 file names under its own folder.
                        /// </summary>
                        public const string _1_png =  "parentcenter.seg/ui/parentverification/optionicons/fruit/1.png";
                        public const string _2_png =  "parentcenter.seg/ui/parentverification/optionicons/fruit/2.png";
                        public const string _3_png =  "parentcenter.seg/ui/parentverification/optionicons/fruit/3.png";
                        public const string _4_png =  "parentcenter.seg/ui/parentverification/optionicons/fruit/4.png";
                        public const string _5_png =  "parentcenter.seg/ui/parentverification/optionicons/fruit/5.png";
                        public const string _6_png =  "parentcenter.seg/ui/parentverification/optionicons/fruit/6.png";
                        public const string _7_png =  "parentcenter.seg/ui/parentverification/optionicons/fruit/7.png";

                        /// <summary>
                        /// Seven entries, with index i holding fruit/(i + 1).png.
                        /// </summary>
                        public static readonly string[] all = new string[] {
                            _1_png,
                            _2_png,
                            _3_png,
                            _4_png,
                            _5_png,
                            _6_png,
                            _7_png,
                        };
                    }
                    public static class marineanimals
                    {
                        /// <summary>
                        /// marineanimals and pants number their files 8 to 14 rather than 1 to 7.
                        /// </summary>
                        public const string _10_png =  "parentcenter.seg/ui/parentverification/optionicons/marineanimals/10.png";
                        public const string _11_png =  "parentcenter.seg/ui/parentverification/optionicons/marineanimals/11.png";
                        public const string _12_png =  "parentcenter.seg/ui/parentverification/optionicons/marineanimals/12.png";
                        public const string _13_png =  "parentcenter.seg/ui/parentverification/optionicons/marineanimals/13.png";
                        public const string _14_png =  "parentcenter.seg/ui/parentverification/optionicons/marineanimals/14.png";
                        public const string _8_png =  "parentcenter.seg/ui/parentverification/optionicons/marineanimals/8.png";
                        public const string _9_png =  "parentcenter.seg/ui/parentverification/optionicons/marineanimals/9.png";

                        /// <summary>
                        /// Sorted by file name as text, so the two-digit names come first: index 0
                        /// is _10_png, index 4 is _14_png, index 5 is _8_png and index 6 is _9_png.
                        /// Code that needs numeric order has to pick by name or sort, not rely on
                        /// the index.
                        /// </summary>
                        public static readonly string[] all = new string[] {
                            _10_png,
                            _11_png,
                            _12_png,
                            _13_png,
                            _14_png,
                            _8_png,
                            _9_png,
                        };
                    }
                    public static class pants
                    {
                        /// <summary>
                        /// Same 8 to 14 numbering as marineanimals, under the pants folder.
                        /// </summary>
                        public const string _10_png =  "parentcenter.seg/ui/parentverification/optionicons/pants/10.png";
                        public const string _11_png =  "parentcenter.seg/ui/parentverification/optionicons/pants/11.png";
                        public const string _12_png =  "parentcenter.seg/ui/parentverification/optionicons/pants/12.png";
                        public const string _13_png =  "parentcenter.seg/ui/parentverification/optionicons/pants/13.png";
                        public const string _14_png =  "parentcenter.seg/ui/parentverification/optionicons/pants/14.png";
                        public const string _8_png =  "parentcenter.seg/ui/parentverification/optionicons/pants/8.png";
                        public const string _9_png =  "parentcenter.seg/ui/parentverification/optionicons/pants/9.png";

                        /// <summary>
                        /// Same text ordering as marineanimals.all, giving 10, 11, 12, 13, 14, 8,
                        /// 9, so pants.all[5] is the pants/8.png path.
                        /// </summary>
                        public static readonly string[] all = new string[] {
                            _10_png,
                            _11_png,
                            _12_png,
                            _13_png,
                            _14_png,
                            _8_png,
                            _9_png,
                        };
                    }
                    public static class terrestrialanimals
                    {
                        /// <summary>
                        /// Back to 1 to 7, the same numbers that dress, drinks, fruit and vegetable
                        /// use.
                        /// </summary>
                        public const string _1_png =  "parentcenter.seg/ui/parentverification/optionicons/terrestrialanimals/1.png";
                        public const string _2_png =  "parentcenter.seg/ui/parentverification/optionicons/terrestrialanimals/2.png";
                        public const string _3_png =  "parentcenter.seg/ui/parentverification/optionicons/terrestrialanimals/3.png";
                        public const string _4_png =  "parentcenter.seg/ui/parentverification/optionicons/terrestrialanimals/4.png";
                        public const string _5_png =  "parentcenter.seg/ui/parentverification/optionicons/terrestrialanimals/5.png";
                        public const string _6_png =  "parentcenter.seg/ui/parentverification/optionicons/terrestrialanimals/6.png";
                        public const string _7_png =  "parentcenter.seg/ui/parentverification/optionicons/terrestrialanimals/7.png";

                        /// <summary>
                        /// Single digits sort the same as text and as numbers, so index 2 is the
                        /// terrestrialanimals/3.png path.
                        /// </summary>
                        public static readonly string[] all = new string[] {
                            _1_png,
                            _2_png,
                            _3_png,
                            _4_png,
                            _5_png,
                            _6_png,
                            _7_png,
                        };
                    }
                    public static class vegetable
                    {
                        /// <summary>
                        /// vegetable also holds 1 to 7, and each path differs from the matching
                        /// dress path only in the folder name.
                        /// </summary>
                        public const string _1_png =  "parentcenter.seg/ui/parentverification/optionicons/vegetable/1.png";
                        public const string _2_png =  "parentcenter.seg/ui/parentverification/optionicons/vegetable/2.png";
                        public const string _3_png =  "parentcenter.seg/ui/parentverification/optionicons/vegetable/3.png";
                        public const string _4_png =  "parentcenter.seg/ui/parentverification/optionicons/vegetable/4.png";
                        public const string _5_png =  "parentcenter.seg/ui/parentverification/optionicons/vegetable/5.png";
                        public const string _6_png =  "parentcenter.seg/ui/parentverification/optionicons/vegetable/6.png";
                        public const string _7_png =  "parentcenter.seg/ui/parentverification/optionicons/vegetable/7.png";

                        /// <summary>
                        /// Seven entries like every other category array, so callers can index any
                        /// category with 0 to 6.
                        /// </summary>
                        public static readonly string[] all = new string[] {
                            _1_png,
                            _2_png,
                            _3_png,
                            _4_png,
                            _5_png,
                            _6_png,
                            _7_png,
                        };
                    }
                }
            }
        }
        /// <summary>
        /// One material constant and no all array; the .mat file can be reached only through
        /// downloadpress_mat.
        /// </summary>
        public static class material
        {
            public const string downloadpress_mat =  "parentcenter.seg/material/downloadpress.mat";
        }
    }
}
