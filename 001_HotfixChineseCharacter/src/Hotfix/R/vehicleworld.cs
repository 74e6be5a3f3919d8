/*
 * Maps asset files under a vehicleworld root folder to string constants, with one nested static
 * class per folder, so the file vehicleworld/animator/ui/guide/click.anim is reached as
 * vehicleworld.animator.ui.guide.click_anim. Each constant holds the full relative path with
 * forward slashes and the file extension, and its identifier is the file name with the extension
 * dot and other characters that cannot appear in an identifier turned into underscores. Most
 * folder classes also declare an all array that lists only that folder's own files, not its
 * subfolders' files, in the same order as the constants. The classes keep no other state and need
 * no call order; each all array is filled by its class's static initializer.
 */
using UnityEngine;

namespace Hotfix.R
{
    public static partial class vehicleworld
    {
        /// <summary>
        /// Scene file directly in the root folder. Its .unity extension stays in the string and
        /// becomes the _unity suffix of the name, as every extension does in this catalog.
        /// </summary>
        public const string vehicleworld_unity = "vehicleworld/vehicleworld.unity";

        /// <summary>
        /// Files directly in vehicleworld/animator. The subfolders diyanimator, ui and map each get
        /// their own nested class, and none of their paths appear in this class's constants or
        /// array.
        /// </summary>
        public static class animator
        {
            /// <summary>
            /// Being a const, this value is copied into every calling assembly when that assembly
            /// is compiled, so changing a path here only reaches callers that are rebuilt.
            /// </summary>
            public const string car_controller = "vehicleworld/animator/car.controller";
            public const string changecarguider_controller = "vehicleworld/animator/changecarguider.controller";
            public const string changecarprojector_controller = "vehicleworld/animator/changecarprojector.controller";
            /// <summary>
            /// Same identifier as diyanimator.guider_controller and
            /// map.guidefirst.guider_controller, but a different path. Only the enclosing class
            /// tells the three apart, so callers must write the qualified name.
            /// </summary>
            public const string guider_controller = "vehicleworld/animator/guider.controller";

            /// <summary>
            /// Repeats the four paths above as separate string literals rather than referring to
            /// the constants, so moving or renaming a file means editing both the constant and this
            /// entry. Entries follow ordinal order of the file names: car, changecarguider,
            /// changecarprojector, guider.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                "vehicleworld/animator/car.controller",
                "vehicleworld/animator/changecarguider.controller",
                "vehicleworld/animator/changecarprojector.controller",
                "vehicleworld/animator/guider.controller",
            };

            /// <summary>
            /// Fourteen controllers: six with ASCII file names, followed by eight whose names are
            /// written in CJK characters.
            /// </summary>
            public static class diyanimator
            {
                public const string cabinet_controller = "vehicleworld/animator/diyanimator/cabinet.controller";
                public const string decal_controller = "vehicleworld/animator/diyanimator/decal.controller";
                public const string guider_controller = "vehicleworld/animator/diyanimator/guider.controller";
                public const string paper_controller = "vehicleworld/animator/diyanimator/paper.controller";
                public const string spray_controller = "vehicleworld/animator/diyanimator/spray.controller";
                public const string stamp_controller = "vehicleworld/animator/diyanimator/stamp.controller";
                /// <summary>
                /// For a CJK file name, the identifier is an ASCII form that starts with an
                /// underscore. The string keeps the characters unchanged, and they must stay
                /// exactly as written for the path to name the same file.
                /// </summary>
                public const string _xi_chen_qi_controller = "vehicleworld/animator/diyanimator/吸尘器.controller";
                public const string _la_ji_dai_controller = "vehicleworld/animator/diyanimator/垃圾袋.controller";
                public const string _da_pao_controller = "vehicleworld/animator/diyanimator/大炮.controller";
                public const string _an_zhuang_ji_xie_bi_controller = "vehicleworld/animator/diyanimator/安装机械臂.controller";
                public const string _shui_qiang_controller = "vehicleworld/animator/diyanimator/水枪.controller";
                public const string _han_jie_ji_xie_bi_controller = "vehicleworld/animator/diyanimator/焊接机械臂.controller";
                public const string _zu_zhuangui_ji_xie_bi_controller = "vehicleworld/animator/diyanimator/组装ui机械臂.controller";
                public const string _zhi_zhu_wang_controller = "vehicleworld/animator/diyanimator/蜘蛛网.controller";

                /// <summary>
                /// Lists only this folder's fourteen paths. Ordinal order compares code points, so
                /// every ASCII name sorts before the CJK names, and the CJK names are themselves
                /// ordered by code point.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "vehicleworld/animator/diyanimator/cabinet.controller",
                    "vehicleworld/animator/diyanimator/decal.controller",
                    "vehicleworld/animator/diyanimator/guider.controller",
                    "vehicleworld/animator/diyanimator/paper.controller",
                    "vehicleworld/animator/diyanimator/spray.controller",
                    "vehicleworld/animator/diyanimator/stamp.controller",
                    "vehicleworld/animator/diyanimator/吸尘器.controller",
                    "vehicleworld/animator/diyanimator/垃圾袋.controller",
                    "vehicleworld/animator/diyanimator/大炮.controller",
                    "vehicleworld/animator/diyanimator/安装机械臂.controller",
                    "vehicleworld/animator/diyanimator/水枪.controller",
                    "vehicleworld/animator/diyanimator/焊接机械臂.controller",
                    "vehicleworld/animator/diyanimator/组装ui机械臂.controller",
                    "vehicleworld/animator/diyanimator/蜘蛛网.controller",
                };

            }

            /// <summary>
            /// Holds five controllers and one standalone .anim clip. The identifier suffix,
            /// _controller or _anim, records which extension the path ends in.
            /// </summary>
            public static class ui
            {
                public const string button_controller = "vehicleworld/animator/ui/button.controller";
                public const string gotogaragebtn_controller = "vehicleworld/animator/ui/gotogaragebtn.controller";
                public const string jianjian_controller = "vehicleworld/animator/ui/jianjian.controller";
                public const string loadingwheel_controller = "vehicleworld/animator/ui/loadingwheel.controller";
                public const string task_controller = "vehicleworld/animator/ui/task.controller";
                /// <summary>
                /// The only .anim file in this folder; its identifier ends in _anim to match. Its
                /// CJK name is why it comes last among the six constants.
                /// </summary>
                public const string _da_gou_chu_xian_te_xiao_anim = "vehicleworld/animator/ui/打钩出现特效.anim";

                /// <summary>
                /// Six paths, with the .anim clip last because its CJK name sorts after every ASCII
                /// name. The guide subfolder's two files are not included.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "vehicleworld/animator/ui/button.controller",
                    "vehicleworld/animator/ui/gotogaragebtn.controller",
                    "vehicleworld/animator/ui/jianjian.controller",
                    "vehicleworld/animator/ui/loadingwheel.controller",
                    "vehicleworld/animator/ui/task.controller",
                    "vehicleworld/animator/ui/打钩出现特效.anim",
                };

                /// <summary>
                /// Second-level subfolder under animator/ui, with two files of different types.
                /// </summary>
                public static class guide
                {
                    public const string click_anim = "vehicleworld/animator/ui/guide/click.anim";
                    public const string guideclickfinger_controller = "vehicleworld/animator/ui/guide/guideclickfinger.controller";

                    /// <summary>
                    /// Two entries. click.anim comes before guideclickfinger.controller because 'c'
                    /// sorts before 'g'.
                    /// </summary>
                    public static readonly string[] all = new string[]
                    {
                        "vehicleworld/animator/ui/guide/click.anim",
                        "vehicleworld/animator/ui/guide/guideclickfinger.controller",
                    };

                }

            }

            /// <summary>
            /// Unlike its siblings, this class declares no all array. Code that gathers paths
            /// through all arrays gets nothing for sign_controller or for any of the subfolder
            /// classes below that also lack one, so those must be used through their constants.
            /// </summary>
            public static class map
            {
                /// <summary>
                /// The only file directly in animator/map; everything else in that folder sits in
                /// the five subfolder classes.
                /// </summary>
                public const string sign_controller = "vehicleworld/animator/map/sign.controller";

                /// <summary>
                /// Has the same name as prefab.contraptions but holds a different folder, with
                /// .controller, .mask and .anim files here against only .prefab files there.
                /// </summary>
                public static class contraptions
                {
                    public const string cloudbridgebigcloud_controller = "vehicleworld/animator/map/contraptions/cloudbridgebigcloud.controller";
                    public const string deformationstairs_controller = "vehicleworld/animator/map/contraptions/deformationstairs.controller";
                    public const string electrichouse_controller = "vehicleworld/animator/map/contraptions/electrichouse.controller";
                    public const string elevator_controller = "vehicleworld/animator/map/contraptions/elevator.controller";
                    public const string fist_controller = "vehicleworld/animator/map/contraptions/fist.controller";
                    /// <summary>
                    /// An avatar mask file, not a controller. The _mask suffix comes from its .mask
                    /// extension and separates it from fist_controller just above.
                    /// </summary>
                    public const string fistmask_mask = "vehicleworld/animator/map/contraptions/fistmask.mask";
                    public const string flyhouse_controller = "vehicleworld/animator/map/contraptions/flyhouse.controller";
                    public const string hotairballoon_controller = "vehicleworld/animator/map/contraptions/hotairballoon.controller";
                    public const string rollingbridge_controller = "vehicleworld/animator/map/contraptions/rollingbridge.controller";
                    /// <summary>
                    /// This file and the next share the base name waterfall and differ only in
                    /// extension. Keeping the extension as a suffix is what stops waterfall_anim
                    /// and waterfall_controller from getting the same identifier.
                    /// </summary>
                    public const string waterfall_anim = "vehicleworld/animator/map/contraptions/waterfall.anim";
                    public const string waterfall_controller = "vehicleworld/animator/map/contraptions/waterfall.controller";

                    /// <summary>
                    /// Eleven paths with mixed extensions. fistmask.mask falls between
                    /// fist.controller and flyhouse.controller by ordinal order, and waterfall.anim
                    /// comes before waterfall.controller because 'a' sorts before 'c'.
                    /// </summary>
                    public static readonly string[] all = new string[]
                    {
                        "vehicleworld/animator/map/contraptions/cloudbridgebigcloud.controller",
                        "vehicleworld/animator/map/contraptions/deformationstairs.controller",
                        "vehicleworld/animator/map/contraptions/electrichouse.controller",
                        "vehicleworld/animator/map/contraptions/elevator.controller",
                        "vehicleworld/animator/map/contraptions/fist.controller",
                        "vehicleworld/animator/map/contraptions/fistmask.mask",
                        "vehicleworld/animator/map/contraptions/flyhouse.controller",
                        "vehicleworld/animator/map/contraptions/hotairballoon.controller",
                        "vehicleworld/animator/map/contraptions/rollingbridge.controller",
                        "vehicleworld/animator/map/contraptions/waterfall.anim",
                        "vehicleworld/animator/map/contraptions/waterfall.controller",
                    };

                }

                /// <summary>
                /// Three controllers, all with CJK file names, so every identifier here starts with
                /// an underscore.
                /// </summary>
                public static class obstacle
                {
                    public const string _niu_controller = "vehicleworld/animator/map/obstacle/牛.controller";
                    public const string _gou_controller = "vehicleworld/animator/map/obstacle/狗.controller";
                    public const string _ji_controller = "vehicleworld/animator/map/obstacle/鸡.controller";

                    /// <summary>
                    /// Entries are ordered by the code point of each file name's first character,
                    /// the same order as the constants above.
                    /// </summary>
                    public static readonly string[] all = new string[]
                    {
                        "vehicleworld/animator/map/obstacle/牛.controller",
                        "vehicleworld/animator/map/obstacle/狗.controller",
                        "vehicleworld/animator/map/obstacle/鸡.controller",
                    };

                }

                /// <summary>
                /// Holds one ASCII-named controller and two whose CJK names contain an underscore
                /// of their own.
                /// </summary>
                public static class prop
                {
                    public const string prop_controller = "vehicleworld/animator/map/prop/prop.controller";
                    /// <summary>
                    /// The underscore inside the file name appears as a doubled underscore in the
                    /// identifier, because it sits next to the separator underscore that the
                    /// conversion adds around each CJK part.
                    /// </summary>
                    public const string _dao_ju__xuan_zhuan_controller = "vehicleworld/animator/map/prop/道具_旋转.controller";
                    public const string _dao_ju__wu_xuan_zhuan_controller = "vehicleworld/animator/map/prop/道具_无旋转.controller";

                    /// <summary>
                    /// prop.controller comes first because any ASCII name sorts before a CJK one.
                    /// The two CJK names share their first part and are ordered by the first
                    /// character where they differ.
                    /// </summary>
                    public static readonly string[] all = new string[]
                    {
                        "vehicleworld/animator/map/prop/prop.controller",
                        "vehicleworld/animator/map/prop/道具_旋转.controller",
                        "vehicleworld/animator/map/prop/道具_无旋转.controller",
                    };

                }

                /// <summary>
                /// Single-file folder with no all array. Its guider_controller is the third
                /// distinct path behind that same identifier.
                /// </summary>
                public static class guidefirst
                {
                    public const string guider_controller = "vehicleworld/animator/map/guidefirst/guider.controller";
                }

                /// <summary>
                /// Another single-file folder with no all array, so its one path is reachable only
                /// through the constant.
                /// </summary>
                public static class tunnel
                {
                    public const string tunnelspringcontroller_controller = "vehicleworld/animator/map/tunnel/tunnelspringcontroller.controller";
                }

            }

        }

        /// <summary>
        /// Audio mixer assets, kept in their own top-level folder beside animator and material.
        /// </summary>
        public static class audiomixers
        {
            public const string mapbgmmixer_mixer = "vehicleworld/audiomixers/mapbgmmixer.mixer";
            public const string tunnelcarmovesoundmixer_mixer = "vehicleworld/audiomixers/tunnelcarmovesoundmixer.mixer";

            /// <summary>
            /// Both mixers in ordinal order; mapbgmmixer comes before tunnelcarmovesoundmixer
            /// because 'm' sorts before 't'.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                "vehicleworld/audiomixers/mapbgmmixer.mixer",
                "vehicleworld/audiomixers/tunnelcarmovesoundmixer.mixer",
            };

        }

        /// <summary>
        /// Three materials directly in vehicleworld/material. The subfolders diy, map and
        /// toolshadowmats follow as nested classes and are not included in this class's all array.
        /// </summary>
        public static class material
        {
            public const string hidemat_mat = "vehicleworld/material/hidemat.mat";
            /// <summary>
            /// The file name contains hyphens and a space. Each one becomes a single underscore, so
            /// "sourcehansanscn-regular sdf-diy" turns into sourcehansanscn_regular_sdf_diy, while
            /// the string keeps the hyphens and the space exactly.
            /// </summary>
            public const string sourcehansanscn_regular_sdf_diy_zu_zhuang_dao_ju_jin_bi_mat = "vehicleworld/material/sourcehansanscn-regular sdf-diy组装道具金币.mat";
            public const string stampmat_mat = "vehicleworld/material/stampmat.mat";

            /// <summary>
            /// Three entries; the one with the long mixed name comes between hidemat and stampmat
            /// because 's' in "sourcehansanscn" and "stampmat" compare next, and 'o' sorts before
            /// 't'.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                "vehicleworld/material/hidemat.mat",
                "vehicleworld/material/sourcehansanscn-regular sdf-diy组装道具金币.mat",
                "vehicleworld/material/stampmat.mat",
            };

            /// <summary>
            /// Seven materials directly in material/diy, with four further subfolders below: shell,
            /// tool, unselectmat and wheel.
            /// </summary>
            public static class diy
            {
                public const string blockwhitemat_mat = "vehicleworld/material/diy/blockwhitemat.mat";
                public const string graymat_mat = "vehicleworld/material/diy/graymat.mat";
                public const string graymattransparent_mat = "vehicleworld/material/diy/graymattransparent.mat";
                public const string _zhuang_shi_gong_ju_xiang_mat = "vehicleworld/material/diy/装饰工具箱.mat";
                /// <summary>
                /// Digits in a file name carry over unchanged into the identifier after the
                /// converted CJK part; the three masks differ only in their digits.
                /// </summary>
                public const string _zhe_zhao3015_mat = "vehicleworld/material/diy/遮罩3015.mat";
                public const string _zhe_zhao3025_mat = "vehicleworld/material/diy/遮罩3025.mat";
                public const string _zhe_zhao3035_mat = "vehicleworld/material/diy/遮罩3035.mat";

                /// <summary>
                /// Three ASCII names first, then the four CJK names in code point order. Within the
                /// last three, the digits decide the order.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "vehicleworld/material/diy/blockwhitemat.mat",
                    "vehicleworld/material/diy/graymat.mat",
                    "vehicleworld/material/diy/graymattransparent.mat",
                    "vehicleworld/material/diy/装饰工具箱.mat",
                    "vehicleworld/material/diy/遮罩3015.mat",
                    "vehicleworld/material/diy/遮罩3025.mat",
                    "vehicleworld/material/diy/遮罩3035.mat",
                };

                /// <summary>
                /// Six materials; the glass, metal, shell and wheel names recur in unselectmat with
                /// different paths.
                /// </summary>
                public static class shell
                {
                    public const string glass_mat = "vehicleworld/material/diy/shell/glass.mat";
                    public const string lamp_mat = "vehicleworld/material/diy/shell/lamp.mat";
                    public const string metal_mat = "vehicleworld/material/diy/shell/metal.mat";
                    public const string propdecal_mat = "vehicleworld/material/diy/shell/propdecal.mat";
                    public const string shell_mat = "vehicleworld/material/diy/shell/shell.mat";
                    /// <summary>
                    /// wheel_mat names three different paths: this one, unselectmat.wheel_mat and
                    /// material.diy.wheel.wheel_mat.
                    /// </summary>
                    public const string wheel_mat = "vehicleworld/material/diy/shell/wheel.mat";

                    /// <summary>
                    /// Six paths in ordinal order of the file names, from glass to wheel.
                    /// </summary>
                    public static readonly string[] all = new string[]
                    {
                        "vehicleworld/material/diy/shell/glass.mat",
                        "vehicleworld/material/diy/shell/lamp.mat",
                        "vehicleworld/material/diy/shell/metal.mat",
                        "vehicleworld/material/diy/shell/propdecal.mat",
                        "vehicleworld/material/diy/shell/shell.mat",
                        "vehicleworld/material/diy/shell/wheel.mat",
                    };

                }

                /// <summary>
                /// Tool materials. tool01 to tool05 reuse the identifiers found in
                /// material.toolshadowmats, which hold different paths.
                /// </summary>
                public static class tool
                {
                    public const string tool01_mat = "vehicleworld/material/diy/tool/tool01.mat";
                    public const string tool02_mat = "vehicleworld/material/diy/tool/tool02.mat";
                    public const string tool03_mat = "vehicleworld/material/diy/tool/tool03.mat";
                    public const string tool04_mat = "vehicleworld/material/diy/tool/tool04.mat";
                    public const string tool05_mat = "vehicleworld/material/diy/tool/tool05.mat";
                    /// <summary>
                    /// CJK name followed by digits; the digits stay as they are, after the
                    /// converted part of the name.
                    /// </summary>
                    public const string _deng01_mat = "vehicleworld/material/diy/tool/灯01.mat";
                    public const string _deng02_mat = "vehicleworld/material/diy/tool/灯02.mat";

                    /// <summary>
                    /// Five ASCII tool names first, then the two CJK names, which differ only in
                    /// their trailing digits.
                    /// </summary>
                    public static readonly string[] all = new string[]
                    {
                        "vehicleworld/material/diy/tool/tool01.mat",
                        "vehicleworld/material/diy/tool/tool02.mat",
                        "vehicleworld/material/diy/tool/tool03.mat",
                        "vehicleworld/material/diy/tool/tool04.mat",
                        "vehicleworld/material/diy/tool/tool05.mat",
                        "vehicleworld/material/diy/tool/灯01.mat",
                        "vehicleworld/material/diy/tool/灯02.mat",
                    };

                }

                /// <summary>
                /// Four of the six shell names recur here (glass, metal, shell, wheel), but lamp
                /// and propdecal have no file of the same name in this folder, so matching by name
                /// between the two classes finds nothing for those two.
                /// </summary>
                public static class unselectmat
                {
                    public const string glass_mat = "vehicleworld/material/diy/unselectmat/glass.mat";
                    public const string metal_mat = "vehicleworld/material/diy/unselectmat/metal.mat";
                    public const string shell_mat = "vehicleworld/material/diy/unselectmat/shell.mat";
                    public const string wheel_mat = "vehicleworld/material/diy/unselectmat/wheel.mat";

                    /// <summary>
                    /// Four paths in the same order as the four matching names in shell.all.
                    /// </summary>
                    public static readonly string[] all = new string[]
                    {
                        "vehicleworld/material/diy/unselectmat/glass.mat",
                        "vehicleworld/material/diy/unselectmat/metal.mat",
                        "vehicleworld/material/diy/unselectmat/shell.mat",
                        "vehicleworld/material/diy/unselectmat/wheel.mat",
                    };

                }

                /// <summary>
                /// Single-file folder with no all array. The path differs from shell.wheel_mat and
                /// unselectmat.wheel_mat even though the identifier is the same.
                /// </summary>
                public static class wheel
                {
                    public const string wheel_mat = "vehicleworld/material/diy/wheel/wheel.mat";
                }

            }

            /// <summary>
            /// Materials directly in material/map, plus the propshowlight subfolder below, which is
            /// not included in this class's all array.
            /// </summary>
            public static class map
            {
                public const string eff_gutou_mat = "vehicleworld/material/map/eff_gutou.mat";
                /// <summary>
                /// Hyphens between the CJK parts of the file name become double underscores in the
                /// identifier, next to the separators the conversion adds.
                /// </summary>
                public const string _bao_sha_la_di__shan_cun__huo_miao_mat = "vehicleworld/material/map/宝莎拉蒂-山村-火苗.mat";
                public const string _shan_dong_qiang_mian_rong_jie_mat = "vehicleworld/material/map/山洞墙面溶解.mat";

                /// <summary>
                /// eff_gutou comes first as the only ASCII name; the two CJK names follow in order
                /// of their first character's code point.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "vehicleworld/material/map/eff_gutou.mat",
                    "vehicleworld/material/map/宝莎拉蒂-山村-火苗.mat",
                    "vehicleworld/material/map/山洞墙面溶解.mat",
                };

                /// <summary>
                /// Six file names built only from ASCII, with spaces and parentheses in them. They
                /// show how punctuation is turned into underscores.
                /// </summary>
                public static class propshowlight
                {
                    /// <summary>
                    /// Space, '(' and ')' each become one underscore, and the extension dot does
                    /// too: "eff_add (1).mat" becomes eff_add + "_" + "_" + "1" + "_" + "_mat" =
                    /// eff_add__1__mat.
                    /// </summary>
                    public const string eff_add__1__mat = "vehicleworld/material/map/propshowlight/eff_add (1).mat";
                    public const string eff_add_2_mat = "vehicleworld/material/map/propshowlight/eff_add 2.mat";
                    /// <summary>
                    /// The same rule applied to "eff_add(1) 2.mat" gives eff_add + "_1_" + "_2" +
                    /// "_mat" = eff_add_1__2_mat. The string keeps the original spacing and
                    /// parentheses, which the identifier no longer shows.
                    /// </summary>
                    public const string eff_add_1__2_mat = "vehicleworld/material/map/propshowlight/eff_add(1) 2.mat";
                    public const string eff_add_mat = "vehicleworld/material/map/propshowlight/eff_add.mat";
                    public const string eff_blend_2_mat = "vehicleworld/material/map/propshowlight/eff_blend 2.mat";
                    public const string eff_blend_mat = "vehicleworld/material/map/propshowlight/eff_blend.mat";

                    /// <summary>
                    /// After the shared "eff_add" part, the next characters are space (0x20),
                    /// space, '(' (0x28) and '.' (0x2E). That gives "(1)" before " 2", then "(1)
                    /// 2", then the plain name; the two eff_blend names follow the same rule.
                    /// </summary>
                    public static readonly string[] all = new string[]
                    {
                        "vehicleworld/material/map/propshowlight/eff_add (1).mat",
                        "vehicleworld/material/map/propshowlight/eff_add 2.mat",
                        "vehicleworld/material/map/propshowlight/eff_add(1) 2.mat",
                        "vehicleworld/material/map/propshowlight/eff_add.mat",
                        "vehicleworld/material/map/propshowlight/eff_blend 2.mat",
                        "vehicleworld/material/map/propshowlight/eff_blend.mat",
                    };

                }

            }

            /// <summary>
            /// Five materials whose identifiers repeat those in material.diy.tool but which live in
            /// a separate top-level folder.
            /// </summary>
            public static class toolshadowmats
            {
                public const string tool01_mat = "vehicleworld/material/toolshadowmats/tool01.mat";
                public const string tool02_mat = "vehicleworld/material/toolshadowmats/tool02.mat";
                public const string tool03_mat = "vehicleworld/material/toolshadowmats/tool03.mat";
                public const string tool04_mat = "vehicleworld/material/toolshadowmats/tool04.mat";
                public const string tool05_mat = "vehicleworld/material/toolshadowmats/tool05.mat";

                /// <summary>
                /// tool01 to tool05 in numeric order, which here matches ordinal order because
                /// every number has two digits.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "vehicleworld/material/toolshadowmats/tool01.mat",
                    "vehicleworld/material/toolshadowmats/tool02.mat",
                    "vehicleworld/material/toolshadowmats/tool03.mat",
                    "vehicleworld/material/toolshadowmats/tool04.mat",
                    "vehicleworld/material/toolshadowmats/tool05.mat",
                };

            }

        }

        public static partial class prefab
        {
            /// <summary>
            /// Twenty prefabs directly in vehicleworld/prefab. The contraptions, cornercamobjs and
            /// diyworkshop subfolders are declared as nested classes below.
            /// </summary>
            public const string car_prefab = "vehicleworld/prefab/car.prefab";
            public const string cornerobjs_prefab = "vehicleworld/prefab/cornerobjs.prefab";
            public const string getdecaltextrue_prefab = "vehicleworld/prefab/getdecaltextrue.prefab";
            public const string guidecharacter_prefab = "vehicleworld/prefab/guidecharacter.prefab";
            public const string guideroad_prefab = "vehicleworld/prefab/guideroad.prefab";
            public const string mapcarinstancepoint_prefab = "vehicleworld/prefab/mapcarinstancepoint.prefab";
            public const string takecartexture_prefab = "vehicleworld/prefab/takecartexture.prefab";
            public const string ui_frm_back_prefab = "vehicleworld/prefab/ui_frm_back.prefab";
            public const string ui_frm_common_prefab = "vehicleworld/prefab/ui_frm_common.prefab";
            public const string ui_frm_map_prefab = "vehicleworld/prefab/ui_frm_map.prefab";
            public const string ui_frm_maskpanel_prefab = "vehicleworld/prefab/ui_frm_maskpanel.prefab";
            public const string ui_frm_shieldoprationpanel_prefab = "vehicleworld/prefab/ui_frm_shieldoprationpanel.prefab";
            public const string ui_wnd_chosecar_prefab = "vehicleworld/prefab/ui_wnd_chosecar.prefab";
            public const string ui_wnd_findallprop_prefab = "vehicleworld/prefab/ui_wnd_findallprop.prefab";
            public const string ui_wnd_findprophint_prefab = "vehicleworld/prefab/ui_wnd_findprophint.prefab";
            public const string ui_wnd_garageloading_prefab = "vehicleworld/prefab/ui_wnd_garageloading.prefab";
            public const string ui_wnd_guide_prefab = "vehicleworld/prefab/ui_wnd_guide.prefab";
            public const string ui_wnd_guidechangecar_prefab = "vehicleworld/prefab/ui_wnd_guidechangecar.prefab";
            public const string ui_wnd_guidedragcar_prefab = "vehicleworld/prefab/ui_wnd_guidedragcar.prefab";
            public const string ui_wnd_maptodiyloading_prefab = "vehicleworld/prefab/ui_wnd_maptodiyloading.prefab";

            /// <summary>
            /// Twenty entries in ordinal order, so every ui_frm_ prefab comes before every ui_wnd_
            /// one, and both groups come after the names starting with letters below 'u'.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                "vehicleworld/prefab/car.prefab",
                "vehicleworld/prefab/cornerobjs.prefab",
                "vehicleworld/prefab/getdecaltextrue.prefab",
                "vehicleworld/prefab/guidecharacter.prefab",
                "vehicleworld/prefab/guideroad.prefab",
                "vehicleworld/prefab/mapcarinstancepoint.prefab",
                "vehicleworld/prefab/takecartexture.prefab",
                "vehicleworld/prefab/ui_frm_back.prefab",
                "vehicleworld/prefab/ui_frm_common.prefab",
                "vehicleworld/prefab/ui_frm_map.prefab",
                "vehicleworld/prefab/ui_frm_maskpanel.prefab",
                "vehicleworld/prefab/ui_frm_shieldoprationpanel.prefab",
                "vehicleworld/prefab/ui_wnd_chosecar.prefab",
                "vehicleworld/prefab/ui_wnd_findallprop.prefab",
                "vehicleworld/prefab/ui_wnd_findprophint.prefab",
                "vehicleworld/prefab/ui_wnd_garageloading.prefab",
                "vehicleworld/prefab/ui_wnd_guide.prefab",
                "vehicleworld/prefab/ui_wnd_guidechangecar.prefab",
                "vehicleworld/prefab/ui_wnd_guidedragcar.prefab",
                "vehicleworld/prefab/ui_wnd_maptodiyloading.prefab",
            };

            /// <summary>
            /// Thirty-five prefabs, all paths ending in .prefab.
            /// </summary>
            public static class contraptions
            {
                public const string contraption_prefab = "vehicleworld/prefab/contraptions/contraption.prefab";
                public const string ctpbridge_prefab = "vehicleworld/prefab/contraptions/ctpbridge.prefab";
                public const string ctpcarport_prefab = "vehicleworld/prefab/contraptions/ctpcarport.prefab";
                public const string ctpcloudbridge_prefab = "vehicleworld/prefab/contraptions/ctpcloudbridge.prefab";
                public const string ctpdeformationstairs_prefab = "vehicleworld/prefab/contraptions/ctpdeformationstairs.prefab";
                public const string ctpfield_prefab = "vehicleworld/prefab/contraptions/ctpfield.prefab";
                public const string ctpfist_prefab = "vehicleworld/prefab/contraptions/ctpfist.prefab";
                public const string ctpfloatbridge_prefab = "vehicleworld/prefab/contraptions/ctpfloatbridge.prefab";
                public const string ctpflygold_prefab = "vehicleworld/prefab/contraptions/ctpflygold.prefab";
                public const string ctpflyhouse_prefab = "vehicleworld/prefab/contraptions/ctpflyhouse.prefab";
                public const string ctphotairballoon_prefab = "vehicleworld/prefab/contraptions/ctphotairballoon.prefab";
                public const string ctpjumpboard_prefab = "vehicleworld/prefab/contraptions/ctpjumpboard.prefab";
                public const string ctpjumpplatform_prefab = "vehicleworld/prefab/contraptions/ctpjumpplatform.prefab";
                public const string ctpliftingplatform_prefab = "vehicleworld/prefab/contraptions/ctpliftingplatform.prefab";
                public const string ctpmatchshape_prefab = "vehicleworld/prefab/contraptions/ctpmatchshape.prefab";
                public const string ctpportal_prefab = "vehicleworld/prefab/contraptions/ctpportal.prefab";
                public const string ctppressureplate_prefab = "vehicleworld/prefab/contraptions/ctppressureplate.prefab";
                public const string ctpprick_prefab = "vehicleworld/prefab/contraptions/ctpprick.prefab";
                public const string ctppuzzle_prefab = "vehicleworld/prefab/contraptions/ctppuzzle.prefab";
                /// <summary>
                /// The identifier keeps the file name's spelling exactly, so it must match the file
                /// on disk letter for letter for the path to resolve.
                /// </summary>
                public const string ctprockerbroad_prefab = "vehicleworld/prefab/contraptions/ctprockerbroad.prefab";
                public const string ctprollingbridge_prefab = "vehicleworld/prefab/contraptions/ctprollingbridge.prefab";
                public const string ctpspringboard_prefab = "vehicleworld/prefab/contraptions/ctpspringboard.prefab";
                public const string ctptuyere_prefab = "vehicleworld/prefab/contraptions/ctptuyere.prefab";
                public const string ctpwallbox_prefab = "vehicleworld/prefab/contraptions/ctpwallbox.prefab";
                public const string ctpwaterfall_prefab = "vehicleworld/prefab/contraptions/ctpwaterfall.prefab";
                public const string ctpwaterwheel_prefab = "vehicleworld/prefab/contraptions/ctpwaterwheel.prefab";
                public const string stepbutton_prefab = "vehicleworld/prefab/contraptions/stepbutton.prefab";
                public const string stepbuttondownbarriers_prefab = "vehicleworld/prefab/contraptions/stepbuttondownbarriers.prefab";
                public const string stepbuttonelectrichouse_prefab = "vehicleworld/prefab/contraptions/stepbuttonelectrichouse.prefab";
                public const string stepbuttonelevator_prefab = "vehicleworld/prefab/contraptions/stepbuttonelevator.prefab";
                public const string stepbuttonhidecave_prefab = "vehicleworld/prefab/contraptions/stepbuttonhidecave.prefab";
                public const string stepbuttonlifeup_prefab = "vehicleworld/prefab/contraptions/stepbuttonlifeup.prefab";
                public const string stepbuttonliftgate_prefab = "vehicleworld/prefab/contraptions/stepbuttonliftgate.prefab";
                public const string stepbuttonliftplatform_prefab = "vehicleworld/prefab/contraptions/stepbuttonliftplatform.prefab";
                public const string stepbuttonunlockarea_prefab = "vehicleworld/prefab/contraptions/stepbuttonunlockarea.prefab";

                /// <summary>
                /// Thirty-five entries in ordinal order. contraption comes before every ctp name
                /// because 'o' sorts before 't', and the stepbutton names come after all the ctp
                /// ones.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "vehicleworld/prefab/contraptions/contraption.prefab",
                    "vehicleworld/prefab/contraptions/ctpbridge.prefab",
                    "vehicleworld/prefab/contraptions/ctpcarport.prefab",
                    "vehicleworld/prefab/contraptions/ctpcloudbridge.prefab",
                    "vehicleworld/prefab/contraptions/ctpdeformationstairs.prefab",
                    "vehicleworld/prefab/contraptions/ctpfield.prefab",
                    "vehicleworld/prefab/contraptions/ctpfist.prefab",
                    "vehicleworld/prefab/contraptions/ctpfloatbridge.prefab",
                    "vehicleworld/prefab/contraptions/ctpflygold.prefab",
                    "vehicleworld/prefab/contraptions/ctpflyhouse.prefab",
                    "vehicleworld/prefab/contraptions/ctphotairballoon.prefab",
                    "vehicleworld/prefab/contraptions/ctpjumpboard.prefab",
                    "vehicleworld/prefab/contraptions/ctpjumpplatform.prefab",
                    "vehicleworld/prefab/contraptions/ctpliftingplatform.prefab",
                    "vehicleworld/prefab/contraptions/ctpmatchshape.prefab",
                    "vehicleworld/prefab/contraptions/ctpportal.prefab",
                    "vehicleworld/prefab/contraptions/ctppressureplate.prefab",
                    "vehicleworld/prefab/contraptions/ctpprick.prefab",
                    "vehicleworld/prefab/contraptions/ctppuzzle.prefab",
                    "vehicleworld/prefab/contraptions/ctprockerbroad.prefab",
                    "vehicleworld/prefab/contraptions/ctprollingbridge.prefab",
                    "vehicleworld/prefab/contraptions/ctpspringboard.prefab",
                    "vehicleworld/prefab/contraptions/ctptuyere.prefab",
                    "vehicleworld/prefab/contraptions/ctpwallbox.prefab",
                    "vehicleworld/prefab/contraptions/ctpwaterfall.prefab",
                    "vehicleworld/prefab/contraptions/ctpwaterwheel.prefab",
                    "vehicleworld/prefab/contraptions/stepbutton.prefab",
                    "vehicleworld/prefab/contraptions/stepbuttondownbarriers.prefab",
                    "vehicleworld/prefab/contraptions/stepbuttonelectrichouse.prefab",
                    "vehicleworld/prefab/contraptions/stepbuttonelevator.prefab",
                    "vehicleworld/prefab/contraptions/stepbuttonhidecave.prefab",
                    "vehicleworld/prefab/contraptions/stepbuttonlifeup.prefab",
                    "vehicleworld/prefab/contraptions/stepbuttonliftgate.prefab",
                    "vehicleworld/prefab/contraptions/stepbuttonliftplatform.prefab",
                    "vehicleworld/prefab/contraptions/stepbuttonunlockarea.prefab",
                };

            }

            /// <summary>
            /// Three corner camera prefabs in their own subfolder of prefab.
            /// </summary>
            public static class cornercamobjs
            {
                public const string cornercam_prefab = "vehicleworld/prefab/cornercamobjs/cornercam.prefab";
                public const string moveinzaxiscornercam_prefab = "vehicleworld/prefab/cornercamobjs/moveinzaxiscornercam.prefab";
                public const string slopecornercam_prefab = "vehicleworld/prefab/cornercamobjs/slopecornercam.prefab";

                /// <summary>
                /// cornercam comes first because it is a prefix of neither other name and 'c' sorts
                /// before 'm' and 's'.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "vehicleworld/prefab/cornercamobjs/cornercam.prefab",
                    "vehicleworld/prefab/cornercamobjs/moveinzaxiscornercam.prefab",
                    "vehicleworld/prefab/cornercamobjs/slopecornercam.prefab",
                };

            }

            public static partial class diyworkshop
            {
                /// <summary>
                /// Three prefabs directly in prefab/diyworkshop. The assembly, crafting and
                /// decoration subfolders follow as nested classes.
                /// </summary>
                public const string diyareabase_prefab = "vehicleworld/prefab/diyworkshop/diyareabase.prefab";
                public const string diyvehicleentity_prefab = "vehicleworld/prefab/diyworkshop/diyvehicleentity.prefab";
                public const string diyworkshop_prefab = "vehicleworld/prefab/diyworkshop/diyworkshop.prefab";

                /// <summary>
                /// Lists only the three root files; nothing from the three subfolder classes is
                /// included.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "vehicleworld/prefab/diyworkshop/diyareabase.prefab",
                    "vehicleworld/prefab/diyworkshop/diyvehicleentity.prefab",
                    "vehicleworld/prefab/diyworkshop/diyworkshop.prefab",
                };

                /// <summary>
                /// Seven prefabs for the assembly subfolder: four items and three ui_wnd_ windows.
                /// </summary>
                public static class assembly
                {
                    public const string diyassemblyarea_prefab = "vehicleworld/prefab/diyworkshop/assembly/diyassemblyarea.prefab";
                    public const string diyassemblyitem_prefab = "vehicleworld/prefab/diyworkshop/assembly/diyassemblyitem.prefab";
                    public const string diyassemblytypebutton_prefab = "vehicleworld/prefab/diyworkshop/assembly/diyassemblytypebutton.prefab";
                    public const string diychoicetypeitem_prefab = "vehicleworld/prefab/diyworkshop/assembly/diychoicetypeitem.prefab";
                    public const string ui_wnd_diyassemblyvehicle_prefab = "vehicleworld/prefab/diyworkshop/assembly/ui_wnd_diyassemblyvehicle.prefab";
                    public const string ui_wnd_diychoicevehicletype_prefab = "vehicleworld/prefab/diyworkshop/assembly/ui_wnd_diychoicevehicletype.prefab";
                    public const string ui_wnd_diycommonconfirmbtn_prefab = "vehicleworld/prefab/diyworkshop/assembly/ui_wnd_diycommonconfirmbtn.prefab";

                    /// <summary>
                    /// Seven paths in ordinal order, so the four diy names come before the three
                    /// ui_wnd_ names.
                    /// </summary>
                    public static readonly string[] all = new string[]
                    {
                        "vehicleworld/prefab/diyworkshop/assembly/diyassemblyarea.prefab",
                        "vehicleworld/prefab/diyworkshop/assembly/diyassemblyitem.prefab",
                        "vehicleworld/prefab/diyworkshop/assembly/diyassemblytypebutton.prefab",
                        "vehicleworld/prefab/diyworkshop/assembly/diychoicetypeitem.prefab",
                        "vehicleworld/prefab/diyworkshop/assembly/ui_wnd_diyassemblyvehicle.prefab",
                        "vehicleworld/prefab/diyworkshop/assembly/ui_wnd_diychoicevehicletype.prefab",
                        "vehicleworld/prefab/diyworkshop/assembly/ui_wnd_diycommonconfirmbtn.prefab",
                    };

                }

                /// <summary>
                /// Three ASCII-named prefabs and five whose names start with the ASCII "diy"
                /// followed by CJK characters.
                /// </summary>
                public static class crafting
                {
                    public const string diycraftingarea_prefab = "vehicleworld/prefab/diyworkshop/crafting/diycraftingarea.prefab";
                    public const string diycraftingitem_prefab = "vehicleworld/prefab/diyworkshop/crafting/diycraftingitem.prefab";
                    public const string diycraftingtoolbar_prefab = "vehicleworld/prefab/diyworkshop/crafting/diycraftingtoolbar.prefab";
                    /// <summary>
                    /// The "diy" part is kept as it is, and only the CJK remainder is converted,
                    /// with an underscore between the two. The string keeps all characters
                    /// unchanged.
                    /// </summary>
                    public const string diy_dong_wu_prefab = "vehicleworld/prefab/diyworkshop/crafting/diy动物.prefab";
                    public const string diy_tu_dui_prefab = "vehicleworld/prefab/diyworkshop/crafting/diy土堆.prefab";
                    public const string diy_la_ji_dai_prefab = "vehicleworld/prefab/diyworkshop/crafting/diy垃圾袋.prefab";
                    public const string diy_mu_xiang_prefab = "vehicleworld/prefab/diyworkshop/crafting/diy木箱.prefab";
                    public const string diy_huo_miao_prefab = "vehicleworld/prefab/diyworkshop/crafting/diy火苗.prefab";

                    /// <summary>
                    /// The three diycrafting names come first because, after the shared "diy" part,
                    /// 'c' (0x63) is below every CJK code point. The five CJK-suffixed names then
                    /// follow in code point order.
                    /// </summary>
                    public static readonly string[] all = new string[]
                    {
                        "vehicleworld/prefab/diyworkshop/crafting/diycraftingarea.prefab",
                        "vehicleworld/prefab/diyworkshop/crafting/diycraftingitem.prefab",
                        "vehicleworld/prefab/diyworkshop/crafting/diycraftingtoolbar.prefab",
                        "vehicleworld/prefab/diyworkshop/crafting/diy动物.prefab",
                        "vehicleworld/prefab/diyworkshop/crafting/diy土堆.prefab",
                        "vehicleworld/prefab/diyworkshop/crafting/diy垃圾袋.prefab",
                        "vehicleworld/prefab/diyworkshop/crafting/diy木箱.prefab",
                        "vehicleworld/prefab/diyworkshop/crafting/diy火苗.prefab",
                    };

                }

                public static partial class decoration
                {
                    /// <summary>
                    /// Eleven decoration prefabs, and this class declares no all array, so these
                    /// paths are reachable only through their constants.
                    /// </summary>
                    public const string diydecorationarea_prefab = "vehicleworld/prefab/diyworkshop/decoration/diydecorationarea.prefab";
                    public const string diydecorationbrush_prefab = "vehicleworld/prefab/diyworkshop/decoration/diydecorationbrush.prefab";
                    public const string diydecorationdecal_prefab = "vehicleworld/prefab/diyworkshop/decoration/diydecorationdecal.prefab";
                    public const string diydecorationitem_prefab = "vehicleworld/prefab/diyworkshop/decoration/diydecorationitem.prefab";
                    public const string diydecorationitembase_prefab = "vehicleworld/prefab/diyworkshop/decoration/diydecorationitembase.prefab";
                    public const string diydecorationitembox_prefab = "vehicleworld/prefab/diyworkshop/decoration/diydecorationitembox.prefab";
                    public const string diydecorationspray_prefab = "vehicleworld/prefab/diyworkshop/decoration/diydecorationspray.prefab";
                    public const string diydecorationstamp_prefab = "vehicleworld/prefab/diyworkshop/decoration/diydecorationstamp.prefab";
                    public const string diydecorationtools_prefab = "vehicleworld/prefab/diyworkshop/decoration/diydecorationtools.prefab";
                    public const string diydecorationtypebtn_prefab = "vehicleworld/prefab/diyworkshop/decoration/diydecorationtypebtn.prefab";
                    /// <summary>
                    /// Last constant of the catalog; the ui_wnd_ window comes after the ten
                    /// diydecoration names in ordinal order.
                    /// </summary>
                    public const string ui_wnd_diydecorationtoolbar_prefab = "vehicleworld/prefab/diyworkshop/decoration/ui_wnd_diydecorationtoolbar.prefab";
                }

            }

        }

    }
}
