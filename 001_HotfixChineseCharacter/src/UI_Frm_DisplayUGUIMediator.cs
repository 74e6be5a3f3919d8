/*
 * Plays the start video through an AVPro MediaPlayer shown on a DisplayUGUI. OnInitWidget starts a
 * 3-second watchdog, creates the player with auto open and auto start off, and opens the clip.
 * From then on, media events drive the rest. Started reveals the picture, plays the clip and arms
 * an overrun check, while Error and FinishedPlaying end the sequence. Skip, end, watchdog and
 * overrun all go through SkipOnClick or PlayEnd. These share _isSkip and _isPlayEnd, so only the
 * first of them posts LOAD_NEXT_SCENE.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class UI_Frm_DisplayUGUIMediator : ViewMediator
    {
        public const string NAME = "UI_Frm_DisplayUGUIMediator";
        private readonly UI_Frm_DisplayUGUIView _view;
        private bool _isSkip;
        private bool _isPlayEnd;
        private MediaPlayer _mediaPlayer;
        private bool _isStart;
        /// <summary>
        /// Pending resume timer created by OnApplicationPause. It is removed on the next pause and
        /// in OnRemoved.
        /// </summary>
        private ITimeHandler _timeHandler;

        public UI_Frm_DisplayUGUIMediator(object viewComponent)
            : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_DisplayUGUIView;
        }

        public override List<string> ListenNotices()
        {
            List<string> notices = new List<string>();
            notices.Add(AppCmd.SKIP);
            notices.Add(AppCmd.APPLICATION_PAUSE);
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case AppCmd.SKIP:
                    SkipOnClick();
                    break;

                case AppCmd.APPLICATION_PAUSE:
                    OnApplicationPause((bool)args[0]);
                    break;
            }
        }

        public override void OnInitData()
        {
            // Transparent until the Started event sets it white, so the image stays hidden until
            // playback begins.
            _view.DisplayUGUI_DisplayUGUI.color = Color.clear;
        }

        public override void OnInitWidget()
        {
            PlayVideoCheck();

            _mediaPlayer = new GameObject("MediaPlayer").AddComponent<MediaPlayer>();
            _view.DisplayUGUI_DisplayUGUI.Player = _mediaPlayer;
            // With both flags off, loading goes only through the AppCore.OpenMedia call below.
            _mediaPlayer.AutoOpen = false;
            _mediaPlayer.AutoStart = false;
            _mediaPlayer.Events.AddListener(HandeEvent);
            if (AppCore.OpenMedia(_mediaPlayer, R.Main.startvideo_seg.video.freestartvideo_mp4, true))
            {
            }
            else
            {
                // Open failed, so RES_LOAD_FAIL is posted. _isStart stays false, so the watchdog
                // still ends the sequence after about 3 seconds unless a skip comes first.
                AppCore.Facade.SendNotification(AppCmd.RES_LOAD_FAIL, "startvideo", true);
            }
        }

        async void PlayVideoCheck()
        {
            //保底兼容3秒不卡
            float time = 0;
            while (!Destroyed)
            {
                bool isCancel = await UniTask.DelaySeconds(0.2f, false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
                if (Destroyed) break;
                // _isStart, set by Started, satisfies this watchdog. A skip or end stops it
                // without reporting.
                if (isCancel || _isPlayEnd || this._isSkip || this._isStart) break;
                time += 0.2f;
                if (time >= 3)
                {
                    PlayEnd((int)SharjahEventProxy.FinishInfo.异常3s);
                    break;
                }
            }
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
            if (_timeHandler != null)
            {
                SGlobal.CurrentScene.Time.Remove(_timeHandler);
            }
        }

        void HandeEvent(MediaPlayer mp, MediaPlayerEvent.EventType eventType, ErrorCode code)
        {
            switch (eventType)
            {
                case MediaPlayerEvent.EventType.Started:
                    _isStart = true;
                    mp.Play();
                    _view.DisplayUGUI_DisplayUGUI.color = Color.white;
                    // The duration is treated as seconds. For example, a 20-second clip gets its
                    // overrun check at 23 seconds.
                    CheckVideoOverTime((float)mp.Info.GetDuration());
                    break;

                case MediaPlayerEvent.EventType.Error:
                {
                    Log.Info("视频播放错误:" + code.ToString(), Color.magenta);
                    PlayEnd((int)SharjahEventProxy.FinishInfo.暂未播放视频或完结);
                    break;
                }

                case MediaPlayerEvent.EventType.FirstFrameReady:
                    break;
                case MediaPlayerEvent.EventType.FinishedPlaying:
                    PlayEnd((int)SharjahEventProxy.FinishInfo.暂未播放视频或完结);
                    break;

                case MediaPlayerEvent.EventType.Stalled:
                    break;
            }
        }

        async void CheckVideoOverTime(float time)
        {
            // Waits the duration plus 3 s, then forces a skip unless the mediator is gone. If the
            // clip has already finished, the flag check in SkipOnClick turns this into a no-op.
            bool isCancel = await UniTask.DelaySeconds(time + 3.0f, false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
            if (Destroyed) return;
            XPI.Log.Info("视频播放超时 检测", Color.yellow);
            SkipOnClick();
        }

        void OnApplicationPause(bool isPause)
        {
            Log.Info("bblog 暂停 " + isPause + " - " + _mediaPlayer.Control.IsPaused());
            // Pause handling applies only on iOS, and only while a started clip is still running.
            if (!XPI.Sys.Info.IsIOSPlatform) return;
            if (_mediaPlayer == null || _isSkip || !_isStart || _isPlayEnd) return;
            if (isPause)
            {
                _mediaPlayer.Pause();
                if (_timeHandler != null)
                {
                    SGlobal.CurrentScene.Time.Remove(_timeHandler);
                }
            }
            else
            {
                // Resume is delayed by 0.1 s through the current scene's timer. The handle is kept
                // so that a new pause or OnRemoved can cancel it.
                _timeHandler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () => _mediaPlayer.Play(), 0.1f, true);
            }
        }

        void SkipOnClick()
        {
            // Shares its guard with PlayEnd, so whichever of skip or end arrives first sends
            // LOAD_NEXT_SCENE. The overrun check also ends up here.
            if (_isSkip || _isPlayEnd) return;
            _isSkip = true;
            _mediaPlayer.Stop();
            SendNotification(StartVideoCmds.LOAD_NEXT_SCENE, 1);
        }

        void PlayEnd(int state)
        {
            // A skip or an earlier end has already sent the notice, so a later end event is dropped.
            if (_isSkip || _isPlayEnd) return;
            _isPlayEnd = true;
            SendNotification(StartVideoCmds.LOAD_NEXT_SCENE, state);
        }
    }
}
