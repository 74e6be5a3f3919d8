/*
 * Binds the boss-attack panel prefab's child objects and components to properties and connects the
 * panel to its mediator. InitFinder looks up each child by a path relative to this transform, then
 * reads the Image component from the children that need one. InitMediator creates the mediator,
 * adds a PlayerInfoWidget on the PlayerInfo transform and passes the mediator to PureMVCUtil.
 * InitMediator dereferences PlayerInfo, so it depends on InitFinder having filled that property
 * first; the WindowView base class decides the order of the two calls.
 */
using App.Main;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
	public class UI_Frm_HlBossAttackPanelView:WindowView
	{
		//Auto Generate Code, Do Not Modify Manually!
		public const string AB = "homelandmainland.seg/prefab/ui_frm_hlbossattackpanel.prefab";
		public GameObject BlackMask {get; private set;}
		public Image BlackMask_Image {get; private set;}
		public GameObject ClickMask {get; private set;}
		public Image ClickMask_Image {get; private set;}
		public GameObject QuestionPanel {get; private set;}
		public GameObject Back {get; private set;}
		public Image Back_Image {get; private set;}
		public GameObject LeftDown {get; private set;}
		public GameObject PlayerInfo {get; private set;}
		public PlayerInfoWidget PlayerInfo_Widget {get; private set;}
		public GameObject DiDaPoint {get; private set;}
		public GameObject EffectPlayer {get; private set;}
		public GameObject AttackEffect {get; private set;}
		protected override void InitMediator()
		{
			var mediator = new UI_Frm_HlBossAttackPanelMediator(this);
			// The widget is attached to the transform that InitFinder found, so a missing
			// PlayerInfo object makes this line throw.
			var _PlayerInfo_Widget = mediator.AddWidget<PlayerInfoWidget>(PlayerInfo.transform);
			PlayerInfo_Widget = _PlayerInfo_Widget;
			PureMVCUtil.InitViewMediator(this, mediator);
		}
		protected override void InitFinder()
		{
			BlackMask = FindObject("blackMask", this.transform);
			BlackMask_Image = BlackMask.GetComponent<Image>();
			ClickMask = FindObject("ClickMask", this.transform);
			ClickMask_Image = ClickMask.GetComponent<Image>();
			QuestionPanel = FindObject("QuestionPanel", this.transform);
			Back = FindObject("SafeArea/Back", this.transform);
			Back_Image = Back.GetComponent<Image>();
			LeftDown = FindObject("SafeArea/_LeftDown", this.transform);
			// PlayerInfo lies under _LeftDown, but each object is looked up by its own full path
			// rather than starting from LeftDown.
			PlayerInfo = FindObject("SafeArea/_LeftDown/PlayerInfo", this.transform);
			DiDaPoint = FindObject("DiDaPoint", this.transform);
			EffectPlayer = FindObject("EffectPlayer", this.transform);
			AttackEffect = FindObject("AttackEffect", this.transform);
		}
	}
}
