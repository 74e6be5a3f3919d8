/*
 * Holds asset paths under the combatsuit.seg root as compile-time string constants, grouped by
 * folder into nested static classes, so callers name a path by member instead of retyping the
 * string. The prefab group lists nine prefab paths. The texture group has one class per folder
 * under texture, each holding the png paths stored in that folder. Every leaf class also carries
 * an all array with its constants in declaration order, so a caller can walk a whole group in one
 * loop. The arrays are the only state, and they are filled once on first use, so call order does
 * not matter.
 */
namespace Hotfix.ChineseCharacter.R.Main
 
{
    /// <summary>
    /// Root holder for the two groups; each group's name matches the second path segment of the
    /// constants inside it, such as prefab in combatsuit.seg/prefab/.
    /// </summary>
    public static  class combatsuit_seg 
    {

        /// <summary>
        /// Nine prefab paths share the combatsuit.seg/prefab/ prefix: suiteffect, plus eight whose
        /// file names are written in Chinese text.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// Declared first and listed first in all, so all[0] is this path and the other eight
            /// follow at indices 1 to 8.
            /// </summary>
            public const string suiteffect_prefab = "combatsuit.seg/prefab/suiteffect.prefab";
            /// <summary>
            /// Being const, this value is copied into calling code at compile time. If the file is
            /// renamed, edit the string here and recompile every assembly that reads it, or the old
            /// path stays baked into the callers.
            /// </summary>
            public const string _yong_shi_prefab = "combatsuit.seg/prefab/勇士.prefab";
            public const string _yong_gan_prefab = "combatsuit.seg/prefab/勇敢.prefab";
            public const string _jian_yi_prefab = "combatsuit.seg/prefab/坚毅.prefab";
            public const string _wu_wei_prefab = "combatsuit.seg/prefab/无畏.prefab";
            public const string _zhi_hui_prefab = "combatsuit.seg/prefab/智慧.prefab";
            public const string _xia_zhe_prefab = "combatsuit.seg/prefab/狭者.prefab";
            public const string _shan_dian_prefab = "combatsuit.seg/prefab/闪电.prefab";
            public const string _lei_guang_prefab = "combatsuit.seg/prefab/雷光.prefab";

            /// <summary>
            /// Built once when the class is first used. Adding a new const without listing it here
            /// leaves that path out of any loop over all, so the constants and this array must
            /// change together.
            /// </summary>
            public static readonly string[] all = new[]
            {
                suiteffect_prefab,
                _yong_shi_prefab,
                _yong_gan_prefab,
                _jian_yi_prefab,
                _wu_wei_prefab,
                _zhi_hui_prefab,
                _xia_zhe_prefab,
                _shan_dian_prefab,
                _lei_guang_prefab,
            };

        }


        /// <summary>
        /// Holds 33 nested classes, one per texture folder. texture itself has no all array, so a
        /// caller that needs every texture path must join the arrays of the nested classes one by
        /// one.
        /// </summary>
        public static class texture
        {
            /// <summary>
            /// Two png paths: the main image, whose file name repeats the folder name, and a second
            /// file with the _wu_qi suffix. The other _yong_shi classes below have the same
            /// two-file shape.
            /// </summary>
            public static class _yong_shi__cheng
            {
                /// <summary>
                /// Path pattern is combatsuit.seg/texture/&lt;folder&gt;/&lt;folder&gt;.png, so the
                /// folder name and the file stem must stay identical when either is renamed.
                /// </summary>
                public const string _yong_shi__cheng_png = "combatsuit.seg/texture/勇士_橙/勇士_橙.png";
                public const string _yong_shi__cheng__wu_qi_png = "combatsuit.seg/texture/勇士_橙/勇士_橙_武器.png";

                /// <summary>
                /// Order is main image, then _wu_qi, so all[0] is the main image and all[1] is the
                /// suffixed file.
                /// </summary>
                public static readonly string[] all = new[]
                {
                    _yong_shi__cheng_png,
                    _yong_shi__cheng__wu_qi_png,
                };

            }


            /// <summary>
            /// Same two-file layout as _yong_shi__cheng, with the folder differing only in the part
            /// after the second underscore of the class name.
            /// </summary>
            public static class _yong_shi__hong
            {
                public const string _yong_shi__hong_png = "combatsuit.seg/texture/勇士_红/勇士_红.png";
                public const string _yong_shi__hong__wu_qi_png = "combatsuit.seg/texture/勇士_红/勇士_红_武器.png";

                /// <summary>
                /// all.Length is 2 here, as in every two-file texture class.
                /// </summary>
                public static readonly string[] all = new[]
                {
                    _yong_shi__hong_png,
                    _yong_shi__hong__wu_qi_png,
                };

            }


            /// <summary>
            /// Two paths again: the main png, then the _wu_qi png in the same folder.
            /// </summary>
            public static class _yong_shi__lu
            {
                public const string _yong_shi__lu_png = "combatsuit.seg/texture/勇士_绿/勇士_绿.png";
                public const string _yong_shi__lu__wu_qi_png = "combatsuit.seg/texture/勇士_绿/勇士_绿_武器.png";

                public static readonly string[] all = new[]
                {
                    _yong_shi__lu_png,
                    _yong_shi__lu__wu_qi_png,
                };

            }


            /// <summary>
            /// Two-file folder group. A new variant is added by copying one of these classes and
            /// changing the folder name in both constants and the array.
            /// </summary>
            public static class _yong_shi__la
            {
                public const string _yong_shi__la_png = "combatsuit.seg/texture/勇士_蓝/勇士_蓝.png";
                public const string _yong_shi__la__wu_qi_png = "combatsuit.seg/texture/勇士_蓝/勇士_蓝_武器.png";

                public static readonly string[] all = new[]
                {
                    _yong_shi__la_png,
                    _yong_shi__la__wu_qi_png,
                };

            }


            /// <summary>
            /// Main png first and _wu_qi png second, matching the layout of the other _yong_shi
            /// classes.
            /// </summary>
            public static class _yong_shi__qing
            {
                public const string _yong_shi__qing_png = "combatsuit.seg/texture/勇士_青/勇士_青.png";
                public const string _yong_shi__qing__wu_qi_png = "combatsuit.seg/texture/勇士_青/勇士_青_武器.png";

                public static readonly string[] all = new[]
                {
                    _yong_shi__qing_png,
                    _yong_shi__qing__wu_qi_png,
                };

            }


            /// <summary>
            /// Last of the six _yong_shi classes; like the rest, its all array has two entries.
            /// </summary>
            public static class _yong_shi__huang
            {
                public const string _yong_shi__huang_png = "combatsuit.seg/texture/勇士_黄/勇士_黄.png";
                public const string _yong_shi__huang__wu_qi_png = "combatsuit.seg/texture/勇士_黄/勇士_黄_武器.png";

                public static readonly string[] all = new[]
                {
                    _yong_shi__huang_png,
                    _yong_shi__huang__wu_qi_png,
                };

            }


            /// <summary>
            /// First of six _zhi_hui classes. Each holds the same two-file pair as the _yong_shi
            /// classes, under the folders whose names start with the _zhi_hui Chinese text.
            /// </summary>
            public static class _zhi_hui__dan_la
            {
                public const string _zhi_hui__dan_la_png = "combatsuit.seg/texture/智慧_淡蓝/智慧_淡蓝.png";
                public const string _zhi_hui__dan_la__wu_qi_png = "combatsuit.seg/texture/智慧_淡蓝/智慧_淡蓝_武器.png";

                /// <summary>
                /// all[0] is the main image and all[1] is the _wu_qi file.
                /// </summary>
                public static readonly string[] all = new[]
                {
                    _zhi_hui__dan_la_png,
                    _zhi_hui__dan_la__wu_qi_png,
                };

            }


            /// <summary>
            /// Two png paths in one folder; the stem of each file name equals the folder name.
            /// </summary>
            public static class _zhi_hui__fen
            {
                public const string _zhi_hui__fen_png = "combatsuit.seg/texture/智慧_粉/智慧_粉.png";
                public const string _zhi_hui__fen__wu_qi_png = "combatsuit.seg/texture/智慧_粉/智慧_粉_武器.png";

                public static readonly string[] all = new[]
                {
                    _zhi_hui__fen_png,
                    _zhi_hui__fen__wu_qi_png,
                };

            }


            /// <summary>
            /// Two-file group: the main png, then the _wu_qi png.
            /// </summary>
            public static class _zhi_hui__zi
            {
                public const string _zhi_hui__zi_png = "combatsuit.seg/texture/智慧_紫/智慧_紫.png";
                public const string _zhi_hui__zi__wu_qi_png = "combatsuit.seg/texture/智慧_紫/智慧_紫_武器.png";

                public static readonly string[] all = new[]
                {
                    _zhi_hui__zi_png,
                    _zhi_hui__zi__wu_qi_png,
                };

            }


            /// <summary>
            /// Same two-file layout as the other _zhi_hui classes.
            /// </summary>
            public static class _zhi_hui__hong
            {
                public const string _zhi_hui__hong_png = "combatsuit.seg/texture/智慧_红/智慧_红.png";
                public const string _zhi_hui__hong__wu_qi_png = "combatsuit.seg/texture/智慧_红/智慧_红_武器.png";

                public static readonly string[] all = new[]
                {
                    _zhi_hui__hong_png,
                    _zhi_hui__hong__wu_qi_png,
                };

            }


            /// <summary>
            /// Main png, then the _wu_qi png, with all kept in that order.
            /// </summary>
            public static class _zhi_hui__lu
            {
                public const string _zhi_hui__lu_png = "combatsuit.seg/texture/智慧_绿/智慧_绿.png";
                public const string _zhi_hui__lu__wu_qi_png = "combatsuit.seg/texture/智慧_绿/智慧_绿_武器.png";

                public static readonly string[] all = new[]
                {
                    _zhi_hui__lu_png,
                    _zhi_hui__lu__wu_qi_png,
                };

            }


            /// <summary>
            /// Last _zhi_hui class, again with two entries in all.
            /// </summary>
            public static class _zhi_hui__la
            {
                public const string _zhi_hui__la_png = "combatsuit.seg/texture/智慧_蓝/智慧_蓝.png";
                public const string _zhi_hui__la__wu_qi_png = "combatsuit.seg/texture/智慧_蓝/智慧_蓝_武器.png";

                public static readonly string[] all = new[]
                {
                    _zhi_hui__la_png,
                    _zhi_hui__la__wu_qi_png,
                };

            }


            /// <summary>
            /// First of seven _xia_zhe classes. Each holds a main png and a _wu_qi png from its own
            /// folder.
            /// </summary>
            public static class _xia_zhe__bai
            {
                public const string _xia_zhe__bai_png = "combatsuit.seg/texture/狭者_白/狭者_白.png";
                public const string _xia_zhe__bai__wu_qi_png = "combatsuit.seg/texture/狭者_白/狭者_白_武器.png";

                /// <summary>
                /// Index 0 is the main image and index 1 is the _wu_qi file.
                /// </summary>
                public static readonly string[] all = new[]
                {
                    _xia_zhe__bai_png,
                    _xia_zhe__bai__wu_qi_png,
                };

            }


            /// <summary>
            /// Two-file folder group with the same path pattern as the class above.
            /// </summary>
            public static class _xia_zhe__fen
            {
                public const string _xia_zhe__fen_png = "combatsuit.seg/texture/狭者_粉/狭者_粉.png";
                public const string _xia_zhe__fen__wu_qi_png = "combatsuit.seg/texture/狭者_粉/狭者_粉_武器.png";

                public static readonly string[] all = new[]
                {
                    _xia_zhe__fen_png,
                    _xia_zhe__fen__wu_qi_png,
                };

            }


            /// <summary>
            /// Main png and _wu_qi png; all has length 2.
            /// </summary>
            public static class _xia_zhe__zi
            {
                public const string _xia_zhe__zi_png = "combatsuit.seg/texture/狭者_紫/狭者_紫.png";
                public const string _xia_zhe__zi__wu_qi_png = "combatsuit.seg/texture/狭者_紫/狭者_紫_武器.png";

                public static readonly string[] all = new[]
                {
                    _xia_zhe__zi_png,
                    _xia_zhe__zi__wu_qi_png,
                };

            }


            /// <summary>
            /// Same two-file shape, so code indexing all[0] and all[1] works unchanged.
            /// </summary>
            public static class _xia_zhe__hong
            {
                public const string _xia_zhe__hong_png = "combatsuit.seg/texture/狭者_红/狭者_红.png";
                public const string _xia_zhe__hong__wu_qi_png = "combatsuit.seg/texture/狭者_红/狭者_红_武器.png";

                public static readonly string[] all = new[]
                {
                    _xia_zhe__hong_png,
                    _xia_zhe__hong__wu_qi_png,
                };

            }


            /// <summary>
            /// Two png paths under one folder, declared and listed in the same order.
            /// </summary>
            public static class _xia_zhe__lu
            {
                public const string _xia_zhe__lu_png = "combatsuit.seg/texture/狭者_绿/狭者_绿.png";
                public const string _xia_zhe__lu__wu_qi_png = "combatsuit.seg/texture/狭者_绿/狭者_绿_武器.png";

                public static readonly string[] all = new[]
                {
                    _xia_zhe__lu_png,
                    _xia_zhe__lu__wu_qi_png,
                };

            }


            /// <summary>
            /// Main png first, then the _wu_qi file.
            /// </summary>
            public static class _xia_zhe__la
            {
                public const string _xia_zhe__la_png = "combatsuit.seg/texture/狭者_蓝/狭者_蓝.png";
                public const string _xia_zhe__la__wu_qi_png = "combatsuit.seg/texture/狭者_蓝/狭者_蓝_武器.png";

                public static readonly string[] all = new[]
                {
                    _xia_zhe__la_png,
                    _xia_zhe__la__wu_qi_png,
                };

            }


            /// <summary>
            /// Last _xia_zhe class, with two entries in all.
            /// </summary>
            public static class _xia_zhe__huang
            {
                public const string _xia_zhe__huang_png = "combatsuit.seg/texture/狭者_黄/狭者_黄.png";
                public const string _xia_zhe__huang__wu_qi_png = "combatsuit.seg/texture/狭者_黄/狭者_黄_武器.png";

                public static readonly string[] all = new[]
                {
                    _xia_zhe__huang_png,
                    _xia_zhe__huang__wu_qi_png,
                };

            }


            /// <summary>
            /// Unlike the two-file groups, each of the seven _shan_dian classes carries a third
            /// path with the _chi_bang suffix. Its all array therefore has length 3, and code that
            /// assumes two entries per texture class would skip the third file.
            /// </summary>
            public static class _shan_dian__cheng
            {
                public const string _shan_dian__cheng_png = "combatsuit.seg/texture/闪电_橙/闪电_橙.png";
                public const string _shan_dian__cheng__wu_qi_png = "combatsuit.seg/texture/闪电_橙/闪电_橙_武器.png";
                /// <summary>
                /// Third file in the folder; it uses the same &lt;folder&gt;_ prefix before its
                /// suffix as the _wu_qi file.
                /// </summary>
                public const string _shan_dian__cheng__chi_bang_png = "combatsuit.seg/texture/闪电_橙/闪电_橙_翅膀.png";

                /// <summary>
                /// Three entries: index 0 is the main image, 1 is _wu_qi, and 2 is _chi_bang.
                /// </summary>
                public static readonly string[] all = new[]
                {
                    _shan_dian__cheng_png,
                    _shan_dian__cheng__wu_qi_png,
                    _shan_dian__cheng__chi_bang_png,
                };

            }


            /// <summary>
            /// Three-file group: main, _wu_qi and _chi_bang png paths.
            /// </summary>
            public static class _shan_dian__fen
            {
                public const string _shan_dian__fen_png = "combatsuit.seg/texture/闪电_粉/闪电_粉.png";
                public const string _shan_dian__fen__wu_qi_png = "combatsuit.seg/texture/闪电_粉/闪电_粉_武器.png";
                public const string _shan_dian__fen__chi_bang_png = "combatsuit.seg/texture/闪电_粉/闪电_粉_翅膀.png";

                /// <summary>
                /// all[2] holds the _chi_bang path, as in each _shan_dian class.
                /// </summary>
                public static readonly string[] all = new[]
                {
                    _shan_dian__fen_png,
                    _shan_dian__fen__wu_qi_png,
                    _shan_dian__fen__chi_bang_png,
                };

            }


            /// <summary>
            /// Same three-file layout as _shan_dian__cheng.
            /// </summary>
            public static class _shan_dian__zi
            {
                public const string _shan_dian__zi_png = "combatsuit.seg/texture/闪电_紫/闪电_紫.png";
                public const string _shan_dian__zi__wu_qi_png = "combatsuit.seg/texture/闪电_紫/闪电_紫_武器.png";
                public const string _shan_dian__zi__chi_bang_png = "combatsuit.seg/texture/闪电_紫/闪电_紫_翅膀.png";

                public static readonly string[] all = new[]
                {
                    _shan_dian__zi_png,
                    _shan_dian__zi__wu_qi_png,
                    _shan_dian__zi__chi_bang_png,
                };

            }


            /// <summary>
            /// Main, _wu_qi and _chi_bang paths, listed in all in that order.
            /// </summary>
            public static class _shan_dian__hong
            {
                public const string _shan_dian__hong_png = "combatsuit.seg/texture/闪电_红/闪电_红.png";
                public const string _shan_dian__hong__wu_qi_png = "combatsuit.seg/texture/闪电_红/闪电_红_武器.png";
                public const string _shan_dian__hong__chi_bang_png = "combatsuit.seg/texture/闪电_红/闪电_红_翅膀.png";

                public static readonly string[] all = new[]
                {
                    _shan_dian__hong_png,
                    _shan_dian__hong__wu_qi_png,
                    _shan_dian__hong__chi_bang_png,
                };

            }


            /// <summary>
            /// Three-file folder group; all.Length is 3.
            /// </summary>
            public static class _shan_dian__lu
            {
                public const string _shan_dian__lu_png = "combatsuit.seg/texture/闪电_绿/闪电_绿.png";
                public const string _shan_dian__lu__wu_qi_png = "combatsuit.seg/texture/闪电_绿/闪电_绿_武器.png";
                public const string _shan_dian__lu__chi_bang_png = "combatsuit.seg/texture/闪电_绿/闪电_绿_翅膀.png";

                public static readonly string[] all = new[]
                {
                    _shan_dian__lu_png,
                    _shan_dian__lu__wu_qi_png,
                    _shan_dian__lu__chi_bang_png,
                };

            }


            /// <summary>
            /// Same three paths per folder as the other _shan_dian classes.
            /// </summary>
            public static class _shan_dian__qing
            {
                public const string _shan_dian__qing_png = "combatsuit.seg/texture/闪电_青/闪电_青.png";
                public const string _shan_dian__qing__wu_qi_png = "combatsuit.seg/texture/闪电_青/闪电_青_武器.png";
                public const string _shan_dian__qing__chi_bang_png = "combatsuit.seg/texture/闪电_青/闪电_青_翅膀.png";

                public static readonly string[] all = new[]
                {
                    _shan_dian__qing_png,
                    _shan_dian__qing__wu_qi_png,
                    _shan_dian__qing__chi_bang_png,
                };

            }


            /// <summary>
            /// Last _shan_dian class, with three entries in all.
            /// </summary>
            public static class _shan_dian__huang
            {
                public const string _shan_dian__huang_png = "combatsuit.seg/texture/闪电_黄/闪电_黄.png";
                public const string _shan_dian__huang__wu_qi_png = "combatsuit.seg/texture/闪电_黄/闪电_黄_武器.png";
                public const string _shan_dian__huang__chi_bang_png = "combatsuit.seg/texture/闪电_黄/闪电_黄_翅膀.png";

                public static readonly string[] all = new[]
                {
                    _shan_dian__huang_png,
                    _shan_dian__huang__wu_qi_png,
                    _shan_dian__huang__chi_bang_png,
                };

            }


            /// <summary>
            /// First of seven _lei_guang classes. These go back to the two-file shape: a main png
            /// and a _wu_qi png.
            /// </summary>
            public static class _lei_guang__cheng
            {
                public const string _lei_guang__cheng_png = "combatsuit.seg/texture/雷光_橙/雷光_橙.png";
                public const string _lei_guang__cheng__wu_qi_png = "combatsuit.seg/texture/雷光_橙/雷光_橙_武器.png";

                /// <summary>
                /// Two entries, so all[1] is the last valid index here.
                /// </summary>
                public static readonly string[] all = new[]
                {
                    _lei_guang__cheng_png,
                    _lei_guang__cheng__wu_qi_png,
                };

            }


            /// <summary>
            /// Two png paths: the main image, then the _wu_qi file.
            /// </summary>
            public static class _lei_guang__dan_la
            {
                public const string _lei_guang__dan_la_png = "combatsuit.seg/texture/雷光_淡蓝/雷光_淡蓝.png";
                public const string _lei_guang__dan_la__wu_qi_png = "combatsuit.seg/texture/雷光_淡蓝/雷光_淡蓝_武器.png";

                public static readonly string[] all = new[]
                {
                    _lei_guang__dan_la_png,
                    _lei_guang__dan_la__wu_qi_png,
                };

            }


            /// <summary>
            /// Same two-file layout as the other _lei_guang classes.
            /// </summary>
            public static class _lei_guang__fen
            {
                public const string _lei_guang__fen_png = "combatsuit.seg/texture/雷光_粉/雷光_粉.png";
                public const string _lei_guang__fen__wu_qi_png = "combatsuit.seg/texture/雷光_粉/雷光_粉_武器.png";

                public static readonly string[] all = new[]
                {
                    _lei_guang__fen_png,
                    _lei_guang__fen__wu_qi_png,
                };

            }


            /// <summary>
            /// Main png and _wu_qi png in one folder.
            /// </summary>
            public static class _lei_guang__zi
            {
                public const string _lei_guang__zi_png = "combatsuit.seg/texture/雷光_紫/雷光_紫.png";
                public const string _lei_guang__zi__wu_qi_png = "combatsuit.seg/texture/雷光_紫/雷光_紫_武器.png";

                public static readonly string[] all = new[]
                {
                    _lei_guang__zi_png,
                    _lei_guang__zi__wu_qi_png,
                };

            }


            /// <summary>
            /// Two-file group; all keeps declaration order.
            /// </summary>
            public static class _lei_guang__hong
            {
                public const string _lei_guang__hong_png = "combatsuit.seg/texture/雷光_红/雷光_红.png";
                public const string _lei_guang__hong__wu_qi_png = "combatsuit.seg/texture/雷光_红/雷光_红_武器.png";

                public static readonly string[] all = new[]
                {
                    _lei_guang__hong_png,
                    _lei_guang__hong__wu_qi_png,
                };

            }


            /// <summary>
            /// Main image first and _wu_qi second, like every two-file class here.
            /// </summary>
            public static class _lei_guang__lu
            {
                public const string _lei_guang__lu_png = "combatsuit.seg/texture/雷光_绿/雷光_绿.png";
                public const string _lei_guang__lu__wu_qi_png = "combatsuit.seg/texture/雷光_绿/雷光_绿_武器.png";

                public static readonly string[] all = new[]
                {
                    _lei_guang__lu_png,
                    _lei_guang__lu__wu_qi_png,
                };

            }


            /// <summary>
            /// Last texture class in the file; it has two entries, like the other _lei_guang
            /// classes.
            /// </summary>
            public static class _lei_guang__huang
            {
                public const string _lei_guang__huang_png = "combatsuit.seg/texture/雷光_黄/雷光_黄.png";
                public const string _lei_guang__huang__wu_qi_png = "combatsuit.seg/texture/雷光_黄/雷光_黄_武器.png";

                public static readonly string[] all = new[]
                {
                    _lei_guang__huang_png,
                    _lei_guang__huang__wu_qi_png,
                };

            }


        }

    }
}
