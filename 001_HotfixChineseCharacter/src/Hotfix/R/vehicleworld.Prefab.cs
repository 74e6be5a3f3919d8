/*
 * Maps prefab asset paths under vehicleworld/prefab onto nested static classes whose nesting
 * follows the directory tree, so a path is reached as, for example,
 * prefab.garage.garageblock_prefab. Each file is a const string holding its full relative path
 * with forward slashes, and most directories also carry an `all` array of the same strings.
 * Nothing here loads, checks or builds paths; callers pass the strings to their own loader, and a
 * string that no longer matches an asset fails only there. A directory's `all` lists only its own
 * files, never those of nested classes, and several classes are partial, so other parts may add
 * members.
 */
namespace Hotfix.R
{
    public static partial class vehicleworld
    {
        /// <summary>
        /// vehicleworld/prefab 目录下的所有资源
        /// </summary>
        public static partial class prefab
        {
            /// <summary>
            /// diyworkshop 目录下的所有资源
            /// </summary>
            public static partial class diyworkshop
            {
                /// <summary>
                /// decoration 目录下的所有资源
                /// </summary>
                public static partial class decoration
                {
                    /// <summary>
                    /// decoration 目录下的所有资源路径
                    /// </summary>
                    public static readonly string[] all = new string[]
                    {
                        "vehicleworld/prefab/diyworkshop/decoration/diydecorationarea.prefab"
                        ,"vehicleworld/prefab/diyworkshop/decoration/diydecorationbrush.prefab"
                        ,"vehicleworld/prefab/diyworkshop/decoration/diydecorationdecal.prefab"
                        ,"vehicleworld/prefab/diyworkshop/decoration/diydecorationitem.prefab"
                        ,"vehicleworld/prefab/diyworkshop/decoration/diydecorationitembase.prefab"
                        ,"vehicleworld/prefab/diyworkshop/decoration/diydecorationitembox.prefab"
                        ,"vehicleworld/prefab/diyworkshop/decoration/diydecorationspray.prefab"
                        ,"vehicleworld/prefab/diyworkshop/decoration/diydecorationstamp.prefab"
                        ,"vehicleworld/prefab/diyworkshop/decoration/diydecorationtools.prefab"
                        ,"vehicleworld/prefab/diyworkshop/decoration/diydecorationtypebtn.prefab"
                        ,"vehicleworld/prefab/diyworkshop/decoration/ui_wnd_diydecorationtoolbar.prefab"
                    };
                }
                /// <summary>
                /// Holds the two prefabs of diyworkshop/display. Constant names follow the file
                /// name with the dot turned into an underscore, but the second file has a non-ASCII
                /// name and its identifier does not spell that name, so find it by its path string
                /// rather than by guessing the identifier. `all` repeats both paths as separate
                /// literals in the same order as the constants; renaming a file means editing both
                /// places, because nothing ties the array to the constants. Being const, each path
                /// is copied into every compiled caller, so a changed value reaches callers only
                /// when they are rebuilt.
                /// </summary>
                public static class display
                {
                    /// <summary>
                    /// diydisplayarea.prefab 资源全路径
                    /// </summary>
                    public const string diydisplayarea_prefab = "vehicleworld/prefab/diyworkshop/display/diydisplayarea.prefab";
                    /// <summary>
                    /// 展示prefab.prefab 资源全路径
                    /// </summary>
                    public const string _zhan_shiprefab_prefab = "vehicleworld/prefab/diyworkshop/display/展示prefab.prefab";
                    /// <summary>
                    /// display 目录下的所有资源路径
                    /// </summary>
                    public static readonly string[] all = new string[]
                    {
                        "vehicleworld/prefab/diyworkshop/display/diydisplayarea.prefab"
                        ,"vehicleworld/prefab/diyworkshop/display/展示prefab.prefab"
                    };
                }
                /// <summary>
                /// Paths for the four prefabs in diyworkshop/ui, listed in `all` at indices 0 to 3
                /// in ordinal order: lock, price, ui_wnd_quickassembleoptions, ui_wnd_tooliteminfo.
                /// Another class named ui sits under map, so an import that brings both into scope
                /// makes the bare name ambiguous; qualify it as diyworkshop.ui. The `all` field is
                /// readonly only as a reference: any code may overwrite an element, and since one
                /// array instance is shared by every reader, such a write changes what all of them
                /// see for the rest of the process.
                /// </summary>
                public static class ui
                {
                    /// <summary>
                    /// lock.prefab 资源全路径
                    /// </summary>
                    public const string lock_prefab = "vehicleworld/prefab/diyworkshop/ui/lock.prefab";
                    /// <summary>
                    /// price.prefab 资源全路径
                    /// </summary>
                    public const string price_prefab = "vehicleworld/prefab/diyworkshop/ui/price.prefab";
                    /// <summary>
                    /// ui_wnd_quickassembleoptions.prefab 资源全路径
                    /// </summary>
                    public const string ui_wnd_quickassembleoptions_prefab = "vehicleworld/prefab/diyworkshop/ui/ui_wnd_quickassembleoptions.prefab";
                    /// <summary>
                    /// ui_wnd_tooliteminfo.prefab 资源全路径
                    /// </summary>
                    public const string ui_wnd_tooliteminfo_prefab = "vehicleworld/prefab/diyworkshop/ui/ui_wnd_tooliteminfo.prefab";
                    /// <summary>
                    /// ui 目录下的所有资源路径
                    /// </summary>
                    public static readonly string[] all = new string[]
                    {
                        "vehicleworld/prefab/diyworkshop/ui/lock.prefab"
                        ,"vehicleworld/prefab/diyworkshop/ui/price.prefab"
                        ,"vehicleworld/prefab/diyworkshop/ui/ui_wnd_quickassembleoptions.prefab"
                        ,"vehicleworld/prefab/diyworkshop/ui/ui_wnd_tooliteminfo.prefab"
                    };
                }
                /// <summary>
                /// Declares no members of its own; it only nests shell and tool, matching the
                /// subdirectories vehicleparts/shell and vehicleparts/tool. No combined `all`
                /// exists at this level, so code that wants every vehicle part must read shell.all
                /// and tool.all and join them itself, for 23 + 11 = 34 paths in total. Adding a
                /// subdirectory means adding another nested class here with its own constants and
                /// array; nothing in this code enumerates the nested classes.
                /// </summary>
                public static class vehicleparts
                {
                    /// <summary>
                    /// Paths for the 23 shell prefabs: ten car shells, a car unselected variant,
                    /// one base, ten truck shells and a truck unselected variant. `all` keeps
                    /// ordinal order, which places diycarshellunselected after diycarshell10 and
                    /// diyshellbase before the truck shells. Code that picks by index therefore
                    /// gets car shell n at index n − 1 and truck shell n at index 11 + n; for
                    /// diytruckshell03 that is 11 + 3 = 14, and diytruckshell10 lands at 21, with
                    /// 22 left for the truck unselected prefab. Inserting a file shifts these
                    /// indices, so index-based callers must be rechecked.
                    /// </summary>
                    public static class shell
                    {
                        /// <summary>
                        /// diycarshell01.prefab 资源全路径
                        /// </summary>
                        public const string diycarshell01_prefab = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell01.prefab";
                        /// <summary>
                        /// diycarshell02.prefab 资源全路径
                        /// </summary>
                        public const string diycarshell02_prefab = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell02.prefab";
                        /// <summary>
                        /// diycarshell03.prefab 资源全路径
                        /// </summary>
                        public const string diycarshell03_prefab = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell03.prefab";
                        /// <summary>
                        /// diycarshell04.prefab 资源全路径
                        /// </summary>
                        public const string diycarshell04_prefab = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell04.prefab";
                        /// <summary>
                        /// diycarshell05.prefab 资源全路径
                        /// </summary>
                        public const string diycarshell05_prefab = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell05.prefab";
                        /// <summary>
                        /// diycarshell06.prefab 资源全路径
                        /// </summary>
                        public const string diycarshell06_prefab = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell06.prefab";
                        /// <summary>
                        /// diycarshell07.prefab 资源全路径
                        /// </summary>
                        public const string diycarshell07_prefab = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell07.prefab";
                        /// <summary>
                        /// diycarshell08.prefab 资源全路径
                        /// </summary>
                        public const string diycarshell08_prefab = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell08.prefab";
                        /// <summary>
                        /// diycarshell09.prefab 资源全路径
                        /// </summary>
                        public const string diycarshell09_prefab = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell09.prefab";
                        /// <summary>
                        /// diycarshell10.prefab 资源全路径
                        /// </summary>
                        public const string diycarshell10_prefab = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell10.prefab";
                        /// <summary>
                        /// diycarshellunselected.prefab 资源全路径
                        /// </summary>
                        public const string diycarshellunselected_prefab = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshellunselected.prefab";
                        /// <summary>
                        /// diyshellbase.prefab 资源全路径
                        /// </summary>
                        public const string diyshellbase_prefab = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diyshellbase.prefab";
                        /// <summary>
                        /// diytruckshell01.prefab 资源全路径
                        /// </summary>
                        public const string diytruckshell01_prefab = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell01.prefab";
                        /// <summary>
                        /// diytruckshell02.prefab 资源全路径
                        /// </summary>
                        public const string diytruckshell02_prefab = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell02.prefab";
                        /// <summary>
                        /// diytruckshell03.prefab 资源全路径
                        /// </summary>
                        public const string diytruckshell03_prefab = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell03.prefab";
                        /// <summary>
                        /// diytruckshell04.prefab 资源全路径
                        /// </summary>
                        public const string diytruckshell04_prefab = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell04.prefab";
                        /// <summary>
                        /// diytruckshell05.prefab 资源全路径
                        /// </summary>
                        public const string diytruckshell05_prefab = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell05.prefab";
                        /// <summary>
                        /// diytruckshell06.prefab 资源全路径
                        /// </summary>
                        public const string diytruckshell06_prefab = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell06.prefab";
                        /// <summary>
                        /// diytruckshell07.prefab 资源全路径
                        /// </summary>
                        public const string diytruckshell07_prefab = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell07.prefab";
                        /// <summary>
                        /// diytruckshell08.prefab 资源全路径
                        /// </summary>
                        public const string diytruckshell08_prefab = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell08.prefab";
                        /// <summary>
                        /// diytruckshell09.prefab 资源全路径
                        /// </summary>
                        public const string diytruckshell09_prefab = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell09.prefab";
                        /// <summary>
                        /// diytruckshell10.prefab 资源全路径
                        /// </summary>
                        public const string diytruckshell10_prefab = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell10.prefab";
                        /// <summary>
                        /// diytruckshellunselected.prefab 资源全路径
                        /// </summary>
                        public const string diytruckshellunselected_prefab = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshellunselected.prefab";
                        /// <summary>
                        /// shell 目录下的所有资源路径
                        /// </summary>
                        public static readonly string[] all = new string[]
                        {
                            "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell01.prefab"
                            ,"vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell02.prefab"
                            ,"vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell03.prefab"
                            ,"vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell04.prefab"
                            ,"vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell05.prefab"
                            ,"vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell06.prefab"
                            ,"vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell07.prefab"
                            ,"vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell08.prefab"
                            ,"vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell09.prefab"
                            ,"vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell10.prefab"
                            ,"vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshellunselected.prefab"
                            ,"vehicleworld/prefab/diyworkshop/vehicleparts/shell/diyshellbase.prefab"
                            ,"vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell01.prefab"
                            ,"vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell02.prefab"
                            ,"vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell03.prefab"
                            ,"vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell04.prefab"
                            ,"vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell05.prefab"
                            ,"vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell06.prefab"
                            ,"vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell07.prefab"
                            ,"vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell08.prefab"
                            ,"vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell09.prefab"
                            ,"vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell10.prefab"
                            ,"vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshellunselected.prefab"
                        };
                    }
                    /// <summary>
                    /// Paths for the eleven tool prefabs: five diytool files, one base and five
                    /// uitool files, each with a matching entry in `all`. In ordinal order the
                    /// array runs diytool01–05 at indices 0–4, diytoolbase at 5 and uitool01–05 at
                    /// 6–10, so diytool and uitool files with the same number sit exactly six
                    /// entries apart; diytool03 is at 2 and uitool03 at 8. A caller that pairs the
                    /// two series by that offset depends on both series keeping five members and on
                    /// the base file sorting between them.
                    /// </summary>
                    public static class tool
                    {
                        /// <summary>
                        /// diytool01.prefab 资源全路径
                        /// </summary>
                        public const string diytool01_prefab = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/diytool01.prefab";
                        /// <summary>
                        /// diytool02.prefab 资源全路径
                        /// </summary>
                        public const string diytool02_prefab = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/diytool02.prefab";
                        /// <summary>
                        /// diytool03.prefab 资源全路径
                        /// </summary>
                        public const string diytool03_prefab = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/diytool03.prefab";
                        /// <summary>
                        /// diytool04.prefab 资源全路径
                        /// </summary>
                        public const string diytool04_prefab = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/diytool04.prefab";
                        /// <summary>
                        /// diytool05.prefab 资源全路径
                        /// </summary>
                        public const string diytool05_prefab = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/diytool05.prefab";
                        /// <summary>
                        /// diytoolbase.prefab 资源全路径
                        /// </summary>
                        public const string diytoolbase_prefab = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/diytoolbase.prefab";
                        /// <summary>
                        /// uitool01.prefab 资源全路径
                        /// </summary>
                        public const string uitool01_prefab = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/uitool01.prefab";
                        /// <summary>
                        /// uitool02.prefab 资源全路径
                        /// </summary>
                        public const string uitool02_prefab = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/uitool02.prefab";
                        /// <summary>
                        /// uitool03.prefab 资源全路径
                        /// </summary>
                        public const string uitool03_prefab = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/uitool03.prefab";
                        /// <summary>
                        /// uitool04.prefab 资源全路径
                        /// </summary>
                        public const string uitool04_prefab = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/uitool04.prefab";
                        /// <summary>
                        /// uitool05.prefab 资源全路径
                        /// </summary>
                        public const string uitool05_prefab = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/uitool05.prefab";
                        /// <summary>
                        /// tool 目录下的所有资源路径
                        /// </summary>
                        public static readonly string[] all = new string[]
                        {
                            "vehicleworld/prefab/diyworkshop/vehicleparts/tool/diytool01.prefab"
                            ,"vehicleworld/prefab/diyworkshop/vehicleparts/tool/diytool02.prefab"
                            ,"vehicleworld/prefab/diyworkshop/vehicleparts/tool/diytool03.prefab"
                            ,"vehicleworld/prefab/diyworkshop/vehicleparts/tool/diytool04.prefab"
                            ,"vehicleworld/prefab/diyworkshop/vehicleparts/tool/diytool05.prefab"
                            ,"vehicleworld/prefab/diyworkshop/vehicleparts/tool/diytoolbase.prefab"
                            ,"vehicleworld/prefab/diyworkshop/vehicleparts/tool/uitool01.prefab"
                            ,"vehicleworld/prefab/diyworkshop/vehicleparts/tool/uitool02.prefab"
                            ,"vehicleworld/prefab/diyworkshop/vehicleparts/tool/uitool03.prefab"
                            ,"vehicleworld/prefab/diyworkshop/vehicleparts/tool/uitool04.prefab"
                            ,"vehicleworld/prefab/diyworkshop/vehicleparts/tool/uitool05.prefab"
                        };
                    }
                }
                /// <summary>
                /// Exposes the single prefab in diyworkshop/quickassemble as a constant and
                /// declares no `all` array, unlike most sibling classes. Code that walks
                /// diyworkshop classes and reads `all` will find no such field here and has to read
                /// the constant directly instead. The value is a complete relative path used
                /// verbatim; no code here joins it from the class nesting, so moving the file
                /// requires editing the literal even though the class names would still compile.
                /// </summary>
                public static class quickassemble
                {
                    /// <summary>
                    /// diyquickassemblearea.prefab 资源全路径
                    /// </summary>
                    public const string diyquickassemblearea_prefab = "vehicleworld/prefab/diyworkshop/quickassemble/diyquickassemblearea.prefab";
                }
            }
            /// <summary>
            /// garage 目录下的所有资源
            /// </summary>
            public static class garage
            {
                /// <summary>
                /// garageblock.prefab 资源全路径
                /// </summary>
                public const string garageblock_prefab = "vehicleworld/prefab/garage/garageblock.prefab";
                /// <summary>
                /// garagecaroption.prefab 资源全路径
                /// </summary>
                public const string garagecaroption_prefab = "vehicleworld/prefab/garage/garagecaroption.prefab";
                /// <summary>
                /// garageliftingplatform.prefab 资源全路径
                /// </summary>
                public const string garageliftingplatform_prefab = "vehicleworld/prefab/garage/garageliftingplatform.prefab";
                /// <summary>
                /// garage 目录下的所有资源路径
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "vehicleworld/prefab/garage/garageblock.prefab"
                    ,"vehicleworld/prefab/garage/garagecaroption.prefab"
                    ,"vehicleworld/prefab/garage/garageliftingplatform.prefab"
                };
            }
            /// <summary>
            /// Paths for the three prefabs in vehicleworld/prefab/goldgroup. A file named
            /// goldmountains.prefab exists here and also in each of maparea/areaa through
            /// maparea/aread; the five constants share the name goldmountains_prefab but hold five
            /// different paths, so the enclosing class decides which asset is meant. `all` lists
            /// goldgroup, goldgroup8 and goldmountains in ordinal order: goldgroup.prefab and
            /// goldgroup8.prefab first differ at '.' versus '8', and '.' has the lower code, so the
            /// shorter name comes first.
            /// </summary>
            public static class goldgroup
            {
                /// <summary>
                /// goldgroup.prefab 资源全路径
                /// </summary>
                public const string goldgroup_prefab = "vehicleworld/prefab/goldgroup/goldgroup.prefab";
                /// <summary>
                /// goldgroup8.prefab 资源全路径
                /// </summary>
                public const string goldgroup8_prefab = "vehicleworld/prefab/goldgroup/goldgroup8.prefab";
                /// <summary>
                /// goldmountains.prefab 资源全路径
                /// </summary>
                public const string goldmountains_prefab = "vehicleworld/prefab/goldgroup/goldmountains.prefab";
                /// <summary>
                /// goldgroup 目录下的所有资源路径
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "vehicleworld/prefab/goldgroup/goldgroup.prefab"
                    ,"vehicleworld/prefab/goldgroup/goldgroup8.prefab"
                    ,"vehicleworld/prefab/goldgroup/goldmountains.prefab"
                };
            }
            /// <summary>
            /// map 目录下的所有资源
            /// </summary>
            public static class map
            {
                /// <summary>
                /// carinstancepointmap.prefab 资源全路径
                /// </summary>
                public const string carinstancepointmap_prefab = "vehicleworld/prefab/map/carinstancepointmap.prefab";
                /// <summary>
                /// falloffareas.prefab 资源全路径
                /// </summary>
                public const string falloffareas_prefab = "vehicleworld/prefab/map/falloffareas.prefab";
                /// <summary>
                /// guidechangecar.prefab 资源全路径
                /// </summary>
                public const string guidechangecar_prefab = "vehicleworld/prefab/map/guidechangecar.prefab";
                /// <summary>
                /// guidefirst.prefab 资源全路径
                /// </summary>
                public const string guidefirst_prefab = "vehicleworld/prefab/map/guidefirst.prefab";
                /// <summary>
                /// sign.prefab 资源全路径
                /// </summary>
                public const string sign_prefab = "vehicleworld/prefab/map/sign.prefab";
                /// <summary>
                /// signbig.prefab 资源全路径
                /// </summary>
                public const string signbig_prefab = "vehicleworld/prefab/map/signbig.prefab";
                /// <summary>
                /// map 目录下的所有资源路径
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "vehicleworld/prefab/map/carinstancepointmap.prefab"
                    ,"vehicleworld/prefab/map/falloffareas.prefab"
                    ,"vehicleworld/prefab/map/guidechangecar.prefab"
                    ,"vehicleworld/prefab/map/guidefirst.prefab"
                    ,"vehicleworld/prefab/map/sign.prefab"
                    ,"vehicleworld/prefab/map/signbig.prefab"
                };
                /// <summary>
                /// Nested under map, this holds one prefab from map/ui and has no `all` array. Its
                /// path is not part of map.all, which lists only the six files placed directly in
                /// the map directory, so iterating map.all never yields ui_wnd_task. The class
                /// shares its name with diyworkshop.ui; each is addressed through its parent, as
                /// map.ui.ui_wnd_task_prefab, and the two clash only when both parents are brought
                /// into scope by using-static imports.
                /// </summary>
                public static class ui
                {
                    /// <summary>
                    /// ui_wnd_task.prefab 资源全路径
                    /// </summary>
                    public const string ui_wnd_task_prefab = "vehicleworld/prefab/map/ui/ui_wnd_task.prefab";
                }
            }
            /// <summary>
            /// Paths for the eight prefabs directly in maparea, including one file with a space in
            /// its name and one with a non-ASCII name. For the spaced name the identifier swaps
            /// both the space and the dot for underscores, giving light_mixed_prefab, while the
            /// path keeps the space. `all` holds these eight in ordinal order, so the non-ASCII
            /// entry comes last because its first character has a code point above every ASCII
            /// letter. The files inside the areaa to aread subdirectories live only in the nested
            /// classes below and are not in this array.
            /// </summary>
            public static class maparea
            {
                /// <summary>
                /// area.prefab 资源全路径
                /// </summary>
                public const string area_prefab = "vehicleworld/prefab/maparea/area.prefab";
                /// <summary>
                /// areaa.prefab 资源全路径
                /// </summary>
                public const string areaa_prefab = "vehicleworld/prefab/maparea/areaa.prefab";
                /// <summary>
                /// areab.prefab 资源全路径
                /// </summary>
                public const string areab_prefab = "vehicleworld/prefab/maparea/areab.prefab";
                /// <summary>
                /// areac.prefab 资源全路径
                /// </summary>
                public const string areac_prefab = "vehicleworld/prefab/maparea/areac.prefab";
                /// <summary>
                /// aread.prefab 资源全路径
                /// </summary>
                public const string aread_prefab = "vehicleworld/prefab/maparea/aread.prefab";
                /// <summary>
                /// element.prefab 资源全路径
                /// </summary>
                public const string element_prefab = "vehicleworld/prefab/maparea/element.prefab";
                /// <summary>
                /// light mixed.prefab 资源全路径
                /// </summary>
                public const string light_mixed_prefab = "vehicleworld/prefab/maparea/light mixed.prefab";
                /// <summary>
                /// 天空盒.prefab 资源全路径
                /// </summary>
                public const string _tian_kong_he_prefab = "vehicleworld/prefab/maparea/天空盒.prefab";
                /// <summary>
                /// maparea 目录下的所有资源路径
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "vehicleworld/prefab/maparea/area.prefab"
                    ,"vehicleworld/prefab/maparea/areaa.prefab"
                    ,"vehicleworld/prefab/maparea/areab.prefab"
                    ,"vehicleworld/prefab/maparea/areac.prefab"
                    ,"vehicleworld/prefab/maparea/aread.prefab"
                    ,"vehicleworld/prefab/maparea/element.prefab"
                    ,"vehicleworld/prefab/maparea/light mixed.prefab"
                    ,"vehicleworld/prefab/maparea/天空盒.prefab"
                };
                /// <summary>
                /// Paths for the sixteen prefabs inside the maparea/areaa directory, a different
                /// location from the maparea/areaa.prefab listed one level up. The first thirteen
                /// are ASCII names and the last three have non-ASCII names, which sort after
                /// tunnels and take indices 13 to 15. areab and areac hold fifteen files each and
                /// lack the one at index 13 here, so their index 13 names a different file than
                /// this one; position alone does not identify the same file across areas.
                /// </summary>
                public static class areaa
                {
                    /// <summary>
                    /// areaunlockobjs.prefab 资源全路径
                    /// </summary>
                    public const string areaunlockobjs_prefab = "vehicleworld/prefab/maparea/areaa/areaunlockobjs.prefab";
                    /// <summary>
                    /// checkboxes.prefab 资源全路径
                    /// </summary>
                    public const string checkboxes_prefab = "vehicleworld/prefab/maparea/areaa/checkboxes.prefab";
                    /// <summary>
                    /// contraptions.prefab 资源全路径
                    /// </summary>
                    public const string contraptions_prefab = "vehicleworld/prefab/maparea/areaa/contraptions.prefab";
                    /// <summary>
                    /// cornerobjs.prefab 资源全路径
                    /// </summary>
                    public const string cornerobjs_prefab = "vehicleworld/prefab/maparea/areaa/cornerobjs.prefab";
                    /// <summary>
                    /// elementparent.prefab 资源全路径
                    /// </summary>
                    public const string elementparent_prefab = "vehicleworld/prefab/maparea/areaa/elementparent.prefab";
                    /// <summary>
                    /// goldmountains.prefab 资源全路径
                    /// </summary>
                    public const string goldmountains_prefab = "vehicleworld/prefab/maparea/areaa/goldmountains.prefab";
                    /// <summary>
                    /// hidetarget.prefab 资源全路径
                    /// </summary>
                    public const string hidetarget_prefab = "vehicleworld/prefab/maparea/areaa/hidetarget.prefab";
                    /// <summary>
                    /// hidetargettrigger.prefab 资源全路径
                    /// </summary>
                    public const string hidetargettrigger_prefab = "vehicleworld/prefab/maparea/areaa/hidetargettrigger.prefab";
                    /// <summary>
                    /// hitrebound.prefab 资源全路径
                    /// </summary>
                    public const string hitrebound_prefab = "vehicleworld/prefab/maparea/areaa/hitrebound.prefab";
                    /// <summary>
                    /// plants.prefab 资源全路径
                    /// </summary>
                    public const string plants_prefab = "vehicleworld/prefab/maparea/areaa/plants.prefab";
                    /// <summary>
                    /// reverbzone.prefab 资源全路径
                    /// </summary>
                    public const string reverbzone_prefab = "vehicleworld/prefab/maparea/areaa/reverbzone.prefab";
                    /// <summary>
                    /// signs.prefab 资源全路径
                    /// </summary>
                    public const string signs_prefab = "vehicleworld/prefab/maparea/areaa/signs.prefab";
                    /// <summary>
                    /// tunnels.prefab 资源全路径
                    /// </summary>
                    public const string tunnels_prefab = "vehicleworld/prefab/maparea/areaa/tunnels.prefab";
                    /// <summary>
                    /// 不可行走区域.prefab 资源全路径
                    /// </summary>
                    public const string _bu_ke_xing_zou_qu_yu_prefab = "vehicleworld/prefab/maparea/areaa/不可行走区域.prefab";
                    /// <summary>
                    /// 可行走区域.prefab 资源全路径
                    /// </summary>
                    public const string _ke_xing_zou_qu_yu_prefab = "vehicleworld/prefab/maparea/areaa/可行走区域.prefab";
                    /// <summary>
                    /// 地形.prefab 资源全路径
                    /// </summary>
                    public const string _di_xing_prefab = "vehicleworld/prefab/maparea/areaa/地形.prefab";
                    /// <summary>
                    /// areaa 目录下的所有资源路径
                    /// </summary>
                    public static readonly string[] all = new string[]
                    {
                        "vehicleworld/prefab/maparea/areaa/areaunlockobjs.prefab"
                        ,"vehicleworld/prefab/maparea/areaa/checkboxes.prefab"
                        ,"vehicleworld/prefab/maparea/areaa/contraptions.prefab"
                        ,"vehicleworld/prefab/maparea/areaa/cornerobjs.prefab"
                        ,"vehicleworld/prefab/maparea/areaa/elementparent.prefab"
                        ,"vehicleworld/prefab/maparea/areaa/goldmountains.prefab"
                        ,"vehicleworld/prefab/maparea/areaa/hidetarget.prefab"
                        ,"vehicleworld/prefab/maparea/areaa/hidetargettrigger.prefab"
                        ,"vehicleworld/prefab/maparea/areaa/hitrebound.prefab"
                        ,"vehicleworld/prefab/maparea/areaa/plants.prefab"
                        ,"vehicleworld/prefab/maparea/areaa/reverbzone.prefab"
                        ,"vehicleworld/prefab/maparea/areaa/signs.prefab"
                        ,"vehicleworld/prefab/maparea/areaa/tunnels.prefab"
                        ,"vehicleworld/prefab/maparea/areaa/不可行走区域.prefab"
                        ,"vehicleworld/prefab/maparea/areaa/可行走区域.prefab"
                        ,"vehicleworld/prefab/maparea/areaa/地形.prefab"
                    };
                }
                /// <summary>
                /// Paths for the fifteen prefabs inside maparea/areab. The thirteen ASCII names
                /// match areaa one for one at indices 0 to 12, and the two non-ASCII names follow
                /// at 13 and 14. The last entry here, index 14, has the same file name as areaa's
                /// index 15, so code that reacts to particular files while looping over an area's
                /// `all` should compare the file name at the end of each path rather than its
                /// position.
                /// </summary>
                public static class areab
                {
                    /// <summary>
                    /// areaunlockobjs.prefab 资源全路径
                    /// </summary>
                    public const string areaunlockobjs_prefab = "vehicleworld/prefab/maparea/areab/areaunlockobjs.prefab";
                    /// <summary>
                    /// checkboxes.prefab 资源全路径
                    /// </summary>
                    public const string checkboxes_prefab = "vehicleworld/prefab/maparea/areab/checkboxes.prefab";
                    /// <summary>
                    /// contraptions.prefab 资源全路径
                    /// </summary>
                    public const string contraptions_prefab = "vehicleworld/prefab/maparea/areab/contraptions.prefab";
                    /// <summary>
                    /// cornerobjs.prefab 资源全路径
                    /// </summary>
                    public const string cornerobjs_prefab = "vehicleworld/prefab/maparea/areab/cornerobjs.prefab";
                    /// <summary>
                    /// elementparent.prefab 资源全路径
                    /// </summary>
                    public const string elementparent_prefab = "vehicleworld/prefab/maparea/areab/elementparent.prefab";
                    /// <summary>
                    /// goldmountains.prefab 资源全路径
                    /// </summary>
                    public const string goldmountains_prefab = "vehicleworld/prefab/maparea/areab/goldmountains.prefab";
                    /// <summary>
                    /// hidetarget.prefab 资源全路径
                    /// </summary>
                    public const string hidetarget_prefab = "vehicleworld/prefab/maparea/areab/hidetarget.prefab";
                    /// <summary>
                    /// hidetargettrigger.prefab 资源全路径
                    /// </summary>
                    public const string hidetargettrigger_prefab = "vehicleworld/prefab/maparea/areab/hidetargettrigger.prefab";
                    /// <summary>
                    /// hitrebound.prefab 资源全路径
                    /// </summary>
                    public const string hitrebound_prefab = "vehicleworld/prefab/maparea/areab/hitrebound.prefab";
                    /// <summary>
                    /// plants.prefab 资源全路径
                    /// </summary>
                    public const string plants_prefab = "vehicleworld/prefab/maparea/areab/plants.prefab";
                    /// <summary>
                    /// reverbzone.prefab 资源全路径
                    /// </summary>
                    public const string reverbzone_prefab = "vehicleworld/prefab/maparea/areab/reverbzone.prefab";
                    /// <summary>
                    /// signs.prefab 资源全路径
                    /// </summary>
                    public const string signs_prefab = "vehicleworld/prefab/maparea/areab/signs.prefab";
                    /// <summary>
                    /// tunnels.prefab 资源全路径
                    /// </summary>
                    public const string tunnels_prefab = "vehicleworld/prefab/maparea/areab/tunnels.prefab";
                    /// <summary>
                    /// 可行走区域.prefab 资源全路径
                    /// </summary>
                    public const string _ke_xing_zou_qu_yu_prefab = "vehicleworld/prefab/maparea/areab/可行走区域.prefab";
                    /// <summary>
                    /// 地形.prefab 资源全路径
                    /// </summary>
                    public const string _di_xing_prefab = "vehicleworld/prefab/maparea/areab/地形.prefab";
                    /// <summary>
                    /// areab 目录下的所有资源路径
                    /// </summary>
                    public static readonly string[] all = new string[]
                    {
                        "vehicleworld/prefab/maparea/areab/areaunlockobjs.prefab"
                        ,"vehicleworld/prefab/maparea/areab/checkboxes.prefab"
                        ,"vehicleworld/prefab/maparea/areab/contraptions.prefab"
                        ,"vehicleworld/prefab/maparea/areab/cornerobjs.prefab"
                        ,"vehicleworld/prefab/maparea/areab/elementparent.prefab"
                        ,"vehicleworld/prefab/maparea/areab/goldmountains.prefab"
                        ,"vehicleworld/prefab/maparea/areab/hidetarget.prefab"
                        ,"vehicleworld/prefab/maparea/areab/hidetargettrigger.prefab"
                        ,"vehicleworld/prefab/maparea/areab/hitrebound.prefab"
                        ,"vehicleworld/prefab/maparea/areab/plants.prefab"
                        ,"vehicleworld/prefab/maparea/areab/reverbzone.prefab"
                        ,"vehicleworld/prefab/maparea/areab/signs.prefab"
                        ,"vehicleworld/prefab/maparea/areab/tunnels.prefab"
                        ,"vehicleworld/prefab/maparea/areab/可行走区域.prefab"
                        ,"vehicleworld/prefab/maparea/areab/地形.prefab"
                    };
                }
                /// <summary>
                /// Paths for the fifteen prefabs inside maparea/areac, with the same file names,
                /// constant names and order as areab; only the directory segment differs. Because
                /// the paths are full literals, copying one of these classes to add an area means
                /// rewriting every string, and a stale segment such as areab left in an areac
                /// constant would still compile and point at the other area's asset. Comparing each
                /// constant with its `all` entry catches such slips, since the two are written
                /// separately: for example checkboxes_prefab must equal all[1].
                /// </summary>
                public static class areac
                {
                    /// <summary>
                    /// areaunlockobjs.prefab 资源全路径
                    /// </summary>
                    public const string areaunlockobjs_prefab = "vehicleworld/prefab/maparea/areac/areaunlockobjs.prefab";
                    /// <summary>
                    /// checkboxes.prefab 资源全路径
                    /// </summary>
                    public const string checkboxes_prefab = "vehicleworld/prefab/maparea/areac/checkboxes.prefab";
                    /// <summary>
                    /// contraptions.prefab 资源全路径
                    /// </summary>
                    public const string contraptions_prefab = "vehicleworld/prefab/maparea/areac/contraptions.prefab";
                    /// <summary>
                    /// cornerobjs.prefab 资源全路径
                    /// </summary>
                    public const string cornerobjs_prefab = "vehicleworld/prefab/maparea/areac/cornerobjs.prefab";
                    /// <summary>
                    /// elementparent.prefab 资源全路径
                    /// </summary>
                    public const string elementparent_prefab = "vehicleworld/prefab/maparea/areac/elementparent.prefab";
                    /// <summary>
                    /// goldmountains.prefab 资源全路径
                    /// </summary>
                    public const string goldmountains_prefab = "vehicleworld/prefab/maparea/areac/goldmountains.prefab";
                    /// <summary>
                    /// hidetarget.prefab 资源全路径
                    /// </summary>
                    public const string hidetarget_prefab = "vehicleworld/prefab/maparea/areac/hidetarget.prefab";
                    /// <summary>
                    /// hidetargettrigger.prefab 资源全路径
                    /// </summary>
                    public const string hidetargettrigger_prefab = "vehicleworld/prefab/maparea/areac/hidetargettrigger.prefab";
                    /// <summary>
                    /// hitrebound.prefab 资源全路径
                    /// </summary>
                    public const string hitrebound_prefab = "vehicleworld/prefab/maparea/areac/hitrebound.prefab";
                    /// <summary>
                    /// plants.prefab 资源全路径
                    /// </summary>
                    public const string plants_prefab = "vehicleworld/prefab/maparea/areac/plants.prefab";
                    /// <summary>
                    /// reverbzone.prefab 资源全路径
                    /// </summary>
                    public const string reverbzone_prefab = "vehicleworld/prefab/maparea/areac/reverbzone.prefab";
                    /// <summary>
                    /// signs.prefab 资源全路径
                    /// </summary>
                    public const string signs_prefab = "vehicleworld/prefab/maparea/areac/signs.prefab";
                    /// <summary>
                    /// tunnels.prefab 资源全路径
                    /// </summary>
                    public const string tunnels_prefab = "vehicleworld/prefab/maparea/areac/tunnels.prefab";
                    /// <summary>
                    /// 可行走区域.prefab 资源全路径
                    /// </summary>
                    public const string _ke_xing_zou_qu_yu_prefab = "vehicleworld/prefab/maparea/areac/可行走区域.prefab";
                    /// <summary>
                    /// 地形.prefab 资源全路径
                    /// </summary>
                    public const string _di_xing_prefab = "vehicleworld/prefab/maparea/areac/地形.prefab";
                    /// <summary>
                    /// areac 目录下的所有资源路径
                    /// </summary>
                    public static readonly string[] all = new string[]
                    {
                        "vehicleworld/prefab/maparea/areac/areaunlockobjs.prefab"
                        ,"vehicleworld/prefab/maparea/areac/checkboxes.prefab"
                        ,"vehicleworld/prefab/maparea/areac/contraptions.prefab"
                        ,"vehicleworld/prefab/maparea/areac/cornerobjs.prefab"
                        ,"vehicleworld/prefab/maparea/areac/elementparent.prefab"
                        ,"vehicleworld/prefab/maparea/areac/goldmountains.prefab"
                        ,"vehicleworld/prefab/maparea/areac/hidetarget.prefab"
                        ,"vehicleworld/prefab/maparea/areac/hidetargettrigger.prefab"
                        ,"vehicleworld/prefab/maparea/areac/hitrebound.prefab"
                        ,"vehicleworld/prefab/maparea/areac/plants.prefab"
                        ,"vehicleworld/prefab/maparea/areac/reverbzone.prefab"
                        ,"vehicleworld/prefab/maparea/areac/signs.prefab"
                        ,"vehicleworld/prefab/maparea/areac/tunnels.prefab"
                        ,"vehicleworld/prefab/maparea/areac/可行走区域.prefab"
                        ,"vehicleworld/prefab/maparea/areac/地形.prefab"
                    };
                }
                /// <summary>
                /// Paths for the sixteen prefabs inside maparea/aread, matching areaa name for name
                /// and in the same order, so index i names the same file in both for every i from 0
                /// to 15. Each area directory has its own copy of files such as goldmountains or
                /// tunnels, and the constant names repeat across areaa to aread; the enclosing
                /// class is the only thing separating them, so using-static imports of two area
                /// classes at once make these names ambiguous and the compiler rejects unqualified
                /// use.
                /// </summary>
                public static class aread
                {
                    /// <summary>
                    /// areaunlockobjs.prefab 资源全路径
                    /// </summary>
                    public const string areaunlockobjs_prefab = "vehicleworld/prefab/maparea/aread/areaunlockobjs.prefab";
                    /// <summary>
                    /// checkboxes.prefab 资源全路径
                    /// </summary>
                    public const string checkboxes_prefab = "vehicleworld/prefab/maparea/aread/checkboxes.prefab";
                    /// <summary>
                    /// contraptions.prefab 资源全路径
                    /// </summary>
                    public const string contraptions_prefab = "vehicleworld/prefab/maparea/aread/contraptions.prefab";
                    /// <summary>
                    /// cornerobjs.prefab 资源全路径
                    /// </summary>
                    public const string cornerobjs_prefab = "vehicleworld/prefab/maparea/aread/cornerobjs.prefab";
                    /// <summary>
                    /// elementparent.prefab 资源全路径
                    /// </summary>
                    public const string elementparent_prefab = "vehicleworld/prefab/maparea/aread/elementparent.prefab";
                    /// <summary>
                    /// goldmountains.prefab 资源全路径
                    /// </summary>
                    public const string goldmountains_prefab = "vehicleworld/prefab/maparea/aread/goldmountains.prefab";
                    /// <summary>
                    /// hidetarget.prefab 资源全路径
                    /// </summary>
                    public const string hidetarget_prefab = "vehicleworld/prefab/maparea/aread/hidetarget.prefab";
                    /// <summary>
                    /// hidetargettrigger.prefab 资源全路径
                    /// </summary>
                    public const string hidetargettrigger_prefab = "vehicleworld/prefab/maparea/aread/hidetargettrigger.prefab";
                    /// <summary>
                    /// hitrebound.prefab 资源全路径
                    /// </summary>
                    public const string hitrebound_prefab = "vehicleworld/prefab/maparea/aread/hitrebound.prefab";
                    /// <summary>
                    /// plants.prefab 资源全路径
                    /// </summary>
                    public const string plants_prefab = "vehicleworld/prefab/maparea/aread/plants.prefab";
                    /// <summary>
                    /// reverbzone.prefab 资源全路径
                    /// </summary>
                    public const string reverbzone_prefab = "vehicleworld/prefab/maparea/aread/reverbzone.prefab";
                    /// <summary>
                    /// signs.prefab 资源全路径
                    /// </summary>
                    public const string signs_prefab = "vehicleworld/prefab/maparea/aread/signs.prefab";
                    /// <summary>
                    /// tunnels.prefab 资源全路径
                    /// </summary>
                    public const string tunnels_prefab = "vehicleworld/prefab/maparea/aread/tunnels.prefab";
                    /// <summary>
                    /// 不可行走区域.prefab 资源全路径
                    /// </summary>
                    public const string _bu_ke_xing_zou_qu_yu_prefab = "vehicleworld/prefab/maparea/aread/不可行走区域.prefab";
                    /// <summary>
                    /// 可行走区域.prefab 资源全路径
                    /// </summary>
                    public const string _ke_xing_zou_qu_yu_prefab = "vehicleworld/prefab/maparea/aread/可行走区域.prefab";
                    /// <summary>
                    /// 地形.prefab 资源全路径
                    /// </summary>
                    public const string _di_xing_prefab = "vehicleworld/prefab/maparea/aread/地形.prefab";
                    /// <summary>
                    /// aread 目录下的所有资源路径
                    /// </summary>
                    public static readonly string[] all = new string[]
                    {
                        "vehicleworld/prefab/maparea/aread/areaunlockobjs.prefab"
                        ,"vehicleworld/prefab/maparea/aread/checkboxes.prefab"
                        ,"vehicleworld/prefab/maparea/aread/contraptions.prefab"
                        ,"vehicleworld/prefab/maparea/aread/cornerobjs.prefab"
                        ,"vehicleworld/prefab/maparea/aread/elementparent.prefab"
                        ,"vehicleworld/prefab/maparea/aread/goldmountains.prefab"
                        ,"vehicleworld/prefab/maparea/aread/hidetarget.prefab"
                        ,"vehicleworld/prefab/maparea/aread/hidetargettrigger.prefab"
                        ,"vehicleworld/prefab/maparea/aread/hitrebound.prefab"
                        ,"vehicleworld/prefab/maparea/aread/plants.prefab"
                        ,"vehicleworld/prefab/maparea/aread/reverbzone.prefab"
                        ,"vehicleworld/prefab/maparea/aread/signs.prefab"
                        ,"vehicleworld/prefab/maparea/aread/tunnels.prefab"
                        ,"vehicleworld/prefab/maparea/aread/不可行走区域.prefab"
                        ,"vehicleworld/prefab/maparea/aread/可行走区域.prefab"
                        ,"vehicleworld/prefab/maparea/aread/地形.prefab"
                    };
                }
            }
            public static partial class obstacle
            {
                /// <summary>
                /// animal.prefab 资源全路径
                /// </summary>
                public const string animal_prefab = "vehicleworld/prefab/obstacle/animal.prefab";
                /// <summary>
                /// exclamationmark.prefab 资源全路径
                /// </summary>
                public const string exclamationmark_prefab = "vehicleworld/prefab/obstacle/exclamationmark.prefab";
                /// <summary>
                /// obstacleicon.prefab 资源全路径
                /// </summary>
                public const string obstacleicon_prefab = "vehicleworld/prefab/obstacle/obstacleicon.prefab";
                /// <summary>
                /// obstacleitem.prefab 资源全路径
                /// </summary>
                public const string obstacleitem_prefab = "vehicleworld/prefab/obstacle/obstacleitem.prefab";
                /// <summary>
                /// singleobstacle.prefab 资源全路径
                /// </summary>
                public const string singleobstacle_prefab = "vehicleworld/prefab/obstacle/singleobstacle.prefab";
                /// <summary>
                /// obstacle 目录下的所有资源路径
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "vehicleworld/prefab/obstacle/animal.prefab"
                    ,"vehicleworld/prefab/obstacle/exclamationmark.prefab"
                    ,"vehicleworld/prefab/obstacle/obstacleicon.prefab"
                    ,"vehicleworld/prefab/obstacle/obstacleitem.prefab"
                    ,"vehicleworld/prefab/obstacle/singleobstacle.prefab"
                };
                /// <summary>
                /// Paths for the four prefabs in obstacle/campfire: a base file and czf variants
                /// numbered 1, 2 and 4. Number 3 has no constant and no `all` entry, so code that
                /// derives names from numbers must not assume a continuous range. obstacle.all,
                /// declared just above in the parent, lists the five files placed directly in
                /// obstacle and none from this or the other nested directories.
                /// </summary>
                public static class campfire
                {
                    /// <summary>
                    /// campfire.prefab 资源全路径
                    /// </summary>
                    public const string campfire_prefab = "vehicleworld/prefab/obstacle/campfire/campfire.prefab";
                    /// <summary>
                    /// czf_campfire_1.prefab 资源全路径
                    /// </summary>
                    public const string czf_campfire_1_prefab = "vehicleworld/prefab/obstacle/campfire/czf_campfire_1.prefab";
                    /// <summary>
                    /// czf_campfire_2.prefab 资源全路径
                    /// </summary>
                    public const string czf_campfire_2_prefab = "vehicleworld/prefab/obstacle/campfire/czf_campfire_2.prefab";
                    /// <summary>
                    /// czf_campfire_4.prefab 资源全路径
                    /// </summary>
                    public const string czf_campfire_4_prefab = "vehicleworld/prefab/obstacle/campfire/czf_campfire_4.prefab";
                    /// <summary>
                    /// campfire 目录下的所有资源路径
                    /// </summary>
                    public static readonly string[] all = new string[]
                    {
                        "vehicleworld/prefab/obstacle/campfire/campfire.prefab"
                        ,"vehicleworld/prefab/obstacle/campfire/czf_campfire_1.prefab"
                        ,"vehicleworld/prefab/obstacle/campfire/czf_campfire_2.prefab"
                        ,"vehicleworld/prefab/obstacle/campfire/czf_campfire_4.prefab"
                    };
                }
                /// <summary>
                /// Paths for the two prefabs in obstacle/cattle: the base cattle file and one czf
                /// variant numbered 4. In ordinal order cattle.prefab comes first because its
                /// second character 'a' precedes the 'z' of czf_cattle_4, so all[0] is the base and
                /// all[1] the variant. The same two-file shape repeats for chicken and dog, but the
                /// base is not always at index 0, as dog shows.
                /// </summary>
                public static class cattle
                {
                    /// <summary>
                    /// cattle.prefab 资源全路径
                    /// </summary>
                    public const string cattle_prefab = "vehicleworld/prefab/obstacle/cattle/cattle.prefab";
                    /// <summary>
                    /// czf_cattle_4.prefab 资源全路径
                    /// </summary>
                    public const string czf_cattle_4_prefab = "vehicleworld/prefab/obstacle/cattle/czf_cattle_4.prefab";
                    /// <summary>
                    /// cattle 目录下的所有资源路径
                    /// </summary>
                    public static readonly string[] all = new string[]
                    {
                        "vehicleworld/prefab/obstacle/cattle/cattle.prefab"
                        ,"vehicleworld/prefab/obstacle/cattle/czf_cattle_4.prefab"
                    };
                }
                /// <summary>
                /// Paths for the two prefabs in obstacle/chicken, ordered like cattle:
                /// chicken.prefab at all[0], since its second character 'h' sorts before 'z', and
                /// czf_chicken_4.prefab at all[1]. As with the other obstacle subclasses, the
                /// strings repeat the parent path obstacle/ in full; nothing here derives them from
                /// the parent class, so moving the obstacle directory means editing every literal
                /// in this and the sibling classes.
                /// </summary>
                public static class chicken
                {
                    /// <summary>
                    /// chicken.prefab 资源全路径
                    /// </summary>
                    public const string chicken_prefab = "vehicleworld/prefab/obstacle/chicken/chicken.prefab";
                    /// <summary>
                    /// czf_chicken_4.prefab 资源全路径
                    /// </summary>
                    public const string czf_chicken_4_prefab = "vehicleworld/prefab/obstacle/chicken/czf_chicken_4.prefab";
                    /// <summary>
                    /// chicken 目录下的所有资源路径
                    /// </summary>
                    public static readonly string[] all = new string[]
                    {
                        "vehicleworld/prefab/obstacle/chicken/chicken.prefab"
                        ,"vehicleworld/prefab/obstacle/chicken/czf_chicken_4.prefab"
                    };
                }
                /// <summary>
                /// Paths for the two prefabs in obstacle/dog. Here ordinal order puts the variant
                /// first: czf_dog_4.prefab begins with 'c', which sorts before the 'd' of
                /// dog.prefab, so all[0] is the variant and all[1] the base, the reverse of cattle
                /// and chicken. Code that treats index 0 as the base across these classes would
                /// pick the variant for dog; using the named constants avoids depending on that
                /// order.
                /// </summary>
                public static class dog
                {
                    /// <summary>
                    /// czf_dog_4.prefab 资源全路径
                    /// </summary>
                    public const string czf_dog_4_prefab = "vehicleworld/prefab/obstacle/dog/czf_dog_4.prefab";
                    /// <summary>
                    /// dog.prefab 资源全路径
                    /// </summary>
                    public const string dog_prefab = "vehicleworld/prefab/obstacle/dog/dog.prefab";
                    /// <summary>
                    /// dog 目录下的所有资源路径
                    /// </summary>
                    public static readonly string[] all = new string[]
                    {
                        "vehicleworld/prefab/obstacle/dog/czf_dog_4.prefab"
                        ,"vehicleworld/prefab/obstacle/dog/dog.prefab"
                    };
                }
                /// <summary>
                /// Paths for the two prefabs in obstacle/fountain: fountain.prefab and a variant
                /// with the zf prefix rather than the czf prefix used by the campfire, cattle,
                /// chicken and dog variants. With 'f' before 'z', all[0] is the base and all[1] the
                /// variant. Code that recognises variants by a fixed czf prefix would not match
                /// this one; reading the file through its named constant does not depend on the
                /// prefix.
                /// </summary>
                public static class fountain
                {
                    /// <summary>
                    /// fountain.prefab 资源全路径
                    /// </summary>
                    public const string fountain_prefab = "vehicleworld/prefab/obstacle/fountain/fountain.prefab";
                    /// <summary>
                    /// zf_fountain_1.prefab 资源全路径
                    /// </summary>
                    public const string zf_fountain_1_prefab = "vehicleworld/prefab/obstacle/fountain/zf_fountain_1.prefab";
                    /// <summary>
                    /// fountain 目录下的所有资源路径
                    /// </summary>
                    public static readonly string[] all = new string[]
                    {
                        "vehicleworld/prefab/obstacle/fountain/fountain.prefab"
                        ,"vehicleworld/prefab/obstacle/fountain/zf_fountain_1.prefab"
                    };
                }
                /// <summary>
                /// Paths for the five prefabs in obstacle/garbage, mixing both variant prefixes:
                /// czf 4 and 6, the base file, and zf 4 and 5. Ordinal order yields czf_garbage_4,
                /// czf_garbage_6, garbage, zf_garbage_4, zf_garbage_5 at indices 0 to 4, so the
                /// base sits in the middle at index 2. czf_garbage_4 and zf_garbage_4 share the
                /// number 4 but are separate files with separate constants, so the number alone
                /// does not select one asset.
                /// </summary>
                public static class garbage
                {
                    /// <summary>
                    /// czf_garbage_4.prefab 资源全路径
                    /// </summary>
                    public const string czf_garbage_4_prefab = "vehicleworld/prefab/obstacle/garbage/czf_garbage_4.prefab";
                    /// <summary>
                    /// czf_garbage_6.prefab 资源全路径
                    /// </summary>
                    public const string czf_garbage_6_prefab = "vehicleworld/prefab/obstacle/garbage/czf_garbage_6.prefab";
                    /// <summary>
                    /// garbage.prefab 资源全路径
                    /// </summary>
                    public const string garbage_prefab = "vehicleworld/prefab/obstacle/garbage/garbage.prefab";
                    /// <summary>
                    /// zf_garbage_4.prefab 资源全路径
                    /// </summary>
                    public const string zf_garbage_4_prefab = "vehicleworld/prefab/obstacle/garbage/zf_garbage_4.prefab";
                    /// <summary>
                    /// zf_garbage_5.prefab 资源全路径
                    /// </summary>
                    public const string zf_garbage_5_prefab = "vehicleworld/prefab/obstacle/garbage/zf_garbage_5.prefab";
                    /// <summary>
                    /// garbage 目录下的所有资源路径
                    /// </summary>
                    public static readonly string[] all = new string[]
                    {
                        "vehicleworld/prefab/obstacle/garbage/czf_garbage_4.prefab"
                        ,"vehicleworld/prefab/obstacle/garbage/czf_garbage_6.prefab"
                        ,"vehicleworld/prefab/obstacle/garbage/garbage.prefab"
                        ,"vehicleworld/prefab/obstacle/garbage/zf_garbage_4.prefab"
                        ,"vehicleworld/prefab/obstacle/garbage/zf_garbage_5.prefab"
                    };
                }
                public static partial class mimamound
                {
                    /// <summary>
                    /// czf_mimamound_1.prefab 资源全路径
                    /// </summary>
                    public const string czf_mimamound_1_prefab = "vehicleworld/prefab/obstacle/mimamound/czf_mimamound_1.prefab";
                    /// <summary>
                    /// czf_mimamound_2.prefab 资源全路径
                    /// </summary>
                    public const string czf_mimamound_2_prefab = "vehicleworld/prefab/obstacle/mimamound/czf_mimamound_2.prefab";
                    /// <summary>
                    /// czf_mimamound_3.prefab 资源全路径
                    /// </summary>
                    public const string czf_mimamound_3_prefab = "vehicleworld/prefab/obstacle/mimamound/czf_mimamound_3.prefab";
                    /// <summary>
                    /// mimamound.prefab 资源全路径
                    /// </summary>
                    public const string mimamound_prefab = "vehicleworld/prefab/obstacle/mimamound/mimamound.prefab";
                    /// <summary>
                    /// zf_mimamound_1.prefab 资源全路径
                    /// </summary>
                    public const string zf_mimamound_1_prefab = "vehicleworld/prefab/obstacle/mimamound/zf_mimamound_1.prefab";
                    /// <summary>
                    /// zf_mimamound_3.prefab 资源全路径
                    /// </summary>
                    public const string zf_mimamound_3_prefab = "vehicleworld/prefab/obstacle/mimamound/zf_mimamound_3.prefab";
                    /// <summary>
                    /// zf_mimamound_4.prefab 资源全路径
                    /// </summary>
                    public const string zf_mimamound_4_prefab = "vehicleworld/prefab/obstacle/mimamound/zf_mimamound_4.prefab";
                }
            }
        }
    }
}
