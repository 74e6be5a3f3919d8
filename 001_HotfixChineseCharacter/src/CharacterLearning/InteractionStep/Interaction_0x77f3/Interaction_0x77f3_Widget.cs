/*
 * Looks up scene objects for the widget by path under its transform when InitFinder runs. These
 * are three necklaces under PageItems/石台, each with nine gem children (three each of 紫宝石, 红宝石 and
 * 黄宝石), plus the 石_小游戏 root with its camera anchor, three character position markers, the
 * character, three colour objects and three effect pools. Each property is filled once by a single
 * FindObject call and then only read.
 */
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x77f3
{
	/// <summary>
	/// Does lookups only; it holds no game logic and starts nothing.
	/// </summary>
	public class Interaction_0x77f3_Widget : InteractionBaseWidget
	{
		/// <summary>
		/// Unlike the window view, no asset bundle path is set for this widget.
		/// </summary>
		public const string AB = null;
		
		/// <summary>
		/// The property numbering does not follow the necklace numbering: StoGemStoneNecklace0 is
		/// 宝石项链003 and StoGemStoneNecklace2 is 宝石项链001.
		/// </summary>
		public GameObject StoGemStoneNecklace0 { get; private set; }/// PageItems/石台/宝石项链003
		public GameObject Stotransforms0 { get; private set; }/// PageItems/石台/宝石项链003/新汉字-新字教学-第16课道具-宝石项链-紫宝石
		public GameObject Stotransforms0_Clone { get; private set; }/// PageItems/石台/宝石项链003/新汉字-新字教学-第16课道具-宝石项链-红宝石
		public GameObject Stotransforms0_Clone_Clone { get; private set; }/// PageItems/石台/宝石项链003/新汉字-新字教学-第16课道具-宝石项链-黄宝石
		public GameObject Stotransforms1 { get; private set; }/// PageItems/石台/宝石项链003/新汉字-新字教学-第16课道具-宝石项链-紫宝石 (1)
		public GameObject Stotransforms1_Clone { get; private set; }/// PageItems/石台/宝石项链003/新汉字-新字教学-第16课道具-宝石项链-红宝石 (1)
		public GameObject Stotransforms1_Clone_Clone { get; private set; }/// PageItems/石台/宝石项链003/新汉字-新字教学-第16课道具-宝石项链-黄宝石 (1)
		public GameObject Stotransforms2 { get; private set; }/// PageItems/石台/宝石项链003/新汉字-新字教学-第16课道具-宝石项链-紫宝石 (2)
		public GameObject Stotransforms2_Clone { get; private set; }/// PageItems/石台/宝石项链003/新汉字-新字教学-第16课道具-宝石项链-红宝石 (2)
		public GameObject Stotransforms2_Clone_Clone { get; private set; }/// PageItems/石台/宝石项链003/新汉字-新字教学-第16课道具-宝石项链-黄宝石 (2)
		/// <summary>
		/// The _Clone suffixes in these names don't match colour or child number. Go by the path
		/// each property is assigned in InitFinder, not by its name.
		/// </summary>
		public GameObject StoGemStoneNecklace1 { get; private set; }/// PageItems/石台/宝石项链002
		public GameObject Stotransforms0_Clone_Clone_Clone { get; private set; }/// PageItems/石台/宝石项链002/新汉字-新字教学-第16课道具-宝石项链-紫宝石
		public GameObject Stotransforms1_Clone_Clone_Clone { get; private set; }/// PageItems/石台/宝石项链002/新汉字-新字教学-第16课道具-宝石项链-紫宝石 (3)
		public GameObject Stotransforms0_Clone_Clone_Clone_Clone { get; private set; }/// PageItems/石台/宝石项链002/新汉字-新字教学-第16课道具-宝石项链-红宝石 (1)
		public GameObject Stotransforms0_Clone_Clone_Clone_Clone_Clone { get; private set; }/// PageItems/石台/宝石项链002/新汉字-新字教学-第16课道具-宝石项链-黄宝石 (1)
		public GameObject Stotransforms1_Clone_Clone_Clone_Clone { get; private set; }/// PageItems/石台/宝石项链002/新汉字-新字教学-第16课道具-宝石项链-黄宝石
		public GameObject Stotransforms2_Clone_Clone_Clone { get; private set; }/// PageItems/石台/宝石项链002/新汉字-新字教学-第16课道具-宝石项链-紫宝石 (1)
		public GameObject Stotransforms1_Clone_Clone_Clone_Clone_Clone { get; private set; }/// PageItems/石台/宝石项链002/新汉字-新字教学-第16课道具-宝石项链-红宝石
		public GameObject Stotransforms2_Clone_Clone_Clone_Clone { get; private set; }/// PageItems/石台/宝石项链002/新汉字-新字教学-第16课道具-宝石项链-红宝石 (2)
		public GameObject Stotransforms2_Clone_Clone_Clone_Clone_Clone { get; private set; }/// PageItems/石台/宝石项链002/新汉字-新字教学-第16课道具-宝石项链-黄宝石 (2)
		public GameObject StoGemStoneNecklace2 { get; private set; }/// PageItems/石台/宝石项链001
		public GameObject Stotransforms0_Clone_Clone_Clone_Clone_Clone_Clone { get; private set; }/// PageItems/石台/宝石项链001/新汉字-新字教学-第16课道具-宝石项链-紫宝石
		public GameObject Stotransforms0_Clone_Clone_Clone_Clone_Clone_Clone_Clone { get; private set; }/// PageItems/石台/宝石项链001/新汉字-新字教学-第16课道具-宝石项链-红宝石
		public GameObject Stotransforms0_Clone_Clone_Clone_Clone_Clone_Clone_Clone_Clone { get; private set; }/// PageItems/石台/宝石项链001/新汉字-新字教学-第16课道具-宝石项链-黄宝石
		public GameObject Stotransforms1_Clone_Clone_Clone_Clone_Clone_Clone { get; private set; }/// PageItems/石台/宝石项链001/新汉字-新字教学-第16课道具-宝石项链-黄宝石 (2)
		public GameObject Stotransforms1_Clone_Clone_Clone_Clone_Clone_Clone_Clone { get; private set; }/// PageItems/石台/宝石项链001/新汉字-新字教学-第16课道具-宝石项链-紫宝石 (2)
		public GameObject Stotransforms1_Clone_Clone_Clone_Clone_Clone_Clone_Clone_Clone { get; private set; }/// PageItems/石台/宝石项链001/新汉字-新字教学-第16课道具-宝石项链-红宝石 (1)
		public GameObject Stotransforms2_Clone_Clone_Clone_Clone_Clone_Clone { get; private set; }/// PageItems/石台/宝石项链001/新汉字-新字教学-第16课道具-宝石项链-红宝石 (2)
		public GameObject Stotransforms2_Clone_Clone_Clone_Clone_Clone_Clone_Clone { get; private set; }/// PageItems/石台/宝石项链001/新汉字-新字教学-第16课道具-宝石项链-黄宝石 (1)
		public GameObject Stotransforms2_Clone_Clone_Clone_Clone_Clone_Clone_Clone_Clone { get; private set; }/// PageItems/石台/宝石项链001/新汉字-新字教学-第16课道具-宝石项链-紫宝石 (1)
		/// <summary>
		/// Root of the mini game scene; the properties below are looked up under this same root
		/// path.
		/// </summary>
		public GameObject StoneGame { get; private set; }
		public GameObject CameraPos { get; private set; }
		/// <summary>
		/// Three marker objects whose paths end in SpeakPos, WalkingPos and StandPos, in that order
		/// from 0 to 2.
		/// </summary>
		public GameObject LiCCharacterPos0 { get; private set; }
		public GameObject LiCCharacterPos1 { get; private set; }
		public GameObject LiCCharacterPos2 { get; private set; }
		public GameObject Lichun { get; private set; }
		/// <summary>
		/// Numbered 0, 1 and 2, these map to the 红色, 紫色 and 黄色 objects, in that order.
		/// </summary>
		public GameObject StoChineseEF0 { get; private set; }/// 石_小游戏/场景/红色 (3)
		public GameObject StoChineseEF1 { get; private set; }/// 石_小游戏/场景/紫色 (2)
		public GameObject StoChineseEF2 { get; private set; }/// 石_小游戏/场景/黄色 (2)
		/// <summary>
		/// Pool objects are only located here; spawning from them is left to the code that uses
		/// this widget.
		/// </summary>
		public GameObject DisapperEff { get; private set; }/// 石_小游戏/消失特效池
		public GameObject UnlockEff { get; private set; }/// 石_小游戏/项链解锁特效池
		public GameObject Fei_qi_te_xiao_chi { get; private set; }/// 石_小游戏/飞起特效池
		
		protected Interaction_0x77f3_Widget(Transform transform) : base(transform)
		{
		}

		/// <summary>
		/// The base lookup runs first, then every lookup is resolved against this widget's own
		/// transform.
		/// </summary>
		protected override void InitFinder()
		{
			base.InitFinder();
			
			// The first necklace group: its nine gem children carry suffixes none, (1) and (2) for
			// each colour.
			StoGemStoneNecklace0 = BaseView.FindObject("PageItems/石台/宝石项链003", transform);
			Stotransforms0 = BaseView.FindObject("PageItems/石台/宝石项链003/新汉字-新字教学-第16课道具-宝石项链-紫宝石", transform);
			Stotransforms0_Clone = BaseView.FindObject("PageItems/石台/宝石项链003/新汉字-新字教学-第16课道具-宝石项链-红宝石", transform);
			Stotransforms0_Clone_Clone = BaseView.FindObject("PageItems/石台/宝石项链003/新汉字-新字教学-第16课道具-宝石项链-黄宝石", transform);
			Stotransforms1 = BaseView.FindObject("PageItems/石台/宝石项链003/新汉字-新字教学-第16课道具-宝石项链-紫宝石 (1)", transform);
			Stotransforms1_Clone = BaseView.FindObject("PageItems/石台/宝石项链003/新汉字-新字教学-第16课道具-宝石项链-红宝石 (1)", transform);
			Stotransforms1_Clone_Clone = BaseView.FindObject("PageItems/石台/宝石项链003/新汉字-新字教学-第16课道具-宝石项链-黄宝石 (1)", transform);
			Stotransforms2 = BaseView.FindObject("PageItems/石台/宝石项链003/新汉字-新字教学-第16课道具-宝石项链-紫宝石 (2)", transform);
			Stotransforms2_Clone = BaseView.FindObject("PageItems/石台/宝石项链003/新汉字-新字教学-第16课道具-宝石项链-红宝石 (2)", transform);
			Stotransforms2_Clone_Clone = BaseView.FindObject("PageItems/石台/宝石项链003/新汉字-新字教学-第16课道具-宝石项链-黄宝石 (2)", transform);
			// In this necklace the 紫宝石 children use suffixes none, (3) and (1), while 红宝石 and 黄宝石
			// use none, (1) and (2). A path typed from the pattern of the other necklaces would
			// miss the (3) child.
			StoGemStoneNecklace1 = BaseView.FindObject("PageItems/石台/宝石项链002", transform);
			Stotransforms0_Clone_Clone_Clone = BaseView.FindObject("PageItems/石台/宝石项链002/新汉字-新字教学-第16课道具-宝石项链-紫宝石", transform);
			Stotransforms1_Clone_Clone_Clone = BaseView.FindObject("PageItems/石台/宝石项链002/新汉字-新字教学-第16课道具-宝石项链-紫宝石 (3)", transform);
			Stotransforms0_Clone_Clone_Clone_Clone = BaseView.FindObject("PageItems/石台/宝石项链002/新汉字-新字教学-第16课道具-宝石项链-红宝石 (1)", transform);
			Stotransforms0_Clone_Clone_Clone_Clone_Clone = BaseView.FindObject("PageItems/石台/宝石项链002/新汉字-新字教学-第16课道具-宝石项链-黄宝石 (1)", transform);
			Stotransforms1_Clone_Clone_Clone_Clone = BaseView.FindObject("PageItems/石台/宝石项链002/新汉字-新字教学-第16课道具-宝石项链-黄宝石", transform);
			Stotransforms2_Clone_Clone_Clone = BaseView.FindObject("PageItems/石台/宝石项链002/新汉字-新字教学-第16课道具-宝石项链-紫宝石 (1)", transform);
			Stotransforms1_Clone_Clone_Clone_Clone_Clone = BaseView.FindObject("PageItems/石台/宝石项链002/新汉字-新字教学-第16课道具-宝石项链-红宝石", transform);
			Stotransforms2_Clone_Clone_Clone_Clone = BaseView.FindObject("PageItems/石台/宝石项链002/新汉字-新字教学-第16课道具-宝石项链-红宝石 (2)", transform);
			Stotransforms2_Clone_Clone_Clone_Clone_Clone = BaseView.FindObject("PageItems/石台/宝石项链002/新汉字-新字教学-第16课道具-宝石项链-黄宝石 (2)", transform);
			// The third group pairs each StotransformsN row with a mix of colours, for example
			// Stotransforms1_... with 黄宝石 (2), 紫宝石 (2) and 红宝石 (1).
			StoGemStoneNecklace2 = BaseView.FindObject("PageItems/石台/宝石项链001", transform);
			Stotransforms0_Clone_Clone_Clone_Clone_Clone_Clone = BaseView.FindObject("PageItems/石台/宝石项链001/新汉字-新字教学-第16课道具-宝石项链-紫宝石", transform);
			Stotransforms0_Clone_Clone_Clone_Clone_Clone_Clone_Clone = BaseView.FindObject("PageItems/石台/宝石项链001/新汉字-新字教学-第16课道具-宝石项链-红宝石", transform);
			Stotransforms0_Clone_Clone_Clone_Clone_Clone_Clone_Clone_Clone = BaseView.FindObject("PageItems/石台/宝石项链001/新汉字-新字教学-第16课道具-宝石项链-黄宝石", transform);
			Stotransforms1_Clone_Clone_Clone_Clone_Clone_Clone = BaseView.FindObject("PageItems/石台/宝石项链001/新汉字-新字教学-第16课道具-宝石项链-黄宝石 (2)", transform);
			Stotransforms1_Clone_Clone_Clone_Clone_Clone_Clone_Clone = BaseView.FindObject("PageItems/石台/宝石项链001/新汉字-新字教学-第16课道具-宝石项链-紫宝石 (2)", transform);
			Stotransforms1_Clone_Clone_Clone_Clone_Clone_Clone_Clone_Clone = BaseView.FindObject("PageItems/石台/宝石项链001/新汉字-新字教学-第16课道具-宝石项链-红宝石 (1)", transform);
			Stotransforms2_Clone_Clone_Clone_Clone_Clone_Clone = BaseView.FindObject("PageItems/石台/宝石项链001/新汉字-新字教学-第16课道具-宝石项链-红宝石 (2)", transform);
			Stotransforms2_Clone_Clone_Clone_Clone_Clone_Clone_Clone = BaseView.FindObject("PageItems/石台/宝石项链001/新汉字-新字教学-第16课道具-宝石项链-黄宝石 (1)", transform);
			Stotransforms2_Clone_Clone_Clone_Clone_Clone_Clone_Clone_Clone = BaseView.FindObject("PageItems/石台/宝石项链001/新汉字-新字教学-第16课道具-宝石项链-紫宝石 (1)", transform);
			// Every path from here down starts at 石_小游戏, so renaming that root means updating all
			// of them.
			StoneGame = BaseView.FindObject("石_小游戏", transform);
			CameraPos = BaseView.FindObject("石_小游戏/CameraPos", transform);
			LiCCharacterPos0 = BaseView.FindObject("石_小游戏/场景/SpeakPos", transform);
			LiCCharacterPos1 = BaseView.FindObject("石_小游戏/场景/WalkingPos", transform);
			LiCCharacterPos2 = BaseView.FindObject("石_小游戏/场景/StandPos", transform);
			Lichun = BaseView.FindObject("石_小游戏/场景/角色", transform);
			StoChineseEF0 = BaseView.FindObject("石_小游戏/场景/红色 (3)", transform);
			StoChineseEF1 = BaseView.FindObject("石_小游戏/场景/紫色 (2)", transform);
			StoChineseEF2 = BaseView.FindObject("石_小游戏/场景/黄色 (2)", transform);
			DisapperEff = BaseView.FindObject("石_小游戏/消失特效池", transform);
			UnlockEff = BaseView.FindObject("石_小游戏/项链解锁特效池", transform);
			Fei_qi_te_xiao_chi = BaseView.FindObject("石_小游戏/飞起特效池", transform);
		}
	}
}
