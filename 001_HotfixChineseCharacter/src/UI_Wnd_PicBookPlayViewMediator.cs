/*
 * Drives the picture-book play window. When the window is shown it reads the album id, book id, an
 * optional auto-locate flag and an optional album name from the view's data. It then loads album
 * info and book detail, taking each from the common proxy's cache or, if it is missing and the
 * network is up, from the server through a request control widget. Once both are present it shows
 * the first panel, or starts reading straight away on any load after the first. Notifications pick
 * another book, start or exit reading, and open a keyword study window that is loaded the first
 * time it is needed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Cysharp.Threading.Tasks;
using static XPI.Res;
using XPI;
using static XPI.Sys;
using App.Main;
namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 绘本播放页ViewMediator
    /// </summary>
    public class UI_Wnd_PicBookPlayViewMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_PicBookPlayViewMediator";

        private readonly UI_Wnd_PicBookPlayViewView _view;

        private AgeReading.AgeReadingProxy _ageReadingProxy;

        private AgeReadingCommonProxy _ageReadingCommonProxy;

        private NetworkStatusProxy _networkStatusProxy;

        /// <summary>
        /// Stays true until the first completed ShowFirstPanel; after that, each load that reaches
        /// ShowFirstPanel starts reading instead of showing the first panel normally.
        /// </summary>
        private bool _isFirstShow = true;

        private string _albumId;
        private string _albumName;
        private string _id;
        /// <summary>
        /// Cache key for book detail data, built as album id, a dash and book id in
        /// LoadPictureBookDetailData.
        /// </summary>
        private string _detailKey;
        private bool _isInReadingName;
        /// <summary>
        /// Created in OnInitData and disposed in OnDisable.
        /// </summary>
        private ILRuntime.Redstone.ISObject _refSObject;

        private AgeReading.ArBookFirstPanelWidget _firstPanelWidget;
        private AgeReading.ArBookReadPanelWidget _readPanelWidget;

        private StudyWindow.StudyWindowWidget _studyWindowWidget;

        /// <summary>
        /// Recreated on its own new GameObject every time ShowPictureBook runs, and disposed and
        /// set to null when a load fails.
        /// </summary>
        private AgeReading.ArRequestControl _requestControl;
        private bool _isAutoLocate;
        /// <summary>
        /// Incremented on every StartReadBook and handed to the read panel with each show.
        /// </summary>
        private int _index;

        public UI_Wnd_PicBookPlayViewMediator(object viewComponent)
            : base(NAME, viewComponent)
        {
            // The cast with as leaves _view null if the component is some other type, and every
            // later view access relies on it.
            _view = viewComponent as UI_Wnd_PicBookPlayViewView;
        }

        /// <summary>
        /// These names must match the case labels in HandleNotices, or the notice is never handled.
        /// </summary>
        public override List<string> ListenNotices()
        {
            return new List<string>()
            {
                "agereadingcmds_select_picture_book",
                "agereadingcmds_simple_select_picture_book",
                "agereadingcmds_start_read_picture_book",
                "agereadingcmds_click_key_word",
                "agereadingcmds_exit_read_picture_book"
            };
        }

        /// <summary>
        /// The two select notices expect string album and book ids in args[0] and args[1], and the
        /// key-word notice expects the word in args[0], so other types throw on the cast. The
        /// start-read notice reloads the ids already held.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "agereadingcmds_select_picture_book":
                    SelectPictureBook((string)args[0], (string)args[1]);
                    break;
                case "agereadingcmds_simple_select_picture_book":
                    SimpleSelectPictureBook((string)args[0], (string)args[1]);
                    break;
                case "agereadingcmds_start_read_picture_book":
                    SelectPictureBook(_albumId, _id);
                    break;
                case "agereadingcmds_click_key_word":
                    EnterKeyWordState((string)args[0]);
                    break;
                case "agereadingcmds_exit_read_picture_book":
                    ExitReadBook();
                    break;
            }
        }

        /// <summary>
        /// The proxies are fetched by registered name and must be set before OnShowed, which uses
        /// all three.
        /// </summary>
        public override void OnInitData()
        {
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            _ageReadingProxy = AppCore.Facade.GetProxy<AgeReading.AgeReadingProxy>("AgeReadingProxy");
            _ageReadingCommonProxy = AppCore.Facade.GetProxy<AgeReadingCommonProxy>("AgeReadingCommonProxy");
            _refSObject = new ILRuntime.Redstone.SObjectInternal();
        }

        public override void OnInitWidget()
        {
        }

        /// <summary>
        /// Disposes and clears the field, so it is safe to call repeatedly from
        /// RegisterRequestControl and from the failure path.
        /// </summary>
        private void RemoveRequestControl()
        {
            if (_requestControl != null)
            {
                _requestControl.Dispose(true);
                _requestControl = null;
            }
        }

        private void RegisterRequestControl()
        {
            RemoveRequestControl();
            GameObject widgetGo = new GameObject();
            _requestControl = AddWidget<AgeReading.ArRequestControl>(widgetGo.transform);
        }

        /// <summary>
        /// The read panel is given the first panel's HidePanel as its init argument, so the first
        /// panel must be created first.
        /// </summary>
        protected override void OnRegistered()
        {
            _firstPanelWidget = AddWidget<AgeReading.ArBookFirstPanelWidget>(_view.FirstPage.transform);
            _firstPanelWidget.InitPanel();
            _readPanelWidget = AddWidget<AgeReading.ArBookReadPanelWidget>(_view.ReadPage.transform);
            _readPanelWidget.InitPanel(_firstPanelWidget.HidePanel);
        }

        public override void OnShowed()
        {
            base.OnShowed();
            // Clears the reading flag and any pending download auto-end callbacks before a new
            // load, so an earlier download cannot trigger a stale entry.
            _ageReadingProxy._isInReadingBookState = false;
            _ageReadingProxy.DownloadControl.RemoveAllDownloadAutoEndCallback("");
            // Data layout is [0] album id, [1] book id, optional [2] auto-locate bool and optional
            // [3] album name. For example, {"12", "-1"} leaves _isAutoLocate at its earlier value
            // and the album name empty, and "-1" later selects the album's first book.
            _albumId = _view.data[0].ToString();
            _id = _view.data[1].ToString();
            if (_view.data.Length > 2)
                _isAutoLocate = (bool)_view.data[2];
            _albumName = _view.data.Length > 3 ? _view.data[3]?.ToString() : string.Empty;
            ShowPictureBook(true);
        }

        private void ShowPictureBook(bool isShowPanel)
        {
            Log.Info("打开绘本选择页");
            // The retry action calls this method again with the same flag, so a retry re-creates
            // the request control and re-runs the whole cache check. OnLoadingFailCallback is
            // registered as the failure handler.
            _ageReadingCommonProxy.SetForceNetRetryAction(() =>
            {
                ShowPictureBook(isShowPanel);
            }, OnLoadingFailCallback);

            // Must run before LoadAlbumData, because the server requests are sent through
            // _requestControl.
            RegisterRequestControl();
            ShowBgPanel(isShowPanel);
            _ageReadingProxy.isForceToReadBook = false;
            LoadAlbumData();
        }

        private void LoadAlbumData()
        {
            // The click mask blocks input while loading and is hidden again in ShowFirstPanel.
            ShowClickMask();
            var audioAlbumInfoData = _ageReadingCommonProxy.GetAudioAlbumInfo(_albumId);
            if (audioAlbumInfoData == null)
            {
                Log.Info("专辑" + _albumId + " 本地没有数据 开始从服务端下拉数据", Color.green);
                // Without a network connection no request is sent, and the load fails at once with
                // an empty error code.
                if (_networkStatusProxy.CheckNetworkConnected())
                {
                    GetAlbumAudioRequest getRequest = new GetAlbumAudioRequest();
                    getRequest.albumId = _albumId;
                    _requestControl.SendAudioMessage(getRequest, GetAlbumDataSuccess, GetAlbumDataFail);
                }
                else
                {
                    OnGetFailCallback("拉取专辑" + _albumId + " ", "", "无网络");
                }
            }
            else
            {
                Log.Info("专辑" + _albumId + " 已经有数据 直接读取 不下拉了");
                LoadPictureBookDetailData();
            }
        }

        private void GetAlbumDataSuccess(Babybus.Uno.BBJsonObject jsonObject)
        {
            // Server responses may arrive after the mediator is destroyed, so the result is
            // dropped.
            if (this.Destroyed)
            {
                return;
            }
            // In the editor, each raw response overwrites a text file under Application.dataPath.
            if (Info.IsEditor)
            {
                string fileName = "AgeReadingPictureBookAlbum.txt";
                string path = Application.dataPath + "/" + fileName;
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(path))
                {
                    sw.Write(jsonObject.ToString());
                }
                Log.Info("保存本地json文件：" + path, Color.green);
            }

            try
            {
                // The catch also covers exceptions from the detail load and panel display that
                // follow. Any of them is reported as a parse failure with code "-1".
                var serverResult = new AlbumAudioServerResult(jsonObject);
                _ageReadingCommonProxy.SetAudioAlbumInfo(_albumId, serverResult);
                LoadPictureBookDetailData();
            }
            catch (Exception exception)
            {
                Log.Exception(exception);
                OnGetFailCallback("拉取专辑" + _albumId + " ", "-1", "解析数据失败");
            }
        }

        private void GetAlbumDataFail(string errorCode, string msg)
        {
            if (this.Destroyed)
            {
                return;
            }
            OnGetFailCallback("拉取专辑" + _albumId + " ", errorCode, msg);
        }

        private void LoadPictureBookDetailData()
        {
            // An empty id or "-1" means the album's first book is used. If that lookup throws, for
            // example on an empty list, the window is closed and loading stops.
            if (_id.IsNullOrEmpty() || _id == "-1")
            {
                try
                {
                    _id = _ageReadingCommonProxy.GetAudioAlbumInfo(_albumId).albumAudioData[0].audioID;
                }
                catch (Exception e)
                {
                    Log.Exception(e);
                    Log.Error("获取专辑" + _albumId + "首个绘本ID失败 检查");
                    AppCore.UI.Close(Main.UIs.WndPicBookPlayView);
                    return;
                }
            }

            // For example, album "12" and book "345" give the key "12-345".
            _detailKey = _albumId + "-" + _id;
            var detailData = _ageReadingCommonProxy.GetPicBookDetailData(_detailKey);
            if (detailData == null)
            {
                Log.Info("标签" + _detailKey + " 本地没有数据 开始从服务端下拉数据", Color.green);
                if (_networkStatusProxy.CheckNetworkConnected())
                {
                    GetPictureBookDetailRequest getRequest = new GetPictureBookDetailRequest();
                    getRequest.audioID = _id;
                    getRequest.albumID = _albumId;
                    _requestControl.SendPictureBookMessage(getRequest, GetPictureBookDetailDataSuccess, GetPictureBookDetailDataFail);
                }
                else
                {
                    OnGetFailCallback("拉取绘本标签" + _detailKey + " ", "", "无网络");
                }
            }
            else
            {
                Log.Info("标签" + _detailKey + " 已经有数据 直接读取 不下拉了");
                ShowFirstPanel();
            }
        }

        private void GetPictureBookDetailDataSuccess(Babybus.Uno.BBJsonObject jsonObject)
        {
            if (this.Destroyed)
            {
                return;
            }
            if (Info.IsEditor)
            {
                string fileName = "AgeReadingPictureBook.txt";
                string path = Application.dataPath + "/" + fileName;
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(path))
                {
                    sw.Write(jsonObject.ToString());
                }
                Log.Info("保存本地json文件：" + path, Color.green);
            }

            try
            {
                var serverResult = new PictureBookDetailServerResult(jsonObject);
                _ageReadingCommonProxy.SetPicBookDetail(_detailKey, serverResult);
                ShowFirstPanel();
            }
            catch (Exception exception)
            {
                // Only the exception message is logged here, not the full exception.
                Log.Info(exception.Message);
                OnGetFailCallback
                    ("拉取绘本标签" + _detailKey, "-1", "解析数据失败");
            }
        }

        private void GetPictureBookDetailDataFail(string errorCode, string msg)
        {
            if (this.Destroyed)
            {
                return;
            }
            OnGetFailCallback("标签" + _detailKey + "数据获取失败", errorCode, msg);
        }

        private void SetFailState()
        {
            RemoveRequestControl();
        }

        /// <summary>
        /// Sends a failed-play event with the current ids and message, logs the error, then
        /// disposes the request control.
        /// </summary>
        private void OnGetFailCallback(string serveType, string errorCode, string msg)
        {
            _ageReadingProxy.sharjahEvent.SendAgeReadPlay(_albumId, _albumName, _id, "未获取到", "失败", msg);
            Log.Info(serveType + " 数据获取失败:" + errorCode + "--" + msg, Color.red);
            SetFailState();
        }

        private void OnLoadingFailCallback()
        {
            OnGetFailCallback("loading加载时数据拉取失败", "", "请求超时");
        }

        private void ShowFirstPanel()
        {
            // While the proxy reports the ignore-download-auto-enter state, loading is closed and
            // the mask is hidden, but no panel is shown.
            if (_ageReadingProxy.IsIgnoreDownloadAutoEnter)
            {
                Log.Info("处于正在阅读状态 跳出ShowFirstPanel");
                AppCore.Facade.SendNotification("agebasedreadingcmds_close_loading");
                HideClickMask();
                return;
            }
            
            _firstPanelWidget.ShowPanel(_albumId, _id, _ageReadingCommonProxy.GetAudioAlbumInfo(_albumId), _ageReadingCommonProxy.GetPicBookDetailData(_detailKey), _isAutoLocate);
            // Auto-locate is used only once, so later loads in the same window do not locate
            // again.
            _isAutoLocate = false;
            AppCore.Facade.SendNotification("armainpanelcmds_hide_main_panel");
            if (_isFirstShow)
            {
                _firstPanelWidget.NormalShow();
                _isFirstShow = false;
                HideClickMask();
            }
            else
            {
                StartReadBook();
                HideClickMask();
            }

            HideBgPanel();
        }

        /// <summary>
        /// Ignored while the proxy is in the ignore-download-auto-enter state. Otherwise it stops
        /// the start button loop and reloads without showing the background panel.
        /// </summary>
        private void SelectPictureBook(string albumId, string id)
        {
            if (_ageReadingProxy.IsIgnoreDownloadAutoEnter)
            {
                Log.Info("处于正在阅读状态 跳出SelectPictureBook");
                return;
            }
            _firstPanelWidget.StopStartButtonLoop();
            _albumId = albumId;
            _id = id;
            ShowPictureBook(false);
        }

        /// <summary>
        /// Only refreshes the first panel from cached data and sends no request.
        /// </summary>
        private void SimpleSelectPictureBook(string albumId, string id)
        {
            _albumId = albumId;
            _id = id;
            _firstPanelWidget.ShowPanel(_albumId, _id, _ageReadingCommonProxy.GetAudioAlbumInfo(_albumId), _ageReadingCommonProxy.GetPicBookDetailData(_detailKey), false);
        }

        private void StartReadBook()
        {
            _ageReadingProxy.DownloadControl.RemoveAllDownloadAutoEndCallback("");
            _index ++;
            // VIP is required only when the book itself needs VIP and the proxy's all-free album
            // check for this album also returns true.
            _readPanelWidget.ShowPanel(_albumId, _albumName, _id, _ageReadingCommonProxy.GetPicBookDetailData(_detailKey), _ageReadingCommonProxy.GetAudioAlbumInfo(_albumId).GetTargetAudioData(_id).GetKeyWord(),
                _ageReadingCommonProxy.GetAudioAlbumInfo(_albumId).GetTargetAudioData(_id).CheckIsNeedVip() && _ageReadingProxy.CheckIsNeedVipFromAllFreeAlbum(_albumId), _index);
        }

        /// <summary>
        /// Loads the study window once through the segment catalog and prefab. After each await it
        /// checks Destroyed, because the mediator may be removed while waiting. If loading fails,
        /// it leaves keyword state so the read panel does not stay stuck in it.
        /// </summary>
        private async void EnterKeyWordState(string word)
        {
            Log.Info("进入关键字面板" + word);
            _readPanelWidget.EnterKeyWorState();
            if (_studyWindowWidget == null)
            {
                if (!await AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").LoadSegmentCatalog("studywindow",
                        ProjectID.Main))
                {
                    if (!Destroyed)
                        ExitKeyWordState();
                    return;
                }

                if (Destroyed)
                    return;
                
                IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>(
                    "studywindow.seg/prefab/studywindow.prefab",
                    Token);

                if (Destroyed)
                    return;
                
                if (res == null || !res.IsLoaded)
                {
                    ExitKeyWordState();
                    return;
                }

                // The instance is parented under the view, and its close button leads back to
                // ExitKeyWordState.
                var go = GameObject.Instantiate(res.Result, _view.transform);
                _studyWindowWidget = AddWidget<StudyWindow.StudyWindowWidget>(go.transform);
                _studyWindowWidget.SetClickCloseCallBack(ExitKeyWordState);
            }

            _studyWindowWidget.RefershWord(word);
            _studyWindowWidget.ShowStudyPanel();
        }

        private void ExitKeyWordState()
        {
            Log.Info("退出关键字面板");
            // The null check matters because this runs on a failed first load, before the widget
            // exists.
            _studyWindowWidget?.CloseStudyPanel();
            _readPanelWidget.ExitKeyWordState();
        }
        
        private void ExitReadBook()
        {
            _firstPanelWidget.NormalShow();
            _readPanelWidget.HidePanel();
        }

        /// <summary>
        /// The null check on the proxy covers the case where OnInitData never ran. Otherwise the
        /// reading flag and download callbacks are reset, as in OnShowed.
        /// </summary>
        public override void OnDisable()
        {
            base.OnDisable();
            _refSObject?.Dispose();
            if (_ageReadingProxy != null)
            {
                _ageReadingProxy._isInReadingBookState = false;
                _ageReadingProxy.DownloadControl.RemoveAllDownloadAutoEndCallback("");
            }
        }

        private void ShowClickMask()
        {
            _view.ClickMask.SetActive(true);
        }
        
        private void HideClickMask()
        {
            _view.ClickMask.SetActive(false);
        }
        
        /// <summary>
        /// The network window is always shown with true as its argument; the background panel is
        /// shown only when the flag is set.
        /// </summary>
        public void ShowBgPanel(bool isShowPanel)
        {
            AppCore.UI.Show(Main.UIs.WndNetwork, new object[] { true });
            if (isShowPanel)
                _view.BgPanel.SetActive(true);
        }

        /// <summary>
        /// Also sends the notification that closes the loading screen.
        /// </summary>
        public void HideBgPanel()
        {
            _view.BgPanel.SetActive(false);
            AppCore.Facade.SendNotification("agebasedreadingcmds_close_loading");
        }

        protected override void OnRemoved()
        {

        }
    }
}
