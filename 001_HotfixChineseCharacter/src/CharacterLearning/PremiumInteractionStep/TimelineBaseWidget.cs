/*
 * Runs one story timeline for a premium lesson step and hands control on afterwards. Init reads
 * the timeline's duration and audio tracks, then parks the director at time 0 one frame later
 * unless playback has already begun. StartTimelineOrInteraction plays it and schedules one of two
 * endings: the write-panel transition, if SetInitParameter supplied both times, or Finish after
 * the full duration. Finish and ForceFinish report the story result and send the completion
 * notification only when no write panel follows. Otherwise ForceFinish opens the panel at once.
 * Pause and UnPause save the director time and track which audio sources were playing.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using System.Collections.Generic;



namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep
{
    public class TimelineBaseWidget : TimelineAndInteractionBaseWidget
    {
        protected PlayableDirector _director;
        /// <summary>
        /// Timeline length in seconds, taken from TimelineAsset.duration; it is also the delay
        /// before Finish when no write panel follows.
        /// </summary>
        protected float _directorLength;
        /// <summary>
        /// Director time saved by Pause; a value of 0 makes UnPause do nothing.
        /// </summary>
        protected double _playTime;
        /// <summary>
        /// True only after SetInitParameter receives two positive times; it selects the write-panel
        /// path in StartPlay, Finish and ForceFinish.
        /// </summary>
        protected bool _isNextWrite;
        protected float _changePenTime;
        protected float _showWritePanelTime;
        protected List<AudioTrack> _audioTracks;
        /// <summary>
        /// Audio sources that Pause stopped, so UnPause restarts exactly those.
        /// </summary>
        protected List<AudioSource> _curPlayAudioSources;
        /// <summary>
        /// Set by StartPlay; WaitToStop reads it so the deferred pause does not stop a timeline
        /// that has already been started.
        /// </summary>
        protected bool _isPlay;
        /// <summary>
        /// Set by ForceFinish on the write-panel path; once true, Pause and UnPause return
        /// immediately.
        /// </summary>
        protected bool _isForceOpenWrite;
        
        protected ITimeHandler _startShowHandler;
        
        protected ITimeHandler _finishHandler;

        protected PremiumInteractionStepProxy StepProxy
        {
            get
            {
                // Resolved from the facade by its registered name on every access rather than
                // cached.
                return AppCore.Facade.GetProxy<PremiumInteractionStepProxy>("PremiumInteractionProxy");
            }
        }

        protected override void Init()
        {
            AppCore.Facade.SendNotification("scenecameracmds_disable_main_camera");
            base.Init();
            // The director is expected on the widget's second child (index 1).
            _director = transform.GetChild(1).GetComponent<PlayableDirector>();
            if (_director != null)
            {
                if (_director.playableAsset is TimelineAsset asset)
                {
                    _directorLength = (float)asset.duration;
                    XPI.Log.Info($"{transform.name}: Length={_directorLength}", Color.cyan);
                    // Not awaited, so the audio track collection below runs before the deferred
                    // pause.
                    WaitToStop();
                    _audioTracks = new List<AudioTrack>();
                    foreach (TrackAsset track in asset.GetOutputTracks())
                    {
                        if (track is AudioTrack audioTrack)
                        {
                            _audioTracks.Add(audioTrack);
                        }
                    }
                    _curPlayAudioSources = new List<AudioSource>();
                }
            }
            _isNextWrite = false;
        }
        
        private async void WaitToStop()
        {
            await UniTask.DelayFrame(1).SuppressCancellationThrow();

            // Time is reset to 0 even when playback has already started, so a timeline begun in
            // the same frame restarts from its beginning.
            _director.time = 0;
            if (IsDisposed)
            {
                return;
            }

            if (!_isPlay)
            {
                _director.Pause();
            }
        }

        /// <summary>
        /// Example: SetInitParameter(5, 8) shows the panel 5 s into playback with 3 s of writing
        /// time. If either value is 0 or negative, nothing changes, and with the -1 defaults the
        /// timeline simply ends with Finish.
        /// </summary>
        public void SetInitParameter(float showWritePanelTime = -1, float changePenTime = -1)
        {
            if (showWritePanelTime <= 0 || changePenTime <= 0 )
            {
                return;
            }
            
            _showWritePanelTime = showWritePanelTime;
            _changePenTime = changePenTime;
            
            
            _isNextWrite = true;
        }

        public override void StartTimelineOrInteraction(bool isSkip = false)
        {
            base.StartTimelineOrInteraction(isSkip);
            
            StartPlay();
        }

        private void StartPlay()
        {
            _isPlay = true;
            _director.Play();

            if (_isNextWrite)
            {
                // The handler is kept so CommonFinish can cancel it; the _isFinish check skips the
                // panel if the step has already finished before the delay runs out.
                _startShowHandler = RefSObject.Invoke(() => 
                {
                    if (_isFinish == false)
                    {
                        ShowWritePanel(_isForceOpenWrite);
                    }
                    
                }, _showWritePanelTime);
            }
            else
            {
                _finishHandler = RefSObject.Invoke(Finish, _directorLength);
            }
        }

        private void ShowWritePanel(bool isForceOpen = false)
        {
            // Writing time is the gap between the two moments, floored at 0: showWritePanelTime 5
            // and changePenTime 8 give 3, while 8 and 5 give 0.
            float timeToWrite = _changePenTime - _showWritePanelTime > 0 ? _changePenTime - _showWritePanelTime : 0;

            if (isForceOpen)
            {
                DravedexEventProxy.SendLearnStoryOver(PremiumProxy.CurLessonIndex,$"剧情{StepProxy.storyNum:D2}", SharjahEventProxy.FinishInfo.跳过);
            }
            else
            {
                DravedexEventProxy.SendLearnStoryOver(PremiumProxy.CurLessonIndex,$"剧情{StepProxy.storyNum:D2}", SharjahEventProxy.FinishInfo.完成);
            }
            AppCore.Facade.SendNotification("premiuminteractionbasecmds_next_to_write_panel",timeToWrite,isForceOpen);
            // A forced open hides the timeline at once. A normal open lets the timeline play out
            // its remaining time first, e.g. length 12 and show time 5 hide it after 7 s.
            if (isForceOpen)
            {
                HideTimeline();
            }
            else
            {
                RefSObject.Invoke(HideTimeline, _directorLength - _showWritePanelTime);
            }
        }

        private void HideTimeline()
        {
            if (_director != null)
            {
                _director.Stop();
            }

            // Deactivating the widget's own object hides the whole timeline presentation, not just
            // the director.
            gameObject.SetActive(false);
        }

        protected override void CommonFinish()
        {
            //保险关一下特效相机，放在销毁
            Transform vfxCam = _director.transform.Find("书本通用投影");
            // If the projection object exists, its display quad is hidden and its texture cleared,
            // and its camera is disabled and detached from the render texture; this assumes both
            // the Quad and Camera children exist.
            if (vfxCam != null)
            {
                Component vfxCamTip = vfxCam.Find("Quad");
                vfxCamTip.gameObject.SetActive(false);
                vfxCamTip.GetComponent<Renderer>().material.SetTexture("_MainTex",null);
                Component vfxCamCamera = vfxCam.Find("Camera");
                vfxCamCamera.gameObject.SetActive(false);
                vfxCamCamera.GetComponent<Camera>().targetTexture = null;
            }




            base.CommonFinish();
            // Pending show-panel and finish callbacks are cancelled so none fires after the step
            // has ended.
            if (_startShowHandler != null)
            {
                ChineseCharacterUtility.CancelInvoke(_startShowHandler);
            }

            if (_finishHandler != null)
            {
                ChineseCharacterUtility.CancelInvoke(_finishHandler);
            }
        }
        
        public override void Finish()
        {
            if(_director != null)
            {
                _director.Stop();
            }
            base.Finish();
            
            // On the write-panel path the result was already reported in ShowWritePanel, so it is
            // reported here only when no panel follows.
            if (_isNextWrite == false)
            {
                DravedexEventProxy.SendLearnStoryOver(PremiumProxy.CurLessonIndex,$"剧情{StepProxy.storyNum:D2}", SharjahEventProxy.FinishInfo.完成);
                AppCore.Facade.SendNotification("premiuminteractionbasecmds_interaction_or_timeline_complete",false);
            }
        }

        public override void ForceFinish()
        {
            if (_director != null)
            {
                // Pauses rather than stops, so the current frame stays visible until the write
                // panel hides the timeline.
                _director.Pause();
            }
            
            base.ForceFinish();
            
            if (_isNextWrite == false)
            {
                DravedexEventProxy.SendLearnStoryOver(PremiumProxy.CurLessonIndex,$"剧情{StepProxy.storyNum:D2}", SharjahEventProxy.FinishInfo.跳过);
                AppCore.Facade.SendNotification("premiuminteractionbasecmds_interaction_or_timeline_complete",true);
                return;
            }
            
            // Setting this before ShowWritePanel makes it report a skip and hide the timeline
            // immediately; it also turns Pause and UnPause into no-ops from now on.
            _isForceOpenWrite = true;
                         
            ShowWritePanel(_isForceOpenWrite);
        }

        public void Pause()
        {
            if (_isForceOpenWrite)
            {
                return;
            }
            // 获取Timeline的当前播放时间
            _playTime = _director.time;
            for (int i = 0; i < _audioTracks.Count; i++)
            {
                // Only sources bound to an audio track and playing at this moment are paused and
                // remembered.
                if (_director.GetGenericBinding(_audioTracks[i]) is AudioSource source && source.isPlaying)
                {
                    XPI.Log.Info($"暂停{i}====AudioTrack: {_audioTracks[i].name}" + "AudioSource.name: " + source.gameObject.name);
                    source.Pause();
                    _curPlayAudioSources.Add(source);
                }
            }
            _director.Pause();
            XPI.Log.Info($"==========TimeLine:{this.transform.name}暂停=========={_playTime}=={_director.initialTime}",Color.cyan);
        }

        public void UnPause()
        {
            // A saved time of 0 is treated as never paused, so a timeline paused exactly at its
            // start is not resumed here.
            if (_playTime == 0|| _isForceOpenWrite)
            {
                return;
            }

            // The saved time is restored before Resume, so playback continues from where Pause
            // left it.
            _director.time = _playTime;
            _director.Resume();
            for (int i = 0; i < _curPlayAudioSources.Count; i++)
            {
                _curPlayAudioSources[i].Play();
                XPI.Log.Info($"继续{i}=====AudioSource:{_curPlayAudioSources[i].name} ");
            }
            // Cleared so the next Pause records a fresh set of sources.
            _curPlayAudioSources.Clear();

            XPI.Log.Info($"==========TimeLine:{this.transform.name}继续======{_director.time}===={_playTime}=={_director.initialTime}",Color.cyan);
        }

        protected TimelineBaseWidget(Transform transform):base(transform)
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
