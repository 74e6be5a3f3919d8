/*
 * Holds two kinds of code: nested static classes of string constants that give relative resource
 * paths or plain segment names, and BookBlock, a mediator that drives a book widget's open, close
 * and page-flip animations. Most constant classes pair their named constants with an `all` array
 * of the same strings. BookBlock reacts to string-named notices by starting a BookWidget animation
 * with start, reset and end callbacks, and it announces each phase with a notice of its own. Its
 * animation flags live on a BookProxy, which it registers and later looks up by name. Page items
 * arrive in a configuration notice, appear on a later play notice, and are hidden and destroyed
 * during the next flip or close.
 */
using static Hotfix.AppCore;
using DG.Tweening;
using PureMVC.Interfaces;
using PureMVC.Patterns.Mediator;
using System;
using System.Collections.Generic;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.R.Main.Homeland
{
	/// <summary>
	/// Paths are relative to the segment folder named in their prefix. Because they are `const`, C#
	/// copies each value into the calling code at compile time, so changing one means rebuilding
	/// every caller.
	/// </summary>
	public static class homelandswimminggame_seg
	{
		public const string homelandswimminggame_asset = "homelandswimminggame.seg/homelandswimminggame.asset";

		public const string homelandswimminggame_unity = "homelandswimminggame.seg/homelandswimminggame.unity";



		/// <summary>
		/// Lists only the constants declared directly in this class, in declaration order. Nested
		/// classes such as animator or prefab keep their own `all` arrays and are not included
		/// here.
		/// </summary>
		public static readonly string[] all = new string[] {
			"homelandswimminggame.seg/homelandswimminggame.asset",
			"homelandswimminggame.seg/homelandswimminggame.unity",
		};

		public static class animator
		{
			public const string _duo_bao_dong_zuo_controller = "homelandswimminggame.seg/animator/多宝动作.controller";

			public const string _duo_bao_yong_quan_controller = "homelandswimminggame.seg/animator/多宝泳圈.controller";

			public const string _wan_jia_yong_quan_controller = "homelandswimminggame.seg/animator/玩家泳圈.controller";

			public const string _zhong_dian_xian_controller = "homelandswimminggame.seg/animator/终点线.controller";



			public static readonly string[] all = new string[] {
				"homelandswimminggame.seg/animator/多宝动作.controller",
				"homelandswimminggame.seg/animator/多宝泳圈.controller",
				"homelandswimminggame.seg/animator/玩家泳圈.controller",
				"homelandswimminggame.seg/animator/终点线.controller",
			};
		}

		public static class prefab
		{
			public const string rewardbroadcast_prefab = "homelandswimminggame.seg/prefab/rewardbroadcast.prefab";

			public const string ui_frm_swimminggameuicontainer_asset = "homelandswimminggame.seg/prefab/ui_frm_swimminggameuicontainer.asset";

			public const string ui_frm_swimminggameuicontainer_prefab = "homelandswimminggame.seg/prefab/ui_frm_swimminggameuicontainer.prefab";



			public static readonly string[] all = new string[] {
				"homelandswimminggame.seg/prefab/rewardbroadcast.prefab",
				"homelandswimminggame.seg/prefab/ui_frm_swimminggameuicontainer.asset",
				"homelandswimminggame.seg/prefab/ui_frm_swimminggameuicontainer.prefab",
			};
		}

		public static class audio
		{
			public static class sound
			{
				public const string sfxcgjld08013_ogg = "homelandswimminggame.seg/audio/sound/sfxcgjld08013.ogg";

				public const string sfxcgjld08014_ogg = "homelandswimminggame.seg/audio/sound/sfxcgjld08014.ogg";

				public const string sfxcgjld08015_ogg = "homelandswimminggame.seg/audio/sound/sfxcgjld08015.ogg";

				public const string sfxcgjld08016_ogg = "homelandswimminggame.seg/audio/sound/sfxcgjld08016.ogg";

				public const string sfxcgjld08017_ogg = "homelandswimminggame.seg/audio/sound/sfxcgjld08017.ogg";

				public const string sfxcgjld08018_ogg = "homelandswimminggame.seg/audio/sound/sfxcgjld08018.ogg";

				public const string sfxcgjld08019_ogg = "homelandswimminggame.seg/audio/sound/sfxcgjld08019.ogg";



				public static readonly string[] all = new string[] {
					"homelandswimminggame.seg/audio/sound/sfxcgjld08013.ogg",
					"homelandswimminggame.seg/audio/sound/sfxcgjld08014.ogg",
					"homelandswimminggame.seg/audio/sound/sfxcgjld08015.ogg",
					"homelandswimminggame.seg/audio/sound/sfxcgjld08016.ogg",
					"homelandswimminggame.seg/audio/sound/sfxcgjld08017.ogg",
					"homelandswimminggame.seg/audio/sound/sfxcgjld08018.ogg",
					"homelandswimminggame.seg/audio/sound/sfxcgjld08019.ogg",
				};
			}

			/// <summary>
			/// Unlike its sibling classes, this one has no `all` array, so code that loops over
			/// `all` arrays never reaches this path.
			/// </summary>
			public static class bgm
			{
				public const string bgmcgjld08004_ogg = "homelandswimminggame.seg/audio/bgm/bgmcgjld08004.ogg";
			}
		}
	}

	public static class homelandwardrobe_seg
	{
		public const string homelandwardrobe_asset = "homelandwardrobe.seg/homelandwardrobe.asset";

		public const string homelandwardrobe_unity = "homelandwardrobe.seg/homelandwardrobe.unity";



		public static readonly string[] all = new string[] {
			"homelandwardrobe.seg/homelandwardrobe.asset",
			"homelandwardrobe.seg/homelandwardrobe.unity",
		};

		public static class material
		{
			public const string decal_mat = "homelandwardrobe.seg/material/decal.mat";

			public const string preview_mat = "homelandwardrobe.seg/material/preview.mat";



			public static readonly string[] all = new string[] {
				"homelandwardrobe.seg/material/decal.mat",
				"homelandwardrobe.seg/material/preview.mat",
			};
		}

		public static class prefab
		{
			public const string decorativeitem_prefab = "homelandwardrobe.seg/prefab/decorativeitem.prefab";

			public const string ui_frm_wardrobeuicontainer_prefab = "homelandwardrobe.seg/prefab/ui_frm_wardrobeuicontainer.prefab";

			public const string _tou_shi_prefab = "homelandwardrobe.seg/prefab/头饰.prefab";

			public const string _mao_zi_prefab = "homelandwardrobe.seg/prefab/帽子.prefab";

			public const string _tie_zhi_prefab = "homelandwardrobe.seg/prefab/贴纸.prefab";

			public const string _tie_zhi_te_xiao_asset = "homelandwardrobe.seg/prefab/贴纸特效.asset";

			public const string _tie_zhi_te_xiao_prefab = "homelandwardrobe.seg/prefab/贴纸特效.prefab";



			public static readonly string[] all = new string[] {
				"homelandwardrobe.seg/prefab/decorativeitem.prefab",
				"homelandwardrobe.seg/prefab/ui_frm_wardrobeuicontainer.prefab",
				"homelandwardrobe.seg/prefab/头饰.prefab",
				"homelandwardrobe.seg/prefab/帽子.prefab",
				"homelandwardrobe.seg/prefab/贴纸.prefab",
				"homelandwardrobe.seg/prefab/贴纸特效.asset",
				"homelandwardrobe.seg/prefab/贴纸特效.prefab",
			};
		}

		public static class audio
		{
			/// <summary>
			/// Sits on the audio class itself, so sound.all does not include it even though its
			/// number matches a sound file.
			/// </summary>
			public const string bgmcgjld01184_ogg = "homelandwardrobe.seg/audio/bgmcgjld01184.ogg";

			public static class sound
			{
				public const string sfxcgjld01181_ogg = "homelandwardrobe.seg/audio/sound/sfxcgjld01181.ogg";

				public const string sfxcgjld01182_1_ogg = "homelandwardrobe.seg/audio/sound/sfxcgjld01182_1.ogg";

				public const string sfxcgjld01182_2_ogg = "homelandwardrobe.seg/audio/sound/sfxcgjld01182_2.ogg";

				public const string sfxcgjld01183_ogg = "homelandwardrobe.seg/audio/sound/sfxcgjld01183.ogg";

				public const string sfxcgjld01184_ogg = "homelandwardrobe.seg/audio/sound/sfxcgjld01184.ogg";



				public static readonly string[] all = new string[] {
					"homelandwardrobe.seg/audio/sound/sfxcgjld01181.ogg",
					"homelandwardrobe.seg/audio/sound/sfxcgjld01182_1.ogg",
					"homelandwardrobe.seg/audio/sound/sfxcgjld01182_2.ogg",
					"homelandwardrobe.seg/audio/sound/sfxcgjld01183.ogg",
					"homelandwardrobe.seg/audio/sound/sfxcgjld01184.ogg",
				};
			}
		}

		public static class ui
		{
			public static class resui
			{
				public const string _shou_hui_an_niu_png = "homelandwardrobe.seg/ui/resui/收回按钮.png";

				public const string _dao_ju_di_ban__xuan_zhong_png = "homelandwardrobe.seg/ui/resui/道具底板_选中.png";



				public static readonly string[] all = new string[] {
					"homelandwardrobe.seg/ui/resui/收回按钮.png",
					"homelandwardrobe.seg/ui/resui/道具底板_选中.png",
				};
			}
		}
	}
}

namespace Hotfix.ChineseCharacter.R.Misc
{
	/// <summary>
	/// Holds bare segment names with no folder or file extension, unlike the path classes around
	/// it. The `all` array repeats every name in declaration order, so hscharacterhouyi comes after
	/// hscharacterzuchongzhi rather than in alphabetical order.
	/// </summary>
	public static class segments
	{
		public const string historystory = "historystory";

		public const string hsmapchuzu = "hsmapchuzu";

		public const string hsmaphanchao = "hsmaphanchao";

		public const string hsmapliangjin = "hsmapliangjin";

		public const string hsmapmangu = "hsmapmangu";

		public const string hsmapmingchao = "hsmapmingchao";

		public const string hsmapqinchao = "hsmapqinchao";

		public const string hsmapsanguo = "hsmapsanguo";

		public const string hsmaptangchao = "hsmaptangchao";

		public const string hsmapxinshiqi = "hsmapxinshiqi";

		public const string hsmapzhanguobaijia = "hsmapzhanguobaijia";

		public const string hsmapzhanguochunqiu = "hsmapzhanguochunqiu";

		public const string hsmapzhuizhu = "hsmapzhuizhu";

		public const string hscharacterbinmayong = "hscharacterbinmayong";

		public const string hscharacterbisheng = "hscharacterbisheng";

		public const string hscharacterbole = "hscharacterbole";

		public const string hscharactercailun = "hscharactercailun";

		public const string hscharactercangjie = "hscharactercangjie";

		public const string hscharactercaochong = "hscharactercaochong";

		public const string hscharactercheyin = "hscharactercheyin";

		public const string hscharacterdayu = "hscharacterdayu";

		public const string hscharacterdufu = "hscharacterdufu";

		public const string hscharacterfenghuang = "hscharacterfenghuang";

		public const string hscharacterhuangdi = "hscharacterhuangdi";

		public const string hscharacterhuatuo = "hscharacterhuatuo";

		public const string hscharacterjingke = "hscharacterjingke";

		public const string hscharacterkongzi = "hscharacterkongzi";

		public const string hscharacterkuafu = "hscharacterkuafu";

		public const string hscharacterleizu = "hscharacterleizu";

		public const string hscharacterlibai = "hscharacterlibai";

		public const string hscharacterlibing = "hscharacterlibing";

		public const string hscharacterliubei = "hscharacterliubei";

		public const string hscharacterluban = "hscharacterluban";

		public const string hscharactermengmu = "hscharactermengmu";

		public const string hscharacternvwa = "hscharacternvwa";

		public const string hscharacterpangu = "hscharacterpangu";

		public const string hscharacterqijiguang = "hscharacterqijiguang";

		public const string hscharacterquyuan = "hscharacterquyuan";

		public const string hscharactersaoliuhe = "hscharactersaoliuhe";

		public const string hscharactershennong = "hscharactershennong";

		public const string hscharactersimaguang = "hscharactersimaguang";

		public const string hscharactersimaqian = "hscharactersimaqian";

		public const string hscharactersuiren = "hscharactersuiren";

		public const string hscharactersunbin = "hscharactersunbin";

		public const string hscharactersunsimiao = "hscharactersunsimiao";

		public const string hscharactertaoyuanming = "hscharactertaoyuanming";

		public const string hscharacterwangximeng = "hscharacterwangximeng";

		public const string hscharacterwangxizhi = "hscharacterwangxizhi";

		public const string hscharacterweiqing = "hscharacterweiqing";

		public const string hscharacterwuchenen = "hscharacterwuchenen";

		public const string hscharacterxishi = "hscharacterxishi";

		public const string hscharacterxiuchangcheng = "hscharacterxiuchangcheng";

		public const string hscharacterxuanzang = "hscharacterxuanzang";

		public const string hscharacterxuxiake = "hscharacterxuxiake";

		public const string hscharacteryuefei = "hscharacteryuefei";

		public const string hscharacteryugong = "hscharacteryugong";

		public const string hscharacterzhangheng = "hscharacterzhangheng";

		public const string hscharacterzhenghe = "hscharacterzhenghe";

		public const string hscharacterzhugeliang = "hscharacterzhugeliang";

		public const string hscharacterzuchongzhi = "hscharacterzuchongzhi";

		public const string hscharacterhouyi = "hscharacterhouyi";

		public const string historystoryvideo = "historystoryvideo";



		public static readonly string[] all = new string[] {
			"historystory",
			"hsmapchuzu",
			"hsmaphanchao",
			"hsmapliangjin",
			"hsmapmangu",
			"hsmapmingchao",
			"hsmapqinchao",
			"hsmapsanguo",
			"hsmaptangchao",
			"hsmapxinshiqi",
			"hsmapzhanguobaijia",
			"hsmapzhanguochunqiu",
			"hsmapzhuizhu",
			"hscharacterbinmayong",
			"hscharacterbisheng",
			"hscharacterbole",
			"hscharactercailun",
			"hscharactercangjie",
			"hscharactercaochong",
			"hscharactercheyin",
			"hscharacterdayu",
			"hscharacterdufu",
			"hscharacterfenghuang",
			"hscharacterhuangdi",
			"hscharacterhuatuo",
			"hscharacterjingke",
			"hscharacterkongzi",
			"hscharacterkuafu",
			"hscharacterleizu",
			"hscharacterlibai",
			"hscharacterlibing",
			"hscharacterliubei",
			"hscharacterluban",
			"hscharactermengmu",
			"hscharacternvwa",
			"hscharacterpangu",
			"hscharacterqijiguang",
			"hscharacterquyuan",
			"hscharactersaoliuhe",
			"hscharactershennong",
			"hscharactersimaguang",
			"hscharactersimaqian",
			"hscharactersuiren",
			"hscharactersunbin",
			"hscharactersunsimiao",
			"hscharactertaoyuanming",
			"hscharacterwangximeng",
			"hscharacterwangxizhi",
			"hscharacterweiqing",
			"hscharacterwuchenen",
			"hscharacterxishi",
			"hscharacterxiuchangcheng",
			"hscharacterxuanzang",
			"hscharacterxuxiake",
			"hscharacteryuefei",
			"hscharacteryugong",
			"hscharacterzhangheng",
			"hscharacterzhenghe",
			"hscharacterzhugeliang",
			"hscharacterzuchongzhi",
			"hscharacterhouyi",
			"historystoryvideo",
		};
	}

	/// <summary>
	/// Several of these strings, such as the config, localization, sound, voice and wordlibrary
	/// tables, are identical to those in the CharacterLearning `_table` class. The namespace a
	/// caller imports decides which class it binds to, but the resulting path text is the same.
	/// </summary>
	public static class _table
	{
		public const string config_bytes = "_table/config.bytes";

		public const string dialogdata_bytes = "_table/dialogdata.bytes";

		public const string historyanimationdata_bytes = "_table/historyanimationdata.bytes";

		public const string historyprefabdata_bytes = "_table/historyprefabdata.bytes";

		public const string historyscenefogdata_bytes = "_table/historyscenefogdata.bytes";

		public const string historystorydata_bytes = "_table/historystorydata.bytes";

		public const string historytalkingdata_bytes = "_table/historytalkingdata.bytes";

		public const string localization_bytes = "_table/localization.bytes";

		public const string sound_bytes = "_table/sound.bytes";

		public const string voice_bytes = "_table/voice.bytes";

		public const string wordlibrary_bytes = "_table/wordlibrary.bytes";



		public static readonly string[] all = new string[] {
			"_table/config.bytes",
			"_table/dialogdata.bytes",
			"_table/historyanimationdata.bytes",
			"_table/historyprefabdata.bytes",
			"_table/historyscenefogdata.bytes",
			"_table/historystorydata.bytes",
			"_table/historytalkingdata.bytes",
			"_table/localization.bytes",
			"_table/sound.bytes",
			"_table/voice.bytes",
			"_table/wordlibrary.bytes",
		};
	}
}

namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
	public static class _com
	{
		public const string complexdata_asset = "_com/complexdata.asset";

		public const string playerinput_inputactions = "_com/playerinput.inputactions";



		public static readonly string[] all = new string[] {
			"_com/complexdata.asset",
			"_com/playerinput.inputactions",
		};

		public static class font
		{
			public const string fzkai_sdf_asset = "_com/font/fzkai sdf.asset";

			public const string fzktjw_ttf = "_com/font/fzktjw.ttf";

			public const string pinyin_sdf_asset = "_com/font/pinyin sdf.asset";



			public static readonly string[] all = new string[] {
				"_com/font/fzkai sdf.asset",
				"_com/font/fzktjw.ttf",
				"_com/font/pinyin sdf.asset",
			};
		}

		/// <summary>
		/// These values carry the "_com/pipeline/" prefix, whereas the top-level pipeline class in
		/// this namespace uses "pipeline/". The two sets are different strings even though the
		/// member names match.
		/// </summary>
		public static class pipeline
		{
			public const string forward_asset = "_com/pipeline/forward.asset";

			public const string high_asset = "_com/pipeline/high.asset";

			public const string low_asset = "_com/pipeline/low.asset";

			public const string medium_asset = "_com/pipeline/medium.asset";



			public static readonly string[] all = new string[] {
				"_com/pipeline/forward.asset",
				"_com/pipeline/high.asset",
				"_com/pipeline/low.asset",
				"_com/pipeline/medium.asset",
			};
		}

		public static class prefab
		{
			public const string playerinput_prefab = "_com/prefab/playerinput.prefab";

			public const string ui_wnd_playerinput_prefab = "_com/prefab/ui_wnd_playerinput.prefab";



			public static readonly string[] all = new string[] {
				"_com/prefab/playerinput.prefab",
				"_com/prefab/ui_wnd_playerinput.prefab",
			};
		}

		public static class timeline
		{
			public const string uiclosesignal_signal = "_com/timeline/uiclosesignal.signal";

			public const string uiclosetimeline_playable = "_com/timeline/uiclosetimeline.playable";

			public const string uishowsignal_signal = "_com/timeline/uishowsignal.signal";

			public const string uishowtimeline_playable = "_com/timeline/uishowtimeline.playable";



			public static readonly string[] all = new string[] {
				"_com/timeline/uiclosesignal.signal",
				"_com/timeline/uiclosetimeline.playable",
				"_com/timeline/uishowsignal.signal",
				"_com/timeline/uishowtimeline.playable",
			};
		}
	}

	public static class _table
	{
		public const string checkpointgame_bytes = "_table/checkpointgame.bytes";

		public const string config_bytes = "_table/config.bytes";

		public const string localization_bytes = "_table/localization.bytes";

		public const string sentencefragment_bytes = "_table/sentencefragment.bytes";

		public const string sound_bytes = "_table/sound.bytes";

		public const string voice_bytes = "_table/voice.bytes";

		public const string wordlibrary_bytes = "_table/wordlibrary.bytes";

		public const string writestepdata_bytes = "_table/writestepdata.bytes";



		public static readonly string[] all = new string[] {
			"_table/checkpointgame.bytes",
			"_table/config.bytes",
			"_table/localization.bytes",
			"_table/sentencefragment.bytes",
			"_table/sound.bytes",
			"_table/voice.bytes",
			"_table/wordlibrary.bytes",
			"_table/writestepdata.bytes",
		};
	}

	public static class pipeline
	{
		public const string forward_asset = "pipeline/forward.asset";

		public const string high_asset = "pipeline/high.asset";

		public const string low_asset = "pipeline/low.asset";

		public const string medium_asset = "pipeline/medium.asset";



		public static readonly string[] all = new string[] {
			"pipeline/forward.asset",
			"pipeline/high.asset",
			"pipeline/low.asset",
			"pipeline/medium.asset",
		};
	}
}

namespace Hotfix.ChineseCharacter.CharacterLearning
{
	/// <summary>
	/// Bridges book notices to a BookWidget and a BookProxy. Open, close and flip requests are
	/// dropped while BookProxy.isBookPlaying is true; they are not queued. Page items move through
	/// three stages: InitPageItems builds them, ShowBookPage reveals them, and HideBookPage
	/// destroys them.
	/// </summary>
	public class BookBlock : BlockMediator
	{
		public const string NAME = "BookBlock";

		private BookWidget _book;

		private BookProxy _bookProxy;

		private string _showPageItemSoundPath;

		/// <summary>
		/// Copied from the showDelay of the page item with key 0. A call to InitPageItems without
		/// that key keeps the previous value.
		/// </summary>
		private float _delayPlaySoundTime;

		/// <summary>
		/// Replaced with a fresh list by Init and by every InitPageItems call. ShowBookPage copies
		/// this reference into _hidePageItems, so both fields can point at the same list.
		/// </summary>
		private List<PageItemWidget> _pageItems;

		/// <summary>
		/// Items that the next HideBookPage or flip reset will act on. When it shares a list with
		/// _pageItems, AfterPageHide's Clear empties both.
		/// </summary>
		private List<PageItemWidget> _hidePageItems;




		
		
		/// <summary>
		/// Passes null as the view component; OnRegistered later reads ViewComponent as a
		/// CharacterLearningManagerSceneView.
		/// </summary>
		public BookBlock() : base(NAME, null)
		{
		}

		/// <summary>
		/// Creates the BookProxy that Init later finds by the name "BookProxy", so that proxy must
		/// be registered under exactly that name.
		/// </summary>
		public override List<IProxy> RegisterProxies()
		{
			List<IProxy> t_proxies = new List<IProxy>();
			t_proxies.Add(new BookProxy());
			return t_proxies;
		}

		public override Dictionary<string, Type> RegisterCommandTypes()
		{
			return null;
		}

		/// <summary>
		/// Every name here needs a matching case label in HandleNotices; a name listed here without
		/// a case is received and ignored.
		/// </summary>
		public override List<string> ListenNotices()
		{
			List<string> t_noticeNames = new List<string>();
			t_noticeNames.Add("bookcmds_open_book");
			t_noticeNames.Add("bookcmds_close_book");
			t_noticeNames.Add("bookcmds_flip_book_forward");
			t_noticeNames.Add("bookcmds_flip_book_backward");
			t_noticeNames.Add("bookcmds_update_book_page_texture");
			t_noticeNames.Add("interactionstepcmds_page_items_configuration_complete");
			t_noticeNames.Add("writestepcmds_page_items_configuration_complete");
			t_noticeNames.Add("readstepcmds_page_items_configuration_complete");
			t_noticeNames.Add("bookcmds_play_book_page");
			return t_noticeNames;
		}

		/// <summary>
		/// For animation notices the texture arguments are read inside the start callback, not when
		/// the notice arrives. An argument that is not a Texture becomes null through `as`.
		/// </summary>
		public override void HandleNotices(string name, object[] args)
		{
			switch (name)
			{
			case "bookcmds_open_book":
				if (!_bookProxy.isBookPlaying)
				{
					// SetOpen receives no reset callback (the middle argument is null), so opening
					// never repositions or hides page items.
					_book.SetOpen(delegate
					{
						OpenStart(args[0] as Texture);
					}, null, OpenEnd);
				}
				break;
			case "bookcmds_close_book":
				if (!_bookProxy.isBookPlaying)
				{
					// Close has no reset step; page items are hidden in CloseStart instead.
					_book.Close(delegate
					{
						CloseStart(args[0] as Texture);
					}, CloseEnd);
				}
				break;
			case "bookcmds_flip_book_forward":
				if (!_bookProxy.isBookPlaying)
				{
					// Flips run in three phases: the start callback stores textures and sets the
					// playing flag, the reset callback moves and hides the old page items, and the
					// end callback clears the flag.
					_book.FlipForward(delegate
					{
						FlipForwardStart(args[0] as Texture, args[1] as Texture);
					}, FlipForwardReset, FlipForwardEnd);
				}
				break;
			case "bookcmds_flip_book_backward":
				if (!_bookProxy.isBookPlaying)
				{
					_book.FlipBackward(delegate
					{
						FlipBackwardStart(args[0] as Texture, args[1] as Texture);
					}, FlipBackwardReset, FlipBackwardEnd);
				}
				break;
			// Not guarded by isBookPlaying, so a texture refresh can run during an animation.
			case "bookcmds_update_book_page_texture":
				_book.UpdatePageTex();
				break;
			case "interactionstepcmds_page_items_configuration_complete":
			case "writestepcmds_page_items_configuration_complete":
			case "readstepcmds_page_items_configuration_complete":
				// The sound path is optional. A third argument is cast with `(string)`, so null
				// passes through but any other non-string type throws InvalidCastException.
				if (args.Length >= 3)
				{
					InitPageItems(args[0] as Dictionary<int, PageItemInfo>, args[1] as GameObject, (string)args[2]);
				}
				else
				{
					InitPageItems(args[0] as Dictionary<int, PageItemInfo>, args[1] as GameObject);
				}
				break;
			case "bookcmds_play_book_page":
				ShowBookPage();
				break;
			}
		}

		protected override void OnRegistered()
		{
			// `as` yields null if the view component has another type, and the next line would
			// then throw NullReferenceException.
			CharacterLearningManagerSceneView t_sceneView = ViewComponent as CharacterLearningManagerSceneView;
			_book = this.AddWidget<BookWidget>(t_sceneView.Book.transform);
			Init();
		}

		/// <summary>
		/// _book.Init runs first because GetCurrentPageTex is read from the widget right after it.
		/// Page index 0 is the starting page that the page-point helpers treat as a special case.
		/// </summary>
		public void Init()
		{
			_book.Init();
			_bookProxy = AppCore.Facade.GetProxy<BookProxy>("BookProxy");
			_bookProxy.curPageIndex = 0;
			_bookProxy.SetDefaultPage(_book.GetCurrentPageTex());
			_hidePageItems = new List<PageItemWidget>();
			_pageItems = new List<PageItemWidget>();
		}

		private void PlayBookSprite(string audioKey)
		{
			_ = ViewComponent;
			SendNotification("scenecameracmds_disable_main_camera");
		}

		/// <summary>
		/// Passes the same texture for both page slots. isBookOpen stays false until OpenEnd, so it
		/// reads false for the whole opening animation.
		/// </summary>
		private void OpenStart(Texture tex)
		{
			_bookProxy.UpdateBookPage(tex, tex);
			_bookProxy.isBookPlaying = true;
			SendNotification("bookcmds_open_book_start");
		}

		private void OpenEnd()
		{
			_bookProxy.isBookPlaying = false;
			_bookProxy.isBookOpen = true;
			SendNotification("bookcmds_open_book_end");
		}

		/// <summary>
		/// Unlike opening, this clears isBookOpen at the start of the animation. It also
		/// force-hides the current page items at once, since Close has no reset phase in which to
		/// do it.
		/// </summary>
		private void CloseStart(Texture tex)
		{
			_bookProxy.UpdateBookPage(tex, null);
			_bookProxy.isBookPlaying = true;
			_bookProxy.isBookOpen = false;
			HideBookPage(isFroseHide: true);
			SendNotification("bookcmds_close_book_start");
		}

		private void CloseEnd()
		{
			_bookProxy.isBookPlaying = false;
			SendNotification("bookcmds_close_book_end");
		}

		/// <summary>
		/// Textures go to UpdateBookPage in the order they arrived.
		/// </summary>
		private void FlipForwardStart(Texture tex1, Texture tex2)
		{
			_bookProxy.isBookPlaying = true;
			_bookProxy.UpdateBookPage(tex1, tex2);
			SendNotification("bookcmds_flip_book_forward_start");
		}

		/// <summary>
		/// Items are first moved to their post-flip page points and then hidden, so both steps act
		/// on the same _hidePageItems list.
		/// </summary>
		private void FlipForwardReset()
		{
			ResetForwardPagePoint();
			HideBookPage();
		}

		private void FlipForwardEnd()
		{
			_bookProxy.isBookPlaying = false;
			SendNotification("bookcmds_flip_book_forward_end");
		}

		private void FlipBackwardStart(Texture tex1, Texture tex2)
		{
			_bookProxy.isBookPlaying = true;
			// The order is swapped compared with a forward flip: a backward flip with arguments
			// (A, B) calls UpdateBookPage(B, A).
			_bookProxy.UpdateBookPage(tex2, tex1);
			SendNotification("bookcmds_flip_book_backward_start");
		}

		private void FlipBackwardReset()
		{
			ResetBackwardPagePoint();
			HideBookPage();
		}

		private void FlipBackwardEnd()
		{
			_bookProxy.isBookPlaying = false;
			SendNotification("bookcmds_flip_book_backward_end");
		}

		/// <summary>
		/// Matches child indices of rootObj to dictionary keys. For example, with three children
		/// and keys {0, 2, 5}, children 0 and 2 get widgets, child 1 is skipped, and key 5 is
		/// ignored because there is no sixth child. Each widget is initialised and made ready here
		/// but stays hidden until ShowBookPage.
		/// </summary>
		private void InitPageItems(Dictionary<int, PageItemInfo> infoDic, GameObject rootObj, string showItemSound = null)
		{
			Log.Info("书本==设置书页内容");
			// A new list, so an earlier _pageItems list that is still referenced by _hidePageItems
			// keeps its items for the next hide.
			_pageItems = new List<PageItemWidget>();
			// With a null root no items are built and _showPageItemSoundPath keeps its earlier
			// value; ShowBookPage then plays no sound because the list is empty. A null infoDic
			// with a non-null root throws at TryGetValue.
			if (null != rootObj)
			{
				_showPageItemSoundPath = showItemSound;
				Transform transform = rootObj.transform;
				for (int i = 0; i < transform.childCount; i++)
				{
					if (infoDic.TryGetValue(i, out var t_info))
					{
						if (i == 0)
						{
							_delayPlaySoundTime = infoDic[0].showDelay;
						}
						PageItemWidget t_item = this.AddWidget<PageItemWidget>(transform.GetChild(i));
						_pageItems.Add(t_item);
						t_item.Init(t_info);
						t_item.GetReady();
					}
				}
			}
		}

		/// <summary>
		/// Sets isPageItemPlaying for the time items are animating in. It is cleared in
		/// AfterPageShow once every item's Show callback has fired, or straight away when there are
		/// no items.
		/// </summary>
		private void ShowBookPage()
		{
			_bookProxy.isPageItemPlaying = true;
			// Captured before the loop, so each show callback compares its running total against
			// this fixed number.
			int count = _pageItems.Count;
			if (count > 0)
			{
				// No sound is played when no path came with the configuration notice, or when an
				// empty one did.
				if (!string.IsNullOrEmpty(_showPageItemSoundPath))
				{
					// A tween from 0 to 1 with an empty setter only measures the delay. SetLink
					// ties it to the book's GameObject, so DOTween kills it, and the sound never
					// plays, if that object is destroyed first.
					Tweener t_tween = DOTween.To(() => 0, x =>
					{
					}, 1, _delayPlaySoundTime).SetLink(_book.gameObject);
					TweenSettingsExtensions.OnComplete(t_tween, delegate
					{
						Audio.Sound.Play(_showPageItemSoundPath, false);
					});
				}
				int t_showFinishCount = 0;
				for (int i = 0; i < _pageItems.Count; i++)
				{
					// Items move under the book's centre point for the reveal; the flip reset
					// later moves them to page points.
					_pageItems[i].SetParent(_book.centerPoint);
					_pageItems[i].Show(delegate
					{
						t_showFinishCount++;
						if (t_showFinishCount == count)
						{
							AfterPageShow();
						}
					});
				}
				// Shares the list reference instead of copying it, which marks the items just
				// shown as the ones the next flip or close will hide.
				_hidePageItems = _pageItems;
			}
			else
			{
				// With no items the finish notice is sent at once, and _hidePageItems is left as
				// it was.
				AfterPageShow();
			}
		}

		/// <summary>
		/// isFroseHide is passed to every item's Hide; CloseStart sets it, while flip resets leave
		/// it false.
		/// </summary>
		private void HideBookPage(bool isFroseHide = false)
		{
			// Captures the list reference now, so the completion check below destroys exactly this
			// batch.
			List<PageItemWidget> t_hideItems = _hidePageItems;
			int count = t_hideItems.Count;
			if (count > 0)
			{
				int t_hideFinishCount = 0;
				for (int i = 0; i < t_hideItems.Count; i++)
				{
					t_hideItems[i].Hide(delegate
					{
						// Hide callbacks keep their own count, separate from show callbacks, and
						// destroy the items of this hide even if a show has since replaced
						// _hidePageItems.
						t_hideFinishCount++;
						if (t_hideFinishCount == count)
						{
							AfterPageHide(t_hideItems);
						}
					}, isFroseHide);
				}
			}
			else
			{
				// An empty batch still goes through AfterPageHide, which only clears the empty
				// list.
				AfterPageHide(t_hideItems);
			}
		}

		private void AfterPageShow()
		{
			_bookProxy.isPageItemPlaying = false;
			SendNotification("bookcmds_play_book_page_finish");
		}

		/// <summary>
		/// Unity's overloaded null test also treats already-destroyed objects as null, so items
		/// destroyed elsewhere are skipped rather than destroyed twice.
		/// </summary>
		private void AfterPageHide(List<PageItemWidget> hideItems)
		{
			for (int i = hideItems.Count - 1; i >= 0; i--)
			{
				if (null != hideItems[i].gameObject)
				{
					UnityEngine.Object.Destroy(hideItems[i].gameObject);
				}
			}
			// Clearing also empties _pageItems when it is the same list object, which holds until
			// the next InitPageItems call.
			hideItems.Clear();
		}

		/// <summary>
		/// Page index 0 maps the left side to pagePoints[1]; every other index maps it to
		/// pagePoints[2].
		/// </summary>
		private void SetLeftItemPagePoint(PageItemWidget item)
		{
			if (_bookProxy.curPageIndex == 0)
			{
				item.SetParent(_book.pagePoints[1]);
			}
			else
			{
				item.SetParent(_book.pagePoints[2]);
			}
		}

		/// <summary>
		/// Page index 0 maps the right side to pagePoints[2]; every other index maps it to
		/// pagePoints[3]. Together with the left mapping, page 0 uses points 1 and 2 and later
		/// pages use points 2 and 3.
		/// </summary>
		private void SetRightItemPagePoint(PageItemWidget item)
		{
			if (_bookProxy.curPageIndex == 0)
			{
				item.SetParent(_book.pagePoints[2]);
			}
			else
			{
				item.SetParent(_book.pagePoints[3]);
			}
		}

		/// <summary>
		/// Items whose side is neither of the two listed values are left where they are.
		/// </summary>
		private void ResetForwardPagePoint()
		{
			for (int i = 0; i < _hidePageItems.Count; i++)
			{
				switch (_hidePageItems[i].info.side)
				{
				case PageItemSide.左面:
					_book.ResetForwardLeftPagePoint(_hidePageItems[i]);
					break;
				case PageItemSide.右面:
					_book.ResetForwardRightPagePoint(_hidePageItems[i]);
					break;
				}
			}
		}

		/// <summary>
		/// Does the same as ResetForwardPagePoint, but through the widget's backward reset methods.
		/// </summary>
		private void ResetBackwardPagePoint()
		{
			for (int i = 0; i < _hidePageItems.Count; i++)
			{
				switch (_hidePageItems[i].info.side)
				{
				case PageItemSide.左面:
					_book.ResetBackwardLeftPagePoint(_hidePageItems[i]);
					break;
				case PageItemSide.右面:
					_book.ResetBackwardRightPagePoint(_hidePageItems[i]);
					break;
				}
			}
		}



		protected override void OnRemoved()
		{
		}
	}
}
