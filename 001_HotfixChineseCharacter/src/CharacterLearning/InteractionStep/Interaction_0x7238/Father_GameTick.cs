/*
 * Runs a side-scrolling mini-game in which the mountain, houses, road texture and obstacle row
 * tween leftward-to-right past the father at moveSpeed units per second. InitLists and FindOutside
 * must run before Init, because Init reads MR and uses fatherCtrl and the house arrays. Init shows
 * a cursor progress bar and passes fatherCtrl.Init several callbacks: one starts all movement and
 * ties the bar to the obstacle position, one resumes play, one handles hits, plus Finish and
 * GameFinish. PauseGame and ContinueGame freeze and resume every moving part together. Finish lets
 * the current house leave, then slides the grass and last house into place and stops the road.
 */
using System;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7238
{
	public class Father_GameTick : GameTickBase
	{
		public MeshRenderer MR { get; private set; }
		public Transform Grass { get; private set; }
		public Transform Moutain { get; private set; }
		
		public Transform LastHouse { get; private set; }
		public Transform ObstacleTrans { get; private set; }
		public Camera UICam { get; private set; }
		private Material _matRoad;
		public HouseController_035[] headHouse;
		public Transform[] houses;
		public FatherController_035 fatherCtrl;
		private bool _isMove;
		private Sequence _houseMoveT;
		public float waittime = 7f;
		public float moveSpeed = 2.5f;
		private int _currentIndex;
		private ITimeHandler _guideInvoke;
		private ITimeHandler _continueInvoke;
		private ITimeHandler _finishInvoke;
		private IAudioPlaybackInfo _info;
		private CursorProgressBarProxy _cursorProgressBarProxy;

		protected Father_GameTick(Transform transform) : base(transform)
		{
		}

		public void InitLists(Interaction_0x7238_Widget widget, string character)
		{
			fatherCtrl=this.AddWidget<FatherController_035>(widget.Father.transform);
			fatherCtrl.FindOutside(widget.transform);
			fatherCtrl.InitWidget(widget, _audioHintManager, character);
			// The two head houses get different target x values, 10.6 and 6.2, which each reaches
			// from wherever it stands when its own Init runs.
			headHouse = new HouseController_035[2];
			headHouse[0]=this.AddWidget<HouseController_035>(widget.FatheadHouse0.transform);
			headHouse[0].SetX(10.6f);
			headHouse[1]=this.AddWidget<HouseController_035>(widget.FatheadHouse2.transform);
			headHouse[1].SetX(6.2f);
			// These two transforms take turns in HousesMove, selected by _currentIndex.
			houses = new Transform[2];
			houses[0] = widget.FatHouses2.transform;
			houses[1] = widget.FatHouses3.transform;
		}

		protected override void Initialize()
		{
			base.Initialize();
			// OnEnable shows the head houses and mountain again; OnDisable hides them.
			gameObject.HandleOnEnableEvent(OnEnable);
		}

		public override void Init(Action finishCallBack)
		{
			// MR comes from FindOutside. Scrolling this material's offset is what makes the road
			// appear to move.
			_matRoad = MR.materials[0];
			base.Init(finishCallBack);
			//修改进度条
			AppCore.Facade.SendNotification("characterlearningcmds_hide_character_progress_bar");
			AppCore.UI.Show(UIs.WndCursorProgressBar);
			AppCore.Facade.SendNotification("interactionstepcmds_init_cursor_progress_bar", 1, "z_0x7238.seg/ui/mark.png", null,false);
			
			//主角初始化
			fatherCtrl.Init(Finish,()=>
				{
					AppCore.Facade.SendNotification("interactionstepcmds_show_cursor_progress_bar");
					AppCore.Facade.SendNotification("interactionstepcmds_update_cursor_progress_bar_by_proxy");
					_cursorProgressBarProxy = AppCore.Facade.GetProxy<CursorProgressBarProxy>("CursorProgressBarProxy");
					// Each house records its start x in Init, so the travel time is computed from
					// its position at this moment.
					for (int i = 0; i < headHouse.Length; i++)
					{
						headHouse[i].Init(moveSpeed);
						headHouse[i].MoveToTarget();
					}
					
					//移动房子和山体路
					
					float startPos = Moutain.position.x;
					// The duration is distance divided by moveSpeed, which keeps the speed
					// constant. For example, from x 0 at speed 2.5 it takes 8.307/2.5 ≈ 3.32 s,
					// and the mountain is hidden when it arrives.
					Moutain.DOMoveX(8.307f, (8.307f - startPos) / moveSpeed).SetEase(Ease.Linear).SetLink(Moutain.gameObject).OnComplete(() =>
					{
						Moutain.gameObject.SetActive(false);
					});
					for (int i = 0; i < houses.Length; i++)
					{
						houses[i].localScale=Vector3.one;
					}
					HousesMove();

					
					//移动障碍物
					
					var obstacleStartPos = ObstacleTrans.position.x;
					// The progress value is (x+8)/84: x = -8 gives 0, x = 34 gives 0.5 and x = 76
					// gives 1. The tween goes on to x 100, so the value can pass 1.
					ObstacleTrans.DOMoveX(100f, (100f - obstacleStartPos) / moveSpeed).SetEase(Ease.Linear).SetLink(ObstacleTrans.gameObject).OnUpdate(() =>
					{
						_cursorProgressBarProxy.SetPercent((ObstacleTrans.position.x + 8) / 84);
					});
				}, () =>
				{
					ContinueGame();
					AppCore.Facade.SendNotification("guidecmds_hide_guide");
					_audioHintManager.StopHint();
					
				},
				GameFinish,HitCallBack
				);
			//计时引导
			Guidance();
		}

		private void Guidance()
		{
			// After waittime (7 s by default) the game pauses, guidance is shown and planeEvent is
			// turned on. The handle is kept so OnDispose can cancel it.
			_guideInvoke = RefSObject.Invoke(waittime,  () =>
			{
				PauseGame();
				fatherCtrl.Guidance();
				fatherCtrl.RegisterTvButton();
				fatherCtrl.planeEvent.enabled = true;
			});
		}

		private void PauseGame()
		{
			// Stopping the looping run sound is done by disposing its playback info, if one
			// exists.
			Audio.Sound.GetInfo("z_0x7238.seg/audio/sound/sfxcgxzba12502.ogg")?.Dispose();
			// The null check matters because PauseGame can run from the guidance timer or from
			// OnDisable before HousesMove has built the sequence.
			_houseMoveT?.Pause();
			_matRoad.DOPause();
			ObstacleTrans.DOPause();
			if (houses != null)
			{
				for (int i = 0; i < houses.Length; i++)
				{
					houses[i]?.DOPause();
				}
			}
		}

		private void ContinueGame()
		{
			_info?.Dispose();
			// The previous loop is disposed first, so only one looping run sound plays at a time.
			_info = Audio.Sound.Play("z_0x7238.seg/audio/sound/sfxcgxzba12502.ogg", true);
			_houseMoveT.Pause();
			_houseMoveT.PlayForward();
			_matRoad.DOPlayForward();
			ObstacleTrans.DOPlayForward();
			for (int i = 0; i < houses.Length; i++)
			{
				houses[i].DOPlayForward();
			}
			fatherCtrl.planeEvent.enabled=true;
		}
		
		private void HitCallBack()
		{
			PauseGame();
			// A hit freezes everything for 3.13 s and then resumes through ContinueGame. The
			// handle is kept for OnDispose.
			_continueInvoke = RefSObject.Invoke(3.13f, () =>
			{
				ContinueGame();
			});
		}

		private void Finish()
		{
			// Killing the cycle stops new houses from spawning. The DOMoveX of the house already
			// in flight is a separate tween and keeps going.
			_houseMoveT.Kill();
			float houseStart = houses[_currentIndex].position.x;
			// The delay is the time the current house needs to reach x 19.77. For example, a house
			// at 4.77 with speed 2.5 needs 6 s.
			_finishInvoke = RefSObject.Invoke((19.77f - houseStart) / moveSpeed, () =>
			{
				//水平道路的停止
				var shortTime = 6.25f / moveSpeed;
				Grass.DOMoveX(6.84f, shortTime).SetEase(Ease.Linear).SetLink(Grass.gameObject);
				
				//房子滑动的停止
				LastHouse.DOMoveX(-0.2f,shortTime).SetEase(Ease.Linear).SetLink(LastHouse.gameObject).OnComplete(() =>
				{
					//房子位置 -0.2   前车一半位置
					_matRoad.DOKill();
				});
				// Reassigning _finishInvoke means OnDispose cancels this inner timer rather than
				// the outer one, which has already fired.
				_finishInvoke = RefSObject.Invoke(shortTime, () =>
				{
					AppCore.Facade.SendNotification("interactionstepcmds_hide_cursor_progress_bar");
					AppCore.Facade.SendNotification("characterlearningcmds_show_character_progress_bar");
					PauseGame();
				});
				fatherCtrl.MoveToCenter(shortTime);
			});
		}

		private void HousesMove()
		{
			
			//马路滑动
			_matRoad.DOOffset(new Vector2(-1f, 0), 7.84f / moveSpeed).SetEase(Ease.Linear).SetLoops(-1).SetLink(gameObject);
			Sequence sequence = DOTween.Sequence().SetLink(houses[_currentIndex].gameObject);
			sequence.AppendCallback(() =>
			{
				// Each pass resets the chosen house to its start local position and tilt, then
				// sends it to world x 27.7 over 27.7/moveSpeed (11.08 s at 2.5).
				houses[_currentIndex].localPosition=new Vector3(0,0.33f,0.02f);
				houses[_currentIndex].localEulerAngles=new Vector3(10,0,0);
				houses[_currentIndex].DOMoveX(27.7f, 27.7f / moveSpeed).SetEase(Ease.Linear).SetAutoKill().SetLink(houses[_currentIndex].gameObject);
			});
			// The next house starts after 70% of that travel time (about 7.76 s at 2.5), so both
			// houses are on screen for a while.
			sequence.AppendInterval(27.7f / moveSpeed*0.7f);//保证房子下一帧的时候已经离开了
			sequence.AppendCallback((() =>
			{
				// Switches between houses 0 and 1.
				_currentIndex = (_currentIndex+1) % 2;
			}));
			// The sequence loops forever and is not auto-killed, so it can be paused and played
			// forward again until Finish kills it.
			sequence.SetLoops(-1).SetAutoKill(false);
			_houseMoveT=sequence;
		}

		private void OnEnable()
		{
			for (var i = 0; i < headHouse.Length; i++)
			{
				headHouse[i].gameObject.SetActive(true);
			}
			Moutain.gameObject.SetActive(true);
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			// Freezes the tweens, stops and hides the head houses, and kills and hides the
			// mountain.
			PauseGame();
			for (var i = 0; i < headHouse.Length; i++)
			{
				headHouse[i].StopMove();
				if (headHouse[i].gameObject!=null)
				{
					headHouse[i].gameObject.SetActive(false);
				}
			}
			Moutain?.DOKill();
			if (Moutain != null && Moutain.gameObject != null)
			{
				Moutain.gameObject.SetActive(false);
			}
		}

		protected override void OnDispose()
		{
			base.OnDispose();
			_info?.Dispose();
			// Cancels every pending timer so none fires after disposal.
			if (_finishInvoke!=null)
			{
				ChineseCharacterUtility.CancelInvoke(_finishInvoke);
			}
			if (_guideInvoke!=null)
			{
				ChineseCharacterUtility.CancelInvoke(_guideInvoke);
			}
			if (_continueInvoke!=null)
			{
				ChineseCharacterUtility.CancelInvoke(_continueInvoke);
			}

			if (Grass != null)
			{
				Grass.localScale=Vector3.zero;
			}
			// Closes the cursor progress bar window that Init opened.
			AppCore.UI.Close(UIs.WndCursorProgressBar);
		}

		protected override void InitFinder()
		{
			base.InitFinder();
			// These objects are found under this widget's own transform; FindOutside searches an
			// outside parent instead.
			LastHouse = BaseView.FindObject("LastHouse", transform).transform;
			ObstacleTrans = BaseView.FindObject("障碍物", transform).transform;
		}

		public void FindOutside(Transform outParent)
		{
			MR = BaseView.FindObject("PageItems/新汉字-新字教学-第25课场景-汉字爸-路面01", outParent).GetComponent<MeshRenderer>();
			Grass = BaseView.FindObject("PageItems/草地", outParent).transform;
			Moutain = BaseView.FindObject("PageItems/新汉字-新字教学-第25课场景-汉字爸-山", outParent).transform;
		}
	}
}
