/*
 * Collects every asset path of the trainmodule segment as string constants, with nested classes
 * that follow the folders under trainmodule.seg: a scene at the root, prefabs, voice and bgm
 * audio, and three ui image folders, one of which nests a further level. Each value is the full
 * path from the segment root, so a constant alone identifies a file. Groups with more than one
 * file add an all array in declaration order; single-file groups and the root scene have none.
 * File names repeat across folders, so the same identifier can appear in several classes with
 * different values.
 */
namespace Hotfix.ChineseCharacter.R.Main.TrainModule
{
	public static class trainmodule_seg
	{
		/// <summary>
		/// The scene sits directly under the segment root and is declared outside the nested
		/// classes, so it is in no all array and must be referenced by name.
		/// </summary>
		public const string trainmodule_unity = "trainmodule.seg/trainmodule.unity";
		public static class prefab
		{
			/// <summary>
			/// The prefab constants are in alphabetical order by file name, and all on the last
			/// line repeats that order; keep both in step when adding a prefab.
			/// </summary>
			public const string item_prefab = "trainmodule.seg/prefab/item.prefab";
			public const string selectedword_prefab = "trainmodule.seg/prefab/selectedword.prefab";
			public const string selfbutton_prefab = "trainmodule.seg/prefab/selfbutton.prefab";
			public const string trcontentitem_prefab = "trainmodule.seg/prefab/trcontentitem.prefab";
			public const string ui_frm_trainautopage_prefab = "trainmodule.seg/prefab/ui_frm_trainautopage.prefab";
			public const string ui_frm_trainexercisepage_prefab = "trainmodule.seg/prefab/ui_frm_trainexercisepage.prefab";
			public const string ui_frm_trainmainpage_prefab = "trainmodule.seg/prefab/ui_frm_trainmainpage.prefab";
			/// <summary>
			/// all has eight entries, one per prefab constant. readonly only fixes the array
			/// reference, so writing to an element would change what every caller sees.
			/// </summary>
			public const string ui_wnd_trainsettingwindow_prefab = "trainmodule.seg/prefab/ui_wnd_trainsettingwindow.prefab";			public static readonly string[] all = new string[] {item_prefab,selectedword_prefab,selfbutton_prefab,trcontentitem_prefab,ui_frm_trainautopage_prefab,ui_frm_trainexercisepage_prefab,ui_frm_trainmainpage_prefab,ui_wnd_trainsettingwindow_prefab		};
		}
		public static class audio
		{
			public static class voice
			{
				/// <summary>
				/// Voice files use two prefixes, vcs and vfx, but they share one folder and one
				/// class, so the prefix is part of the identifier rather than a separate group.
				/// </summary>
				public const string vcs08004_ogg = "trainmodule.seg/audio/voice/vcs08004.ogg";
				public const string vfx01024_ogg = "trainmodule.seg/audio/voice/vfx01024.ogg";
				public const string vfx01025_ogg = "trainmodule.seg/audio/voice/vfx01025.ogg";
				public const string vfx01026_ogg = "trainmodule.seg/audio/voice/vfx01026.ogg";
				public const string vfx01027_ogg = "trainmodule.seg/audio/voice/vfx01027.ogg";
				public const string vfx01028_ogg = "trainmodule.seg/audio/voice/vfx01028.ogg";
				public const string vfx01029_ogg = "trainmodule.seg/audio/voice/vfx01029.ogg";
				public const string vfx01030_ogg = "trainmodule.seg/audio/voice/vfx01030.ogg";
				public const string vfx01031_ogg = "trainmodule.seg/audio/voice/vfx01031.ogg";
				public const string vfx01032_ogg = "trainmodule.seg/audio/voice/vfx01032.ogg";
				public const string vfx01033_ogg = "trainmodule.seg/audio/voice/vfx01033.ogg";
				public const string vfx01036_ogg = "trainmodule.seg/audio/voice/vfx01036.ogg";
				public const string vfx09001_ogg = "trainmodule.seg/audio/voice/vfx09001.ogg";
				public const string vfx09002_ogg = "trainmodule.seg/audio/voice/vfx09002.ogg";
				public const string vfx09010_ogg = "trainmodule.seg/audio/voice/vfx09010.ogg";
				public const string vfx09012_ogg = "trainmodule.seg/audio/voice/vfx09012.ogg";
				public const string vfx09018_ogg = "trainmodule.seg/audio/voice/vfx09018.ogg";
				public const string vfx12011_ogg = "trainmodule.seg/audio/voice/vfx12011.ogg";
				public const string vfx12012_ogg = "trainmodule.seg/audio/voice/vfx12012.ogg";
				public const string vfx12013_ogg = "trainmodule.seg/audio/voice/vfx12013.ogg";
				public const string vfx12014_ogg = "trainmodule.seg/audio/voice/vfx12014.ogg";
				public const string vfx12015_ogg = "trainmodule.seg/audio/voice/vfx12015.ogg";
				/// <summary>
				/// all spans 23 paths: index 0 is the vcs file and the rest are the vfx files in
				/// ascending number, so any code that picks a path by index depends on this order.
				/// </summary>
				public const string vfx12016_ogg = "trainmodule.seg/audio/voice/vfx12016.ogg";				public static readonly string[] all = new string[] {vcs08004_ogg,vfx01024_ogg,vfx01025_ogg,vfx01026_ogg,vfx01027_ogg,vfx01028_ogg,vfx01029_ogg,vfx01030_ogg,vfx01031_ogg,vfx01032_ogg,vfx01033_ogg,vfx01036_ogg,vfx09001_ogg,vfx09002_ogg,vfx09010_ogg,vfx09012_ogg,vfx09018_ogg,vfx12011_ogg,vfx12012_ogg,vfx12013_ogg,vfx12014_ogg,vfx12015_ogg,vfx12016_ogg				};
			}
			public static class bgm
			{
				/// <summary>
				/// bgm holds one path and no all array, so iterating the audio groups through all
				/// skips this track.
				/// </summary>
				public const string bgmcgszb01090_ogg = "trainmodule.seg/audio/bgm/bgmcgszb01090.ogg";			}
		}
		public static class ui
		{
			public static class exercisepageload
			{
				/// <summary>
				/// These file names mix non-ASCII text with the ASCII suffix selected. The
				/// identifier spells the non-ASCII part in Latin letters with a leading underscore,
				/// while the string keeps the original characters, so the path must match the file
				/// name exactly.
				/// </summary>
				public const string _shu_xieselected_png = "trainmodule.seg/ui/exercisepageload/书写selected.png";
				public const string _ju_ziselected_png = "trainmodule.seg/ui/exercisepageload/句子selected.png";
				public const string _an_niu_diselected_png = "trainmodule.seg/ui/exercisepageload/按钮底selected.png";
				public const string _han_ziselected_png = "trainmodule.seg/ui/exercisepageload/汉字selected.png";
				public const string _zong_heselected_png = "trainmodule.seg/ui/exercisepageload/综合selected.png";
				public const string _ci_yuselected_png = "trainmodule.seg/ui/exercisepageload/词语selected.png";
				/// <summary>
				/// all lists these seven images in declaration order. An image left out of it is
				/// missed by any caller that loads this folder through all.
				/// </summary>
				public const string _gen_duselected_png = "trainmodule.seg/ui/exercisepageload/跟读selected.png";				public static readonly string[] all = new string[] {_shu_xieselected_png,_ju_ziselected_png,_an_niu_diselected_png,_han_ziselected_png,_zong_heselected_png,_ci_yuselected_png,_gen_duselected_png				};
			}
			public static class itemicon
			{
				/// <summary>
				/// Several item icon names also appear under mainpage. For example,
				/// _bing_qi_lin_png exists in both classes but points into itemicon here and into
				/// mainpage there, so the enclosing class decides which file is loaded.
				/// </summary>
				public const string _xiu_cheng_qiang_png = "trainmodule.seg/ui/itemicon/修城墙.png";
				public const string _bing_qi_lin_png = "trainmodule.seg/ui/itemicon/冰淇淋.png";
				public const string _bian_bian_bian_png = "trainmodule.seg/ui/itemicon/变变变.png";
				public const string _she_ji_png = "trainmodule.seg/ui/itemicon/射击.png";
				public const string _kai_cheng_men_png = "trainmodule.seg/ui/itemicon/开城门.png";
				public const string _kai_suo_png = "trainmodule.seg/ui/itemicon/开锁.png";
				public const string _dan_zou_le_qi_png = "trainmodule.seg/ui/itemicon/弹奏乐器.png";
				public const string _da_di_jing_png = "trainmodule.seg/ui/itemicon/打地精.png";
				public const string _da_qi_qiu_png = "trainmodule.seg/ui/itemicon/打气球.png";
				public const string _da_dao_cao_ren_png = "trainmodule.seg/ui/itemicon/打稻草人.png";
				public const string _da_ba_png = "trainmodule.seg/ui/itemicon/打靶.png";
				public const string _zhao_shi_wu_png = "trainmodule.seg/ui/itemicon/找食物.png";
				public const string _chai_li_wu_png = "trainmodule.seg/ui/itemicon/拆礼物.png";
				public const string _pin_lu_png = "trainmodule.seg/ui/itemicon/拼路.png";
				public const string _wa_bao_cang_png = "trainmodule.seg/ui/itemicon/挖宝藏.png";
				public const string _zhuo_mi_cang_png = "trainmodule.seg/ui/itemicon/捉迷藏.png";
				public const string _bu_yu_png = "trainmodule.seg/ui/itemicon/捕鱼.png";
				public const string _zhai_shui_guo_png = "trainmodule.seg/ui/itemicon/摘水果.png";
				public const string _jiu_xiao_di_da_png = "trainmodule.seg/ui/itemicon/救小嘀嗒.png";
				public const string _qiao_gu_png = "trainmodule.seg/ui/itemicon/敲鼓.png";
				public const string _ji_su_fei_che_png = "trainmodule.seg/ui/itemicon/极速飞车.png";
				public const string _hai_di_zhua_yu_png = "trainmodule.seg/ui/itemicon/海底抓鱼.png";
				public const string _dian_deng_long_png = "trainmodule.seg/ui/itemicon/点灯笼.png";
				public const string _kao_chuan_png = "trainmodule.seg/ui/itemicon/烤串.png";
				public const string _kao_ji_png = "trainmodule.seg/ui/itemicon/烤鸡.png";
				public const string _pa_ti_cai_guai_png = "trainmodule.seg/ui/itemicon/爬梯踩怪.png";
				public const string _deng_shen_shu_png = "trainmodule.seg/ui/itemicon/登神树.png";
				public const string _tang_hu_lu_png = "trainmodule.seg/ui/itemicon/糖葫芦.png";
				public const string _tiao_yun_duo_png = "trainmodule.seg/ui/itemicon/跳云朵.png";
				public const string _tiao_sha_keng_png = "trainmodule.seg/ui/itemicon/跳沙坑.png";
				public const string _ti_qiu_png = "trainmodule.seg/ui/itemicon/踢球.png";
				public const string _duo_bi_xiao_xiong_png = "trainmodule.seg/ui/itemicon/躲避小熊.png";
				public const string _guo_he_png = "trainmodule.seg/ui/itemicon/过河.png";
				/// <summary>
				/// all ends with _diao_yu_png as entry 34, matching the declaration order above it.
				/// </summary>
				public const string _diao_yu_png = "trainmodule.seg/ui/itemicon/钓鱼.png";				public static readonly string[] all = new string[] {_xiu_cheng_qiang_png,_bing_qi_lin_png,_bian_bian_bian_png,_she_ji_png,_kai_cheng_men_png,_kai_suo_png,_dan_zou_le_qi_png,_da_di_jing_png,_da_qi_qiu_png,_da_dao_cao_ren_png,_da_ba_png,_zhao_shi_wu_png,_chai_li_wu_png,_pin_lu_png,_wa_bao_cang_png,_zhuo_mi_cang_png,_bu_yu_png,_zhai_shui_guo_png,_jiu_xiao_di_da_png,_qiao_gu_png,_ji_su_fei_che_png,_hai_di_zhua_yu_png,_dian_deng_long_png,_kao_chuan_png,_kao_ji_png,_pa_ti_cai_guai_png,_deng_shen_shu_png,_tang_hu_lu_png,_tiao_yun_duo_png,_tiao_sha_keng_png,_ti_qiu_png,_duo_bi_xiao_xiong_png,_guo_he_png,_diao_yu_png				};
			}
			public static class mainpage
			{
				/// <summary>
				/// mainpage has nine images. Seven of them share identifiers with itemicon but
				/// resolve under trainmodule.seg/ui/mainpage/, so changing the class qualifier
				/// changes the folder.
				/// </summary>
				public const string _bing_qi_lin_png = "trainmodule.seg/ui/mainpage/冰淇淋.png";
				public const string _she_ji_png = "trainmodule.seg/ui/mainpage/射击.png";
				public const string _xiao_zi_xuan_fu_xi_png = "trainmodule.seg/ui/mainpage/小自选复习.png";
				public const string _da_di_shu_png = "trainmodule.seg/ui/mainpage/打地鼠.png";
				public const string _zhao_shi_wu_png = "trainmodule.seg/ui/mainpage/找食物.png";
				public const string _ji_su_fei_che_png = "trainmodule.seg/ui/mainpage/极速飞车.png";
				public const string _hai_di_zhua_yu_png = "trainmodule.seg/ui/mainpage/海底抓鱼.png";
				public const string _kao_chuan_png = "trainmodule.seg/ui/mainpage/烤串.png";
				/// <summary>
				/// all repeats the nine mainpage paths in declaration order.
				/// </summary>
				public const string _diao_yu_png = "trainmodule.seg/ui/mainpage/钓鱼.png";				public static readonly string[] all = new string[] {_bing_qi_lin_png,_she_ji_png,_xiao_zi_xuan_fu_xi_png,_da_di_shu_png,_zhao_shi_wu_png,_ji_su_fei_che_png,_hai_di_zhua_yu_png,_kao_chuan_png,_diao_yu_png				};
			}
			/// <summary>
			/// autopage declares no paths of its own. Its only member is the nested class for its
			/// sub-folder, so its files are reached as autopage._ti_ban followed by the constant
			/// name.
			/// </summary>
			public static class autopage
			{
				/// <summary>
				/// This class mirrors a non-ASCII sub-folder, which appears in every path as the
				/// segment after autopage/.
				/// </summary>
				public static class _ti_ban
				{
					/// <summary>
					/// Where a file name contains a hyphen, the identifier uses a double underscore
					/// in its place, as in _xie_zi__tu_biao_png, which keeps the two parts of the
					/// name apart.
					/// </summary>
					public const string _xie_zi__tu_biao_png = "trainmodule.seg/ui/autopage/题板/写字-图标.png";
					public const string _ting_yin_bian_zi__tu_biao_png = "trainmodule.seg/ui/autopage/题板/听音辨字-图标.png";
					public const string _kan_zi_bian_yin__tu_biao_png = "trainmodule.seg/ui/autopage/题板/看字辨音-图标.png";
					public const string _zu_ci__tu_biao_png = "trainmodule.seg/ui/autopage/题板/组词-图标.png";
					public const string _gen_du__tu_biao_png = "trainmodule.seg/ui/autopage/题板/跟读-图标.png";
					public const string _zao_ju__tu_biao_png = "trainmodule.seg/ui/autopage/题板/造句-图标.png";
					public const string _ti_xing_liu_bian_xing__wei_xuan_zhong_png = "trainmodule.seg/ui/autopage/题板/题型六边形-未选中.png";
					/// <summary>
					/// all holds eight paths: the six images ending in _tu_biao_png, then the two
					/// _ti_xing_liu_bian_xing_ files, with _wei_xuan_zhong before _xuan_zhong.
					/// </summary>
					public const string _ti_xing_liu_bian_xing__xuan_zhong_png = "trainmodule.seg/ui/autopage/题板/题型六边形-选中.png";				public static readonly string[] all = new string[] {_xie_zi__tu_biao_png,_ting_yin_bian_zi__tu_biao_png,_kan_zi_bian_yin__tu_biao_png,_zu_ci__tu_biao_png,_gen_du__tu_biao_png,_zao_ju__tu_biao_png,_ti_xing_liu_bian_xing__wei_xuan_zhong_png,_ti_xing_liu_bian_xing__xuan_zhong_png				};
				}
			}
		}
	}
}
