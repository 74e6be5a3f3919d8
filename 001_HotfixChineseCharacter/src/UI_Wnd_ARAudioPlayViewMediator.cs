/*
 * Runs an album audio player screen. On show it reads an album id, an optional track id and an
 * album name from the view's data, and resets all state. After a short delay it gets the album,
 * from the proxy cache or from a network request, and picks a track. It then gets that track's
 * download info, again from cache or a request, and hands it to the CD widget to play. A per-frame
 * update advances its own play clock, feeds the progress and lyric widgets, and at the end of a
 * track either loops or moves on. Buttons and incoming notices (VIP result, list selection, stop)
 * all go through the shared fields _curIndex, _currentPlayAudio, _audioPageResult, _isPlayState,
 * _isPlaying and _isShow.
 */
using App.Main;
using static Hotfix.Audio;
using Babybus.Evo.Caching;
using Babybus.Evo.Gestures;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using DG.Tweening.Core.Easing;
using Hotfix.ChineseCharacter.AgeReading;
using Hotfix.ChineseCharacter.Main;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using XPI;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_ARAudioPlayViewMediator : ViewMediator
    {
        /// <summary>
        /// Registration name passed to the base constructor; other code can refer to this mediator
        /// by it.
        /// </summary>
        public const string NAME = "UI_Wnd_ARAudioPlayViewMediator";

        private readonly UI_Wnd_ARAudioPlayViewView _view;

        /// <summary>
        /// Makes NormalPlayAudio send the first click analytics event once per mediator instance;
        /// ReState does not reset it, so reopening the screen does not send it again.
        /// </summary>
        private bool _isFirstTime = true;
        /// <summary>
        /// Play/pause intent shown on the play button. OnUpdate stops advancing the clock while it
        /// is false, even if a track has started.
        /// </summary>
        private bool _isPlayState;
        /// <summary>
        /// When set, the end of a track restarts the same track through LoopPlay instead of
        /// advancing through AutoPlayNext.
        /// </summary>
        private bool _isLoop;

        //数据代理
        private AgeReadingProxy _ageReadingProxy;
        private AgeReadingCommonProxy _ageReadingCommonProxy;
        private NetworkMessageProxy _networkMessageProxy;
        private NetworkStatusProxy _networkStatusProxy;
        private GameProxy _gameProxy;

        //模块化相关
        private CDControlWidget _cdControlWidget;
        private LrcControlWidget _lrcControlWidget;
        private AudioHandleWidget _handleWidget;

        //静态数据
        private string _originAudioId; //初始传入的Id
        private string _originAlbumId; //初始传入的专辑Id
        private string _originAlbumName;//初始传入的名称
        /// <summary>
        /// Blocks a second album request while one is in flight. It is cleared on success, on an
        /// empty album, and in OnGetFailCallback.
        /// </summary>
        private bool _isGetAlbum;
        /// <summary>
        /// Set by SetHasData and cleared by ReState; until it is set, the list button only shows a
        /// waiting toast.
        /// </summary>
        private bool _isHasAlbumInfo;
        /// <summary>
        /// True from ReState until the back button runs. Notices, updates and seeks are ignored
        /// while it is false.
        /// </summary>
        private bool _isShow;
        /// <summary>
        /// True once StartPlay passes the VIP gate; ReSetPlayState and ReState clear it.
        /// </summary>
        private bool _isPlaying;
        
        //云端下发进行管理
        private AlbumAudioServerResult _audioPageResult;

        //dynamic数据
        private int _curIndex = 0;

        /// <summary>
        /// 当前数据
        /// </summary>
        private AlbumAudioData _currentPlayAudio;
        /// <summary>
        /// Download info for the current track, taken from the proxy cache or from
        /// GetAudioInfoSuccess, and passed to the CD widget.
        /// </summary>
        private AudioDownloadData _currentPlayAudioInfo;

        //基础数据
        private float _currentPlayTime;

        /// <summary>
        /// Toggled by the cheat button; gates the extra OnUpdate logging.
        /// </summary>
        private bool _isPrintDebug;
        /// <summary>
        /// Records that the app-background handler, not the user, paused playback, so that only
        /// that pause is undone on resume.
        /// </summary>
        private bool _isApplicationPause;
        /// <summary>
        /// Each instance sits on a new empty GameObject. RegisterRequestControl creates it per
        /// request and RemoveRequestControl disposes it.
        /// </summary>
        private ArRequestControl _requestControl;//创建代理装置
        /// <summary>
        /// Set just before the CD widget starts loading and cleared by its completion callback; a
        /// manual "next" tap is ignored while it is set.
        /// </summary>
        private bool _isInWaitState;

        public UI_Wnd_ARAudioPlayViewMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // The as-cast yields null for any other component type, and later members use _view
            // without a null check.
            _view = viewComponent as UI_Wnd_ARAudioPlayViewView;
        }

        /// <summary>
        /// Only these notice names are routed to HandleNotices.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> result = new List<string>();
            result.Add("agereadingcmds_close_download_view");
            result.Add("agereadingcmds_onclick_download_item");
            result.Add("agereadingcmds_buy_vip_suc");
            result.Add("agereadingcmds_close_vip_view");
            result.Add("agereadingcmds_stop_audio");
            return result;
        }

        //对监听消息进行处理
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "agereadingcmds_close_download_view":
                    CloseDownloadView();
                    break;

                case "agereadingcmds_onclick_download_item":
                    // args[0] carries the id of the track picked in the download list.
                    OnClickItemBtn(args[0].ToString());
                    break;

                case "agereadingcmds_buy_vip_suc":
                    // While the player is closed a purchase result is ignored, so a purchase
                    // started elsewhere does not start playback here.
                    if (!_isShow)
                    {
                        return;
                    }
                    SetPlayState(true);
                    StartPlay();
                    break;

                case "agereadingcmds_close_vip_view":
                    CloseVipView();
                    break;

                case "agereadingcmds_stop_audio":
                    // The null-conditional call keeps a stop notice harmless if it arrives before
                    // OnInitWidget has created the widget.
                    _cdControlWidget?.SetStop();
                    break;
            }
        }

        //对数据进行处理
        public override void OnInitData()
        {
            // These proxies are fetched by name. OnInitWidget passes them on to the widgets, so it
            // depends on this method having run first.
            _ageReadingProxy = AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy");
            _ageReadingCommonProxy = AppCore.Facade.GetProxy<AgeReadingCommonProxy>("AgeReadingCommonProxy");
            _networkMessageProxy = AppCore.Facade.GetProxy<NetworkMessageProxy>("NetworkMessageProxy");
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");

        }

        //UI绑定
        public override void OnInitWidget()
        {
            _cdControlWidget = AddWidget<CDControlWidget>(_view.CD.transform);
            // The CD widget gets StartPlay as its callback, so it can start playback through the
            // same VIP gate.
            _cdControlWidget.Init(_view, _ageReadingProxy, _networkMessageProxy, StartPlay);

            _lrcControlWidget = AddWidget<LrcControlWidget>(_view.LrcObj.transform);
            // The lyric widget's two callbacks switch the CD between its lyric mode and its
            // play-only mode.
            _lrcControlWidget.Init(_view, _ageReadingProxy, _networkMessageProxy, PlayLrcCallback, HideLrcCallback);

            _handleWidget= AddWidget<AudioHandleWidget>(_view.Last.transform.parent);//直接放到控制器里面
            // OnDrag only updates the time label, while OnSetProgress performs the actual seek.
            _handleWidget.Init(_view, OnDrag, OnSetProgress);

            _view.CD.OnClick(OnClickCD);
        }


        protected override void OnRegistered()
        {
            BindBtn();
            // Update and pause handlers are attached to the view's GameObject; OnRemoved detaches
            // the same delegates.
            _view.gameObject.HandleUpdateEvent(OnUpdate);
            _view.gameObject.HandleApplicationPauseEvent(OnApplicationPause);
            // Debug cheat that logs the three play flags and toggles _isPrintDebug.
            Cheat.GetGroup("音频播放器", true).AddCheat(XPI.Cheat.Entry.Button("开启打印", () =>
            {
                Log.Info($"devuser 开启打印：" + $"isPlayState:{_isPlayState}"
                                             + $" isplaying:{_isPlaying}"
                                             + $" AudioSource.isPlaying{_view.Audio_AudioSource.isPlaying}"

                    );
                _isPrintDebug = !_isPrintDebug;
            }));
        }

        protected override void OnRemoved()
        {
            UnBindBtn();
            _view.gameObject.UnHandleUpdateEvent(OnUpdate);
            _view.gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);
            Cheat.RemoveGroup("音频播放器");
            // The escape handler is registered only when the back-button option is on, so it is
            // unregistered under the same check.
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        /// <summary>
        /// o is the pause flag. Nothing happens if no track has started or the CD widget reports a
        /// play error. Going to the background pauses only when play intent is on, and only then
        /// marks _isApplicationPause. Returning resumes only if that mark is set, so a track the
        /// user paused stays paused.
        /// </summary>
        private void OnApplicationPause(object o)
        {
            if (!_isPlaying)
            {
                return;
            }
            if (_cdControlWidget.CheckPlayError())//播放不出来也不暂停
            {
                return;
            }
            if ((bool)o)
            {
                Log.Info($"出去了");
                if (!_isPlayState)
                {
                    Log.Info($"原本就暂停了 不处理");
                    return;
                }
                SetPlayState(false);
                _isApplicationPause = true;
                _cdControlWidget?.SetPause();
            }
            else
            {
                Log.Info($"回来了");
                   
                if (_isApplicationPause)
                {
                    _isApplicationPause = false;
                    SetPlayState(true);
                    _cdControlWidget?.SetPlay();
                }
                else
                {
                    Log.Info($"原本就暂停了 回来也不处理了");
                }
            }
        }
        /// <summary>
        /// Disposes the control and clears the field, so a repeated call does nothing and the next
        /// request builds a new one.
        /// </summary>
        private void RemoveRequestControl()
        {
            if (_requestControl != null)
            {
                _requestControl.Dispose(true);
                _requestControl = null;
            }
        }
        /// <summary>
        /// Removes any existing control first, so at most one request control is alive at a time.
        /// </summary>
        private void RegisterRequestControl()
        {
            RemoveRequestControl();
            var request = new GameObject();
            _requestControl =  AddWidget<ArRequestControl>(request.transform);
        }
        /// <summary>
        /// async void, so callers cannot await it. Any await inside must be followed by a Destroyed
        /// check.
        /// </summary>
        public override async void OnShowed()
        {
            base.OnShowed();

            // Clears the proxy's download auto-end callbacks by passing an empty key.
            _ageReadingProxy.DownloadControl.RemoveAllDownloadAutoEndCallback("");
            // data[0] (album id) is required; data[1] and data[2] are optional. A track id of "-1"
            // is treated like no id, so CheckCurIndex later picks the first track.
            _originAlbumId = _view.data[0].ToString();
            _originAudioId = _view.data.Length > 1 ? _view.data[1]?.ToString() : string.Empty;
            _originAlbumName = _view.data.Length > 2 ? _view.data[2]?.ToString() : string.Empty;
            if (_originAudioId == "-1")
            {
                _originAudioId = string.Empty;
            }

            // Clears any earlier network-disconnect state before loading starts.
            _ageReadingCommonProxy.SetNetDisState(MediaNetDisState.None);
            ReState();
           
            _cdControlWidget.HideCD();//返回时不需要展示CD

            // Waits 5 ms; the mediator may be removed during the wait, so the code returns if
            // Destroyed.
            await UniTask.Delay(5);

            if (Destroyed)
            {
                return;
            }

            ShowAudioPlay();//需要开启请求控制组件

            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        /// <summary>
        /// Also registered as the proxy's forced network retry action, so it can run again after a
        /// failure; every step in it has to be repeatable.
        /// </summary>
        private void ShowAudioPlay()
        {
        
            AppCore.UI.Show(Main.UIs.WndNetwork, true);

            _ageReadingCommonProxy.SetForceNetRetryAction(ShowAudioPlay, OnLoadingFailCallback);
            //1 获取专辑
            //2  1专辑里面是否有当前点击的音频Id，如果有，去除其他的，只留下此Id
            //如果没有获取到专辑数据（可能是没有网络）这个时候需要判断是否有指定音频Id

            RegisterRequestControl();

            // A cached album skips the network request completely.
            var cacheAblumData = _ageReadingCommonProxy.GetAudioAlbumInfo(_originAlbumId);
            if (cacheAblumData != null)
            {
                _audioPageResult = cacheAblumData;
               
                SetHasData();//这个是需要用到数据的，所以到时候再初始化

                // An album with no tracks logs, closes loading and closes this screen.
                if (cacheAblumData.albumAudioData == null || cacheAblumData.albumAudioData.Length == 0)
                {
                    Log.Error($"{_originAlbumId}当前专辑为空 检查");
                    AppCore.Facade.SendNotification("agebasedreadingcmds_close_loading");
                    AppCore.UI.Close(UIs.WndARAudioPlayView);
                    return;
                }

                // ReState cleared _currentPlayAudio, so on a fresh show this looks up the passed
                // id. If there is no match the field stays null, and the next block falls back to
                // the first track.
                if (_currentPlayAudio == null)
                {
                    CheckCurIndex(_originAudioId);//找到指定Id的索引信息
                }
              
                if (_currentPlayAudio == null)
                {
                    Log.Error($"专辑：{_originAlbumId} 没有找到传入单曲id参数为：{_originAudioId}的数据 重新查找 直接定义第一个单曲");
                    _originAudioId = string.Empty;
                    CheckCurIndex(_originAudioId);//找到指定Id的索引信息
                }
                LoadAudioData();
            }
            else
            {
                // With no cached album, the flow continues in GetDetailDataSuccess or
                // GetDetailDataFail.
                LoadAudioAlbumData();
            }

            // Hides the main panel whether or not the album came from cache.
            SendNotification("armainpanelcmds_hide_main_panel");

            Adaptive();
        }

        private void Adaptive()
        {
            //适配信息切换
            this.SendNotification("screenadaptivecmds_adapt_ui",  _view.Back.transform.parent.parent.GetComponent<SafeAreaAdaptiveContainer>());
        }

        /// <summary>
        /// Marks album info as present, but only shows Last/Next for two or more tracks. For
        /// example, a one-track album keeps the buttons ReState hid.
        /// </summary>
        private void SetHasData()
        {
            _isHasAlbumInfo = true;
            if (_audioPageResult.albumAudioData == null || _audioPageResult.albumAudioData.Length <= 1)
            {
                //没有数据 或数据不足
                return;
            }
            _view.Last.SetActive(true);
            _view.Next.SetActive(true);
        }

        /// <summary>
        /// Full reset for a fresh show: hides Last/Next, resets the three widgets and the index,
        /// clears the current track and clock, and sets play intent on.
        /// </summary>
        private void ReState()
        {
            _view.Last.SetActive(false);
            _view.Next.SetActive(false);

            _cdControlWidget?.ReState();
            _handleWidget?.ReState();
            _lrcControlWidget?.ReState();

            SetPlayState(true);
            _isShow = true;
            _curIndex = 0;
            _currentPlayAudio = null;
            _isHasAlbumInfo = false;
            _isPlaying = false;
            _currentPlayTime = 0;
            _view.Time_Slider.value = 0;
        }

        /// <summary>
        /// Per-track reset before switching tracks. It rewinds the AudioSource and clock but keeps
        /// the album, the index, the loop flag and _isPlayState.
        /// </summary>
        private void ReSetPlayState()
        {
            _isPlaying = false;
            _view.Audio_AudioSource.time = 0;
            _currentPlayTime = 0;
            _view.Time_Slider.value = 0;

            _cdControlWidget.SetNextState();
            _handleWidget.ReleaseHandle();
            _lrcControlWidget.SetLyricsDefaultState();
        }

        /// <summary>
        /// Restarts through StartPlay, so a looped track runs the VIP gate and sends the play
        /// analytics event again.
        /// </summary>
        private void LoopPlay()
        {
            _currentPlayTime = 0;
            _view.Time_Slider.value = 0;
            StartPlay();
        }


        private void OnUpdate()
        {
            // This logs on every frame while idle or paused.
            if (!_isShow || !_isPlayState || !_isPlaying)
            {
                Log.Info($"_isShow:{_isShow} _isPlayState:{_isPlayState} _isPlaying:{_isPlaying}");
                return;
            }

            if (_isPrintDebug)
            {
                Log.Info($"devuser look OnUpdate 1");
            }

            if (!_view.Audio_AudioSource.isPlaying)
            {
                Log.Info($"AudioSourceIsPlaying:{_view.Audio_AudioSource.isPlaying}");
            }

            if (_isPrintDebug)
            {
                Log.Info($"devuser look OnUpdate 2");
            }

            // The clock only ever catches up with AudioSource.time, and never near the clip end.
            // Example: source 60 s, clock 59.9 s, so the clock jumps to 60. Clip 120 s, source
            // 119.8 s, so there is no jump.
            _currentPlayTime += Time.deltaTime;
            if (_currentPlayTime < _view.Audio_AudioSource.time)
            {
                if (Mathf.Abs(_view.Audio_AudioSource.time - _view.Audio_AudioSource.clip.length) > 0.5f)
                {
                    _currentPlayTime = _view.Audio_AudioSource.time;
                }
                else
                {
                    Log.Info($"邻近 不重置了");
                }
            }

            // The progress ratio uses the CD widget's AudioLength, not clip.length. For example,
            // 30 s of 120 s gives the label 30 and the ratio 0.25.
            _handleWidget?.UpdateProgress((int)_currentPlayTime, _currentPlayTime / _cdControlWidget.AudioLength);
            if (_isPrintDebug)
            {
                Log.Info($"devuser look OnUpdate 3 : {_currentPlayTime} : {_cdControlWidget.AudioLength}");
            }
            if (_currentPlayTime >= _cdControlWidget.AudioLength)
            {
                if (_isPrintDebug)
                {
                    Log.Info($"devuser look OnUpdate 4 : {_handleWidget != null && _handleWidget.IsPointerDown} _isLoop {_isLoop}");
                }
                // While the user holds the handle at the end, the frame returns without advancing,
                // waiting for the release and OnSetProgress.
                if (_handleWidget != null && _handleWidget.IsPointerDown)
                {
                    Log.Info($"{_handleWidget != null} :::{_handleWidget.IsPointerDown}");
                    return;
                }
                //播放下一首
                if (_isLoop)
                {
                    LoopPlay();
                }
                else
                {
                    AutoPlayNext();
                }
            }
            else
            {
                // Lyrics are only updated while the end has not yet been reached.
                _lrcControlWidget?.UpdateLyrics(_currentPlayTime);
            }
        }

        private void OnDrag(float value)
        {
            // value is scaled by AudioLength; for example 0.5 of a 120 s track shows 60.
            _handleWidget?.UpdateCurrentTime((int)(value * _cdControlWidget.AudioLength));
        }

        /// <summary>
        /// Seek: pauses the source, moves the clock and source to value × AudioLength, and resumes
        /// only when play intent is on. A seek to the end (value ≥ 1) counts as track end and loops
        /// or advances. Lyrics are relocated even while paused.
        /// </summary>
        private void OnSetProgress(float value)
        {
            if (!_isPlaying || !_isShow)
            {
                return;
            }
            _view.Audio_AudioSource.Pause();
            _currentPlayTime = value * _cdControlWidget.AudioLength;
            _view.Audio_AudioSource.time = _currentPlayTime;
            _handleWidget?.UpdateProgress((int)_currentPlayTime, _currentPlayTime / _cdControlWidget.AudioLength);

            Log.Info($"设置进度条 _currentPlayTime:{_currentPlayTime} value:{value}  _cdControlWidget.AudioLength:{_cdControlWidget.AudioLength}");

            if (_isPlayState)
            {
                if (_currentPlayTime >= _cdControlWidget.AudioLength ||
                    value >= 1f)
                {
                    if (_isLoop)
                    {
                        LoopPlay();
                    }
                    else
                    {
                        AutoPlayNext();
                    }

                }
                else
                {
                    _view.Audio_AudioSource.Play();
                }
            }

            _lrcControlWidget.LocateLyrics(_currentPlayTime);
        }
        /// <summary>
        /// Closes loading and shows the CD before the VIP gate. The gate blocks only when the track
        /// needs VIP, the album check agrees, and the user is not VIP. Blocking turns play intent
        /// off and opens the VIP window with the two notice names this mediator listens for, so the
        /// result returns through HandleNotices.
        /// </summary>
        private void StartPlay()
        {
            SendNotification("agebasedreadingcmds_close_loading");
            _cdControlWidget.ShowCD();

            if ((_currentPlayAudio.CheckIsNeedVip() && _ageReadingProxy.CheckIsNeedVipFromAllFreeAlbum(_originAlbumId)) //单曲需要vip
                && !_gameProxy.IsVip())
            {
                SetPlayState(false);
                AppCore.Facade.SendNotification("appcmd_open_vip_window", MemberSource.分龄阅读, "agereadingcmds_buy_vip_suc", "agereadingcmds_close_vip_view");
                return;
            }
            
            // _isPlaying is set before the widgets start, so OnUpdate begins counting from the
            // next frame.
            _isPlaying = true;
            _handleWidget?.StartPlay();
            _cdControlWidget?.SetPlay();
            _lrcControlWidget?.PlayTitleAudio();

            //SharGoPlay专辑 + 音频id + 标题 + 播放结果 + 失败原因（失败情况下传入）播放
            _ageReadingProxy.sharjahEvent.SendAgeReadPlay(_originAlbumId, _originAlbumName, _currentPlayAudio.audioID, _currentPlayAudio.audioName, "成功", "");
            //播放通知外部已经播放了该数据
            SendNotification("agereadingcmds_play_audio_item",_currentPlayAudio.audioID);
        }

        private void PlayLrcCallback()
        {
            _cdControlWidget?.SetLrcPlay();
       
        }
        private void HideLrcCallback()
        {
            _cdControlWidget.SetOnlyPlay();
        }
        #region 组件事件
        /// <summary>
        /// UnBindBtn removes all listeners from these buttons, not just the ones added here.
        /// </summary>
        private void BindBtn()
        {
            _view.Back_Button.onClick.AddListener(OnClickBackBtn);
            _view.Last_Button.onClick.AddListener(OnClickLastBtn);
            _view.Next_Button.onClick.AddListener(OnClickNextBtn);
            _view.Play_Button.onClick.AddListener(OnClickPlayBtn);
            _view.PlayType_Button.onClick.AddListener(OnClickLoopBtn);
            _view.OpenList_Button.onClick.AddListener(OnClickMenuBtn);
        }

        private void UnBindBtn()
        {
            _view.Back_Button.onClick.RemoveAllListeners();
            _view.Last_Button.onClick.RemoveAllListeners();
            _view.Next_Button.onClick.RemoveAllListeners();
            _view.Play_Button.onClick.RemoveAllListeners();
            _view.PlayType_Button.onClick.RemoveAllListeners();
            _view.OpenList_Button.onClick.RemoveAllListeners();
        }

        private void OnClickLastBtn()
        {
            Log.Info($"点击播放上一首");
            Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
            // The "over" event is sent before the index changes, so it reports the outgoing track.
            // This path is not blocked by _isInWaitState, unlike next.
            _ageReadingProxy.sharjahEvent.SendAgeReadOver(_originAlbumId, _originAlbumName, _currentPlayAudio.audioID, _currentPlayAudio.audioName, "未播完");

            ReSetPlayState();//切换到另一个音频进行播放时 可以将所有的数据变为最初始状态
            SetPlayState(true);
            // Can reach -1; SetCurrentPlayAudio wraps it, for example index 0 of 5 tracks goes to
            // 4.
            _curIndex--;//选定播放位置
            SetCurrentPlayAudio();//改变播放音频信息
            LoadAudioData();//真实播放音频

            _ageReadingProxy.sharjahEvent.SendAgeReadClick(_originAlbumId, _originAlbumName, _currentPlayAudio.audioID, _currentPlayAudio.audioName, SharjahEventProxy.AgeReadFrom.二级切换);
        }
        /// <summary>
        /// Passes isAuto, which bypasses the wait guard. The click event is sent after the switch,
        /// so it reports the new track.
        /// </summary>
        private void AutoPlayNext()
        {
            Log.Info($"自动播放下一首");
            StartNextAudio(true);
            _ageReadingProxy.sharjahEvent.SendAgeReadClick(_originAlbumId, _originAlbumName, _currentPlayAudio.audioID, _currentPlayAudio.audioName, SharjahEventProxy.AgeReadFrom.二级轮播);
        }
        private void OnClickNextBtn()
        {
            if (_isInWaitState)
            {
                return;
            }
            Log.Info($"点击播放下一首");
            Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
            StartNextAudio(isAuto: false);
        }

        private void StartNextAudio(bool isAuto)
        {
            if (_isInWaitState && !isAuto)
            {
                return;
            }
            Log.Info($"开始播放下一首");

            // Auto-advance reports the outgoing track as finished; a manual tap reports it as
            // unfinished.
            _ageReadingProxy.sharjahEvent.SendAgeReadOver(_originAlbumId, _originAlbumName, _currentPlayAudio.audioID, _currentPlayAudio.audioName, isAuto?"播完":"未播完");

            ReSetPlayState();//切换到另一个音频进行播放时 可以将所有的数据变为最初始状态
            SetPlayState(true);
            // Can reach the album length; SetCurrentPlayAudio wraps it, for example index 4 of 5
            // tracks goes to 0.
            _curIndex++;//选定播放位置
            SetCurrentPlayAudio();//改变播放音频信息
            LoadAudioData();//真实播放音频

            if (!isAuto)
            {
                _ageReadingProxy.sharjahEvent.SendAgeReadClick(_originAlbumId, _originAlbumName, _currentPlayAudio.audioID, _currentPlayAudio.audioName, SharjahEventProxy.AgeReadFrom.二级切换);
            }
        }

        /// <summary>
        /// If audioId is not in the album, CheckCurIndex leaves the index and track unchanged, so
        /// the current track is loaded again.
        /// </summary>
        private void OnClickItemBtn(string audioId)
        {
            _ageReadingProxy.sharjahEvent.SendAgeReadOver(_originAlbumId, _originAlbumName, _currentPlayAudio.audioID, _currentPlayAudio.audioName, "未播完");
            ReSetPlayState();//切换到另一个音频进行播放时 可以将所有的数据变为最初始状态
            if (!_isPlayState)
            {
                SetPlayState(true);
            }
            CheckCurIndex(audioId);//选定播放位置 需要重新设置状态
            LoadAudioData();//真实播放音频


            _ageReadingProxy.sharjahEvent.SendAgeReadClick(_originAlbumId, _originAlbumName, _currentPlayAudio.audioID, _currentPlayAudio.audioName, SharjahEventProxy.AgeReadFrom.二级列表);

        }

        /// <summary>
        /// Does nothing on a CD play error. On the VIP gate it opens the window without changing
        /// state. A track that has not started is started first, and then play intent is always
        /// flipped and the CD paused or played to match.
        /// </summary>
        private void OnClickPlayBtn()
        {
            Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);

            if (_cdControlWidget.CheckPlayError())//播放不出来也不暂停
            {
                return;
            }
            if (!_gameProxy.IsVip() &&
                (_currentPlayAudio.CheckIsNeedVip() && _ageReadingProxy.CheckIsNeedVipFromAllFreeAlbum(_originAlbumId))) //单曲需要vip
            {
                AppCore.Facade.SendNotification("appcmd_open_vip_window", MemberSource.分龄阅读, "agereadingcmds_buy_vip_suc", "agereadingcmds_close_vip_view");
                return;
            }

            if (!_isPlaying)
            {
                StartPlay();
            }

            SetPlayState(!_isPlayState);

            if (_isPlayState)
            {
                _cdControlWidget?.SetPlay();
            }
            else
            {
                _cdControlWidget?.SetPause();
            }
        }

        /// <summary>
        /// Only the flag and the play/pause icons change here; actual audio is driven through the
        /// CD widget calls around it.
        /// </summary>
        private void SetPlayState(bool isPlay)
        {
            _isPlayState = isPlay;
            _view.Play_Image.enabled = isPlay;
            _view.Pause.SetActive(!isPlay);
        }

        private void OnClickLoopBtn()
        {
            Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);

            // Also sets AudioSource.loop, so the source repeats on its own while OnUpdate handles
            // the end through LoopPlay.
            _isLoop = !_isLoop;
            _view.PlayType_Image.enabled = !_isLoop;
            _view.OneSingle.SetActive(_isLoop);
            _view.Audio_AudioSource.loop = _isLoop;
        }
        /// <summary>
        /// The list opens only after album info arrives. The current track id may be passed as
        /// null.
        /// </summary>
        private void OnClickMenuBtn()
        {
            if (!_isHasAlbumInfo)
            {
                Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);

                SendNotification("appcmd_skip_show_toast", "正在获取数据请稍候...");
                return;
            }

            _cdControlWidget?.SetOpenDownloadView(true);

            AppCore.UI.Show(Main.UIs.WndARDownloadView, _originAlbumId, _originAlbumName, AgeReadingProxy.PlayModuleType.音频, _currentPlayAudio?.audioID);
        }

        /// <summary>
        /// The CD's download-view state is reset only while play intent is on.
        /// </summary>
        private void CloseDownloadView()
        {
            if (!_isPlayState)
            {
                return;
            }

            _cdControlWidget?.SetOpenDownloadView(false);
        }

        private void OnClickBackBtn()
        {
            Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);

            SendNotification("armainpanelcmds_show_main_panel");
            SendNotification("agebasedreadingcmds_close_loading");

            // _isShow is cleared first, so OnUpdate, seeks and VIP notices stop acting during
            // teardown.
            _isShow = false;
            _lrcControlWidget.StopChange();
            _cdControlWidget.Unload();
            AppCore.UI.Close(UIs.WndARAudioPlayView);
            AppCore.UI.Close(UIs.WndARDownloadView);

            // Fallback id and name for the "over" event when no track was ever resolved.
            var id = "未获取到";
            var name = "未获取到";

            if (_currentPlayAudio != null)
            {
                id = _currentPlayAudio.audioID;
                name = _currentPlayAudio.audioName;
            }

            _ageReadingProxy.sharjahEvent.SendAgeReadOver(_originAlbumId, _originAlbumName, id, name, "未播完");

            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        private bool OnPressEscape()
        {
            // Returns true after running the same path as the back button.
            OnClickBackBtn();
            return true;
        }

        /// <summary>
        /// Runs after the VIP window closes without a purchase. It resets the track, then plays the
        /// first track CheckFreeIndex allows; if there is none, the player stays reset and idle.
        /// </summary>
        private void CloseVipView()
        {
            if (!_isShow)
            {
                return;
            }
            ReSetPlayState();
            if (!CheckFreeIndex())
            {
                Log.Info($"没有免费的音频了");
                return;
            }
            SetPlayState(true);
            LoadAudioData();//真实播放音频

            //SharGoClick专辑 + 音频id + 标题 + 触发来源 点击 来源：出现付费sheet
            _ageReadingProxy.sharjahEvent.SendAgeReadClick(_originAlbumId, _originAlbumName, _currentPlayAudio.audioID, _currentPlayAudio.audioName, SharjahEventProxy.AgeReadFrom.二级轮播);
        }
        private void OnClickCD()
        {
            // Ignored until album data exists.
            if (_audioPageResult == null || _audioPageResult.albumAudioData == null)
            {
                return;
            }

            // Tapping the CD starts loading only while its load state is 0 (not loaded yet).
            if (_cdControlWidget.loadState != 0)
            {
                return;
            }
            LoadAudioData();
        }
        #endregion


        #region 数据相关

        /// <summary>
        /// A low-disk check comes first: it marks the media-info state, closes loading and shows
        /// the parent tip instead of playing. Otherwise it enters the wait state, shows the track
        /// info in the lyric widget, and starts the CD widget, whose callback ends the wait.
        /// </summary>
        private void NormalPlayAudio()
        {
            if (!XPI.Sys.Info.HasFreeDiskSpace)
            {
                _ageReadingCommonProxy.SetNetDisState(MediaNetDisState.获取媒体信息);
                SendNotification("agebasedreadingcmds_close_loading");
                AppCore.UI.Show(UIs.WndParentTip);
                return;
            }
            if (_isFirstTime)
            {
                _isFirstTime = false;
                _ageReadingProxy.sharjahEvent.SendAgeReadClick(_originAlbumId, _originAlbumName, _currentPlayAudio.audioID, _currentPlayAudio.audioName, _ageReadingCommonProxy.GetCurrentAgeReadFrom());
            }
            EnterWaitState();
            _lrcControlWidget?.ShowAudioInfo(_currentPlayAudio, _originAlbumId);
            _cdControlWidget?.PlayAudio(_currentPlayAudio, _currentPlayAudioInfo, _originAlbumId, _originAlbumName, ExitWaitCallback);
        }

        private void EnterWaitState()
        {
            _isInWaitState = true;
        }
        private void ExitWaitCallback()
        {
            _isInWaitState = false;
        }


        /// <summary>
        /// Picks the first track that is free, or any track when the album check says VIP is not
        /// needed (then index 0). Example: tracks [vip, vip, free] with the album check true gives
        /// index 2. Returns false when the album data is null or every track is blocked.
        /// </summary>
        private bool CheckFreeIndex()
        {
            if (_audioPageResult.albumAudioData == null)
            {
                return false;
            }

            for (var i = 0; i < _audioPageResult.albumAudioData.Length; i++)
            {
                //单曲需要vip  这个时候进行播放下移
                if (!_audioPageResult.albumAudioData[i].CheckIsNeedVip() || !_ageReadingProxy.CheckIsNeedVipFromAllFreeAlbum(_originAlbumId))
                {
                    _curIndex = i;
                    _currentPlayAudio = _audioPageResult.albumAudioData[i];
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// An empty id selects the first track and rewrites _originAudioId to its id; this assumes
        /// a non-empty album, which callers check first. An id with no match leaves the index and
        /// track unchanged.
        /// </summary>
        private void CheckCurIndex(string audioID)
        {
            if (audioID == string.Empty)
            {
                _curIndex = 0;
                _currentPlayAudio = _audioPageResult.albumAudioData[0];
                _originAudioId = _audioPageResult.albumAudioData[0].audioID;

                return;
            }

            for (int i = 0; i < _audioPageResult.albumAudioData.Length; i++)
            {
                if (_audioPageResult.albumAudioData[i].audioID == audioID)
                {
                    _curIndex = i;
                    _currentPlayAudio = _audioPageResult.albumAudioData[i];
                    return;
                }
            }
        }

        /// <summary>
        /// Wraps an index outside the range to the other end before reading, so previous/next cycle
        /// through the album.
        /// </summary>
        private void SetCurrentPlayAudio()
        {
            if (_curIndex >= _audioPageResult.albumAudioData.Length)
            {
                _curIndex = 0;
            }
            else if (_curIndex < 0)
            {
                _curIndex = _audioPageResult.albumAudioData.Length - 1;
            }
            _currentPlayAudio = _audioPageResult.albumAudioData[_curIndex];
        }

        /// <summary>
        /// Offline: shows the network window and runs the fail path, which clears _isGetAlbum and
        /// removes the request control. Online: sends through the _requestControl that
        /// ShowAudioPlay registered.
        /// </summary>
        private void LoadAudioAlbumData()
        {
            if (!_networkStatusProxy.CheckNetworkConnected())
            {
                _ageReadingCommonProxy.SetNetDisState(MediaNetDisState.请求专辑信息);
                AppCore.UI.Show(UIs.WndNetwork);
                OnGetFailCallback("请求音频专辑数据", "", "无网络");
                return;
            }

            if (_isGetAlbum)
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", "正在获取音频...");
                return;
            }

            _isGetAlbum = true;
            var getAlbumAudio = new GetAlbumAudioRequest()
            {
                albumId = _originAlbumId,
            };
            _requestControl.SendAudioMessage(getAlbumAudio, GetDetailDataSuccess, GetDetailDataFail);
        }

        private void GetDetailDataFail(string errorCode, string msg)
        {
            // The response can arrive after the mediator is removed, hence the Destroyed check.
            if (Destroyed)
            {
                return;
            }
            OnGetFailCallback("请求音频专辑数据", errorCode, msg);
        }

        private void GetDetailDataSuccess(BBJsonObject jsonObject)
        {
            if (Destroyed)
            {
                return;
            }

            _audioPageResult = new AlbumAudioServerResult(jsonObject);

            // The result is cached even when empty, so the next show hits the empty-album branch
            // in ShowAudioPlay without a request.
            _ageReadingCommonProxy.SetAudioAlbumInfo(_originAlbumId, _audioPageResult);

            if (_audioPageResult.albumAudioData == null || _audioPageResult.albumAudioData.Length == 0)
            {
                _isGetAlbum = false;
                Log.Error($"{_originAlbumId}当前专辑为空 检查");
                AppCore.Facade.SendNotification("agebasedreadingcmds_close_loading");
                AppCore.UI.Close(UIs.WndARAudioPlayView);
                return;
            }

            CheckCurIndex(_originAudioId);
            if (_currentPlayAudio == null)
            {
                _originAudioId = string.Empty;
                CheckCurIndex(_originAudioId);
            }
            _isGetAlbum = false;
            SetHasData();
            // isFromInit keeps LoadAudioData from showing the network window again, since
            // ShowAudioPlay already showed it.
            LoadAudioData(true);
        }

        /// <summary>
        /// Online with cached info: plays at once. Online without it: registers a retry, creates a
        /// new request control and requests the info. Offline: registers the same retry and runs
        /// the fail path. isFromInit only suppresses the first network window.
        /// </summary>
        private void LoadAudioData(bool isFromInit = false)
        {
            if (_networkStatusProxy.CheckNetworkConnected())
            {
                // This lookup only tests whether info is cached; the playable data is read
                // separately through GetAudioDownData.
                var oldAudio = _ageReadingCommonProxy.GetAudioInfoData(_currentPlayAudio.audioID, _originAlbumId);
                if (oldAudio == null)
                {
                    Log.Info($"标签{_originAlbumId}-{_currentPlayAudio.audioID} 本地没有数据 开始从服务端下拉数据", Color.green);
                    if (!isFromInit)
                    {
                        AppCore.UI.Show(Main.UIs.WndNetwork, true);
                    }

                    _ageReadingCommonProxy.SetForceNetRetryAction( () =>
                        {
                            LoadAudioData(isFromInit);
                        }, OnLoadingFailCallback);

                    RegisterRequestControl();
                   
                    var getAudioInfo = new GetAudioDownRequest();
            
                    getAudioInfo.audioID = _currentPlayAudio.audioID;

                    _requestControl.SendAudioMessage(getAudioInfo, GetAudioInfoSuccess, GetAudioInfoFail);
                }
                else
                {
                    Log.Info($"标签{_originAlbumId}-{_currentPlayAudio.audioID} 本地有数据 ",Color.green);
                    _currentPlayAudioInfo = _ageReadingCommonProxy.GetAudioDownData(_currentPlayAudio.audioID, _originAlbumId);
                    NormalPlayAudio();
                }
            }
            else
            {
                if (!isFromInit)
                {
                    AppCore.UI.Show(Main.UIs.WndNetwork, true);
                }
                _ageReadingCommonProxy.SetForceNetRetryAction(() =>
                {
                    LoadAudioData(isFromInit);
                }, OnLoadingFailCallback);

                RegisterRequestControl();
                AppCore.UI.Show(Main.UIs.WndNetwork);
                OnGetFailCallback($"拉取音频标签标签{_originAlbumId}-{_currentPlayAudio.audioID} ", "", "无网络");
            }
        }

        private void GetAudioInfoFail(string code, string msg)
        {
            if (Destroyed)
            {
                return;
            }
            OnGetFailCallback($"拉取音频标签标签{_originAlbumId}-{_currentPlayAudio.audioID}", code, msg);
        }


        private void GetAudioInfoSuccess(BBJsonObject jsonObject)
        {
            if (Destroyed)
            {
                return;
            }
            // A parse or handling error is reported through the fail path with code "-1".
            try
            {
                var audioDownloadData = new AudioDownloadData(jsonObject);
                _ageReadingCommonProxy.SetAudioDown(_currentPlayAudio.audioID, _originAlbumId, audioDownloadData);
                _currentPlayAudioInfo = audioDownloadData;
                AppCore.Facade.SendNotification("agebasedreadingcmds_close_loading");
               
                // The request control is removed once the info is stored, before playback starts.
                RemoveRequestControl();
                NormalPlayAudio();
            }
            catch (Exception e)
            {
                Log.Info(e.Message);
                OnGetFailCallback($"拉取音频标签标签{_originAlbumId}-{_currentPlayAudio.audioID}", "-1", $"解析数据失败");
            }
        }

        /// <summary>
        /// Reports a play failure to analytics, using placeholders when no track is resolved. It
        /// clears _isGetAlbum so the album can be requested again, and removes the request control,
        /// so the next request needs RegisterRequestControl first.
        /// </summary>
        private void OnGetFailCallback(string serveType, string errorCode, string msg)
        {
            if (Destroyed)
            {
                return;
            }
            _isGetAlbum = false;
            Log.Info($"{serveType} 数据获取失败:{errorCode}--{msg}", Color.red);
            if (_currentPlayAudio == null)
            {
                _ageReadingProxy.sharjahEvent.SendAgeReadPlay(_originAlbumId, _originAlbumName, "未获取到", "未获取到", "失败", msg);
            }
            else
            {
                _ageReadingProxy.sharjahEvent.SendAgeReadPlay(_originAlbumId, _originAlbumName, _currentPlayAudio.audioID, _currentPlayAudio.audioName, "失败", msg);
            }

            RemoveRequestControl();
        }

        /// <summary>
        /// Given to the proxy as the failure action of each retry registration; it reports the
        /// failure as a timeout.
        /// </summary>
        private void OnLoadingFailCallback()
        {
            OnGetFailCallback($"loading加载时数据拉取失败", "", "请求超时");
        }
        #endregion
    }

}
