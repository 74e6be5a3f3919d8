/*
 * Window view for the boss display: AB names its prefab, InitMediator creates the mediator with
 * this view, which casts it back to reach Self_EffectHolder, and InitFinder reads that holder from
 * the window's own root object.
 */
using App.Main;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using XPI;
using DG.Tweening;
using UnityEngine.EventSystems;
using DG.Tweening;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.StoryMap
{
	public class UI_Wnd_StoryMapDisplayBossView : WindowView
	{
		public new const string AB = "storymapboss.seg/prefab/ui_wnd_storymapdisplayboss.prefab";
		public EffectHolder Self_EffectHolder { get; private set; }

		// 初始化mediator
		protected override void InitMediator()
		{
			UI_Wnd_StoryMapDisplayBossMediator mediator = new UI_Wnd_StoryMapDisplayBossMediator(this);
			PureMVCUtil.InitViewMediator(this, mediator);
		}
		
		// UI中的组件功能逻辑都在chilid Widget下
		protected override void InitFinder()
		{
			Self_EffectHolder = transform.GetComponent<EffectHolder>();
		}
	}
}
