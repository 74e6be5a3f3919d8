/*
 * Maps asset paths to compile-time string constants, one nested static class per folder level
 * under vehicleworld, so code can name an asset by a member instead of typing its path. Each value
 * is a lower-case path with forward slashes and its file extension. Most folder classes also carry
 * a static `all` array that repeats the same paths as separate literals rather than referring to
 * the constants. A constant and its `all` entry therefore have to be edited together, because
 * nothing ties them. Under ui, most files have a second constant whose value ends in a bracketed
 * sprite name, and common also gathers those in a `sprites` array.
 */
namespace Hotfix.R {
    public static partial class vehicleworld {
        /// <summary>
        /// Groups shader assets by folder. The only subfolder here is the one whose path segment
        /// contains a space, written as texture_shadow in the identifier.
        /// </summary>
        public static class shaders {
            public static class texture_shadow {
                /// <summary>
                /// The value keeps the space in "texture shadow" exactly as it appears in the path,
                /// while the member name uses underscores. A path lookup built from the identifier
                /// instead of the value would not match.
                /// </summary>
                public const string babybus_shadowlibrary_cginc = "vehicleworld/shaders/texture shadow/babybus_shadowlibrary.cginc";

                /// <summary>
                /// The hyphen and the spaces in the file name all become underscores in the
                /// identifier, but the value keeps them, so only the constant's value should be
                /// passed on.
                /// </summary>
                public const string unlit_color_texture_cast_shadow_shader = "vehicleworld/shaders/texture shadow/unlit-color texture cast shadow.shader";

                public const string unlit_color_texture_shadow_mixed2_shader = "vehicleworld/shaders/texture shadow/unlit-color texture shadow mixed2.shader";

                public const string unlit_color_texture_shadow_paint_alpha_shader = "vehicleworld/shaders/texture shadow/unlit-color texture shadow paint_alpha.shader";

                /// <summary>
                /// Lists after the mixed2 and paint_alpha variants, because their paths continue
                /// with a space at that point and this one continues with '.'.
                /// </summary>
                public const string unlit_color_texture_shadow_shader = "vehicleworld/shaders/texture shadow/unlit-color texture shadow.shader";

                /// <summary>
                /// Holds five paths, the .cginc include plus four .shader files, so a loop over it
                /// receives both kinds. Entries are in ordinal path order, where a space (0x20)
                /// sorts before '.' (0x2E). For example, "shadow mixed2.shader" comes before
                /// "shadow.shader".
                /// </summary>
                public static readonly string[] all = {
                    "vehicleworld/shaders/texture shadow/babybus_shadowlibrary.cginc",
                    "vehicleworld/shaders/texture shadow/unlit-color texture cast shadow.shader",
                    "vehicleworld/shaders/texture shadow/unlit-color texture shadow mixed2.shader",
                    "vehicleworld/shaders/texture shadow/unlit-color texture shadow paint_alpha.shader",
                    "vehicleworld/shaders/texture shadow/unlit-color texture shadow.shader",
                };
            }
        }
        /// <summary>
        /// Groups texture asset paths by folder: diy with its own subfolders, map, maptoolicon and
        /// garage.
        /// </summary>
        public static class textures {
            /// <summary>
            /// Holds the four files that sit directly in textures/diy. The nested classes below
            /// each cover one subfolder of diy.
            /// </summary>
            public static class diy {
                public const string blacksquare_png = "vehicleworld/textures/diy/blacksquare.png";

                public const string diytoolbar_normal_png = "vehicleworld/textures/diy/diytoolbar_normal.png";

                public const string diytoolbar_selected_png = "vehicleworld/textures/diy/diytoolbar_selected.png";

                public const string whitesquare_png = "vehicleworld/textures/diy/whitesquare.png";

                /// <summary>
                /// Lists only the four direct files of diy. Paths from the brushtex, decals,
                /// spraytex, stamptex and caruvrotatetex subfolders appear in those classes' own
                /// arrays, not here, so loading diy.all does not load them.
                /// </summary>
                public static readonly string[] all = {
                    "vehicleworld/textures/diy/blacksquare.png",
                    "vehicleworld/textures/diy/diytoolbar_normal.png",
                    "vehicleworld/textures/diy/diytoolbar_selected.png",
                    "vehicleworld/textures/diy/whitesquare.png",
                };
                /// <summary>
                /// Holds seven numbered brush textures plus brushtex.png, which is named after the
                /// folder itself.
                /// </summary>
                public static class brushtex {
                    public const string brush01_png = "vehicleworld/textures/diy/brushtex/brush01.png";

                    public const string brush02_png = "vehicleworld/textures/diy/brushtex/brush02.png";

                    public const string brush03_png = "vehicleworld/textures/diy/brushtex/brush03.png";

                    public const string brush04_png = "vehicleworld/textures/diy/brushtex/brush04.png";

                    public const string brush05_png = "vehicleworld/textures/diy/brushtex/brush05.png";

                    public const string brush06_png = "vehicleworld/textures/diy/brushtex/brush06.png";

                    public const string brush07_png = "vehicleworld/textures/diy/brushtex/brush07.png";

                    /// <summary>
                    /// Sorts after brush07 in path order because 't' follows '0' after the shared
                    /// "brush" prefix, so it is the last of the eight entries.
                    /// </summary>
                    public const string brushtex_png = "vehicleworld/textures/diy/brushtex/brushtex.png";

                    /// <summary>
                    /// Eight entries, in the same order as the constants above: brush01 through
                    /// brush07, then brushtex.png.
                    /// </summary>
                    public static readonly string[] all = {
                        "vehicleworld/textures/diy/brushtex/brush01.png",
                        "vehicleworld/textures/diy/brushtex/brush02.png",
                        "vehicleworld/textures/diy/brushtex/brush03.png",
                        "vehicleworld/textures/diy/brushtex/brush04.png",
                        "vehicleworld/textures/diy/brushtex/brush05.png",
                        "vehicleworld/textures/diy/brushtex/brush06.png",
                        "vehicleworld/textures/diy/brushtex/brush07.png",
                        "vehicleworld/textures/diy/brushtex/brushtex.png",
                    };
                }
                /// <summary>
                /// Holds ten numbered decal textures. The names are zero-padded, so decal10 sorts
                /// after decal09 and not after decal01.
                /// </summary>
                public static class decals {
                    public const string decal01_png = "vehicleworld/textures/diy/decals/decal01.png";

                    public const string decal02_png = "vehicleworld/textures/diy/decals/decal02.png";

                    public const string decal03_png = "vehicleworld/textures/diy/decals/decal03.png";

                    public const string decal04_png = "vehicleworld/textures/diy/decals/decal04.png";

                    public const string decal05_png = "vehicleworld/textures/diy/decals/decal05.png";

                    public const string decal06_png = "vehicleworld/textures/diy/decals/decal06.png";

                    public const string decal07_png = "vehicleworld/textures/diy/decals/decal07.png";

                    public const string decal08_png = "vehicleworld/textures/diy/decals/decal08.png";

                    public const string decal09_png = "vehicleworld/textures/diy/decals/decal09.png";

                    /// <summary>
                    /// The two-digit number keeps ordinal order equal to numeric order. An unpadded
                    /// name such as "decal1" would break that.
                    /// </summary>
                    public const string decal10_png = "vehicleworld/textures/diy/decals/decal10.png";

                    /// <summary>
                    /// Ten entries, decal01 to decal10 in numeric order. Index i holds decal number
                    /// i + 1.
                    /// </summary>
                    public static readonly string[] all = {
                        "vehicleworld/textures/diy/decals/decal01.png",
                        "vehicleworld/textures/diy/decals/decal02.png",
                        "vehicleworld/textures/diy/decals/decal03.png",
                        "vehicleworld/textures/diy/decals/decal04.png",
                        "vehicleworld/textures/diy/decals/decal05.png",
                        "vehicleworld/textures/diy/decals/decal06.png",
                        "vehicleworld/textures/diy/decals/decal07.png",
                        "vehicleworld/textures/diy/decals/decal08.png",
                        "vehicleworld/textures/diy/decals/decal09.png",
                        "vehicleworld/textures/diy/decals/decal10.png",
                    };
                }
                /// <summary>
                /// Follows the same layout as brushtex: seven numbered spray textures plus
                /// spraytex.png, named after the folder.
                /// </summary>
                public static class spraytex {
                    public const string spray01_png = "vehicleworld/textures/diy/spraytex/spray01.png";

                    public const string spray02_png = "vehicleworld/textures/diy/spraytex/spray02.png";

                    public const string spray03_png = "vehicleworld/textures/diy/spraytex/spray03.png";

                    public const string spray04_png = "vehicleworld/textures/diy/spraytex/spray04.png";

                    public const string spray05_png = "vehicleworld/textures/diy/spraytex/spray05.png";

                    public const string spray06_png = "vehicleworld/textures/diy/spraytex/spray06.png";

                    public const string spray07_png = "vehicleworld/textures/diy/spraytex/spray07.png";

                    public const string spraytex_png = "vehicleworld/textures/diy/spraytex/spraytex.png";

                    /// <summary>
                    /// Eight entries. The last one, spraytex.png, is not part of the numbered run,
                    /// so code that picks a spray by index should keep that in mind.
                    /// </summary>
                    public static readonly string[] all = {
                        "vehicleworld/textures/diy/spraytex/spray01.png",
                        "vehicleworld/textures/diy/spraytex/spray02.png",
                        "vehicleworld/textures/diy/spraytex/spray03.png",
                        "vehicleworld/textures/diy/spraytex/spray04.png",
                        "vehicleworld/textures/diy/spraytex/spray05.png",
                        "vehicleworld/textures/diy/spraytex/spray06.png",
                        "vehicleworld/textures/diy/spraytex/spray07.png",
                        "vehicleworld/textures/diy/spraytex/spraytex.png",
                    };
                }
                /// <summary>
                /// Holds seven numbered stamp textures. Unlike brushtex and spraytex, there is no
                /// file named after the folder, so this array has seven entries rather than eight.
                /// </summary>
                public static class stamptex {
                    public const string stamp01_png = "vehicleworld/textures/diy/stamptex/stamp01.png";

                    public const string stamp02_png = "vehicleworld/textures/diy/stamptex/stamp02.png";

                    public const string stamp03_png = "vehicleworld/textures/diy/stamptex/stamp03.png";

                    public const string stamp04_png = "vehicleworld/textures/diy/stamptex/stamp04.png";

                    public const string stamp05_png = "vehicleworld/textures/diy/stamptex/stamp05.png";

                    public const string stamp06_png = "vehicleworld/textures/diy/stamptex/stamp06.png";

                    public const string stamp07_png = "vehicleworld/textures/diy/stamptex/stamp07.png";

                    /// <summary>
                    /// Seven entries, stamp01 to stamp07. Index i holds stamp number i + 1, with
                    /// nothing after the last stamp.
                    /// </summary>
                    public static readonly string[] all = {
                        "vehicleworld/textures/diy/stamptex/stamp01.png",
                        "vehicleworld/textures/diy/stamptex/stamp02.png",
                        "vehicleworld/textures/diy/stamptex/stamp03.png",
                        "vehicleworld/textures/diy/stamptex/stamp04.png",
                        "vehicleworld/textures/diy/stamptex/stamp05.png",
                        "vehicleworld/textures/diy/stamptex/stamp06.png",
                        "vehicleworld/textures/diy/stamptex/stamp07.png",
                    };
                }
                /// <summary>
                /// Has no constants or `all` array of its own, only the two numbered subfolder
                /// classes. A caller that needs every path below it has to join _01.all and
                /// _02.all.
                /// </summary>
                public static class caruvrotatetex {
                    /// <summary>
                    /// A C# identifier cannot begin with a digit, so folder "01" becomes _01. File
                    /// "01.png" likewise becomes _01_png.
                    /// </summary>
                    public static class _01 {
                        /// <summary>
                        /// Shares its member name with the first constant of _02, so the enclosing
                        /// class must be part of the qualified name to get the path wanted.
                        /// </summary>
                        public const string _01_png = "vehicleworld/textures/diy/caruvrotatetex/01/01.png";

                        public const string _02_png = "vehicleworld/textures/diy/caruvrotatetex/01/02.png";

                        public const string _03_png = "vehicleworld/textures/diy/caruvrotatetex/01/03.png";

                        public const string _04_png = "vehicleworld/textures/diy/caruvrotatetex/01/04.png";

                        public const string _05_png = "vehicleworld/textures/diy/caruvrotatetex/01/05.png";

                        public const string _06_png = "vehicleworld/textures/diy/caruvrotatetex/01/06.png";

                        public const string _07_png = "vehicleworld/textures/diy/caruvrotatetex/01/07.png";

                        public const string _08_png = "vehicleworld/textures/diy/caruvrotatetex/01/08.png";

                        public const string _09_png = "vehicleworld/textures/diy/caruvrotatetex/01/09.png";

                        public const string _10_png = "vehicleworld/textures/diy/caruvrotatetex/01/10.png";

                        /// <summary>
                        /// Ten entries, 01.png to 10.png under folder 01, zero-padded so that
                        /// ordinal order matches numeric order.
                        /// </summary>
                        public static readonly string[] all = {
                            "vehicleworld/textures/diy/caruvrotatetex/01/01.png",
                            "vehicleworld/textures/diy/caruvrotatetex/01/02.png",
                            "vehicleworld/textures/diy/caruvrotatetex/01/03.png",
                            "vehicleworld/textures/diy/caruvrotatetex/01/04.png",
                            "vehicleworld/textures/diy/caruvrotatetex/01/05.png",
                            "vehicleworld/textures/diy/caruvrotatetex/01/06.png",
                            "vehicleworld/textures/diy/caruvrotatetex/01/07.png",
                            "vehicleworld/textures/diy/caruvrotatetex/01/08.png",
                            "vehicleworld/textures/diy/caruvrotatetex/01/09.png",
                            "vehicleworld/textures/diy/caruvrotatetex/01/10.png",
                        };
                    }
                    /// <summary>
                    /// Declares the same ten member names as _01, but every value points into
                    /// folder 02 instead of 01.
                    /// </summary>
                    public static class _02 {
                        public const string _01_png = "vehicleworld/textures/diy/caruvrotatetex/02/01.png";

                        public const string _02_png = "vehicleworld/textures/diy/caruvrotatetex/02/02.png";

                        public const string _03_png = "vehicleworld/textures/diy/caruvrotatetex/02/03.png";

                        public const string _04_png = "vehicleworld/textures/diy/caruvrotatetex/02/04.png";

                        public const string _05_png = "vehicleworld/textures/diy/caruvrotatetex/02/05.png";

                        public const string _06_png = "vehicleworld/textures/diy/caruvrotatetex/02/06.png";

                        public const string _07_png = "vehicleworld/textures/diy/caruvrotatetex/02/07.png";

                        public const string _08_png = "vehicleworld/textures/diy/caruvrotatetex/02/08.png";

                        public const string _09_png = "vehicleworld/textures/diy/caruvrotatetex/02/09.png";

                        public const string _10_png = "vehicleworld/textures/diy/caruvrotatetex/02/10.png";

                        /// <summary>
                        /// Ten entries, parallel to _01.all: index i in either array names file i +
                        /// 1 of that folder.
                        /// </summary>
                        public static readonly string[] all = {
                            "vehicleworld/textures/diy/caruvrotatetex/02/01.png",
                            "vehicleworld/textures/diy/caruvrotatetex/02/02.png",
                            "vehicleworld/textures/diy/caruvrotatetex/02/03.png",
                            "vehicleworld/textures/diy/caruvrotatetex/02/04.png",
                            "vehicleworld/textures/diy/caruvrotatetex/02/05.png",
                            "vehicleworld/textures/diy/caruvrotatetex/02/06.png",
                            "vehicleworld/textures/diy/caruvrotatetex/02/07.png",
                            "vehicleworld/textures/diy/caruvrotatetex/02/08.png",
                            "vehicleworld/textures/diy/caruvrotatetex/02/09.png",
                            "vehicleworld/textures/diy/caruvrotatetex/02/10.png",
                        };
                    }
                }
            }
            /// <summary>
            /// Mixes a .rendertexture asset with a .png. The extension is part of each value, so
            /// the constant must fit the type of asset the caller loads.
            /// </summary>
            public static class map {
                /// <summary>
                /// The ".rendertexture" extension is kept in the value, just as ".png" is for the
                /// image files.
                /// </summary>
                public const string carrt_rendertexture = "vehicleworld/textures/map/carrt.rendertexture";

                public const string stepbuttonpressed_png = "vehicleworld/textures/map/stepbuttonpressed.png";

                /// <summary>
                /// Two entries, the render texture first, because "carrt" sorts before
                /// "stepbuttonpressed".
                /// </summary>
                public static readonly string[] all = {
                    "vehicleworld/textures/map/carrt.rendertexture",
                    "vehicleworld/textures/map/stepbuttonpressed.png",
                };
            }
            /// <summary>
            /// Holds icons numbered 02, 03 and 05 only. Numbers 01 and 04 have no constant here, so
            /// an index into `all` does not equal the number in the file name.
            /// </summary>
            public static class maptoolicon {
                public const string tool02_png = "vehicleworld/textures/maptoolicon/tool02.png";

                public const string tool03_png = "vehicleworld/textures/maptoolicon/tool03.png";

                public const string tool05_png = "vehicleworld/textures/maptoolicon/tool05.png";

                /// <summary>
                /// Three entries: index 0 is tool02, index 1 is tool03 and index 2 is tool05.
                /// </summary>
                public static readonly string[] all = {
                    "vehicleworld/textures/maptoolicon/tool02.png",
                    "vehicleworld/textures/maptoolicon/tool03.png",
                    "vehicleworld/textures/maptoolicon/tool05.png",
                };
            }
            /// <summary>
            /// Has a single constant and no `all` array. Code that gathers paths by reading every
            /// folder's `all` array will not reach addnewcar.png.
            /// </summary>
            public static class garage {
                public const string addnewcar_png = "vehicleworld/textures/garage/addnewcar.png";
            }
        }
        /// <summary>
        /// Groups timeline assets. Each value ends in ".playable", and only the diy folder is
        /// declared here.
        /// </summary>
        public static class timelines {
            /// <summary>
            /// Holds fifteen timeline paths. Every file name ends in "tl" before the ".playable"
            /// extension.
            /// </summary>
            public static class diy {
                public const string animalstl_playable = "vehicleworld/timelines/diy/animalstl.playable";

                public const string assemblytl_playable = "vehicleworld/timelines/diy/assemblytl.playable";

                public const string cannontooltl_playable = "vehicleworld/timelines/diy/cannontooltl.playable";

                public const string carbinparttl_playable = "vehicleworld/timelines/diy/carbinparttl.playable";

                public const string carcannonparttl_playable = "vehicleworld/timelines/diy/carcannonparttl.playable";

                public const string cardiggingarmparttl_playable = "vehicleworld/timelines/diy/cardiggingarmparttl.playable";

                public const string carsirenparttl_playable = "vehicleworld/timelines/diy/carsirenparttl.playable";

                public const string carwaterpistolparttl_playable = "vehicleworld/timelines/diy/carwaterpistolparttl.playable";

                public const string diggingarmtooltl_playable = "vehicleworld/timelines/diy/diggingarmtooltl.playable";

                public const string firetl_playable = "vehicleworld/timelines/diy/firetl.playable";

                public const string garbagetl_playable = "vehicleworld/timelines/diy/garbagetl.playable";

                public const string miamoundtl_playable = "vehicleworld/timelines/diy/miamoundtl.playable";

                /// <summary>
                /// The spelling in the file name is kept exactly in both the identifier and the
                /// value. Correcting it in either place alone would split the constant from the
                /// actual asset path.
                /// </summary>
                public const string vacuumcleannertooltl_playable = "vehicleworld/timelines/diy/vacuumcleannertooltl.playable";

                public const string waterpistoltooltl_playable = "vehicleworld/timelines/diy/waterpistoltooltl.playable";

                public const string woodstl_playable = "vehicleworld/timelines/diy/woodstl.playable";

                /// <summary>
                /// Fifteen entries, in the same ordinal path order as the constants, from animalstl
                /// to woodstl.
                /// </summary>
                public static readonly string[] all = {
                    "vehicleworld/timelines/diy/animalstl.playable",
                    "vehicleworld/timelines/diy/assemblytl.playable",
                    "vehicleworld/timelines/diy/cannontooltl.playable",
                    "vehicleworld/timelines/diy/carbinparttl.playable",
                    "vehicleworld/timelines/diy/carcannonparttl.playable",
                    "vehicleworld/timelines/diy/cardiggingarmparttl.playable",
                    "vehicleworld/timelines/diy/carsirenparttl.playable",
                    "vehicleworld/timelines/diy/carwaterpistolparttl.playable",
                    "vehicleworld/timelines/diy/diggingarmtooltl.playable",
                    "vehicleworld/timelines/diy/firetl.playable",
                    "vehicleworld/timelines/diy/garbagetl.playable",
                    "vehicleworld/timelines/diy/miamoundtl.playable",
                    "vehicleworld/timelines/diy/vacuumcleannertooltl.playable",
                    "vehicleworld/timelines/diy/waterpistoltooltl.playable",
                    "vehicleworld/timelines/diy/woodstl.playable",
                };
            }
        }
        public static partial class ui {
            /// <summary>
            /// Each image here has two constants: one with the bare file path, and one with the
            /// same path plus "[name]" for the sprite inside that file. The identifiers are written
            /// in Latin letters, unlike the file names, so the value is what decides which file is
            /// meant.
            /// </summary>
            public static class common {
                /// <summary>
                /// The value keeps the Chinese file name exactly. Only the identifier uses a Latin
                /// spelling.
                /// </summary>
                public const string _fan_hui_png = "vehicleworld/ui/common/返回.png";

                /// <summary>
                /// The sprite form repeats the file path and adds the sprite name in square
                /// brackets. The bracketed part is the file name without ".png".
                /// </summary>
                public const string _fan_hui_png_sprite = "vehicleworld/ui/common/返回.png[返回]";

                /// <summary>
                /// The path sorts before 金币栏.png because it is the shorter string with the same
                /// first two characters, so it comes first in both arrays.
                /// </summary>
                public const string _jin_bi_png = "vehicleworld/ui/common/金币.png";

                public const string _jin_bi_png_sprite = "vehicleworld/ui/common/金币.png[金币]";

                /// <summary>
                /// A different asset from _zu_zhuang_qu__jin_bi_lan_png further down, which lives
                /// in diyworkspace/assemble rather than in common.
                /// </summary>
                public const string _jin_bi_lan_png = "vehicleworld/ui/common/金币栏.png";

                public const string _jin_bi_lan_png_sprite = "vehicleworld/ui/common/金币栏.png[金币栏]";

                /// <summary>
                /// Six entries, with each file path directly followed by its sprite form. This
                /// order comes from ordinal sorting, since "[" after ".png" makes the sprite form
                /// the longer string with the same prefix.
                /// </summary>
                public static readonly string[] all = {
                    "vehicleworld/ui/common/返回.png",
                    "vehicleworld/ui/common/返回.png[返回]",
                    "vehicleworld/ui/common/金币.png",
                    "vehicleworld/ui/common/金币.png[金币]",
                    "vehicleworld/ui/common/金币栏.png",
                    "vehicleworld/ui/common/金币栏.png[金币栏]",
                };

                /// <summary>
                /// Holds only the three bracketed entries, the sprite forms of the same three files
                /// in the same order as in `all`, without the bare file paths.
                /// </summary>
                public static readonly string[] sprites = {
                    "vehicleworld/ui/common/返回.png[返回]",
                    "vehicleworld/ui/common/金币.png[金币]",
                    "vehicleworld/ui/common/金币栏.png[金币栏]",
                };
            }
            /// <summary>
            /// Holds one image and its sprite form. There is no `sprites` array in this class.
            /// </summary>
            public static class loading {
                /// <summary>
                /// The path part is lower case ("diy"), matching the other paths in this file.
                /// </summary>
                public const string diy_guo_du_jie_mian_png = "vehicleworld/ui/loading/diy过渡界面.png";

                /// <summary>
                /// The bracketed sprite name keeps upper-case "DIY" while the path before it has
                /// "diy". Case in the bracket differs from the path, so a sprite key cannot be
                /// built by lower-casing the whole string or by copying the file name.
                /// </summary>
                public const string diy_guo_du_jie_mian_png_sprite = "vehicleworld/ui/loading/diy过渡界面.png[DIY过渡界面]";

                /// <summary>
                /// Two entries, the file path followed by its sprite form.
                /// </summary>
                public static readonly string[] all = {
                    "vehicleworld/ui/loading/diy过渡界面.png",
                    "vehicleworld/ui/loading/diy过渡界面.png[DIY过渡界面]",
                };
            }
            public static partial class diyworkspace {
                public static partial class assemble {
                    /// <summary>
                    /// This part holds only the constants of assemble; its all and sprites arrays
                    /// are declared in vehicleworld.DiyWorkspace.cs.
                    /// </summary>
                    public const string _zu_zhuang_qu___xuan_zhong__kong_zhi_mian_ban_png = "vehicleworld/ui/diyworkspace/assemble/组装区- 选中-控制面板.png";

                    /// <summary>
                    /// This is the only path in the class with a space after the first hyphen, and
                    /// a space sorts before every other character that follows the hyphen in these
                    /// paths. That is why it is listed first.
                    /// </summary>
                    public const string _zu_zhuang_qu___xuan_zhong__kong_zhi_mian_ban_png_sprite = "vehicleworld/ui/diyworkspace/assemble/组装区- 选中-控制面板.png[组装区- 选中-控制面板]";

                    public const string _zu_zhuang_qu_ui_1_png = "vehicleworld/ui/diyworkspace/assemble/组装区-ui 1.png";

                    /// <summary>
                    /// The path is lower case ("ui 1") while the bracketed sprite name keeps "UI
                    /// 1". Every sprite constant in this class follows the same pattern, so the
                    /// bracket text has to come from the constant and not be derived from the path.
                    /// </summary>
                    public const string _zu_zhuang_qu_ui_1_png_sprite = "vehicleworld/ui/diyworkspace/assemble/组装区-ui 1.png[组装区-UI 1]";

                    public const string _zu_zhuang_qu_ui_png = "vehicleworld/ui/diyworkspace/assemble/组装区-ui.png";

                    public const string _zu_zhuang_qu_ui_png_sprite = "vehicleworld/ui/diyworkspace/assemble/组装区-ui.png[组装区-UI]";

                    public const string _zu_zhuang_qu_ui_xuan_zhong_png = "vehicleworld/ui/diyworkspace/assemble/组装区-ui选中.png";

                    public const string _zu_zhuang_qu_ui_xuan_zhong_png_sprite = "vehicleworld/ui/diyworkspace/assemble/组装区-ui选中.png[组装区-UI选中]";

                    /// <summary>
                    /// The file name contains a space before the "1", kept in both the path and the
                    /// sprite name, and written as an underscore in the identifier.
                    /// </summary>
                    public const string _zu_zhuang_qu_ui_zhe_zhao_1_png = "vehicleworld/ui/diyworkspace/assemble/组装区-ui遮罩 1.png";

                    public const string _zu_zhuang_qu_ui_zhe_zhao_1_png_sprite = "vehicleworld/ui/diyworkspace/assemble/组装区-ui遮罩 1.png[组装区-UI遮罩 1]";

                    public const string _zu_zhuang_qu_ui_zhe_zhao_png = "vehicleworld/ui/diyworkspace/assemble/组装区-ui遮罩.png";

                    public const string _zu_zhuang_qu_ui_zhe_zhao_png_sprite = "vehicleworld/ui/diyworkspace/assemble/组装区-ui遮罩.png[组装区-UI遮罩]";

                    /// <summary>
                    /// Many identifiers in this class differ only in a middle segment. They should
                    /// be chosen by comparing the value strings, because the Latin spelling does
                    /// not map back to the file names one-to-one.
                    /// </summary>
                    public const string _zu_zhuang_qu__wei_xuan__san_lan__che_ke_png = "vehicleworld/ui/diyworkspace/assemble/组装区-未选-三栏-车壳.png";

                    public const string _zu_zhuang_qu__wei_xuan__san_lan__che_ke_png_sprite = "vehicleworld/ui/diyworkspace/assemble/组装区-未选-三栏-车壳.png[组装区-未选-三栏-车壳]";

                    public const string _zu_zhuang_qu__wei_xuan__san_lan__che_lun_png = "vehicleworld/ui/diyworkspace/assemble/组装区-未选-三栏-车轮.png";

                    public const string _zu_zhuang_qu__wei_xuan__san_lan__che_lun_png_sprite = "vehicleworld/ui/diyworkspace/assemble/组装区-未选-三栏-车轮.png[组装区-未选-三栏-车轮]";

                    public const string _zu_zhuang_qu__wei_xuan__san_lan__pei_jian_png = "vehicleworld/ui/diyworkspace/assemble/组装区-未选-三栏-配件.png";

                    public const string _zu_zhuang_qu__wei_xuan__san_lan__pei_jian_png_sprite = "vehicleworld/ui/diyworkspace/assemble/组装区-未选-三栏-配件.png[组装区-未选-三栏-配件]";

                    /// <summary>
                    /// Pairs with _zu_zhuang_qu__xuan_zhong__e_lan__che_ke_png further down. The
                    /// values differ only in the segment after "组装区-".
                    /// </summary>
                    public const string _zu_zhuang_qu__wei_xuan__e_lan__che_ke_png = "vehicleworld/ui/diyworkspace/assemble/组装区-未选-二栏-车壳.png";

                    public const string _zu_zhuang_qu__wei_xuan__e_lan__che_ke_png_sprite = "vehicleworld/ui/diyworkspace/assemble/组装区-未选-二栏-车壳.png[组装区-未选-二栏-车壳]";

                    public const string _zu_zhuang_qu__wei_xuan__e_lan__che_ke_tu_biao_png = "vehicleworld/ui/diyworkspace/assemble/组装区-未选-二栏-车壳图标.png";

                    public const string _zu_zhuang_qu__wei_xuan__e_lan__che_ke_tu_biao_png_sprite = "vehicleworld/ui/diyworkspace/assemble/组装区-未选-二栏-车壳图标.png[组装区-未选-二栏-车壳图标]";

                    public const string _zu_zhuang_qu__wei_xuan__e_lan__che_lun_png = "vehicleworld/ui/diyworkspace/assemble/组装区-未选-二栏-车轮.png";

                    public const string _zu_zhuang_qu__wei_xuan__e_lan__che_lun_png_sprite = "vehicleworld/ui/diyworkspace/assemble/组装区-未选-二栏-车轮.png[组装区-未选-二栏-车轮]";

                    public const string _zu_zhuang_qu__wei_xuan__e_lan__che_lun_tu_biao_png = "vehicleworld/ui/diyworkspace/assemble/组装区-未选-二栏-车轮图标.png";

                    public const string _zu_zhuang_qu__wei_xuan__e_lan__che_lun_tu_biao_png_sprite = "vehicleworld/ui/diyworkspace/assemble/组装区-未选-二栏-车轮图标.png[组装区-未选-二栏-车轮图标]";

                    /// <summary>
                    /// Unlike its neighbours, there is no hyphen between "二栏" and "底版" in the file
                    /// name, so the value cannot be formed by joining the segments with hyphens.
                    /// </summary>
                    public const string _zu_zhuang_qu__wei_xuan__e_lan_di_ban_png = "vehicleworld/ui/diyworkspace/assemble/组装区-未选-二栏底版.png";

                    public const string _zu_zhuang_qu__wei_xuan__e_lan_di_ban_png_sprite = "vehicleworld/ui/diyworkspace/assemble/组装区-未选-二栏底版.png[组装区-未选-二栏底版]";

                    public const string _zu_zhuang_qu__xuan_zhong__san_lan__che_ke_png = "vehicleworld/ui/diyworkspace/assemble/组装区-选中-三栏-车壳.png";

                    public const string _zu_zhuang_qu__xuan_zhong__san_lan__che_ke_png_sprite = "vehicleworld/ui/diyworkspace/assemble/组装区-选中-三栏-车壳.png[组装区-选中-三栏-车壳]";

                    public const string _zu_zhuang_qu__xuan_zhong__san_lan__che_lun_png = "vehicleworld/ui/diyworkspace/assemble/组装区-选中-三栏-车轮.png";

                    public const string _zu_zhuang_qu__xuan_zhong__san_lan__che_lun_png_sprite = "vehicleworld/ui/diyworkspace/assemble/组装区-选中-三栏-车轮.png[组装区-选中-三栏-车轮]";

                    public const string _zu_zhuang_qu__xuan_zhong__san_lan__pei_jian_png = "vehicleworld/ui/diyworkspace/assemble/组装区-选中-三栏-配件.png";

                    public const string _zu_zhuang_qu__xuan_zhong__san_lan__pei_jian_png_sprite = "vehicleworld/ui/diyworkspace/assemble/组装区-选中-三栏-配件.png[组装区-选中-三栏-配件]";

                    public const string _zu_zhuang_qu__xuan_zhong__e_lan__che_ke_png = "vehicleworld/ui/diyworkspace/assemble/组装区-选中-二栏-车壳.png";

                    public const string _zu_zhuang_qu__xuan_zhong__e_lan__che_ke_png_sprite = "vehicleworld/ui/diyworkspace/assemble/组装区-选中-二栏-车壳.png[组装区-选中-二栏-车壳]";

                    public const string _zu_zhuang_qu__xuan_zhong__e_lan__che_ke_tu_biao_png = "vehicleworld/ui/diyworkspace/assemble/组装区-选中-二栏-车壳图标.png";

                    public const string _zu_zhuang_qu__xuan_zhong__e_lan__che_ke_tu_biao_png_sprite = "vehicleworld/ui/diyworkspace/assemble/组装区-选中-二栏-车壳图标.png[组装区-选中-二栏-车壳图标]";

                    public const string _zu_zhuang_qu__xuan_zhong__e_lan__che_lun_png = "vehicleworld/ui/diyworkspace/assemble/组装区-选中-二栏-车轮.png";

                    public const string _zu_zhuang_qu__xuan_zhong__e_lan__che_lun_png_sprite = "vehicleworld/ui/diyworkspace/assemble/组装区-选中-二栏-车轮.png[组装区-选中-二栏-车轮]";

                    public const string _zu_zhuang_qu__xuan_zhong__e_lan__che_lun_tu_biao_png = "vehicleworld/ui/diyworkspace/assemble/组装区-选中-二栏-车轮图标.png";

                    public const string _zu_zhuang_qu__xuan_zhong__e_lan__che_lun_tu_biao_png_sprite = "vehicleworld/ui/diyworkspace/assemble/组装区-选中-二栏-车轮图标.png[组装区-选中-二栏-车轮图标]";

                    public const string _zu_zhuang_qu__xuan_zhong__e_lan_di_ban_png = "vehicleworld/ui/diyworkspace/assemble/组装区-选中-二栏底版.png";

                    public const string _zu_zhuang_qu__xuan_zhong__e_lan_di_ban_png_sprite = "vehicleworld/ui/diyworkspace/assemble/组装区-选中-二栏底版.png[组装区-选中-二栏底版]";

                    /// <summary>
                    /// The file name matches one in ui/common except for the "组装区-" prefix and the
                    /// folder, so the two constants name separate assets.
                    /// </summary>
                    public const string _zu_zhuang_qu__jin_bi_lan_png = "vehicleworld/ui/diyworkspace/assemble/组装区-金币栏.png";

                    public const string _zu_zhuang_qu__jin_bi_lan_png_sprite = "vehicleworld/ui/diyworkspace/assemble/组装区-金币栏.png[组装区-金币栏]";

                    /// <summary>
                    /// The last file path in the class in ordinal order. Its sprite constant
                    /// follows it, as it does for every other file here.
                    /// </summary>
                    public const string _zu_zhuang_qu__suo_png = "vehicleworld/ui/diyworkspace/assemble/组装区-锁.png";

                    /// <summary>
                    /// The bracketed name repeats the file name without ".png", and in this case
                    /// there is no change of case between the path and the bracket.
                    /// </summary>
                    public const string _zu_zhuang_qu__suo_png_sprite = "vehicleworld/ui/diyworkspace/assemble/组装区-锁.png[组装区-锁]";
                }
            }
        }
    }
}
