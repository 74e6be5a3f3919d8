/*
 * Drives a story-map window that reveals a boss. OnInitWidget hides map activity and moves the
 * main UI out. CreateBoss then compares the current map id against three config thresholds in turn
 * to pick one of four prefabs, plays the cloud effect first for some ranges, instantiates the
 * prefab hidden under the view and attaches the matching widget. Only if that succeeds does
 * DisplayBoss await the widget's Show, announce the finish, wait half a second, hide effects,
 * restore the UI and close the window, with Destroyed checks stopping it if the window goes away.
 */
using App.Main;
using UnityEngine;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using System;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.StoryMap
{
	public class UI_Wnd_StoryMapDisplayBossMediator : ViewMediator
	{
		/// <summary>
		/// Hides the base NAME and is passed to the base constructor as this mediator's
		/// registration name.
		/// </summary>
		public new const string NAME = "UI_Wnd_StoryMapDisplayBossMediator";
		// 界面
		private readonly UI_Wnd_StoryMapDisplayBossView _view;
		// 故事地图数据
		private StoryMapProxy _mapProxy;
		// 配置数据
		private ConfigProxy _configProxy;
		// boss ui
		private DisplayBossBaseWidget _bossWidget;


		// 构造方法
		public UI_Wnd_StoryMapDisplayBossMediator( object viewComponent ) : base(NAME, viewComponent)
		{
			// 初始化赋值
			_view = viewComponent as UI_Wnd_StoryMapDisplayBossView;
		}

		// 声明关心的事件
		public override List<string> ListenNotices()
		{
			List<string> notices = new List<string>();

			// This is the only notice handled here; any other notice reaches the default branch
			// and is ignored.
			notices.Add( "set_map_boss_ui_tail_end_pos" );

			return notices;
		}

		// 处理事件
		public override void HandleNotices(string name, object[] args)
		{
			switch( name )
			{
				case "set_map_boss_ui_tail_end_pos":
					// args[0] must be a boxed Vector3, and the notice must arrive after CreateBoss
					// has assigned _bossWidget.
					_bossWidget.SetTailEndPos((Vector3)args[0]);
					break;

				default:
					
					break;
			}
		}

		// 初始化数据
		public override void OnInitData()
		{
			_mapProxy = AppCore.Facade.GetProxy<StoryMapProxy>( "StoryMapProxy" );
			_configProxy = AppCore.Facade.GetProxy<ConfigProxy>( "CommonProxy" );
		}

		// 初始化操作
		public override async void OnInitWidget()
		{
			// 通知不显示地图上的活动
			SendNotification( "storymapcmds_hide_map_activity" );
			// 移出界面
			SendNotification( "storymapcmds_move_out_ui" );
			// 创建boss没有成功，则不打开后面的ui
			if( await CreateBoss().SuppressCancellationThrow() || Destroyed || _bossWidget == null )
				return;
			// 显示boss
			DisplayBoss();
		}
		
		// 组件被注册
		protected override void OnRegistered()
		{
			// 在这里添加你的组件监听
		}

		// 组件被移除
		protected override void OnRemoved()
		{
			// 在这里移除你的组件监听
		}

		// 展示云
		private async UniTask ShowCloud()
		{
			// 预加载特效
			await AppCore.Res.LoadAsync<GameObject>( _view.Self_EffectHolder.Address, Token, XPI.Res.ReleasePolicy.None ).AsUniTask().SuppressCancellationThrow();
			// 加载音效
			var (cancel, clip) = await AppCore.Res.LoadAsync<AudioClip>( "storymapboss.seg/audio/sound/sfxcgdt01018.ogg", Token, XPI.Res.ReleasePolicy.None ).AsUniTask().SuppressCancellationThrow();
			// 返回或空了或被释放了
			if( Destroyed || cancel || clip == null )
				return;
			// 显示特效
			EffectManager.ShowHolders( _view.Self_EffectHolder.name, null );
			// 播放音效
			Audio.Sound.Play( "storymapboss.seg/audio/sound/sfxcgdt01018.ogg", clip.Result, null );
		}

		// 创建boss
		private async UniTask CreateBoss()
		{
			// 判断资源路径
			string abPath = string.Empty;
			// 是否在采煤系列地图
			if( _mapProxy.mapId < _configProxy.displayBenBenTypeOneMapId )
			{
				// 正常展示云
				await ShowCloud().SuppressCancellationThrow();
				// The first and last map ranges play the cloud before loading, and the two middle
				// ranges skip it. For example, a mapId below displayBenBenTypeOneMapId takes this
				// branch, while one between the first and second thresholds loads the sky prefab
				// with no cloud.
				abPath = "storymapboss.seg/prefab/boss_ben_ui.prefab";
			}
			else if( _mapProxy.mapId < _configProxy.displayBenBenTypeTwoMapId )
				abPath = "storymapaddition.seg/prefab/boss_ben_type_sky_ui.prefab";
			else if( _mapProxy.mapId < _configProxy.displayBenBenTypeThreeMapId )
				abPath = "storymapaddition.seg/prefab/boss_ben_type_big_ui.prefab";
			else
			{
				// 正常展示云
				await ShowCloud().SuppressCancellationThrow();
				abPath = "storymapaddition.seg/prefab/boss_dai_ui.prefab";
			}
			// On cancel, a null result or destruction the method returns with _bossWidget still
			// null, which makes OnInitWidget skip DisplayBoss. The same threshold chain is
			// repeated below so the widget type matches the prefab chosen above.
			var (cancel, value) = await AppCore.Res.LoadAsync<GameObject>( abPath, Token, XPI.Res.ReleasePolicy.None ).AsUniTask().SuppressCancellationThrow();
			// 返回或空了或被释放了
			if( Destroyed || cancel || value == null || value.Result == null )
				return;
			// 实例化
			var go = UnityEngine.Object.Instantiate<GameObject>( value.Result, _view.transform );
			// 被释放了
			if( Destroyed )
				return;
			// 未显示
			go.SetActive(false);
			// 显示相应的widget
			if( _mapProxy.mapId < _configProxy.displayBenBenTypeOneMapId )
				_bossWidget = AddWidget<DisplayBossBenWidget>( go.transform );
			else if( _mapProxy.mapId < _configProxy.displayBenBenTypeTwoMapId )
				_bossWidget = AddWidget<DisplayBossBenSkyWidget>( go.transform );
			else if( _mapProxy.mapId < _configProxy.displayBenBenTypeThreeMapId )
				_bossWidget = AddWidget<DisplayBossBenBigWidget>( go.transform );
			else
				_bossWidget = AddWidget<DisplayBossDaiWidget>( go.transform );
		}

		// 展示boss
		private async void DisplayBoss()
		{
			// 正常展示boss
			await _bossWidget.Show(PlayEffectEndAnimation).SuppressCancellationThrow();
			// 非销毁时
			if( Destroyed )
				return;
			// 触发boss过关
			SendNotification( "storymapcmds_display_map_boss_finish" );
			// Stays true for the half-second wait and is cleared just before the UI moves back in.
			_mapProxy.isDisplayBoss = true;
			// 他是异步的，等待0.5秒后 -- 因为已经完全遮挡了110帧
			await UniTask.Delay( TimeSpan.FromSeconds(0.5), cancellationToken: Token ).SuppressCancellationThrow();
			// 非销毁时
			if( Destroyed )
				return;
			// 隐藏特效
			EffectManager.HideHolders(_view.Self_EffectHolder.name, _view.gameObject);		
			// 播放目前没有图标的结束动画
			SendNotification( "storymappathcmds_click_boss", true );
			// boss过关完成
			_mapProxy.isDisplayBoss = false;
			// 打开ui
			SendNotification( "storymapcmds_move_in_ui" );
			// 关闭界面
			AppCore.UI.Close( Main.UIs.WndStoryMapDisplayBoss );
		}

		private void PlayEffectEndAnimation()
		{
			// Passed as the callback to the widget's Show; expects the effect holder to have a
			// second child carrying an Animator with an end trigger.
			_view.Self_EffectHolder.transform.GetChild(1).GetComponent<Animator>().SetTrigger( "end" );
		}
	}
}
