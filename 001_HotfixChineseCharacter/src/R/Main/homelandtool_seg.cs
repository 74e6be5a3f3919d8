/*
 * Supplies string constants that name PNG paths under homelandtool.seg/ui/, with one nested static
 * class per folder and an all array in each class that lists that folder's paths. No method here
 * reads, loads or checks a file. The outer class and the ui class mirror the first two path
 * segments, and each innermost class mirrors a folder name, so a path is reached as
 * homelandtool_seg.ui.<folder>.<constant>. The only shared state is the six all arrays. Each array
 * is filled by its own class's static initializer before that class is first used, so callers need
 * no setup call and no call order.
 */
using XPI;
using UnityEngine;

namespace Hotfix.ChineseCharacter.R.Main
{
	/// <summary>
	/// 资源命名空间：R.Main
	/// </summary>
	public static class homelandtool_seg
	{
		/// <summary>
		/// Holds the six folder classes and has no members of its own. A new folder needs a new
		/// nested class here with its constants and its own all array. Every path string inside
		/// that class must start with homelandtool.seg/ui/ and the folder name, as the existing
		/// classes do.
		/// </summary>
		public static class ui {
			/// <summary>
			/// Ten constants for the cakesprite folder. The file names differ only in their
			/// trailing number, which runs from 1 to 10.
			/// </summary>
			public static class cakesprite {
				/// <summary>
				/// Identifiers follow one rule throughout the document. A leading underscore is
				/// added, each character of the file name becomes a lowercase syllable joined by
				/// single underscores, an underscore in the file name becomes a double underscore,
				/// and .png becomes _png. Here the first three characters give _dan_gao_dian, the
				/// separator gives __, the next three give tian_tian_quan, and _1.png gives _1_png.
				/// </summary>
				public const string _dan_gao_dian__tian_tian_quan_1_png = "homelandtool.seg/ui/cakesprite/蛋糕店_甜甜圈_1.png";
				/// <summary>
				/// The _10 file is declared straight after _1, before _2. That order carries into
				/// the all array below, so array position does not follow the number in the file
				/// name.
				/// </summary>
				public const string _dan_gao_dian__tian_tian_quan_10_png = "homelandtool.seg/ui/cakesprite/蛋糕店_甜甜圈_10.png";
				public const string _dan_gao_dian__tian_tian_quan_2_png = "homelandtool.seg/ui/cakesprite/蛋糕店_甜甜圈_2.png";
				public const string _dan_gao_dian__tian_tian_quan_3_png = "homelandtool.seg/ui/cakesprite/蛋糕店_甜甜圈_3.png";
				public const string _dan_gao_dian__tian_tian_quan_4_png = "homelandtool.seg/ui/cakesprite/蛋糕店_甜甜圈_4.png";
				public const string _dan_gao_dian__tian_tian_quan_5_png = "homelandtool.seg/ui/cakesprite/蛋糕店_甜甜圈_5.png";
				public const string _dan_gao_dian__tian_tian_quan_6_png = "homelandtool.seg/ui/cakesprite/蛋糕店_甜甜圈_6.png";
				public const string _dan_gao_dian__tian_tian_quan_7_png = "homelandtool.seg/ui/cakesprite/蛋糕店_甜甜圈_7.png";
				public const string _dan_gao_dian__tian_tian_quan_8_png = "homelandtool.seg/ui/cakesprite/蛋糕店_甜甜圈_8.png";
				public const string _dan_gao_dian__tian_tian_quan_9_png = "homelandtool.seg/ui/cakesprite/蛋糕店_甜甜圈_9.png";
				/// <summary>
				/// Contains all 10 cakesprite constants in declaration order. Traced: all[0] is _1,
				/// all[1] is _10, all[2] is _2 and all[9] is _9. To reach file number N, use the
				/// named constant rather than all[N-1]. readonly only stops the field from being
				/// pointed at another array. Writing all[i] changes the entry for every reader of
				/// this array, while the const fields keep their values.
				/// </summary>
				public static readonly string[] all = new string[]{
					_dan_gao_dian__tian_tian_quan_1_png,
					_dan_gao_dian__tian_tian_quan_10_png,
					_dan_gao_dian__tian_tian_quan_2_png,
					_dan_gao_dian__tian_tian_quan_3_png,
					_dan_gao_dian__tian_tian_quan_4_png,
					_dan_gao_dian__tian_tian_quan_5_png,
					_dan_gao_dian__tian_tian_quan_6_png,
					_dan_gao_dian__tian_tian_quan_7_png,
					_dan_gao_dian__tian_tian_quan_8_png,
					_dan_gao_dian__tian_tian_quan_9_png,
				};
			}

			/// <summary>
			/// Fifteen constants for the candysprite folder, in five groups (qiu1 to qiu5) of three
			/// files each, suffixed _01, _02 and _03.
			/// </summary>
			public static class candysprite {
				/// <summary>
				/// A digit that follows a character in the file name attaches to that character's
				/// syllable with no underscore, so the second segment 球1 becomes qiu1. The real
				/// underscore before 01 stays single, because it joins two parts of the same
				/// segment.
				/// </summary>
				public const string _tang_guo_le_yuan__qiu1_01_png = "homelandtool.seg/ui/candysprite/糖果乐园_球1_01.png";
				public const string _tang_guo_le_yuan__qiu1_02_png = "homelandtool.seg/ui/candysprite/糖果乐园_球1_02.png";
				public const string _tang_guo_le_yuan__qiu1_03_png = "homelandtool.seg/ui/candysprite/糖果乐园_球1_03.png";
				public const string _tang_guo_le_yuan__qiu2_01_png = "homelandtool.seg/ui/candysprite/糖果乐园_球2_01.png";
				public const string _tang_guo_le_yuan__qiu2_02_png = "homelandtool.seg/ui/candysprite/糖果乐园_球2_02.png";
				public const string _tang_guo_le_yuan__qiu2_03_png = "homelandtool.seg/ui/candysprite/糖果乐园_球2_03.png";
				public const string _tang_guo_le_yuan__qiu3_01_png = "homelandtool.seg/ui/candysprite/糖果乐园_球3_01.png";
				public const string _tang_guo_le_yuan__qiu3_02_png = "homelandtool.seg/ui/candysprite/糖果乐园_球3_02.png";
				public const string _tang_guo_le_yuan__qiu3_03_png = "homelandtool.seg/ui/candysprite/糖果乐园_球3_03.png";
				public const string _tang_guo_le_yuan__qiu4_01_png = "homelandtool.seg/ui/candysprite/糖果乐园_球4_01.png";
				public const string _tang_guo_le_yuan__qiu4_02_png = "homelandtool.seg/ui/candysprite/糖果乐园_球4_02.png";
				public const string _tang_guo_le_yuan__qiu4_03_png = "homelandtool.seg/ui/candysprite/糖果乐园_球4_03.png";
				public const string _tang_guo_le_yuan__qiu5_01_png = "homelandtool.seg/ui/candysprite/糖果乐园_球5_01.png";
				public const string _tang_guo_le_yuan__qiu5_02_png = "homelandtool.seg/ui/candysprite/糖果乐园_球5_02.png";
				public const string _tang_guo_le_yuan__qiu5_03_png = "homelandtool.seg/ui/candysprite/糖果乐园_球5_03.png";
				/// <summary>
				/// Holds all 15 constants, grouped by ball number and then by suffix. With the
				/// current numbering, the constant for ball b and suffix s sits at index
				/// (b-1)*3+(s-1). For example, qiu4_02 gives 3*3+1 = 10, and qiu1_01 gives 0. This
				/// formula holds only while every group keeps exactly three zero-padded suffixes.
				/// </summary>
				public static readonly string[] all = new string[]{
					_tang_guo_le_yuan__qiu1_01_png,
					_tang_guo_le_yuan__qiu1_02_png,
					_tang_guo_le_yuan__qiu1_03_png,
					_tang_guo_le_yuan__qiu2_01_png,
					_tang_guo_le_yuan__qiu2_02_png,
					_tang_guo_le_yuan__qiu2_03_png,
					_tang_guo_le_yuan__qiu3_01_png,
					_tang_guo_le_yuan__qiu3_02_png,
					_tang_guo_le_yuan__qiu3_03_png,
					_tang_guo_le_yuan__qiu4_01_png,
					_tang_guo_le_yuan__qiu4_02_png,
					_tang_guo_le_yuan__qiu4_03_png,
					_tang_guo_le_yuan__qiu5_01_png,
					_tang_guo_le_yuan__qiu5_02_png,
					_tang_guo_le_yuan__qiu5_03_png,
				};
			}

			/// <summary>
			/// Two constants for the park folder, the smallest group in this document.
			/// </summary>
			public static class park {
				/// <summary>
				/// Both file names have two segments joined by one underscore, which becomes the
				/// double underscore in the middle of each identifier.
				/// </summary>
				public const string _gong_yuan__shao_kao_qu_png = "homelandtool.seg/ui/park/公园_烧烤区.png";
				public const string _gong_yuan__shi_tou_hua_png = "homelandtool.seg/ui/park/公园_石头花.png";
				/// <summary>
				/// Has length 2 and holds both park constants in declaration order: the
				/// _shao_kao_qu path at index 0 and the _shi_tou_hua path at index 1.
				/// </summary>
				public static readonly string[] all = new string[]{
					_gong_yuan__shao_kao_qu_png,
					_gong_yuan__shi_tou_hua_png,
				};
			}

			/// <summary>
			/// Seventy-six constants for the spritehouse folder. Each file name starts with an area
			/// segment, then a category segment, then an item segment, and some add a fourth
			/// segment. Constants with the same first segment are declared next to each other.
			/// Their order by first segment is wo_shi, ce_suo, chu_fang, ke_ting, xi_zao_qu,
			/// te_shu_shi_wu, wan_shua_qu, zhong_zhi_qu.
			/// </summary>
			public static class spritehouse {
				/// <summary>
				/// This is a three-segment name, so the identifier has two double underscores:
				/// _wo_shi, then fan_kui_dao_ju, then shou_ji, then _png.
				/// </summary>
				public const string _wo_shi__fan_kui_dao_ju__shou_ji_png = "homelandtool.seg/ui/spritehouse/卧室_反馈道具_手机.png";
				public const string _wo_shi__fan_kui_dao_ju__la_zhu_png = "homelandtool.seg/ui/spritehouse/卧室_反馈道具_蜡烛.png";
				public const string _wo_shi__fan_kui_dao_ju__xiang_xun_ji_png = "homelandtool.seg/ui/spritehouse/卧室_反馈道具_香薰机.png";
				/// <summary>
				/// This is a four-segment name, so the identifier has three double underscores. The
				/// last segment, huan_pi, also ends the ce_suo, chu_fang guo and two ke_ting
				/// constants. Searching for __huan_pi_png finds all five of them.
				/// </summary>
				public const string _wo_shi__jia_ju__qi_qiu_ji__huan_pi_png = "homelandtool.seg/ui/spritehouse/卧室_家具_气球机_换皮.png";
				public const string _wo_shi__jia_ju__hua_suo_png = "homelandtool.seg/ui/spritehouse/卧室_家具_滑索.png";
				public const string _wo_shi__jia_ju__yi_gui_png = "homelandtool.seg/ui/spritehouse/卧室_家具_衣柜.png";
				/// <summary>
				/// The same two characters appear as both the first and the third segment. The
				/// mapping works one character at a time and does not merge repeats, so ce_suo
				/// appears twice in the identifier.
				/// </summary>
				public const string _ce_suo__jia_ju__ce_suo__huan_pi_png = "homelandtool.seg/ui/spritehouse/厕所_家具_厕所_换皮.png";
				/// <summary>
				/// Starts the chu_fang__bing_xiang run, which covers the next fourteen constants.
				/// Each has three segments and differs only in its last segment.
				/// </summary>
				public const string _chu_fang__bing_xiang__pao_bing_png = "homelandtool.seg/ui/spritehouse/厨房_冰箱_刨冰.png";
				public const string _chu_fang__bing_xiang__tu_dou_png = "homelandtool.seg/ui/spritehouse/厨房_冰箱_土豆.png";
				public const string _chu_fang__bing_xiang__nai_cha_png = "homelandtool.seg/ui/spritehouse/厨房_冰箱_奶茶.png";
				public const string _chu_fang__bing_xiang__xiao_mao_bing_gan_png = "homelandtool.seg/ui/spritehouse/厨房_冰箱_小猫饼干.png";
				public const string _chu_fang__bing_xiang__han_bao_png = "homelandtool.seg/ui/spritehouse/厨房_冰箱_汉堡.png";
				public const string _chu_fang__bing_xiang__niu_nai_png = "homelandtool.seg/ui/spritehouse/厨房_冰箱_牛奶.png";
				public const string _chu_fang__bing_xiang__zhi_shi_png = "homelandtool.seg/ui/spritehouse/厨房_冰箱_芝士.png";
				public const string _chu_fang__bing_xiang__hua_duo_tang_png = "homelandtool.seg/ui/spritehouse/厨房_冰箱_花朵糖.png";
				public const string _chu_fang__bing_xiang__xia_png = "homelandtool.seg/ui/spritehouse/厨房_冰箱_虾.png";
				/// <summary>
				/// The last segment here is one character, so it becomes one syllable, dan. Two
				/// characters with the same syllable would give the same identifier. C# rejects a
				/// duplicate member name in a class, so any new file name has to map to an
				/// identifier that is not already in use here.
				/// </summary>
				public const string _chu_fang__bing_xiang__dan_png = "homelandtool.seg/ui/spritehouse/厨房_冰箱_蛋.png";
				public const string _chu_fang__bing_xiang__xi_hong_shi_png = "homelandtool.seg/ui/spritehouse/厨房_冰箱_西红柿.png";
				/// <summary>
				/// The item segment la_jiao appears again in the zhong_zhi_qu constant further
				/// down. The different leading segments keep the two identifiers and paths apart.
				/// </summary>
				public const string _chu_fang__bing_xiang__la_jiao_png = "homelandtool.seg/ui/spritehouse/厨房_冰箱_辣椒.png";
				public const string _chu_fang__bing_xiang__mian_fen_png = "homelandtool.seg/ui/spritehouse/厨房_冰箱_面粉.png";
				public const string _chu_fang__bing_xiang__huang_you_png = "homelandtool.seg/ui/spritehouse/厨房_冰箱_黄油.png";
				/// <summary>
				/// This and the next line share the chu_fang__jia_ju prefix. They end the 16
				/// chu_fang constants, which sit at indices 7 to 22 of all.
				/// </summary>
				public const string _chu_fang__jia_ju__zha_zhi_ji_png = "homelandtool.seg/ui/spritehouse/厨房_家具_榨汁机.png";
				public const string _chu_fang__jia_ju__guo__huan_pi_png = "homelandtool.seg/ui/spritehouse/厨房_家具_锅_换皮.png";
				/// <summary>
				/// Starts the five ke_ting constants, which sit at indices 23 to 27 of all. Three
				/// of them use the fan_kui_dao_ju category and two use jia_ju.
				/// </summary>
				public const string _ke_ting__fan_kui_dao_ju__pao_pao_ji_png = "homelandtool.seg/ui/spritehouse/客厅_反馈道具_泡泡机.png";
				public const string _ke_ting__fan_kui_dao_ju__cha_hu_png = "homelandtool.seg/ui/spritehouse/客厅_反馈道具_茶壶.png";
				public const string _ke_ting__fan_kui_dao_ju__yin_le_ji__huan_pi_png = "homelandtool.seg/ui/spritehouse/客厅_反馈道具_音乐机_换皮.png";
				public const string _ke_ting__jia_ju__shuang_ren_sha_fa_png = "homelandtool.seg/ui/spritehouse/客厅_家具_双人沙发.png";
				public const string _ke_ting__jia_ju__dian_shi_ji__huan_pi_png = "homelandtool.seg/ui/spritehouse/客厅_家具_电视机_换皮.png";
				/// <summary>
				/// Starts the 24 xi_zao_qu constants, which sit at indices 28 to 51 of all. Two use
				/// fan_kui_dao_ju, one uses jia_ju, nineteen use mu_yu_yong_pin and two use
				/// xi_zao_dao_ju.
				/// </summary>
				public const string _xi_zao_qu__fan_kui_dao_ju__da_xiang_png = "homelandtool.seg/ui/spritehouse/洗澡区_反馈道具_大象.png";
				public const string _xi_zao_qu__fan_kui_dao_ju__jing_yu_png = "homelandtool.seg/ui/spritehouse/洗澡区_反馈道具_鲸鱼.png";
				public const string _xi_zao_qu__jia_ju__yu_gang_png = "homelandtool.seg/ui/spritehouse/洗澡区_家具_浴缸.png";
				public const string _xi_zao_qu__mu_yu_yong_pin__qi_e_mu_yu_lu_png = "homelandtool.seg/ui/spritehouse/洗澡区_沐浴用品_企鹅沐浴露.png";
				public const string _xi_zao_qu__mu_yu_yong_pin__nai_niu_fei_zao_png = "homelandtool.seg/ui/spritehouse/洗澡区_沐浴用品_奶牛肥皂.png";
				public const string _xi_zao_qu__mu_yu_yong_pin__xiao_tu_fei_zao_png = "homelandtool.seg/ui/spritehouse/洗澡区_沐浴用品_小兔肥皂.png";
				public const string _xi_zao_qu__mu_yu_yong_pin__xiao_gou_fei_zao_png = "homelandtool.seg/ui/spritehouse/洗澡区_沐浴用品_小狗肥皂.png";
				/// <summary>
				/// This xiao_zhu_mu_yu_lu path and the xin_ban_xiao_zhu_mu_yu_lu path a few lines
				/// down name separate files. Each has its own constant and its own slot in all.
				/// </summary>
				public const string _xi_zao_qu__mu_yu_yong_pin__xiao_zhu_mu_yu_lu_png = "homelandtool.seg/ui/spritehouse/洗澡区_沐浴用品_小猪沐浴露.png";
				public const string _xi_zao_qu__mu_yu_yong_pin__xiao_mao_fei_zao_png = "homelandtool.seg/ui/spritehouse/洗澡区_沐浴用品_小猫肥皂.png";
				public const string _xi_zao_qu__mu_yu_yong_pin__xiao_hou_fei_zao_png = "homelandtool.seg/ui/spritehouse/洗澡区_沐浴用品_小猴肥皂.png";
				public const string _xi_zao_qu__mu_yu_yong_pin__xiao_yang_mu_yu_lu_png = "homelandtool.seg/ui/spritehouse/洗澡区_沐浴用品_小羊沐浴露.png";
				public const string _xi_zao_qu__mu_yu_yong_pin__xiao_yu_fei_zao_png = "homelandtool.seg/ui/spritehouse/洗澡区_沐浴用品_小鱼肥皂.png";
				public const string _xi_zao_qu__mu_yu_yong_pin__xiao_ji_mu_yu_lu_png = "homelandtool.seg/ui/spritehouse/洗澡区_沐浴用品_小鸡沐浴露.png";
				public const string _xi_zao_qu__mu_yu_yong_pin__xiao_ya_fei_zao_png = "homelandtool.seg/ui/spritehouse/洗澡区_沐浴用品_小鸭肥皂.png";
				public const string _xi_zao_qu__mu_yu_yong_pin__xin_ban_xiao_zhu_mu_yu_lu_png = "homelandtool.seg/ui/spritehouse/洗澡区_沐浴用品_新版小猪沐浴露.png";
				public const string _xi_zao_qu__mu_yu_yong_pin__he_ma_fei_zao_png = "homelandtool.seg/ui/spritehouse/洗澡区_沐浴用品_河马肥皂.png";
				public const string _xi_zao_qu__mu_yu_yong_pin__hai_bao_mu_yu_lu_png = "homelandtool.seg/ui/spritehouse/洗澡区_沐浴用品_海豹沐浴露.png";
				public const string _xi_zao_qu__mu_yu_yong_pin__hu_li_fei_zao_png = "homelandtool.seg/ui/spritehouse/洗澡区_沐浴用品_狐狸肥皂.png";
				public const string _xi_zao_qu__mu_yu_yong_pin__zhang_yu_mu_yu_lu_png = "homelandtool.seg/ui/spritehouse/洗澡区_沐浴用品_章鱼沐浴露.png";
				public const string _xi_zao_qu__mu_yu_yong_pin__chang_geng_lu_fei_zao_png = "homelandtool.seg/ui/spritehouse/洗澡区_沐浴用品_长颈鹿肥皂.png";
				public const string _xi_zao_qu__mu_yu_yong_pin__qing_wa_fei_zao_png = "homelandtool.seg/ui/spritehouse/洗澡区_沐浴用品_青蛙肥皂.png";
				public const string _xi_zao_qu__mu_yu_yong_pin__ya_zi_mu_yu_lu_png = "homelandtool.seg/ui/spritehouse/洗澡区_沐浴用品_鸭子沐浴露.png";
				/// <summary>
				/// Together with the next line, these are the last two xi_zao_qu constants. They
				/// share the xi_zao_dao_ju category segment.
				/// </summary>
				public const string _xi_zao_qu__xi_zao_dao_ju__mao_shua_png = "homelandtool.seg/ui/spritehouse/洗澡区_洗澡道具_毛刷.png";
				public const string _xi_zao_qu__xi_zao_dao_ju__mao_jin_png = "homelandtool.seg/ui/spritehouse/洗澡区_洗澡道具_毛巾.png";
				/// <summary>
				/// Starts the nine te_shu_shi_wu constants, at indices 52 to 60 of all. They have
				/// only two segments, so there is a single double underscore. The item names
				/// pao_bing and nai_cha also occur under chu_fang__bing_xiang, but the paths are
				/// different, so pick the constant by its prefix.
				/// </summary>
				public const string _te_shu_shi_wu__pao_bing_png = "homelandtool.seg/ui/spritehouse/特殊食物_刨冰.png";
				public const string _te_shu_shi_wu__ke_le_png = "homelandtool.seg/ui/spritehouse/特殊食物_可乐.png";
				public const string _te_shu_shi_wu__nai_cha_png = "homelandtool.seg/ui/spritehouse/特殊食物_奶茶.png";
				public const string _te_shu_shi_wu__xiao_man_tou_png = "homelandtool.seg/ui/spritehouse/特殊食物_小馒头.png";
				public const string _te_shu_shi_wu__shan_cha_bang_png = "homelandtool.seg/ui/spritehouse/特殊食物_山楂棒.png";
				public const string _te_shu_shi_wu__yang_cong_quan_png = "homelandtool.seg/ui/spritehouse/特殊食物_洋葱圈.png";
				public const string _te_shu_shi_wu__tang_hu_lu_png = "homelandtool.seg/ui/spritehouse/特殊食物_糖葫芦.png";
				public const string _te_shu_shi_wu__shu_tiao_png = "homelandtool.seg/ui/spritehouse/特殊食物_薯条.png";
				public const string _te_shu_shi_wu__xue_yu_chang_png = "homelandtool.seg/ui/spritehouse/特殊食物_鳕鱼肠.png";
				/// <summary>
				/// Starts the six wan_shua_qu constants, at indices 61 to 66 of all. The next line
				/// ends in zhong_zhi_qu, which is also the first segment of the group after it. As
				/// an item segment it does not place that constant in that group.
				/// </summary>
				public const string _wan_shua_qu__jia_ju__hua_hua_ti_png = "homelandtool.seg/ui/spritehouse/玩耍区_家具_滑滑梯.png";
				public const string _wan_shua_qu__jia_ju__zhong_zhi_qu_png = "homelandtool.seg/ui/spritehouse/玩耍区_家具_种植区.png";
				public const string _wan_shua_qu__wan_shua_dao_ju__quan_ji_sha_dai_png = "homelandtool.seg/ui/spritehouse/玩耍区_玩耍道具_拳击沙袋.png";
				public const string _wan_shua_qu__wan_shua_dao_ju__hai_yang_qiu_png = "homelandtool.seg/ui/spritehouse/玩耍区_玩耍道具_海洋球.png";
				public const string _wan_shua_qu__wan_shua_dao_ju__hua_ban_che_png = "homelandtool.seg/ui/spritehouse/玩耍区_玩耍道具_滑板车.png";
				public const string _wan_shua_qu__wan_shua_dao_ju__qiu_png = "homelandtool.seg/ui/spritehouse/玩耍区_玩耍道具_球.png";
				/// <summary>
				/// Starts the nine zhong_zhi_qu constants, the last run in this class, at indices
				/// 67 to 75 of all. This one alone uses the xin_jia_ju category.
				/// </summary>
				public const string _zhong_zhi_qu__xin_jia_ju__zhong_zi_che_png = "homelandtool.seg/ui/spritehouse/种植区_新家具_种子车.png";
				/// <summary>
				/// Begins six zhong_zi_dao_ju constants. The two zhong_zhi_dao_ju constants come
				/// after them, and the two category segments differ by only one syllable.
				/// </summary>
				public const string _zhong_zhi_qu__zhong_zi_dao_ju__ning_meng_png = "homelandtool.seg/ui/spritehouse/种植区_种子道具_柠檬.png";
				public const string _zhong_zhi_qu__zhong_zi_dao_ju__yu_mi_png = "homelandtool.seg/ui/spritehouse/种植区_种子道具_玉米.png";
				public const string _zhong_zhi_qu__zhong_zi_dao_ju__cao_mei_png = "homelandtool.seg/ui/spritehouse/种植区_种子道具_草莓.png";
				public const string _zhong_zhi_qu__zhong_zi_dao_ju__mo_gu_png = "homelandtool.seg/ui/spritehouse/种植区_种子道具_蘑菇.png";
				public const string _zhong_zhi_qu__zhong_zi_dao_ju__xi_gua_png = "homelandtool.seg/ui/spritehouse/种植区_种子道具_西瓜.png";
				public const string _zhong_zhi_qu__zhong_zi_dao_ju__la_jiao_png = "homelandtool.seg/ui/spritehouse/种植区_种子道具_辣椒.png";
				/// <summary>
				/// Here the category segment is zhong_zhi_dao_ju, not the zhong_zi_dao_ju of the
				/// six lines above. A search by category prefix has to use the full segment to keep
				/// the two sets apart.
				/// </summary>
				public const string _zhong_zhi_qu__zhong_zhi_dao_ju__jian_dao_png = "homelandtool.seg/ui/spritehouse/种植区_种植道具_剪刀.png";
				public const string _zhong_zhi_qu__zhong_zhi_dao_ju__fei_liao_png = "homelandtool.seg/ui/spritehouse/种植区_种植道具_肥料.png";
				/// <summary>
				/// Holds all 76 spritehouse constants in declaration order, so each first-segment
				/// group fills one block of indices: wo_shi 0 to 5, ce_suo 6, chu_fang 7 to 22,
				/// ke_ting 23 to 27, xi_zao_qu 28 to 51, te_shu_shi_wu 52 to 60, wan_shua_qu 61 to
				/// 66, zhong_zhi_qu 67 to 75. Inserting one constant shifts every later index by
				/// one.
				/// </summary>
				public static readonly string[] all = new string[]{
					_wo_shi__fan_kui_dao_ju__shou_ji_png,
					_wo_shi__fan_kui_dao_ju__la_zhu_png,
					_wo_shi__fan_kui_dao_ju__xiang_xun_ji_png,
					_wo_shi__jia_ju__qi_qiu_ji__huan_pi_png,
					_wo_shi__jia_ju__hua_suo_png,
					_wo_shi__jia_ju__yi_gui_png,
					_ce_suo__jia_ju__ce_suo__huan_pi_png,
					_chu_fang__bing_xiang__pao_bing_png,
					_chu_fang__bing_xiang__tu_dou_png,
					_chu_fang__bing_xiang__nai_cha_png,
					_chu_fang__bing_xiang__xiao_mao_bing_gan_png,
					_chu_fang__bing_xiang__han_bao_png,
					_chu_fang__bing_xiang__niu_nai_png,
					_chu_fang__bing_xiang__zhi_shi_png,
					_chu_fang__bing_xiang__hua_duo_tang_png,
					_chu_fang__bing_xiang__xia_png,
					_chu_fang__bing_xiang__dan_png,
					_chu_fang__bing_xiang__xi_hong_shi_png,
					_chu_fang__bing_xiang__la_jiao_png,
					_chu_fang__bing_xiang__mian_fen_png,
					_chu_fang__bing_xiang__huang_you_png,
					_chu_fang__jia_ju__zha_zhi_ji_png,
					_chu_fang__jia_ju__guo__huan_pi_png,
					_ke_ting__fan_kui_dao_ju__pao_pao_ji_png,
					_ke_ting__fan_kui_dao_ju__cha_hu_png,
					_ke_ting__fan_kui_dao_ju__yin_le_ji__huan_pi_png,
					_ke_ting__jia_ju__shuang_ren_sha_fa_png,
					_ke_ting__jia_ju__dian_shi_ji__huan_pi_png,
					_xi_zao_qu__fan_kui_dao_ju__da_xiang_png,
					_xi_zao_qu__fan_kui_dao_ju__jing_yu_png,
					_xi_zao_qu__jia_ju__yu_gang_png,
					_xi_zao_qu__mu_yu_yong_pin__qi_e_mu_yu_lu_png,
					_xi_zao_qu__mu_yu_yong_pin__nai_niu_fei_zao_png,
					_xi_zao_qu__mu_yu_yong_pin__xiao_tu_fei_zao_png,
					_xi_zao_qu__mu_yu_yong_pin__xiao_gou_fei_zao_png,
					_xi_zao_qu__mu_yu_yong_pin__xiao_zhu_mu_yu_lu_png,
					_xi_zao_qu__mu_yu_yong_pin__xiao_mao_fei_zao_png,
					_xi_zao_qu__mu_yu_yong_pin__xiao_hou_fei_zao_png,
					_xi_zao_qu__mu_yu_yong_pin__xiao_yang_mu_yu_lu_png,
					_xi_zao_qu__mu_yu_yong_pin__xiao_yu_fei_zao_png,
					_xi_zao_qu__mu_yu_yong_pin__xiao_ji_mu_yu_lu_png,
					_xi_zao_qu__mu_yu_yong_pin__xiao_ya_fei_zao_png,
					_xi_zao_qu__mu_yu_yong_pin__xin_ban_xiao_zhu_mu_yu_lu_png,
					_xi_zao_qu__mu_yu_yong_pin__he_ma_fei_zao_png,
					_xi_zao_qu__mu_yu_yong_pin__hai_bao_mu_yu_lu_png,
					_xi_zao_qu__mu_yu_yong_pin__hu_li_fei_zao_png,
					_xi_zao_qu__mu_yu_yong_pin__zhang_yu_mu_yu_lu_png,
					_xi_zao_qu__mu_yu_yong_pin__chang_geng_lu_fei_zao_png,
					_xi_zao_qu__mu_yu_yong_pin__qing_wa_fei_zao_png,
					_xi_zao_qu__mu_yu_yong_pin__ya_zi_mu_yu_lu_png,
					_xi_zao_qu__xi_zao_dao_ju__mao_shua_png,
					_xi_zao_qu__xi_zao_dao_ju__mao_jin_png,
					_te_shu_shi_wu__pao_bing_png,
					_te_shu_shi_wu__ke_le_png,
					_te_shu_shi_wu__nai_cha_png,
					_te_shu_shi_wu__xiao_man_tou_png,
					_te_shu_shi_wu__shan_cha_bang_png,
					_te_shu_shi_wu__yang_cong_quan_png,
					_te_shu_shi_wu__tang_hu_lu_png,
					_te_shu_shi_wu__shu_tiao_png,
					_te_shu_shi_wu__xue_yu_chang_png,
					_wan_shua_qu__jia_ju__hua_hua_ti_png,
					_wan_shua_qu__jia_ju__zhong_zhi_qu_png,
					_wan_shua_qu__wan_shua_dao_ju__quan_ji_sha_dai_png,
					_wan_shua_qu__wan_shua_dao_ju__hai_yang_qiu_png,
					_wan_shua_qu__wan_shua_dao_ju__hua_ban_che_png,
					_wan_shua_qu__wan_shua_dao_ju__qiu_png,
					_zhong_zhi_qu__xin_jia_ju__zhong_zi_che_png,
					_zhong_zhi_qu__zhong_zi_dao_ju__ning_meng_png,
					_zhong_zhi_qu__zhong_zi_dao_ju__yu_mi_png,
					_zhong_zhi_qu__zhong_zi_dao_ju__cao_mei_png,
					_zhong_zhi_qu__zhong_zi_dao_ju__mo_gu_png,
					_zhong_zhi_qu__zhong_zi_dao_ju__xi_gua_png,
					_zhong_zhi_qu__zhong_zi_dao_ju__la_jiao_png,
					_zhong_zhi_qu__zhong_zhi_dao_ju__jian_dao_png,
					_zhong_zhi_qu__zhong_zhi_dao_ju__fei_liao_png,
				};
			}

			/// <summary>
			/// Sixty-four constants for the supermarket folder. Every file name starts with the
			/// chao_shi segment, and the second segment splits them into four runs: leng_xian (14),
			/// guo_shu (21), wan_ju (19) and ling_shi (10).
			/// </summary>
			public static class supermarket {
				/// <summary>
				/// A four-segment name, so the identifier has three double underscores. The first
				/// three leng_xian constants share zhu_shi as their third segment.
				/// </summary>
				public const string _chao_shi__leng_xian__zhu_shi__da_mi_png = "homelandtool.seg/ui/supermarket/超市_冷鲜_主食_大米.png";
				public const string _chao_shi__leng_xian__zhu_shi__yi_da_li_mian_png = "homelandtool.seg/ui/supermarket/超市_冷鲜_主食_意大利面.png";
				public const string _chao_shi__leng_xian__zhu_shi__fang_bian_mian_png = "homelandtool.seg/ui/supermarket/超市_冷鲜_主食_方便面.png";
				/// <summary>
				/// Four constants share the bing_gui third segment. The seven after them share
				/// bing_xiang, so that run has 3 + 4 + 7 = 14 leng_xian entries.
				/// </summary>
				public const string _chao_shi__leng_xian__bing_gui__san_wen_yu_png = "homelandtool.seg/ui/supermarket/超市_冷鲜_冰柜_三文鱼.png";
				public const string _chao_shi__leng_xian__bing_gui__niu_rou_png = "homelandtool.seg/ui/supermarket/超市_冷鲜_冰柜_牛肉.png";
				public const string _chao_shi__leng_xian__bing_gui__xiang_chang_png = "homelandtool.seg/ui/supermarket/超市_冷鲜_冰柜_香肠.png";
				public const string _chao_shi__leng_xian__bing_gui__ji_tui_png = "homelandtool.seg/ui/supermarket/超市_冷鲜_冰柜_鸡腿.png";
				public const string _chao_shi__leng_xian__bing_xiang__bing_qi_lin_png = "homelandtool.seg/ui/supermarket/超市_冷鲜_冰箱_冰淇淋.png";
				public const string _chao_shi__leng_xian__bing_xiang__nai_lao_bang_png = "homelandtool.seg/ui/supermarket/超市_冷鲜_冰箱_奶酪棒.png";
				public const string _chao_shi__leng_xian__bing_xiang__niu_nai_png = "homelandtool.seg/ui/supermarket/超市_冷鲜_冰箱_牛奶.png";
				public const string _chao_shi__leng_xian__bing_xiang__su_dong_bao_zi_png = "homelandtool.seg/ui/supermarket/超市_冷鲜_冰箱_速冻包子.png";
				public const string _chao_shi__leng_xian__bing_xiang__su_dong_jiao_zi_png = "homelandtool.seg/ui/supermarket/超市_冷鲜_冰箱_速冻饺子.png";
				public const string _chao_shi__leng_xian__bing_xiang__su_dong_yu_wan_png = "homelandtool.seg/ui/supermarket/超市_冷鲜_冰箱_速冻鱼丸.png";
				public const string _chao_shi__leng_xian__bing_xiang__suan_nai_png = "homelandtool.seg/ui/supermarket/超市_冷鲜_冰箱_酸奶.png";
				/// <summary>
				/// Starts the guo_shu run at index 14 of all. This constant has jia_ju as its third
				/// segment. Its last segment, shu_cai_tan, is used as the third segment of the six
				/// guo_shu constants that end this run.
				/// </summary>
				public const string _chao_shi__guo_shu__jia_ju__shu_cai_tan_png = "homelandtool.seg/ui/supermarket/超市_果蔬_家具_蔬菜摊.png";
				/// <summary>
				/// Seven da_zhe_tan constants come first, then seven shui_guo_tan, then six
				/// shu_cai_tan. With the jia_ju constant above, that makes 1 + 7 + 7 + 6 = 21
				/// guo_shu entries.
				/// </summary>
				public const string _chao_shi__guo_shu__da_zhe_tan__na_gua_png = "homelandtool.seg/ui/supermarket/超市_果蔬_打折摊_南瓜.png";
				public const string _chao_shi__guo_shu__da_zhe_tan__shan_zhu_png = "homelandtool.seg/ui/supermarket/超市_果蔬_打折摊_山竹.png";
				public const string _chao_shi__guo_shu__da_zhe_tan__you_zi_png = "homelandtool.seg/ui/supermarket/超市_果蔬_打折摊_柚子.png";
				public const string _chao_shi__guo_shu__da_zhe_tan__tao_zi_png = "homelandtool.seg/ui/supermarket/超市_果蔬_打折摊_桃子.png";
				public const string _chao_shi__guo_shu__da_zhe_tan__yu_tou_png = "homelandtool.seg/ui/supermarket/超市_果蔬_打折摊_芋头.png";
				public const string _chao_shi__guo_shu__da_zhe_tan__qie_zi_png = "homelandtool.seg/ui/supermarket/超市_果蔬_打折摊_茄子.png";
				public const string _chao_shi__guo_shu__da_zhe_tan__pu_tao_png = "homelandtool.seg/ui/supermarket/超市_果蔬_打折摊_葡萄.png";
				public const string _chao_shi__guo_shu__shui_guo_tan__li_png = "homelandtool.seg/ui/supermarket/超市_果蔬_水果摊_梨.png";
				public const string _chao_shi__guo_shu__shui_guo_tan__cheng_zi_png = "homelandtool.seg/ui/supermarket/超市_果蔬_水果摊_橙子.png";
				public const string _chao_shi__guo_shu__shui_guo_tan__huo_long_guo_png = "homelandtool.seg/ui/supermarket/超市_果蔬_水果摊_火龙果.png";
				public const string _chao_shi__guo_shu__shui_guo_tan__pin_guo_png = "homelandtool.seg/ui/supermarket/超市_果蔬_水果摊_苹果.png";
				public const string _chao_shi__guo_shu__shui_guo_tan__cao_mei_png = "homelandtool.seg/ui/supermarket/超市_果蔬_水果摊_草莓.png";
				public const string _chao_shi__guo_shu__shui_guo_tan__xi_gua_png = "homelandtool.seg/ui/supermarket/超市_果蔬_水果摊_西瓜.png";
				public const string _chao_shi__guo_shu__shui_guo_tan__xiang_qiao_png = "homelandtool.seg/ui/supermarket/超市_果蔬_水果摊_香蕉.png";
				public const string _chao_shi__guo_shu__shu_cai_tan__tu_dou_png = "homelandtool.seg/ui/supermarket/超市_果蔬_蔬菜摊_土豆.png";
				public const string _chao_shi__guo_shu__shu_cai_tan__yu_mi_png = "homelandtool.seg/ui/supermarket/超市_果蔬_蔬菜摊_玉米.png";
				public const string _chao_shi__guo_shu__shu_cai_tan__hu_luo_bu_png = "homelandtool.seg/ui/supermarket/超市_果蔬_蔬菜摊_胡萝卜.png";
				public const string _chao_shi__guo_shu__shu_cai_tan__xi_hong_shi_png = "homelandtool.seg/ui/supermarket/超市_果蔬_蔬菜摊_西红柿.png";
				public const string _chao_shi__guo_shu__shu_cai_tan__xi_la_hua_png = "homelandtool.seg/ui/supermarket/超市_果蔬_蔬菜摊_西蓝花.png";
				public const string _chao_shi__guo_shu__shu_cai_tan__dou_jiao_png = "homelandtool.seg/ui/supermarket/超市_果蔬_蔬菜摊_豆角.png";
				/// <summary>
				/// Starts the wan_ju run at index 35 of all. It has six mai_yi_song_yi constants,
				/// one jia_ju constant, six chun_jie_xian_ding and six pu_tong_cai_gou, for 19
				/// entries.
				/// </summary>
				public const string _chao_shi__wan_ju__mai_yi_song_yi__gong_zhu_wa_wa_png = "homelandtool.seg/ui/supermarket/超市_玩具_买一送一_公主娃娃.png";
				public const string _chao_shi__wan_ju__mai_yi_song_yi__wan_ju_chuan_png = "homelandtool.seg/ui/supermarket/超市_玩具_买一送一_玩具船.png";
				public const string _chao_shi__wan_ju__mai_yi_song_yi__wan_ju_che_png = "homelandtool.seg/ui/supermarket/超市_玩具_买一送一_玩具车.png";
				public const string _chao_shi__wan_ju__mai_yi_song_yi__wan_ju_gang_qin_png = "homelandtool.seg/ui/supermarket/超市_玩具_买一送一_玩具钢琴.png";
				public const string _chao_shi__wan_ju__mai_yi_song_yi__wan_ju_fei_ji_png = "homelandtool.seg/ui/supermarket/超市_玩具_买一送一_玩具飞机.png";
				public const string _chao_shi__wan_ju__mai_yi_song_yi__ji_mu_png = "homelandtool.seg/ui/supermarket/超市_玩具_买一送一_积木.png";
				/// <summary>
				/// mai_yi_song_yi is the last segment here, not the third as in the six lines
				/// above. Matching on the text alone would also pick up this constant. Matching on
				/// the full third-segment prefix would not.
				/// </summary>
				public const string _chao_shi__wan_ju__jia_ju__mai_yi_song_yi_png = "homelandtool.seg/ui/supermarket/超市_玩具_家具_买一送一.png";
				/// <summary>
				/// The six chun_jie_xian_ding constants sit at indices 42 to 47 of all. They come
				/// before the pu_tong_cai_gou constants, following the same ordering as the rest of
				/// the file names.
				/// </summary>
				public const string _chao_shi__wan_ju__chun_jie_xian_ding__zhong_guo_jie_png = "homelandtool.seg/ui/supermarket/超市_玩具_春节限定_中国结.png";
				public const string _chao_shi__wan_ju__chun_jie_xian_ding__nian_gao_png = "homelandtool.seg/ui/supermarket/超市_玩具_春节限定_年糕.png";
				public const string _chao_shi__wan_ju__chun_jie_xian_ding__chun_lian_png = "homelandtool.seg/ui/supermarket/超市_玩具_春节限定_春联.png";
				public const string _chao_shi__wan_ju__chun_jie_xian_ding__tang_yuan_png = "homelandtool.seg/ui/supermarket/超市_玩具_春节限定_汤圆.png";
				public const string _chao_shi__wan_ju__chun_jie_xian_ding__yan_hua_bang_png = "homelandtool.seg/ui/supermarket/超市_玩具_春节限定_烟花棒.png";
				public const string _chao_shi__wan_ju__chun_jie_xian_ding__hong_deng_long_png = "homelandtool.seg/ui/supermarket/超市_玩具_春节限定_红灯笼.png";
				/// <summary>
				/// The six pu_tong_cai_gou constants, at indices 48 to 53 of all, end the wan_ju
				/// run.
				/// </summary>
				public const string _chao_shi__wan_ju__pu_tong_cai_gou__shu_bao_png = "homelandtool.seg/ui/supermarket/超市_玩具_普通采购_书包.png";
				public const string _chao_shi__wan_ju__pu_tong_cai_gou__kong_long_gong_zi_png = "homelandtool.seg/ui/supermarket/超市_玩具_普通采购_恐龙公仔.png";
				public const string _chao_shi__wan_ju__pu_tong_cai_gou__mu_ma_png = "homelandtool.seg/ui/supermarket/超市_玩具_普通采购_木马.png";
				public const string _chao_shi__wan_ju__pu_tong_cai_gou__wan_o_xiao_xiong_png = "homelandtool.seg/ui/supermarket/超市_玩具_普通采购_玩偶小熊.png";
				public const string _chao_shi__wan_ju__pu_tong_cai_gou__wan_ju_huo_che_png = "homelandtool.seg/ui/supermarket/超市_玩具_普通采购_玩具火车.png";
				public const string _chao_shi__wan_ju__pu_tong_cai_gou__pi_qiu_png = "homelandtool.seg/ui/supermarket/超市_玩具_普通采购_皮球.png";
				/// <summary>
				/// Starts the ling_shi run at index 54 of all. It has two jia_ju constants, five
				/// pu_tong_huo_jia constants and three yin_liao_tan constants.
				/// </summary>
				public const string _chao_shi__ling_shi__jia_ju__tang_guo_wu_png = "homelandtool.seg/ui/supermarket/超市_零食_家具_糖果屋.png";
				public const string _chao_shi__ling_shi__jia_ju__yin_liao_tan_png = "homelandtool.seg/ui/supermarket/超市_零食_家具_饮料摊.png";
				public const string _chao_shi__ling_shi__pu_tong_huo_jia__qiao_ke_li_png = "homelandtool.seg/ui/supermarket/超市_零食_普通货架_巧克力.png";
				public const string _chao_shi__ling_shi__pu_tong_huo_jia__guo_dong_png = "homelandtool.seg/ui/supermarket/超市_零食_普通货架_果冻.png";
				public const string _chao_shi__ling_shi__pu_tong_huo_jia__shu_pian_png = "homelandtool.seg/ui/supermarket/超市_零食_普通货架_薯片.png";
				public const string _chao_shi__ling_shi__pu_tong_huo_jia__dan_gao_png = "homelandtool.seg/ui/supermarket/超市_零食_普通货架_蛋糕.png";
				public const string _chao_shi__ling_shi__pu_tong_huo_jia__bing_gan_png = "homelandtool.seg/ui/supermarket/超市_零食_普通货架_饼干.png";
				/// <summary>
				/// The last segment, ke_le, also ends a spritehouse constant. Because the two sit
				/// in different nested classes, the same identifier tail does not clash.
				/// </summary>
				public const string _chao_shi__ling_shi__yin_liao_tan__ke_le_png = "homelandtool.seg/ui/supermarket/超市_零食_饮料摊_可乐.png";
				public const string _chao_shi__ling_shi__yin_liao_tan__jie_zi_zhi_png = "homelandtool.seg/ui/supermarket/超市_零食_饮料摊_桔子汁.png";
				public const string _chao_shi__ling_shi__yin_liao_tan__ye_zi_shui_png = "homelandtool.seg/ui/supermarket/超市_零食_饮料摊_椰子水.png";
				/// <summary>
				/// Holds all 64 supermarket constants in declaration order: leng_xian at 0 to 13,
				/// guo_shu at 14 to 34, wan_ju at 35 to 53, ling_shi at 54 to 63. The last index is
				/// 63 because 14 + 21 + 19 + 10 = 64 entries.
				/// </summary>
				public static readonly string[] all = new string[]{
					_chao_shi__leng_xian__zhu_shi__da_mi_png,
					_chao_shi__leng_xian__zhu_shi__yi_da_li_mian_png,
					_chao_shi__leng_xian__zhu_shi__fang_bian_mian_png,
					_chao_shi__leng_xian__bing_gui__san_wen_yu_png,
					_chao_shi__leng_xian__bing_gui__niu_rou_png,
					_chao_shi__leng_xian__bing_gui__xiang_chang_png,
					_chao_shi__leng_xian__bing_gui__ji_tui_png,
					_chao_shi__leng_xian__bing_xiang__bing_qi_lin_png,
					_chao_shi__leng_xian__bing_xiang__nai_lao_bang_png,
					_chao_shi__leng_xian__bing_xiang__niu_nai_png,
					_chao_shi__leng_xian__bing_xiang__su_dong_bao_zi_png,
					_chao_shi__leng_xian__bing_xiang__su_dong_jiao_zi_png,
					_chao_shi__leng_xian__bing_xiang__su_dong_yu_wan_png,
					_chao_shi__leng_xian__bing_xiang__suan_nai_png,
					_chao_shi__guo_shu__jia_ju__shu_cai_tan_png,
					_chao_shi__guo_shu__da_zhe_tan__na_gua_png,
					_chao_shi__guo_shu__da_zhe_tan__shan_zhu_png,
					_chao_shi__guo_shu__da_zhe_tan__you_zi_png,
					_chao_shi__guo_shu__da_zhe_tan__tao_zi_png,
					_chao_shi__guo_shu__da_zhe_tan__yu_tou_png,
					_chao_shi__guo_shu__da_zhe_tan__qie_zi_png,
					_chao_shi__guo_shu__da_zhe_tan__pu_tao_png,
					_chao_shi__guo_shu__shui_guo_tan__li_png,
					_chao_shi__guo_shu__shui_guo_tan__cheng_zi_png,
					_chao_shi__guo_shu__shui_guo_tan__huo_long_guo_png,
					_chao_shi__guo_shu__shui_guo_tan__pin_guo_png,
					_chao_shi__guo_shu__shui_guo_tan__cao_mei_png,
					_chao_shi__guo_shu__shui_guo_tan__xi_gua_png,
					_chao_shi__guo_shu__shui_guo_tan__xiang_qiao_png,
					_chao_shi__guo_shu__shu_cai_tan__tu_dou_png,
					_chao_shi__guo_shu__shu_cai_tan__yu_mi_png,
					_chao_shi__guo_shu__shu_cai_tan__hu_luo_bu_png,
					_chao_shi__guo_shu__shu_cai_tan__xi_hong_shi_png,
					_chao_shi__guo_shu__shu_cai_tan__xi_la_hua_png,
					_chao_shi__guo_shu__shu_cai_tan__dou_jiao_png,
					_chao_shi__wan_ju__mai_yi_song_yi__gong_zhu_wa_wa_png,
					_chao_shi__wan_ju__mai_yi_song_yi__wan_ju_chuan_png,
					_chao_shi__wan_ju__mai_yi_song_yi__wan_ju_che_png,
					_chao_shi__wan_ju__mai_yi_song_yi__wan_ju_gang_qin_png,
					_chao_shi__wan_ju__mai_yi_song_yi__wan_ju_fei_ji_png,
					_chao_shi__wan_ju__mai_yi_song_yi__ji_mu_png,
					_chao_shi__wan_ju__jia_ju__mai_yi_song_yi_png,
					_chao_shi__wan_ju__chun_jie_xian_ding__zhong_guo_jie_png,
					_chao_shi__wan_ju__chun_jie_xian_ding__nian_gao_png,
					_chao_shi__wan_ju__chun_jie_xian_ding__chun_lian_png,
					_chao_shi__wan_ju__chun_jie_xian_ding__tang_yuan_png,
					_chao_shi__wan_ju__chun_jie_xian_ding__yan_hua_bang_png,
					_chao_shi__wan_ju__chun_jie_xian_ding__hong_deng_long_png,
					_chao_shi__wan_ju__pu_tong_cai_gou__shu_bao_png,
					_chao_shi__wan_ju__pu_tong_cai_gou__kong_long_gong_zi_png,
					_chao_shi__wan_ju__pu_tong_cai_gou__mu_ma_png,
					_chao_shi__wan_ju__pu_tong_cai_gou__wan_o_xiao_xiong_png,
					_chao_shi__wan_ju__pu_tong_cai_gou__wan_ju_huo_che_png,
					_chao_shi__wan_ju__pu_tong_cai_gou__pi_qiu_png,
					_chao_shi__ling_shi__jia_ju__tang_guo_wu_png,
					_chao_shi__ling_shi__jia_ju__yin_liao_tan_png,
					_chao_shi__ling_shi__pu_tong_huo_jia__qiao_ke_li_png,
					_chao_shi__ling_shi__pu_tong_huo_jia__guo_dong_png,
					_chao_shi__ling_shi__pu_tong_huo_jia__shu_pian_png,
					_chao_shi__ling_shi__pu_tong_huo_jia__dan_gao_png,
					_chao_shi__ling_shi__pu_tong_huo_jia__bing_gan_png,
					_chao_shi__ling_shi__yin_liao_tan__ke_le_png,
					_chao_shi__ling_shi__yin_liao_tan__jie_zi_zhi_png,
					_chao_shi__ling_shi__yin_liao_tan__ye_zi_shui_png,
				};
			}

			/// <summary>
			/// Seventy-three constants for the wardrobe folder, all starting with the yi_gui
			/// segment. By second segment they split into mao_zi (24), mao_zi_mian_ju (6),
			/// huang_guan (7), yan_jing (8), hua_quan (8), tie_tie_zhi (18) and mian_ju (2).
			/// </summary>
			public static class wardrobe {
				/// <summary>
				/// Five segments give four double underscores here. The fourth segment,
				/// you_yong_bi_sai, appears in ten wardrobe constants and sits in different
				/// positions among the hat, headgear and sticker names.
				/// </summary>
				public const string _yi_gui__mao_zi__fa_jia__you_yong_bi_sai__tai_yang_fa_jia_png = "homelandtool.seg/ui/wardrobe/衣柜_帽子_发夹_游泳比赛_太阳发夹.png";
				public const string _yi_gui__mao_zi__fa_jia__you_yong_bi_sai__dan_gao_fa_jia_png = "homelandtool.seg/ui/wardrobe/衣柜_帽子_发夹_游泳比赛_蛋糕发夹.png";
				public const string _yi_gui__mao_zi__tou_tao__you_yong_bi_sai__nai_cha_tou_tao_png = "homelandtool.seg/ui/wardrobe/衣柜_帽子_头套_游泳比赛_奶茶头套.png";
				public const string _yi_gui__mao_zi__tou_tao__you_yong_bi_sai__cai_se_fa_tao_png = "homelandtool.seg/ui/wardrobe/衣柜_帽子_头套_游泳比赛_彩色发套.png";
				/// <summary>
				/// Numbered hats use one file per number from 1 to 16. The number attaches to the
				/// syllable with no underscore, so this one is mao_zi1.
				/// </summary>
				public const string _yi_gui__mao_zi__mao_zi1_png = "homelandtool.seg/ui/wardrobe/衣柜_帽子_帽子1.png";
				/// <summary>
				/// mao_zi10 to mao_zi16 are declared before mao_zi2, and that order carries into
				/// all. Traced: mao_zi1 is at index 4, mao_zi10 at 5 and mao_zi16 at 11. mao_zi2 is
				/// at 12 and mao_zi9 at 19.
				/// </summary>
				public const string _yi_gui__mao_zi__mao_zi10_png = "homelandtool.seg/ui/wardrobe/衣柜_帽子_帽子10.png";
				public const string _yi_gui__mao_zi__mao_zi11_png = "homelandtool.seg/ui/wardrobe/衣柜_帽子_帽子11.png";
				public const string _yi_gui__mao_zi__mao_zi12_png = "homelandtool.seg/ui/wardrobe/衣柜_帽子_帽子12.png";
				public const string _yi_gui__mao_zi__mao_zi13_png = "homelandtool.seg/ui/wardrobe/衣柜_帽子_帽子13.png";
				public const string _yi_gui__mao_zi__mao_zi14_png = "homelandtool.seg/ui/wardrobe/衣柜_帽子_帽子14.png";
				public const string _yi_gui__mao_zi__mao_zi15_png = "homelandtool.seg/ui/wardrobe/衣柜_帽子_帽子15.png";
				public const string _yi_gui__mao_zi__mao_zi16_png = "homelandtool.seg/ui/wardrobe/衣柜_帽子_帽子16.png";
				public const string _yi_gui__mao_zi__mao_zi2_png = "homelandtool.seg/ui/wardrobe/衣柜_帽子_帽子2.png";
				public const string _yi_gui__mao_zi__mao_zi3_png = "homelandtool.seg/ui/wardrobe/衣柜_帽子_帽子3.png";
				public const string _yi_gui__mao_zi__mao_zi4_png = "homelandtool.seg/ui/wardrobe/衣柜_帽子_帽子4.png";
				public const string _yi_gui__mao_zi__mao_zi5_png = "homelandtool.seg/ui/wardrobe/衣柜_帽子_帽子5.png";
				public const string _yi_gui__mao_zi__mao_zi6_png = "homelandtool.seg/ui/wardrobe/衣柜_帽子_帽子6.png";
				public const string _yi_gui__mao_zi__mao_zi7_png = "homelandtool.seg/ui/wardrobe/衣柜_帽子_帽子7.png";
				public const string _yi_gui__mao_zi__mao_zi8_png = "homelandtool.seg/ui/wardrobe/衣柜_帽子_帽子8.png";
				public const string _yi_gui__mao_zi__mao_zi9_png = "homelandtool.seg/ui/wardrobe/衣柜_帽子_帽子9.png";
				public const string _yi_gui__mao_zi__mao_zi__you_yong_bi_sai__xiao_zhu_mao_zi_png = "homelandtool.seg/ui/wardrobe/衣柜_帽子_帽子_游泳比赛_小猪帽子.png";
				public const string _yi_gui__mao_zi__mao_zi__you_yong_bi_sai__ji_tui_mao_zi_png = "homelandtool.seg/ui/wardrobe/衣柜_帽子_帽子_游泳比赛_鸡腿帽子.png";
				/// <summary>
				/// Together with the next line, this ends the 24 mao_zi constants at indices 22 and
				/// 23 of all. Both use duan_wu_xian_ding as their fourth segment.
				/// </summary>
				public const string _yi_gui__mao_zi__mao_zi__duan_wu_xian_ding__zong_zi_mao_zi_png = "homelandtool.seg/ui/wardrobe/衣柜_帽子_帽子_端午限定_粽子帽子.png";
				public const string _yi_gui__mao_zi__mao_zi__duan_wu_xian_ding__ai_cao_hua_huan_png = "homelandtool.seg/ui/wardrobe/衣柜_帽子_帽子_端午限定_艾草花环.png";
				/// <summary>
				/// The second segment here is a single segment with no underscore inside it, so it
				/// becomes mao_zi_mian_ju with a single underscore. It holds numbers 1, 2, 3, 5, 6
				/// and 7. Numbers 4 and 8 sit under the separate mian_ju segment at the end of this
				/// class, so a lookup by mask number must check both prefixes.
				/// </summary>
				public const string _yi_gui__mao_zi_mian_ju__mian_ju1_png = "homelandtool.seg/ui/wardrobe/衣柜_帽子面具_面具1.png";
				public const string _yi_gui__mao_zi_mian_ju__mian_ju2_png = "homelandtool.seg/ui/wardrobe/衣柜_帽子面具_面具2.png";
				public const string _yi_gui__mao_zi_mian_ju__mian_ju3_png = "homelandtool.seg/ui/wardrobe/衣柜_帽子面具_面具3.png";
				public const string _yi_gui__mao_zi_mian_ju__mian_ju5_png = "homelandtool.seg/ui/wardrobe/衣柜_帽子面具_面具5.png";
				public const string _yi_gui__mao_zi_mian_ju__mian_ju6_png = "homelandtool.seg/ui/wardrobe/衣柜_帽子面具_面具6.png";
				public const string _yi_gui__mao_zi_mian_ju__mian_ju7_png = "homelandtool.seg/ui/wardrobe/衣柜_帽子面具_面具7.png";
				/// <summary>
				/// The seven huang_guan constants are numbered 1 to 7 with no gaps and sit at
				/// indices 30 to 36 of all.
				/// </summary>
				public const string _yi_gui__huang_guan__huang_guan1_png = "homelandtool.seg/ui/wardrobe/衣柜_皇冠_皇冠1.png";
				public const string _yi_gui__huang_guan__huang_guan2_png = "homelandtool.seg/ui/wardrobe/衣柜_皇冠_皇冠2.png";
				public const string _yi_gui__huang_guan__huang_guan3_png = "homelandtool.seg/ui/wardrobe/衣柜_皇冠_皇冠3.png";
				public const string _yi_gui__huang_guan__huang_guan4_png = "homelandtool.seg/ui/wardrobe/衣柜_皇冠_皇冠4.png";
				public const string _yi_gui__huang_guan__huang_guan5_png = "homelandtool.seg/ui/wardrobe/衣柜_皇冠_皇冠5.png";
				public const string _yi_gui__huang_guan__huang_guan6_png = "homelandtool.seg/ui/wardrobe/衣柜_皇冠_皇冠6.png";
				public const string _yi_gui__huang_guan__huang_guan7_png = "homelandtool.seg/ui/wardrobe/衣柜_皇冠_皇冠7.png";
				/// <summary>
				/// The eight yan_jing constants are numbered 1 to 8 with no gaps and sit at indices
				/// 37 to 44 of all.
				/// </summary>
				public const string _yi_gui__yan_jing__yan_jing1_png = "homelandtool.seg/ui/wardrobe/衣柜_眼镜_眼镜1.png";
				public const string _yi_gui__yan_jing__yan_jing2_png = "homelandtool.seg/ui/wardrobe/衣柜_眼镜_眼镜2.png";
				public const string _yi_gui__yan_jing__yan_jing3_png = "homelandtool.seg/ui/wardrobe/衣柜_眼镜_眼镜3.png";
				public const string _yi_gui__yan_jing__yan_jing4_png = "homelandtool.seg/ui/wardrobe/衣柜_眼镜_眼镜4.png";
				public const string _yi_gui__yan_jing__yan_jing5_png = "homelandtool.seg/ui/wardrobe/衣柜_眼镜_眼镜5.png";
				public const string _yi_gui__yan_jing__yan_jing6_png = "homelandtool.seg/ui/wardrobe/衣柜_眼镜_眼镜6.png";
				public const string _yi_gui__yan_jing__yan_jing7_png = "homelandtool.seg/ui/wardrobe/衣柜_眼镜_眼镜7.png";
				public const string _yi_gui__yan_jing__yan_jing8_png = "homelandtool.seg/ui/wardrobe/衣柜_眼镜_眼镜8.png";
				/// <summary>
				/// The eight hua_quan constants are numbered 1 to 8 with no gaps and sit at indices
				/// 45 to 52 of all.
				/// </summary>
				public const string _yi_gui__hua_quan__hua_quan1_png = "homelandtool.seg/ui/wardrobe/衣柜_花圈_花圈1.png";
				public const string _yi_gui__hua_quan__hua_quan2_png = "homelandtool.seg/ui/wardrobe/衣柜_花圈_花圈2.png";
				public const string _yi_gui__hua_quan__hua_quan3_png = "homelandtool.seg/ui/wardrobe/衣柜_花圈_花圈3.png";
				public const string _yi_gui__hua_quan__hua_quan4_png = "homelandtool.seg/ui/wardrobe/衣柜_花圈_花圈4.png";
				public const string _yi_gui__hua_quan__hua_quan5_png = "homelandtool.seg/ui/wardrobe/衣柜_花圈_花圈5.png";
				public const string _yi_gui__hua_quan__hua_quan6_png = "homelandtool.seg/ui/wardrobe/衣柜_花圈_花圈6.png";
				public const string _yi_gui__hua_quan__hua_quan7_png = "homelandtool.seg/ui/wardrobe/衣柜_花圈_花圈7.png";
				public const string _yi_gui__hua_quan__hua_quan8_png = "homelandtool.seg/ui/wardrobe/衣柜_花圈_花圈8.png";
				/// <summary>
				/// The numbered tie_tie_zhi constants cover 1 to 11, 15 and 16 only. Code that
				/// builds a sticker name from a number in 12 to 14 has no constant to land on.
				/// </summary>
				public const string _yi_gui__tie_tie_zhi__tie_zhi1_png = "homelandtool.seg/ui/wardrobe/衣柜_贴贴纸_贴纸1.png";
				/// <summary>
				/// Like the hats, the two-digit stickers 10, 11, 15 and 16 are declared before 2.
				/// So tie_zhi1 is at index 53 of all, tie_zhi16 at 57, tie_zhi2 at 58 and tie_zhi9
				/// at 65.
				/// </summary>
				public const string _yi_gui__tie_tie_zhi__tie_zhi10_png = "homelandtool.seg/ui/wardrobe/衣柜_贴贴纸_贴纸10.png";
				public const string _yi_gui__tie_tie_zhi__tie_zhi11_png = "homelandtool.seg/ui/wardrobe/衣柜_贴贴纸_贴纸11.png";
				public const string _yi_gui__tie_tie_zhi__tie_zhi15_png = "homelandtool.seg/ui/wardrobe/衣柜_贴贴纸_贴纸15.png";
				public const string _yi_gui__tie_tie_zhi__tie_zhi16_png = "homelandtool.seg/ui/wardrobe/衣柜_贴贴纸_贴纸16.png";
				public const string _yi_gui__tie_tie_zhi__tie_zhi2_png = "homelandtool.seg/ui/wardrobe/衣柜_贴贴纸_贴纸2.png";
				public const string _yi_gui__tie_tie_zhi__tie_zhi3_png = "homelandtool.seg/ui/wardrobe/衣柜_贴贴纸_贴纸3.png";
				public const string _yi_gui__tie_tie_zhi__tie_zhi4_png = "homelandtool.seg/ui/wardrobe/衣柜_贴贴纸_贴纸4.png";
				public const string _yi_gui__tie_tie_zhi__tie_zhi5_png = "homelandtool.seg/ui/wardrobe/衣柜_贴贴纸_贴纸5.png";
				public const string _yi_gui__tie_tie_zhi__tie_zhi6_png = "homelandtool.seg/ui/wardrobe/衣柜_贴贴纸_贴纸6.png";
				public const string _yi_gui__tie_tie_zhi__tie_zhi7_png = "homelandtool.seg/ui/wardrobe/衣柜_贴贴纸_贴纸7.png";
				public const string _yi_gui__tie_tie_zhi__tie_zhi8_png = "homelandtool.seg/ui/wardrobe/衣柜_贴贴纸_贴纸8.png";
				public const string _yi_gui__tie_tie_zhi__tie_zhi9_png = "homelandtool.seg/ui/wardrobe/衣柜_贴贴纸_贴纸9.png";
				/// <summary>
				/// The five named stickers that follow the numbered ones have five segments each
				/// and sit at indices 66 to 70 of all. Four use you_yong_bi_sai and the last uses
				/// duan_wu_xian_ding.
				/// </summary>
				public const string _yi_gui__tie_tie_zhi__tie_zhi__you_yong_bi_sai__xiao_ji_tie_zhi_png = "homelandtool.seg/ui/wardrobe/衣柜_贴贴纸_贴纸_游泳比赛_小鸡贴纸.png";
				public const string _yi_gui__tie_tie_zhi__tie_zhi__you_yong_bi_sai__kong_long_tie_zhi_png = "homelandtool.seg/ui/wardrobe/衣柜_贴贴纸_贴纸_游泳比赛_恐龙贴纸.png";
				public const string _yi_gui__tie_tie_zhi__tie_zhi__you_yong_bi_sai__hu_luo_bu_tie_zhi_png = "homelandtool.seg/ui/wardrobe/衣柜_贴贴纸_贴纸_游泳比赛_胡萝卜贴纸.png";
				public const string _yi_gui__tie_tie_zhi__tie_zhi__you_yong_bi_sai__hua_hua_tie_zhi_png = "homelandtool.seg/ui/wardrobe/衣柜_贴贴纸_贴纸_游泳比赛_花花贴纸.png";
				public const string _yi_gui__tie_tie_zhi__tie_zhi__duan_wu_xian_ding__long_zhou_tie_tie_zhi_png = "homelandtool.seg/ui/wardrobe/衣柜_贴贴纸_贴纸_端午限定_龙舟贴贴纸.png";
				/// <summary>
				/// These two mian_ju constants, numbers 4 and 8, close the class at indices 71 and
				/// 72. The other mask numbers live under mao_zi_mian_ju higher up.
				/// </summary>
				public const string _yi_gui__mian_ju__mian_ju4_png = "homelandtool.seg/ui/wardrobe/衣柜_面具_面具4.png";
				public const string _yi_gui__mian_ju__mian_ju8_png = "homelandtool.seg/ui/wardrobe/衣柜_面具_面具8.png";
				/// <summary>
				/// Holds all 73 wardrobe constants in declaration order: mao_zi 0 to 23,
				/// mao_zi_mian_ju 24 to 29, huang_guan 30 to 36, yan_jing 37 to 44, hua_quan 45 to
				/// 52, tie_tie_zhi 53 to 70, mian_ju 71 to 72. Index order is neither numeric nor
				/// grouped by item kind across segments, so callers needing a specific file should
				/// use the named constant.
				/// </summary>
				public static readonly string[] all = new string[]{
					_yi_gui__mao_zi__fa_jia__you_yong_bi_sai__tai_yang_fa_jia_png,
					_yi_gui__mao_zi__fa_jia__you_yong_bi_sai__dan_gao_fa_jia_png,
					_yi_gui__mao_zi__tou_tao__you_yong_bi_sai__nai_cha_tou_tao_png,
					_yi_gui__mao_zi__tou_tao__you_yong_bi_sai__cai_se_fa_tao_png,
					_yi_gui__mao_zi__mao_zi1_png,
					_yi_gui__mao_zi__mao_zi10_png,
					_yi_gui__mao_zi__mao_zi11_png,
					_yi_gui__mao_zi__mao_zi12_png,
					_yi_gui__mao_zi__mao_zi13_png,
					_yi_gui__mao_zi__mao_zi14_png,
					_yi_gui__mao_zi__mao_zi15_png,
					_yi_gui__mao_zi__mao_zi16_png,
					_yi_gui__mao_zi__mao_zi2_png,
					_yi_gui__mao_zi__mao_zi3_png,
					_yi_gui__mao_zi__mao_zi4_png,
					_yi_gui__mao_zi__mao_zi5_png,
					_yi_gui__mao_zi__mao_zi6_png,
					_yi_gui__mao_zi__mao_zi7_png,
					_yi_gui__mao_zi__mao_zi8_png,
					_yi_gui__mao_zi__mao_zi9_png,
					_yi_gui__mao_zi__mao_zi__you_yong_bi_sai__xiao_zhu_mao_zi_png,
					_yi_gui__mao_zi__mao_zi__you_yong_bi_sai__ji_tui_mao_zi_png,
					_yi_gui__mao_zi__mao_zi__duan_wu_xian_ding__zong_zi_mao_zi_png,
					_yi_gui__mao_zi__mao_zi__duan_wu_xian_ding__ai_cao_hua_huan_png,
					_yi_gui__mao_zi_mian_ju__mian_ju1_png,
					_yi_gui__mao_zi_mian_ju__mian_ju2_png,
					_yi_gui__mao_zi_mian_ju__mian_ju3_png,
					_yi_gui__mao_zi_mian_ju__mian_ju5_png,
					_yi_gui__mao_zi_mian_ju__mian_ju6_png,
					_yi_gui__mao_zi_mian_ju__mian_ju7_png,
					_yi_gui__huang_guan__huang_guan1_png,
					_yi_gui__huang_guan__huang_guan2_png,
					_yi_gui__huang_guan__huang_guan3_png,
					_yi_gui__huang_guan__huang_guan4_png,
					_yi_gui__huang_guan__huang_guan5_png,
					_yi_gui__huang_guan__huang_guan6_png,
					_yi_gui__huang_guan__huang_guan7_png,
					_yi_gui__yan_jing__yan_jing1_png,
					_yi_gui__yan_jing__yan_jing2_png,
					_yi_gui__yan_jing__yan_jing3_png,
					_yi_gui__yan_jing__yan_jing4_png,
					_yi_gui__yan_jing__yan_jing5_png,
					_yi_gui__yan_jing__yan_jing6_png,
					_yi_gui__yan_jing__yan_jing7_png,
					_yi_gui__yan_jing__yan_jing8_png,
					_yi_gui__hua_quan__hua_quan1_png,
					_yi_gui__hua_quan__hua_quan2_png,
					_yi_gui__hua_quan__hua_quan3_png,
					_yi_gui__hua_quan__hua_quan4_png,
					_yi_gui__hua_quan__hua_quan5_png,
					_yi_gui__hua_quan__hua_quan6_png,
					_yi_gui__hua_quan__hua_quan7_png,
					_yi_gui__hua_quan__hua_quan8_png,
					_yi_gui__tie_tie_zhi__tie_zhi1_png,
					_yi_gui__tie_tie_zhi__tie_zhi10_png,
					_yi_gui__tie_tie_zhi__tie_zhi11_png,
					_yi_gui__tie_tie_zhi__tie_zhi15_png,
					_yi_gui__tie_tie_zhi__tie_zhi16_png,
					_yi_gui__tie_tie_zhi__tie_zhi2_png,
					_yi_gui__tie_tie_zhi__tie_zhi3_png,
					_yi_gui__tie_tie_zhi__tie_zhi4_png,
					_yi_gui__tie_tie_zhi__tie_zhi5_png,
					_yi_gui__tie_tie_zhi__tie_zhi6_png,
					_yi_gui__tie_tie_zhi__tie_zhi7_png,
					_yi_gui__tie_tie_zhi__tie_zhi8_png,
					_yi_gui__tie_tie_zhi__tie_zhi9_png,
					_yi_gui__tie_tie_zhi__tie_zhi__you_yong_bi_sai__xiao_ji_tie_zhi_png,
					_yi_gui__tie_tie_zhi__tie_zhi__you_yong_bi_sai__kong_long_tie_zhi_png,
					_yi_gui__tie_tie_zhi__tie_zhi__you_yong_bi_sai__hu_luo_bu_tie_zhi_png,
					_yi_gui__tie_tie_zhi__tie_zhi__you_yong_bi_sai__hua_hua_tie_zhi_png,
					_yi_gui__tie_tie_zhi__tie_zhi__duan_wu_xian_ding__long_zhou_tie_tie_zhi_png,
					_yi_gui__mian_ju__mian_ju4_png,
					_yi_gui__mian_ju__mian_ju8_png,
				};
			}

		}

	}

}
