/*
 * Maps image and material asset locations under vehicleworld/ui to C# names, so code can refer to
 * an asset by identifier instead of typing its path. The nested class path, such as
 * vehicleworld.ui.diyworkspace.wheel, repeats the folder segments of the strings it holds. Each
 * image has two entries: a plain path ending in .png, and a sprite key, which is that path
 * followed by a bracketed sprite name. Where a group has arrays, all pairs each path with its key,
 * and sprites holds only the keys, in the same order. Every member is static, set at type
 * initialization, and takes no input.
 */
namespace Hotfix.R
{
	public static partial class vehicleworld
	{
		public static partial class ui
		{
			public static partial class diyworkspace
			{
				public static partial class tool
				{
					/// <summary>
					/// Lists the five tool images, each path immediately followed by its sprite
					/// key, so the array has 10 entries: even indices hold paths and odd indices
					/// hold keys. For example, index 4 is tool03.png and index 5 is
					/// tool03.png[tool03]. The readonly modifier fixes only the array reference.
					/// Its elements can still be assigned, and every reader of this shared array
					/// would see such a write.
					/// </summary>
					public static readonly string[] all = new string[]
					{
						"vehicleworld/ui/diyworkspace/tool/tool01.png",
						"vehicleworld/ui/diyworkspace/tool/tool01.png[tool01]",
						"vehicleworld/ui/diyworkspace/tool/tool02.png",
						"vehicleworld/ui/diyworkspace/tool/tool02.png[tool02]",
						"vehicleworld/ui/diyworkspace/tool/tool03.png",
						"vehicleworld/ui/diyworkspace/tool/tool03.png[tool03]",
						"vehicleworld/ui/diyworkspace/tool/tool04.png",
						"vehicleworld/ui/diyworkspace/tool/tool04.png[tool04]",
						"vehicleworld/ui/diyworkspace/tool/tool05.png",
						"vehicleworld/ui/diyworkspace/tool/tool05.png[tool05]"
					};
					
					/// <summary>
					/// Holds only the sprite keys of the tool images, in the same order as all, so
					/// sprites[i] equals all[2 * i + 1]. With five images, sprites[2] and all[5]
					/// are both the tool03 key. A new image has to go into both arrays at matching
					/// positions, or that relation no longer holds.
					/// </summary>
					public static readonly string[] sprites = new string[]
					{
						"vehicleworld/ui/diyworkspace/tool/tool01.png[tool01]",
						"vehicleworld/ui/diyworkspace/tool/tool02.png[tool02]",
						"vehicleworld/ui/diyworkspace/tool/tool03.png[tool03]",
						"vehicleworld/ui/diyworkspace/tool/tool04.png[tool04]",
						"vehicleworld/ui/diyworkspace/tool/tool05.png[tool05]"
					};
				}
				
				/// <summary>
				/// This class is declared without partial, so every one of its members has to stay
				/// in this one declaration; a second declaration of the same nested class would not
				/// compile. It holds twenty images in two numbered series of 01 to 10, each with a
				/// path constant and a sprite-key constant, plus the combined arrays.
				/// </summary>
				public static class vehicleshell
				{
					/// <summary>
					/// Each const is a compile-time constant, so the C# compiler copies its value
					/// into every assembly that reads it; an edited path reaches those callers only
					/// after they are rebuilt. Identifiers for non-ASCII file names start with an
					/// underscore and keep the file's number and its png suffix.
					/// </summary>
					public const string _ka_che01_png = "vehicleworld/ui/diyworkspace/vehicleshell/卡车01.png";
					
					/// <summary>
					/// The _sprite form appends the sprite name in square brackets to the plain
					/// path. In this class the bracketed part repeats the file name without its
					/// extension.
					/// </summary>
					public const string _ka_che01_png_sprite = "vehicleworld/ui/diyworkspace/vehicleshell/卡车01.png[卡车01]";
					
					public const string _ka_che02_png = "vehicleworld/ui/diyworkspace/vehicleshell/卡车02.png";
					
					public const string _ka_che02_png_sprite = "vehicleworld/ui/diyworkspace/vehicleshell/卡车02.png[卡车02]";
					
					public const string _ka_che03_png = "vehicleworld/ui/diyworkspace/vehicleshell/卡车03.png";
					
					public const string _ka_che03_png_sprite = "vehicleworld/ui/diyworkspace/vehicleshell/卡车03.png[卡车03]";
					
					public const string _ka_che04_png = "vehicleworld/ui/diyworkspace/vehicleshell/卡车04.png";
					
					public const string _ka_che04_png_sprite = "vehicleworld/ui/diyworkspace/vehicleshell/卡车04.png[卡车04]";
					
					public const string _ka_che05_png = "vehicleworld/ui/diyworkspace/vehicleshell/卡车05.png";
					
					public const string _ka_che05_png_sprite = "vehicleworld/ui/diyworkspace/vehicleshell/卡车05.png[卡车05]";
					
					public const string _ka_che06_png = "vehicleworld/ui/diyworkspace/vehicleshell/卡车06.png";
					
					public const string _ka_che06_png_sprite = "vehicleworld/ui/diyworkspace/vehicleshell/卡车06.png[卡车06]";
					
					public const string _ka_che07_png = "vehicleworld/ui/diyworkspace/vehicleshell/卡车07.png";
					
					public const string _ka_che07_png_sprite = "vehicleworld/ui/diyworkspace/vehicleshell/卡车07.png[卡车07]";
					
					public const string _ka_che08_png = "vehicleworld/ui/diyworkspace/vehicleshell/卡车08.png";
					
					public const string _ka_che08_png_sprite = "vehicleworld/ui/diyworkspace/vehicleshell/卡车08.png[卡车08]";
					
					public const string _ka_che09_png = "vehicleworld/ui/diyworkspace/vehicleshell/卡车09.png";
					
					public const string _ka_che09_png_sprite = "vehicleworld/ui/diyworkspace/vehicleshell/卡车09.png[卡车09]";
					
					public const string _ka_che10_png = "vehicleworld/ui/diyworkspace/vehicleshell/卡车10.png";
					
					public const string _ka_che10_png_sprite = "vehicleworld/ui/diyworkspace/vehicleshell/卡车10.png[卡车10]";
					
					/// <summary>
					/// Starts the second numbered series of this folder, which follows the same
					/// path and _sprite pattern as the first, from 01 to 10.
					/// </summary>
					public const string _xiao_qi_che01_png = "vehicleworld/ui/diyworkspace/vehicleshell/小汽车01.png";
					
					public const string _xiao_qi_che01_png_sprite = "vehicleworld/ui/diyworkspace/vehicleshell/小汽车01.png[小汽车01]";
					
					public const string _xiao_qi_che02_png = "vehicleworld/ui/diyworkspace/vehicleshell/小汽车02.png";
					
					public const string _xiao_qi_che02_png_sprite = "vehicleworld/ui/diyworkspace/vehicleshell/小汽车02.png[小汽车02]";
					
					public const string _xiao_qi_che03_png = "vehicleworld/ui/diyworkspace/vehicleshell/小汽车03.png";
					
					public const string _xiao_qi_che03_png_sprite = "vehicleworld/ui/diyworkspace/vehicleshell/小汽车03.png[小汽车03]";
					
					public const string _xiao_qi_che04_png = "vehicleworld/ui/diyworkspace/vehicleshell/小汽车04.png";
					
					public const string _xiao_qi_che04_png_sprite = "vehicleworld/ui/diyworkspace/vehicleshell/小汽车04.png[小汽车04]";
					
					public const string _xiao_qi_che05_png = "vehicleworld/ui/diyworkspace/vehicleshell/小汽车05.png";
					
					public const string _xiao_qi_che05_png_sprite = "vehicleworld/ui/diyworkspace/vehicleshell/小汽车05.png[小汽车05]";
					
					public const string _xiao_qi_che06_png = "vehicleworld/ui/diyworkspace/vehicleshell/小汽车06.png";
					
					public const string _xiao_qi_che06_png_sprite = "vehicleworld/ui/diyworkspace/vehicleshell/小汽车06.png[小汽车06]";
					
					public const string _xiao_qi_che07_png = "vehicleworld/ui/diyworkspace/vehicleshell/小汽车07.png";
					
					public const string _xiao_qi_che07_png_sprite = "vehicleworld/ui/diyworkspace/vehicleshell/小汽车07.png[小汽车07]";
					
					public const string _xiao_qi_che08_png = "vehicleworld/ui/diyworkspace/vehicleshell/小汽车08.png";
					
					public const string _xiao_qi_che08_png_sprite = "vehicleworld/ui/diyworkspace/vehicleshell/小汽车08.png[小汽车08]";
					
					public const string _xiao_qi_che09_png = "vehicleworld/ui/diyworkspace/vehicleshell/小汽车09.png";
					
					public const string _xiao_qi_che09_png_sprite = "vehicleworld/ui/diyworkspace/vehicleshell/小汽车09.png[小汽车09]";
					
					public const string _xiao_qi_che10_png = "vehicleworld/ui/diyworkspace/vehicleshell/小汽车10.png";
					
					public const string _xiao_qi_che10_png_sprite = "vehicleworld/ui/diyworkspace/vehicleshell/小汽车10.png[小汽车10]";
					
					/// <summary>
					/// Forty entries: the twenty paths of this class, each followed by its sprite
					/// key, with all ten of the first series before the ten of the second. These
					/// strings repeat the constants above as separate literals rather than
					/// referring to them, so a path changed in one place must also be changed in
					/// the other.
					/// </summary>
					public static readonly string[] all = new string[]
					{
						"vehicleworld/ui/diyworkspace/vehicleshell/卡车01.png",
						"vehicleworld/ui/diyworkspace/vehicleshell/卡车01.png[卡车01]",
						"vehicleworld/ui/diyworkspace/vehicleshell/卡车02.png",
						"vehicleworld/ui/diyworkspace/vehicleshell/卡车02.png[卡车02]",
						"vehicleworld/ui/diyworkspace/vehicleshell/卡车03.png",
						"vehicleworld/ui/diyworkspace/vehicleshell/卡车03.png[卡车03]",
						"vehicleworld/ui/diyworkspace/vehicleshell/卡车04.png",
						"vehicleworld/ui/diyworkspace/vehicleshell/卡车04.png[卡车04]",
						"vehicleworld/ui/diyworkspace/vehicleshell/卡车05.png",
						"vehicleworld/ui/diyworkspace/vehicleshell/卡车05.png[卡车05]",
						"vehicleworld/ui/diyworkspace/vehicleshell/卡车06.png",
						"vehicleworld/ui/diyworkspace/vehicleshell/卡车06.png[卡车06]",
						"vehicleworld/ui/diyworkspace/vehicleshell/卡车07.png",
						"vehicleworld/ui/diyworkspace/vehicleshell/卡车07.png[卡车07]",
						"vehicleworld/ui/diyworkspace/vehicleshell/卡车08.png",
						"vehicleworld/ui/diyworkspace/vehicleshell/卡车08.png[卡车08]",
						"vehicleworld/ui/diyworkspace/vehicleshell/卡车09.png",
						"vehicleworld/ui/diyworkspace/vehicleshell/卡车09.png[卡车09]",
						"vehicleworld/ui/diyworkspace/vehicleshell/卡车10.png",
						"vehicleworld/ui/diyworkspace/vehicleshell/卡车10.png[卡车10]",
						"vehicleworld/ui/diyworkspace/vehicleshell/小汽车01.png",
						"vehicleworld/ui/diyworkspace/vehicleshell/小汽车01.png[小汽车01]",
						"vehicleworld/ui/diyworkspace/vehicleshell/小汽车02.png",
						"vehicleworld/ui/diyworkspace/vehicleshell/小汽车02.png[小汽车02]",
						"vehicleworld/ui/diyworkspace/vehicleshell/小汽车03.png",
						"vehicleworld/ui/diyworkspace/vehicleshell/小汽车03.png[小汽车03]",
						"vehicleworld/ui/diyworkspace/vehicleshell/小汽车04.png",
						"vehicleworld/ui/diyworkspace/vehicleshell/小汽车04.png[小汽车04]",
						"vehicleworld/ui/diyworkspace/vehicleshell/小汽车05.png",
						"vehicleworld/ui/diyworkspace/vehicleshell/小汽车05.png[小汽车05]",
						"vehicleworld/ui/diyworkspace/vehicleshell/小汽车06.png",
						"vehicleworld/ui/diyworkspace/vehicleshell/小汽车06.png[小汽车06]",
						"vehicleworld/ui/diyworkspace/vehicleshell/小汽车07.png",
						"vehicleworld/ui/diyworkspace/vehicleshell/小汽车07.png[小汽车07]",
						"vehicleworld/ui/diyworkspace/vehicleshell/小汽车08.png",
						"vehicleworld/ui/diyworkspace/vehicleshell/小汽车08.png[小汽车08]",
						"vehicleworld/ui/diyworkspace/vehicleshell/小汽车09.png",
						"vehicleworld/ui/diyworkspace/vehicleshell/小汽车09.png[小汽车09]",
						"vehicleworld/ui/diyworkspace/vehicleshell/小汽车10.png",
						"vehicleworld/ui/diyworkspace/vehicleshell/小汽车10.png[小汽车10]"
					};
					
					/// <summary>
					/// Twenty sprite keys in the order of all. For example, sprites[10] is the
					/// first key of the second series and equals all[21], because all[20] holds
					/// that image's plain path.
					/// </summary>
					public static readonly string[] sprites = new string[]
					{
						"vehicleworld/ui/diyworkspace/vehicleshell/卡车01.png[卡车01]",
						"vehicleworld/ui/diyworkspace/vehicleshell/卡车02.png[卡车02]",
						"vehicleworld/ui/diyworkspace/vehicleshell/卡车03.png[卡车03]",
						"vehicleworld/ui/diyworkspace/vehicleshell/卡车04.png[卡车04]",
						"vehicleworld/ui/diyworkspace/vehicleshell/卡车05.png[卡车05]",
						"vehicleworld/ui/diyworkspace/vehicleshell/卡车06.png[卡车06]",
						"vehicleworld/ui/diyworkspace/vehicleshell/卡车07.png[卡车07]",
						"vehicleworld/ui/diyworkspace/vehicleshell/卡车08.png[卡车08]",
						"vehicleworld/ui/diyworkspace/vehicleshell/卡车09.png[卡车09]",
						"vehicleworld/ui/diyworkspace/vehicleshell/卡车10.png[卡车10]",
						"vehicleworld/ui/diyworkspace/vehicleshell/小汽车01.png[小汽车01]",
						"vehicleworld/ui/diyworkspace/vehicleshell/小汽车02.png[小汽车02]",
						"vehicleworld/ui/diyworkspace/vehicleshell/小汽车03.png[小汽车03]",
						"vehicleworld/ui/diyworkspace/vehicleshell/小汽车04.png[小汽车04]",
						"vehicleworld/ui/diyworkspace/vehicleshell/小汽车05.png[小汽车05]",
						"vehicleworld/ui/diyworkspace/vehicleshell/小汽车06.png[小汽车06]",
						"vehicleworld/ui/diyworkspace/vehicleshell/小汽车07.png[小汽车07]",
						"vehicleworld/ui/diyworkspace/vehicleshell/小汽车08.png[小汽车08]",
						"vehicleworld/ui/diyworkspace/vehicleshell/小汽车09.png[小汽车09]",
						"vehicleworld/ui/diyworkspace/vehicleshell/小汽车10.png[小汽车10]"
					};
				}
				
				/// <summary>
				/// Also non-partial, holding six wheel images. Unlike the tool group, the bracketed
				/// sprite names here begin with a capital W while the file names are all lower
				/// case, so a key cannot be rebuilt by appending the file stem as it appears in the
				/// path.
				/// </summary>
				public static class wheel
				{
					public const string wheel01_png = "vehicleworld/ui/diyworkspace/wheel/wheel01.png";
					
					/// <summary>
					/// The bracketed name Wheel01 differs in case from the file name wheel01.png,
					/// so an ordinal string comparison against a key built from the lower-case stem
					/// would not match this constant.
					/// </summary>
					public const string wheel01_png_sprite = "vehicleworld/ui/diyworkspace/wheel/wheel01.png[Wheel01]";
					
					public const string wheel02_png = "vehicleworld/ui/diyworkspace/wheel/wheel02.png";
					
					public const string wheel02_png_sprite = "vehicleworld/ui/diyworkspace/wheel/wheel02.png[Wheel02]";
					
					public const string wheel03_png = "vehicleworld/ui/diyworkspace/wheel/wheel03.png";
					
					public const string wheel03_png_sprite = "vehicleworld/ui/diyworkspace/wheel/wheel03.png[Wheel03]";
					
					public const string wheel04_png = "vehicleworld/ui/diyworkspace/wheel/wheel04.png";
					
					public const string wheel04_png_sprite = "vehicleworld/ui/diyworkspace/wheel/wheel04.png[Wheel04]";
					
					public const string wheel05_png = "vehicleworld/ui/diyworkspace/wheel/wheel05.png";
					
					public const string wheel05_png_sprite = "vehicleworld/ui/diyworkspace/wheel/wheel05.png[Wheel05]";
					
					public const string wheel06_png = "vehicleworld/ui/diyworkspace/wheel/wheel06.png";
					
					public const string wheel06_png_sprite = "vehicleworld/ui/diyworkspace/wheel/wheel06.png[Wheel06]";
					
					/// <summary>
					/// Twelve entries for six wheels, from wheel01 to wheel06, each as path then
					/// key. The bracketed parts keep the capital W of the constants above.
					/// </summary>
					public static readonly string[] all = new string[]
					{
						"vehicleworld/ui/diyworkspace/wheel/wheel01.png",
						"vehicleworld/ui/diyworkspace/wheel/wheel01.png[Wheel01]",
						"vehicleworld/ui/diyworkspace/wheel/wheel02.png",
						"vehicleworld/ui/diyworkspace/wheel/wheel02.png[Wheel02]",
						"vehicleworld/ui/diyworkspace/wheel/wheel03.png",
						"vehicleworld/ui/diyworkspace/wheel/wheel03.png[Wheel03]",
						"vehicleworld/ui/diyworkspace/wheel/wheel04.png",
						"vehicleworld/ui/diyworkspace/wheel/wheel04.png[Wheel04]",
						"vehicleworld/ui/diyworkspace/wheel/wheel05.png",
						"vehicleworld/ui/diyworkspace/wheel/wheel05.png[Wheel05]",
						"vehicleworld/ui/diyworkspace/wheel/wheel06.png",
						"vehicleworld/ui/diyworkspace/wheel/wheel06.png[Wheel06]"
					};
					
					/// <summary>
					/// Six keys, with sprites[i] equal to all[2 * i + 1]; for example, sprites[5]
					/// and all[11] both hold the wheel06 key.
					/// </summary>
					public static readonly string[] sprites = new string[]
					{
						"vehicleworld/ui/diyworkspace/wheel/wheel01.png[Wheel01]",
						"vehicleworld/ui/diyworkspace/wheel/wheel02.png[Wheel02]",
						"vehicleworld/ui/diyworkspace/wheel/wheel03.png[Wheel03]",
						"vehicleworld/ui/diyworkspace/wheel/wheel04.png[Wheel04]",
						"vehicleworld/ui/diyworkspace/wheel/wheel05.png[Wheel05]",
						"vehicleworld/ui/diyworkspace/wheel/wheel06.png[Wheel06]"
					};
				}
				
				/// <summary>
				/// This is the only group in this file that holds a non-image asset. It has no
				/// sprite key and no arrays, only a single .mat path.
				/// </summary>
				public static class material
				{
					/// <summary>
					/// A material path gets no bracketed form; in this file the bracket suffix
					/// appears only on .png paths.
					/// </summary>
					public const string uigray_mat = "vehicleworld/ui/diyworkspace/material/uigray.mat";
				}
			}
			
			public static partial class map
			{
				/// <summary>
				/// Nested under map rather than diyworkspace, so its paths begin with
				/// vehicleworld/ui/map/guidechangecar. It holds nineteen images: twelve with ASCII
				/// file names and seven with non-ASCII names.
				/// </summary>
				public static class guidechangecar
				{
					/// <summary>
					/// An ASCII file name becomes an identifier by replacing its dot with an
					/// underscore, so car.png becomes car_png, and the sprite constant adds _sprite
					/// to that.
					/// </summary>
					public const string car_png = "vehicleworld/ui/map/guidechangecar/car.png";
					
					/// <summary>
					/// The bracketed sprite name Car is capitalized while the file name car.png is
					/// not. All twelve ASCII images in this class follow that pattern.
					/// </summary>
					public const string car_png_sprite = "vehicleworld/ui/map/guidechangecar/car.png[Car]";
					
					public const string case_png = "vehicleworld/ui/map/guidechangecar/case.png";
					
					public const string case_png_sprite = "vehicleworld/ui/map/guidechangecar/case.png[Case]";
					
					public const string chick_png = "vehicleworld/ui/map/guidechangecar/chick.png";
					
					public const string chick_png_sprite = "vehicleworld/ui/map/guidechangecar/chick.png[Chick]";
					
					public const string cow_png = "vehicleworld/ui/map/guidechangecar/cow.png";
					
					public const string cow_png_sprite = "vehicleworld/ui/map/guidechangecar/cow.png[Cow]";
					
					public const string dog_png = "vehicleworld/ui/map/guidechangecar/dog.png";
					
					public const string dog_png_sprite = "vehicleworld/ui/map/guidechangecar/dog.png[Dog]";
					
					public const string fire_png = "vehicleworld/ui/map/guidechangecar/fire.png";
					
					public const string fire_png_sprite = "vehicleworld/ui/map/guidechangecar/fire.png[Fire]";
					
					public const string garbage_png = "vehicleworld/ui/map/guidechangecar/garbage.png";
					
					public const string garbage_png_sprite = "vehicleworld/ui/map/guidechangecar/garbage.png[Garbage]";
					
					public const string mound_png = "vehicleworld/ui/map/guidechangecar/mound.png";
					
					public const string mound_png_sprite = "vehicleworld/ui/map/guidechangecar/mound.png[Mound]";
					
					public const string paper_png = "vehicleworld/ui/map/guidechangecar/paper.png";
					
					public const string paper_png_sprite = "vehicleworld/ui/map/guidechangecar/paper.png[Paper]";
					
					public const string rock_png = "vehicleworld/ui/map/guidechangecar/rock.png";
					
					public const string rock_png_sprite = "vehicleworld/ui/map/guidechangecar/rock.png[Rock]";
					
					public const string treasurechest_png = "vehicleworld/ui/map/guidechangecar/treasurechest.png";
					
					/// <summary>
					/// Here the bracketed name is TreasureChest, with a capital in the middle that
					/// the lower-case file name treasurechest.png does not show. The key therefore
					/// has to be taken from this constant and cannot be derived from the file name.
					/// </summary>
					public const string treasurechest_png_sprite = "vehicleworld/ui/map/guidechangecar/treasurechest.png[TreasureChest]";
					
					public const string web_png = "vehicleworld/ui/map/guidechangecar/web.png";
					
					public const string web_png_sprite = "vehicleworld/ui/map/guidechangecar/web.png[Web]";
					
					/// <summary>
					/// From here on the file names are non-ASCII and contain hyphens. Each hyphen
					/// in the file name appears as a doubled underscore in the identifier, and the
					/// bracketed sprite name repeats the file name with its hyphens included.
					/// </summary>
					public const string _tou_ying_yi__dan_chuang__shi_yi_png = "vehicleworld/ui/map/guidechangecar/投影仪-弹窗-示意.png";
					
					public const string _tou_ying_yi__dan_chuang__shi_yi_png_sprite = "vehicleworld/ui/map/guidechangecar/投影仪-弹窗-示意.png[投影仪-弹窗-示意]";
					
					/// <summary>
					/// This file name is a prefix of the one above, but the two are separate files
					/// with separate keys. A prefix match on either path would therefore hit both.
					/// </summary>
					public const string _tou_ying_yi__dan_chuang_png = "vehicleworld/ui/map/guidechangecar/投影仪-弹窗.png";
					
					public const string _tou_ying_yi__dan_chuang_png_sprite = "vehicleworld/ui/map/guidechangecar/投影仪-弹窗.png[投影仪-弹窗]";
					
					public const string _tou_ying_yi__wang_ge_png = "vehicleworld/ui/map/guidechangecar/投影仪-网格.png";
					
					public const string _tou_ying_yi__wang_ge_png_sprite = "vehicleworld/ui/map/guidechangecar/投影仪-网格.png[投影仪-网格]";
					
					public const string _tou_ying_yi__wang_ge_zhe_zhao__shi_yi_png = "vehicleworld/ui/map/guidechangecar/投影仪-网格遮罩-示意.png";
					
					public const string _tou_ying_yi__wang_ge_zhe_zhao__shi_yi_png_sprite = "vehicleworld/ui/map/guidechangecar/投影仪-网格遮罩-示意.png[投影仪-网格遮罩-示意]";
					
					/// <summary>
					/// With the entry above, this forms the same kind of nested pair: a plain name,
					/// and a variant that adds one trailing hyphenated segment, each kept as its
					/// own file and key.
					/// </summary>
					public const string _tou_ying_yi__wang_ge_zhe_zhao_png = "vehicleworld/ui/map/guidechangecar/投影仪-网格遮罩.png";
					
					public const string _tou_ying_yi__wang_ge_zhe_zhao_png_sprite = "vehicleworld/ui/map/guidechangecar/投影仪-网格遮罩.png[投影仪-网格遮罩]";
					
					public const string _tou_ying_yi__zhuang_shi_png = "vehicleworld/ui/map/guidechangecar/投影仪-装饰.png";
					
					public const string _tou_ying_yi__zhuang_shi_png_sprite = "vehicleworld/ui/map/guidechangecar/投影仪-装饰.png[投影仪-装饰]";
					
					public const string _tou_ying_yi__che_liang_wei_zhi_png = "vehicleworld/ui/map/guidechangecar/投影仪-车辆位置.png";
					
					public const string _tou_ying_yi__che_liang_wei_zhi_png_sprite = "vehicleworld/ui/map/guidechangecar/投影仪-车辆位置.png[投影仪-车辆位置]";
					
					/// <summary>
					/// Thirty-eight entries: each of the nineteen images as path then key. The
					/// ASCII names come first in alphabetical order, followed by the seven
					/// non-ASCII names, in the same order as the constants above.
					/// </summary>
					public static readonly string[] all = new string[]
					{
						"vehicleworld/ui/map/guidechangecar/car.png",
						"vehicleworld/ui/map/guidechangecar/car.png[Car]",
						"vehicleworld/ui/map/guidechangecar/case.png",
						"vehicleworld/ui/map/guidechangecar/case.png[Case]",
						"vehicleworld/ui/map/guidechangecar/chick.png",
						"vehicleworld/ui/map/guidechangecar/chick.png[Chick]",
						"vehicleworld/ui/map/guidechangecar/cow.png",
						"vehicleworld/ui/map/guidechangecar/cow.png[Cow]",
						"vehicleworld/ui/map/guidechangecar/dog.png",
						"vehicleworld/ui/map/guidechangecar/dog.png[Dog]",
						"vehicleworld/ui/map/guidechangecar/fire.png",
						"vehicleworld/ui/map/guidechangecar/fire.png[Fire]",
						"vehicleworld/ui/map/guidechangecar/garbage.png",
						"vehicleworld/ui/map/guidechangecar/garbage.png[Garbage]",
						"vehicleworld/ui/map/guidechangecar/mound.png",
						"vehicleworld/ui/map/guidechangecar/mound.png[Mound]",
						"vehicleworld/ui/map/guidechangecar/paper.png",
						"vehicleworld/ui/map/guidechangecar/paper.png[Paper]",
						"vehicleworld/ui/map/guidechangecar/rock.png",
						"vehicleworld/ui/map/guidechangecar/rock.png[Rock]",
						"vehicleworld/ui/map/guidechangecar/treasurechest.png",
						"vehicleworld/ui/map/guidechangecar/treasurechest.png[TreasureChest]",
						"vehicleworld/ui/map/guidechangecar/web.png",
						"vehicleworld/ui/map/guidechangecar/web.png[Web]",
						"vehicleworld/ui/map/guidechangecar/投影仪-弹窗-示意.png",
						"vehicleworld/ui/map/guidechangecar/投影仪-弹窗-示意.png[投影仪-弹窗-示意]",
						"vehicleworld/ui/map/guidechangecar/投影仪-弹窗.png",
						"vehicleworld/ui/map/guidechangecar/投影仪-弹窗.png[投影仪-弹窗]",
						"vehicleworld/ui/map/guidechangecar/投影仪-网格.png",
						"vehicleworld/ui/map/guidechangecar/投影仪-网格.png[投影仪-网格]",
						"vehicleworld/ui/map/guidechangecar/投影仪-网格遮罩-示意.png",
						"vehicleworld/ui/map/guidechangecar/投影仪-网格遮罩-示意.png[投影仪-网格遮罩-示意]",
						"vehicleworld/ui/map/guidechangecar/投影仪-网格遮罩.png",
						"vehicleworld/ui/map/guidechangecar/投影仪-网格遮罩.png[投影仪-网格遮罩]",
						"vehicleworld/ui/map/guidechangecar/投影仪-装饰.png",
						"vehicleworld/ui/map/guidechangecar/投影仪-装饰.png[投影仪-装饰]",
						"vehicleworld/ui/map/guidechangecar/投影仪-车辆位置.png",
						"vehicleworld/ui/map/guidechangecar/投影仪-车辆位置.png[投影仪-车辆位置]"
					};
					
					/// <summary>
					/// Nineteen sprite keys in the order of all. For example, sprites[12] is the
					/// first non-ASCII key and equals all[25], since the twelve ASCII images fill
					/// all[0] through all[23] and all[24] is that image's plain path.
					/// </summary>
					public static readonly string[] sprites = new string[]
					{
						"vehicleworld/ui/map/guidechangecar/car.png[Car]",
						"vehicleworld/ui/map/guidechangecar/case.png[Case]",
						"vehicleworld/ui/map/guidechangecar/chick.png[Chick]",
						"vehicleworld/ui/map/guidechangecar/cow.png[Cow]",
						"vehicleworld/ui/map/guidechangecar/dog.png[Dog]",
						"vehicleworld/ui/map/guidechangecar/fire.png[Fire]",
						"vehicleworld/ui/map/guidechangecar/garbage.png[Garbage]",
						"vehicleworld/ui/map/guidechangecar/mound.png[Mound]",
						"vehicleworld/ui/map/guidechangecar/paper.png[Paper]",
						"vehicleworld/ui/map/guidechangecar/rock.png[Rock]",
						"vehicleworld/ui/map/guidechangecar/treasurechest.png[TreasureChest]",
						"vehicleworld/ui/map/guidechangecar/web.png[Web]",
						"vehicleworld/ui/map/guidechangecar/投影仪-弹窗-示意.png[投影仪-弹窗-示意]",
						"vehicleworld/ui/map/guidechangecar/投影仪-弹窗.png[投影仪-弹窗]",
						"vehicleworld/ui/map/guidechangecar/投影仪-网格.png[投影仪-网格]",
						"vehicleworld/ui/map/guidechangecar/投影仪-网格遮罩-示意.png[投影仪-网格遮罩-示意]",
						"vehicleworld/ui/map/guidechangecar/投影仪-网格遮罩.png[投影仪-网格遮罩]",
						"vehicleworld/ui/map/guidechangecar/投影仪-装饰.png[投影仪-装饰]",
						"vehicleworld/ui/map/guidechangecar/投影仪-车辆位置.png[投影仪-车辆位置]"
					};
				}
				
				public static partial class mapmenu
				{
					/// <summary>
					/// This part holds only the constants of mapmenu; its "all" and "sprites"
					/// arrays are declared in vehicleworld.MapUiAndCinemachine.cs.
					/// </summary>
					public const string _di_tu_ru_kou_png = "vehicleworld/ui/map/mapmenu/地图入口.png";
					
					/// <summary>
					/// The constants in mapmenu come in the same path and _sprite pairs as
					/// elsewhere in this file, each pair naming one .png image whose bracketed name
					/// repeats the file name without .png.
					/// </summary>
					public const string _di_tu_ru_kou_png_sprite = "vehicleworld/ui/map/mapmenu/地图入口.png[地图入口]";
					
					/// <summary>
					/// The two hyphenated names sharing this prefix come before the numbered 01 to
					/// 04 series with the same prefix. Each hyphen again becomes a doubled
					/// underscore in the identifier.
					/// </summary>
					public const string _jian_jian__di_zuo_png = "vehicleworld/ui/map/mapmenu/尖尖-底座.png";
					
					public const string _jian_jian__di_zuo_png_sprite = "vehicleworld/ui/map/mapmenu/尖尖-底座.png[尖尖-底座]";
					
					public const string _jian_jian__guo_du_png = "vehicleworld/ui/map/mapmenu/尖尖-过渡.png";
					
					public const string _jian_jian__guo_du_png_sprite = "vehicleworld/ui/map/mapmenu/尖尖-过渡.png[尖尖-过渡]";
					
					public const string _jian_jian01_png = "vehicleworld/ui/map/mapmenu/尖尖01.png";
					
					public const string _jian_jian01_png_sprite = "vehicleworld/ui/map/mapmenu/尖尖01.png[尖尖01]";
					
					public const string _jian_jian02_png = "vehicleworld/ui/map/mapmenu/尖尖02.png";
					
					public const string _jian_jian02_png_sprite = "vehicleworld/ui/map/mapmenu/尖尖02.png[尖尖02]";
					
					public const string _jian_jian03_png = "vehicleworld/ui/map/mapmenu/尖尖03.png";
					
					public const string _jian_jian03_png_sprite = "vehicleworld/ui/map/mapmenu/尖尖03.png[尖尖03]";
					
					public const string _jian_jian04_png = "vehicleworld/ui/map/mapmenu/尖尖04.png";
					
					public const string _jian_jian04_png_sprite = "vehicleworld/ui/map/mapmenu/尖尖04.png[尖尖04]";
					
					public const string _yin_dao_jian_tou_png = "vehicleworld/ui/map/mapmenu/引导箭头.png";
					
					public const string _yin_dao_jian_tou_png_sprite = "vehicleworld/ui/map/mapmenu/引导箭头.png[引导箭头]";
					
					public const string _fu_xiang_kuang__jian_jian_tu_biao_png = "vehicleworld/ui/map/mapmenu/浮想框-尖尖图标.png";
					
					public const string _fu_xiang_kuang__jian_jian_tu_biao_png_sprite = "vehicleworld/ui/map/mapmenu/浮想框-尖尖图标.png[浮想框-尖尖图标]";
					
					public const string _fu_xiang_kuang__di_ban_png = "vehicleworld/ui/map/mapmenu/浮想框-底版.png";
					
					public const string _fu_xiang_kuang__di_ban_png_sprite = "vehicleworld/ui/map/mapmenu/浮想框-底版.png[浮想框-底版]";
					
					public const string _xu_ni_dian_png = "vehicleworld/ui/map/mapmenu/虚拟点.png";
					
					public const string _xu_ni_dian_png_sprite = "vehicleworld/ui/map/mapmenu/虚拟点.png[虚拟点]";
					
					public const string _lu_zhang__ji_shi_kuang_png = "vehicleworld/ui/map/mapmenu/路障-计时框.png";
					
					public const string _lu_zhang__ji_shi_kuang_png_sprite = "vehicleworld/ui/map/mapmenu/路障-计时框.png[路障-计时框]";
					
					/// <summary>
					/// A numbered pair, 01 and 02, each with its own path and sprite key. The
					/// number in the identifier, the file name and the bracketed name always match.
					/// </summary>
					public const string _che_ku_an_niu01_png = "vehicleworld/ui/map/mapmenu/车库按钮01.png";
					
					public const string _che_ku_an_niu01_png_sprite = "vehicleworld/ui/map/mapmenu/车库按钮01.png[车库按钮01]";
					
					public const string _che_ku_an_niu02_png = "vehicleworld/ui/map/mapmenu/车库按钮02.png";
					
					public const string _che_ku_an_niu02_png_sprite = "vehicleworld/ui/map/mapmenu/车库按钮02.png[车库按钮02]";
					
					/// <summary>
					/// This entry and the next differ only in the part after their last hyphen, and
					/// their identifiers differ the same way. Switching between the two means
					/// choosing the other constant, not editing a string.
					/// </summary>
					public const string _xuan_che_di_ban__wei_xuan_zhong_png = "vehicleworld/ui/map/mapmenu/选车底版-未选中.png";
					
					public const string _xuan_che_di_ban__wei_xuan_zhong_png_sprite = "vehicleworld/ui/map/mapmenu/选车底版-未选中.png[选车底版-未选中]";
					
					public const string _xuan_che_di_ban__xuan_zhong_png = "vehicleworld/ui/map/mapmenu/选车底版-选中.png";
					
					public const string _xuan_che_di_ban__xuan_zhong_png_sprite = "vehicleworld/ui/map/mapmenu/选车底版-选中.png[选车底版-选中]";
					
					/// <summary>
					/// Three numbered images, 01 to 03, follow the same pattern as the other
					/// numbered series in this file.
					/// </summary>
					public const string _xuan_che_an_niu01_png = "vehicleworld/ui/map/mapmenu/选车按钮01.png";
					
					public const string _xuan_che_an_niu01_png_sprite = "vehicleworld/ui/map/mapmenu/选车按钮01.png[选车按钮01]";
					
					public const string _xuan_che_an_niu02_png = "vehicleworld/ui/map/mapmenu/选车按钮02.png";
					
					public const string _xuan_che_an_niu02_png_sprite = "vehicleworld/ui/map/mapmenu/选车按钮02.png[选车按钮02]";
					
					public const string _xuan_che_an_niu03_png = "vehicleworld/ui/map/mapmenu/选车按钮03.png";
					
					public const string _xuan_che_an_niu03_png_sprite = "vehicleworld/ui/map/mapmenu/选车按钮03.png[选车按钮03]";
					
					public const string _xuan_che_guo_du_png = "vehicleworld/ui/map/mapmenu/选车过渡.png";
					
					/// <summary>
					/// The last constant pair in this class and in the file. Like every sprite key
					/// in mapmenu, it is the plain path followed by the file stem in square
					/// brackets.
					/// </summary>
					public const string _xuan_che_guo_du_png_sprite = "vehicleworld/ui/map/mapmenu/选车过渡.png[选车过渡]";
				}
			}
		}
	}
}
