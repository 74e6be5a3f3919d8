/*
 * Runs interaction step 002. It registers its own proxy, loads the step's prefabs and book-page
 * images in batches, and attaches a widget to each instantiated prefab, which then becomes the
 * current widget. The five notices it listens for are routed to that current widget, and each acts
 * only on its own widget type. Music comes from the PremiumBgmAudio_002 table plus the proxy's
 * per-prefab list, and page names come from the proxy's prefab-to-page map. Game prefabs also
 * receive their characters to learn from the proxy.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_002
{

using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using PureMVC.Interfaces;
using UnityEngine;
using XPI;

/// <summary>
/// 互动步骤002
/// </summary>
public class PremiumInteraction_002_Block : PremiumInteractionBaseBlock {
	public const string NAME = "PremiumInteraction_002_Block";

	PremiumInteraction_002_Proxy _interaction002Proxy;

	public PremiumInteraction_002_Block(string mediatorName) : base(mediatorName) { }

	/// 注册Proxy对象
	public override List<IProxy> RegisterProxies() {
		var tempProxies = new List<IProxy>();
		// Only this proxy is registered here, and OnRegistered later fetches it by name into
		// _interaction002Proxy.
		tempProxies.Add(new PremiumInteraction_002_Proxy());
		return tempProxies;
	}

	/// override it to return your commands
	public override Dictionary<string, Type> RegisterCommandTypes() {
		return null;
	}

	public override List<string> ListenNotices() {
		base.ListenNotices();
		// Each name added below has a matching case in HandleNotices; a name with no case there is
		// handled by the base only.
		_listenNotices.Add("premiuminteractionstepcmds_click_down_timeline");
		_listenNotices.Add("screendowncmds_down_screen_event_triggered");
		_listenNotices.Add("placecandlesgamecmds_show_scene_candles");
		_listenNotices.Add("placecandlesgamecmds_start_fly_candles_to_cake");
		_listenNotices.Add("cutthecakegamecmds_cut_the_cake");
		return _listenNotices;
	}

	public override void HandleNotices(string name, object[] args) {
		base.HandleNotices(name, args);
		switch (name) {
			// The as-cast with ?. makes this a no-op unless the current widget is a
			// TimelineOpenGiftInteractionWidget. The screen-down case below works the same way for
			// CakeStackingGameWidget.
			case "premiuminteractionstepcmds_click_down_timeline":
				(_curWidget as TimelineOpenGiftInteractionWidget)?.ClickDown();
				break;
			case "screendowncmds_down_screen_event_triggered":
				(_curWidget as CakeStackingGameWidget)?.DownScreen();
				break;
			case "placecandlesgamecmds_show_scene_candles":
				// The direct cast accepts only a PlaceCandlesGameWidget or null, and null returns
				// without acting. The two cases below follow the same rule for their own widget
				// types.
				var placeCandles = (PlaceCandlesGameWidget) _curWidget;
				if (placeCandles == null) return;
				placeCandles.ShowCandles();
				break;
			case "placecandlesgamecmds_start_fly_candles_to_cake":
				var placeCandles2 = (PlaceCandlesGameWidget) _curWidget;
				if (placeCandles2 == null) return;
				// Forget starts the candle flight without awaiting it, so HandleNotices returns
				// before the flight ends.
				placeCandles2.FlyCandlesToCake().Forget();
				break;
			case "cutthecakegamecmds_cut_the_cake":
				var cutTheCake = (CutTheCakeGameWidget) _curWidget;
				if (cutTheCake == null) return;
				cutTheCake.StartCutCake();
				break;
		}
	}

	/// Called when the view component is ready to show.
	protected override void OnRegistered() {
		base.OnRegistered();
		
		// 得到互动步骤002的Proxy
		_interaction002Proxy = AppCore.Facade.GetProxy<PremiumInteraction_002_Proxy>("PremiumInteraction_002_Proxy");

		// 分批加载，传入prefab名称列表， BookPage图片名称列表
		LoadAllAsset(_stepProxy.GetAllPrefabNames<P002PrefabType>(),
			_stepProxy.GetAllBookPageNames<P002BookPageName>());
	}

	/// 设置不同prefab的背景音乐信息
	protected override void SetPremiumBgmInfo() {
		// A new PremiumBgmAudio_002 builds its full table in its constructor, and only the
		// resulting dictionary is kept.
		_premiumBgmInfos = new PremiumBgmAudio_002().bgmItemInfoDic;
	}

	/// 获取不同prefab的预加载背景音乐
	protected override string GetCurPrefabBgmInfo(string prefabName) {
		// Reads _interaction002Proxy, which is assigned in OnRegistered, so this method and
		// GetPrefabBookPageNames rely on running after it.
		return _interaction002Proxy.GetPremiumBgmList(prefabName);
	}

	/// 获取每个prefab中需要显示的书页图片名称列表
	protected override List<string> GetPrefabBookPageNames(string prefabName) {
		var pageNames = new List<string>();
		// A prefab with no entry logs in red and gets null rather than an empty list, while an
		// entry with no pages gets an empty list.
		if (!_interaction002Proxy.prefabUseBookPageDic.ContainsKey(prefabName)) {
			Log.Info($"预制体：{prefabName}，没有设置书页图片", Color.red);
			return null;
		}

		List<P002BookPageName> bookPageNames = _interaction002Proxy.prefabUseBookPageDic[prefabName];
		// Each enum member's name becomes the page image name that is passed on.
		for (int i = 0; i < bookPageNames.Count; i++)
			pageNames.Add(bookPageNames[i].ToString());
		return pageNames;
	}

	/// 实例化缓存好的prefab，并将脚本加载v
	protected override void AddWidgetAndSetPageItems(GameObject obj) {
		// Generic Enum.Parse is case-sensitive and throws ArgumentException when the object's name
		// is not a member name of P002PrefabType. A parsed value with no case below leaves
		// _curWidget unchanged.
		var prefabEnum = Enum.Parse<P002PrefabType>(obj.name);
		TimelineBaseWidget tlWidget = null;
		switch (prefabEnum) {
			case P002PrefabType.Timeline_01:
				tlWidget = AddWidget<TimelineBaseWidget>(obj.transform);
				_curWidget = tlWidget;
				break;
			case P002PrefabType.CakeStackingGame:
				var cakeStackingGame = AddWidget<CakeStackingGameWidget>(obj.transform);
				_curWidget = cakeStackingGame;
				break;
			case P002PrefabType.Timeline_02:
				// For Timeline_02 and Timeline_07, the init times are set only when the next
				// action recorded for this widget's transform name is 写字.
				tlWidget = AddWidget<TimelineBaseWidget>(obj.transform);
				_curWidget = tlWidget;
				// 设置填色的开始结束时间
				if (_stepProxy.ChangeNextActionDic[tlWidget.transform.name] == ChangeNextActionType.写字)
					tlWidget.SetInitParameter(47.55f, 48.4f);
				break;
			case P002PrefabType.Timeline_03:
				tlWidget = AddWidget<P002_03_TLWidget>(obj.transform);
				_curWidget = tlWidget;
				break;
			case P002PrefabType.PlaceCandlesGame:
				var placeCandlesGame = AddWidget<PlaceCandlesGameWidget>(obj.transform);
				_curWidget = placeCandlesGame;
				break;
			case P002PrefabType.Timeline_04:
				tlWidget = AddWidget<TimelineBaseWidget>(obj.transform);
				_curWidget = tlWidget;
				break;
			case P002PrefabType.CutTheCakeGame:
				var cutTheCakeGame = AddWidget<CutTheCakeGameWidget>(obj.transform);
				_curWidget = cutTheCakeGame;
				break;
			case P002PrefabType.EatCakeGame:
				var eatCakeGame = AddWidget<EatCakeGameWidget>(obj.transform);
				_curWidget = eatCakeGame;
				break;
			case P002PrefabType.Timeline_05:
				tlWidget = AddWidget<TimelineBaseWidget>(obj.transform);
				_curWidget = tlWidget;
				// 返回二级菜单，渐暗结束处理
				AppCore.Facade.SendNotification("commoncmds_fade_with_to_change_state", false, 1f);
				break;
			case P002PrefabType.TimelineOpenGiftInteraction:
				var gift = AddWidget<TimelineOpenGiftInteractionWidget>(obj.transform);
				gift.SetOverClickTimeAndAction(3.6f, () => { // 首次打开倒计时结束后切背景音乐
					PlayBgm("p_002.seg/audio/bgmhzjq04008.ogg");
					// Both the last and the current path are set to the clip just played, so the
					// two tracking fields agree with what is playing.
					_lastPrefabBgmLoadPath = "p_002.seg/audio/bgmhzjq04008.ogg";
					_curPrefabBgmLoadPath = "p_002.seg/audio/bgmhzjq04008.ogg";
				});
				_curWidget = gift;
				break;
			case P002PrefabType.Timeline_06:
				tlWidget = AddWidget<TimelineBaseWidget>(obj.transform);
				_curWidget = tlWidget;
				break;
			case P002PrefabType.AssembleRailGame:
				var assembleRail = AddWidget<AssembleRailGameWidget>(obj.transform);
				_curWidget = assembleRail;
				break;
			case P002PrefabType.Timeline_07:
				tlWidget = AddWidget<P002_07_TLWidget>(obj.transform);
				_curWidget = tlWidget;
				// 设置填色的开始结束时间
				if (_stepProxy.ChangeNextActionDic[tlWidget.transform.name] == ChangeNextActionType.写字)
					tlWidget.SetInitParameter(18.20f, 18.55f);
				break;
			case P002PrefabType.Timeline_08:
				tlWidget = AddWidget<P002_08_TLWidget>(obj.transform);
				_curWidget = tlWidget;
				break;
			case P002PrefabType.AssembleTrainGame:
				var assembleTrain = AddWidget<AssembleTrainGameWidget>(obj.transform);
				_curWidget = assembleTrain;
				break;
			case P002PrefabType.Timeline_09:
				tlWidget = AddWidget<TimelineBaseWidget>(obj.transform);
				_curWidget = tlWidget;
				break;
		}

		Log.Info($"===========当前timeLine或互动是否是null:{_curWidget == null}", Color.magenta);
		Log.Info($"===========当前timeLine或互动的名字:{_curWidget.transform.name}", Color.magenta);

		// Six prefab names end in Game, all mapped above to game widgets, and only they get the
		// proxy's learn-character list. The as-cast needs each of them to derive from
		// InteractionPremiumBaseWidget.
		if (obj.name.EndsWith("Game"))
			(_curWidget as InteractionPremiumBaseWidget).LearnCharacters =
				_interaction002Proxy.GetInteractionLearnCharacters(prefabEnum);
	}

	protected override void OnRemoved() { }
}
}
