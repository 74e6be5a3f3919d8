/*
 * The mediator runs a panel that lists the review words held by StorageExtensionDataProxy and
 * plays prompt voices. When the play button is pressed, it gathers the segments the current game
 * type needs, downloads any that are out of date, and then enters training. OnInitData resolves
 * proxies and starts loading the fill material, and OnRegistered wires the buttons. OnShowed
 * resets state, fetches the common segment silently when needed, fills the word slots and binds TV
 * controls, while Hide and OnRemoved undo this. Download progress goes from SegmentDownloadWidget
 * into FillDownloadImages, which tweens the material's _FillAmount, and completion goes into
 * OnFinishDownload. The shared flags _isDownloading, _isClickClose, _isDownLoadCommon and
 * _isFinishTitleVoice decide across these callbacks whether voices replay or training starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using App.Main;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.StoryMap;
using XPI;
using static XPI.Aud;
using static XPI.Res;
using Babybus.Evo.AssetToolkit;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using static Hotfix.Audio;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// Registered under NAME; the constructor casts the view component with as, so _view is null if
    /// a component of another type is passed.
    /// </summary>
    public class UI_Wnd_OldDataPanelMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_OldDataPanelMediator";
        private readonly UI_Wnd_OldDataPanelView _view;
        /// <summary>
        /// Index 0 is the template word object from the view; clones made in OnShowed are kept
        /// across shows and hidden rather than destroyed when fewer words are stored.
        /// </summary>
        private List<GameObject> _wordObjs;
        private Tweener _tweener;
        private StorageExtensionDataProxy _exDataProxy;
        private SegmentDownloadProxy _downloadProxy;
        private SharjahEventProxy _sharjahProxy;
        private NetworkStatusProxy _networkStatusProxy;
        /// <summary>
        /// Debounce timestamp shared by the play and close buttons, so pressing either within 0.5 s
        /// of the last accepted press is ignored.
        /// </summary>
        private float _clickButtonTime;
        private bool _isDownloading;
        /// <summary>
        /// Segment list built in the play-button callback and read later by StartDownload,
        /// OpenNetVerification and Hide.
        /// </summary>
        private string[] _segments;
        private AnimationCurve _clickCurve;
        /// <summary>
        /// Set once the common segment is known to be current; together with _isFinishTitleVoice it
        /// gates PlayPicVoice, and _isPlayVoice keeps two picture voices from overlapping.
        /// </summary>
        private bool _isDownLoadCommon;
        private bool _isFinishTitleVoice;
        private bool _isPlayVoice;
        /// <summary>
        /// True while a close confirmation is pending; it blocks entering training after a download
        /// and pauses the idle replay timer until CLOSE_VERIFICATION clears it.
        /// </summary>
        private bool _isClickClose;
        /// <summary>
        /// Seconds of idle time counted by WaitPlayVoiceAgain; each button press resets it to 0.
        /// </summary>
        private float _waitTime;
        private CoroutineID _waitCoroutineID;
        private Material _material;
        private Tween _fillTween;
        /// <summary>
        /// Fill range of the mask material: _max is written at the start of a download (no
        /// progress) and _min is reached at full progress through Lerp(_min, _max, 1 - progress).
        /// </summary>
        private readonly float _max = 1.2f;
        private readonly float _min = -0.1f;
        private float _value = 1.2f;
        /// <summary>
        /// The setter writes only after LoadMaterial has produced _material; before that _value
        /// stays put, e.g. setting 0.5 leaves it at 1.2.
        /// </summary>
        private float FillValue
        {
            get
            {
                return _value;
            }
            set
            {
                if (_value != value)
                {
                    if (_material != null)
                    {
                        _material.SetFloat("_FillAmount", value);
                        _value = value;
                    }
                }
            }
        }
        /// <summary>
        /// Target fill most recently computed by FillDownloadImages.
        /// </summary>
        private float _tem;
        /// <summary>
        /// Time the last fill tween started, used to throttle progress updates to one tween per 0.1
        /// s.
        /// </summary>
        private float _time;
        /// <summary>
        /// True while the spinner is shown; it is also the loop condition of CircleIEnumerator.
        /// </summary>
        private bool _isCircle;
        private CoroutineID _circlreCoroutineID;
        private SegmentDownloadWidget _downloadWidget;
        /// <summary>
        /// Manifest key captured on a TV button press, so a release acts only when the press
        /// happened while this panel's manifest was current.
        /// </summary>
        private string _currentManifestName;
        
        
        public UI_Wnd_OldDataPanelMediator(object viewComponent)
            : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_OldDataPanelView;
        }

        public override List<string> ListenNotices()
        {
            // Besides the panel's own commands, the panel reacts to the close confirmation being
            // dismissed and to a network disconnect.
            var arr = new List<string>();
            arr.Add(StoryMapCmds.SURE_CLOSE_OLD_DATA_PANEL);
            arr.Add(StoryMapCmds.OLD_DATA_PANEL_VERIFY);
            arr.Add(AppCmd.CLOSE_VERIFICATION);
            arr.Add("networkstatuscmds_network_disconnected");
            return arr;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case StoryMapCmds.SURE_CLOSE_OLD_DATA_PANEL:
                    // SURE_CLOSE_OLD_DATA_PANEL is the reply command sent by OnClickCloseButton's
                    // confirmation, so confirming deletes the stored words before the panel
                    // closes.
                    _exDataProxy.DeleteDailyOldWordData();
                    Hide();
                    break;
                case StoryMapCmds.OLD_DATA_PANEL_VERIFY:
                    // OpenNetVerification sends this command as the reply to the download
                    // confirmation, and _segments is already filled by then.
                    StartDownload();
                    break;
                
                case "networkstatuscmds_network_disconnected":
                    // StopDownload clears _isDownloading, so a later result from the widget is
                    // ignored by OnFinishDownload.
                    StopDownload();
                    SendNotification(SegmentDownloadManageCmds.STOP_TIP_AUDIO);
                    SendNotification(AppCmd.SHOW_TOAST, AppCore.GetText("100003"));
                    break;
                case AppCmd.CLOSE_VERIFICATION:
                    // The close confirmation was dismissed: resume the idle timer from zero and
                    // let a finished download enter training again.
                    _isClickClose = false;
                    _waitTime = 0;
                    break;
            }
        }

        // 初始化数据
        public override void OnInitData()
        {
            // The view's template object counts as the first word slot.
            _wordObjs = new List<GameObject>();
            _wordObjs.Add(_view.WordPre);
            if (AppCore.ComplexData != null)
            {
                // The press-animation ease comes from config; without ComplexData a flat curve at
                // 0 is used.
                _clickCurve = AppCore.ComplexData.GetCurve(AppCore.Facade
                    .GetProxy<ConfigProxy>("CommonProxy").clickCurve);
            }
            else
            {
                _clickCurve = AnimationCurve.Constant(0, 1, 0);
            }
    
            _exDataProxy = AppCore.Facade.GetProxy<StorageExtensionDataProxy>(nameof(StorageExtensionDataProxy));
            _downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>(nameof(SegmentDownloadProxy));
            _sharjahProxy = AppCore.Facade.GetProxy<SharjahEventProxy>(nameof(SharjahEventProxy));
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>(nameof(NetworkStatusProxy));
            // Loading is asynchronous, so fill updates are dropped until the material copy is
            // assigned.
            LoadMaterial();
        }

        // 注册mediator
        protected override void OnRegistered()
        {
            // The play and game buttons share one handler, so both start the same
            // download-or-train flow.
            _view.Play_Button.onClick.AddListener(OnClickPlayButton);
            _view.Close_Button.onClick.AddListener(OnClickCloseButton);
            _view.Game_Buttton.onClick.AddListener(OnClickPlayButton);
            // This widget is reused by NormalStartDownload for every play-triggered download.
            _downloadWidget = AddWidget<SegmentDownloadWidget>(_view.transform);
        }
        
        // 注销mediator
        protected override void OnRemoved()
        {
            // Listeners are cleared and pending coroutines and the pulse tween are stopped so none
            // of them runs against a removed mediator.
            _view.Play_Button.onClick.RemoveAllListeners();
            _view.Close_Button.onClick.RemoveAllListeners();
            _view.Game_Buttton.onClick.RemoveAllListeners();
            if (_waitCoroutineID != null)
            {
                SGlobal.CurrentScene?.Coroutine?.Remove(_waitCoroutineID);
            }
            if (_circlreCoroutineID != null)
            {
                SGlobal.CurrentScene?.Coroutine?.Remove(_circlreCoroutineID);
            }
            _tweener?.Kill();
        }

        public override void OnShowed()
        {
            base.OnShowed();
            // Reset state carried over from a previous show before any voice or download callback
            // can read it.
            _isClickClose = false;
            _waitTime = 0;
            _isFinishTitleVoice = false;
            SendNotification(AppCmd.HIDE_GUIDE);
            _sharjahProxy.SendMapPopAppears(SharjahEventProxy.WindowType.旧字复习);
            SendNotification("storymapcmds_hide_map_activity");
            // The picture voice needs both this title voice to finish and the common segment to be
            // ready, and whichever happens last starts it.
            PlayVoice();
            // If the common segment is outdated, it is fetched silently through a separate widget,
            // and on success the catalog is loaded with isShoPic false, so the game picture is
            // instantiated only in the up-to-date branch.
            if (_downloadProxy.CheckNeedUpdateSegment(R.Main.segments.oldwordreviewcommon))
            {
                var segments =
                    new string[] {R.Main.segments.oldwordreviewcommon};
                var widget = AddWidget<SegmentDownloadWidget>(_view.transform);
                widget.Init(segments, null, null,(exception) =>
                {
                    if (Destroyed)
                    {
                        return;
                    }
                    if (exception == null)
                    {
                        _isDownLoadCommon = true;
                        LoadGameImage(true, false,true);
                    }
                });
                SendNotification(SegmentDownloadManageCmds.DOWNLOAD_SEGMENT_SILENCE, segments);
            }
            else
            {
                _isDownLoadCommon = true;
                LoadGameImage(false, true,true);
            }
            // Clone only the missing slots: with 3 words and 1 object, 2 clones are made; with 1
            // word and 3 objects, num is negative, nothing is cloned and the extra slots are
            // hidden below.
            var num = _exDataProxy.reviewWords.Count - _wordObjs.Count;
            if (num > 0)
            {
                for (int i = 0; i < num; i++)
                {
                    // Each clone copies the template and is parented under the word area.
                    var obj = GameObject.Instantiate(_wordObjs[0],_view.WordArea_RectTransform);
                    _wordObjs.Add(obj);
                }
            }
            
            for (int i = 0; i < _wordObjs.Count; i++)
            {
                if (i < _exDataProxy.reviewWords.Count)
                {
                    _wordObjs[i].GetComponentInChildren<TMP_Text>().text = _exDataProxy.reviewWords[i];
                    _wordObjs[i].SetActive(true);
                }
                else
                {
                    _wordObjs[i].SetActive(false);
                }
            }
            
            _view.gameObject.SetActive(true);
            // Endless yoyo pulse on the play button, linked to its GameObject; it is killed on
            // click, in Hide and in OnRemoved.
            _tweener = _view.Play_Button.transform.DOScale(1.1f, 0.5f).SetLoops(-1, LoopType.Yoyo)
                .SetLink(_view.Play_Button.gameObject);
            ShowGuide();
            BindTVButton();
        }

        private async void ShowGuide()
        {
            // On non-TV devices only: wait for the guide window, then point the click guide at the
            // play button if the panel still exists.
            if (!ChineseCharacterUtility.IsTV())
            {
                await AppCore.UI.ShowAsync(UIs.WndGuide).SuppressCancellationThrow();
                if (Destroyed)
                {
                    return;
                }

                if (_view.Play_Button != null)
                {
                    SendNotification(AppCmd.SHOW_CLICK_GUIDE, _view.Play_Button.transform.position);
                }
            }
        }

        // 关闭面板
        private void Hide()
        {
            // If a play-triggered download is running, its widget callback is cleared before
            // closing; an exception is logged so the rest of the teardown still runs.
            try
            {
                if (_isDownloading && _segments != null && _segments.Length != 0)
                {
                    _downloadWidget?.ClearCallback();
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
            }

            UnBindTVButton();
            AppCore.UI.Close(UIs.WndOldDataPanel);
            _tweener?.Kill();
           
            // Stop the pending idle replay coroutine so no voice replays after closing.
            if (_waitCoroutineID != null)
            {
                SGlobal.CurrentScene?.Coroutine?.Remove(_waitCoroutineID);
            }
            SendNotification(AppCmd.HIDE_CLICK_GUIDE);
            // Reset the download visuals and flag if the panel closes mid-download.
            if (_isDownloading)
            {
                StopDownload();
            }
            // Restore the map activity hidden in OnShowed and report the close result.
            SendNotification("storymapcmds_show_map_activity");
            _sharjahProxy.SendMapPopResults(SharjahEventProxy.WindowType.旧字复习, SharjahEventProxy.WindowCloseType.关闭);
            SendNotification("storymapcmds_begin_vip_boss_show");
        }
        // 加载游戏图片
        private async void LoadGameImage(bool isWait, bool isShoPic,bool isPlayVoice)
        {
            // The catalog of the common segment is loaded first; cancellation is suppressed, so
            // the Destroyed check is what stops work after teardown.
            await AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").LoadSegmentCatalog(R.Main.segments.oldwordreviewcommon, ProjectID.Main).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }
            if (isPlayVoice)
            {
                // isLoadCatalog is false because the catalog was just loaded here; PlayPicVoice
                // still does nothing until the title voice has finished.
                PlayPicVoice(false);
            }
            
            if (isShoPic)
            {
                // The game prefab for the current type is instantiated under Game_Image, and the
                // texture of its child found by the name used here is copied onto Download_Image,
                // so the progress mask covers the game picture.
                var res =
                 await AppCore.Res.LoadAsync<GameObject>(GetGameImagePath(), Token);
                if (!Destroyed && res.IsLoaded)
                {
                    var image = GameObject.Instantiate(res.Result, _view.Game_Image.transform).transform.Find("背景")
                        .GetComponent<RawImage>();
                    _view.Download_Image.texture = image.texture;
                }
            }
        }
    
        private void OnClickPlayButton()
        {
            // Debounce: a press at 10.3 s after one accepted at 10.0 s returns here.
            if (Time.realtimeSinceStartup - _clickButtonTime < 0.5f)
            {
                return;
            }
            _clickButtonTime = Time.realtimeSinceStartup;
            _waitTime = 0;
            // While downloading, a press only replays the downloading voice.
            if (_isDownloading)
            {
                ChineseCharacterUtility.PlayDownloadVoice();
                return;
            }
            _tweener?.Kill();
            SendNotification(AppCmd.HIDE_CLICK_GUIDE);
            // After the short press animation, the segment list is built: review segments for the
            // current game type, then studywindow, then every segment of each review word.
            _view.Play_Button.transform.DOScale(1.05f, 0.2f).SetEase(_clickCurve).SetLink(_view.Play_Button.gameObject).OnComplete(() =>
            {
                List<string> allSegments = new List<string>();
                SegmentProxy segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>(nameof(SegmentProxy));
                OldWordGameType gameType = _exDataProxy.GetCurItemType();
                allSegments.AddRange(segmentProxy.GetOldReviewSeg(gameType, false));
                allSegments.Add(R.Main.segments.studywindow);

                allSegments.AddRange(segmentProxy.GetWordAllSegmentName(_exDataProxy.reviewWords.ToArray(), false));
                _segments = allSegments.ToArray();
                if (_segments == null || _segments.Length == 0)
                {
                    EnterTrain();
                    return;
                }
                // If any segment is outdated, a network check runs with OpenNetVerification as its
                // callback, and the download starts at once only when the check returns true.
                if (_downloadProxy.CheckNeedUpdateSegmentAll(new List<string>(_segments)))
                {
                    if (_networkStatusProxy.DownloadNetworkCheck(_segments, OpenNetVerification))
                    {
                        StartDownload();
                    }
                }
                else
                {
                    EnterTrain();
                }
            });
        }

        private void OpenNetVerification()
        {
            // The total size of _segments is shown in the download confirmation, whose reply
            // command OLD_DATA_PANEL_VERIFY leads HandleNotices to StartDownload.
            long size = _downloadProxy.GetSegmentSize(_segments);
            AppCore.Facade.SendNotification(AppCmd.OPEN_DOWNLOAD_VERIFICATION, StoryMapCmds.OLD_DATA_PANEL_VERIFY, size);
        }
        
        private void OnClickCloseButton()
        {
            if (Time.realtimeSinceStartup - _clickButtonTime < 0.5f)
            {
                return;
            }
            // The panel is not hidden here; it closes only when the confirmation replies with
            // SURE_CLOSE_OLD_DATA_PANEL, and _isClickClose meanwhile pauses replay and blocks
            // entering training.
            _waitTime = 0;
            _isClickClose = true;
            _clickButtonTime = Time.realtimeSinceStartup;
            AppCore.Facade.SendNotification(AppCmd.OPEN_VERIFICATION, StoryMapCmds.SURE_CLOSE_OLD_DATA_PANEL);
        }

        private void FillDownloadImages(float value)
        {
            // Progress callback from the widget, ignored once the download has stopped or the
            // panel is gone.
            if (!_isDownloading || Destroyed)
            {
                return;
            }
            // Throttle: _time is set only when a tween starts, so skipped or equal values do not
            // push the next allowed update further back.
            if (Time.realtimeSinceStartup - _time < 0.1f)
            {
                return;
            }
            if (value > 1)
            {
                value = 1;
            }
            // The spinner stays until progress passes 10%, after which the fill mask alone shows
            // progress.
            if (_isCircle && value > 0.1f)
            {
                _view.Circle.SetActive(false);
                _isCircle = false;
                if (_circlreCoroutineID != null)
                {
                    SGlobal.CurrentScene?.Coroutine?.Remove(_circlreCoroutineID);
                }
            }
            // Progress is inverted onto the fill range: 0 gives 1.2, 0.5 gives 0.55, and 1 gives
            // -0.1.
            _tem = Mathf.Lerp(_min, _max, (1 - value));
            if (FillValue == _tem)
            {
                return;
            }
            _time = Time.realtimeSinceStartup;
            if (_fillTween != null && _fillTween.IsActive())
            {
                _fillTween.Kill();
            }
            // Any running fill tween is killed and a 0.1 s tween is started toward the new target
            // through FillValue, linked to Download_Image.
            _fillTween = DOTween.To(() => FillValue, x => FillValue = x, _tem, 0.1f).SetLink(_view.Download_Image.gameObject);
        }
        
        
        private void StartDownload()
        {
            // The flag is set before either path starts, because OnFinishDownload ignores results
            // while it is false.
            _isDownloading = true;
            if (ChineseCharacterUtility.IsPreinstall())
            {
                // On preinstall builds the download goes through GlobalEventProxy, with
                // OnFinishDownload for the result and StopDownload as the last callback, and no
                // mask or spinner is shown.
                AppCore.Facade.GetProxy<GlobalEventProxy>(nameof(GlobalEventProxy)).DownloadSegment(_segments,OnFinishDownload, null, StopDownload);
            }
            else
            {
                NormalStartDownload();
            }
        }
        private void NormalStartDownload()
        {
            _isDownloading = true;
            // Reset the mask to the no-progress value before the image is shown.
            FillValue = _max;
            _view.Download_Image.gameObject.SetActive(true);
            // UI中加载
            _downloadWidget.Init(_segments, null, FillDownloadImages, OnFinishDownload, null);
            // 逻辑中开始下载
            AppCore.Facade.SendNotification(SegmentDownloadManageCmds.DOWNLOAD_SEGMENT, _segments);
            // The spinner rotates until the first progress report above 10% or until StopDownload.
            _isCircle = true;
            _view.Circle.SetActive(true);
            _circlreCoroutineID = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, CircleIEnumerator());
        }

        private IEnumerator CircleIEnumerator()
        {
            // Turns the spinner 30° clockwise every 0.1 s, a full turn every 1.2 s, and ends once
            // _isCircle is false.
            while (_isCircle)
            {
                yield return Coro.Wait(0.1f);
                _view.Circle.transform.localEulerAngles = _view.Circle.transform.localEulerAngles + new Vector3(0, 0, -30);
            }
        }

        public void StopDownload()
        {
            // Repeated calls are harmless: after the first, the guard returns at once.
            if (!_isDownloading)
            {
                return;
            }

            _isDownloading = false;
            // Only this panel's flag, mask and spinner are reset here.
            _view.Download_Image.gameObject.SetActive(false);
            if (_isCircle)
            {
                _view.Circle.SetActive(false);
                _isCircle = false;
                if (_circlreCoroutineID != null)
                {
                    SGlobal.CurrentScene?.Coroutine?.Remove(_circlreCoroutineID);
                }
            }
        }

        /// <summary>
        /// 下载完成/失败事件
        /// </summary>
        /// <param name="exception"></param>
        private void OnFinishDownload(Exception exception)
        {
            // Late results after StopDownload, for example after a network disconnect, are dropped
            // here.
            if (!_isDownloading)
            {
                return;
            }
            // 界面已经销毁
            if (Destroyed)
            {
                return;
            }
            if (exception == null)
            {
                DownloadSuccess();
            }
            else
            {
                DownloadFail(exception);
            }
            // Called after handling so that the flag is still true while DownloadSuccess or
            // DownloadFail runs.
            StopDownload();
        }

        /// <summary>
        /// 分类下载成功
        /// </summary>
        private void DownloadSuccess()
        {
            // A pending close confirmation keeps a finished download from entering training.
            if (_isClickClose)
            {
                return;
            }
            EnterTrain();
        }

        /// <summary>
        /// 下载失败处理
        /// </summary>
        /// <param name="exception"></param>
        private void DownloadFail(Exception exception)
        {
            // A disconnect shows the same toast as the disconnect notice; otherwise a tip mapped
            // from the exception is shown if one exists, and the error is logged.
            SendNotification(SegmentDownloadManageCmds.STOP_TIP_AUDIO);
            if (_networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
            {
                SendNotification(AppCmd.SHOW_TOAST, AppCore.GetText("100003"));
                return;
            }
            string tipStr = ChineseCharacterUtility.GetDownloadExTip(exception);
            if (!string.IsNullOrEmpty(tipStr))
            {
                SendNotification(AppCmd.SHOW_MESSAGE_TIP, "", tipStr);
            }
            Log.Error(exception.Message);
        }
    
        // 获取游戏的预制体路径
        private string GetGameImagePath()
        {
            // Any game type not listed falls back to the same prefab as 救小滴答.
            switch (_exDataProxy.GetCurItemType())
            {
                case OldWordGameType.跳沙地:
                    return "oldwordreviewcommon.seg/prefab/互动/跳沙坑.prefab";
                case OldWordGameType.救小滴答:
                    return "oldwordreviewcommon.seg/prefab/互动/救小滴答.prefab";
                case OldWordGameType.爬梯踩怪:
                    return "oldwordreviewcommon.seg/prefab/互动/爬梯踩怪.prefab";
                case OldWordGameType.躲避小熊:
                    return "oldwordreviewcommon.seg/prefab/互动/躲避小熊.prefab";
            }

            return "oldwordreviewcommon.seg/prefab/互动/救小滴答.prefab";
        }
    
        // 播放语音
        private async void PlayVoice()
        {
            // Plays the title voice and waits its length, or skips the wait if no playback info
            // came back, then hands over to PlayPicVoice with a catalog load first.
            IAudioPlaybackInfo info = null;
            info = await Audio.Voice.PlayAsync("_com#storymap/audio/voice/vdt00001.ogg", Token);
            if (Destroyed)
            {
                return;
            }

            if (info != null)
            {
                await UniTask.Delay(TimeSpan.FromSeconds(info.Length)).SuppressCancellationThrow();
                if (Destroyed)
                {
                    return;
                }
            }
            _isFinishTitleVoice = true;
            PlayPicVoice(true);
        }

        private async void PlayPicVoice(bool isLoadCatalog)
        {
            // Runs only once the common segment is ready and the title voice is done, and never
            // while another picture voice is in progress.
            if (_isDownLoadCommon && _isFinishTitleVoice && !_isPlayVoice)
            {
                _isPlayVoice = true;
                if (isLoadCatalog)
                {
                    await AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").LoadSegmentCatalog(R.Main.segments.oldwordreviewcommon, ProjectID.Main);
                    if (Destroyed)
                    {
                        return;
                    }
                }
                
                // While a verification window is open the voice is skipped, but the replay is
                // still scheduled below.
                if (!AppCore.UI.IsShowing(UIs.WndVerification) && !AppCore.UI.IsShowing(UIs.WndChangeVerifyPassword))
                {
                    IAudioPlaybackInfo info = null;
                    var gameType = _exDataProxy.GetCurItemType();
                    switch (gameType)
                    {
                        case OldWordGameType.救小滴答:
                            info = await Audio.Voice.PlayAsync("oldwordreviewcommon.seg/audio/voice/vfx11006.ogg", Token);
                            if (Destroyed)
                            {
                                return;
                            }
                            break;
                        case OldWordGameType.跳沙地:
                            info = await Audio.Voice.PlayAsync("oldwordreviewcommon.seg/audio/voice/vfx11005.ogg", Token);
                            if (Destroyed)
                            {
                                return;
                            }
                            break;
                        case OldWordGameType.爬梯踩怪:
                            info = await Audio.Voice.PlayAsync("oldwordreviewcommon.seg/audio/voice/vfx11007.ogg", Token);
                            if (Destroyed)
                            {
                                return;
                            }
                            break;
                        case OldWordGameType.躲避小熊:
                            info = await Audio.Voice.PlayAsync("oldwordreviewcommon.seg/audio/voice/vfx11008.ogg", Token);
                            if (Destroyed)
                            {
                                return;
                            }
                            break;
                    }
                   
                    await UniTask.Delay(TimeSpan.FromSeconds(info.Length)).SuppressCancellationThrow();
                    if (Destroyed)
                    {
                        return;
                    }
                }

                // Each playback schedules the next, so the picture voice repeats after its own
                // length plus 5 s of idle time while the view is active.
                _isPlayVoice = false;
                if (_view.gameObject.activeSelf)
                {
                    _waitCoroutineID = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, WaitPlayVoiceAgain());
                }
            }
        }

        private IEnumerator WaitPlayVoiceAgain()
        {
            // Idle time counts only while no close confirmation is pending; e.g. if one opens at 3
            // s the count stays at 3 until CLOSE_VERIFICATION resets it to 0.
            while (true)
            {
                yield return null;
                if (!_isClickClose)
                {
                    _waitTime += Time.deltaTime;
                    if (_waitTime > 5)
                    {
                        break;
                    }
                }
            }
            
            _waitTime = 0;
            PlayPicVoice(false);
        }

        private async void LoadMaterial()
        {
            // A copy of the loaded material is assigned, so writing _FillAmount changes only this
            // panel's mask and not the shared asset.
            var res = await AppCore.Res.LoadAsync<Material>("_com#storymap/material/下载遮罩.mat", Token);
            if (Destroyed || !res.IsLoaded)
            {
                return;
            }
            _material = new Material(res.Result);
            _view.Download_Image.material = _material;
        }
        
        private void EnterTrain()
        {
            // Enters training, hides the TV cursor, and reports the panel result as 跳转.
            _exDataProxy.EnterTraining();
            EnterTrainOnTV();
            _sharjahProxy.SendMapPopResults(SharjahEventProxy.WindowType.旧字复习, SharjahEventProxy.WindowCloseType.跳转);
        }

        public override void OnPrepareDispose()
        {
            // TV and escape bindings are also released on dispose, in case Hide never ran.
            base.OnPrepareDispose();
            UnBindTVButton();
        }

        private void BindTVButton()
        {
            // The escape handler is registered on TV or when the back button is enabled; the rest
            // applies to TV only: a manifest, an item config anchored on the close button, OK
            // bindings for both buttons, press and release handlers, and after 0.2 s the play
            // button as default item.
            if (ChineseCharacterUtility.IsTV() || ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.RegisterHandler(OnPressEscape);
            }
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }
            SendNotification("tvremotecontrollercmds_add_manifest", NAME);
            var itemConfig = _view.gameObject.GetComponent<RemoteControlItemConfig>();
            if (itemConfig == null)
            {
                itemConfig = _view.gameObject.AddComponent<RemoteControlItemConfig>();
            }

            var configInfo = new RemoteControlItemConfigInfo();
            configInfo.item = _view.Close_Button.gameObject;
            configInfo.anchor = _view.Close_Button.gameObject;
            configInfo.screenOffset = new Vector2(5, -5);
            itemConfig.configs.Add(configInfo);
            SendNotification("tvremotecontrollercmds_add_item_config", NAME,  itemConfig);
            SendNotification("tvremotecontrollercmds_add_button", NAME, (int)RemoteControlButton.Ok, _view.Play_Button.gameObject);
            SendNotification("tvremotecontrollercmds_add_button", NAME, (int)RemoteControlButton.Ok, _view.Close_Button.gameObject);
            
            RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
            RemoteControlManager.Caster.Add("HandleRelease", OnReleaseTVButton);
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                SendNotification("tvremotecontrollercmds_set_default_item", NAME, _view.Play_Button.gameObject);
            }, 0.2f, true);
        }

        private void UnBindTVButton()
        {
            if (ChineseCharacterUtility.IsTV() || ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }
            // Button and manifest notifications are sent only if the manifest was registered,
            // while press and release handlers are removed in every TV case.
            var manifest = RemoteControlManager.GetManifest<RemoteControlListManifest>(NAME);
            if (manifest != null)
            {
                SendNotification("tvremotecontrollercmds_remove_button", NAME, (int)RemoteControlButton.Ok, _view.Play_Button.gameObject);
                SendNotification("tvremotecontrollercmds_remove_button", NAME, (int)RemoteControlButton.Ok, _view.Close_Button.gameObject);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_item_config", NAME);
                SendNotification("tvremotecontrollercmds_remove_manifest", NAME);
            }
            
            RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
            RemoteControlManager.Caster.Remove("HandleRelease", OnReleaseTVButton);
            RemoteControlManager.IsShowCursor = false;
        }

        private void EnterTrainOnTV()
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }
            RemoteControlManager.IsShowCursor = false;
        }

        private void OnPressTVButton(object buttonObject)
        {
            // Remember which manifest was current when the button went down.
            _currentManifestName = RemoteControlManager.CurrentManifest.key;
        }

        private void OnReleaseTVButton(object buttonObject)
        {
            // A release whose press belonged to another manifest is ignored and the stored key is
            // cleared.
            if (_currentManifestName != NAME)
            {
                _currentManifestName = null;
                return;
            }

            _currentManifestName = null;
            if (!_view.gameObject.activeSelf)
            {
                return;
            }

            // While a verification window is open, TV input must not trigger the close
            // confirmation again.
            if (AppCore.UI.IsShowing(UIs.WndVerification) || AppCore.UI.IsShowing(UIs.WndChangeVerifyPassword))
            {
                return;
            }

            // Only the Back button acts on release, opening the close confirmation.
            if ((RemoteControlButton) buttonObject == RemoteControlButton.Back)
            {
                OnClickCloseButton();
            }
        }
        private bool OnPressEscape()
        {
            // On non-TV devices with the back button enabled, escape opens the close confirmation;
            // on TV it does nothing here, since Back is handled on release. It returns true in
            // every case.
            if (!ChineseCharacterUtility.IsTV() && ChineseCharacterUtility.IsOpenBackButton())
            {
                OnClickCloseButton();
            }
            return true;
        }
    }
}
