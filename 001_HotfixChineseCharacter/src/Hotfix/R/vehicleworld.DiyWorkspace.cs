/*
 * Maps image assets under vehicleworld/ui/diyworkspace to string keys, with one nested static
 * class per asset folder. Each image gets two strings: its bare path, and the same path followed
 * by the sprite name in square brackets. Where a class declares them, the all array repeats those
 * strings pair by pair in declaration order, and the sprites array holds only the bracketed
 * strings, in the same order. No method runs here. The arrays are filled once during type
 * initialization, and the const strings are compiled into the code that references them.
 */
namespace Hotfix.R
{
    public static partial class vehicleworld
    {
        public static partial class ui
        {
            public static partial class diyworkspace
            {
                public static partial class assemble
                {
                    /// <summary>
                    /// This part holds only the arrays of assemble; its named constants are
                    /// declared in vehicleworld.TexturesAndUi.cs.
                    /// Entries come in pairs: the bare file path, then the same path followed by
                    /// the sprite name in square brackets. A list of 48 entries therefore covers 24
                    /// files. Adding a file means adding both lines here and the bracketed line in
                    /// sprites.
                    /// </summary>
                    public static readonly string[] all = new string[]
                    {
                        "vehicleworld/ui/diyworkspace/assemble/组装区- 选中-控制面板.png",
                        "vehicleworld/ui/diyworkspace/assemble/组装区- 选中-控制面板.png[组装区- 选中-控制面板]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-ui 1.png",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-ui 1.png[组装区-UI 1]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-ui.png",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-ui.png[组装区-UI]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-ui选中.png",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-ui选中.png[组装区-UI选中]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-ui遮罩 1.png",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-ui遮罩 1.png[组装区-UI遮罩 1]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-ui遮罩.png",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-ui遮罩.png[组装区-UI遮罩]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-未选-三栏-车壳.png",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-未选-三栏-车壳.png[组装区-未选-三栏-车壳]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-未选-三栏-车轮.png",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-未选-三栏-车轮.png[组装区-未选-三栏-车轮]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-未选-三栏-配件.png",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-未选-三栏-配件.png[组装区-未选-三栏-配件]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-未选-二栏-车壳.png",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-未选-二栏-车壳.png[组装区-未选-二栏-车壳]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-未选-二栏-车壳图标.png",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-未选-二栏-车壳图标.png[组装区-未选-二栏-车壳图标]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-未选-二栏-车轮.png",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-未选-二栏-车轮.png[组装区-未选-二栏-车轮]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-未选-二栏-车轮图标.png",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-未选-二栏-车轮图标.png[组装区-未选-二栏-车轮图标]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-未选-二栏底版.png",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-未选-二栏底版.png[组装区-未选-二栏底版]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-选中-三栏-车壳.png",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-选中-三栏-车壳.png[组装区-选中-三栏-车壳]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-选中-三栏-车轮.png",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-选中-三栏-车轮.png[组装区-选中-三栏-车轮]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-选中-三栏-配件.png",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-选中-三栏-配件.png[组装区-选中-三栏-配件]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-选中-二栏-车壳.png",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-选中-二栏-车壳.png[组装区-选中-二栏-车壳]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-选中-二栏-车壳图标.png",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-选中-二栏-车壳图标.png[组装区-选中-二栏-车壳图标]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-选中-二栏-车轮.png",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-选中-二栏-车轮.png[组装区-选中-二栏-车轮]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-选中-二栏-车轮图标.png",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-选中-二栏-车轮图标.png[组装区-选中-二栏-车轮图标]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-选中-二栏底版.png",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-选中-二栏底版.png[组装区-选中-二栏底版]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-金币栏.png",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-金币栏.png[组装区-金币栏]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-锁.png",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-锁.png[组装区-锁]",
                    };
                    /// <summary>
                    /// Holds the 24 bracketed entries of all, so sprites[i] equals all[2 * i + 1]
                    /// and all[2 * i] is the bare path of the same file. Example: sprites[2] is the
                    /// 组装区-ui.png entry ending in [组装区-UI], which sits at all[5], right after its
                    /// bare path at all[4]. The sprite name has upper-case UI while the file name
                    /// has lower-case ui, so the bracketed part must be copied as written rather
                    /// than built from the file name. The first entry has a space after 组装区-, and
                    /// that space must be kept.
                    /// </summary>
                    public static readonly string[] sprites = new string[]
                    {
                        "vehicleworld/ui/diyworkspace/assemble/组装区- 选中-控制面板.png[组装区- 选中-控制面板]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-ui 1.png[组装区-UI 1]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-ui.png[组装区-UI]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-ui选中.png[组装区-UI选中]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-ui遮罩 1.png[组装区-UI遮罩 1]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-ui遮罩.png[组装区-UI遮罩]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-未选-三栏-车壳.png[组装区-未选-三栏-车壳]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-未选-三栏-车轮.png[组装区-未选-三栏-车轮]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-未选-三栏-配件.png[组装区-未选-三栏-配件]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-未选-二栏-车壳.png[组装区-未选-二栏-车壳]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-未选-二栏-车壳图标.png[组装区-未选-二栏-车壳图标]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-未选-二栏-车轮.png[组装区-未选-二栏-车轮]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-未选-二栏-车轮图标.png[组装区-未选-二栏-车轮图标]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-未选-二栏底版.png[组装区-未选-二栏底版]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-选中-三栏-车壳.png[组装区-选中-三栏-车壳]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-选中-三栏-车轮.png[组装区-选中-三栏-车轮]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-选中-三栏-配件.png[组装区-选中-三栏-配件]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-选中-二栏-车壳.png[组装区-选中-二栏-车壳]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-选中-二栏-车壳图标.png[组装区-选中-二栏-车壳图标]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-选中-二栏-车轮.png[组装区-选中-二栏-车轮]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-选中-二栏-车轮图标.png[组装区-选中-二栏-车轮图标]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-选中-二栏底版.png[组装区-选中-二栏底版]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-金币栏.png[组装区-金币栏]",
                        "vehicleworld/ui/diyworkspace/assemble/组装区-锁.png[组装区-锁]",
                    };
                }
                /// <summary>
                /// Seven brush images, brush01 to brush07. Each has a path constant and a _sprite
                /// constant. The bracketed name starts with an upper-case B although the file name
                /// is lower-case.
                /// </summary>
                public static class brush
                {
                    /// <summary>
                    /// Bare path of brush01.png, the same string as all[0], so editing this
                    /// constant means editing that array entry too.
                    /// </summary>
                    public const string brush01_png = "vehicleworld/ui/diyworkspace/brush/brush01.png";
                    /// <summary>
                    /// Path plus [Brush01], the same string as all[1] and sprites[0]. String
                    /// equality in C# is case-sensitive by default, so Brush01 and brush01 are
                    /// different keys.
                    /// </summary>
                    public const string brush01_png_sprite = "vehicleworld/ui/diyworkspace/brush/brush01.png[Brush01]";
                    public const string brush02_png = "vehicleworld/ui/diyworkspace/brush/brush02.png";
                    public const string brush02_png_sprite = "vehicleworld/ui/diyworkspace/brush/brush02.png[Brush02]";
                    public const string brush03_png = "vehicleworld/ui/diyworkspace/brush/brush03.png";
                    public const string brush03_png_sprite = "vehicleworld/ui/diyworkspace/brush/brush03.png[Brush03]";
                    public const string brush04_png = "vehicleworld/ui/diyworkspace/brush/brush04.png";
                    public const string brush04_png_sprite = "vehicleworld/ui/diyworkspace/brush/brush04.png[Brush04]";
                    public const string brush05_png = "vehicleworld/ui/diyworkspace/brush/brush05.png";
                    public const string brush05_png_sprite = "vehicleworld/ui/diyworkspace/brush/brush05.png[Brush05]";
                    public const string brush06_png = "vehicleworld/ui/diyworkspace/brush/brush06.png";
                    public const string brush06_png_sprite = "vehicleworld/ui/diyworkspace/brush/brush06.png[Brush06]";
                    /// <summary>
                    /// Last brush pair, held at all[12], all[13] and sprites[6]. A new brush08
                    /// would go after it, at all[14], all[15] and sprites[7], to keep the indexes
                    /// of all three in step.
                    /// </summary>
                    public const string brush07_png = "vehicleworld/ui/diyworkspace/brush/brush07.png";
                    public const string brush07_png_sprite = "vehicleworld/ui/diyworkspace/brush/brush07.png[Brush07]";
                    /// <summary>
                    /// Fourteen entries, two per brush in the order of the constants above: even
                    /// indexes hold bare paths and odd indexes hold bracketed forms. static
                    /// readonly stops the field from being pointed at another array, but any caller
                    /// can still overwrite the array's elements, and every reader would see such a
                    /// write.
                    /// </summary>
                    public static readonly string[] all = new string[]
                    {
                        "vehicleworld/ui/diyworkspace/brush/brush01.png",
                        "vehicleworld/ui/diyworkspace/brush/brush01.png[Brush01]",
                        "vehicleworld/ui/diyworkspace/brush/brush02.png",
                        "vehicleworld/ui/diyworkspace/brush/brush02.png[Brush02]",
                        "vehicleworld/ui/diyworkspace/brush/brush03.png",
                        "vehicleworld/ui/diyworkspace/brush/brush03.png[Brush03]",
                        "vehicleworld/ui/diyworkspace/brush/brush04.png",
                        "vehicleworld/ui/diyworkspace/brush/brush04.png[Brush04]",
                        "vehicleworld/ui/diyworkspace/brush/brush05.png",
                        "vehicleworld/ui/diyworkspace/brush/brush05.png[Brush05]",
                        "vehicleworld/ui/diyworkspace/brush/brush06.png",
                        "vehicleworld/ui/diyworkspace/brush/brush06.png[Brush06]",
                        "vehicleworld/ui/diyworkspace/brush/brush07.png",
                        "vehicleworld/ui/diyworkspace/brush/brush07.png[Brush07]",
                    };
                    /// <summary>
                    /// Seven bracketed entries, one per brush, with sprites[i] equal to all[2 * i +
                    /// 1]. For example, sprites[3] is brush04.png[Brush04], the same string as
                    /// all[7].
                    /// </summary>
                    public static readonly string[] sprites = new string[]
                    {
                        "vehicleworld/ui/diyworkspace/brush/brush01.png[Brush01]",
                        "vehicleworld/ui/diyworkspace/brush/brush02.png[Brush02]",
                        "vehicleworld/ui/diyworkspace/brush/brush03.png[Brush03]",
                        "vehicleworld/ui/diyworkspace/brush/brush04.png[Brush04]",
                        "vehicleworld/ui/diyworkspace/brush/brush05.png[Brush05]",
                        "vehicleworld/ui/diyworkspace/brush/brush06.png[Brush06]",
                        "vehicleworld/ui/diyworkspace/brush/brush07.png[Brush07]",
                    };
                }
                /// <summary>
                /// Seventeen images in this folder: eight locked variants, two unlocked variants,
                /// one standalone image and six images sharing the 车型选择界面- prefix. Each image has a
                /// bare path constant and a _sprite constant, and all and sprites list them in the
                /// same order.
                /// </summary>
                public static class choicevehicle
                {
                    /// <summary>
                    /// First locked entry. Its bracketed name starts with upper-case Locked while
                    /// the file name starts with lower-case locked, and every locked and unlocked
                    /// entry in this class shares that difference.
                    /// </summary>
                    public const string locked_da_ka_che_png = "vehicleworld/ui/diyworkspace/choicevehicle/locked大卡车.png";
                    public const string locked_da_ka_che_png_sprite = "vehicleworld/ui/diyworkspace/choicevehicle/locked大卡车.png[Locked大卡车]";
                    public const string locked_gong_cheng_che_png = "vehicleworld/ui/diyworkspace/choicevehicle/locked工程车.png";
                    public const string locked_gong_cheng_che_png_sprite = "vehicleworld/ui/diyworkspace/choicevehicle/locked工程车.png[Locked工程车]";
                    public const string locked_ba_shi_che_png = "vehicleworld/ui/diyworkspace/choicevehicle/locked巴士车.png";
                    public const string locked_ba_shi_che_png_sprite = "vehicleworld/ui/diyworkspace/choicevehicle/locked巴士车.png[Locked巴士车]";
                    public const string locked_huo_che_tou_png = "vehicleworld/ui/diyworkspace/choicevehicle/locked火车头.png";
                    public const string locked_huo_che_tou_png_sprite = "vehicleworld/ui/diyworkspace/choicevehicle/locked火车头.png[Locked火车头]";
                    public const string locked_tu_tu_che_png = "vehicleworld/ui/diyworkspace/choicevehicle/locked突突车.png";
                    public const string locked_tu_tu_che_png_sprite = "vehicleworld/ui/diyworkspace/choicevehicle/locked突突车.png[Locked突突车]";
                    public const string locked_sai_che_png = "vehicleworld/ui/diyworkspace/choicevehicle/locked赛车.png";
                    public const string locked_sai_che_png_sprite = "vehicleworld/ui/diyworkspace/choicevehicle/locked赛车.png[Locked赛车]";
                    public const string locked_yue_ye_che_png = "vehicleworld/ui/diyworkspace/choicevehicle/locked越野车.png";
                    public const string locked_yue_ye_che_png_sprite = "vehicleworld/ui/diyworkspace/choicevehicle/locked越野车.png[Locked越野车]";
                    public const string locked_mian_bao_che_png = "vehicleworld/ui/diyworkspace/choicevehicle/locked面包车.png";
                    public const string locked_mian_bao_che_png_sprite = "vehicleworld/ui/diyworkspace/choicevehicle/locked面包车.png[Locked面包车]";
                    /// <summary>
                    /// Of the locked vehicles, only 大卡车 has an unlocked constant, and 小汽车 appears
                    /// only as unlocked, so locked and unlocked keys do not pair up one to one.
                    /// Building an unlocked key by swapping the prefix of a locked key yields a
                    /// string not defined here for the other seven.
                    /// </summary>
                    public const string unlocked_da_ka_che_png = "vehicleworld/ui/diyworkspace/choicevehicle/unlocked大卡车.png";
                    public const string unlocked_da_ka_che_png_sprite = "vehicleworld/ui/diyworkspace/choicevehicle/unlocked大卡车.png[Unlocked大卡车]";
                    public const string unlocked_xiao_qi_che_png = "vehicleworld/ui/diyworkspace/choicevehicle/unlocked小汽车.png";
                    public const string unlocked_xiao_qi_che_png_sprite = "vehicleworld/ui/diyworkspace/choicevehicle/unlocked小汽车.png[Unlocked小汽车]";
                    /// <summary>
                    /// From here on, file names start with a Chinese character rather than a Latin
                    /// letter. Their bracketed names equal the file name without .png, with no
                    /// change of case.
                    /// </summary>
                    public const string _bei_jing_guo_du_png = "vehicleworld/ui/diyworkspace/choicevehicle/背景过渡.png";
                    public const string _bei_jing_guo_du_png_sprite = "vehicleworld/ui/diyworkspace/choicevehicle/背景过渡.png[背景过渡]";
                    /// <summary>
                    /// The six 车型选择界面- images share one prefix in both the path and the bracketed
                    /// name. The hyphen inside the name is part of the key and must be kept.
                    /// </summary>
                    public const string _che_xing_xuan_ze_jie_mian__wei_xuan_zhong_png = "vehicleworld/ui/diyworkspace/choicevehicle/车型选择界面-未选中.png";
                    public const string _che_xing_xuan_ze_jie_mian__wei_xuan_zhong_png_sprite = "vehicleworld/ui/diyworkspace/choicevehicle/车型选择界面-未选中.png[车型选择界面-未选中]";
                    public const string _che_xing_xuan_ze_jie_mian__dian_png = "vehicleworld/ui/diyworkspace/choicevehicle/车型选择界面-点.png";
                    public const string _che_xing_xuan_ze_jie_mian__dian_png_sprite = "vehicleworld/ui/diyworkspace/choicevehicle/车型选择界面-点.png[车型选择界面-点]";
                    public const string _che_xing_xuan_ze_jie_mian__que_ren_an_niu_png = "vehicleworld/ui/diyworkspace/choicevehicle/车型选择界面-确认按钮.png";
                    public const string _che_xing_xuan_ze_jie_mian__que_ren_an_niu_png_sprite = "vehicleworld/ui/diyworkspace/choicevehicle/车型选择界面-确认按钮.png[车型选择界面-确认按钮]";
                    public const string _che_xing_xuan_ze_jie_mian__bei_jing_png = "vehicleworld/ui/diyworkspace/choicevehicle/车型选择界面-背景.png";
                    public const string _che_xing_xuan_ze_jie_mian__bei_jing_png_sprite = "vehicleworld/ui/diyworkspace/choicevehicle/车型选择界面-背景.png[车型选择界面-背景]";
                    public const string _che_xing_xuan_ze_jie_mian__xuan_zhong_png = "vehicleworld/ui/diyworkspace/choicevehicle/车型选择界面-选中.png";
                    public const string _che_xing_xuan_ze_jie_mian__xuan_zhong_png_sprite = "vehicleworld/ui/diyworkspace/choicevehicle/车型选择界面-选中.png[车型选择界面-选中]";
                    /// <summary>
                    /// Last pair of this class, held at all[32], all[33] and sprites[16].
                    /// </summary>
                    public const string _che_xing_xuan_ze_jie_mian__suo_png = "vehicleworld/ui/diyworkspace/choicevehicle/车型选择界面-锁.png";
                    public const string _che_xing_xuan_ze_jie_mian__suo_png_sprite = "vehicleworld/ui/diyworkspace/choicevehicle/车型选择界面-锁.png[车型选择界面-锁]";
                    /// <summary>
                    /// Thirty-four entries: each of the 17 images gives a bare path followed by its
                    /// bracketed form, in the order of the constants. Example: 背景过渡 is the eleventh
                    /// image, so its bare path is all[20] and its bracketed form is all[21].
                    /// </summary>
                    public static readonly string[] all = new string[]
                    {
                        "vehicleworld/ui/diyworkspace/choicevehicle/locked大卡车.png",
                        "vehicleworld/ui/diyworkspace/choicevehicle/locked大卡车.png[Locked大卡车]",
                        "vehicleworld/ui/diyworkspace/choicevehicle/locked工程车.png",
                        "vehicleworld/ui/diyworkspace/choicevehicle/locked工程车.png[Locked工程车]",
                        "vehicleworld/ui/diyworkspace/choicevehicle/locked巴士车.png",
                        "vehicleworld/ui/diyworkspace/choicevehicle/locked巴士车.png[Locked巴士车]",
                        "vehicleworld/ui/diyworkspace/choicevehicle/locked火车头.png",
                        "vehicleworld/ui/diyworkspace/choicevehicle/locked火车头.png[Locked火车头]",
                        "vehicleworld/ui/diyworkspace/choicevehicle/locked突突车.png",
                        "vehicleworld/ui/diyworkspace/choicevehicle/locked突突车.png[Locked突突车]",
                        "vehicleworld/ui/diyworkspace/choicevehicle/locked赛车.png",
                        "vehicleworld/ui/diyworkspace/choicevehicle/locked赛车.png[Locked赛车]",
                        "vehicleworld/ui/diyworkspace/choicevehicle/locked越野车.png",
                        "vehicleworld/ui/diyworkspace/choicevehicle/locked越野车.png[Locked越野车]",
                        "vehicleworld/ui/diyworkspace/choicevehicle/locked面包车.png",
                        "vehicleworld/ui/diyworkspace/choicevehicle/locked面包车.png[Locked面包车]",
                        "vehicleworld/ui/diyworkspace/choicevehicle/unlocked大卡车.png",
                        "vehicleworld/ui/diyworkspace/choicevehicle/unlocked大卡车.png[Unlocked大卡车]",
                        "vehicleworld/ui/diyworkspace/choicevehicle/unlocked小汽车.png",
                        "vehicleworld/ui/diyworkspace/choicevehicle/unlocked小汽车.png[Unlocked小汽车]",
                        "vehicleworld/ui/diyworkspace/choicevehicle/背景过渡.png",
                        "vehicleworld/ui/diyworkspace/choicevehicle/背景过渡.png[背景过渡]",
                        "vehicleworld/ui/diyworkspace/choicevehicle/车型选择界面-未选中.png",
                        "vehicleworld/ui/diyworkspace/choicevehicle/车型选择界面-未选中.png[车型选择界面-未选中]",
                        "vehicleworld/ui/diyworkspace/choicevehicle/车型选择界面-点.png",
                        "vehicleworld/ui/diyworkspace/choicevehicle/车型选择界面-点.png[车型选择界面-点]",
                        "vehicleworld/ui/diyworkspace/choicevehicle/车型选择界面-确认按钮.png",
                        "vehicleworld/ui/diyworkspace/choicevehicle/车型选择界面-确认按钮.png[车型选择界面-确认按钮]",
                        "vehicleworld/ui/diyworkspace/choicevehicle/车型选择界面-背景.png",
                        "vehicleworld/ui/diyworkspace/choicevehicle/车型选择界面-背景.png[车型选择界面-背景]",
                        "vehicleworld/ui/diyworkspace/choicevehicle/车型选择界面-选中.png",
                        "vehicleworld/ui/diyworkspace/choicevehicle/车型选择界面-选中.png[车型选择界面-选中]",
                        "vehicleworld/ui/diyworkspace/choicevehicle/车型选择界面-锁.png",
                        "vehicleworld/ui/diyworkspace/choicevehicle/车型选择界面-锁.png[车型选择界面-锁]",
                    };
                    /// <summary>
                    /// Seventeen bracketed entries in the same order, so sprites[10] is the 背景过渡
                    /// key, and sprites[i] equals all[2 * i + 1] for each i in this class.
                    /// </summary>
                    public static readonly string[] sprites = new string[]
                    {
                        "vehicleworld/ui/diyworkspace/choicevehicle/locked大卡车.png[Locked大卡车]",
                        "vehicleworld/ui/diyworkspace/choicevehicle/locked工程车.png[Locked工程车]",
                        "vehicleworld/ui/diyworkspace/choicevehicle/locked巴士车.png[Locked巴士车]",
                        "vehicleworld/ui/diyworkspace/choicevehicle/locked火车头.png[Locked火车头]",
                        "vehicleworld/ui/diyworkspace/choicevehicle/locked突突车.png[Locked突突车]",
                        "vehicleworld/ui/diyworkspace/choicevehicle/locked赛车.png[Locked赛车]",
                        "vehicleworld/ui/diyworkspace/choicevehicle/locked越野车.png[Locked越野车]",
                        "vehicleworld/ui/diyworkspace/choicevehicle/locked面包车.png[Locked面包车]",
                        "vehicleworld/ui/diyworkspace/choicevehicle/unlocked大卡车.png[Unlocked大卡车]",
                        "vehicleworld/ui/diyworkspace/choicevehicle/unlocked小汽车.png[Unlocked小汽车]",
                        "vehicleworld/ui/diyworkspace/choicevehicle/背景过渡.png[背景过渡]",
                        "vehicleworld/ui/diyworkspace/choicevehicle/车型选择界面-未选中.png[车型选择界面-未选中]",
                        "vehicleworld/ui/diyworkspace/choicevehicle/车型选择界面-点.png[车型选择界面-点]",
                        "vehicleworld/ui/diyworkspace/choicevehicle/车型选择界面-确认按钮.png[车型选择界面-确认按钮]",
                        "vehicleworld/ui/diyworkspace/choicevehicle/车型选择界面-背景.png[车型选择界面-背景]",
                        "vehicleworld/ui/diyworkspace/choicevehicle/车型选择界面-选中.png[车型选择界面-选中]",
                        "vehicleworld/ui/diyworkspace/choicevehicle/车型选择界面-锁.png[车型选择界面-锁]",
                    };
                }
                /// <summary>
                /// Four images in the common folder. 装饰区-金币栏 and 装饰区-锁 here are different files
                /// from 组装区-金币栏 and 组装区-锁 in assemble, so their keys are distinct strings even
                /// though the names look alike.
                /// </summary>
                public static class common
                {
                    /// <summary>
                    /// Bare path of 下一步.png, equal to all[0]. Its _sprite partner is all[1] and
                    /// sprites[0].
                    /// </summary>
                    public const string _xia_yi_bu_png = "vehicleworld/ui/diyworkspace/common/下一步.png";
                    public const string _xia_yi_bu_png_sprite = "vehicleworld/ui/diyworkspace/common/下一步.png[下一步]";
                    public const string _zhuang_shi_qu__jin_bi_lan_png = "vehicleworld/ui/diyworkspace/common/装饰区-金币栏.png";
                    public const string _zhuang_shi_qu__jin_bi_lan_png_sprite = "vehicleworld/ui/diyworkspace/common/装饰区-金币栏.png[装饰区-金币栏]";
                    /// <summary>
                    /// Points at the 装饰区- lock image in common. Using assemble's 组装区-锁 key in its
                    /// place would select a different file from a different folder.
                    /// </summary>
                    public const string _zhuang_shi_qu__suo_png = "vehicleworld/ui/diyworkspace/common/装饰区-锁.png";
                    public const string _zhuang_shi_qu__suo_png_sprite = "vehicleworld/ui/diyworkspace/common/装饰区-锁.png[装饰区-锁]";
                    /// <summary>
                    /// Last image in common, held at all[6], all[7] and sprites[3].
                    /// </summary>
                    public const string _jin_bi_png = "vehicleworld/ui/diyworkspace/common/金币.png";
                    public const string _jin_bi_png_sprite = "vehicleworld/ui/diyworkspace/common/金币.png[金币]";
                    /// <summary>
                    /// Eight entries: a path and then its bracketed form for each of the four
                    /// images, in constant order.
                    /// </summary>
                    public static readonly string[] all = new string[]
                    {
                        "vehicleworld/ui/diyworkspace/common/下一步.png",
                        "vehicleworld/ui/diyworkspace/common/下一步.png[下一步]",
                        "vehicleworld/ui/diyworkspace/common/装饰区-金币栏.png",
                        "vehicleworld/ui/diyworkspace/common/装饰区-金币栏.png[装饰区-金币栏]",
                        "vehicleworld/ui/diyworkspace/common/装饰区-锁.png",
                        "vehicleworld/ui/diyworkspace/common/装饰区-锁.png[装饰区-锁]",
                        "vehicleworld/ui/diyworkspace/common/金币.png",
                        "vehicleworld/ui/diyworkspace/common/金币.png[金币]",
                    };
                    /// <summary>
                    /// Four bracketed entries with sprites[i] equal to all[2 * i + 1]. For example,
                    /// sprites[1] is the 装饰区-金币栏 key held at all[3].
                    /// </summary>
                    public static readonly string[] sprites = new string[]
                    {
                        "vehicleworld/ui/diyworkspace/common/下一步.png[下一步]",
                        "vehicleworld/ui/diyworkspace/common/装饰区-金币栏.png[装饰区-金币栏]",
                        "vehicleworld/ui/diyworkspace/common/装饰区-锁.png[装饰区-锁]",
                        "vehicleworld/ui/diyworkspace/common/金币.png[金币]",
                    };
                }
                /// <summary>
                /// Ten decal images, decal01 to decal10. The two-digit numbers keep decal10 after
                /// decal09 when compared as text. As with brush, the bracketed name capitalises the
                /// first letter.
                /// </summary>
                public static class decal
                {
                    /// <summary>
                    /// Bare path equal to all[0]. Its partner decal01_png_sprite is all[1] and
                    /// sprites[0].
                    /// </summary>
                    public const string decal01_png = "vehicleworld/ui/diyworkspace/decal/decal01.png";
                    public const string decal01_png_sprite = "vehicleworld/ui/diyworkspace/decal/decal01.png[Decal01]";
                    public const string decal02_png = "vehicleworld/ui/diyworkspace/decal/decal02.png";
                    public const string decal02_png_sprite = "vehicleworld/ui/diyworkspace/decal/decal02.png[Decal02]";
                    public const string decal03_png = "vehicleworld/ui/diyworkspace/decal/decal03.png";
                    public const string decal03_png_sprite = "vehicleworld/ui/diyworkspace/decal/decal03.png[Decal03]";
                    public const string decal04_png = "vehicleworld/ui/diyworkspace/decal/decal04.png";
                    public const string decal04_png_sprite = "vehicleworld/ui/diyworkspace/decal/decal04.png[Decal04]";
                    public const string decal05_png = "vehicleworld/ui/diyworkspace/decal/decal05.png";
                    public const string decal05_png_sprite = "vehicleworld/ui/diyworkspace/decal/decal05.png[Decal05]";
                    public const string decal06_png = "vehicleworld/ui/diyworkspace/decal/decal06.png";
                    public const string decal06_png_sprite = "vehicleworld/ui/diyworkspace/decal/decal06.png[Decal06]";
                    public const string decal07_png = "vehicleworld/ui/diyworkspace/decal/decal07.png";
                    public const string decal07_png_sprite = "vehicleworld/ui/diyworkspace/decal/decal07.png[Decal07]";
                    public const string decal08_png = "vehicleworld/ui/diyworkspace/decal/decal08.png";
                    public const string decal08_png_sprite = "vehicleworld/ui/diyworkspace/decal/decal08.png[Decal08]";
                    public const string decal09_png = "vehicleworld/ui/diyworkspace/decal/decal09.png";
                    public const string decal09_png_sprite = "vehicleworld/ui/diyworkspace/decal/decal09.png[Decal09]";
                    /// <summary>
                    /// decal10 is the tenth image, so it sits at all[18], all[19] and sprites[9].
                    /// In this class, a sprites index is one less than the number in the name.
                    /// </summary>
                    public const string decal10_png = "vehicleworld/ui/diyworkspace/decal/decal10.png";
                    public const string decal10_png_sprite = "vehicleworld/ui/diyworkspace/decal/decal10.png[Decal10]";
                    /// <summary>
                    /// Twenty entries, two per decal in constant order, so its length is twice that
                    /// of sprites: 20 against 10.
                    /// </summary>
                    public static readonly string[] all = new string[]
                    {
                        "vehicleworld/ui/diyworkspace/decal/decal01.png",
                        "vehicleworld/ui/diyworkspace/decal/decal01.png[Decal01]",
                        "vehicleworld/ui/diyworkspace/decal/decal02.png",
                        "vehicleworld/ui/diyworkspace/decal/decal02.png[Decal02]",
                        "vehicleworld/ui/diyworkspace/decal/decal03.png",
                        "vehicleworld/ui/diyworkspace/decal/decal03.png[Decal03]",
                        "vehicleworld/ui/diyworkspace/decal/decal04.png",
                        "vehicleworld/ui/diyworkspace/decal/decal04.png[Decal04]",
                        "vehicleworld/ui/diyworkspace/decal/decal05.png",
                        "vehicleworld/ui/diyworkspace/decal/decal05.png[Decal05]",
                        "vehicleworld/ui/diyworkspace/decal/decal06.png",
                        "vehicleworld/ui/diyworkspace/decal/decal06.png[Decal06]",
                        "vehicleworld/ui/diyworkspace/decal/decal07.png",
                        "vehicleworld/ui/diyworkspace/decal/decal07.png[Decal07]",
                        "vehicleworld/ui/diyworkspace/decal/decal08.png",
                        "vehicleworld/ui/diyworkspace/decal/decal08.png[Decal08]",
                        "vehicleworld/ui/diyworkspace/decal/decal09.png",
                        "vehicleworld/ui/diyworkspace/decal/decal09.png[Decal09]",
                        "vehicleworld/ui/diyworkspace/decal/decal10.png",
                        "vehicleworld/ui/diyworkspace/decal/decal10.png[Decal10]",
                    };
                    /// <summary>
                    /// Ten bracketed entries. Example: sprites[4] is decal05.png[Decal05], the same
                    /// string as all[9].
                    /// </summary>
                    public static readonly string[] sprites = new string[]
                    {
                        "vehicleworld/ui/diyworkspace/decal/decal01.png[Decal01]",
                        "vehicleworld/ui/diyworkspace/decal/decal02.png[Decal02]",
                        "vehicleworld/ui/diyworkspace/decal/decal03.png[Decal03]",
                        "vehicleworld/ui/diyworkspace/decal/decal04.png[Decal04]",
                        "vehicleworld/ui/diyworkspace/decal/decal05.png[Decal05]",
                        "vehicleworld/ui/diyworkspace/decal/decal06.png[Decal06]",
                        "vehicleworld/ui/diyworkspace/decal/decal07.png[Decal07]",
                        "vehicleworld/ui/diyworkspace/decal/decal08.png[Decal08]",
                        "vehicleworld/ui/diyworkspace/decal/decal09.png[Decal09]",
                        "vehicleworld/ui/diyworkspace/decal/decal10.png[Decal10]",
                    };
                }
                /// <summary>
                /// One image whose file name has a space before .png. The class holds its two keys
                /// and an all array of length two.
                /// </summary>
                public static class display
                {
                    /// <summary>
                    /// The space before .png is part of the path. Trimming or normalising
                    /// whitespace would give a different string that no longer equals this key.
                    /// </summary>
                    public const string _kai_che_an_niu__png = "vehicleworld/ui/diyworkspace/display/开车按钮 .png";
                    /// <summary>
                    /// The bracketed name also ends with a space before the closing bracket, so
                    /// this sprite name is not the same string as 开车按钮 alone.
                    /// </summary>
                    public const string _kai_che_an_niu__png_sprite = "vehicleworld/ui/diyworkspace/display/开车按钮 .png[开车按钮 ]";
                    /// <summary>
                    /// Two entries: the bare path at index 0 and the bracketed form at index 1. In
                    /// this class, the bracketed key is reached through the constant above or
                    /// through all[1].
                    /// </summary>
                    public static readonly string[] all = new string[]
                    {
                        "vehicleworld/ui/diyworkspace/display/开车按钮 .png",
                        "vehicleworld/ui/diyworkspace/display/开车按钮 .png[开车按钮 ]",
                    };
                }
                /// <summary>
                /// Three stamp images numbered 01, 06 and 07, so the number in a name does not give
                /// its position in the arrays.
                /// </summary>
                public static class stamp
                {
                    /// <summary>
                    /// Bare path of stamp01, equal to all[0]. Its sprite key is all[1] and
                    /// sprites[0].
                    /// </summary>
                    public const string stamp01_png = "vehicleworld/ui/diyworkspace/stamp/stamp01.png";
                    public const string stamp01_png_sprite = "vehicleworld/ui/diyworkspace/stamp/stamp01.png[Stamp01]";
                    /// <summary>
                    /// stamp06 is the second image, at all[2], all[3] and sprites[1], not at index
                    /// 5 as its number might suggest.
                    /// </summary>
                    public const string stamp06_png = "vehicleworld/ui/diyworkspace/stamp/stamp06.png";
                    public const string stamp06_png_sprite = "vehicleworld/ui/diyworkspace/stamp/stamp06.png[Stamp06]";
                    /// <summary>
                    /// stamp07 is the third image, at all[4], all[5] and sprites[2].
                    /// </summary>
                    public const string stamp07_png = "vehicleworld/ui/diyworkspace/stamp/stamp07.png";
                    public const string stamp07_png_sprite = "vehicleworld/ui/diyworkspace/stamp/stamp07.png[Stamp07]";
                    /// <summary>
                    /// Six entries: a path and then its bracketed form for each of the three
                    /// stamps.
                    /// </summary>
                    public static readonly string[] all = new string[]
                    {
                        "vehicleworld/ui/diyworkspace/stamp/stamp01.png",
                        "vehicleworld/ui/diyworkspace/stamp/stamp01.png[Stamp01]",
                        "vehicleworld/ui/diyworkspace/stamp/stamp06.png",
                        "vehicleworld/ui/diyworkspace/stamp/stamp06.png[Stamp06]",
                        "vehicleworld/ui/diyworkspace/stamp/stamp07.png",
                        "vehicleworld/ui/diyworkspace/stamp/stamp07.png[Stamp07]",
                    };
                    /// <summary>
                    /// Three bracketed entries with sprites[i] equal to all[2 * i + 1]. For
                    /// example, sprites[2] is stamp07.png[Stamp07], held at all[5].
                    /// </summary>
                    public static readonly string[] sprites = new string[]
                    {
                        "vehicleworld/ui/diyworkspace/stamp/stamp01.png[Stamp01]",
                        "vehicleworld/ui/diyworkspace/stamp/stamp06.png[Stamp06]",
                        "vehicleworld/ui/diyworkspace/stamp/stamp07.png[Stamp07]",
                    };
                }
                public static partial class tool
                {
                    /// <summary>
                    /// tool is partial, and this part declares only constants: five path and sprite
                    /// pairs for tool01 to tool05.
                    /// </summary>
                    public const string tool01_png = "vehicleworld/ui/diyworkspace/tool/tool01.png";
                    /// <summary>
                    /// Path plus [tool01], all lower-case, unlike the capitalised Brush01, Decal01
                    /// and Stamp01. A key built as Tool01 by analogy with those would not equal
                    /// this string.
                    /// </summary>
                    public const string tool01_png_sprite = "vehicleworld/ui/diyworkspace/tool/tool01.png[tool01]";
                    public const string tool02_png = "vehicleworld/ui/diyworkspace/tool/tool02.png";
                    public const string tool02_png_sprite = "vehicleworld/ui/diyworkspace/tool/tool02.png[tool02]";
                    public const string tool03_png = "vehicleworld/ui/diyworkspace/tool/tool03.png";
                    public const string tool03_png_sprite = "vehicleworld/ui/diyworkspace/tool/tool03.png[tool03]";
                    public const string tool04_png = "vehicleworld/ui/diyworkspace/tool/tool04.png";
                    public const string tool04_png_sprite = "vehicleworld/ui/diyworkspace/tool/tool04.png[tool04]";
                    public const string tool05_png = "vehicleworld/ui/diyworkspace/tool/tool05.png";
                    /// <summary>
                    /// Last tool pair. tool05 has the same path-plus-lower-case-bracket shape as
                    /// the four before it.
                    /// </summary>
                    public const string tool05_png_sprite = "vehicleworld/ui/diyworkspace/tool/tool05.png[tool05]";
                }
            }
        }
    }
}
