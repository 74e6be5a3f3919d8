/*
 * Runs the vehicle showcase that ends the DIY workshop. On registration it looks up its proxies
 * and starts loading the display prefab asynchronously. When a display-area enter notice arrives,
 * it instantiates the prefab and moves the car shell into it. It also moves the eye animator into
 * the prefab and binds it to the timeline, then plays the timeline with sound and schedules two
 * area coroutines. If loading hasn't finished, _isNeedShow makes the loader show the display once
 * it has. A skip notice moves the timeline forward; when the timeline stops, OnStop restores the
 * scene and switches the game to the map, while a back notice restores it without changing state.
 */
namespace Hotfix.VehicleWorld
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using Cinemachine;
	using DG.Tweening;
	using ILRuntime.Redstone;
	using UnityEngine.UI;
	using UnityEngine.Playables;
	using UnityEngine;
	using static XPI.Aud;
	using static XPI.Res;

	/// <summary>
	/// diy展示区
	/// </summary>
		public class DIYDisplayBlock : BlockMediator
	{
		
		public new const string NAME = "DIYDisplayBlock";

		/// <summary>
		/// Cast from ViewComponent in OnRegistered. Nearly every step dereferences it, so the view
		/// must be a DIYDisplayAreaWidget.
		/// </summary>
		private DIYDisplayAreaWidget _widget;

		/// <summary>
		/// Comes from args[2] of the enter notice and supplies the shell, the tool and the body
		/// offset used while building the show.
		/// </summary>
		private DIYVehicleEntityWidget _vehicleEntityWidget;

		private GameObject _displayPre;

		/// <summary>
		/// Holds the animator's parent before it is moved into the prefab, so OnStop and ForceBack
		/// can put it back.
		/// </summary>
		private Transform _oriAnimParent;

		private Transform _animTrans;

		private PlayableDirector _director;

		/// <summary>
		/// 等待输入
		/// </summary>
		private List<ILRuntime.Redstone.ILRSCoroutine.CoroutineID> _coroutineID;

		/// <summary>
		/// Stays null until the await in PreLoadDisPlayPart completes.
		/// </summary>
		private IRes<GameObject> _res;

		private IAudioPlaybackInfo _soundInfo;

		private ResManagerProxy _resProxy;

		private EventStatisticsProxy _eventStatisticsProxy;

		/// <summary>
		/// Delayed-sound sequence started by a skip. It is killed before a new one is made and when
		/// the mediator is removed.
		/// </summary>
		private Tween _soundDelayT;
		
		//防止展示动画资源加载还未完成就先被预加载了
		private bool _isNeedShow;

		public DIYDisplayBlock() : base("DIYDisplayBlock", null)
		{
		}

		public override List<PureMVC.Interfaces.IProxy> RegisterProxies()
		{
			return null;
		}

		public override Dictionary<string, System.Type> RegisterCommandTypes()
		{
			return null;
		}

		public override List<string> ListenNotices()
		{
			List<string> temp = new List<string>();
			temp.Add("diyworkshopcmds_enter_area");
			temp.Add("diyworkshopcmds_exist_area");
			temp.Add("diyworkshopcmds_skip_display_part");
			temp.Add("diyworkshopcmds_diy_back");
			return temp;
		}

		public override void HandleNotices(string name, object[] args)
		{
			switch (name)
			{
				case "diyworkshopcmds_enter_area":
					// args[0] must be a WorkshopArea, or the unboxing cast throws. Only the
					// display area acts, and it needs args[2] to be a DIYVehicleEntityWidget.
					DIYWorkshopProxy.WorkshopArea workshopArea = (DIYWorkshopProxy.WorkshopArea) args[0];
					switch (workshopArea)
					{
						case DIYWorkshopProxy.WorkshopArea.展示区:
							_vehicleEntityWidget = args[2] as DIYVehicleEntityWidget;
							EnterDisplayArea();
							// The statistic is sent even when the show is deferred because the
							// prefab hasn't loaded.
							_eventStatisticsProxy.SendCollectEnterDisplay();
							break;
					}
					
					break;
				case "diyworkshopcmds_exist_area":
					DIYWorkshopProxy.WorkshopArea workshopArea2 = (DIYWorkshopProxy.WorkshopArea) args[0];
					break;
				case "diyworkshopcmds_diy_back":
					ForceBack();
					break;
				case "diyworkshopcmds_skip_display_part":
					SkipDisPlayPart();
					break;
			}
		}

		public override void OnRemove()
		{
			base.OnRemove();
			// Cancels the pending area coroutines so they can't fire after removal. This is
			// skipped when there is no current scene.
			if (_coroutineID != null && _coroutineID.Count > 0)
			{
				if (SGlobal.CurrentScene != null)
				{
					for (int i = 0; i < _coroutineID.Count; i++)
					{
						SGlobal.CurrentScene.GetOrCreateArea("DIYWorkShopArea").Coroutine.Remove(_coroutineID[i]);
					}
				}
			}
		}

		/// <summary>
		/// 跳过展示动画
		/// </summary>
		private void SkipDisPlayPart()
		{
			_eventStatisticsProxy.SendCollectSkipCarDisplay();
			
			// Cancels both timers so the delayed voice and skip button don't fire after the skip.
			// The IDs stay in the list.
			if (_coroutineID != null && _coroutineID.Count > 0)
			{
				for (int i = 0; i < _coroutineID.Count; i++)
				{
					SGlobal.CurrentScene.GetOrCreateArea("DIYWorkShopArea").Coroutine.Remove(_coroutineID[i]);
				}
			}
			//相机音效
			Audio.Sound.Play("vehicleworld/audio/sound/common/sfxs6900006.ogg",false);
			
			// Pauses before moving the playhead and resumes only after the replacement voice and
			// sound are queued.
			_director.Pause();
			//跳转到展示的合体时间点
			_director.time = 14;
			
			//终止 wait input 的音效
			_soundInfo?.Stop();
			//继续播放diy展示三（请选择盒子放到车的后面吧）的语音
			Audio.Voice.Play("$voice/vs6902027.ogg", false);
			_soundDelayT?.Kill();
			_soundDelayT = DOTween.Sequence()
				.AppendInterval(0.3f)
				.AppendCallback(() =>
				{
					Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903048.ogg", new PlayOptions
					{
						CrossScene = true
					});
				});
			_director.Resume();
			// The camera object stays active but rendering and the listener stay off until OnStop
			// or ForceBack turn them back on.
			_widget.MainCamera.gameObject.SetActive(true);
			_widget.MainCamera.enabled = false;
			_widget.MainCamera.GetComponent<AudioListener>().enabled = false;
		}

		private void MoveUIUp()
		{
			_widget.MainCamera.gameObject.SetActive(true);
			_widget.MainCamera.enabled = false;
			_widget.MainCamera.GetComponent<AudioListener>().enabled = false;
			SendNotification("diyworkshopcmds_show_confirm_btn",false);
		}

		private IEnumerator WaitInputCor()
		{
			// Measured from when the coroutine was added in ShowDisPlayPart. Skipping removes it
			// before it can fire.
			yield return Coro.Wait(14f); 
			//播放语音(请选择盒子放到车的后面吧)
			Audio.Voice.Play("$voice/vs6902027.ogg", false);
			_soundDelayT?.Kill();
			DOTween.Sequence()
				.AppendInterval(0.3f)
				.AppendCallback(() =>
				{
					Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903048.ogg", new PlayOptions
					{
						CrossScene = true
					});
				});
			//UI上移
			MoveUIUp();
		}

		private IEnumerator WaitDownBtn()
		{
			yield return Coro.Wait(1f);
			SendNotification("diyworkshopcmds_show_skip_btn");
		}

		/// <summary>
		/// 进入展示区域
		/// </summary>
		private void EnterDisplayArea()
		{
			// The workshop is torn down and the gold bar hidden before the display is built;
			// ChangeGameState shows the bar again.
			SendNotification("diyworkshopcmds_destroy_whole_workshop");
			SendNotification("appcmd_hide_gold_bar");
			//加载展示动画
			_coroutineID = new List<ILRuntime.Redstone.ILRSCoroutine.CoroutineID>();
			ShowDisPlayPart();

		}

		private void ShowDisPlayPart()
		{
			// All three conditions are required. Otherwise the call is remembered in _isNeedShow
			// and repeated by PreLoadDisPlayPart after loading.
			if (_res != null && _res.IsLoaded &&!Destroyed)
			{
				Transform shellTrans = _widget.CarParentTrans.transform;
				_displayPre = GameObject.Instantiate(_res.Result, _widget.transform);
				_widget.MainCamera.gameObject.SetActive(false);
				//展示区的车上面的mesh 父节点先设置为展示动画上
				shellTrans.SetParent(_displayPre.transform);

				//眼睛动画组件状态控制
				Animator animator = shellTrans.GetChild(0).GetChild(4).GetChild(0).gameObject.GetComponent<Animator>();
				if (null == animator)
				{
					animator = shellTrans.GetChild(0).GetChild(4).GetChild(0).gameObject
						.AddComponent<Animator>();
				}

				if (!animator.enabled)
				{
					animator.enabled = true;
				}
			
				_animTrans = animator.transform;
				_oriAnimParent = _animTrans.parent;
				// SetParent keeps world pose by default, so the pose given while under child 7
				// carries over when it moves under child 12.
				_animTrans.SetParent(_displayPre.transform.GetChild(7));
				_animTrans.Reset();
				_animTrans.SetParent(_displayPre.transform.GetChild(12));
			
				// Child 12 is raised by the vehicle's body offset; child 7 is hidden after use.
				_displayPre.transform.GetChild(12).position += new Vector3(0,_vehicleEntityWidget.bodyOffset,0);
			
				_displayPre.transform.GetChild(7).gameObject.SetActive(false);
				
				// The tool is moved to the shell's front or top mount according to its current
				// parent's name. If the name has neither, it keeps its parent but is still Reset.
				if (_vehicleEntityWidget.tool != null)
				{
					if (_vehicleEntityWidget.tool.transform.parent.name.Contains("Front"))
					{
						_vehicleEntityWidget.tool.transform.SetParent(_vehicleEntityWidget.shell.ToolParent_Front.transform);
					}
					else if(_vehicleEntityWidget.tool.transform.parent.name.Contains("Top"))
					{
						_vehicleEntityWidget.tool.transform.SetParent(_vehicleEntityWidget.shell.ToolParent_Top.transform);
					}
					_vehicleEntityWidget.tool.transform.Reset();
				}
			
				// The outputs are listed to index them. The asset needs at least 28 outputs for
				// the binding to succeed.
				_director = _displayPre.transform.GetChild(10).GetComponent<PlayableDirector>();
				var output = _director.playableAsset.outputs.ToList();
				_director.SetGenericBinding(output[27].sourceObject, animator);
				_director.enabled = true;
				// OnStop unsubscribes itself and ForceBack unsubscribes too, so the handler never
				// runs after a back.
				_director.stopped += OnStop;
				_vehicleEntityWidget.shell.SetShowEye(true);
				//开始展示动画
				_director.Play();
				//播放Audio
				_soundInfo = Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903047.ogg", false);
				//启动一个等待输入的协程
				var area = SGlobal.CurrentScene.GetArea("DIYWorkShopArea");
				// Both coroutines run on the DIYWorkShopArea area. Their IDs are kept so skip and
				// removal can cancel them.
				_coroutineID.Add(area.Coroutine.Add(area,WaitInputCor()));
				_coroutineID.Add(area.Coroutine.Add(area,WaitDownBtn()));
			}
			else
			{
				_isNeedShow = true;
				XPI.Log.Error("资源未加载完毕:");
				if (_res == null)
				{
					XPI.Log.Info("res为空");
				}else if (!_res.IsLoaded)
				{
					XPI.Log.Info("未加载完毕");
				}else if (Destroyed)
				{
					XPI.Log.Info("destroyed");
				}
			}
		}

		/// <summary>
		/// An async void started from OnRegistered, so no caller awaits it. If the enter notice
		/// arrived first, the deferred show runs now.
		/// </summary>
		private async void PreLoadDisPlayPart()
		{
			_res = await _resProxy.diyResManager.LoadAsync<GameObject>("vehicleworld/prefab/diyworkshop/display/展示prefab.prefab", releasePolicy: XPI.Res.ReleasePolicy.ManagerCollect);
			if (_isNeedShow)
			{
				ShowDisPlayPart();
			}
		}

		/// <summary>
		/// Runs when the timeline stops. It unsubscribes first, restores the animator and main
		/// camera, and destroys the display instance, including whatever was reparented into it,
		/// before handing off to the map.
		/// </summary>
		private void OnStop(PlayableDirector director)
		{
			_director.stopped -= OnStop;
			_animTrans.SetParent(_oriAnimParent);
			_animTrans.Reset();
			//打开渲染 与翻转计时器

			_widget.MainCamera.enabled = true;
			_widget.MainCamera.GetComponent<AudioListener>().enabled = true;
				
			//销毁展示区
			GameObject.Destroy(_displayPre);
			ChangeGameState();
		}

		/// <summary>
		/// Commits the workshop's current DIY vehicle to GameProxy and broadcasts it. It then shows
		/// the gold bar again and switches to the Map state.
		/// </summary>
		private void ChangeGameState()
		{
			GameProxy gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
			DIYWorkshopProxy workshopProxy = AppCore.Facade.GetProxy<DIYWorkshopProxy>("DIYWorkshopProxy");
			gameProxy.SetCurrentVehicleData(workshopProxy.CurrentDiyVehicle);
			SendNotification("appcmd_update_current_vehicle",_vehicleEntityWidget);
			SendNotification("appcmd_show_gold_bar");
			gameProxy.SetGameState(GameProxy.GameSate.Map);
			workshopProxy.isUpdateVehicleData = false;
		}
		
		/// <summary>
		/// Undoes the show without changing game state. The null checks cover a back that arrives
		/// before the show was ever built.
		/// </summary>
		private void ForceBack()
		{
			if (null != _director)
			{
				_director.stopped -= OnStop;
			}

			//释放对象
			if (null != _animTrans)
			{
				_animTrans.SetParent(_oriAnimParent);
				_animTrans.Reset();
			}
			_soundInfo?.Stop();

			if (!_widget.MainCamera.gameObject.activeSelf)
			{
				_widget.MainCamera.gameObject.SetActive(true);
			}
			_widget.MainCamera.enabled = true;
			_widget.MainCamera.GetComponent<AudioListener>().enabled = true;

			GameObject.Destroy(_displayPre);
		}
		
		/// <summary>
		/// ViewComponent must already be set when registration runs, since _widget is read from it
		/// here.
		/// </summary>
		protected override void OnRegistered()
		{
			_resProxy = AppCore.Facade.GetProxy<ResManagerProxy>("ResManagerProxy");
			_eventStatisticsProxy = AppCore.Facade.GetProxy<EventStatisticsProxy>("EventStatisticsProxy");
			_widget = ViewComponent as DIYDisplayAreaWidget;
			//预加载展示区动画资源
			PreLoadDisPlayPart();

		}
		
		protected override void OnRemoved()
		{
			_soundDelayT?.Kill();
		}
	}
}
