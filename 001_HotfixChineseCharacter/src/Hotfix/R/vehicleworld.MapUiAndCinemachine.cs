/*
 * Mirrors the vehicleworld asset folders as nested static classes, so vehicleworld.ui.map.splits
 * matches the folder vehicleworld/ui/map/splits and code can name asset paths as constants instead
 * of typing them. Each image appears twice: once as the plain file path and once with its name in
 * square brackets after it. A folder class may hold one constant per form plus two arrays: all,
 * with both forms paired plain then bracketed, and sprites, with only the bracketed ones. In this
 * file mapmenu has only the arrays. Every class is partial, so other files can add members to the
 * same nested classes.
 */
namespace Hotfix.R
{
/// <summary>vehicleworld的元数据</summary>
public static partial class vehicleworld{
    /// <summary>元数据</summary>
    public static partial class ui{
        /// <summary>地图</summary>
        public static partial class map{
            /// <summary>mapmenu</summary>
            public static partial class mapmenu{
                /// <summary>地图.mapmenu所有文件</summary>
                public static readonly string[] all = new string[]{"vehicleworld/ui/map/mapmenu/地图入口.png","vehicleworld/ui/map/mapmenu/地图入口.png[地图入口]","vehicleworld/ui/map/mapmenu/尖尖-底座.png","vehicleworld/ui/map/mapmenu/尖尖-底座.png[尖尖-底座]","vehicleworld/ui/map/mapmenu/尖尖-过渡.png","vehicleworld/ui/map/mapmenu/尖尖-过渡.png[尖尖-过渡]","vehicleworld/ui/map/mapmenu/尖尖01.png","vehicleworld/ui/map/mapmenu/尖尖01.png[尖尖01]","vehicleworld/ui/map/mapmenu/尖尖02.png","vehicleworld/ui/map/mapmenu/尖尖02.png[尖尖02]","vehicleworld/ui/map/mapmenu/尖尖03.png","vehicleworld/ui/map/mapmenu/尖尖03.png[尖尖03]","vehicleworld/ui/map/mapmenu/尖尖04.png","vehicleworld/ui/map/mapmenu/尖尖04.png[尖尖04]","vehicleworld/ui/map/mapmenu/引导箭头.png","vehicleworld/ui/map/mapmenu/引导箭头.png[引导箭头]","vehicleworld/ui/map/mapmenu/浮想框-尖尖图标.png","vehicleworld/ui/map/mapmenu/浮想框-尖尖图标.png[浮想框-尖尖图标]","vehicleworld/ui/map/mapmenu/浮想框-底版.png","vehicleworld/ui/map/mapmenu/浮想框-底版.png[浮想框-底版]","vehicleworld/ui/map/mapmenu/虚拟点.png","vehicleworld/ui/map/mapmenu/虚拟点.png[虚拟点]","vehicleworld/ui/map/mapmenu/路障-计时框.png","vehicleworld/ui/map/mapmenu/路障-计时框.png[路障-计时框]","vehicleworld/ui/map/mapmenu/车库按钮01.png","vehicleworld/ui/map/mapmenu/车库按钮01.png[车库按钮01]","vehicleworld/ui/map/mapmenu/车库按钮02.png","vehicleworld/ui/map/mapmenu/车库按钮02.png[车库按钮02]","vehicleworld/ui/map/mapmenu/选车底版-未选中.png","vehicleworld/ui/map/mapmenu/选车底版-未选中.png[选车底版-未选中]","vehicleworld/ui/map/mapmenu/选车底版-选中.png","vehicleworld/ui/map/mapmenu/选车底版-选中.png[选车底版-选中]","vehicleworld/ui/map/mapmenu/选车按钮01.png","vehicleworld/ui/map/mapmenu/选车按钮01.png[选车按钮01]","vehicleworld/ui/map/mapmenu/选车按钮02.png","vehicleworld/ui/map/mapmenu/选车按钮02.png[选车按钮02]","vehicleworld/ui/map/mapmenu/选车按钮03.png","vehicleworld/ui/map/mapmenu/选车按钮03.png[选车按钮03]","vehicleworld/ui/map/mapmenu/选车过渡.png","vehicleworld/ui/map/mapmenu/选车过渡.png[选车过渡]"};
                /// <summary>地图.mapmenu所有图片</summary>
                public static readonly string[] sprites = new string[]{"vehicleworld/ui/map/mapmenu/地图入口.png[地图入口]","vehicleworld/ui/map/mapmenu/尖尖-底座.png[尖尖-底座]","vehicleworld/ui/map/mapmenu/尖尖-过渡.png[尖尖-过渡]","vehicleworld/ui/map/mapmenu/尖尖01.png[尖尖01]","vehicleworld/ui/map/mapmenu/尖尖02.png[尖尖02]","vehicleworld/ui/map/mapmenu/尖尖03.png[尖尖03]","vehicleworld/ui/map/mapmenu/尖尖04.png[尖尖04]","vehicleworld/ui/map/mapmenu/引导箭头.png[引导箭头]","vehicleworld/ui/map/mapmenu/浮想框-尖尖图标.png[浮想框-尖尖图标]","vehicleworld/ui/map/mapmenu/浮想框-底版.png[浮想框-底版]","vehicleworld/ui/map/mapmenu/虚拟点.png[虚拟点]","vehicleworld/ui/map/mapmenu/路障-计时框.png[路障-计时框]","vehicleworld/ui/map/mapmenu/车库按钮01.png[车库按钮01]","vehicleworld/ui/map/mapmenu/车库按钮02.png[车库按钮02]","vehicleworld/ui/map/mapmenu/选车底版-未选中.png[选车底版-未选中]","vehicleworld/ui/map/mapmenu/选车底版-选中.png[选车底版-选中]","vehicleworld/ui/map/mapmenu/选车按钮01.png[选车按钮01]","vehicleworld/ui/map/mapmenu/选车按钮02.png[选车按钮02]","vehicleworld/ui/map/mapmenu/选车按钮03.png[选车按钮03]","vehicleworld/ui/map/mapmenu/选车过渡.png[选车过渡]"};
            }
            /// <summary>obstaclepropmap</summary>
            public static partial class obstaclepropmap{
                /// <summary>地图</summary>
                public const string _fu_xiang_kuang__pu_bu_png = "vehicleworld/ui/map/obstaclepropmap/浮想框-瀑布.png";
                /// <summary>
                /// Bracketed form of the path above: the text in the brackets is the file name
                /// without its .png extension, and the member name is the plain constant's name
                /// with _sprite added. This same string is the second entry of all and the first
                /// entry of sprites.
                /// </summary>
                public const string _fu_xiang_kuang__pu_bu_png_sprite = "vehicleworld/ui/map/obstaclepropmap/浮想框-瀑布.png[浮想框-瀑布]";
                /// <summary>地图</summary>
                public const string _fu_xiang_kuang__dian_ti_png = "vehicleworld/ui/map/obstaclepropmap/浮想框-电梯.png";
                /// <summary>
                /// Second image of this folder; its two forms close the all array, and its
                /// bracketed form is the last of the two entries in sprites.
                /// </summary>
                public const string _fu_xiang_kuang__dian_ti_png_sprite = "vehicleworld/ui/map/obstaclepropmap/浮想框-电梯.png[浮想框-电梯]";
                /// <summary>地图.obstaclepropmap所有文件</summary>
                public static readonly string[] all = new string[]{"vehicleworld/ui/map/obstaclepropmap/浮想框-瀑布.png","vehicleworld/ui/map/obstaclepropmap/浮想框-瀑布.png[浮想框-瀑布]","vehicleworld/ui/map/obstaclepropmap/浮想框-电梯.png","vehicleworld/ui/map/obstaclepropmap/浮想框-电梯.png[浮想框-电梯]"};
                /// <summary>地图.obstaclepropmap所有图片</summary>
                public static readonly string[] sprites = new string[]{"vehicleworld/ui/map/obstaclepropmap/浮想框-瀑布.png[浮想框-瀑布]","vehicleworld/ui/map/obstaclepropmap/浮想框-电梯.png[浮想框-电梯]"};
            }
            /// <summary>splits</summary>
            public static partial class splits{
                /// <summary>地图</summary>
                public const string _01_png = "vehicleworld/ui/map/splits/01.png";
                /// <summary>
                /// The member name is the file name with a leading underscore and the dot turned
                /// into an underscore, so 01.png gives _01_png and its bracketed form 01.png[01]
                /// gives _01_png_sprite; the leading underscore is needed here because a C#
                /// identifier cannot start with a digit.
                /// </summary>
                public const string _01_png_sprite = "vehicleworld/ui/map/splits/01.png[01]";
                /// <summary>地图</summary>
                public const string _02_png = "vehicleworld/ui/map/splits/02.png";
                /// <summary>
                /// Same pattern for 02.png: its two forms are the third and fourth entries of all,
                /// and the bracketed one is the second entry of sprites.
                /// </summary>
                public const string _02_png_sprite = "vehicleworld/ui/map/splits/02.png[02]";
                /// <summary>地图</summary>
                public const string _03_png = "vehicleworld/ui/map/splits/03.png";
                /// <summary>
                /// Last of the three images, so all holds six entries, two per file, and sprites
                /// holds three. The arrays are literal lists, so a new file in this folder needs
                /// its entries added to both by hand as well as its constants.
                /// </summary>
                public const string _03_png_sprite = "vehicleworld/ui/map/splits/03.png[03]";
                /// <summary>地图.splits所有文件</summary>
                public static readonly string[] all = new string[]{"vehicleworld/ui/map/splits/01.png","vehicleworld/ui/map/splits/01.png[01]","vehicleworld/ui/map/splits/02.png","vehicleworld/ui/map/splits/02.png[02]","vehicleworld/ui/map/splits/03.png","vehicleworld/ui/map/splits/03.png[03]"};
                /// <summary>地图.splits所有图片</summary>
                public static readonly string[] sprites = new string[]{"vehicleworld/ui/map/splits/01.png[01]","vehicleworld/ui/map/splits/02.png[02]","vehicleworld/ui/map/splits/03.png[03]"};
            }
        }
    }
    /// <summary>cinemachine</summary>
    public static partial class cinemachine{
        /// <summary>
        /// Path to a Cinemachine .asset file, kept as a single plain constant: it is not an image,
        /// so it has no bracketed form, and this class defines no all or sprites arrays.
        /// </summary>
        public const string cinemachineimpulsechannels_asset = "vehicleworld/cinemachine/cinemachineimpulsechannels.asset";
    }
}
}
