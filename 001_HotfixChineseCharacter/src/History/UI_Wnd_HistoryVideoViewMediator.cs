/*
 * Plays the history story videos in a hotfix window through a player widget, and keeps a progress
 * bar, loading and no-network overlays and an interaction toggle in step with playback. For the 课程
 * type, OnInitData builds one ordered list of animation names across five checkpoints, with a
 * frame count for each. OnShowed finds the current video in that list and sums the frames before
 * it into _playedVideoTotalFrame, which turns the player's per-video frame into a position on the
 * whole story. A per-frame loop updates the bar, watches reachability and reveals the video once
 * it is prepared and past frame 2. A natural end, an error, a skip, or a drag released outside the
 * current video moves _curVideoIndex and then calls the proxy's FinishHistoryVideo or PlayVideo
 * again, while a 0.25 s interval timer reports a load failure after 12 s.
 */
using System;
using PureMVC.Patterns;
using XPI;
using Hotfix.ChineseCharacter.Table;
using System.Collections.Generic;
using ILRuntime.Redstone;
using Hotfix.Table;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.Events;
using App.Main;
using TMPro;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// Needs OnInitData to fill the video lists before OnShowed reads them, and OnInitWidget to
    /// create _playerWidget before OnRegistered sets its callbacks.
    /// </summary>
    public class UI_Wnd_HistoryVideoViewMediator : ViewMediator
    {
        /// <summary> 界面名称 </summary>
        public const string NAME = "UI_Wnd_HistoryVideoViewMediator";

        private readonly UI_Wnd_HistoryVideoViewView _view;

        private HistoryChangeModuleStateWidget _changeModuleState;
        private bool _isPlayModuleClose = false; //播放结束后是否开启跳过
        private HistoryProgressBarWidget _progressBar;
        private HistoryChapterWidget _chapterWidget;
        private HistoryPlayerWidget _playerWidget;
        private HistoryCommonProxy _historyproxy;

        /// <summary>
        /// Frame-loop handle for OnUpdate, removed in OnRemoved.
        /// </summary>
        private ITimeHandler _updateTimeHnadler;

        private NetworkReachability _networkReachability;
        private NetworkStatusProxy _networkStatusProxy;

        /// <summary>
        /// Last story-wide frame sent to the bar, so OnUpdate skips ticks whose frame has not
        /// changed.
        /// </summary>
        private long _lastFrame;
        /// <summary>
        /// Player's frame within the current video on this tick; -1 means the player has no frame
        /// yet.
        /// </summary>
        private long _curTempFrame;
        /// <summary>
        /// Story-wide frame from a drag that landed in another video; VideoPlayerPrepared seeks to
        /// it and resets it, so 0 means no seek is pending.
        /// </summary>
        private int _dragUpFrame;
        private long _totalFrame;//当前故事的总帧数
        /// <summary>
        /// In 课程 mode this is the sum of the frame counts of every video before _curVideoIndex.
        /// </summary>
        private int _playedVideoTotalFrame;//已经播放的视频帧数
        /// <summary>
        /// Length in seconds used to map a bar value (0 to 1) to a time; set once by
        /// InitedProgressBar.
        /// </summary>
        private float _videoTotalLength;
        private int _curVideoIndex;//当前视频的下标
        /// <summary>
        /// Example: if the checkpoints have 3, 2 and 4 videos, this holds 0, 3, 5.
        /// </summary>
        private List<int> _checkpointVideoIndexs;//每个关卡视频第一个下标
        /// <summary>
        /// Animation names in play order across the checkpoints, with "Null" entries left out.
        /// </summary>
        private List<string> _videoStrings;
        /// <summary>
        /// Frame count for each animation name; a name with no table row maps to 0 so lookups never
        /// miss.
        /// </summary>
        private Dictionary<string, int> _videosFrame;
        /// <summary>
        /// Flips between 1 and -1 on each interval tick to mirror the loading icon.
        /// </summary>
        private int _scaleX=1;

        private ITimeHandler _intervalTimeHandler;
        private ITimeHandler _waitTimeHandler;
        private ITimeHandler _connectTimeHandler;

        /// <summary>
        /// Realtime at which loading was shown; HideLoading keeps the overlay up for at least 0.3 s
        /// after it.
        /// </summary>
        private float _showTime;
        /// <summary>
        /// Seconds of loading counted by the interval timer; reset by ShowLoading and LoadFail, and
        /// at 12 it triggers LoadFail.
        /// </summary>
        private float _preTime;

        private float _lastClickBackButtonTime;

        /// <summary>
        /// True from pointer-down until release on the bar; while set, OnUpdate does not push
        /// progress and a natural end in 课程 mode is ignored.
        /// </summary>
        private bool _isDrag;
        private bool _isPause;
        /// <summary>
        /// Starts true, so OnUpdate does nothing until the first VideoPlayerPrepared clears it.
        /// </summary>
        private bool _isPlayEnd = true;
        private bool _isInitedProgressBar = false;
        /// <summary>
        /// Set when a video is prepared and cleared once OnUpdate reveals it, so the reveal happens
        /// once per video.
        /// </summary>
        private bool _isNeedChangeCamera;

        #region 播放器相关
        /// <summary>
        /// URL most recently requested; prepared events for any other URL are ignored, and the
        /// refresh button replays it.
        /// </summary>
        private string _url;

        #endregion

        #region 网络问题
        private TMP_Text _noNetText;
        #endregion


        public UI_Wnd_HistoryVideoViewMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_HistoryVideoViewView;
        }

        /// <summary>
        /// The list is empty, so this mediator listens to no notifications.
        /// </summary>
        public override List<string> ListenNotices()
        {
            return new List<string>()
            {
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                default:
                    break;
            }
        }

        public override void OnInitData()
        {
            _historyproxy = AppCore.Facade.GetProxy<HistoryCommonProxy>("HistoryCommonProxy");
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            // Resets the end and bar flags and records the current reachability, which OnUpdate
            // compares against later.
            _isPlayEnd = true;
            _isInitedProgressBar = false;
            _networkReachability = Application.internetReachability;

            SetData();
        }

        /// <summary>
        /// The story is built only in chapter mode (videoType 课程); opening and ending videos keep
        /// the lists empty and use the player's own frame count instead.
        /// </summary>
        private void SetData()
        {
            if (_historyproxy.videoType != EnterStoryVideoType.课程)
                return;

            // Lists are created lazily, and SetData appends to them without clearing.
            _checkpointVideoIndexs ??= new List<int>();
            _videoStrings ??= new List<string>();
            _videosFrame ??= new Dictionary<string, int>();

            // Covers five checkpoints from minCheckpoint; for example, minCheckpoint 6 reads
            // checkpoints 6 to 10.
            for (int i = _historyproxy.minCheckpoint; i < _historyproxy.minCheckpoint + 5; i++)
            {
                // Records the list index this checkpoint's first video will take, before its names
                // are added.
                _checkpointVideoIndexs.Add(_videoStrings.Count);

                HistoryStoryData historyStoryData = Finder.Get<HistoryStoryData>(i);
                for (int j = 0; j < historyStoryData.AnimationName.Length; j++)
                {
                    // "Null" marks an empty slot in the table row and adds no video.
                    if (historyStoryData.AnimationName[j] != "Null")
                    {
                        _videoStrings.Add(historyStoryData.AnimationName[j]);

                        HistoryAnimationData historyAnimationData = Finder.Get<HistoryAnimationData>(historyStoryData.AnimationName[j]);
                        if (historyAnimationData != null)
                        {
                            // Later lookups use the animation name as the key, so this relies on
                            // FILENAME equalling that name.
                            _videosFrame.Add(historyAnimationData.FILENAME, historyAnimationData.FrameCount);
                            // Only videos that have a table row add to the story total, so a
                            // 0-frame video takes no width on the bar.
                            _totalFrame += historyAnimationData.FrameCount;
                        }
                        else
                        {
                            _videosFrame.Add(historyStoryData.AnimationName[j], 0);
                        }
                    }
                }
            }
        }

        public override void OnInitWidget()
        {
            _changeModuleState = AddWidget<HistoryChangeModuleStateWidget>(_view.transform.Find("SafeArea1/互动开关"));
            _isPlayModuleClose = _historyproxy.GetModuleState();
            _changeModuleState.Init(_isPlayModuleClose, OnChangeModuleStateCallback);

            // The player widget gets its own empty GameObject under the view and wraps the scene
            // object named VideoPlayer, which GameObject.Find must locate.
            GameObject playerObject = new GameObject("HistoryPlayerWidget");
            playerObject.transform.SetParent(_view.transform);
            _playerWidget = AddWidget<HistoryPlayerWidget>(playerObject.transform);
            _playerWidget.Init(GameObject.Find("VideoPlayer").GetComponent<VideoPlayer>(), _view.VideoCanvas);

            _chapterWidget = AddWidget<HistoryChapterWidget>(_view.transform.Find("Chapter"));
            _progressBar = AddWidget<HistoryProgressBarWidget>(_view.transform.Find("进度条"));
            // Bar buttons and the drag route to pause, play and OnSetProgress.
            _progressBar.SetControlCallback(OnClickPauseButton, OnClickPlayButton, OnSetProgress);
            _progressBar.SetPauseState();

            _noNetText = _view.NoNetwork.transform.Find("Tip").GetComponent<TMP_Text>();
        }

        private void OnChangeModuleStateCallback(bool isClose)
        {
            _historyproxy.UpdateModuleState(isClose);
            _isPlayModuleClose = isClose;
        }

        protected override void OnRegistered()
        {
            AppCore.Facade.GetProxy<GameProxy>("GameProxy").Config.LoadHistoryTable();

            // Player events route to the prepared, error and end handlers.
            _playerWidget.SetCallback(VideoPlayerPrepared, VideoPlayError, VideoPlayEnd);

            _view.ShuaxinButton.onClick.AddListener(OnClickShuaxin);
            _view.Back_Button.onClick.AddListener(OnClickBackBtn);
            _view.Skip_Button.onClick.AddListener(OnClickSkipBtn);
            _view.gameObject.HandleApplicationPauseEvent(OnApplicationPause);
            // OnUpdate runs every frame but returns at once while _isPlayEnd is set.
            _updateTimeHnadler = SGlobal.CurrentScene.Time.AddFrameLoop(SGlobal.CurrentScene, OnUpdate, true);
        }

        protected override void OnRemoved()
        {
            _view.ShuaxinButton.onClick.RemoveAllListeners();
            _view.Back_Button.onClick.RemoveAllListeners();
            _view.Skip_Button.onClick.RemoveAllListeners();
            _view.gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);

            if (_updateTimeHnadler != null)
                SGlobal.CurrentScene?.Time?.Remove(_updateTimeHnadler);
            if (_intervalTimeHandler != null)
                SGlobal.CurrentScene?.Time?.Remove(_intervalTimeHandler);
            if (_waitTimeHandler != null)
                SGlobal.CurrentScene?.Time?.Remove(_waitTimeHandler);
            if (_connectTimeHandler != null)
                SGlobal.CurrentScene?.Time?.Remove(_connectTimeHandler);

            // Uses the same condition as the registration in OnShowed, so unregistering matches
            // it.
            if (ChineseCharacterUtility.IsOpenBackButton())
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
        }

        public override void OnShowed()
        {
            // Every 0.25 s this flips the loading icon and adds 0.25 to _preTime, so 48 ticks
            // reach 12 s and call LoadFail; ShowLoading starts the timer and HideLoading or
            // ShowNoNetwork stops it.
            _intervalTimeHandler = SGlobal.CurrentScene.Time.AddInterval(SGlobal.CurrentScene, t =>
            {
                _scaleX *=-1;
                _view.Xiaodida.transform.localScale = new Vector3(_scaleX,1,1);
                _preTime += 0.25f;
                if (_preTime >= 12f)
                    LoadFail();
            }, 0.25f, false, false);

            // The bar stays locked until OnUpdate sees the prepared video past frame 2.
            _progressBar.SetCanControl(false);
            if (_historyproxy.videoType == EnterStoryVideoType.课程)
            {
                _changeModuleState.ShowChangeModule();

                // processIndex selects the animation within the current checkpoint; the loop finds
                // that name in the whole list.
                string animationName = _historyproxy.currentStoryData.AnimationName[_historyproxy.processIndex];
                // Example: if the frame counts are 100 and 200 before a match at index 2, then
                // _curVideoIndex is 2 and _playedVideoTotalFrame is 300.
                for (int i = 0; i < _videoStrings.Count; i++)
                {
                    if (_videoStrings[i] == animationName)
                    {
                        _curVideoIndex = i;
                        break;
                    }
                    else
                    {
                        _playedVideoTotalFrame += _videosFrame[_videoStrings[i]];
                    }
                }
                SetPoint();
                // Only the very first video of the first checkpoint shows the chapter title first,
                // and playback starts from the title's callback.
                if(_historyproxy.checkpoint == _historyproxy.minCheckpoint && _historyproxy.processIndex == 0)
                {
                    _historyproxy.OnBeginPlay();
                    _chapterWidget.ShowTitle(_historyproxy.checkpoint, () => { PlayVideo(GetVideoPath()); });
                }
                else
                {
                    PlayVideo(GetVideoPath());
                }

                
            }
            else
            {
                // Opening and ending videos hide the toggle and the skip button and start the
                // proxy's play tracking at once.
                _changeModuleState.HideChangeModule();
                SetPoint();
                PlayVideo(GetVideoPath());
                _view.Skip_Button.gameObject.SetActive(false);
                _historyproxy.OnBeginPlay();

            }
            // Asks the screen adapter to fit the safe-area container that holds the back button.
            SendNotification("screenadaptivecmds_adapt_ui", new object[] { _view.Back_Button.transform.parent.GetComponent<SafeAreaAdaptiveContainer>() });
            if (ChineseCharacterUtility.IsOpenBackButton())
                App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
        }


        /// <summary>
        /// In 课程 mode this returns the Path from the table row of the current video, or null when
        /// there is no row; PlayVideo treats null as an errored end.
        /// </summary>
        private string GetVideoPath()
        {
            if (_historyproxy.videoType == EnterStoryVideoType.开场动画)
                return "https://media.example/history/opening.mp4";
            else if (_historyproxy.videoType == EnterStoryVideoType.结束动画)
                return "https://media.example/history/ending.mp4";
            else
                return Finder.Get<HistoryAnimationData>(_videoStrings[_curVideoIndex])?.Path;
        }

        #region 播放视频

        /// <summary>
        /// Places one marker per checkpoint at the share of story frames before its first video.
        /// Example: _totalFrame 1000, 250 frames before the checkpoint and a 800-wide parent give x
        /// = 200. A checkpoint whose first index is at or before the current video uses the played
        /// sprite, and any markers beyond the checkpoint count are hidden.
        /// </summary>
        public void SetPoint()
        {
            if(_historyproxy.videoType == EnterStoryVideoType.课程)
            {
                _progressBar.SetPoint(true);
                for (int i = 0; i < _progressBar.points.Length; i++)
                {
                    if (i < _checkpointVideoIndexs.Count)
                    {
                        _progressBar.points[i].sprite = _checkpointVideoIndexs[i] <= _curVideoIndex ? _progressBar.playedSprite : _progressBar.unPlayedSprite;
                        _progressBar.points[i].SetNativeSize();

                        long temp = 0;
                        for (int j = 0; j < _checkpointVideoIndexs[i]; j++)
                        {
                            temp += _videosFrame[_videoStrings[j]];
                        }

                        float point = temp / (float)_totalFrame * _progressBar.pointParent.rect.width;
                        _progressBar.points[i].rectTransform.anchoredPosition3D = new Vector3(point, 0, 0);
                        _progressBar.points[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        _progressBar.points[i].gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                _progressBar.SetPoint(false);
            }
        }
        /// <summary>
        /// Runs once per mediator. In 课程 mode the length comes from the whole story (for example,
        /// 3000 frames at 25 fps is 120 s), and in other modes from the player's own FrameCount.
        /// </summary>
        private void InitedProgressBar()
        {
            if (_isInitedProgressBar)
                return;

            _videoTotalLength = _historyproxy.videoType == EnterStoryVideoType.课程 ? _totalFrame / _playerWidget.FrameRate : _playerWidget.FrameCount / _playerWidget.FrameRate;
            // The bar is given whole seconds.
            _progressBar.Init((int)_videoTotalLength);
            _isInitedProgressBar = true;
        }

        /// <summary>
        /// Without a connection this shows the overlay and returns without loading anything.
        /// Otherwise it shows loading, which restarts the 12 s failure count, and an empty URL goes
        /// straight to the errored-end path, which moves on to the next video.
        /// </summary>
        public void PlayVideo(string url)
        {
            Log.Info("触发PlayVideo：  url:" + url);
            _url = url;
            if (_connectTimeHandler != null)
                SGlobal.CurrentScene?.Time?.Remove(_connectTimeHandler);
            if (!_networkStatusProxy.CheckNetworkConnected())
            {
                ShowNoNetwork();
                return;
            }
            else
            {
                ShowLoading();
                if (string.IsNullOrEmpty(url))
                    OnVideoPlayEnd(true);
                else
                    _playerWidget.PlayVideo(url);
            }
        }

        #endregion

        /// <summary>
        /// Returns true after handling the escape as a back click.
        /// </summary>
        private bool OnPressEscape()
        {
            OnClickBackBtn();

            return true;
        }
        private void OnClickBackBtn()
        {
            // 防重复点击
            if (UnityEngine.Time.time - _lastClickBackButtonTime < 1f)
            {
                return;
            }
            _lastClickBackButtonTime = UnityEngine.Time.time;

            if (ChineseCharacterUtility.IsOpenBackButton())
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);

            // Unregisters escape first, so the handler is not called again while leaving.
            _historyproxy.LeaveHistoryStory(false);
        }
        /// <summary>
        /// Only 课程 videos can be skipped.
        /// </summary>
        private void OnClickSkipBtn()
        {
            if (_historyproxy.videoType != EnterStoryVideoType.课程)
                return;

            // The display is cleared and playback paused even when the video has already ended.
            // The later steps match a natural end: the frames are added and the index moves on.
            _playerWidget.ClearDisplay();
            Pause();
            if (_isPlayEnd)
                return;

            _isPlayEnd = true;
            _view.Skip_Button.interactable = false;
            _progressBar.gameObject.SetActive(false);
            _playedVideoTotalFrame += _videosFrame[_videoStrings[_curVideoIndex]];
            _curVideoIndex++;
            if (_isPlayModuleClose)
            {
                Log.Info("互动被关闭 直接播放下一段音频");
            }
            // The proxy chooses which of the three callbacks to run; only the second also
            // refreshes the checkpoint markers before playing.
            _historyproxy.FinishHistoryVideo(
            () => { _historyproxy.OnFinish(false); },
            () => {
                SetPoint();
                PlayVideo(GetVideoPath()); 
            },
            () => { PlayVideo(GetVideoPath()); },
            OnEnterGameCallback,
            _isPlayModuleClose
            );
        }
        /// <summary>
        /// Once the proxy enters a game, the interaction toggle stops taking clicks.
        /// </summary>
        private void OnEnterGameCallback()
        {
            _changeModuleState.SetIsCanClick(false);
        }
        private void OnUpdate(float time)
        {
            if (_isPlayEnd)
                return;
            _progressBar.OnUpdate();

            // Acts only when reachability changes: a loss of connection pauses and shows the
            // overlay, and the new value is recorded in every case.
            if (_networkReachability != Application.internetReachability)
            {
                if (!_networkStatusProxy.CheckNetworkConnected())
                {
                    Pause();
                    ShowNoNetwork();
                }
                _networkReachability = Application.internetReachability;
            }

            _curTempFrame = _playerWidget.Frame;
            if (!_isPause && _playerWidget.IsPlaying && _curTempFrame != -1)
            {
                // Waiting until the frame passes 2 avoids revealing a blank first frame. It hides
                // loading, shows the display and unlocks the bar.
                if (_isNeedChangeCamera && _playerWidget.IsPrepared && _curTempFrame > 2)
                {
                    HideLoading(null);
                    _playerWidget.WhiteDisplay();
                    _progressBar.SetCanControl(true);
                    _isNeedChangeCamera = false;
                }

                InitedProgressBar();
                if (!_isDrag && _lastFrame != _curTempFrame + _playedVideoTotalFrame)
                {
                    if (_historyproxy.videoType == EnterStoryVideoType.课程)
                    {
                        // Example: 300 frames played, current frame 50 and 25 fps give 14 s, and
                        // the fill is 350 divided by _totalFrame.
                        _progressBar.UpdateProgress((int)((_curTempFrame + _playedVideoTotalFrame) / _playerWidget.FrameRate), (_curTempFrame + _playedVideoTotalFrame) / (float)_totalFrame);
                        _lastFrame = _curTempFrame + _playedVideoTotalFrame;
                    }
                    else
                    {
                        _progressBar.UpdateProgress((int)(_curTempFrame / _playerWidget.FrameRate), _curTempFrame / (float)_playerWidget.FrameCount);
                        _lastFrame = _curTempFrame;
                    }
                }
            }
        }
        /// <summary>
        /// The value is the bar position; isUp false means a drag is still in progress.
        /// </summary>
        private void OnSetProgress(float value, bool isUp)
        {
            // After an end, only a release that finishes a drag is still applied.
            if (_isPlayEnd && !_isDrag)
                return ;
            _progressBar.UpdateTime((int)(value * _videoTotalLength));
            if (isUp)
            {
                _isDrag = false;
                if (_historyproxy.videoType == EnterStoryVideoType.课程)
                {
                    // Releasing inside the current video's frame range only seeks; releasing
                    // outside it reloads the video that holds the target.
                    _dragUpFrame = (int)(_totalFrame * value);
                    if (_dragUpFrame < _playedVideoTotalFrame || _dragUpFrame > _playedVideoTotalFrame + _videosFrame[_videoStrings[_curVideoIndex]])
                    {
                        _isPlayEnd = true;
                        _view.Skip_Button.interactable = false;
                        _progressBar.gameObject.SetActive(false);
                        Pause();
                        _playedVideoTotalFrame = 0;
                        _curVideoIndex = 0;
                        for (int i = 0; i < _videoStrings.Count; i++)
                        {
                            // Each video covers the range (start, end]. Example: with frames 100,
                            // 200 and 150, target 250 matches index 1 with 100 frames played.
                            if (_playedVideoTotalFrame < _dragUpFrame && _dragUpFrame <= _playedVideoTotalFrame + _videosFrame[_videoStrings[i]])
                            {
                                _curVideoIndex = i;
                                break;
                            }
                            else
                            {
                                _playedVideoTotalFrame += _videosFrame[_videoStrings[i]];
                            }
                        }

                        // Target 0 matches no video, because the range is open at its start. Every
                        // frame gets summed and the index stays 0, so the played count is reset
                        // here.
                        if (value == 0f)
                            _playedVideoTotalFrame = 0;

                        // Picks the checkpoint whose first-index range holds the video; the last
                        // checkpoint is used when no earlier range matches.
                        int checkPoint = 0;
                        for (int i = 0; i < _checkpointVideoIndexs.Count; i++)
                        {
                            if(i == _checkpointVideoIndexs.Count - 1)
                            {
                                checkPoint = i;
                                break;
                            }
                            else
                            {
                                if (_curVideoIndex >= _checkpointVideoIndexs[i] && _curVideoIndex < _checkpointVideoIndexs[i + 1])
                                {
                                    checkPoint = i;
                                    break;
                                }
                            }
                        }
                        // Keeps the proxy's checkpoint and story data in step with the new
                        // position.
                        if(_historyproxy.checkpoint != _historyproxy.minCheckpoint + checkPoint)
                        {
                            _historyproxy.checkpoint = _historyproxy.minCheckpoint + checkPoint;
                            SetPoint();

                            _historyproxy.currentStoryData = Finder.Get<HistoryStoryData>(_historyproxy.checkpoint);
                        }
                        var data = _historyproxy.currentStoryData;
                        // processIndex becomes the position of the video within its checkpoint's
                        // row; if the name appears twice, the last match wins.
                        for (int i = 0; i < data.AnimationName.Length; i++)
                        {
                            if (data.AnimationName[i] == _videoStrings[_curVideoIndex])
                            {
                                _historyproxy.processIndex = i;
                            }
                        }
                        // _dragUpFrame is kept, so VideoPlayerPrepared can seek into the new
                        // video.
                        _playerWidget.ClearDisplay();
                        PlayVideo(GetVideoPath());
                    }
                    else
                    {
                        // Example: 120 s length, value 0.5 and 300 played frames at 25 fps seek to
                        // 60 - 12 = 48 s.
                        _playerWidget.Time = value * _videoTotalLength - _playedVideoTotalFrame / _playerWidget.FrameRate;
                        _lastFrame = _playerWidget.Frame + _playedVideoTotalFrame;
                        _dragUpFrame = 0;
                    }
                }
                else
                {
                    // _playedVideoTotalFrame is only changed in 课程 paths, so here the seek time is
                    // the value times the length.
                    _playerWidget.Time = value * _videoTotalLength - _playedVideoTotalFrame / _playerWidget.FrameRate;
                    _lastFrame = _playerWidget.Frame;
                }
            }
            else
            {
                _isDrag = true;
            }
        }
        private void VideoPlayerPrepared()
        {
            // Ignores prepare events for a URL that is no longer current.
            if (_playerWidget.Url != _url)
                return;

            Log.Info("触发：VideoPlayerPrepared");
            _isNeedChangeCamera = true;
            _view.Skip_Button.interactable = true;
            if (!_progressBar.gameObject.activeSelf)
                _progressBar.gameObject.SetActive(true);
            _isPlayEnd = false;
            Play();
            // Applies a pending drag seek relative to the start of the current video.
            if (_dragUpFrame != 0)
            {
                _lastFrame = _dragUpFrame;
                _playerWidget.Frame = _dragUpFrame - _playedVideoTotalFrame;
                _dragUpFrame = 0;
            }

            // If the connection dropped during preparation, playback is paused and the overlay
            // shown after 0.1 s.
            if (!_networkStatusProxy.CheckNetworkConnected())
            {
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                {
                    Pause();
                    ShowNoNetwork();
                }, 0.1f, true);
            }
        }
        private void VideoPlayError()
        {
            OnVideoPlayEnd(true);
        }
        private void VideoPlayEnd()
        {
            OnVideoPlayEnd(false);
        }
        /// <summary>
        /// A natural end is ignored after an end or during a 课程 drag, but an error is always
        /// handled.
        /// </summary>
        private void OnVideoPlayEnd(bool isError)
        {
            if (!isError)
            {
                if (_isPlayEnd)
                    return;
                if (_historyproxy.videoType == EnterStoryVideoType.课程 && _isDrag)
                    return;
            }

            _isPlayEnd = true;
            _view.Skip_Button.interactable = false;
            _playerWidget.ClearDisplay();
            _progressBar.gameObject.SetActive(false);
            if (_historyproxy.videoType == EnterStoryVideoType.课程)
            {
                // Moves to the next video before asking the proxy how to continue.
                _playedVideoTotalFrame += _videosFrame[_videoStrings[_curVideoIndex]];
                _curVideoIndex++;
                _historyproxy.FinishHistoryVideo(
                () => { _historyproxy.OnFinish(isError); },
                () =>
                {
                    SetPoint();
                    Pause();
                    PlayVideo(GetVideoPath());
                },
                () =>{                  
                    Pause();
                    PlayVideo(GetVideoPath());
                },
                OnEnterGameCallback,
                _isPlayModuleClose
                );
            }
            else
            {
                _historyproxy.OnFinish(isError);
            }
        }
        private void OnClickPlayButton()
        {
            if (!_networkStatusProxy.CheckNetworkConnected())
            {
                ShowNoNetwork();
                return;
            }
            Play();
        }
        private void OnClickPauseButton()
        {
            Pause();
        }
        public void Play()
        {
            _isPause = false;
            _playerWidget.Play();
            _progressBar.SetPlayState();
        }
        public void Pause()
        {
            _isPause = true;
            _playerWidget.Pause();
            _progressBar.SetPauseState();
        }

        #region 网络异常恢复等
        /// <summary>
        /// A true argument pauses only if the video is playing. A false argument resumes unless the
        /// user had paused or the connection is gone, and on iOS the resume waits one frame's
        /// deltaTime.
        /// </summary>
        public void OnApplicationPause(object obj)
        {
            if (_isPlayEnd)
                return;
            if ((bool)obj)
            {
                if (_playerWidget.IsPlaying)
                {
                    Pause();
                }
                return;
            }
            else
            {
                if (_isPause)
                {
                    Pause();
                    return;
                }
                if (!_networkStatusProxy.CheckNetworkConnected())
                {
                    Pause();
                    ShowNoNetwork();
                    return;
                }
                if (Sys.Info.IsIOSPlatform)
                {
                    SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () => { Play(); }, UnityEngine.Time.deltaTime, true);
                }
                else
                {
                    Play();
                }
            }
        }
        /// <summary>
        /// Hiding the overlay shows loading; after 1 s the connection is checked again and the last
        /// URL replayed.
        /// </summary>
        private void OnClickShuaxin()
        {
            HideNoNetwork();
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                if (!_networkStatusProxy.CheckNetworkConnected())
                    ShowNoNetwork();
                else
                    PlayVideo(_url);
            }, 1f, true);
        }
        /// <summary>
        /// Resets the timer count, stops and closes the video, shows the no-network overlay and
        /// reports an unfinished view through the event proxy, using the table row for
        /// minCheckpoint.
        /// </summary>
        private void LoadFail()
        {
            Log.Info(string.Format("历史故事视频加载失败，跳出 _preTime：{0} IsPlaying:{1} IsPrepared:{2} _isPlayEnd:{3}", _preTime, _playerWidget.IsPlaying, _playerWidget.IsPrepared, _isPlayEnd));
            _preTime = 0;
            _playerWidget.Stop();
            Log.Info(string.Format("历史故事视频加载失败，重置状态 _preTime：{0} IsPlaying:{1} IsPrepared:{2} _isPlayEnd:{3}", _preTime, _playerWidget.IsPlaying, _playerWidget.IsPrepared, _isPlayEnd));
            ShowNoNetwork();
            _playerWidget.CloseVideo();

            ArChineseHistory arChinese = Finder.Get<ArChineseHistory>(_historyproxy.minCheckpoint);
            AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendAgeReadOver(arChinese.BigTitle, arChinese.BigTitle,
                arChinese.CHECKPOINT.ToString(), arChinese.Name, "未播完");
        }
        #endregion
        #region Loading&NoNetwork
        public void ShowLoading()
        {
            _showTime = UnityEngine.Time.realtimeSinceStartup;
            _view.Loading.SetActive(true);
            _view.NoNetwork.SetActive(false);
            _preTime = 0;
            _intervalTimeHandler.Start(); //开始报错计时
        }
        /// <summary>
        /// Keeps loading visible for at least 0.3 s. It retries after waitTime + 0.01, so a call at
        /// 0.1 s retries at 0.21 s and again at 0.43 s, when it finally hides.
        /// </summary>
        public void HideLoading(System.Action showAction)
        {
            float waitTime = UnityEngine.Time.realtimeSinceStartup - _showTime;
            if (waitTime > 0.3f)
            {
                _view.Loading.SetActive(false);
                _view.NoNetwork.SetActive(false);
                _intervalTimeHandler.Stop();
                showAction?.Invoke();
            }
            else
            {
                _waitTimeHandler = SGlobal.CurrentScene.Time.AddTimeout(
                    SGlobal.CurrentScene, () => { HideLoading(showAction); }, waitTime + 0.01f, true);
            }
        }
        public void ShowNoNetwork()
        {
            // The tip text is chosen by whether a connection exists, which separates a poor
            // network from no network.
            _noNetText.text = _networkStatusProxy.CheckNetworkConnected() ? "当前网络差，请检查网络..." : "网络未连接，请检查网络..."
                ;
            _view.Loading.SetActive(false);
            _view.NoNetwork.SetActive(true);
            _intervalTimeHandler.Stop();
        }
        /// <summary>
        /// Also shows loading, which restarts the failure timer.
        /// </summary>
        public void HideNoNetwork()
        {
            _view.NoNetwork.SetActive(false);
            ShowLoading();
        }
        #endregion
    }

    /// <summary>
    /// Toggle button that flips between a closed and an open child, reports the new state through
    /// the callback, and ignores clicks while disabled.
    /// </summary>
    public class HistoryChangeModuleStateWidget : BaseWidget
    {
        private bool _isCanClick;
        private Action<bool> _changeModuleStateCallback;

        private bool _isClose;

        private Button _button;
        private GameObject _closeObj;
        private GameObject _openObj;

        /// <summary>
        /// Shows the starting state, listens for clicks and allows clicking.
        /// </summary>
        public void Init(bool isClose, Action<bool> changeModuleStateCallback)
        {
            _isClose = isClose;
            _changeModuleStateCallback = changeModuleStateCallback;
            UpdateState();
            _button.onClick.AddListener(OnClickCallback);
            _isCanClick = true;
        }
        public void SetIsCanClick(bool isCan)
        {
            _isCanClick = isCan;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            _button.onClick.RemoveListener(OnClickCallback);
        }
        private void UpdateState()
        {
            if (_isClose)
            {
                _closeObj.SetActive(true);
                _openObj.SetActive(false);
            }
            else
            {
                _closeObj.SetActive(false);
                _openObj.SetActive(true);
            }
        }
        private void OnClickCallback()
        {
            if (!_isCanClick)
                return;
            _isClose = !_isClose;
            UpdateState();
            _changeModuleStateCallback?.Invoke(_isClose);
            // Disabling the button for 0.15 s stops rapid double toggles.
            _button.enabled = false;
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () => { _button.enabled = true; }, 0.15f, true);
        }

        public void ShowChangeModule()
        {
            gameObject.SetActive(true);
        }
        public void HideChangeModule()
        {
            gameObject.SetActive(false);
        }

        protected HistoryChangeModuleStateWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Finds the button on the widget root and the closed and open children by path.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            _button = transform.GetComponent<Button>();
            _closeObj = FindObject("互动开关/关", transform);
            _openObj = FindObject("互动开关/开", transform);
        }
    }
}
