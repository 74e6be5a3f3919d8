/*
 * Maps asset files under the "unitexam.seg/" folder to compile-time string constants, with one
 * nested static class per subfolder, so a path such as "unitexam.seg/prefab/scene/..." is reached
 * as unitexam_seg.prefab.scene plus a member name. Most folder classes also expose a static
 * readonly `all` array holding the same paths as their direct constants, in declaration order, for
 * code that wants a whole folder at once. There are no methods and no writable fields; the only
 * runtime work is the static initialization that builds each `all` array the first time its class
 * is touched. Const values are copied into callers at compile time, so changing a path needs the
 * callers rebuilt.
 */
namespace Hotfix.ChineseCharacter.R.Main.UnitExam
{
	/// <summary>
	/// Static holder only, with no instances and no methods. Each nested class name matches one
	/// folder segment of the paths it holds, so moving a file to another folder means moving its
	/// constant into the matching class, not just editing the string.
	/// </summary>
	public static class unitexam_seg
	{
		/// <summary>
		/// Path of the .unity file directly inside the segment folder; it is the only constant at
		/// this level and is listed in no `all` array, so code that walks the folder arrays never
		/// sees it.
		/// </summary>
		public const string unitexam_unity = "unitexam.seg/unitexam.unity";
		/// <summary>
		/// Nine animation clip paths. Each identifier is derived from the file name: non-ASCII
		/// parts become underscore-separated syllables with a leading underscore, and the dot
		/// before the extension becomes an underscore, so a file ending in .anim gives an
		/// identifier ending in _anim.
		/// </summary>
		public static class animancer
		{
			/// <summary>
			/// The double underscore in the identifier sits where the file name has an underscore
			/// after a run of non-ASCII characters, so identifiers and paths do not map back to
			/// each other by one simple rule.
			/// </summary>
			public const string _duo_bao_boss_zhan_dou__zhong_ji_gong_ji_anim = "unitexam.seg/animancer/多宝_boss战斗_中级攻击.anim";
			public const string _duo_bao_boss_zhan_dou__zhong_ji_gong_ji_dj_anim = "unitexam.seg/animancer/多宝_boss战斗_中级攻击_dj.anim";
			public const string _duo_bao_boss_zhan_dou__shou_ji_anim = "unitexam.seg/animancer/多宝_boss战斗_受击.anim";
			public const string _duo_bao_boss_zhan_dou__ji_chu_gong_ji_anim = "unitexam.seg/animancer/多宝_boss战斗_基础攻击.anim";
			/// <summary>
			/// Here the word timeline is glued to the last syllable with no separator, giving
			/// ..._zuotimeline_anim; the string, not the identifier, is the authority for the real
			/// file name.
			/// </summary>
			public const string _duo_bao_boss_zhan_dou__tao_zhuang_he_ti_dong_zuotimeline_anim = "unitexam.seg/animancer/多宝_boss战斗_套装合体动作timeline.anim";
			public const string _duo_bao_boss_zhan_dou__chi_xu_gong_ji_dai_ji_anim = "unitexam.seg/animancer/多宝_boss战斗_持续攻击待机.anim";
			public const string _duo_bao_boss_zhan_dou__si_wang_anim = "unitexam.seg/animancer/多宝_boss战斗_死亡.anim";
			public const string _duo_bao_boss_zhan_dou__jie_wei_xiu_anim = "unitexam.seg/animancer/多宝_boss战斗_结尾秀.anim";
			public const string _duo_bao_boss_zhan_dou__gao_ji_gong_ji_anim = "unitexam.seg/animancer/多宝_boss战斗_高级攻击.anim";
			
			/// <summary>
			/// Lists exactly the nine paths declared above, in the same order. The strings are
			/// repeated as literals rather than built from the constants, so changing a constant
			/// leaves this array unchanged and both must be edited together. readonly fixes only
			/// the array reference; its elements can still be reassigned, so callers should treat
			/// the contents as read-only.
			/// </summary>
			public static readonly string[] all = { 
			"unitexam.seg/animancer/多宝_boss战斗_中级攻击.anim"
			,"unitexam.seg/animancer/多宝_boss战斗_中级攻击_dj.anim"
			,"unitexam.seg/animancer/多宝_boss战斗_受击.anim"
			,"unitexam.seg/animancer/多宝_boss战斗_基础攻击.anim"
			,"unitexam.seg/animancer/多宝_boss战斗_套装合体动作timeline.anim"
			,"unitexam.seg/animancer/多宝_boss战斗_持续攻击待机.anim"
			,"unitexam.seg/animancer/多宝_boss战斗_死亡.anim"
			,"unitexam.seg/animancer/多宝_boss战斗_结尾秀.anim"
			,"unitexam.seg/animancer/多宝_boss战斗_高级攻击.anim"
			};
		}
		/// <summary>
		/// One .controller path and two .anim paths share this folder; the controller has the base
		/// name ui_wnd_answerfail, the same as the .asset and .prefab pair in the prefab class.
		/// </summary>
		public static class animation
		{
			public const string ui_wnd_answerfail_controller = "unitexam.seg/animation/ui_wnd_answerfail.controller";
			public const string _shi_bai_dan_chuang_boss_zhan_dou__shi_bai1_anim = "unitexam.seg/animation/失败弹窗_boss战斗_失败1.anim";
			public const string _shi_bai_dan_chuang_boss_zhan_dou__shi_bai2_anim = "unitexam.seg/animation/失败弹窗_boss战斗_失败2.anim";
			
			/// <summary>
			/// Index 0 is the controller and indexes 1 and 2 are the clips, so code that needs only
			/// clips or only controllers has to test the extension rather than rely on position.
			/// </summary>
			public static readonly string[] all = { 
			"unitexam.seg/animation/ui_wnd_answerfail.controller"
			,"unitexam.seg/animation/失败弹窗_boss战斗_失败1.anim"
			,"unitexam.seg/animation/失败弹窗_boss战斗_失败2.anim"
			};
		}
		/// <summary>
		/// Seven .controller paths and nothing else; the .anim clips live in the animancer and
		/// animation classes.
		/// </summary>
		public static class animator
		{
			/// <summary>
			/// The enemy controllers extend the base name enemyanim with suffixes;
			/// enemyanim.controller comes first because '.' sorts before '_' in ordinal order.
			/// </summary>
			public const string enemyanim_controller = "unitexam.seg/animator/enemyanim.controller";
			public const string enemyanim_dj_controller = "unitexam.seg/animator/enemyanim_dj.controller";
			public const string enemyanim_djchili_controller = "unitexam.seg/animator/enemyanim_djchili.controller";
			public const string enemyanim_r_controller = "unitexam.seg/animator/enemyanim_r.controller";
			public const string enemytoolanim_controller = "unitexam.seg/animator/enemytoolanim.controller";
			/// <summary>
			/// soldier_dj is listed before soldieranim because '_' (0x5F) sorts before 'a' (0x61),
			/// the opposite of the enemy case, where the unsuffixed name comes first.
			/// </summary>
			public const string soldier_dj_controller = "unitexam.seg/animator/soldier_dj.controller";
			public const string soldieranim_controller = "unitexam.seg/animator/soldieranim.controller";
			
			/// <summary>
			/// Seven entries, one per constant above and in the same order; adding a controller
			/// file means adding both a constant and an entry here.
			/// </summary>
			public static readonly string[] all = { 
			"unitexam.seg/animator/enemyanim.controller"
			,"unitexam.seg/animator/enemyanim_dj.controller"
			,"unitexam.seg/animator/enemyanim_djchili.controller"
			,"unitexam.seg/animator/enemyanim_r.controller"
			,"unitexam.seg/animator/enemytoolanim.controller"
			,"unitexam.seg/animator/soldier_dj.controller"
			,"unitexam.seg/animator/soldieranim.controller"
			};
		}
		/// <summary>
		/// Two material files and one shader file share this folder, so the array below mixes both
		/// kinds and a caller loading everything as one asset type must check the extension.
		/// </summary>
		public static class finalfightshader
		{
			/// <summary>
			/// The two .mat names differ only in the part before tailshader, and both precede the
			/// .shader entry in the declarations and in `all`.
			/// </summary>
			public const string bossbentailshader_mat = "unitexam.seg/finalfightshader/bossbentailshader.mat";
			public const string bossdaitailshader_mat = "unitexam.seg/finalfightshader/bossdaitailshader.mat";
			/// <summary>
			/// The only .shader path anywhere in this class tree.
			/// </summary>
			public const string tailshader_shader = "unitexam.seg/finalfightshader/tailshader.shader";
			
			public static readonly string[] all = { 
			"unitexam.seg/finalfightshader/bossbentailshader.mat"
			,"unitexam.seg/finalfightshader/bossdaitailshader.mat"
			,"unitexam.seg/finalfightshader/tailshader.shader"
			};
		}
		/// <summary>
		/// The largest set of direct constants, seventeen, covering .prefab and .asset files. Four
		/// base names, examenemy, examsoldier, ui_frm_examback and ui_wnd_answerfail, have both an
		/// .asset and a .prefab entry next to each other; the rest have only a .prefab.
		/// </summary>
		public static class prefab
		{
			/// <summary>
			/// The combo style files run base, one, three, two, which is alphabetical rather than
			/// numeric order, so look them up by name, not by an assumed sequence.
			/// </summary>
			public const string combostylebase_prefab = "unitexam.seg/prefab/combostylebase.prefab";
			public const string combostyleone_prefab = "unitexam.seg/prefab/combostyleone.prefab";
			public const string combostylethree_prefab = "unitexam.seg/prefab/combostylethree.prefab";
			public const string combostyletwo_prefab = "unitexam.seg/prefab/combostyletwo.prefab";
			/// <summary>
			/// examenemy.asset comes before examenemy.prefab because 'a' sorts before 'p'; every
			/// .asset/.prefab pair in this class keeps that .asset-first order.
			/// </summary>
			public const string examenemy_asset = "unitexam.seg/prefab/examenemy.asset";
			public const string examenemy_prefab = "unitexam.seg/prefab/examenemy.prefab";
			public const string examsoldier_asset = "unitexam.seg/prefab/examsoldier.asset";
			public const string examsoldier_prefab = "unitexam.seg/prefab/examsoldier.prefab";
			public const string ui_frm_examback_asset = "unitexam.seg/prefab/ui_frm_examback.asset";
			public const string ui_frm_examback_prefab = "unitexam.seg/prefab/ui_frm_examback.prefab";
			/// <summary>
			/// ui_frm_whitemask has no .asset partner, unlike ui_frm_examback just above it.
			/// </summary>
			public const string ui_frm_whitemask_prefab = "unitexam.seg/prefab/ui_frm_whitemask.prefab";
			public const string ui_wnd_answerfail_asset = "unitexam.seg/prefab/ui_wnd_answerfail.asset";
			public const string ui_wnd_answerfail_prefab = "unitexam.seg/prefab/ui_wnd_answerfail.prefab";
			public const string ui_wnd_combos_prefab = "unitexam.seg/prefab/ui_wnd_combos.prefab";
			public const string ui_wnd_unitexamenemy_prefab = "unitexam.seg/prefab/ui_wnd_unitexamenemy.prefab";
			public const string ui_wnd_unitexampanel_prefab = "unitexam.seg/prefab/ui_wnd_unitexampanel.prefab";
			public const string ui_wnd_unitexamsoldier_prefab = "unitexam.seg/prefab/ui_wnd_unitexamsoldier.prefab";
			
			/// <summary>
			/// Covers only the seventeen direct constants; paths in the nested scene, suitfragments
			/// and rolesuit classes are not included, so code that wants every prefab under this
			/// folder must also read those classes.
			/// </summary>
			public static readonly string[] all = { 
			"unitexam.seg/prefab/combostylebase.prefab"
			,"unitexam.seg/prefab/combostyleone.prefab"
			,"unitexam.seg/prefab/combostylethree.prefab"
			,"unitexam.seg/prefab/combostyletwo.prefab"
			,"unitexam.seg/prefab/examenemy.asset"
			,"unitexam.seg/prefab/examenemy.prefab"
			,"unitexam.seg/prefab/examsoldier.asset"
			,"unitexam.seg/prefab/examsoldier.prefab"
			,"unitexam.seg/prefab/ui_frm_examback.asset"
			,"unitexam.seg/prefab/ui_frm_examback.prefab"
			,"unitexam.seg/prefab/ui_frm_whitemask.prefab"
			,"unitexam.seg/prefab/ui_wnd_answerfail.asset"
			,"unitexam.seg/prefab/ui_wnd_answerfail.prefab"
			,"unitexam.seg/prefab/ui_wnd_combos.prefab"
			,"unitexam.seg/prefab/ui_wnd_unitexamenemy.prefab"
			,"unitexam.seg/prefab/ui_wnd_unitexampanel.prefab"
			,"unitexam.seg/prefab/ui_wnd_unitexamsoldier.prefab"
			};
			/// <summary>
			/// Four prefab paths whose file names end in a digit before .prefab; three share one
			/// prefix with digits 0, 1 and 2, and the fourth has a different prefix with digit 0.
			/// </summary>
			public static class scene
			{
				/// <summary>
				/// The trailing digit stays glued to the last syllable in the identifier, as in
				/// chang_jing0_prefab, because in the file name it follows the characters directly.
				/// </summary>
				public const string _pu_tong_xiong_zhan_dou_chang_jing0_prefab = "unitexam.seg/prefab/scene/普通熊战斗场景0.prefab";
				public const string _pu_tong_xiong_zhan_dou_chang_jing1_prefab = "unitexam.seg/prefab/scene/普通熊战斗场景1.prefab";
				public const string _pu_tong_xiong_zhan_dou_chang_jing2_prefab = "unitexam.seg/prefab/scene/普通熊战斗场景2.prefab";
				public const string _hai_di_gui_zhan_dou_chang_jing0_prefab = "unitexam.seg/prefab/scene/海底龟战斗场景0.prefab";
				
				/// <summary>
				/// Same order as the constants: the three files with the shared prefix sit at
				/// indexes 0 to 2, and all[3] is the only one with the other prefix.
				/// </summary>
				public static readonly string[] all = { 
				"unitexam.seg/prefab/scene/普通熊战斗场景0.prefab"
				,"unitexam.seg/prefab/scene/普通熊战斗场景1.prefab"
				,"unitexam.seg/prefab/scene/普通熊战斗场景2.prefab"
				,"unitexam.seg/prefab/scene/海底龟战斗场景0.prefab"
				};
			}
			/// <summary>
			/// Container only, with no constants and no `all` array of its own; it just holds the
			/// helmet, suit and weapon subfolder classes.
			/// </summary>
			public static class suitfragments
			{
				/// <summary>
				/// Eight helmet prefab paths. The same eight file names appear in suit and weapon,
				/// so identifiers repeat across the three classes and must be qualified, e.g.
				/// helmet._yong_shi_prefab versus suit._yong_shi_prefab.
				/// </summary>
				public static class helmet
				{
					public const string _yong_shi_prefab = "unitexam.seg/prefab/suitfragments/helmet/勇士.prefab";
					public const string _yong_gan_prefab = "unitexam.seg/prefab/suitfragments/helmet/勇敢.prefab";
					public const string _jian_yi_prefab = "unitexam.seg/prefab/suitfragments/helmet/坚毅.prefab";
					public const string _wu_wei_prefab = "unitexam.seg/prefab/suitfragments/helmet/无畏.prefab";
					public const string _zhi_hui_prefab = "unitexam.seg/prefab/suitfragments/helmet/智慧.prefab";
					public const string _xia_zhe_prefab = "unitexam.seg/prefab/suitfragments/helmet/狭者.prefab";
					public const string _shan_dian_prefab = "unitexam.seg/prefab/suitfragments/helmet/闪电.prefab";
					public const string _lei_guang_prefab = "unitexam.seg/prefab/suitfragments/helmet/雷光.prefab";
					
					/// <summary>
					/// Same order as the constants and as suit.all and weapon.all. For example,
					/// index 4 is the file behind _zhi_hui_prefab in each of the three folders, so
					/// parallel indexing across them lines up.
					/// </summary>
					public static readonly string[] all = { 
					"unitexam.seg/prefab/suitfragments/helmet/勇士.prefab"
					,"unitexam.seg/prefab/suitfragments/helmet/勇敢.prefab"
					,"unitexam.seg/prefab/suitfragments/helmet/坚毅.prefab"
					,"unitexam.seg/prefab/suitfragments/helmet/无畏.prefab"
					,"unitexam.seg/prefab/suitfragments/helmet/智慧.prefab"
					,"unitexam.seg/prefab/suitfragments/helmet/狭者.prefab"
					,"unitexam.seg/prefab/suitfragments/helmet/闪电.prefab"
					,"unitexam.seg/prefab/suitfragments/helmet/雷光.prefab"
					};
				}
				/// <summary>
				/// Suit-folder counterpart of helmet: eight paths that differ from helmet only in
				/// the folder segment suitfragments/suit/.
				/// </summary>
				public static class suit
				{
					public const string _yong_shi_prefab = "unitexam.seg/prefab/suitfragments/suit/勇士.prefab";
					public const string _yong_gan_prefab = "unitexam.seg/prefab/suitfragments/suit/勇敢.prefab";
					public const string _jian_yi_prefab = "unitexam.seg/prefab/suitfragments/suit/坚毅.prefab";
					public const string _wu_wei_prefab = "unitexam.seg/prefab/suitfragments/suit/无畏.prefab";
					public const string _zhi_hui_prefab = "unitexam.seg/prefab/suitfragments/suit/智慧.prefab";
					public const string _xia_zhe_prefab = "unitexam.seg/prefab/suitfragments/suit/狭者.prefab";
					public const string _shan_dian_prefab = "unitexam.seg/prefab/suitfragments/suit/闪电.prefab";
					public const string _lei_guang_prefab = "unitexam.seg/prefab/suitfragments/suit/雷光.prefab";
					
					/// <summary>
					/// Eight entries; adding a file name to one of the three sibling folders
					/// without the others breaks the index alignment with helmet.all and
					/// weapon.all.
					/// </summary>
					public static readonly string[] all = { 
					"unitexam.seg/prefab/suitfragments/suit/勇士.prefab"
					,"unitexam.seg/prefab/suitfragments/suit/勇敢.prefab"
					,"unitexam.seg/prefab/suitfragments/suit/坚毅.prefab"
					,"unitexam.seg/prefab/suitfragments/suit/无畏.prefab"
					,"unitexam.seg/prefab/suitfragments/suit/智慧.prefab"
					,"unitexam.seg/prefab/suitfragments/suit/狭者.prefab"
					,"unitexam.seg/prefab/suitfragments/suit/闪电.prefab"
					,"unitexam.seg/prefab/suitfragments/suit/雷光.prefab"
					};
				}
				/// <summary>
				/// Third set of the same eight file names, under suitfragments/weapon/.
				/// </summary>
				public static class weapon
				{
					public const string _yong_shi_prefab = "unitexam.seg/prefab/suitfragments/weapon/勇士.prefab";
					public const string _yong_gan_prefab = "unitexam.seg/prefab/suitfragments/weapon/勇敢.prefab";
					public const string _jian_yi_prefab = "unitexam.seg/prefab/suitfragments/weapon/坚毅.prefab";
					public const string _wu_wei_prefab = "unitexam.seg/prefab/suitfragments/weapon/无畏.prefab";
					public const string _zhi_hui_prefab = "unitexam.seg/prefab/suitfragments/weapon/智慧.prefab";
					public const string _xia_zhe_prefab = "unitexam.seg/prefab/suitfragments/weapon/狭者.prefab";
					public const string _shan_dian_prefab = "unitexam.seg/prefab/suitfragments/weapon/闪电.prefab";
					public const string _lei_guang_prefab = "unitexam.seg/prefab/suitfragments/weapon/雷光.prefab";
					
					/// <summary>
					/// Last of the three parallel arrays; index 7 here, as in the other two, is the
					/// file behind _lei_guang_prefab.
					/// </summary>
					public static readonly string[] all = { 
					"unitexam.seg/prefab/suitfragments/weapon/勇士.prefab"
					,"unitexam.seg/prefab/suitfragments/weapon/勇敢.prefab"
					,"unitexam.seg/prefab/suitfragments/weapon/坚毅.prefab"
					,"unitexam.seg/prefab/suitfragments/weapon/无畏.prefab"
					,"unitexam.seg/prefab/suitfragments/weapon/智慧.prefab"
					,"unitexam.seg/prefab/suitfragments/weapon/狭者.prefab"
					,"unitexam.seg/prefab/suitfragments/weapon/闪电.prefab"
					,"unitexam.seg/prefab/suitfragments/weapon/雷光.prefab"
					};
				}
			}
			/// <summary>
			/// Single-entry folder class with no `all` array, so this path is reachable only
			/// through its constant.
			/// </summary>
			public static class rolesuit
			{
				public const string _ri_chang_prefab = "unitexam.seg/prefab/rolesuit/日常.prefab";
			}
		}
		/// <summary>
		/// Six paths forming three .asset/.prefab pairs that share a base name ending in "timeline
		/// variant"; in each pair the .asset comes first.
		/// </summary>
		public static class timeline
		{
			/// <summary>
			/// The space in the file name becomes an underscore in the identifier, and timeline is
			/// glued to the syllable before it, giving ..._jitimeline_variant_asset, while the
			/// string keeps the space.
			/// </summary>
			public const string _dai_dai_zui_hou_yi_jitimeline_variant_asset = "unitexam.seg/timeline/呆呆最后一击timeline variant.asset";
			public const string _dai_dai_zui_hou_yi_jitimeline_variant_prefab = "unitexam.seg/timeline/呆呆最后一击timeline variant.prefab";
			public const string _duo_bao_tao_zhuang_he_titimeline_variant_asset = "unitexam.seg/timeline/多宝套装合体timeline variant.asset";
			public const string _duo_bao_tao_zhuang_he_titimeline_variant_prefab = "unitexam.seg/timeline/多宝套装合体timeline variant.prefab";
			public const string _ben_ben_zui_hou_yi_jitimeline_variant_asset = "unitexam.seg/timeline/笨笨最后一击timeline variant.asset";
			public const string _ben_ben_zui_hou_yi_jitimeline_variant_prefab = "unitexam.seg/timeline/笨笨最后一击timeline variant.prefab";
			
			/// <summary>
			/// Pairs sit at indexes 0–1, 2–3 and 4–5, so even indexes are .asset files and odd
			/// indexes their .prefab partners; inserting a lone file would shift that pattern.
			/// </summary>
			public static readonly string[] all = { 
			"unitexam.seg/timeline/呆呆最后一击timeline variant.asset"
			,"unitexam.seg/timeline/呆呆最后一击timeline variant.prefab"
			,"unitexam.seg/timeline/多宝套装合体timeline variant.asset"
			,"unitexam.seg/timeline/多宝套装合体timeline variant.prefab"
			,"unitexam.seg/timeline/笨笨最后一击timeline variant.asset"
			,"unitexam.seg/timeline/笨笨最后一击timeline variant.prefab"
			};
		}
		/// <summary>
		/// Seven .png paths at the ui folder root plus a nested combo class; the `all` array below
		/// holds only these seven.
		/// </summary>
		public static class ui
		{
			public const string _tu_di_ban_png = "unitexam.seg/ui/图底板.png";
			/// <summary>
			/// Four files share the xue_tiao base. The hyphen in the "-1" name becomes an
			/// underscore, giving _xue_tiao_1_png, and that file sorts before the unsuffixed one
			/// because '-' (0x2D) precedes '.' (0x2E); digits 2 and 3 are appended with no
			/// underscore, so _xue_tiao_1_png and _xue_tiao2_png differ only by that underscore.
			/// </summary>
			public const string _xue_tiao_1_png = "unitexam.seg/ui/血条-1.png";
			public const string _xue_tiao_png = "unitexam.seg/ui/血条.png";
			public const string _xue_tiao2_png = "unitexam.seg/ui/血条2.png";
			public const string _xue_tiao3_png = "unitexam.seg/ui/血条3.png";
			/// <summary>
			/// The space before 1 in the file name becomes an underscore in the identifier, but the
			/// string keeps the space.
			/// </summary>
			public const string _gen_du_xing_xing_1_png = "unitexam.seg/ui/跟读星星 1.png";
			public const string _xuan_xiang_di_ban_png = "unitexam.seg/ui/选项底板.png";
			
			/// <summary>
			/// Seven entries in the same order as the constants; nothing from ui.combo is included.
			/// </summary>
			public static readonly string[] all = { 
			"unitexam.seg/ui/图底板.png"
			,"unitexam.seg/ui/血条-1.png"
			,"unitexam.seg/ui/血条.png"
			,"unitexam.seg/ui/血条2.png"
			,"unitexam.seg/ui/血条3.png"
			,"unitexam.seg/ui/跟读星星 1.png"
			,"unitexam.seg/ui/选项底板.png"
			};
			/// <summary>
			/// Holds one image directly and two folders of numbered images; it has no `all` array,
			/// so _da_mu_zhi_png is reachable only through its constant.
			/// </summary>
			public static class combo
			{
				public const string _da_mu_zhi_png = "unitexam.seg/ui/combo/大拇指.png";
				/// <summary>
				/// Thirteen .png paths: eleven named 0 to 10, one named x and one with a non-ASCII
				/// name. Names that begin with a digit get a leading underscore because a C#
				/// identifier cannot start with a digit; x_png needs none.
				/// </summary>
				public static class _lian_xu_da_dui3
				{
					public const string _0_png = "unitexam.seg/ui/combo/连续答对3/0.png";
					public const string _1_png = "unitexam.seg/ui/combo/连续答对3/1.png";
					/// <summary>
					/// 10.png is declared right after 1.png because the list follows string order,
					/// where "10" sorts before "2".
					/// </summary>
					public const string _10_png = "unitexam.seg/ui/combo/连续答对3/10.png";
					public const string _2_png = "unitexam.seg/ui/combo/连续答对3/2.png";
					public const string _3_png = "unitexam.seg/ui/combo/连续答对3/3.png";
					public const string _4_png = "unitexam.seg/ui/combo/连续答对3/4.png";
					public const string _5_png = "unitexam.seg/ui/combo/连续答对3/5.png";
					public const string _6_png = "unitexam.seg/ui/combo/连续答对3/6.png";
					public const string _7_png = "unitexam.seg/ui/combo/连续答对3/7.png";
					public const string _8_png = "unitexam.seg/ui/combo/连续答对3/8.png";
					public const string _9_png = "unitexam.seg/ui/combo/连续答对3/9.png";
					public const string x_png = "unitexam.seg/ui/combo/连续答对3/x.png";
					public const string _da_gou_png = "unitexam.seg/ui/combo/连续答对3/打钩.png";
					
					/// <summary>
					/// Because of that string order, position is not the number in the file name:
					/// all[2] is 10.png, all[3] is 2.png, all[10] is 9.png, x.png is at 11 and the
					/// last file at 12. Code that walks these as a numbered sequence must look them
					/// up by name or sort them numerically.
					/// </summary>
					public static readonly string[] all = { 
					"unitexam.seg/ui/combo/连续答对3/0.png"
					,"unitexam.seg/ui/combo/连续答对3/1.png"
					,"unitexam.seg/ui/combo/连续答对3/10.png"
					,"unitexam.seg/ui/combo/连续答对3/2.png"
					,"unitexam.seg/ui/combo/连续答对3/3.png"
					,"unitexam.seg/ui/combo/连续答对3/4.png"
					,"unitexam.seg/ui/combo/连续答对3/5.png"
					,"unitexam.seg/ui/combo/连续答对3/6.png"
					,"unitexam.seg/ui/combo/连续答对3/7.png"
					,"unitexam.seg/ui/combo/连续答对3/8.png"
					,"unitexam.seg/ui/combo/连续答对3/9.png"
					,"unitexam.seg/ui/combo/连续答对3/x.png"
					,"unitexam.seg/ui/combo/连续答对3/打钩.png"
					};
				}
				/// <summary>
				/// Same thirteen file names as _lian_xu_da_dui3, under a folder whose name differs
				/// only in the trailing digit 6.
				/// </summary>
				public static class _lian_xu_da_dui6
				{
					public const string _0_png = "unitexam.seg/ui/combo/连续答对6/0.png";
					public const string _1_png = "unitexam.seg/ui/combo/连续答对6/1.png";
					public const string _10_png = "unitexam.seg/ui/combo/连续答对6/10.png";
					public const string _2_png = "unitexam.seg/ui/combo/连续答对6/2.png";
					public const string _3_png = "unitexam.seg/ui/combo/连续答对6/3.png";
					public const string _4_png = "unitexam.seg/ui/combo/连续答对6/4.png";
					public const string _5_png = "unitexam.seg/ui/combo/连续答对6/5.png";
					public const string _6_png = "unitexam.seg/ui/combo/连续答对6/6.png";
					public const string _7_png = "unitexam.seg/ui/combo/连续答对6/7.png";
					public const string _8_png = "unitexam.seg/ui/combo/连续答对6/8.png";
					public const string _9_png = "unitexam.seg/ui/combo/连续答对6/9.png";
					public const string x_png = "unitexam.seg/ui/combo/连续答对6/x.png";
					public const string _da_gou_png = "unitexam.seg/ui/combo/连续答对6/打钩.png";
					
					/// <summary>
					/// Index-for-index parallel to _lian_xu_da_dui3.all, so one index picks the
					/// same file name in both folders; the ordering described there applies here
					/// too.
					/// </summary>
					public static readonly string[] all = { 
					"unitexam.seg/ui/combo/连续答对6/0.png"
					,"unitexam.seg/ui/combo/连续答对6/1.png"
					,"unitexam.seg/ui/combo/连续答对6/10.png"
					,"unitexam.seg/ui/combo/连续答对6/2.png"
					,"unitexam.seg/ui/combo/连续答对6/3.png"
					,"unitexam.seg/ui/combo/连续答对6/4.png"
					,"unitexam.seg/ui/combo/连续答对6/5.png"
					,"unitexam.seg/ui/combo/连续答对6/6.png"
					,"unitexam.seg/ui/combo/连续答对6/7.png"
					,"unitexam.seg/ui/combo/连续答对6/8.png"
					,"unitexam.seg/ui/combo/连续答对6/9.png"
					,"unitexam.seg/ui/combo/连续答对6/x.png"
					,"unitexam.seg/ui/combo/连续答对6/打钩.png"
					};
				}
			}
		}
		/// <summary>
		/// Container only, with no constants or `all` array of its own; each of its three subfolder
		/// classes, bgm, sound and voice, has one.
		/// </summary>
		public static class audio
		{
			/// <summary>
			/// Five .ogg paths. The numbers are not consecutive (01060 to 01062, then 01107 and
			/// 01108), so paths cannot be produced from a running counter.
			/// </summary>
			public static class bgm
			{
				public const string bgmcgboss01060_ogg = "unitexam.seg/audio/bgm/bgmcgboss01060.ogg";
				public const string bgmcgboss01061_ogg = "unitexam.seg/audio/bgm/bgmcgboss01061.ogg";
				public const string bgmcgboss01062_ogg = "unitexam.seg/audio/bgm/bgmcgboss01062.ogg";
				public const string bgmcgboss01107_ogg = "unitexam.seg/audio/bgm/bgmcgboss01107.ogg";
				public const string bgmcgboss01108_ogg = "unitexam.seg/audio/bgm/bgmcgboss01108.ogg";
				
				/// <summary>
				/// Five entries matching the constants in order.
				/// </summary>
				public static readonly string[] all = { 
				"unitexam.seg/audio/bgm/bgmcgboss01060.ogg"
				,"unitexam.seg/audio/bgm/bgmcgboss01061.ogg"
				,"unitexam.seg/audio/bgm/bgmcgboss01062.ogg"
				,"unitexam.seg/audio/bgm/bgmcgboss01107.ogg"
				,"unitexam.seg/audio/bgm/bgmcgboss01108.ogg"
				};
			}
			/// <summary>
			/// Fifty-two .ogg paths under two prefixes, sfxcgboss and sfxcgjld, each followed by a
			/// five-digit number. The numbers skip values (no 01064, 01065, 01075, 01084, 01092 or
			/// 01100 to 01103), so a path must come from a constant or from `all`, not from
			/// formatting a number.
			/// </summary>
			public static class sound
			{
				/// <summary>
				/// The numbers 01060 to 01062, 01107 and 01108 also appear in bgm with the bgm
				/// prefix; only prefix and folder tell those files apart.
				/// </summary>
				public const string sfxcgboss01060_ogg = "unitexam.seg/audio/sound/sfxcgboss01060.ogg";
				public const string sfxcgboss01061_ogg = "unitexam.seg/audio/sound/sfxcgboss01061.ogg";
				public const string sfxcgboss01062_ogg = "unitexam.seg/audio/sound/sfxcgboss01062.ogg";
				public const string sfxcgboss01063_ogg = "unitexam.seg/audio/sound/sfxcgboss01063.ogg";
				public const string sfxcgboss01066_ogg = "unitexam.seg/audio/sound/sfxcgboss01066.ogg";
				public const string sfxcgboss01067_ogg = "unitexam.seg/audio/sound/sfxcgboss01067.ogg";
				/// <summary>
				/// The only suffixed name here; it follows sfxcgboss01067 because '.' sorts before
				/// '_' when the two strings are compared.
				/// </summary>
				public const string sfxcgboss01067_1_ogg = "unitexam.seg/audio/sound/sfxcgboss01067_1.ogg";
				public const string sfxcgboss01068_ogg = "unitexam.seg/audio/sound/sfxcgboss01068.ogg";
				public const string sfxcgboss01069_ogg = "unitexam.seg/audio/sound/sfxcgboss01069.ogg";
				public const string sfxcgboss01070_ogg = "unitexam.seg/audio/sound/sfxcgboss01070.ogg";
				public const string sfxcgboss01071_ogg = "unitexam.seg/audio/sound/sfxcgboss01071.ogg";
				public const string sfxcgboss01072_ogg = "unitexam.seg/audio/sound/sfxcgboss01072.ogg";
				public const string sfxcgboss01073_ogg = "unitexam.seg/audio/sound/sfxcgboss01073.ogg";
				public const string sfxcgboss01074_ogg = "unitexam.seg/audio/sound/sfxcgboss01074.ogg";
				public const string sfxcgboss01076_ogg = "unitexam.seg/audio/sound/sfxcgboss01076.ogg";
				public const string sfxcgboss01077_ogg = "unitexam.seg/audio/sound/sfxcgboss01077.ogg";
				public const string sfxcgboss01078_ogg = "unitexam.seg/audio/sound/sfxcgboss01078.ogg";
				public const string sfxcgboss01079_ogg = "unitexam.seg/audio/sound/sfxcgboss01079.ogg";
				public const string sfxcgboss01080_ogg = "unitexam.seg/audio/sound/sfxcgboss01080.ogg";
				public const string sfxcgboss01081_ogg = "unitexam.seg/audio/sound/sfxcgboss01081.ogg";
				public const string sfxcgboss01082_ogg = "unitexam.seg/audio/sound/sfxcgboss01082.ogg";
				public const string sfxcgboss01083_ogg = "unitexam.seg/audio/sound/sfxcgboss01083.ogg";
				public const string sfxcgboss01085_ogg = "unitexam.seg/audio/sound/sfxcgboss01085.ogg";
				public const string sfxcgboss01086_ogg = "unitexam.seg/audio/sound/sfxcgboss01086.ogg";
				public const string sfxcgboss01087_ogg = "unitexam.seg/audio/sound/sfxcgboss01087.ogg";
				public const string sfxcgboss01088_ogg = "unitexam.seg/audio/sound/sfxcgboss01088.ogg";
				public const string sfxcgboss01089_ogg = "unitexam.seg/audio/sound/sfxcgboss01089.ogg";
				public const string sfxcgboss01090_ogg = "unitexam.seg/audio/sound/sfxcgboss01090.ogg";
				public const string sfxcgboss01091_ogg = "unitexam.seg/audio/sound/sfxcgboss01091.ogg";
				public const string sfxcgboss01093_ogg = "unitexam.seg/audio/sound/sfxcgboss01093.ogg";
				public const string sfxcgboss01094_ogg = "unitexam.seg/audio/sound/sfxcgboss01094.ogg";
				public const string sfxcgboss01095_ogg = "unitexam.seg/audio/sound/sfxcgboss01095.ogg";
				public const string sfxcgboss01096_ogg = "unitexam.seg/audio/sound/sfxcgboss01096.ogg";
				public const string sfxcgboss01097_ogg = "unitexam.seg/audio/sound/sfxcgboss01097.ogg";
				public const string sfxcgboss01098_ogg = "unitexam.seg/audio/sound/sfxcgboss01098.ogg";
				public const string sfxcgboss01099_ogg = "unitexam.seg/audio/sound/sfxcgboss01099.ogg";
				public const string sfxcgboss01104_ogg = "unitexam.seg/audio/sound/sfxcgboss01104.ogg";
				public const string sfxcgboss01105_ogg = "unitexam.seg/audio/sound/sfxcgboss01105.ogg";
				public const string sfxcgboss01106_ogg = "unitexam.seg/audio/sound/sfxcgboss01106.ogg";
				public const string sfxcgboss01107_ogg = "unitexam.seg/audio/sound/sfxcgboss01107.ogg";
				public const string sfxcgboss01108_ogg = "unitexam.seg/audio/sound/sfxcgboss01108.ogg";
				public const string sfxcgboss01109_ogg = "unitexam.seg/audio/sound/sfxcgboss01109.ogg";
				public const string sfxcgboss01110_ogg = "unitexam.seg/audio/sound/sfxcgboss01110.ogg";
				public const string sfxcgboss01111_ogg = "unitexam.seg/audio/sound/sfxcgboss01111.ogg";
				public const string sfxcgboss01112_ogg = "unitexam.seg/audio/sound/sfxcgboss01112.ogg";
				public const string sfxcgboss01113_ogg = "unitexam.seg/audio/sound/sfxcgboss01113.ogg";
				public const string sfxcgboss01114_ogg = "unitexam.seg/audio/sound/sfxcgboss01114.ogg";
				public const string sfxcgboss01115_ogg = "unitexam.seg/audio/sound/sfxcgboss01115.ogg";
				/// <summary>
				/// The four sfxcgjld paths come last because 'j' sorts after 'b'; their numbers run
				/// from 02040 to 02044 but skip 02042.
				/// </summary>
				public const string sfxcgjld02040_ogg = "unitexam.seg/audio/sound/sfxcgjld02040.ogg";
				public const string sfxcgjld02041_ogg = "unitexam.seg/audio/sound/sfxcgjld02041.ogg";
				public const string sfxcgjld02043_ogg = "unitexam.seg/audio/sound/sfxcgjld02043.ogg";
				public const string sfxcgjld02044_ogg = "unitexam.seg/audio/sound/sfxcgjld02044.ogg";
				
				/// <summary>
				/// Fifty-two entries in the same order as the constants, with the 01067_1 variant
				/// right after 01067.
				/// </summary>
				public static readonly string[] all = { 
				"unitexam.seg/audio/sound/sfxcgboss01060.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01061.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01062.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01063.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01066.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01067.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01067_1.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01068.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01069.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01070.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01071.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01072.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01073.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01074.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01076.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01077.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01078.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01079.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01080.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01081.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01082.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01083.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01085.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01086.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01087.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01088.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01089.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01090.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01091.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01093.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01094.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01095.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01096.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01097.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01098.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01099.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01104.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01105.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01106.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01107.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01108.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01109.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01110.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01111.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01112.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01113.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01114.ogg"
				,"unitexam.seg/audio/sound/sfxcgboss01115.ogg"
				,"unitexam.seg/audio/sound/sfxcgjld02040.ogg"
				,"unitexam.seg/audio/sound/sfxcgjld02041.ogg"
				,"unitexam.seg/audio/sound/sfxcgjld02043.ogg"
				,"unitexam.seg/audio/sound/sfxcgjld02044.ogg"
				};
			}
			/// <summary>
			/// Fifty-three .ogg paths: fifty-two with the vboss prefix and one with vgg. Apart from
			/// 01005 and 01014, the vboss numbers run without gaps from 01025 to 01074.
			/// </summary>
			public static class voice
			{
				public const string vboss01005_ogg = "unitexam.seg/audio/voice/vboss01005.ogg";
				public const string vboss01014_ogg = "unitexam.seg/audio/voice/vboss01014.ogg";
				public const string vboss01025_ogg = "unitexam.seg/audio/voice/vboss01025.ogg";
				public const string vboss01026_ogg = "unitexam.seg/audio/voice/vboss01026.ogg";
				public const string vboss01027_ogg = "unitexam.seg/audio/voice/vboss01027.ogg";
				public const string vboss01028_ogg = "unitexam.seg/audio/voice/vboss01028.ogg";
				public const string vboss01029_ogg = "unitexam.seg/audio/voice/vboss01029.ogg";
				public const string vboss01030_ogg = "unitexam.seg/audio/voice/vboss01030.ogg";
				public const string vboss01031_ogg = "unitexam.seg/audio/voice/vboss01031.ogg";
				public const string vboss01032_ogg = "unitexam.seg/audio/voice/vboss01032.ogg";
				public const string vboss01033_ogg = "unitexam.seg/audio/voice/vboss01033.ogg";
				public const string vboss01034_ogg = "unitexam.seg/audio/voice/vboss01034.ogg";
				public const string vboss01035_ogg = "unitexam.seg/audio/voice/vboss01035.ogg";
				public const string vboss01036_ogg = "unitexam.seg/audio/voice/vboss01036.ogg";
				public const string vboss01037_ogg = "unitexam.seg/audio/voice/vboss01037.ogg";
				public const string vboss01038_ogg = "unitexam.seg/audio/voice/vboss01038.ogg";
				public const string vboss01039_ogg = "unitexam.seg/audio/voice/vboss01039.ogg";
				public const string vboss01040_ogg = "unitexam.seg/audio/voice/vboss01040.ogg";
				public const string vboss01041_ogg = "unitexam.seg/audio/voice/vboss01041.ogg";
				public const string vboss01042_ogg = "unitexam.seg/audio/voice/vboss01042.ogg";
				public const string vboss01043_ogg = "unitexam.seg/audio/voice/vboss01043.ogg";
				public const string vboss01044_ogg = "unitexam.seg/audio/voice/vboss01044.ogg";
				public const string vboss01045_ogg = "unitexam.seg/audio/voice/vboss01045.ogg";
				public const string vboss01046_ogg = "unitexam.seg/audio/voice/vboss01046.ogg";
				public const string vboss01047_ogg = "unitexam.seg/audio/voice/vboss01047.ogg";
				public const string vboss01048_ogg = "unitexam.seg/audio/voice/vboss01048.ogg";
				public const string vboss01049_ogg = "unitexam.seg/audio/voice/vboss01049.ogg";
				public const string vboss01050_ogg = "unitexam.seg/audio/voice/vboss01050.ogg";
				public const string vboss01051_ogg = "unitexam.seg/audio/voice/vboss01051.ogg";
				public const string vboss01052_ogg = "unitexam.seg/audio/voice/vboss01052.ogg";
				public const string vboss01053_ogg = "unitexam.seg/audio/voice/vboss01053.ogg";
				public const string vboss01054_ogg = "unitexam.seg/audio/voice/vboss01054.ogg";
				public const string vboss01055_ogg = "unitexam.seg/audio/voice/vboss01055.ogg";
				public const string vboss01056_ogg = "unitexam.seg/audio/voice/vboss01056.ogg";
				public const string vboss01057_ogg = "unitexam.seg/audio/voice/vboss01057.ogg";
				public const string vboss01058_ogg = "unitexam.seg/audio/voice/vboss01058.ogg";
				public const string vboss01059_ogg = "unitexam.seg/audio/voice/vboss01059.ogg";
				public const string vboss01060_ogg = "unitexam.seg/audio/voice/vboss01060.ogg";
				public const string vboss01061_ogg = "unitexam.seg/audio/voice/vboss01061.ogg";
				public const string vboss01062_ogg = "unitexam.seg/audio/voice/vboss01062.ogg";
				public const string vboss01063_ogg = "unitexam.seg/audio/voice/vboss01063.ogg";
				public const string vboss01064_ogg = "unitexam.seg/audio/voice/vboss01064.ogg";
				public const string vboss01065_ogg = "unitexam.seg/audio/voice/vboss01065.ogg";
				public const string vboss01066_ogg = "unitexam.seg/audio/voice/vboss01066.ogg";
				public const string vboss01067_ogg = "unitexam.seg/audio/voice/vboss01067.ogg";
				public const string vboss01068_ogg = "unitexam.seg/audio/voice/vboss01068.ogg";
				public const string vboss01069_ogg = "unitexam.seg/audio/voice/vboss01069.ogg";
				public const string vboss01070_ogg = "unitexam.seg/audio/voice/vboss01070.ogg";
				public const string vboss01071_ogg = "unitexam.seg/audio/voice/vboss01071.ogg";
				public const string vboss01072_ogg = "unitexam.seg/audio/voice/vboss01072.ogg";
				public const string vboss01073_ogg = "unitexam.seg/audio/voice/vboss01073.ogg";
				public const string vboss01074_ogg = "unitexam.seg/audio/voice/vboss01074.ogg";
				/// <summary>
				/// The single vgg file is declared last, after every vboss name, since 'g' sorts
				/// after 'b'.
				/// </summary>
				public const string vgg01013_ogg = "unitexam.seg/audio/voice/vgg01013.ogg";
				
				/// <summary>
				/// Fifty-three entries in the same order as the constants, so the vgg path is
				/// all[52] and the vboss paths fill indexes 0 to 51.
				/// </summary>
				public static readonly string[] all = { 
				"unitexam.seg/audio/voice/vboss01005.ogg"
				,"unitexam.seg/audio/voice/vboss01014.ogg"
				,"unitexam.seg/audio/voice/vboss01025.ogg"
				,"unitexam.seg/audio/voice/vboss01026.ogg"
				,"unitexam.seg/audio/voice/vboss01027.ogg"
				,"unitexam.seg/audio/voice/vboss01028.ogg"
				,"unitexam.seg/audio/voice/vboss01029.ogg"
				,"unitexam.seg/audio/voice/vboss01030.ogg"
				,"unitexam.seg/audio/voice/vboss01031.ogg"
				,"unitexam.seg/audio/voice/vboss01032.ogg"
				,"unitexam.seg/audio/voice/vboss01033.ogg"
				,"unitexam.seg/audio/voice/vboss01034.ogg"
				,"unitexam.seg/audio/voice/vboss01035.ogg"
				,"unitexam.seg/audio/voice/vboss01036.ogg"
				,"unitexam.seg/audio/voice/vboss01037.ogg"
				,"unitexam.seg/audio/voice/vboss01038.ogg"
				,"unitexam.seg/audio/voice/vboss01039.ogg"
				,"unitexam.seg/audio/voice/vboss01040.ogg"
				,"unitexam.seg/audio/voice/vboss01041.ogg"
				,"unitexam.seg/audio/voice/vboss01042.ogg"
				,"unitexam.seg/audio/voice/vboss01043.ogg"
				,"unitexam.seg/audio/voice/vboss01044.ogg"
				,"unitexam.seg/audio/voice/vboss01045.ogg"
				,"unitexam.seg/audio/voice/vboss01046.ogg"
				,"unitexam.seg/audio/voice/vboss01047.ogg"
				,"unitexam.seg/audio/voice/vboss01048.ogg"
				,"unitexam.seg/audio/voice/vboss01049.ogg"
				,"unitexam.seg/audio/voice/vboss01050.ogg"
				,"unitexam.seg/audio/voice/vboss01051.ogg"
				,"unitexam.seg/audio/voice/vboss01052.ogg"
				,"unitexam.seg/audio/voice/vboss01053.ogg"
				,"unitexam.seg/audio/voice/vboss01054.ogg"
				,"unitexam.seg/audio/voice/vboss01055.ogg"
				,"unitexam.seg/audio/voice/vboss01056.ogg"
				,"unitexam.seg/audio/voice/vboss01057.ogg"
				,"unitexam.seg/audio/voice/vboss01058.ogg"
				,"unitexam.seg/audio/voice/vboss01059.ogg"
				,"unitexam.seg/audio/voice/vboss01060.ogg"
				,"unitexam.seg/audio/voice/vboss01061.ogg"
				,"unitexam.seg/audio/voice/vboss01062.ogg"
				,"unitexam.seg/audio/voice/vboss01063.ogg"
				,"unitexam.seg/audio/voice/vboss01064.ogg"
				,"unitexam.seg/audio/voice/vboss01065.ogg"
				,"unitexam.seg/audio/voice/vboss01066.ogg"
				,"unitexam.seg/audio/voice/vboss01067.ogg"
				,"unitexam.seg/audio/voice/vboss01068.ogg"
				,"unitexam.seg/audio/voice/vboss01069.ogg"
				,"unitexam.seg/audio/voice/vboss01070.ogg"
				,"unitexam.seg/audio/voice/vboss01071.ogg"
				,"unitexam.seg/audio/voice/vboss01072.ogg"
				,"unitexam.seg/audio/voice/vboss01073.ogg"
				,"unitexam.seg/audio/voice/vboss01074.ogg"
				,"unitexam.seg/audio/voice/vgg01013.ogg"
				};
			}
		}
	}
}
