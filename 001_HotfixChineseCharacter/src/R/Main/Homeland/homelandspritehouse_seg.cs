/*
 * Maps each asset packed under homelandspritehouse.seg to its load path as a string constant, in
 * nested static classes whose nesting follows the folder path inside the segment. A caller reads
 * one path by naming its constant, or the files directly inside one folder through that class's
 * all array. Each all array repeats the same literals in the same order as the constants above it.
 * There are no methods, no shared mutable state and no required call order. Every value starts
 * with homelandspritehouse.seg/ and then the folder path that the class nesting mirrors.
 */
namespace Hotfix.ChineseCharacter.R.Main.Homeland
{
	/// <summary>
	/// 打包的资源常量类<br/>
	/// 对应AssetBundle:
	/// <list type="bullet">
	/// 	<item>
	/// 		<description>homelandspritehouse/homelandspritehouse.seg</description>
	/// 	</item>
	/// </list>
	/// <para style="color:#0AF">此类由工具根据资源引用关系自动创建，请不要手动修改</para>
	/// </summary>
	public static class homelandspritehouse_seg
	{
		/// <summary>
		/// The only path at the segment root is this Unity scene file. The root class has no all
		/// array, so code that collects paths from the nested all arrays never picks up this one
		/// and must name the constant directly.
		/// </summary>
		public const string homelandspritehouse_unity = "homelandspritehouse.seg/homelandspritehouse.unity";
	
		/// <summary>
		/// Animation clip paths from the animation folder. Each constant name is the file name with
		/// its extension turned into an _anim suffix, so renaming a clip file means changing both
		/// the constant and its entry in all.
		/// </summary>
		public static class animation
		{
			/// <summary>
			/// Being const, each value is copied into every assembly that reads it at compile time.
			/// After a path here is edited, code already compiled against the old value keeps using
			/// the old string until it is rebuilt.
			/// </summary>
			public const string _hai_yang_qiu__jing_ling_zhi_jia__bo_dong_anim = "homelandspritehouse.seg/animation/海洋球_精灵之家_拨动.anim";
			public const string _hai_yang_qiu__jing_ling_zhi_jia__na_chu_anim = "homelandspritehouse.seg/animation/海洋球_精灵之家_拿出.anim";
			public const string _hai_yang_qiu__jing_ling_zhi_jia__fang_ru_anim = "homelandspritehouse.seg/animation/海洋球_精灵之家_放入.anim";
			public const string _qiu__jing_ling_zhi_jia__diao_luo_anim = "homelandspritehouse.seg/animation/球_精灵之家_掉落.anim";
			public const string _jing_ling__jing_ling_zhi_jia__zhun_bei_shang_ce_suo_anim = "homelandspritehouse.seg/animation/精灵_精灵之家_准备上厕所.anim";
			public const string _jing_ling__jing_ling_zhi_jia__bian_da_fan_kui_anim = "homelandspritehouse.seg/animation/精灵_精灵之家_变大反馈.anim";
			public const string _jing_ling__jing_ling_zhi_jia__dai_ji_anim = "homelandspritehouse.seg/animation/精灵_精灵之家_待机.anim";
			public const string _jing_ling__jing_ling_zhi_jia__jing_ling_shang_ce_suo_anim = "homelandspritehouse.seg/animation/精灵_精灵之家_精灵上厕所.anim";
			public const string _jing_ling__jing_ling_zhi_jia__jing_ling_luan_cuan_anim = "homelandspritehouse.seg/animation/精灵_精灵之家_精灵乱窜.anim";
			public const string _jing_ling__jing_ling_zhi_jia__jing_ling_jing_xia_anim = "homelandspritehouse.seg/animation/精灵_精灵之家_精灵惊吓.anim";
			public const string _jing_ling__jing_ling_zhi_jia__jing_ling_chou_chu_anim = "homelandspritehouse.seg/animation/精灵_精灵之家_精灵抽搐.anim";
			public const string _jing_ling__jing_ling_zhi_jia__jing_ling_zhuan_quan_anim = "homelandspritehouse.seg/animation/精灵_精灵之家_精灵转圈.anim";
			public const string _mo_ren_xuan_zhuan_anim = "homelandspritehouse.seg/animation/默认旋转.anim";
			
			/// <summary>
			/// Holds the 13 clip paths above in declaration order, written out as separate literals
			/// rather than references to the constants. Editing one constant without its matching
			/// array entry leaves the two lists disagreeing. Only the field reference is readonly,
			/// not the array: an element assigned by any caller changes what every later reader of
			/// all sees.
			/// </summary>
			public static readonly string[] all = {
					"homelandspritehouse.seg/animation/海洋球_精灵之家_拨动.anim",
					"homelandspritehouse.seg/animation/海洋球_精灵之家_拿出.anim",
					"homelandspritehouse.seg/animation/海洋球_精灵之家_放入.anim",
					"homelandspritehouse.seg/animation/球_精灵之家_掉落.anim",
					"homelandspritehouse.seg/animation/精灵_精灵之家_准备上厕所.anim",
					"homelandspritehouse.seg/animation/精灵_精灵之家_变大反馈.anim",
					"homelandspritehouse.seg/animation/精灵_精灵之家_待机.anim",
					"homelandspritehouse.seg/animation/精灵_精灵之家_精灵上厕所.anim",
					"homelandspritehouse.seg/animation/精灵_精灵之家_精灵乱窜.anim",
					"homelandspritehouse.seg/animation/精灵_精灵之家_精灵惊吓.anim",
					"homelandspritehouse.seg/animation/精灵_精灵之家_精灵抽搐.anim",
					"homelandspritehouse.seg/animation/精灵_精灵之家_精灵转圈.anim",
					"homelandspritehouse.seg/animation/默认旋转.anim",
					};
		}
	
		/// <summary>
		/// Prefab paths from the prefab folder, with each of its subfolders turned into a nested
		/// class below. Its own all array lists only the two prefabs lying directly in the folder,
		/// not any path held by the nested classes.
		/// </summary>
		public static class prefab
		{
			/// <summary>
			/// Constant names keep ASCII file names as they stand, while non-ASCII ones get a
			/// leading underscore, as in the next constant. The identifier is only a handle; the
			/// string value is the path itself.
			/// </summary>
			public const string ui_frm_hllhouseuicontainer_prefab = "homelandspritehouse.seg/prefab/ui_frm_hllhouseuicontainer.prefab";
			public const string _e_ji_jia_ge_biao_qian_prefab = "homelandspritehouse.seg/prefab/二级价格标签.prefab";
			
			/// <summary>
			/// Two entries only. To gather every prefab in the segment, a caller has to join this
			/// array with the all array of each nested class, and some nested classes have no all
			/// array.
			/// </summary>
			public static readonly string[] all = {
					"homelandspritehouse.seg/prefab/ui_frm_hllhouseuicontainer.prefab",
					"homelandspritehouse.seg/prefab/二级价格标签.prefab",
					};
			
			/// <summary>
			/// Ten prefabs from one subfolder, matched one-to-one and in the same order by the ten
			/// literals in the all array below.
			/// </summary>
			public static class _jiao_hu_dao_ju
			{
				/// <summary>
				/// The first three constants keep their ASCII file names, so they carry no leading
				/// underscore, unlike the seven after them.
				/// </summary>
				public const string balloon_bear_prefab = "homelandspritehouse.seg/prefab/交互道具/balloon_bear.prefab";
				public const string balloon_elephant_prefab = "homelandspritehouse.seg/prefab/交互道具/balloon_elephant.prefab";
				public const string balloon_pig_prefab = "homelandspritehouse.seg/prefab/交互道具/balloon_pig.prefab";
				public const string _fan_kui_da_xiang_prefab = "homelandspritehouse.seg/prefab/交互道具/反馈大象.prefab";
				public const string _la_ji_tong_prefab = "homelandspritehouse.seg/prefab/交互道具/垃圾桶.prefab";
				public const string _su_liao_ping_prefab = "homelandspritehouse.seg/prefab/交互道具/塑料瓶.prefab";
				public const string _yi_la_guan_prefab = "homelandspritehouse.seg/prefab/交互道具/易拉罐.prefab";
				/// <summary>
				/// This constant and the next form a pair whose paths differ only in the last name
				/// segment before .prefab. The same two-variant pattern recurs in every
				/// _huan_pi_yu_zhi_ti class further down and in several icons under texture.
				/// </summary>
				public const string _qi_qiu_ji_da_ti__huan_pi_prefab = "homelandspritehouse.seg/prefab/交互道具/气球机答题_换皮.prefab";
				public const string _qi_qiu_ji_da_ti__zheng_chang_prefab = "homelandspritehouse.seg/prefab/交互道具/气球机答题_正常.prefab";
				public const string _pin_guo_he_prefab = "homelandspritehouse.seg/prefab/交互道具/苹果核.prefab";
				
				/// <summary>
				/// Ten literals in the order of the constants above. Position in the array is the
				/// only link between an entry and its named constant, so insertions must land at
				/// the same place in both lists.
				/// </summary>
				public static readonly string[] all = {
						"homelandspritehouse.seg/prefab/交互道具/balloon_bear.prefab",
						"homelandspritehouse.seg/prefab/交互道具/balloon_elephant.prefab",
						"homelandspritehouse.seg/prefab/交互道具/balloon_pig.prefab",
						"homelandspritehouse.seg/prefab/交互道具/反馈大象.prefab",
						"homelandspritehouse.seg/prefab/交互道具/垃圾桶.prefab",
						"homelandspritehouse.seg/prefab/交互道具/塑料瓶.prefab",
						"homelandspritehouse.seg/prefab/交互道具/易拉罐.prefab",
						"homelandspritehouse.seg/prefab/交互道具/气球机答题_换皮.prefab",
						"homelandspritehouse.seg/prefab/交互道具/气球机答题_正常.prefab",
						"homelandspritehouse.seg/prefab/交互道具/苹果核.prefab",
						};
			}
			
			/// <summary>
			/// Twenty-five prefabs directly in this subfolder, followed by three nested classes for
			/// its own subfolders. As elsewhere, the all array here leaves out every path held by
			/// those nested classes.
			/// </summary>
			public static class _chu_fang
			{
				/// <summary>
				/// The first 22 constants share one name prefix and the last three do not. Taking
				/// the first 22 entries of all yields exactly the prefixed group, but only while
				/// the array keeps this order.
				/// </summary>
				public const string _chu_fang__bing_xiang__ha_mi_gua_prefab = "homelandspritehouse.seg/prefab/厨房/厨房_冰箱_哈密瓜.prefab";
				public const string _chu_fang__bing_xiang__tu_dou_prefab = "homelandspritehouse.seg/prefab/厨房/厨房_冰箱_土豆.prefab";
				public const string _chu_fang__bing_xiang__cai_se_bo_luo_prefab = "homelandspritehouse.seg/prefab/厨房/厨房_冰箱_彩色菠萝.prefab";
				public const string _chu_fang__bing_xiang__huo_ji_prefab = "homelandspritehouse.seg/prefab/厨房/厨房_冰箱_火鸡.prefab";
				public const string _chu_fang__bing_xiang__niu_nai_prefab = "homelandspritehouse.seg/prefab/厨房/厨房_冰箱_牛奶.prefab";
				public const string _chu_fang__bing_xiang__niu_rou_prefab = "homelandspritehouse.seg/prefab/厨房/厨房_冰箱_牛肉.prefab";
				/// <summary>
				/// These four paths have one more underscore-separated segment in the file name
				/// than the other prefixed entries. Splitting on underscores and reading a fixed
				/// position would land on a different segment for them. Because of that extra
				/// segment, they are also absent from the 18-entry icon groups under texture and ui
				/// that mirror this list.
				/// </summary>
				public const string _chu_fang__bing_xiang__duan_wu_xian_ding__bing_qi_lin_zong_zi_prefab = "homelandspritehouse.seg/prefab/厨房/厨房_冰箱_端午限定_冰淇淋粽子.prefab";
				public const string _chu_fang__bing_xiang__duan_wu_xian_ding__niu_rou_zong_zi_prefab = "homelandspritehouse.seg/prefab/厨房/厨房_冰箱_端午限定_牛肉粽子.prefab";
				public const string _chu_fang__bing_xiang__duan_wu_xian_ding__dou_sha_zong_zi_prefab = "homelandspritehouse.seg/prefab/厨房/厨房_冰箱_端午限定_豆沙粽子.prefab";
				public const string _chu_fang__bing_xiang__duan_wu_xian_ding__la_jiao_zong_zi_prefab = "homelandspritehouse.seg/prefab/厨房/厨房_冰箱_端午限定_辣椒粽子.prefab";
				public const string _chu_fang__bing_xiang__zhi_shi_prefab = "homelandspritehouse.seg/prefab/厨房/厨房_冰箱_芝士.prefab";
				public const string _chu_fang__bing_xiang__pin_guo_prefab = "homelandspritehouse.seg/prefab/厨房/厨房_冰箱_苹果.prefab";
				public const string _chu_fang__bing_xiang__cao_mei_prefab = "homelandspritehouse.seg/prefab/厨房/厨房_冰箱_草莓.prefab";
				public const string _chu_fang__bing_xiang__la_mei_prefab = "homelandspritehouse.seg/prefab/厨房/厨房_冰箱_蓝莓.prefab";
				public const string _chu_fang__bing_xiang__xia_prefab = "homelandspritehouse.seg/prefab/厨房/厨房_冰箱_虾.prefab";
				public const string _chu_fang__bing_xiang__dan_prefab = "homelandspritehouse.seg/prefab/厨房/厨房_冰箱_蛋.prefab";
				public const string _chu_fang__bing_xiang__xi_gua_prefab = "homelandspritehouse.seg/prefab/厨房/厨房_冰箱_西瓜.prefab";
				public const string _chu_fang__bing_xiang__xi_hong_shi_prefab = "homelandspritehouse.seg/prefab/厨房/厨房_冰箱_西红柿.prefab";
				public const string _chu_fang__bing_xiang__la_jiao_prefab = "homelandspritehouse.seg/prefab/厨房/厨房_冰箱_辣椒.prefab";
				public const string _chu_fang__bing_xiang__mian_fen_prefab = "homelandspritehouse.seg/prefab/厨房/厨房_冰箱_面粉.prefab";
				public const string _chu_fang__bing_xiang__yu_prefab = "homelandspritehouse.seg/prefab/厨房/厨房_冰箱_鱼.prefab";
				public const string _chu_fang__bing_xiang__huang_you_prefab = "homelandspritehouse.seg/prefab/厨房/厨房_冰箱_黄油.prefab";
				/// <summary>
				/// The three constants from here to the end of the list drop the shared prefix. In
				/// all they follow the 22 prefixed entries, matching their order here.
				/// </summary>
				public const string _bian_shen_niu_prefab = "homelandspritehouse.seg/prefab/厨房/变身牛.prefab";
				public const string _shi_cai_tui_song_mian_ban_prefab = "homelandspritehouse.seg/prefab/厨房/食材推送面板.prefab";
				public const string _shi_pu_prefab = "homelandspritehouse.seg/prefab/厨房/食谱.prefab";
				
				/// <summary>
				/// Twenty-five literals, one per constant above and in the same order. The paths of
				/// the three nested classes below are not included.
				/// </summary>
				public static readonly string[] all = {
						"homelandspritehouse.seg/prefab/厨房/厨房_冰箱_哈密瓜.prefab",
						"homelandspritehouse.seg/prefab/厨房/厨房_冰箱_土豆.prefab",
						"homelandspritehouse.seg/prefab/厨房/厨房_冰箱_彩色菠萝.prefab",
						"homelandspritehouse.seg/prefab/厨房/厨房_冰箱_火鸡.prefab",
						"homelandspritehouse.seg/prefab/厨房/厨房_冰箱_牛奶.prefab",
						"homelandspritehouse.seg/prefab/厨房/厨房_冰箱_牛肉.prefab",
						"homelandspritehouse.seg/prefab/厨房/厨房_冰箱_端午限定_冰淇淋粽子.prefab",
						"homelandspritehouse.seg/prefab/厨房/厨房_冰箱_端午限定_牛肉粽子.prefab",
						"homelandspritehouse.seg/prefab/厨房/厨房_冰箱_端午限定_豆沙粽子.prefab",
						"homelandspritehouse.seg/prefab/厨房/厨房_冰箱_端午限定_辣椒粽子.prefab",
						"homelandspritehouse.seg/prefab/厨房/厨房_冰箱_芝士.prefab",
						"homelandspritehouse.seg/prefab/厨房/厨房_冰箱_苹果.prefab",
						"homelandspritehouse.seg/prefab/厨房/厨房_冰箱_草莓.prefab",
						"homelandspritehouse.seg/prefab/厨房/厨房_冰箱_蓝莓.prefab",
						"homelandspritehouse.seg/prefab/厨房/厨房_冰箱_虾.prefab",
						"homelandspritehouse.seg/prefab/厨房/厨房_冰箱_蛋.prefab",
						"homelandspritehouse.seg/prefab/厨房/厨房_冰箱_西瓜.prefab",
						"homelandspritehouse.seg/prefab/厨房/厨房_冰箱_西红柿.prefab",
						"homelandspritehouse.seg/prefab/厨房/厨房_冰箱_辣椒.prefab",
						"homelandspritehouse.seg/prefab/厨房/厨房_冰箱_面粉.prefab",
						"homelandspritehouse.seg/prefab/厨房/厨房_冰箱_鱼.prefab",
						"homelandspritehouse.seg/prefab/厨房/厨房_冰箱_黄油.prefab",
						"homelandspritehouse.seg/prefab/厨房/变身牛.prefab",
						"homelandspritehouse.seg/prefab/厨房/食材推送面板.prefab",
						"homelandspritehouse.seg/prefab/厨房/食谱.prefab",
						};
				
				/// <summary>
				/// Forty-eight prefabs from a nested subfolder. The all array mirrors them with 48
				/// literals in the same order.
				/// </summary>
				public static class _cheng_pin_cai
				{
					/// <summary>
					/// Paths in this class run in ascending character order of the file name, for
					/// example _chuan_chuan_prefab first and _ma_la_tang_prefab last. Adding a new
					/// file at its sorted position in both the constants and all keeps the two
					/// lists aligned by index.
					/// </summary>
					public const string _chuan_chuan_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/串串.prefab";
					public const string _bing_qi_lin_zong_zi_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/冰淇淋粽子.prefab";
					public const string _bing_tang_cao_mei_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/冰糖草莓.prefab";
					public const string _ha_mi_gua_nai_you_dan_gao_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/哈密瓜奶油蛋糕.prefab";
					public const string _ha_mi_gua_bang_bing_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/哈密瓜棒冰.prefab";
					public const string _da_luan_dun_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/大乱炖.prefab";
					public const string _da_za_hui_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/大杂烩.prefab";
					public const string _nai_xiang_wan_zi_tang_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/奶香丸子汤.prefab";
					public const string _hao_duo_yu_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/好多鱼.prefab";
					public const string _xiao_dan_gao_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/小蛋糕.prefab";
					public const string _cai_se_bo_luo_pa_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/彩色菠萝派.prefab";
					public const string _shui_guo_sha_la_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/水果沙拉.prefab";
					public const string _han_bao_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/汉堡.prefab";
					public const string _you_men_da_xia_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/油焖大虾.prefab";
					public const string _chao_xia_ren_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/炒虾仁.prefab";
					public const string _dun_pin_guo_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/炖苹果.prefab";
					public const string _kao_la_jiao_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/烤辣椒.prefab";
					public const string _kao_ji_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/烤鸡.prefab";
					public const string _jian_dan_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/煎蛋.prefab";
					public const string _niu_nai_bu_ding_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/牛奶布丁.prefab";
					public const string _niu_pai_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/牛排.prefab";
					public const string _niu_rou_zong_zi_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/牛肉粽子.prefab";
					/// <summary>
					/// Seven consecutive constants share this prefix. They sit together only
					/// because their file names begin alike under the character ordering, not
					/// because the class groups them.
					/// </summary>
					public const string _te_shu_shi_wu__pao_bing_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/特殊食物_刨冰.prefab";
					public const string _te_shu_shi_wu__xiao_man_tou_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/特殊食物_小馒头.prefab";
					public const string _te_shu_shi_wu__shan_cha_bang_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/特殊食物_山楂棒.prefab";
					public const string _te_shu_shi_wu__yang_cong_quan_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/特殊食物_洋葱圈.prefab";
					public const string _te_shu_shi_wu__tang_hu_lu_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/特殊食物_糖葫芦.prefab";
					public const string _te_shu_shi_wu__shu_tiao_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/特殊食物_薯条.prefab";
					public const string _te_shu_shi_wu__xue_yu_chang_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/特殊食物_鳕鱼肠.prefab";
					/// <summary>
					/// This entry and the one after it interrupt no group. The seven shared-prefix
					/// entries end at the line above, and ordering by file name resumes with
					/// unprefixed names.
					/// </summary>
					public const string _zong_zi_pin_pan_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/粽子拼盘.prefab";
					public const string _hu_diao_de_shi_wu_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/糊掉的食物.prefab";
					public const string _tang_ban_xi_hong_shi_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/糖拌西红柿.prefab";
					public const string _rou_rou_da_luan_dun_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/肉肉大乱炖.prefab";
					public const string _zhi_shi_niu_rou_bing_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/芝士牛肉饼.prefab";
					public const string _zhi_shi_xia_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/芝士虾.prefab";
					public const string _pin_guo_pa_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/苹果派.prefab";
					public const string _cao_mei_dan_gao_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/草莓蛋糕.prefab";
					public const string _la_mei_bing_gan_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/蓝莓饼干.prefab";
					public const string _shu_cai_da_za_hui_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/蔬菜大杂烩.prefab";
					public const string _shu_pian_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/薯片.prefab";
					public const string _mo_gu_li_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/蘑古力.prefab";
					public const string _dan_ta_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/蛋挞.prefab";
					public const string _xi_gua_guo_dong_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/西瓜果冻.prefab";
					public const string _xi_hong_shi_chao_dan_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/西红柿炒蛋.prefab";
					public const string _dou_sha_zong_zi_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/豆沙粽子.prefab";
					public const string _hao_hua_shui_guo_sha_la_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/豪华水果沙拉.prefab";
					public const string _la_jiao_zong_zi_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/辣椒粽子.prefab";
					public const string _ma_la_tang_prefab = "homelandspritehouse.seg/prefab/厨房/成品菜/麻辣烫.prefab";
					
					/// <summary>
					/// Forty-eight literals in the same order as the constants above. Index i here
					/// is the path of the i-th constant declared in this class.
					/// </summary>
					public static readonly string[] all = {
							"homelandspritehouse.seg/prefab/厨房/成品菜/串串.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/冰淇淋粽子.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/冰糖草莓.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/哈密瓜奶油蛋糕.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/哈密瓜棒冰.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/大乱炖.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/大杂烩.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/奶香丸子汤.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/好多鱼.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/小蛋糕.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/彩色菠萝派.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/水果沙拉.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/汉堡.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/油焖大虾.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/炒虾仁.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/炖苹果.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/烤辣椒.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/烤鸡.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/煎蛋.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/牛奶布丁.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/牛排.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/牛肉粽子.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/特殊食物_刨冰.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/特殊食物_小馒头.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/特殊食物_山楂棒.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/特殊食物_洋葱圈.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/特殊食物_糖葫芦.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/特殊食物_薯条.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/特殊食物_鳕鱼肠.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/粽子拼盘.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/糊掉的食物.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/糖拌西红柿.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/肉肉大乱炖.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/芝士牛肉饼.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/芝士虾.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/苹果派.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/草莓蛋糕.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/蓝莓饼干.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/蔬菜大杂烩.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/薯片.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/蘑古力.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/蛋挞.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/西瓜果冻.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/西红柿炒蛋.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/豆沙粽子.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/豪华水果沙拉.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/辣椒粽子.prefab",
							"homelandspritehouse.seg/prefab/厨房/成品菜/麻辣烫.prefab",
							};
				}
				
				/// <summary>
				/// A two-variant pair under its parent subfolder. A class with this same name also
				/// appears under three other parent classes, so qualify it with its parent to reach
				/// the intended pair.
				/// </summary>
				public static class _huan_pi_yu_zhi_ti
				{
					public const string _chu_fang__jia_ju__guo__huan_pi_prefab = "homelandspritehouse.seg/prefab/厨房/换皮预制体/厨房_家具_锅_换皮.prefab";
					public const string _chu_fang__jia_ju__guo__zheng_chang_prefab = "homelandspritehouse.seg/prefab/厨房/换皮预制体/厨房_家具_锅_正常.prefab";
					
					public static readonly string[] all = {
							"homelandspritehouse.seg/prefab/厨房/换皮预制体/厨房_家具_锅_换皮.prefab",
							"homelandspritehouse.seg/prefab/厨房/换皮预制体/厨房_家具_锅_正常.prefab",
							};
				}
				
				/// <summary>
				/// Fifteen effect prefabs whose file names end in _holder. Their color name
				/// segments match, in the same order, those of the 15 materials in material.juice,
				/// so index i in both all arrays carries the same color segment.
				/// </summary>
				public static class _guo_zhi_te_xiao
				{
					public const string _guo_zhi_te_xiao__cai_se_guo_zhi_holder_prefab = "homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_彩色果汁_holder.prefab";
					public const string _guo_zhi_te_xiao__cheng_se_guo_zhi_holder_prefab = "homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_橙色果汁_holder.prefab";
					public const string _guo_zhi_te_xiao__dan_cheng_se_guo_zhi_holder_prefab = "homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_淡橙色果汁_holder.prefab";
					public const string _guo_zhi_te_xiao__dan_zi_se_guo_zhi_holder_prefab = "homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_淡紫色果汁_holder.prefab";
					public const string _guo_zhi_te_xiao__dan_lu_se_guo_zhi_holder_prefab = "homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_淡绿色果汁_holder.prefab";
					/// <summary>
					/// This path keeps a space before _holder that the neighbouring paths lack. The
					/// string has to match the stored file name character for character, so it
					/// cannot be rebuilt from the pattern the other entries follow.
					/// </summary>
					public const string _guo_zhi_te_xiao__dan_la_se_guo_zhi__holder_prefab = "homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_淡蓝色果汁 _holder.prefab";
					public const string _guo_zhi_te_xiao__dan_huang_se_guo_zhi_holder_prefab = "homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_淡黄色果汁_holder.prefab";
					public const string _guo_zhi_te_xiao__bai_se_guo_zhi_holder_prefab = "homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_白色果汁_holder.prefab";
					public const string _guo_zhi_te_xiao__fen_se_guo_zhi_holder_prefab = "homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_粉色果汁_holder.prefab";
					public const string _guo_zhi_te_xiao__zi_se_guo_zhi_holder_prefab = "homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_紫色果汁_holder.prefab";
					public const string _guo_zhi_te_xiao__hong_se_guo_zhi_holder_prefab = "homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_红色果汁_holder.prefab";
					public const string _guo_zhi_te_xiao__lu_se_guo_zhi_holder_prefab = "homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_绿色果汁_holder.prefab";
					public const string _guo_zhi_te_xiao__la_se_guo_zhi_holder_prefab = "homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_蓝色果汁_holder.prefab";
					public const string _guo_zhi_te_xiao__huang_se_guo_zhi_holder_prefab = "homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_黄色果汁_holder.prefab";
					public const string _guo_zhi_te_xiao__hei_se_guo_zhi_holder_prefab = "homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_黑色果汁_holder.prefab";
					
					/// <summary>
					/// Fifteen literals in the order of the constants above, the sixth holding the
					/// path with the extra space.
					/// </summary>
					public static readonly string[] all = {
							"homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_彩色果汁_holder.prefab",
							"homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_橙色果汁_holder.prefab",
							"homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_淡橙色果汁_holder.prefab",
							"homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_淡紫色果汁_holder.prefab",
							"homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_淡绿色果汁_holder.prefab",
							"homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_淡蓝色果汁 _holder.prefab",
							"homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_淡黄色果汁_holder.prefab",
							"homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_白色果汁_holder.prefab",
							"homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_粉色果汁_holder.prefab",
							"homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_紫色果汁_holder.prefab",
							"homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_红色果汁_holder.prefab",
							"homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_绿色果汁_holder.prefab",
							"homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_蓝色果汁_holder.prefab",
							"homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_黄色果汁_holder.prefab",
							"homelandspritehouse.seg/prefab/厨房/果汁特效/果汁特效_黑色果汁_holder.prefab",
							};
				}
			}
			
			/// <summary>
			/// Five prefabs, each path formed from one shared file-name prefix and an item segment.
			/// The all array repeats them in the same order.
			/// </summary>
			public static class _zi_ka_dao_ju
			{
				public const string _zi_ka_dao_ju__ha_mi_gua_prefab = "homelandspritehouse.seg/prefab/字卡道具/字卡道具_哈密瓜.prefab";
				public const string _zi_ka_dao_ju__zhi_shi_prefab = "homelandspritehouse.seg/prefab/字卡道具/字卡道具_芝士.prefab";
				public const string _zi_ka_dao_ju__bo_luo_prefab = "homelandspritehouse.seg/prefab/字卡道具/字卡道具_菠萝.prefab";
				public const string _zi_ka_dao_ju__xia_prefab = "homelandspritehouse.seg/prefab/字卡道具/字卡道具_虾.prefab";
				public const string _zi_ka_dao_ju__yu_prefab = "homelandspritehouse.seg/prefab/字卡道具/字卡道具_鱼.prefab";
				
				public static readonly string[] all = {
						"homelandspritehouse.seg/prefab/字卡道具/字卡道具_哈密瓜.prefab",
						"homelandspritehouse.seg/prefab/字卡道具/字卡道具_芝士.prefab",
						"homelandspritehouse.seg/prefab/字卡道具/字卡道具_菠萝.prefab",
						"homelandspritehouse.seg/prefab/字卡道具/字卡道具_虾.prefab",
						"homelandspritehouse.seg/prefab/字卡道具/字卡道具_鱼.prefab",
						};
			}
			
			/// <summary>
			/// Two files share one base name and differ only in extension, .asset against .prefab.
			/// The extension is part of the path, so each file has to be reached through its own
			/// constant.
			/// </summary>
			public static class _jiu_jing_ling
			{
				public const string _jiu_jing_ling__da_fu_xiang_kuang_asset = "homelandspritehouse.seg/prefab/救精灵/救精灵_大浮想框.asset";
				public const string _jiu_jing_ling__da_fu_xiang_kuang_prefab = "homelandspritehouse.seg/prefab/救精灵/救精灵_大浮想框.prefab";
				
				/// <summary>
				/// Two literals. The .asset path sorts ahead of the .prefab path, and the constants
				/// follow the same order.
				/// </summary>
				public static readonly string[] all = {
						"homelandspritehouse.seg/prefab/救精灵/救精灵_大浮想框.asset",
						"homelandspritehouse.seg/prefab/救精灵/救精灵_大浮想框.prefab",
						};
			}
			
			/// <summary>
			/// Each of the five constant names here equals the name of a sibling class under prefab
			/// plus _prefab, such as _chu_fang_prefab next to prefab._chu_fang. The members are
			/// separate: the constant is one path in this folder, while the class holds paths from
			/// a different folder.
			/// </summary>
			public static class _mo_kuai
			{
				public const string _wo_shi_prefab = "homelandspritehouse.seg/prefab/模块/卧室.prefab";
				public const string _wei_sheng_jian_prefab = "homelandspritehouse.seg/prefab/模块/卫生间.prefab";
				public const string _chu_fang_prefab = "homelandspritehouse.seg/prefab/模块/厨房.prefab";
				public const string _ke_ting_prefab = "homelandspritehouse.seg/prefab/模块/客厅.prefab";
				public const string _hua_yuan_prefab = "homelandspritehouse.seg/prefab/模块/花园.prefab";
				
				/// <summary>
				/// Five literals, one per constant, ordered as declared.
				/// </summary>
				public static readonly string[] all = {
						"homelandspritehouse.seg/prefab/模块/卧室.prefab",
						"homelandspritehouse.seg/prefab/模块/卫生间.prefab",
						"homelandspritehouse.seg/prefab/模块/厨房.prefab",
						"homelandspritehouse.seg/prefab/模块/客厅.prefab",
						"homelandspritehouse.seg/prefab/模块/花园.prefab",
						};
			}
			
			/// <summary>
			/// Thirty prefabs in one flat folder. The first six file names end in _holder, like the
			/// effect prefabs under _chu_fang._guo_zhi_te_xiao, and the last four share a separate
			/// prefix.
			/// </summary>
			public static class _yu_shi
			{
				/// <summary>
				/// Paths here follow character order of the file name, which is why the six _holder
				/// entries come first and run from _bai_ to _huang_ by the order of their color
				/// segments.
				/// </summary>
				public const string _pao_mo_te_xiao_bai_holder_prefab = "homelandspritehouse.seg/prefab/浴室/泡沫特效白_holder.prefab";
				public const string _pao_mo_te_xiao_fen_holder_prefab = "homelandspritehouse.seg/prefab/浴室/泡沫特效粉_holder.prefab";
				public const string _pao_mo_te_xiao_zi_holder_prefab = "homelandspritehouse.seg/prefab/浴室/泡沫特效紫_holder.prefab";
				public const string _pao_mo_te_xiao_hong_holder_prefab = "homelandspritehouse.seg/prefab/浴室/泡沫特效红_holder.prefab";
				public const string _pao_mo_te_xiao_lu_holder_prefab = "homelandspritehouse.seg/prefab/浴室/泡沫特效绿_holder.prefab";
				public const string _pao_mo_te_xiao_huang_holder_prefab = "homelandspritehouse.seg/prefab/浴室/泡沫特效黄_holder.prefab";
				/// <summary>
				/// From here up to the final four, names share the _xi_zao_qu__ prefix and split by
				/// their next segment into consecutive groups of 3, 14 and 3. The all array keeps
				/// that grouping because it keeps the same order.
				/// </summary>
				public const string _xi_zao_qu__fan_kui_dao_ju__da_xiang_prefab = "homelandspritehouse.seg/prefab/浴室/洗澡区_反馈道具_大象.prefab";
				public const string _xi_zao_qu__fan_kui_dao_ju__fei_ji_prefab = "homelandspritehouse.seg/prefab/浴室/洗澡区_反馈道具_飞机.prefab";
				public const string _xi_zao_qu__fan_kui_dao_ju__jing_yu_prefab = "homelandspritehouse.seg/prefab/浴室/洗澡区_反馈道具_鲸鱼.prefab";
				public const string _xi_zao_qu__mu_yu_yong_pin__qi_e_mu_yu_lu_prefab = "homelandspritehouse.seg/prefab/浴室/洗澡区_沐浴用品_企鹅沐浴露.prefab";
				public const string _xi_zao_qu__mu_yu_yong_pin__nai_niu_fei_zao_prefab = "homelandspritehouse.seg/prefab/浴室/洗澡区_沐浴用品_奶牛肥皂.prefab";
				public const string _xi_zao_qu__mu_yu_yong_pin__xiao_tu_fei_zao_prefab = "homelandspritehouse.seg/prefab/浴室/洗澡区_沐浴用品_小兔肥皂.prefab";
				public const string _xi_zao_qu__mu_yu_yong_pin__xiao_gou_fei_zao_prefab = "homelandspritehouse.seg/prefab/浴室/洗澡区_沐浴用品_小狗肥皂.prefab";
				public const string _xi_zao_qu__mu_yu_yong_pin__xiao_yu_fei_zao_prefab = "homelandspritehouse.seg/prefab/浴室/洗澡区_沐浴用品_小鱼肥皂.prefab";
				public const string _xi_zao_qu__mu_yu_yong_pin__xiao_ya_fei_zao_prefab = "homelandspritehouse.seg/prefab/浴室/洗澡区_沐浴用品_小鸭肥皂.prefab";
				/// <summary>
				/// Among the 14 entries of the middle group, this is the only name with an extra
				/// segment between the group prefix and the item. It still falls at its
				/// character-ordered position.
				/// </summary>
				public const string _xi_zao_qu__mu_yu_yong_pin__xin_ban_xiao_zhu_mu_yu_lu_prefab = "homelandspritehouse.seg/prefab/浴室/洗澡区_沐浴用品_新版小猪沐浴露.prefab";
				public const string _xi_zao_qu__mu_yu_yong_pin__he_ma_fei_zao_prefab = "homelandspritehouse.seg/prefab/浴室/洗澡区_沐浴用品_河马肥皂.prefab";
				public const string _xi_zao_qu__mu_yu_yong_pin__hai_bao_mu_yu_lu_prefab = "homelandspritehouse.seg/prefab/浴室/洗澡区_沐浴用品_海豹沐浴露.prefab";
				public const string _xi_zao_qu__mu_yu_yong_pin__hu_li_fei_zao_prefab = "homelandspritehouse.seg/prefab/浴室/洗澡区_沐浴用品_狐狸肥皂.prefab";
				public const string _xi_zao_qu__mu_yu_yong_pin__zhang_yu_mu_yu_lu_prefab = "homelandspritehouse.seg/prefab/浴室/洗澡区_沐浴用品_章鱼沐浴露.prefab";
				public const string _xi_zao_qu__mu_yu_yong_pin__chang_geng_lu_fei_zao_prefab = "homelandspritehouse.seg/prefab/浴室/洗澡区_沐浴用品_长颈鹿肥皂.prefab";
				public const string _xi_zao_qu__mu_yu_yong_pin__qing_wa_fei_zao_prefab = "homelandspritehouse.seg/prefab/浴室/洗澡区_沐浴用品_青蛙肥皂.prefab";
				public const string _xi_zao_qu__mu_yu_yong_pin__ya_zi_mu_yu_lu_prefab = "homelandspritehouse.seg/prefab/浴室/洗澡区_沐浴用品_鸭子沐浴露.prefab";
				public const string _xi_zao_qu__xi_zao_dao_ju__chui_feng_ji_prefab = "homelandspritehouse.seg/prefab/浴室/洗澡区_洗澡道具_吹风机.prefab";
				public const string _xi_zao_qu__xi_zao_dao_ju__mao_shua_prefab = "homelandspritehouse.seg/prefab/浴室/洗澡区_洗澡道具_毛刷.prefab";
				public const string _xi_zao_qu__xi_zao_dao_ju__mao_jin_prefab = "homelandspritehouse.seg/prefab/浴室/洗澡区_洗澡道具_毛巾.prefab";
				/// <summary>
				/// The last four constants differ only in their final segment before .prefab.
				/// </summary>
				public const string _fei_zao_tu_pao_pao_te_xiao_quan__hong_biao_prefab = "homelandspritehouse.seg/prefab/浴室/肥皂涂泡泡特效全_红标.prefab";
				public const string _fei_zao_tu_pao_pao_te_xiao_quan__lu_biao_prefab = "homelandspritehouse.seg/prefab/浴室/肥皂涂泡泡特效全_绿标.prefab";
				public const string _fei_zao_tu_pao_pao_te_xiao_quan__la_biao_prefab = "homelandspritehouse.seg/prefab/浴室/肥皂涂泡泡特效全_蓝标.prefab";
				public const string _fei_zao_tu_pao_pao_te_xiao_quan__huang_biao_prefab = "homelandspritehouse.seg/prefab/浴室/肥皂涂泡泡特效全_黄标.prefab";
				
				/// <summary>
				/// Thirty literals matching the constants above one for one. Counted by groups,
				/// that is 6 + 3 + 14 + 3 + 4.
				/// </summary>
				public static readonly string[] all = {
						"homelandspritehouse.seg/prefab/浴室/泡沫特效白_holder.prefab",
						"homelandspritehouse.seg/prefab/浴室/泡沫特效粉_holder.prefab",
						"homelandspritehouse.seg/prefab/浴室/泡沫特效紫_holder.prefab",
						"homelandspritehouse.seg/prefab/浴室/泡沫特效红_holder.prefab",
						"homelandspritehouse.seg/prefab/浴室/泡沫特效绿_holder.prefab",
						"homelandspritehouse.seg/prefab/浴室/泡沫特效黄_holder.prefab",
						"homelandspritehouse.seg/prefab/浴室/洗澡区_反馈道具_大象.prefab",
						"homelandspritehouse.seg/prefab/浴室/洗澡区_反馈道具_飞机.prefab",
						"homelandspritehouse.seg/prefab/浴室/洗澡区_反馈道具_鲸鱼.prefab",
						"homelandspritehouse.seg/prefab/浴室/洗澡区_沐浴用品_企鹅沐浴露.prefab",
						"homelandspritehouse.seg/prefab/浴室/洗澡区_沐浴用品_奶牛肥皂.prefab",
						"homelandspritehouse.seg/prefab/浴室/洗澡区_沐浴用品_小兔肥皂.prefab",
						"homelandspritehouse.seg/prefab/浴室/洗澡区_沐浴用品_小狗肥皂.prefab",
						"homelandspritehouse.seg/prefab/浴室/洗澡区_沐浴用品_小鱼肥皂.prefab",
						"homelandspritehouse.seg/prefab/浴室/洗澡区_沐浴用品_小鸭肥皂.prefab",
						"homelandspritehouse.seg/prefab/浴室/洗澡区_沐浴用品_新版小猪沐浴露.prefab",
						"homelandspritehouse.seg/prefab/浴室/洗澡区_沐浴用品_河马肥皂.prefab",
						"homelandspritehouse.seg/prefab/浴室/洗澡区_沐浴用品_海豹沐浴露.prefab",
						"homelandspritehouse.seg/prefab/浴室/洗澡区_沐浴用品_狐狸肥皂.prefab",
						"homelandspritehouse.seg/prefab/浴室/洗澡区_沐浴用品_章鱼沐浴露.prefab",
						"homelandspritehouse.seg/prefab/浴室/洗澡区_沐浴用品_长颈鹿肥皂.prefab",
						"homelandspritehouse.seg/prefab/浴室/洗澡区_沐浴用品_青蛙肥皂.prefab",
						"homelandspritehouse.seg/prefab/浴室/洗澡区_沐浴用品_鸭子沐浴露.prefab",
						"homelandspritehouse.seg/prefab/浴室/洗澡区_洗澡道具_吹风机.prefab",
						"homelandspritehouse.seg/prefab/浴室/洗澡区_洗澡道具_毛刷.prefab",
						"homelandspritehouse.seg/prefab/浴室/洗澡区_洗澡道具_毛巾.prefab",
						"homelandspritehouse.seg/prefab/浴室/肥皂涂泡泡特效全_红标.prefab",
						"homelandspritehouse.seg/prefab/浴室/肥皂涂泡泡特效全_绿标.prefab",
						"homelandspritehouse.seg/prefab/浴室/肥皂涂泡泡特效全_蓝标.prefab",
						"homelandspritehouse.seg/prefab/浴室/肥皂涂泡泡特效全_黄标.prefab",
						};
			}
			
			/// <summary>
			/// Thirteen prefabs directly in this folder plus one nested class. Both this class and
			/// the nested one declare a member named _xiao_mo_gu_prefab with different paths, so
			/// the enclosing class decides which file is meant.
			/// </summary>
			public static class _hua_yuan
			{
				public const string _xiao_mo_gu_prefab = "homelandspritehouse.seg/prefab/花园/小蘑菇.prefab";
				public const string _ning_meng_miao_prefab = "homelandspritehouse.seg/prefab/花园/柠檬苗.prefab";
				public const string _yu_mi_miao_prefab = "homelandspritehouse.seg/prefab/花园/玉米苗.prefab";
				/// <summary>
				/// _zhong_zi_prefab comes before _zhong_zi__ning_meng_prefab because '.' sorts
				/// before '_' in the file names. The six seed variants that follow run in the order
				/// of their last segment.
				/// </summary>
				public const string _zhong_zi_prefab = "homelandspritehouse.seg/prefab/花园/种子.prefab";
				public const string _zhong_zi__ning_meng_prefab = "homelandspritehouse.seg/prefab/花园/种子_柠檬.prefab";
				public const string _zhong_zi__yu_mi_prefab = "homelandspritehouse.seg/prefab/花园/种子_玉米.prefab";
				public const string _zhong_zi__cao_mei_prefab = "homelandspritehouse.seg/prefab/花园/种子_草莓.prefab";
				public const string _zhong_zi__mo_gu_prefab = "homelandspritehouse.seg/prefab/花园/种子_蘑菇.prefab";
				public const string _zhong_zi__xi_gua_prefab = "homelandspritehouse.seg/prefab/花园/种子_西瓜.prefab";
				public const string _zhong_zi__la_jiao_prefab = "homelandspritehouse.seg/prefab/花园/种子_辣椒.prefab";
				public const string _cao_mei_miao_prefab = "homelandspritehouse.seg/prefab/花园/草莓苗.prefab";
				public const string _xi_gua_miao_prefab = "homelandspritehouse.seg/prefab/花园/西瓜苗.prefab";
				public const string _la_jiao_miao_prefab = "homelandspritehouse.seg/prefab/花园/辣椒苗.prefab";
				
				/// <summary>
				/// Thirteen literals in declaration order. The nested class's ten paths below are
				/// not included.
				/// </summary>
				public static readonly string[] all = {
						"homelandspritehouse.seg/prefab/花园/小蘑菇.prefab",
						"homelandspritehouse.seg/prefab/花园/柠檬苗.prefab",
						"homelandspritehouse.seg/prefab/花园/玉米苗.prefab",
						"homelandspritehouse.seg/prefab/花园/种子.prefab",
						"homelandspritehouse.seg/prefab/花园/种子_柠檬.prefab",
						"homelandspritehouse.seg/prefab/花园/种子_玉米.prefab",
						"homelandspritehouse.seg/prefab/花园/种子_草莓.prefab",
						"homelandspritehouse.seg/prefab/花园/种子_蘑菇.prefab",
						"homelandspritehouse.seg/prefab/花园/种子_西瓜.prefab",
						"homelandspritehouse.seg/prefab/花园/种子_辣椒.prefab",
						"homelandspritehouse.seg/prefab/花园/草莓苗.prefab",
						"homelandspritehouse.seg/prefab/花园/西瓜苗.prefab",
						"homelandspritehouse.seg/prefab/花园/辣椒苗.prefab",
						};
				
				/// <summary>
				/// Ten prefabs from the nested folder. The last three differ only in a three-digit
				/// numeric suffix, running 001 to 003.
				/// </summary>
				public static class _hua_yuan_guo_shi
				{
					/// <summary>
					/// The second constant here has the same name as
					/// prefab._hua_yuan._xiao_mo_gu_prefab but holds a path in this nested folder
					/// instead.
					/// </summary>
					public const string _da_mo_gu_prefab = "homelandspritehouse.seg/prefab/花园/花园果实/大蘑菇.prefab";
					public const string _xiao_mo_gu_prefab = "homelandspritehouse.seg/prefab/花园/花园果实/小蘑菇.prefab";
					public const string _guo_shi_ning_meng_prefab = "homelandspritehouse.seg/prefab/花园/花园果实/果实柠檬.prefab";
					public const string _guo_shi_yu_mi_prefab = "homelandspritehouse.seg/prefab/花园/花园果实/果实玉米.prefab";
					public const string _guo_shi_cao_mei_prefab = "homelandspritehouse.seg/prefab/花园/花园果实/果实草莓.prefab";
					public const string _guo_shi_xi_gua_prefab = "homelandspritehouse.seg/prefab/花园/花园果实/果实西瓜.prefab";
					public const string _guo_shi_la_jiao_prefab = "homelandspritehouse.seg/prefab/花园/花园果实/果实辣椒.prefab";
					public const string _zhi_wu_guo_shi_yu_mi001_prefab = "homelandspritehouse.seg/prefab/花园/花园果实/植物果实玉米001.prefab";
					public const string _zhi_wu_guo_shi_yu_mi002_prefab = "homelandspritehouse.seg/prefab/花园/花园果实/植物果实玉米002.prefab";
					public const string _zhi_wu_guo_shi_yu_mi003_prefab = "homelandspritehouse.seg/prefab/花园/花园果实/植物果实玉米003.prefab";
					
					/// <summary>
					/// Ten literals matching the constants above in the same order.
					/// </summary>
					public static readonly string[] all = {
							"homelandspritehouse.seg/prefab/花园/花园果实/大蘑菇.prefab",
							"homelandspritehouse.seg/prefab/花园/花园果实/小蘑菇.prefab",
							"homelandspritehouse.seg/prefab/花园/花园果实/果实柠檬.prefab",
							"homelandspritehouse.seg/prefab/花园/花园果实/果实玉米.prefab",
							"homelandspritehouse.seg/prefab/花园/花园果实/果实草莓.prefab",
							"homelandspritehouse.seg/prefab/花园/花园果实/果实西瓜.prefab",
							"homelandspritehouse.seg/prefab/花园/花园果实/果实辣椒.prefab",
							"homelandspritehouse.seg/prefab/花园/花园果实/植物果实玉米001.prefab",
							"homelandspritehouse.seg/prefab/花园/花园果实/植物果实玉米002.prefab",
							"homelandspritehouse.seg/prefab/花园/花园果实/植物果实玉米003.prefab",
							};
				}
			}
			
			/// <summary>
			/// Has no path of its own and therefore no all array. Its files are reached only
			/// through the nested class.
			/// </summary>
			public static class _wo_shi
			{
				/// <summary>
				/// A two-variant pair. It shares its class name with the pairs under _chu_fang,
				/// _wei_sheng_jian and _ke_ting, so it has to be named as
				/// _wo_shi._huan_pi_yu_zhi_ti.
				/// </summary>
				public static class _huan_pi_yu_zhi_ti
				{
					public const string _wo_shi__jia_ju__qi_qiu_ji__huan_pi_prefab = "homelandspritehouse.seg/prefab/卧室/换皮预制体/卧室_家具_气球机_换皮.prefab";
					public const string _wo_shi__jia_ju__qi_qiu_ji__zheng_chang_prefab = "homelandspritehouse.seg/prefab/卧室/换皮预制体/卧室_家具_气球机_正常.prefab";
					
					public static readonly string[] all = {
							"homelandspritehouse.seg/prefab/卧室/换皮预制体/卧室_家具_气球机_换皮.prefab",
							"homelandspritehouse.seg/prefab/卧室/换皮预制体/卧室_家具_气球机_正常.prefab",
							};
				}
			}
			
			/// <summary>
			/// One direct constant plus a nested class. There is no all array at this level, so
			/// bubble_prefab is reachable only by its name.
			/// </summary>
			public static class _wei_sheng_jian
			{
				public const string bubble_prefab = "homelandspritehouse.seg/prefab/卫生间/bubble.prefab";
				
				/// <summary>
				/// The same two-variant layout as the other _huan_pi_yu_zhi_ti classes, with its
				/// own two-entry all array.
				/// </summary>
				public static class _huan_pi_yu_zhi_ti
				{
					public const string _ce_suo__jia_ju__ce_suo__huan_pi_prefab = "homelandspritehouse.seg/prefab/卫生间/换皮预制体/厕所_家具_厕所_换皮.prefab";
					public const string _ce_suo__jia_ju__ce_suo__zheng_chang_prefab = "homelandspritehouse.seg/prefab/卫生间/换皮预制体/厕所_家具_厕所_正常.prefab";
					
					public static readonly string[] all = {
							"homelandspritehouse.seg/prefab/卫生间/换皮预制体/厕所_家具_厕所_换皮.prefab",
							"homelandspritehouse.seg/prefab/卫生间/换皮预制体/厕所_家具_厕所_正常.prefab",
							};
				}
			}
			
			/// <summary>
			/// Nothing directly in this folder, only a nested class.
			/// </summary>
			public static class _ke_ting
			{
				/// <summary>
				/// Four paths forming two variant pairs, with the _huan_pi entry of each pair
				/// declared before its _zheng_chang entry. The all array keeps that same order.
				/// </summary>
				public static class _huan_pi_yu_zhi_ti
				{
					public const string _ke_ting__fan_kui_dao_ju__yin_le_ji__huan_pi_prefab = "homelandspritehouse.seg/prefab/客厅/换皮预制体/客厅_反馈道具_音乐机_换皮.prefab";
					public const string _ke_ting__fan_kui_dao_ju__yin_le_ji__zheng_chang_prefab = "homelandspritehouse.seg/prefab/客厅/换皮预制体/客厅_反馈道具_音乐机_正常.prefab";
					public const string _ke_ting__jia_ju__dian_shi_ji__huan_pi_prefab = "homelandspritehouse.seg/prefab/客厅/换皮预制体/客厅_家具_电视机_换皮.prefab";
					public const string _ke_ting__jia_ju__dian_shi_ji__zheng_chang_prefab = "homelandspritehouse.seg/prefab/客厅/换皮预制体/客厅_家具_电视机_正常.prefab";
					
					public static readonly string[] all = {
							"homelandspritehouse.seg/prefab/客厅/换皮预制体/客厅_反馈道具_音乐机_换皮.prefab",
							"homelandspritehouse.seg/prefab/客厅/换皮预制体/客厅_反馈道具_音乐机_正常.prefab",
							"homelandspritehouse.seg/prefab/客厅/换皮预制体/客厅_家具_电视机_换皮.prefab",
							"homelandspritehouse.seg/prefab/客厅/换皮预制体/客厅_家具_电视机_正常.prefab",
							};
				}
			}
			
			/// <summary>
			/// A single constant and no all array. Callers that gather paths from all arrays will
			/// not see this file.
			/// </summary>
			public static class _chang_jing_tong_yong_dui_xiang
			{
				public const string _pu_tong_dui_xiang_prefab = "homelandspritehouse.seg/prefab/场景通用对象/普通对象.prefab";
			}
		}
	
		/// <summary>
		/// Texture paths. A .png and two .rendertexture files sit directly in this folder and share
		/// its all array, so code that needs only images has to check each entry's extension.
		/// </summary>
		public static class texture
		{
			public const string _zhong_zi_dai_shu_zi_biao_zhi_png = "homelandspritehouse.seg/texture/种子袋数字标志.png";
			/// <summary>
			/// The two rendertexture entries differ only in a trailing digit, 1 against 2.
			/// </summary>
			public const string _shi_pu1_rendertexture = "homelandspritehouse.seg/texture/食谱1.rendertexture";
			public const string _shi_pu2_rendertexture = "homelandspritehouse.seg/texture/食谱2.rendertexture";
			
			public static readonly string[] all = {
					"homelandspritehouse.seg/texture/种子袋数字标志.png",
					"homelandspritehouse.seg/texture/食谱1.rendertexture",
					"homelandspritehouse.seg/texture/食谱2.rendertexture",
					};
			
			/// <summary>
			/// Five .png paths sharing one file-name prefix and differing in the final segment. The
			/// all array repeats them in the same order.
			/// </summary>
			public static class garden
			{
				public const string _sha_dai_biao_qing__bu_xie_png = "homelandspritehouse.seg/texture/garden/沙袋表情_不屑.png";
				public const string _sha_dai_biao_qing__gan_ga_png = "homelandspritehouse.seg/texture/garden/沙袋表情_尴尬.png";
				public const string _sha_dai_biao_qing__kai_xin_png = "homelandspritehouse.seg/texture/garden/沙袋表情_开心.png";
				public const string _sha_dai_biao_qing__ju_sang_png = "homelandspritehouse.seg/texture/garden/沙袋表情_沮丧.png";
				public const string _sha_dai_biao_qing__chao_kai_xin_png = "homelandspritehouse.seg/texture/garden/沙袋表情_超开心.png";
				
				public static readonly string[] all = {
						"homelandspritehouse.seg/texture/garden/沙袋表情_不屑.png",
						"homelandspritehouse.seg/texture/garden/沙袋表情_尴尬.png",
						"homelandspritehouse.seg/texture/garden/沙袋表情_开心.png",
						"homelandspritehouse.seg/texture/garden/沙袋表情_沮丧.png",
						"homelandspritehouse.seg/texture/garden/沙袋表情_超开心.png",
						};
			}
			
			/// <summary>
			/// Three .png paths. The two ASCII-named files come first because ASCII letters sort
			/// below the non-ASCII name.
			/// </summary>
			public static class livingroom
			{
				public const string television_screen_close_png = "homelandspritehouse.seg/texture/livingroom/television_screen_close.png";
				public const string television_screen_disconnect_png = "homelandspritehouse.seg/texture/livingroom/television_screen_disconnect.png";
				public const string _xia_zai_zhong_tu_biao_png = "homelandspritehouse.seg/texture/livingroom/下载中图标.png";
				
				public static readonly string[] all = {
						"homelandspritehouse.seg/texture/livingroom/television_screen_close.png",
						"homelandspritehouse.seg/texture/livingroom/television_screen_disconnect.png",
						"homelandspritehouse.seg/texture/livingroom/下载中图标.png",
						};
			}
			
			/// <summary>
			/// Forty-five icon paths, each file name ending in the same suffix before .png. Items
			/// that have a variant appear as adjacent pairs, with the variant path listed first.
			/// </summary>
			public static class _fu_xiang_kuang_dao_ju_tu_biao
			{
				public const string _wo_shi__fan_kui_dao_ju__xiang_xun_ji__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/卧室_反馈道具_香薰机_浮想框.png";
				public const string _wo_shi__jia_ju__chuang__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/卧室_家具_床_浮想框.png";
				public const string _wo_shi__jia_ju__qi_qiu_ji__huan_pi__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/卧室_家具_气球机_换皮_浮想框.png";
				public const string _wo_shi__jia_ju__qi_qiu_ji__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/卧室_家具_气球机_浮想框.png";
				public const string _wo_shi__jia_ju__hua_suo__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/卧室_家具_滑索_浮想框.png";
				public const string _wo_shi__jia_ju__yi_gui__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/卧室_家具_衣柜_浮想框.png";
				public const string _ce_suo__jia_ju__ce_suo__huan_pi__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/厕所_家具_厕所_换皮_浮想框.png";
				public const string _ce_suo__jia_ju__ce_suo__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/厕所_家具_厕所_浮想框.png";
				/// <summary>
				/// These 18 entries carry the same item segments, in the same order, as the 22
				/// shared-prefix prefabs under prefab._chu_fang minus the four with an extra
				/// segment. For example, both lists open with a ha_mi_gua entry.
				/// </summary>
				public const string _chu_fang__bing_xiang__ha_mi_gua__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_哈密瓜_浮想框.png";
				public const string _chu_fang__bing_xiang__tu_dou__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_土豆_浮想框.png";
				public const string _chu_fang__bing_xiang__cai_se_bo_luo__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_彩色菠萝_浮想框.png";
				public const string _chu_fang__bing_xiang__huo_ji__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_火鸡_浮想框.png";
				public const string _chu_fang__bing_xiang__niu_nai__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_牛奶_浮想框.png";
				public const string _chu_fang__bing_xiang__niu_rou__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_牛肉_浮想框.png";
				public const string _chu_fang__bing_xiang__zhi_shi__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_芝士_浮想框.png";
				public const string _chu_fang__bing_xiang__pin_guo__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_苹果_浮想框.png";
				public const string _chu_fang__bing_xiang__cao_mei__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_草莓_浮想框.png";
				public const string _chu_fang__bing_xiang__la_mei__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_蓝莓_浮想框.png";
				public const string _chu_fang__bing_xiang__xia__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_虾_浮想框.png";
				public const string _chu_fang__bing_xiang__dan__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_蛋_浮想框.png";
				public const string _chu_fang__bing_xiang__xi_gua__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_西瓜_浮想框.png";
				public const string _chu_fang__bing_xiang__xi_hong_shi__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_西红柿_浮想框.png";
				public const string _chu_fang__bing_xiang__la_jiao__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_辣椒_浮想框.png";
				public const string _chu_fang__bing_xiang__mian_fen__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_面粉_浮想框.png";
				public const string _chu_fang__bing_xiang__yu__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_鱼_浮想框.png";
				public const string _chu_fang__bing_xiang__huang_you__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_黄油_浮想框.png";
				/// <summary>
				/// From here the prefixes change again. The remaining entries are grouped by their
				/// leading segment purely through the character order of the file names.
				/// </summary>
				public const string _chu_fang__jia_ju__bing_xiang__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/厨房_家具_冰箱_浮想框.png";
				public const string _chu_fang__jia_ju__zha_zhi_ji__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/厨房_家具_榨汁机_浮想框.png";
				public const string _chu_fang__jia_ju__guo__huan_pi__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/厨房_家具_锅_换皮_浮想框.png";
				public const string _chu_fang__jia_ju__guo__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/厨房_家具_锅_浮想框.png";
				public const string _ke_ting__fan_kui_dao_ju__yin_le_ji__huan_pi__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/客厅_反馈道具_音乐机_换皮_浮想框.png";
				public const string _ke_ting__fan_kui_dao_ju__yin_le_ji__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/客厅_反馈道具_音乐机_浮想框.png";
				public const string _ke_ting__jia_ju__dan_ren_sha_fa__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/客厅_家具_单人沙发_浮想框.png";
				public const string _ke_ting__jia_ju__shuang_ren_sha_fa__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/客厅_家具_双人沙发_浮想框.png";
				public const string _ke_ting__jia_ju__dian_shi_ji__huan_pi__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/客厅_家具_电视机_换皮_浮想框.png";
				public const string _ke_ting__jia_ju__dian_shi_ji__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/客厅_家具_电视机_浮想框.png";
				public const string _ke_ting__jia_ju__cha_ji__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/客厅_家具_茶几_浮想框.png";
				public const string _xi_zao_qu__jia_ju__yu_gang__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/洗澡区_家具_浴缸_浮想框.png";
				public const string _wan_shua_qu__jia_ju__hua_hua_ti__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/玩耍区_家具_滑滑梯_浮想框.png";
				public const string _wan_shua_qu__wan_shua_dao_ju__quan_ji_sha_dai__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/玩耍区_玩耍道具_拳击沙袋_浮想框.png";
				public const string _wan_shua_qu__wan_shua_dao_ju__hai_yang_qiu__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/玩耍区_玩耍道具_海洋球_浮想框.png";
				public const string _wan_shua_qu__wan_shua_dao_ju__hua_ban_che__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/玩耍区_玩耍道具_滑板车_浮想框.png";
				public const string _wan_shua_qu__wan_shua_dao_ju__qiu__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/玩耍区_玩耍道具_球_浮想框.png";
				public const string _zhong_zhi_qu__xin_jia_ju__zhong_zi_che__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/种植区_新家具_种子车_浮想框.png";
				public const string _wen_hao_xiang__fu_xiang_kuang_png = "homelandspritehouse.seg/texture/浮想框道具图标/问号箱_浮想框.png";
				
				/// <summary>
				/// Forty-five literals in the order of the constants above. Its closing brace is
				/// indented differently from the other arrays, which has no effect on its contents.
				/// </summary>
				public static readonly string[] all = {
						"homelandspritehouse.seg/texture/浮想框道具图标/卧室_反馈道具_香薰机_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/卧室_家具_床_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/卧室_家具_气球机_换皮_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/卧室_家具_气球机_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/卧室_家具_滑索_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/卧室_家具_衣柜_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/厕所_家具_厕所_换皮_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/厕所_家具_厕所_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_哈密瓜_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_土豆_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_彩色菠萝_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_火鸡_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_牛奶_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_牛肉_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_芝士_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_苹果_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_草莓_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_蓝莓_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_虾_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_蛋_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_西瓜_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_西红柿_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_辣椒_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_面粉_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_鱼_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/厨房_冰箱_黄油_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/厨房_家具_冰箱_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/厨房_家具_榨汁机_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/厨房_家具_锅_换皮_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/厨房_家具_锅_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/客厅_反馈道具_音乐机_换皮_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/客厅_反馈道具_音乐机_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/客厅_家具_单人沙发_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/客厅_家具_双人沙发_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/客厅_家具_电视机_换皮_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/客厅_家具_电视机_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/客厅_家具_茶几_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/洗澡区_家具_浴缸_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/玩耍区_家具_滑滑梯_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/玩耍区_玩耍道具_拳击沙袋_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/玩耍区_玩耍道具_海洋球_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/玩耍区_玩耍道具_滑板车_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/玩耍区_玩耍道具_球_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/种植区_新家具_种子车_浮想框.png",
						"homelandspritehouse.seg/texture/浮想框道具图标/问号箱_浮想框.png",
				};
			}
		}
	
		/// <summary>
		/// Holds no direct files, only the bgm folder.
		/// </summary>
		public static class audio
		{
			public static class bgm
			{
				/// <summary>
				/// Two .ogg tracks whose names differ only in the last digit. The all array lists
				/// 001 before 002.
				/// </summary>
				public const string bgmcgjld01001_ogg = "homelandspritehouse.seg/audio/bgm/bgmcgjld01001.ogg";
				public const string bgmcgjld01002_ogg = "homelandspritehouse.seg/audio/bgm/bgmcgjld01002.ogg";
				
				public static readonly string[] all = {
						"homelandspritehouse.seg/audio/bgm/bgmcgjld01001.ogg",
						"homelandspritehouse.seg/audio/bgm/bgmcgjld01002.ogg",
						};
			}
		}
	
		/// <summary>
		/// Has no direct files, only the juice folder.
		/// </summary>
		public static class material
		{
			/// <summary>
			/// Fifteen material paths. Their color segments line up index by index with the 15
			/// effect prefabs in prefab._chu_fang._guo_zhi_te_xiao.
			/// </summary>
			public static class juice
			{
				public const string _cai_se_guo_zhi_mat = "homelandspritehouse.seg/material/juice/彩色果汁.mat";
				public const string _cheng_se_guo_zhi_mat = "homelandspritehouse.seg/material/juice/橙色果汁.mat";
				public const string _dan_cheng_se_guo_zhi_mat = "homelandspritehouse.seg/material/juice/淡橙色果汁.mat";
				public const string _dan_zi_se_guo_zhi_mat = "homelandspritehouse.seg/material/juice/淡紫色果汁.mat";
				public const string _dan_lu_se_guo_zhi_mat = "homelandspritehouse.seg/material/juice/淡绿色果汁.mat";
				/// <summary>
				/// This path has no space in its file name, unlike the effect prefab at the same
				/// index in the other list, so the two strings cannot be derived from each other by
				/// swapping folder and extension.
				/// </summary>
				public const string _dan_la_se_guo_zhi_mat = "homelandspritehouse.seg/material/juice/淡蓝色果汁.mat";
				public const string _dan_huang_se_guo_zhi_mat = "homelandspritehouse.seg/material/juice/淡黄色果汁.mat";
				public const string _bai_se_guo_zhi_mat = "homelandspritehouse.seg/material/juice/白色果汁.mat";
				public const string _fen_se_guo_zhi_mat = "homelandspritehouse.seg/material/juice/粉色果汁.mat";
				public const string _zi_se_guo_zhi_mat = "homelandspritehouse.seg/material/juice/紫色果汁.mat";
				public const string _hong_se_guo_zhi_mat = "homelandspritehouse.seg/material/juice/红色果汁.mat";
				public const string _lu_se_guo_zhi_mat = "homelandspritehouse.seg/material/juice/绿色果汁.mat";
				public const string _la_se_guo_zhi_mat = "homelandspritehouse.seg/material/juice/蓝色果汁.mat";
				public const string _huang_se_guo_zhi_mat = "homelandspritehouse.seg/material/juice/黄色果汁.mat";
				public const string _hei_se_guo_zhi_mat = "homelandspritehouse.seg/material/juice/黑色果汁.mat";
				
				/// <summary>
				/// Fifteen literals in the same order as the constants above.
				/// </summary>
				public static readonly string[] all = {
						"homelandspritehouse.seg/material/juice/彩色果汁.mat",
						"homelandspritehouse.seg/material/juice/橙色果汁.mat",
						"homelandspritehouse.seg/material/juice/淡橙色果汁.mat",
						"homelandspritehouse.seg/material/juice/淡紫色果汁.mat",
						"homelandspritehouse.seg/material/juice/淡绿色果汁.mat",
						"homelandspritehouse.seg/material/juice/淡蓝色果汁.mat",
						"homelandspritehouse.seg/material/juice/淡黄色果汁.mat",
						"homelandspritehouse.seg/material/juice/白色果汁.mat",
						"homelandspritehouse.seg/material/juice/粉色果汁.mat",
						"homelandspritehouse.seg/material/juice/紫色果汁.mat",
						"homelandspritehouse.seg/material/juice/红色果汁.mat",
						"homelandspritehouse.seg/material/juice/绿色果汁.mat",
						"homelandspritehouse.seg/material/juice/蓝色果汁.mat",
						"homelandspritehouse.seg/material/juice/黄色果汁.mat",
						"homelandspritehouse.seg/material/juice/黑色果汁.mat",
						};
			}
		}
	
		/// <summary>
		/// UI image paths. It has no direct files, only two nested folders.
		/// </summary>
		public static class ui
		{
			/// <summary>
			/// Three .png paths directly in one folder, repeated in all in the same order.
			/// </summary>
			public static class _shi_cai_tui_song
			{
				public const string _di_ban_png = "homelandspritehouse.seg/ui/食材推送/底板.png";
				public const string _bai_se_da_gou_png = "homelandspritehouse.seg/ui/食材推送/白色打钩.png";
				public const string _bai_se_ju_xing_di_ban_png = "homelandspritehouse.seg/ui/食材推送/白色矩形底板.png";
				
				public static readonly string[] all = {
						"homelandspritehouse.seg/ui/食材推送/底板.png",
						"homelandspritehouse.seg/ui/食材推送/白色打钩.png",
						"homelandspritehouse.seg/ui/食材推送/白色矩形底板.png",
						};
			}
			
			/// <summary>
			/// One direct .png with no all array at this level, plus four nested classes. Each of
			/// their all arrays covers only its own folder.
			/// </summary>
			public static class _shi_pu_dan_chuang
			{
				public const string _shi_cai_zi_di_ban_png = "homelandspritehouse.seg/ui/食谱弹窗/食材字底板.png";
				
				/// <summary>
				/// Thirty-three .png paths, each named after a dish, in ascending character order
				/// of the file name, as with prefab._chu_fang._cheng_pin_cai.
				/// </summary>
				public static class _cai_ming
				{
					public const string _chuan_chuan_png = "homelandspritehouse.seg/ui/食谱弹窗/菜名/串串.png";
					public const string _bing_tang_cao_mei_png = "homelandspritehouse.seg/ui/食谱弹窗/菜名/冰糖草莓.png";
					public const string _ha_mi_gua_nai_you_dan_gao_png = "homelandspritehouse.seg/ui/食谱弹窗/菜名/哈密瓜奶油蛋糕.png";
					public const string _ha_mi_gua_bang_bing_png = "homelandspritehouse.seg/ui/食谱弹窗/菜名/哈密瓜棒冰.png";
					public const string _nai_xiang_wan_zi_tang_png = "homelandspritehouse.seg/ui/食谱弹窗/菜名/奶香丸子汤.png";
					public const string _hao_duo_yu_png = "homelandspritehouse.seg/ui/食谱弹窗/菜名/好多鱼.png";
					public const string _xiao_dan_gao_png = "homelandspritehouse.seg/ui/食谱弹窗/菜名/小蛋糕.png";
					public const string _cai_se_bo_luo_pa_png = "homelandspritehouse.seg/ui/食谱弹窗/菜名/彩色菠萝派.png";
					public const string _shui_guo_sha_la_png = "homelandspritehouse.seg/ui/食谱弹窗/菜名/水果沙拉.png";
					public const string _han_bao_png = "homelandspritehouse.seg/ui/食谱弹窗/菜名/汉堡.png";
					public const string _you_men_da_xia_png = "homelandspritehouse.seg/ui/食谱弹窗/菜名/油焖大虾.png";
					public const string _chao_xia_ren_png = "homelandspritehouse.seg/ui/食谱弹窗/菜名/炒虾仁.png";
					public const string _dun_pin_guo_png = "homelandspritehouse.seg/ui/食谱弹窗/菜名/炖苹果.png";
					public const string _kao_la_jiao_png = "homelandspritehouse.seg/ui/食谱弹窗/菜名/烤辣椒.png";
					public const string _kao_ji_png = "homelandspritehouse.seg/ui/食谱弹窗/菜名/烤鸡.png";
					public const string _jian_dan_png = "homelandspritehouse.seg/ui/食谱弹窗/菜名/煎蛋.png";
					public const string _niu_nai_bu_ding_png = "homelandspritehouse.seg/ui/食谱弹窗/菜名/牛奶布丁.png";
					public const string _niu_pai_png = "homelandspritehouse.seg/ui/食谱弹窗/菜名/牛排.png";
					public const string _tang_ban_xi_hong_shi_png = "homelandspritehouse.seg/ui/食谱弹窗/菜名/糖拌西红柿.png";
					public const string _rou_rou_da_luan_dun_png = "homelandspritehouse.seg/ui/食谱弹窗/菜名/肉肉大乱炖.png";
					public const string _zhi_shi_niu_rou_bing_png = "homelandspritehouse.seg/ui/食谱弹窗/菜名/芝士牛肉饼.png";
					public const string _zhi_shi_xia_png = "homelandspritehouse.seg/ui/食谱弹窗/菜名/芝士虾.png";
					public const string _pin_guo_pa_png = "homelandspritehouse.seg/ui/食谱弹窗/菜名/苹果派.png";
					public const string _cao_mei_dan_gao_png = "homelandspritehouse.seg/ui/食谱弹窗/菜名/草莓蛋糕.png";
					public const string _la_mei_bing_gan_png = "homelandspritehouse.seg/ui/食谱弹窗/菜名/蓝莓饼干.png";
					public const string _shu_cai_da_za_hui_png = "homelandspritehouse.seg/ui/食谱弹窗/菜名/蔬菜大杂烩.png";
					public const string _shu_pian_png = "homelandspritehouse.seg/ui/食谱弹窗/菜名/薯片.png";
					public const string _mo_gu_li_png = "homelandspritehouse.seg/ui/食谱弹窗/菜名/蘑古力.png";
					public const string _dan_ta_png = "homelandspritehouse.seg/ui/食谱弹窗/菜名/蛋挞.png";
					public const string _xi_gua_guo_dong_png = "homelandspritehouse.seg/ui/食谱弹窗/菜名/西瓜果冻.png";
					public const string _xi_hong_shi_chao_dan_png = "homelandspritehouse.seg/ui/食谱弹窗/菜名/西红柿炒蛋.png";
					public const string _hao_hua_shui_guo_sha_la_png = "homelandspritehouse.seg/ui/食谱弹窗/菜名/豪华水果沙拉.png";
					public const string _ma_la_tang_png = "homelandspritehouse.seg/ui/食谱弹窗/菜名/麻辣烫.png";
					
					/// <summary>
					/// Thirty-three literals matching the constants above in order.
					/// </summary>
					public static readonly string[] all = {
							"homelandspritehouse.seg/ui/食谱弹窗/菜名/串串.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜名/冰糖草莓.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜名/哈密瓜奶油蛋糕.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜名/哈密瓜棒冰.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜名/奶香丸子汤.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜名/好多鱼.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜名/小蛋糕.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜名/彩色菠萝派.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜名/水果沙拉.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜名/汉堡.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜名/油焖大虾.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜名/炒虾仁.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜名/炖苹果.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜名/烤辣椒.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜名/烤鸡.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜名/煎蛋.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜名/牛奶布丁.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜名/牛排.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜名/糖拌西红柿.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜名/肉肉大乱炖.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜名/芝士牛肉饼.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜名/芝士虾.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜名/苹果派.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜名/草莓蛋糕.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜名/蓝莓饼干.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜名/蔬菜大杂烩.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜名/薯片.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜名/蘑古力.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜名/蛋挞.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜名/西瓜果冻.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜名/西红柿炒蛋.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜名/豪华水果沙拉.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜名/麻辣烫.png",
							};
				}
				
				/// <summary>
				/// Thirty-four entries, 33 of them .png files and one .mat material. That makes
				/// this all array one longer than _cai_ming's, and it shifts positions relative to
				/// that class.
				/// </summary>
				public static class _cai_pin
				{
					public const string _chuan_chuan_png = "homelandspritehouse.seg/ui/食谱弹窗/菜品/串串.png";
					public const string _bing_tang_cao_mei_png = "homelandspritehouse.seg/ui/食谱弹窗/菜品/冰糖草莓.png";
					/// <summary>
					/// This material sits third, between two .png files, because its name falls
					/// there in character order. Code that loads every entry of all as an image
					/// meets this one non-image path at index 2.
					/// </summary>
					public const string _qu_se_mat = "homelandspritehouse.seg/ui/食谱弹窗/菜品/去色.mat";
					public const string _ha_mi_gua_nai_you_dan_gao_png = "homelandspritehouse.seg/ui/食谱弹窗/菜品/哈密瓜奶油蛋糕.png";
					public const string _ha_mi_gua_bang_bing_png = "homelandspritehouse.seg/ui/食谱弹窗/菜品/哈密瓜棒冰.png";
					public const string _nai_xiang_wan_zi_tang_png = "homelandspritehouse.seg/ui/食谱弹窗/菜品/奶香丸子汤.png";
					public const string _hao_duo_yu_png = "homelandspritehouse.seg/ui/食谱弹窗/菜品/好多鱼.png";
					public const string _xiao_dan_gao_png = "homelandspritehouse.seg/ui/食谱弹窗/菜品/小蛋糕.png";
					public const string _cai_se_bo_luo_pa_png = "homelandspritehouse.seg/ui/食谱弹窗/菜品/彩色菠萝派.png";
					public const string _shui_guo_sha_la_png = "homelandspritehouse.seg/ui/食谱弹窗/菜品/水果沙拉.png";
					public const string _han_bao_png = "homelandspritehouse.seg/ui/食谱弹窗/菜品/汉堡.png";
					public const string _you_men_da_xia_png = "homelandspritehouse.seg/ui/食谱弹窗/菜品/油焖大虾.png";
					public const string _chao_xia_ren_png = "homelandspritehouse.seg/ui/食谱弹窗/菜品/炒虾仁.png";
					public const string _dun_pin_guo_png = "homelandspritehouse.seg/ui/食谱弹窗/菜品/炖苹果.png";
					public const string _kao_la_jiao_png = "homelandspritehouse.seg/ui/食谱弹窗/菜品/烤辣椒.png";
					public const string _kao_ji_png = "homelandspritehouse.seg/ui/食谱弹窗/菜品/烤鸡.png";
					public const string _jian_dan_png = "homelandspritehouse.seg/ui/食谱弹窗/菜品/煎蛋.png";
					public const string _niu_nai_bu_ding_png = "homelandspritehouse.seg/ui/食谱弹窗/菜品/牛奶布丁.png";
					public const string _niu_pai_png = "homelandspritehouse.seg/ui/食谱弹窗/菜品/牛排.png";
					public const string _tang_ban_xi_hong_shi_png = "homelandspritehouse.seg/ui/食谱弹窗/菜品/糖拌西红柿.png";
					public const string _rou_rou_da_luan_dun_png = "homelandspritehouse.seg/ui/食谱弹窗/菜品/肉肉大乱炖.png";
					public const string _zhi_shi_niu_rou_bing_png = "homelandspritehouse.seg/ui/食谱弹窗/菜品/芝士牛肉饼.png";
					public const string _zhi_shi_xia_png = "homelandspritehouse.seg/ui/食谱弹窗/菜品/芝士虾.png";
					public const string _pin_guo_pa_png = "homelandspritehouse.seg/ui/食谱弹窗/菜品/苹果派.png";
					public const string _cao_mei_dan_gao_png = "homelandspritehouse.seg/ui/食谱弹窗/菜品/草莓蛋糕.png";
					public const string _la_mei_bing_gan_png = "homelandspritehouse.seg/ui/食谱弹窗/菜品/蓝莓饼干.png";
					/// <summary>
					/// This name's second word differs from the one at the matching point in
					/// _cai_ming. A lookup that swaps folder prefixes between the two classes will
					/// not find this file for that entry.
					/// </summary>
					public const string _shu_cai_da_luan_dun_png = "homelandspritehouse.seg/ui/食谱弹窗/菜品/蔬菜大乱炖.png";
					public const string _shu_pian_png = "homelandspritehouse.seg/ui/食谱弹窗/菜品/薯片.png";
					public const string _mo_gu_li_png = "homelandspritehouse.seg/ui/食谱弹窗/菜品/蘑古力.png";
					public const string _dan_ta_png = "homelandspritehouse.seg/ui/食谱弹窗/菜品/蛋挞.png";
					public const string _xi_gua_guo_dong_png = "homelandspritehouse.seg/ui/食谱弹窗/菜品/西瓜果冻.png";
					public const string _xi_hong_shi_chao_dan_png = "homelandspritehouse.seg/ui/食谱弹窗/菜品/西红柿炒蛋.png";
					public const string _hao_hua_shui_guo_sha_la_png = "homelandspritehouse.seg/ui/食谱弹窗/菜品/豪华水果沙拉.png";
					public const string _ma_la_tang_png = "homelandspritehouse.seg/ui/食谱弹窗/菜品/麻辣烫.png";
					
					/// <summary>
					/// Thirty-four literals including the .mat path, in the same order as the
					/// constants above.
					/// </summary>
					public static readonly string[] all = {
							"homelandspritehouse.seg/ui/食谱弹窗/菜品/串串.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜品/冰糖草莓.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜品/去色.mat",
							"homelandspritehouse.seg/ui/食谱弹窗/菜品/哈密瓜奶油蛋糕.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜品/哈密瓜棒冰.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜品/奶香丸子汤.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜品/好多鱼.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜品/小蛋糕.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜品/彩色菠萝派.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜品/水果沙拉.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜品/汉堡.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜品/油焖大虾.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜品/炒虾仁.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜品/炖苹果.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜品/烤辣椒.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜品/烤鸡.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜品/煎蛋.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜品/牛奶布丁.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜品/牛排.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜品/糖拌西红柿.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜品/肉肉大乱炖.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜品/芝士牛肉饼.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜品/芝士虾.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜品/苹果派.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜品/草莓蛋糕.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜品/蓝莓饼干.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜品/蔬菜大乱炖.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜品/薯片.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜品/蘑古力.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜品/蛋挞.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜品/西瓜果冻.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜品/西红柿炒蛋.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜品/豪华水果沙拉.png",
							"homelandspritehouse.seg/ui/食谱弹窗/菜品/麻辣烫.png",
							};
				}
				
				/// <summary>
				/// Nineteen .png paths. The first 18 carry the same item segments as the 18
				/// fridge-item icons under texture._fu_xiang_kuang_dao_ju_tu_biao. The 19th has a
				/// different middle segment and no counterpart in that group.
				/// </summary>
				public static class _shi_cai
				{
					public const string _chu_fang__bing_xiang__ha_mi_gua_png = "homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_哈密瓜.png";
					public const string _chu_fang__bing_xiang__tu_dou_png = "homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_土豆.png";
					public const string _chu_fang__bing_xiang__cai_se_bo_luo_png = "homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_彩色菠萝.png";
					public const string _chu_fang__bing_xiang__huo_ji_png = "homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_火鸡.png";
					public const string _chu_fang__bing_xiang__niu_nai_png = "homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_牛奶.png";
					public const string _chu_fang__bing_xiang__niu_rou_png = "homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_牛肉.png";
					public const string _chu_fang__bing_xiang__zhi_shi_png = "homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_芝士.png";
					public const string _chu_fang__bing_xiang__pin_guo_png = "homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_苹果.png";
					public const string _chu_fang__bing_xiang__cao_mei_png = "homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_草莓.png";
					public const string _chu_fang__bing_xiang__la_mei_png = "homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_蓝莓.png";
					public const string _chu_fang__bing_xiang__xia_png = "homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_虾.png";
					public const string _chu_fang__bing_xiang__dan_png = "homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_蛋.png";
					public const string _chu_fang__bing_xiang__xi_gua_png = "homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_西瓜.png";
					public const string _chu_fang__bing_xiang__xi_hong_shi_png = "homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_西红柿.png";
					public const string _chu_fang__bing_xiang__la_jiao_png = "homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_辣椒.png";
					public const string _chu_fang__bing_xiang__mian_fen_png = "homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_面粉.png";
					public const string _chu_fang__bing_xiang__yu_png = "homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_鱼.png";
					public const string _chu_fang__bing_xiang__huang_you_png = "homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_黄油.png";
					/// <summary>
					/// The only name in this class whose middle segment differs from the shared
					/// one. It comes last because that segment sorts after the shared one.
					/// </summary>
					public const string _chu_fang__shu__mo_gu_png = "homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_树_蘑菇.png";
					
					/// <summary>
					/// Nineteen literals in the order of the constants above.
					/// </summary>
					public static readonly string[] all = {
							"homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_哈密瓜.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_土豆.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_彩色菠萝.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_火鸡.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_牛奶.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_牛肉.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_芝士.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_苹果.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_草莓.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_蓝莓.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_虾.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_蛋.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_西瓜.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_西红柿.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_辣椒.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_面粉.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_鱼.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_冰箱_黄油.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材/厨房_树_蘑菇.png",
							};
				}
				
				/// <summary>
				/// The same 19 file names as _shi_cai, in the same order, but in a different
				/// folder. Index i here and index i in _shi_cai.all name files with the same file
				/// name.
				/// </summary>
				public static class _shi_cai_ming
				{
					public const string _chu_fang__bing_xiang__ha_mi_gua_png = "homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_哈密瓜.png";
					public const string _chu_fang__bing_xiang__tu_dou_png = "homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_土豆.png";
					public const string _chu_fang__bing_xiang__cai_se_bo_luo_png = "homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_彩色菠萝.png";
					public const string _chu_fang__bing_xiang__huo_ji_png = "homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_火鸡.png";
					public const string _chu_fang__bing_xiang__niu_nai_png = "homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_牛奶.png";
					public const string _chu_fang__bing_xiang__niu_rou_png = "homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_牛肉.png";
					public const string _chu_fang__bing_xiang__zhi_shi_png = "homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_芝士.png";
					public const string _chu_fang__bing_xiang__pin_guo_png = "homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_苹果.png";
					public const string _chu_fang__bing_xiang__cao_mei_png = "homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_草莓.png";
					public const string _chu_fang__bing_xiang__la_mei_png = "homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_蓝莓.png";
					public const string _chu_fang__bing_xiang__xia_png = "homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_虾.png";
					public const string _chu_fang__bing_xiang__dan_png = "homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_蛋.png";
					public const string _chu_fang__bing_xiang__xi_gua_png = "homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_西瓜.png";
					public const string _chu_fang__bing_xiang__xi_hong_shi_png = "homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_西红柿.png";
					public const string _chu_fang__bing_xiang__la_jiao_png = "homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_辣椒.png";
					public const string _chu_fang__bing_xiang__mian_fen_png = "homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_面粉.png";
					public const string _chu_fang__bing_xiang__yu_png = "homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_鱼.png";
					public const string _chu_fang__bing_xiang__huang_you_png = "homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_黄油.png";
					public const string _chu_fang__shu__mo_gu_png = "homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_树_蘑菇.png";
					
					/// <summary>
					/// Nineteen literals matching the constants above, one for one.
					/// </summary>
					public static readonly string[] all = {
							"homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_哈密瓜.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_土豆.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_彩色菠萝.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_火鸡.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_牛奶.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_牛肉.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_芝士.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_苹果.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_草莓.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_蓝莓.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_虾.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_蛋.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_西瓜.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_西红柿.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_辣椒.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_面粉.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_鱼.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_冰箱_黄油.png",
							"homelandspritehouse.seg/ui/食谱弹窗/食材名/厨房_树_蘑菇.png",
							};
				}
			}
		}
	}
}
