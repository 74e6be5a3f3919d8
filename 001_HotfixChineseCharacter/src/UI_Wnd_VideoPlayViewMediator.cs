/*
 * Plays the videos of one album and keeps a scrolling menu of its items in step with what is
 * playing. When shown, it reads the album id, optional media id and optional album name from the
 * view data. It then takes the album's media list from a cached proxy or requests it over the
 * network, and hands the chosen item to PlayAVProWidget. Menu item widgets come from a pool that
 * is reused between shows. Notices from the download and VIP windows, and the widget's finish
 * callback, all lead back into the same play path. That path shares _infoPage, _curIndex,
 * _currentPlayMedia and _lastSelectItem.
 */
using System;
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using ArabicSupport;
using Babybus.Evo.RemoteControl;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using DG.Tweening.Core;
using ILRuntime.Redstone;
using Hotfix.ChineseCharacter.AgeReading;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using Babybus.Evo.ScreenAdapter;
using static UnityEngine.Object;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_VideoPlayViewMediator : ViewMediator
	{
        public const string NAME = "UI_Wnd_VideoPlayViewMediator";

        readonly UI_Wnd_VideoPlayViewView _view;
        private PlayAVProWidget _videoWidget;
        private NetworkMessageProxy _networkMessageProxy;
        private NetworkStatusProxy _networkStatusProxy;
        private AgeReadingProxy _ageReadingProxy;
        private AgeReadingCommonProxy _ageReadingCommonProxy;
        private GameProxy _gameProxy;
        /// <summary>
        /// True from ResetState on show until the back button; notice handlers and the delayed
        /// refresh check it so work arriving after leaving is dropped, and OnShowed uses it to skip
        /// a second initialisation.
        /// </summary>
        private bool _isShow;
        /// <summary>
        /// Guards against a second album request while one is in flight; cleared in both the
        /// success and fail callbacks.
        /// </summary>
        private bool _isGetAlbum;
        /// <summary>
        /// Set once the album media list is known (cached or fetched); the download and to-screen
        /// buttons refuse to act until then.
        /// </summary>
        private bool _isHasAlbumInfo;
        private string _originMediaId;
        private string _originAlbumId;
        private string _originAlbumName;
        /// <summary>
        /// After SetCurrentPlayVideo this is one past the index of the playing item, so it names
        /// the next item to auto-play; CheckCurIndex and CheckFreeIndex instead set it to the item
        /// to play next.
        /// </summary>
        private int _curIndex;
        private AlbumMediaServerResult _infoPage;
        private GameObject _menuItemPrefab;
        private RectTransform _contentRectTrans;
        private RectTransform _menuRectTransform;
        private VIdeoItemWidget _lastSelectItem;
        /// <summary>
        /// Every item widget ever instantiated; entries are hidden and reused by index on later
        /// shows rather than destroyed.
        /// </summary>
        private List<VIdeoItemWidget> _itemPoolList = new List<VIdeoItemWidget>();
        /// <summary>
        /// The items active for the current album, in menu order; cleared on each show and refilled
        /// from the pool.
        /// </summary>
        private List<VIdeoItemWidget> _itemList = new List<VIdeoItemWidget>();
        private AlbumMediaData _currentPlayMedia;
        /// <summary>
        /// The one pending delayed SetPlayMenuPos call; each play disposes the previous handler so
        /// only the latest fires.
        /// </summary>
        private ITimeHandler _timeHandler;
        private ToScreenWidget _toScreenWidget;
        private GameObject _topButton;  /// 右上角按钮Top(语音识别)
        
        /// <summary>
        /// Click throttling for menu items: _clickTimer marks the start of a 2 second window,
        /// _clickTimes counts clicks inside it, and _isBanClick drops clicks after the fifth.
        /// </summary>
        private bool _isBanClick;
        private int _clickTimes;
        private float _clickTimer;

        public UI_Wnd_VideoPlayViewMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_VideoPlayViewView;
        }

        public override List<string> ListenNotices()
        {
            return new ()
            {
                "agereadingcmds_close_download_view",
                "agereadingcmds_buy_vip_suc",
                "agereadingcmds_close_vip_view",
                "agereadingcmds_onclick_download_item",
                "agereadingcmds_recover_video_play",
                "appcmd_application_pause",
                "appcmd_need_refresh_scene",
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "agereadingcmds_close_download_view":
                    CloseDownloadView();
                    break;
                case "agereadingcmds_buy_vip_suc":
                    if (!_isShow)
                    {
                        return;
                    }

                    _videoWidget?.ShowPlayVideo(_currentPlayMedia, _originAlbumId, _originAlbumName);
                    break;
                case "agereadingcmds_close_vip_view":
                    CloseVipView();
                    break;
                case "agereadingcmds_onclick_download_item":
                {
                    // The download view sends the media id as the first argument; unknown ids are
                    // ignored.
                    var itemWidget = GetMediaItem(args[0].ToString());
                    if (itemWidget == null)
                    {
                        return;
                    }

                    OnClickVideoItem(itemWidget);
                    // Scrolls at once here, instead of through the 0.3 s timeout the play paths
                    // use, so the menu follows the item picked in the download view.
                    SetPlayMenuPos();
                    break;
                }
                case "agereadingcmds_recover_video_play":
                    // Both closing outcomes of the VIP window opened from a menu item raise this
                    // notice, so the flag is cleared even when the view is no longer shown.
                    _ageReadingProxy._isInVipPanel = false;
                    if (!_isShow)
                    {
                        return;
                    }
                    _videoWidget?.OnClickPlayBtn();
                    break;
                case "appcmd_application_pause":
                    _videoWidget?.OnApplicationPause((bool)args[0]);
                    break;
                case "appcmd_need_refresh_scene":
                    ShowTopButton();
                    break;
            }
        }

        public override void OnInitData()
        {
            _networkMessageProxy = Facade.GetProxy<NetworkMessageProxy>("NetworkMessageProxy");
            _networkStatusProxy = Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            _ageReadingProxy = Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy");
            _ageReadingCommonProxy = Facade.GetProxy<AgeReadingCommonProxy>("AgeReadingCommonProxy");
            _gameProxy = Facade.GetProxy<GameProxy>("GameProxy");

            // Foreign and Harmony channels get no cast-to-screen button.
            if (ChineseCharacterUtility.IsForeignChannel() || ChineseCharacterUtility.IsHarmony())
            {
                _view.ToScreen.SetActive(false);
            }
        }

        public override void OnInitWidget()
        {
            _contentRectTrans = _view.Content.GetComponent<RectTransform>();
            _menuRectTransform = _view.PlayMenu_ScrollRect.GetRectTransform();
            _videoWidget = AddWidget<PlayAVProWidget>(_view.View.transform);
            // LastPlayFinish is the finish callback that drives auto-advance to the next item.
            _videoWidget.Init(_view, LastPlayFinish);
            _toScreenWidget = AddWidget<ToScreenWidget>(_view.ToScreen.transform);
        }

        protected override void OnRegistered()
        {
            _view.Back_Button.onClick.AddListener(OnClickBackBtn);
            _view.Lock_Button.onClick.AddListener(OnClickLockBtn);
            _view.ToScreen_Button.onClick.AddListener(OnClickToScreen);
            _view.Download_Button.onClick.AddListener(OnClickDownloadBtn);
            _view.Play_Button.onClick.AddListener(OnClickPlayBtn);
            _view.Shua_xin_Button.onClick.AddListener(OnClickRefresh);
        }

        protected override void OnRemoved()
        {
            _view.Back_Button.onClick.RemoveAllListeners();
            _view.Lock_Button.onClick.RemoveAllListeners();
            _view.ToScreen_Button.onClick.RemoveAllListeners();
            _view.Download_Button.onClick.RemoveAllListeners();
            _view.Play_Button.onClick.RemoveAllListeners();
            _view.Shua_xin_Button.onClick.RemoveAllListeners();
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }

            if (_timeHandler != null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_timeHandler);
            }
        }

        public override void OnShowed()
        {
            base.OnShowed();
            
            // Run on every show, before the _isShow guard, so download end callbacks are removed
            // even when initialisation is skipped.
            _ageReadingProxy.DownloadControl.RemoveAllDownloadAutoEndCallback("");
            // Needs at least the album id in data[0]; data[1] (media id) and data[2] (album name)
            // fall back to empty strings.
            if (_isShow || _view.data.Length == 0) return;
            _originAlbumId = _view.data[0].ToString();
            _originMediaId = _view.data.Length > 1 ? _view.data[1]?.ToString() : string.Empty;
            _originAlbumName = _view.data.Length > 2 ? _view.data[2]?.ToString() : string.Empty;
            // Clears any earlier network failure state so the refresh button does nothing until a
            // new failure is recorded.
            _ageReadingCommonProxy.SetNetDisState(MediaNetDisState.None);
            ResetState();

            var infoPage = _ageReadingCommonProxy.GetAlbumMediaInfo(_originAlbumId);
            if (infoPage != null)
            {
                _isHasAlbumInfo = true;
                _infoPage = infoPage;
                // Cached and fetched paths run the same order: pick the start index, play it, then
                // build the menu, because CreateMenuItems highlights _currentPlayMedia, which
                // PlayVideo sets.
                CheckCurIndex();
                PlayVideo();
                CheckMenuItems();
            }
            else
            {
                GetAlbumMediaInfoPage();
            }

            SendNotification("armainpanelcmds_hide_main_panel");
            Adaptive();
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
            }

            // Also run again on the refresh-scene notice, so the button is rebuilt there too.
            ShowTopButton();
        }

        private void ShowTopButton()
        {
            // Only albums the proxy marks for voice recognition get the top button.
            if (!_ageReadingCommonProxy.IsVoicerecognition(_originAlbumName, _originAlbumId))
            {
                return;
            }

            // Destroys any earlier button first so repeated calls leave at most one instance.
            if (_topButton != null)
            {
                Destroy(_topButton);
                _topButton = null;
            }
            LoadTopButton().Forget();
        }

        private async UniTaskVoid LoadTopButton()
        {
            var appVersionProxy = Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            var haveDlApkRecognition = appVersionProxy.HaveGetApk("com.lormevo.babybus.voicerecognition");
            // VIP users skip the button when the recognition package is present or the channel is
            // not the normal one.
            if (_gameProxy.IsVip() && (haveDlApkRecognition || !_ageReadingCommonProxy.IsNormalChanel()))
            {
                return;
            }
            Res.IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("agereading.seg/prefab/videoplayview/topbutton.prefab", Token);
            // The load is asynchronous: stop if the mediator was destroyed, or if another call
            // already created a button meanwhile.
            if (Destroyed || _topButton != null)
            {
                return;
            }
            // Parented beside the Download button, under the same parent.
            _topButton = Instantiate(res.Result, _view.Download.transform.parent);
            AddWidget<TopButtonWidget>(_topButton.transform);
        }

        private void Adaptive()
        {
            // The safe-area container is the grandparent of the Back object; the screen-adapt
            // notice receives it.
            var container = _view.Back.transform.parent.parent.GetComponent<SafeAreaAdaptiveContainer>();
            SendNotification("screenadaptivecmds_adapt_ui", container);
        }

        private void ResetState()
        {
            _isHasAlbumInfo = false;
            _isShow = true;
            // With _curIndex at 0, a media id missing from the album makes playback start at the
            // first item.
            _curIndex = 0;
            _view.Slider_Slider.value = 0;
            _videoWidget.ReState();
            // Hides pooled items rather than destroying them; CreateMenuItems reuses them.
            MenuItemClear();
        }

        private bool CheckFreeIndex()
        {
            if (_infoPage.albumMediaData == null)
            {
                return false;
            }

            for (int i = 0; i < _infoPage.albumMediaData.Length; i++)
            {
                // The second test does not depend on i, so when the proxy reports the album as not
                // needing VIP the first item is chosen; otherwise the first item that is not
                // marked as needing VIP is chosen. Example: items [VIP, free, free] in a VIP album
                // give _curIndex 1.
                if (!_infoPage.albumMediaData[i].CheckIsNeedVip() ||
                    !_ageReadingProxy.CheckIsNeedVipFromAllFreeAlbum(_originAlbumId))
                {
                    // Stores the index itself, not index + 1, so the following LastPlayEnd plays
                    // this very item.
                    _curIndex = i;
                    return true;
                }
            }

            return false;
        }

        private void CheckCurIndex()
        {
            if (_infoPage.albumMediaData == null)
            {
                return;
            }
            
            for (int i = 0; i < _infoPage.albumMediaData.Length; i++)
            {
                // Leaves _curIndex unchanged when no media id matches.
                if (_infoPage.albumMediaData[i].mediaID == _originMediaId)
                {
                    _curIndex = i;
                    break;
                }
            }
        }

        private void PlayVideo()
        {
            // An empty album shows a toast and leaves _currentPlayMedia unset.
            if (_infoPage?.albumMediaData == null || _infoPage.albumMediaData.Length == 0)
            {
                SendNotification("appcmd_skip_show_toast", "没有视频数据，请联系客服");
                return;
            }

            SetCurrentPlayVideo();
            // Reports the click for the starting item with the source the proxy recorded for this
            // visit.
            _ageReadingProxy.sharjahEvent.SendAgeReadClick(_originAlbumId, _originAlbumName, _currentPlayMedia.mediaID, _currentPlayMedia.name, _ageReadingCommonProxy.GetCurrentAgeReadFrom());
            _videoWidget.ShowPlayVideo(_currentPlayMedia, _originAlbumId, _originAlbumName);
            _timeHandler?.Dispose();
            // Waits 0.3 s before scrolling, presumably so the menu built in CheckMenuItems has its
            // size.
            _timeHandler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, SetPlayMenuPos, 0.3f, true);
        }

        private void ManualPlayVideo(AlbumMediaData data)
        {
            // Leaves _curIndex alone; callers set it, and refresh keeps it so auto-advance
            // continues from the same place.
            _currentPlayMedia = data;
            _videoWidget.ShowPlayVideo(_currentPlayMedia, _originAlbumId, _originAlbumName);
            _timeHandler?.Dispose();
            _timeHandler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, SetPlayMenuPos,0.3f, true); 
        }

        private void LastPlayFinish()
        {
            LastPlayEnd(false, true);
        }

        private void LastPlayEnd(bool isFail, bool isAutoNext)
        {
            // Past the end, an auto-advance wraps to the first item, but a failed attempt (from
            // CloseVipView) stops instead of looping.
            if (_curIndex >= _infoPage.albumMediaData.Length)
            {
                if (isFail)
                {
                    XPI.Log.Info("最后一个加载不到视频 直接停了");
                    return;
                }

                _curIndex = 0;
            }

            _videoWidget.StopPlay();
            _videoWidget.LoadingAndNetWidget.ShowLoading();
            _lastSelectItem?.SetDefault();
            SetCurrentPlayVideo();
            if (isAutoNext)
            {
                _ageReadingProxy.sharjahEvent.SendAgeReadClick(_originAlbumId, _originAlbumName, _currentPlayMedia.mediaID, _currentPlayMedia.name, SharjahEventProxy.AgeReadFrom.二级轮播);
            }

            // GetVideoItem returns the first item when no widget holds this media.
            _lastSelectItem = GetVideoItem(_currentPlayMedia);
            _lastSelectItem.SetSelected();
            _videoWidget.ShowPlayVideo(_currentPlayMedia, _originAlbumId, _originAlbumName);
            _timeHandler?.Dispose();
            _timeHandler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, SetPlayMenuPos,0.3f, true);
        }

        /// <summary>
        /// 设置当前显示播放的位置
        /// </summary>
        private void SetPlayMenuPos()
        {
            // Scrolls the menu so the playing item sits near the top without scrolling past the
            // end. Example: 10 items give a content height of 16 + 10 × 276 = 2776; with menu
            // height 600 and _curIndex 10, itemHeight = 9 × 276 = 2484, dir = 292 < 600, so
            // itemHeight becomes 2484 − 308 = 2176 = 2776 − 600, the bottom.
            float contentHeight = _contentRectTrans.sizeDelta.y;
            float menuHeight = _menuRectTransform.sizeDelta.y;
            // A menu taller than its content cannot scroll, so the position is left as is.
            if (contentHeight < menuHeight)
            {
                return;
            }

            // _curIndex is one past the playing item, hence the −1; 276 is the per-item height
            // added in GetMenuItem. A negative value (_curIndex 0) leaves the position unchanged.
            float itemHeight = (_curIndex - 1) * 276;
            if (itemHeight < 0)
            {
                return;
            }

            float dir = contentHeight - itemHeight;
            if (dir < menuHeight)
            {
                itemHeight -= menuHeight - dir;
            }

            _contentRectTrans.anchoredPosition = new Vector2(0, itemHeight);
        }

        private void SetCurrentPlayVideo()
        {
            // Wraps to the first item once the whole album has been played.
            if (_curIndex >= _infoPage.albumMediaData.Length)
            {
                _curIndex = 0;
            }

            _currentPlayMedia = _infoPage.albumMediaData[_curIndex];
            _curIndex++;
        }

        private void GetAlbumMediaInfoPage()
        {
            // Records which request failed so the refresh button can retry the album request.
            if (!Sys.Info.HasFreeDiskSpace)
            {
                _ageReadingCommonProxy.SetNetDisState(MediaNetDisState.请求专辑信息);
                _videoWidget.ShowNoNetwork("设备存储空间不足");
                UI.Show(Main.UIs.WndParentTip);
                return;
            }
            
            if (!_networkStatusProxy.CheckNetworkConnected())
            {
                _ageReadingCommonProxy.SetNetDisState(MediaNetDisState.请求专辑信息);
                _videoWidget.ShowNoNetwork();
                return;
            }

            if (_isGetAlbum)
            {
                // A request is already in flight; a toast is shown and no duplicate request is
                // sent.
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", "正在获取视频...");
                return;
            }

            _isGetAlbum = true;
            var msg = new GetAlbumMediaRequest();
            msg.albumId = _originAlbumId;
            _networkMessageProxy.SendMediaMessage(msg, GetAlbumMediaInfoPageSuccess, GetAlbumMediaInfoPageFail);
        }

        private void GetAlbumMediaInfoPageFail(string code, string msg)
        {
            if (Destroyed)
            {
                return;
            }
            
            _isGetAlbum = false;
            XPI.Log.Error("获取专辑失败：" + code + " " + msg);
            _ageReadingCommonProxy.SetNetDisState(MediaNetDisState.请求专辑信息);
            var text = "";
            // Responses containing "999" or longer than 50 characters are replaced by a generic
            // text after the code. Example: code "500" with message "timeout" shows "500-timeout";
            // an empty code shows only the message.
            if (msg.Contains("999") || msg.Length > 50)
            {
                text = code + " 视频信息获取失败";
            }
            else if (string.IsNullOrEmpty(code))
            {
                text = msg;
            }
            else
            {
                text = code + "-" + msg;
            }
            _videoWidget.ShowNoNetwork(text);
        }

        private void GetAlbumMediaInfoPageSuccess(BBJsonObject data)
        {
            if (Destroyed)
            {
                return;
            }
            
            XPI.Log.Info("获取专辑成功：" + data);
            _infoPage = new AlbumMediaServerResult(data);
            // Caches the result so the next show of this album takes the cached path in OnShowed.
            _ageReadingCommonProxy.SetAlbumMediaInfo(_originAlbumId, _infoPage);
            CheckCurIndex();
            PlayVideo();
            CheckMenuItems();
            
            _isGetAlbum = false;
            // Set only after the menu build has been started, so the download and to-screen
            // buttons wait for the whole sequence.
            _isHasAlbumInfo = true;
        }

        /// <summary>
        /// 菜单项检查
        /// </summary>
        private async void CheckMenuItems()
        {
            if (_infoPage.albumMediaData != null && _infoPage.albumMediaData.Length > 0)
            {
                if (_menuItemPrefab == null)
                {
                    // The item prefab is loaded once and kept for later shows.
                    var res = await AppCore.Res.LoadAsync<GameObject>("agereading.seg/prefab/maincontentitem_small_other.prefab", Token);
                    if (Destroyed || !res.IsLoaded)
                    {
                        return;
                    }

                    _menuItemPrefab = res.Result;
                }

                CreateMenuItems();
            }
        }

        private async void CreateMenuItems()
        {
            // Resets scroll to the top with 16 units of base height; each item then adds 276.
            // Example: 5 items give 16 + 5 × 276 = 1396.
            _contentRectTrans.anchoredPosition = Vector2.zero;
            _contentRectTrans.sizeDelta = new Vector2(0, 16);
            for (int i = 0; i < _infoPage.albumMediaData.Length; i++)
            {
                // Reused pool items are set up at once; each newly instantiated item is followed
                // by a 10 ms delay, spreading instantiation over time, and the loop stops if the
                // mediator is destroyed during the wait.
                if (GetMenuItem(i, _infoPage.albumMediaData[i]))
                {
                    continue;
                }

                await UniTask.Delay(10);
                if (Destroyed)
                {
                    return;
                }
            }

            // Highlights the item playing when the build ends, which PlayVideo set before this
            // method ran.
            _lastSelectItem = GetVideoItem(_currentPlayMedia);
            _lastSelectItem.SetSelected();
            SetPlayMenuPos();
        }

        private bool GetMenuItem(int i, AlbumMediaData data)
        {
            bool ret = false;
            VIdeoItemWidget itemWidget;
            // _itemList is refilled in order from empty, so while the pool is larger, pool entry i
            // is the one to reuse for menu position i. A true return means reused, not created.
            if (_itemPoolList.Count > _itemList.Count)
            {
                itemWidget = _itemPoolList[i];
                ret = true;
            }
            else
            {
                itemWidget = CreateItem();
                _itemPoolList.Add(itemWidget);
            }

            itemWidget.Init(i, data, OnClickVideoItem, _view.PlayMenu_ScrollRect, _originAlbumId);
            itemWidget.SetClickCallback(OnClickDown, OnClickUp);
            _itemList.Add(itemWidget);
            // Grows the content by one item height, which SetPlayMenuPos relies on.
            _contentRectTrans.sizeDelta += new Vector2(0, 276);
            return ret;
        }

        private void OnClickDown()
        {
            _videoWidget?.OnDownMenu();
        }

        private void OnClickUp()
        {
            _videoWidget?.OnUpMenu();
        }

        private VIdeoItemWidget CreateItem()
        {
            var instance = Instantiate(_menuItemPrefab, _view.Content.transform);
            return AddWidget<VIdeoItemWidget>(instance.transform);
        }

        private void MenuItemClear()
        {
            // The pool keeps its widgets; only the active list is emptied.
            _itemList.Clear();
            for (var i = 0; i < _itemPoolList.Count; i++)
            {
                _itemPoolList[i].Hide();
            }
        }

        private VIdeoItemWidget GetMediaItem(string mediaID)
        {
            if (_infoPage?.albumMediaData == null)
            {
                return null;
            }

            AlbumMediaData data = null;
            for (int i = 0; i < _infoPage.albumMediaData.Length; i++)
            {
                if (_infoPage.albumMediaData[i].mediaID == mediaID)
                {
                    data = _infoPage.albumMediaData[i];
                    break;
                }
            }

            if (data != null)
            {
                return GetVideoItem(data);
            }

            return null;
        }

        /// <summary>
        /// Matches by reference to the AlbumMediaData object, so data must come from the current
        /// _infoPage.
        /// </summary>
        private VIdeoItemWidget GetVideoItem(AlbumMediaData data)
        {
            for (var i = 0; i < _itemList.Count; i++)
            {
                if (_itemList[i].MediaData == data)
                {
                    return _itemList[i];
                }
            }

            return _itemList[0];
        }

        /// <summary>
        /// 切换到指定视频
        /// </summary>
        /// <param name="itemWidget"></param>
        private void OnClickVideoItem(VIdeoItemWidget itemWidget)
        {
            // Clicking the item already playing does nothing and does not count toward the
            // throttle.
            if (_lastSelectItem == itemWidget)
            {
                return;
            }
            
            // Inside a 2 second window each click is counted, and the fifth bans clicks and
            // restarts the window at that moment. Example: clicks at 0, 0.3, 0.6, 0.9, 1.2 and 1.5
            // s: the 1.5 s click is the fifth counted and starts the ban; a click at 2.0 s is
            // dropped; a click at 3.6 s opens a new window and lifts the ban.
            if (Time.realtimeSinceStartup - _clickTimer < 2)
            {
                if (_isBanClick)
                {
                    return;
                }
                
                _clickTimes++;
                if (_clickTimes >= 5)
                {
                    _clickTimer = Time.realtimeSinceStartup;
                    _isBanClick = true;
                    SendNotification("appcmd_skip_show_toast", "操作过于频繁，请稍候再点");
                    return;
                }
            }
            else
            {
                _clickTimer = Time.realtimeSinceStartup;
                _clickTimes = 0;
            }
            _isBanClick = false;
            _videoWidget.StopAutoFullView();
            // A VIP item for a non-VIP user does not switch: the widget's play-button action runs,
            // and the VIP window routes both success and close to the recover notice, which runs
            // the same action again while the view is shown.
            if (itemWidget.IsNeedVip && !_gameProxy.IsVip())
            {
                _ageReadingProxy._isInVipPanel = true;
                _videoWidget.OnClickPlayBtn();
                _ageReadingProxy.sharjahEvent.SendAgeReadClick(_originAlbumId, _originAlbumName, _currentPlayMedia.mediaID, _currentPlayMedia.name, SharjahEventProxy.AgeReadFrom.二级列表);
                Facade.SendNotification("appcmd_open_vip_window", MemberSource.分龄阅读, "agereadingcmds_recover_video_play", "agereadingcmds_recover_video_play");
                return;
            }
            // The end event is sent for the previous media before ManualPlayVideo replaces
            // _currentPlayMedia.
            _ageReadingProxy.sharjahEvent.SendAgeReadOver(_originAlbumId, _originAlbumName, _currentPlayMedia.mediaID, _currentPlayMedia.name, "未播完");
            _videoWidget.StopPlay();
            _videoWidget.LoadingAndNetWidget.ShowLoading();
            _lastSelectItem?.SetDefault();
            itemWidget.SetSelected();
            // Keeps the convention that _curIndex is one past the playing item, so auto-advance
            // continues after the clicked item.
            _curIndex = itemWidget.Index + 1;
            ManualPlayVideo(itemWidget.MediaData);
            _lastSelectItem = itemWidget;
            _ageReadingProxy.sharjahEvent.SendAgeReadClick(_originAlbumId, _originAlbumName, _currentPlayMedia.mediaID, _currentPlayMedia.name, SharjahEventProxy.AgeReadFrom.二级列表);
        }

        private void CloseDownloadView()
        {
            if (!_isShow)
            {
                return;
            }
            _videoWidget?.OnShowDownloadView(false);
        }

        private void CloseVipView()
        {
            if (!_isShow)
            {
                return;
            }
            // After a declined VIP offer, playback moves to the first free item; if there is none,
            // it stays where it is.
            if (!CheckFreeIndex())
            {
                XPI.Log.Info("没有免费的视频了");
                return;
            }
            LastPlayEnd(true, false);
        }

        private void ReleaseAssets() 
        {
           for (int i = 0; i < _itemList.Count; i++)
        	{
        		_itemList[i].ReleaseTexture();		 
        	}
        }
        
        private async void OnClickRefresh()
        {
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
            _videoWidget.LoadingAndNetWidget.HideNoNetwork();
            // The retry waits one second; the view may have been left meanwhile, hence the checks
            // after the wait.
            await UniTask.DelaySeconds(1);
           
            if (Destroyed || !_isShow)
            {
                return;
            }
            // Retries only the step recorded as failed: the album request or the current media.
            // Other states do nothing.
            switch (_ageReadingCommonProxy.NetDisState)
            {
                case MediaNetDisState.请求专辑信息:
                    GetAlbumMediaInfoPage();
                    break;
                case MediaNetDisState.获取媒体信息:
                    ManualPlayVideo(_currentPlayMedia);
                    break;
            }
        }

        private void OnClickPlayBtn()
        {
            _videoWidget.StopAutoFullView();
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
            // The VIP window's outcomes are routed to buy_vip_suc (replay the current media) or
            // close_vip_view (move to a free item).
            if (_videoWidget.CheckIsNeedVip())
            {
                Facade.SendNotification("appcmd_open_vip_window", MemberSource.分龄阅读, "agereadingcmds_buy_vip_suc", "agereadingcmds_close_vip_view");
                return;
            }
            _videoWidget.OnClickPlayBtn();
        }

        private void OnClickBackBtn()
        {
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
            SendNotification("armainpanelcmds_show_main_panel");
            // Cleared first so notices and the pending refresh are ignored while the view closes.
            _isShow = false;
            _videoWidget?.ReleaseVideo();
            UI.Close(Main.UIs.WndVideoPlayView);
            UI.Close(Main.UIs.WndARDownloadView);
            ReleaseAssets();
            _ageReadingProxy.ClearFileCache();
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }

            // The end event is sent only if something started playing.
            if (_currentPlayMedia == null)
            {
                return;
            }
            _ageReadingProxy.sharjahEvent.SendAgeReadOver(_originAlbumId, _originAlbumName, _currentPlayMedia.mediaID, _currentPlayMedia.name, "未播完");
        }

        private bool OnPressEscape()
        {
            // Escape leaves full view first, and only otherwise leaves the view; it returns true
            // in both branches.
            if (_videoWidget != null && _videoWidget.IsFullView)
            {
                _videoWidget.OnClickView();
            }
            else
            {
                OnClickBackBtn();
            }
            return true;
        }

        private void OnClickDownloadBtn()
        {
            _videoWidget?.StopAutoFullView();
            if (!_isHasAlbumInfo)
            {
                Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
                SendNotification("appcmd_skip_show_toast", "正在获取数据请稍候...");
                return;
            }

            _videoWidget?.OnShowDownloadView(true);
            // The current media id may be null when nothing has played yet.
            UI.Show(Main.UIs.WndARDownloadView, _originAlbumId, _originAlbumName, AgeReadingProxy.PlayModuleType.视频, _currentPlayMedia?.mediaID);
        }

        private void OnClickLockBtn()
        {
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
            _videoWidget?.OnClickLockFullView();
        }

        private void OnClickToScreen()
        {
            _videoWidget?.StopAutoFullView();
            // The network check comes before the album-info check, so offline users get the
            // network toast first.
            if (!_networkStatusProxy.CheckNetworkConnected())
            {
                SendNotification("appcmd_skip_show_toast", AppCore.GetText("100005", null));
                return;
            }
            
            if (!_isHasAlbumInfo || _currentPlayMedia == null)
            {
                Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
                SendNotification("appcmd_skip_show_toast", "正在获取数据请稍候...");
                return;
            }
            
            _toScreenWidget.ToScreen(_currentPlayMedia.mediaID);
        }
    }
}
