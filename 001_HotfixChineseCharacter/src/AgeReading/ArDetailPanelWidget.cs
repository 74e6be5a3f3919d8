/*
 * Drives an age-reading detail panel that shows either every album of one area or a single album,
 * loading data from the server or from proxy caches and keeping the head image and menu bar in
 * step with the scrolled content. An area open runs LoadData, then CheckLoad, LoadMediaDetailData
 * or LoadAudioDetailData, and CheckIsLoadEnd as a chain that handles one album entry at a time;
 * when every entry is done, LoadPanelState builds the menu and content groups. A single-album open
 * runs LoadAlbumData, then GetAlbumSuccess or a cache hit, then LoadSingleData, and fills only the
 * content group. Both paths share _detailPanelDataLists, _moduleType and the current
 * ArRequestControl. Any failure goes through SetFailState, which clears the cached keys so the
 * next open loads again. A frame loop (UpdateCheck) moves the menu bar and head image with the
 * scroll offset, but only after ResetRectState has set _hasShow.
 */
using System;
using System.Collections.Generic;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Res;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.AgeReading
{
    /// <summary>
    /// The panel keeps a single data list and a single request control, so only one area or album
    /// load is in progress at a time; starting another open replaces the request control and the
    /// list contents.
    /// </summary>
    public class ArDetailPanelWidget : BaseWidget
    {
        /// <summary>
        /// The three proxies stay null until InitDetailPanel runs, and every loading method depends
        /// on them.
        /// </summary>
        private NetworkStatusProxy _networkStatusProxy;
        private AgeReadingProxy _ageReadingProxy;
        private AgeReadingCommonProxy _ageReadingCommonProxy;
        
        private string _currentMoreAreaId;            //当前更多的ID
        private AgeReadingMenuItemDetailData _itemDetailData;   //当前更多详情传递过来的基础数据 目前主要一些图片、话术信息
        private AgeReadingProxy.AgeType _ageType;    //年龄段
        private string _albumId;                //单专辑ID  如果是单专辑则会传入
        private AgeReadingAlbumConfig _albumConfig;   //单专辑数据
        
        private ArNormalClickBaseWidget _closeButtonWidget;//回退按钮
        private ArDetailMenuGroupWidget _menuGroupWidget;
        private ArDetailContentGroupWidget _contentGroupWidget;
        
        /// <summary>
        /// Owner handle for the frame loop registered in InitDetailPanel; it is created in
        /// Initialize and disposed in OnDispose.
        /// </summary>
        private ISObject _refSObject;
        /// <summary>
        /// Gates UpdateCheck: ResetRectState sets it, HidePanel clears it, and NormalHide leaves it
        /// as it is.
        /// </summary>
        private bool _hasShow;
        
        private Vector2 _oriHeadImagePos;    //初始化头图位置 临时记录 因为不知道什么时候显示 所以位置是会变的
        private Vector2 _currentHeadImagePos;    //当前头图位置
        private RectTransform _headImageRect;       //当前头图位置
        private RectTransform _menuAllRect;
        /// <summary>
        /// Upper bounds for the menu bar and head image y positions; both are computed once in
        /// InitDetailPanel from the rect heights at that time.
        /// </summary>
        private float _maxMenuPosY;
        private float _maxHeadImagePosY;
        
        private Vector2 _oriMenuAllPos;    //菜单栏初始化的位置 因为也是变化的 但最后会回到这个位置
        private Vector2 _currentMenuAllPos;    //菜单栏当前位置
        
        private RectTransform _contentAllRect;
        private Vector2 _oriContentAllPos;
        private Vector2 _currentContentAllPos;
        
        private Vector2 _oriBackPos;    //后退按钮的初始化位置
        private Vector2 _currentBackPos;    //后退按钮的当前位置
        private RectTransform _backRect;
        
        /// <summary>
        /// The scrolling content whose y offset from _oriMoveContentPos drives the menu bar and
        /// head image in UpdateCheck.
        /// </summary>
        private RectTransform _referMoveContentRect;
        private Vector2 _oriMoveContentPos;
        
        private string _areaName;       //区域名字（有些专辑会有拼音下载等操作 所以返回来）
        /// <summary>
        /// Filled one entry per album by both load paths, then handed to the menu and content
        /// groups; it is cleared at the start of each load.
        /// </summary>
        private List<DetailPanelData> _detailPanelDataLists = new List<DetailPanelData>();
        private GameObject _gotoMarketButton;
        
        /// <summary>
        /// Scroll offset for this frame, measured against the content position saved by
        /// ResetRectState.
        /// </summary>
        private float _deltaY;

        /// <summary>
        /// Sends the requests for the current load; RegisterRequestControl replaces it for each new
        /// open, and SetFailState removes it.
        /// </summary>
        private ArRequestControl _requestControl;
        /// <summary>
        /// Set by the single-album ShowPanel, and set again by CheckLoad for each area entry; the
        /// success handlers read it to choose between media and audio parsing.
        /// </summary>
        private AgeReadingProxy.PlayModuleType _moduleType;
        /// <summary>
        /// Index into _currentDetailServerResult.data of the entry the area chain is handling;
        /// LoadData resets it and CheckIsLoadEnd advances it.
        /// </summary>
        private int _currentCheckIndex;
        private AgeReadingDetailServerResult _currentDetailServerResult;
        
        private RawImage _titleImage;
        private GameObject _clickMask;
        private Transform _bgPanel;

        protected ArDetailPanelWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Looks up the head image, the click mask and the background by child name;
        /// InitDetailPanel reads _titleImage, so it needs this to have run first.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            this._titleImage = BaseView.FindObject("头图", transform).GetComponent<RawImage>();
            this._clickMask = BaseView.FindObject("ClickMask", transform);
            this._bgPanel =  BaseView.FindObject("背景底板", transform).transform;
        }

        /// <summary>
        /// The SObject made here is the owner handed to AddFrameLoop in InitDetailPanel.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            this._refSObject = new SObjectInternal();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            this._refSObject?.Dispose();
        }

        /// <summary>
        /// Must run after InitFinder and Initialize, because it reads _titleImage and _refSObject.
        /// It saves the start positions of the back button and head image, which ResetRectState
        /// restores on every show.
        /// </summary>
        public void InitDetailPanel()
        {
            this._networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            this._ageReadingProxy = AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy");
            this._ageReadingCommonProxy = AppCore.Facade.GetProxy<AgeReadingCommonProxy>("AgeReadingCommonProxy");
            this._closeButtonWidget = this.AddWidget<ArNormalClickBaseWidget>(BaseView.FindObject("ReferSafeArea/Back", this.transform).transform);
            // The back button does not hide the panel itself; it sends a notification, and
            // whatever handles that notification does the closing.
            this._closeButtonWidget.SetClickCallback(delegate
            {
                AppCore.Facade.SendNotification("armainpanelcmds_hide_detail_panel");
            });
            this._menuGroupWidget = this.AddWidget<ArDetailMenuGroupWidget>(BaseView.FindObject("菜单栏", this.transform).transform);
            this._contentGroupWidget = this.AddWidget<ArDetailContentGroupWidget>(BaseView.FindObject("内容栏", this.transform).transform);
            _backRect = _closeButtonWidget.transform.GetComponent<RectTransform>();
            this._oriBackPos = this._backRect.anchoredPosition;
            this._currentBackPos = this._oriBackPos;
            
            this._headImageRect = this._titleImage.GetComponent<RectTransform>();
            this._oriHeadImagePos = this._headImageRect.anchoredPosition;
            this._currentHeadImagePos = this._oriHeadImagePos;
            
            this._menuAllRect = this._menuGroupWidget.transform.GetComponent<RectTransform>();
            
            this._contentAllRect = this._contentGroupWidget.transform.GetComponent<RectTransform>();
            
            this._referMoveContentRect = BaseView.FindObject("内容栏/Container/Mask/Content", this.transform).GetComponent<RectTransform>();

            // With a menu height of 200 and a head image height of 400, the menu may rise no
            // higher than -100, and the head image no higher than 200 - 100 = 100.
            this._maxMenuPosY = -0.5f * this._menuAllRect.sizeDelta.y;
            this._maxHeadImagePosY = 0.5f * this._headImageRect.sizeDelta.y - 0.5f * this._menuAllRect.sizeDelta.y;
            // The loop runs every frame for the life of _refSObject; UpdateCheck returns at once
            // while _hasShow is false.
            SGlobal.CurrentScene.Time.AddFrameLoop(this._refSObject, UpdateCheck, true);
        }
        
        /// <summary>
        /// Moves the menu bar and head image by the same scroll offset and caps each one at its own
        /// maximum, so that past a certain scroll the menu stays in place. With _oriMenuAllPos.y =
        /// -300 and _maxMenuPosY = -100, a delta of 150 puts the menu at -150, while a delta of 250
        /// gives -50, which is capped to -100.
        /// </summary>
        private void UpdateCheck(float t)
        {
            if (!this._hasShow)
                return;
            this._deltaY = this._referMoveContentRect.anchoredPosition.y - this._oriMoveContentPos.y;
            
            // Only the y component is recomputed; x stays whatever ResetRectState last put into
            // _currentMenuAllPos, which is 0 because it comes from Vector2.up times a scalar.
            this._currentMenuAllPos.y = this._oriMenuAllPos.y + this._deltaY;
            if (this._currentMenuAllPos.y > this._maxMenuPosY)
            {
                this._currentMenuAllPos.y = this._maxMenuPosY;
            }
            this._menuAllRect.anchoredPosition = this._currentMenuAllPos;

            // The head image keeps the x of the position captured in InitDetailPanel, and only its
            // y follows the scroll.
            this._currentHeadImagePos.y = this._oriHeadImagePos.y + this._deltaY;
            if (this._currentHeadImagePos.y > this._maxHeadImagePosY)
            {
                this._currentHeadImagePos.y = this._maxHeadImagePosY;
            }
            this._headImageRect.anchoredPosition = this._currentHeadImagePos;
        }

        /// <summary>
        /// Disposes the current request control and drops the reference; calling it again when none
        /// is held does nothing.
        /// </summary>
        private void RemoveRequestControl()
        {
            if (this._requestControl != null)
            {
                this._requestControl.Dispose(true);
                this._requestControl = null;
            }
        }
        
        /// <summary>
        /// A fresh GameObject is created for each request control and wrapped as a child widget of
        /// this panel.
        /// </summary>
        private void RegisterRequestControl()
        {
            this.RemoveRequestControl();
            GameObject gameObject = new GameObject();
            this._requestControl = this.AddWidget<ArRequestControl>(gameObject.transform);
        }
        
        /// <summary>
        /// Opens an area. Repeating the same area id, the same detail object and the same age type
        /// only re-shows the panel; any other call shows the network window, registers a retry,
        /// resets the groups and starts LoadData. itemDetailData is read before any check, so it
        /// must not be null.
        /// </summary>
        public void ShowPanel(string moreAreaId, AgeReadingMenuItemDetailData itemDetailData,
            AgeReadingProxy.AgeType ageType, string areaName)
        {
            this._albumConfig = null;
            XPI.Log.Info("打开更多详情页：moreAreaId:" + moreAreaId + " content:" + itemDetailData.content);
            // The id "-1" is treated as an unassigned entry: the panel asks to be hidden and loads
            // nothing.
            if (moreAreaId == "-1")
            {
                XPI.Log.Error("点击了未赋值的对象 检查");
                AppCore.Facade.SendNotification("armainpanelcmds_hide_detail_panel");
                return;
            }
            // itemDetailData is compared by reference, so an equal but separate object still
            // triggers a full reload.
            if(this._currentMoreAreaId == moreAreaId && this._itemDetailData == itemDetailData && this._ageType == ageType)
            {
                this.ShowAllDetailPanel();
                return;
            }
            AppCore.UI.Show(UIs.WndNetwork, true);
            // The retry calls this same overload with the same arguments. Because a failure has
            // already run SetFailState, the cache check above fails and the data loads again.
            this._ageReadingCommonProxy.SetForceNetRetryAction((() =>
            {
                this.ShowPanel(moreAreaId, itemDetailData, ageType, areaName);
            }), this.OnLoadingFailCallback);
            this.RegisterRequestControl();
            this._menuGroupWidget.HideAllMenuItem();
            this._contentGroupWidget.HideAllBar();
            this._currentMoreAreaId = moreAreaId;
            this._itemDetailData = itemDetailData;
            this._ageType = ageType;
            this._areaName = areaName;
            // The menu, head image and back button stay hidden until LoadPanelState calls
            // ShowAllDetailPanel, so partly loaded data is never shown.
            this._menuGroupWidget.gameObject.SetActive(false);
            this._titleImage.gameObject.SetActive(false);
            this._closeButtonWidget.Hide();
            this.gameObject.SetActive(true);
            LoadData();
        }

        /// <summary>
        /// Opens a single album. The same module type, album id and config object (compared by
        /// reference) only re-show the panel; otherwise it loads through LoadAlbumData. Here only
        /// the content group is used, and the menu bar stays hidden.
        /// </summary>
        public void ShowPanel(AgeReadingProxy.PlayModuleType playModuleType, string albumId, AgeReadingAlbumConfig albumConfig)
        {
            // The single album replaces the area's lists, so a later area open must load again.
            this._currentMoreAreaId = "-11";
            XPI.Log.Info(string.Format("打开单专辑详情页：PlayModuleType:{0} albumId:{1}", playModuleType, albumId));
            if (this._moduleType == playModuleType && this._albumId == albumId && this._albumConfig == albumConfig)
            {
                this.ShowSinglePanel();
                return;
            }
            AppCore.UI.Show(UIs.WndNetwork, true);
            this._ageReadingCommonProxy.SetForceNetRetryAction((() =>
            {
                this.ShowPanel(playModuleType, albumId, albumConfig);
            }), this.OnLoadingFailCallback);
            this.RegisterRequestControl();
            this._menuGroupWidget.HideAllMenuItem();
            this._contentGroupWidget.HideAllBar();
            this._moduleType = playModuleType;
            this._albumId = albumId;
            this._albumConfig = albumConfig;
            this._menuGroupWidget.gameObject.SetActive(false);
            this._titleImage.gameObject.SetActive(false);
            this._closeButtonWidget.Hide();
            this.gameObject.SetActive(true);
            LoadAlbumData();
        }

        private void LoadData()
        {
            // Starts the area chain at entry 0 with an empty list, so results from an earlier area
            // never mix with this one.
            XPI.Log.Info("开始获取详情页数据：_currentMoreAreaId：" + _currentMoreAreaId, Color.green);
            this._currentCheckIndex = 0;
            this._detailPanelDataLists.Clear();
            if (this._networkStatusProxy.CheckNetworkConnected())
            {
                var msg = new GetAgeReadingDetailRequest();
                msg.areaID = this._currentMoreAreaId;
                // Converts the UI age type into the request's age tag; any age type not listed in
                // the cases is sent with the 七至十二岁 tag.
                switch (this._ageType)
                {
                    case AgeReadingProxy.AgeType.全龄段:
                        msg.ageTag = (int) AgeReadingProxy.MsgAgeType.全龄段;
                        break;
                    case AgeReadingProxy.AgeType.三到四:
                        msg.ageTag = (int) AgeReadingProxy.MsgAgeType.三到四岁;
                        break;
                    case AgeReadingProxy.AgeType.五到六:
                        msg.ageTag = (int) AgeReadingProxy.MsgAgeType.五到六岁;
                        break;
                    default:
                        msg.ageTag = (int) AgeReadingProxy.MsgAgeType.七至十二岁;
                        break;
                }
                this._requestControl.SendAgeReadingMessage(msg, GetDataSuccess, GetDataFail);
            }
            else
            {
                // With no network, no request is sent and the fail path clears the cached keys, so
                // a later call can retry.
                OnGetFailCallback("拉取详情页数据", "", "没有网络");
            }
        }

        /// <summary>
        /// In the editor, the raw reply is first written to a fixed file under
        /// Application.dataPath, replacing the file's earlier content. Parsing then runs inside a
        /// try, and the try also covers CheckLoad, so an exception anywhere in the synchronous part
        /// of the chain, including cached entries, is logged as a parse failure.
        /// </summary>
        private void GetDataSuccess(BBJsonObject jsonObject)
        {
            // A reply that arrives after the widget is disposed is ignored.
            if (IsDisposed)
                return;
            if (XPI.Sys.Info.IsEditor)
            {
                string txtName = "AgeReadingDetailMsgOutput.txt";
                string path = Application.dataPath + "/" + txtName;
                using (System.IO.StreamWriter writer = new System.IO.StreamWriter(path))
                {
                    writer.Write(jsonObject.ToString());
                }

                XPI.Log.Info("保存本地json文件：" + path, Color.green);
            }
            try
            {
                this._currentDetailServerResult = new AgeReadingDetailServerResult(jsonObject);
                this.CheckLoad();
            }
            catch (Exception ex)
            {
                XPI.Log.Exception(ex);
                OnGetFailCallback("拉取详情页数据", "-1", "解析数据失败");
            }
        }

        private void GetDataFail(string errorCode, string msg)
        {
            if (IsDisposed)
                return;
            this.OnGetFailCallback("拉取详情页数据", errorCode, msg);
        }

        /// <summary>
        /// Handles the entry at _currentCheckIndex: it sets _moduleType from the entry's data code,
        /// records the entry's free-price status with the proxy, then loads the album as video or
        /// audio. The chain handles one entry at a time, and each entry's result is added to the
        /// list in server order.
        /// </summary>
        private void CheckLoad()
        {
            // A missing result, or one that CheckIsNull rejects, ends the chain without a fail
            // call, so the network window and the loading state are left as they are.
            if (this._currentDetailServerResult == null)
                return;
            if (this._currentDetailServerResult.CheckIsNull())
                return;
            if (this._networkStatusProxy.CheckNetworkConnected())
            {
                this._moduleType = AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy").GetModuleType(this._currentDetailServerResult.data[this._currentCheckIndex].dataCode);
                XPI.Log.Info("更多页面开始解析 dataCode:"+ this._currentDetailServerResult.data[this._currentCheckIndex].dataCode + " " + string.Format("类型:{0}", this._moduleType) + "albumId:" + this._currentDetailServerResult.data[this._currentCheckIndex].id + " 专辑信息：" + this._currentDetailServerResult.data[this._currentCheckIndex].title);
                this._ageReadingProxy.UpdateAllFreeAlbumId(this._currentDetailServerResult.data[this._currentCheckIndex].fieldData.CheckIsAllPriceInfoFree_Info(), this._currentDetailServerResult.data[this._currentCheckIndex].id);
                // Entry types other than video or audio are neither loaded nor skipped, so
                // the chain does not advance past them.
                switch (this._moduleType)
                {
                    case AgeReadingProxy.PlayModuleType.视频:
                        this.LoadMediaDetailData();
                        break;
                    case AgeReadingProxy.PlayModuleType.音频:
                        this.LoadAudioDetailData();
                        break;
                }
            }
            else
                this.OnGetFailCallback("拉取专辑信息", "", "没有网络");
        }

        /// <summary>
        /// A cache hit builds the entry from the proxy's stored media info and moves on straight
        /// away through CheckIsLoadEnd. A miss sends a request, and GetDetailDataSuccess continues
        /// the chain when the reply arrives.
        /// </summary>
        private void LoadMediaDetailData()
        {
            if (this._ageReadingCommonProxy.GetAlbumMediaInfo(this._currentDetailServerResult.data[this._currentCheckIndex].id) == null)
            {
                var message = new GetAlbumMediaRequest();
                message.albumId = this._currentDetailServerResult.data[this._currentCheckIndex].id;
                this._requestControl.SendMediaMessage(message, GetDetailDataSuccess, GetDetailDataFail);
            }
            else
            {
                XPI.Log.Info("本地已有专辑ID：" + this._currentDetailServerResult.data[this._currentCheckIndex].id + " 数据 直接获取");
                DetailPanelData detailPanelData = new DetailPanelData();
                detailPanelData.title = this._currentDetailServerResult.data[this._currentCheckIndex].title;
                detailPanelData.titleAudioUrl = this._currentDetailServerResult.data[this._currentCheckIndex].fieldData.audioUrl;
                detailPanelData.albumId = this._currentDetailServerResult.data[this._currentCheckIndex].id;
                detailPanelData.moduleType = this._moduleType;
                // GetAlbumMediaInfo is called a second time here; the null check above has shown
                // that it returns an object for this id.
                detailPanelData.albumMediaData = this._ageReadingCommonProxy.GetAlbumMediaInfo(this._currentDetailServerResult.data[this._currentCheckIndex].id).albumMediaData;
                this._detailPanelDataLists.Add(detailPanelData);
                this.CheckIsLoadEnd();
            }
        }

        /// <summary>
        /// The audio counterpart of LoadMediaDetailData: the cache lookup and the request use the
        /// audio album info, and the entry stores albumAudioData instead of albumMediaData.
        /// </summary>
        private void LoadAudioDetailData()
        {
            if (this._ageReadingCommonProxy.GetAudioAlbumInfo(this._currentDetailServerResult.data[this._currentCheckIndex].id) == null)
            {
                var message = new GetAlbumAudioRequest();
                message.albumId = this._currentDetailServerResult.data[this._currentCheckIndex].id;
                this._requestControl.SendAudioMessage(message, GetDetailDataSuccess, GetDetailDataFail);
            }
            else
            {
                XPI.Log.Info("本地已有专辑ID：" + this._currentDetailServerResult.data[this._currentCheckIndex].id + " 数据 直接获取");
                DetailPanelData detailPanelData = new DetailPanelData();
                detailPanelData.title = this._currentDetailServerResult.data[this._currentCheckIndex].title;
                detailPanelData.titleAudioUrl = this._currentDetailServerResult.data[this._currentCheckIndex].fieldData.audioUrl;
                detailPanelData.albumId = this._currentDetailServerResult.data[this._currentCheckIndex].id;
                detailPanelData.moduleType = this._moduleType;
                detailPanelData.albumAudioData = this._ageReadingCommonProxy.GetAudioAlbumInfo(this._currentDetailServerResult.data[this._currentCheckIndex].id).albumAudioData;
                this._detailPanelDataLists.Add(detailPanelData);
                this.CheckIsLoadEnd();
            }
        }
        
        /// <summary>
        /// Builds the entry for the album at _currentCheckIndex from the reply. Any module type
        /// other than video is parsed as audio, which matches CheckLoad only ever requesting video
        /// or audio.
        /// </summary>
        private void GetDetailDataSuccess(BBJsonObject jsonObject)
        {
            if (IsDisposed)
                return;
            XPI.Log.Info("获取专辑ID：" + this._currentDetailServerResult.data[this._currentCheckIndex].id + " 下所有数据信息成功");
            if (XPI.Sys.Info.IsEditor)
            {
                // Editor dump files are named by entry index and type, so each album in an area
                // gets its own file, and reopening the area overwrites the same files.
                string txtName = $"AgeReadingDetail_Audio_{_currentCheckIndex}_MsgOutput.txt";
                if (_moduleType == AgeReadingProxy.PlayModuleType.视频)
                {
                    txtName = $"AgeReadingDetail_Media_{_currentCheckIndex}_MsgOutput.txt";
                }
                string path = Application.dataPath + "/" + txtName;
                using (System.IO.StreamWriter writer = new System.IO.StreamWriter(path))
                {
                    writer.Write(jsonObject.ToString());
                }

                XPI.Log.Info("保存本地json文件：" + path, Color.green);
            }

            try
            {
                if (this._moduleType == AgeReadingProxy.PlayModuleType.视频)
                {
                    DetailPanelData detailPanelData = new DetailPanelData();
                    AlbumMediaServerResult albumMediaData = new AlbumMediaServerResult(jsonObject);
                    detailPanelData.title = this._currentDetailServerResult.data[this._currentCheckIndex].title;
                    detailPanelData.titleAudioUrl = this._currentDetailServerResult.data[this._currentCheckIndex].fieldData.audioUrl;
                    detailPanelData.albumId = this._currentDetailServerResult.data[this._currentCheckIndex].id;
                    detailPanelData.moduleType = this._moduleType;
                    detailPanelData.albumMediaData = albumMediaData.albumMediaData;
                    this._detailPanelDataLists.Add(detailPanelData);
                }
                else
                {
                    DetailPanelData detailPanelData = new DetailPanelData();
                    AlbumAudioServerResult albumAudioData = new AlbumAudioServerResult(jsonObject);
                    detailPanelData.title = this._currentDetailServerResult.data[this._currentCheckIndex].title;
                    detailPanelData.titleAudioUrl = this._currentDetailServerResult.data[this._currentCheckIndex].fieldData.audioUrl;
                    detailPanelData.albumId = this._currentDetailServerResult.data[this._currentCheckIndex].id;
                    detailPanelData.moduleType = this._moduleType;
                    detailPanelData.albumAudioData = albumAudioData.albumAudioData;
                    this._detailPanelDataLists.Add(detailPanelData);
                }
                // Inside the try, so a failure while loading the following entries is reported as
                // a parse failure of this album.
                this.CheckIsLoadEnd();
            }
            catch (Exception ex)
            {
                XPI.Log.Exception(ex);
                OnGetFailCallback("拉取专辑信息", "-1", "解析数据失败");
            }
        }

        private void GetDetailDataFail(string errorCode, string msg)
        {
            if (IsDisposed)
                return;
            this.OnGetFailCallback("拉取专辑信息", errorCode, msg);
        }

        /// <summary>
        /// Advances to the next entry, or builds the panel after the last one. With three entries,
        /// the calls after indexes 0, 1 and 2 leave the index at 1, 2 and 3; the third reaches 3
        /// &gt;= 3 and calls LoadPanelState.
        /// </summary>
        private void CheckIsLoadEnd()
        {
            this._currentCheckIndex++;
            if (this._currentCheckIndex >= this._currentDetailServerResult.data.Length)
                this.LoadPanelState();
            else
                this.CheckLoad();
        }

        /// <summary>
        /// Loads the head texture first, then returns if the widget was disposed during the await.
        /// If the texture is null, the image keeps the texture it already had.
        /// </summary>
        private async void LoadPanelState()
        {
            XPI.Log.Info("开始初始化面板咯");
            Texture2D titleTexture = await AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy").ageReadingCommonProxy.LoadServerTexture(_itemDetailData.detailPicUrl, _moduleType.ToString());
            if (IsDisposed)
                return;
            if(titleTexture != null)
                this._titleImage.texture = titleTexture;
            // When no entry produced data, the fail path runs and the panel asks to be hidden; the
            // loading notification is still sent so the loading view closes.
            if (this._detailPanelDataLists.Count == 0)
            {
                this.OnGetFailCallback("没有检索到更多面板的数据", "", "直接关掉");
                AppCore.Facade.SendNotification("armainpanelcmds_hide_detail_panel");
                AppCore.Facade.SendNotification("agebasedreadingcmds_close_loading");
                return;
            }
            // Both groups receive the same list and the head image height; SetOriState(0) then
            // puts the menu on its first item before the panel is shown.
            this._menuGroupWidget.InitGroup(this._detailPanelDataLists, this._headImageRect.sizeDelta.y);
            this._contentGroupWidget.InitGroup(this._detailPanelDataLists, this._headImageRect.sizeDelta.y);
            this._menuGroupWidget.SetOriState(0);
            this._contentGroupWidget.LoadState();
            AppCore.Facade.SendNotification("agebasedreadingcmds_close_loading");
            this.ShowAllDetailPanel();
        }
        
        /// <summary>
        /// Only areas whose name contains 拼音 get the market button. It is destroyed when the
        /// package check reports the app as present; otherwise, on a channel where IsNormalChanel
        /// is true, it is loaded once, placed under the head image and reused on later shows. For
        /// any other area an existing button is only hidden.
        /// </summary>
        private async void LoadPinyinButton()
        {
            if(this._areaName.Contains("拼音"))
            {
                NativeProtocolProxy proxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
                var isHaveApk = proxy.HaveGetApk("com.lormevo.babybus.voicerecognition");
                if (isHaveApk)
                {
                    if (this._gotoMarketButton != null)
                    {
                        UnityEngine.Object.Destroy(this._gotoMarketButton);
                        this._gotoMarketButton = null;
                    }
                }
                else
                {
                    var isNormalChanel = AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy").ageReadingCommonProxy.IsNormalChanel();
                    if (isNormalChanel)
                    {
                        if (this._gotoMarketButton == null)
                        {
                            IRes<GameObject> asset = await AppCore.Res.LoadAsync<GameObject>(
                                "agereading.seg/prefab/detailpanel/downloadbutton.prefab",
                                this.Token, default(ReleasePolicy));
                            // The prefab load is awaited, so the widget may have been disposed by
                            // the time it finishes; in that case nothing is instantiated.
                            if (this.IsDisposed)
                                return;
                            this._gotoMarketButton = UnityEngine.Object.Instantiate<GameObject>(asset.Result, this._titleImage.transform);
                            this.AddWidget<GotoMarketWidget>(this._gotoMarketButton.transform);
                        }
                        else
                            this._gotoMarketButton.SetActive(true);
                    }
                }
            }
            else if (this._gotoMarketButton != null)
                this._gotoMarketButton.SetActive(false);
        }
        
        /// <summary>
        /// Single-album path. A cache hit fills the list and goes on to LoadSingleData at once, as
        /// a request's success does.
        /// </summary>
        private void LoadAlbumData()
        {
            // Only the video and audio module types start a load. For any other type, nothing is
            // requested and the list is not cleared.
            if (this._networkStatusProxy.CheckNetworkConnected())
            {
                switch (this._moduleType)
                {
                    case AgeReadingProxy.PlayModuleType.视频:
                        this._detailPanelDataLists.Clear();
                        if (this._ageReadingCommonProxy.GetAlbumMediaInfo(this._albumId) == null)
                        {
                            XPI.Log.Info("开始解析 视频专辑信息");
                            var message = new GetAlbumMediaRequest();
                            message.albumId = this._albumId;
                            this._requestControl.SendMediaMessage(message, GetAlbumSuccess, GetAlbumFail);
                        }
                        else
                        {
                            XPI.Log.Info("本地已有专辑ID：" + this._albumId + " 数据 直接获取");
                            DetailPanelData detailPanelData = new DetailPanelData();
                            // Entry titles on this path come from _albumConfig and not from server
                            // data, and no title audio URL is set, unlike the area path.
                            detailPanelData.title = this._albumConfig.albumTitle;
                            detailPanelData.albumId = this._albumId;
                            detailPanelData.moduleType = this._moduleType;
                            detailPanelData.albumMediaData = this._ageReadingCommonProxy.GetAlbumMediaInfo(this._albumId).albumMediaData;
                            this._detailPanelDataLists.Add(detailPanelData);
                            this.LoadSingleData();
                        }
                        break;
                    case AgeReadingProxy.PlayModuleType.音频:
                        this._detailPanelDataLists.Clear();
                        if (this._ageReadingCommonProxy.GetAudioAlbumInfo(this._albumId) == null)
                        {
                            XPI.Log.Info("开始解析 音频专辑信息");
                            var message = new GetAlbumAudioRequest();
                            message.albumId = this._albumId;
                            this._requestControl.SendAudioMessage(message, GetAlbumSuccess, GetAlbumFail);
                        }
                        else
                        {
                            XPI.Log.Info("本地已有专辑ID：" + this._albumId + " 数据 直接获取");
                            DetailPanelData detailPanelData = new DetailPanelData();
                            detailPanelData.title = this._albumConfig.albumTitle;
                            detailPanelData.albumId = this._albumId;
                            detailPanelData.moduleType = this._moduleType;
                            detailPanelData.albumAudioData = this._ageReadingCommonProxy.GetAudioAlbumInfo(this._albumId).albumAudioData;
                            this._detailPanelDataLists.Add(detailPanelData);
                            this.LoadSingleData();
                        }
                        break;
                }
            }
            else
                this.OnGetFailCallback("拉取单专辑详情页数据", "", "没有网络");
        }

        /// <summary>
        /// Parses the single album reply according to _moduleType, where anything but video is read
        /// as audio. It adds one entry, then builds the panel through LoadSingleData, all inside a
        /// try so a failure there is also reported as a parse failure.
        /// </summary>
        private void GetAlbumSuccess(BBJsonObject jsonObject)
        {
            if (IsDisposed)
                return;
            XPI.Log.Info("获取专辑ID：" + this._albumId + " 下所有数据信息成功");
            if (XPI.Sys.Info.IsEditor)
            {
                // Single-album editor dumps use one fixed file name per type, so each new reply
                // replaces the previous one.
                string txtName = "AgeReadingDetail_SingleAlbum_Audio_MsgOutput.txt";
                if (_moduleType == AgeReadingProxy.PlayModuleType.视频)
                {
                    txtName = "AgeReadingDetail_SingleAlbum_Media_MsgOutput.txt";
                }
                string path = Application.dataPath + "/" + txtName;
                using (System.IO.StreamWriter writer = new System.IO.StreamWriter(path))
                {
                    writer.Write(jsonObject.ToString());
                }

                XPI.Log.Info("保存本地json文件：" + path, Color.green);
            }

            try
            {
                if (this._moduleType == AgeReadingProxy.PlayModuleType.视频)
                {
                    DetailPanelData detailPanelData = new DetailPanelData();
                    var albumMediaServerResult = new AlbumMediaServerResult(jsonObject);
                    detailPanelData.title = _albumConfig.albumTitle;
                    detailPanelData.albumId = this._albumId;
                    detailPanelData.moduleType = this._moduleType;
                    detailPanelData.albumMediaData = albumMediaServerResult.albumMediaData;
                    this._detailPanelDataLists.Add(detailPanelData);
                }
                else
                {
                    DetailPanelData detailPanelData = new DetailPanelData();
                    AlbumAudioServerResult albumAudioData = new AlbumAudioServerResult(jsonObject);
                    detailPanelData.title = _albumConfig.albumTitle;
                    detailPanelData.albumId = this._albumId;
                    detailPanelData.moduleType = this._moduleType;
                    detailPanelData.albumAudioData = albumAudioData.albumAudioData;
                    this._detailPanelDataLists.Add(detailPanelData);
                }
                LoadSingleData();
            }
            catch (Exception ex)
            {
                XPI.Log.Exception(ex);
                OnGetFailCallback("拉取单专辑详情页数据", "-1", "解析数据失败");
            }
        }
        
        private void GetAlbumFail(string errorCode, string msg)
        {
            if (IsDisposed)
                return;
            this.OnGetFailCallback("拉取单专辑详情页数据", errorCode, msg);
        }

        /// <summary>
        /// Builds the single-album panel once the head texture has loaded. The texture key joins
        /// the album id and the module type name, so album "42" as video gives "42视频".
        /// </summary>
        private async void LoadSingleData()
        {
            XPI.Log.Info("开始初始化 单张专辑面板咯");
            
            // This branch sends the hide and close-loading notifications but does not return; the
            // texture load and the panel setup below still run.
            if (this._detailPanelDataLists.Count == 0)
            {
                this.OnGetFailCallback("没有检索到更多面板的数据", "", "直接关掉");
                AppCore.Facade.SendNotification("armainpanelcmds_hide_detail_panel");
                AppCore.Facade.SendNotification("agebasedreadingcmds_close_loading");
            }
            Texture2D titleTexture = await AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy").ageReadingCommonProxy.LoadServerTexture(this._albumConfig.albumPicUrl, _albumId + _moduleType);
            if (IsDisposed)
                return;
            if(titleTexture != null)
                this._titleImage.texture = titleTexture;
            // Only the content group is initialised here; the menu group keeps its last state and
            // stays hidden by ShowSinglePanel.
            this._contentGroupWidget.InitGroup(this._detailPanelDataLists, this._headImageRect.sizeDelta.y);
            this._contentGroupWidget.LoadState();
            AppCore.Facade.SendNotification("agebasedreadingcmds_close_loading");
            this.ShowSinglePanel();
        }

        /// <summary>
        /// Clears the keys that both ShowPanel overloads compare against. Since itemDetailData is
        /// read in ShowPanel and so cannot be null there, a null _itemDetailData ensures the next
        /// area call with the same arguments reloads.
        /// </summary>
        private void SetFailState()
        {
            this._currentMoreAreaId = "-11";
            this._itemDetailData = null;
            this._albumId = "";
            this._albumConfig  = null;
            this.RemoveRequestControl();
        }

        /// <summary>
        /// Every load failure, whether from no network, a server error, a parse error or empty
        /// data, ends here: the failure is logged and the keys and request control are reset.
        /// </summary>
        private void OnGetFailCallback(string serveType, string errorCode, string msg)
        {
            XPI.Log.Info(serveType + " 数据获取失败:" + errorCode + "--" + msg, Color.red);
            this.SetFailState();
        }

        /// <summary>
        /// Registered with SetForceNetRetryAction as the failure action, and reports a timeout
        /// through the common fail path.
        /// </summary>
        private void OnLoadingFailCallback()
        {
            this.OnGetFailCallback("loading加载时数据拉取失败", "", "请求超时");
        }

        /// <summary>
        /// Puts the scrolling content, menu bar, back button and head image back at their start
        /// positions before each full show, so the next deltaY starts at 0. _hasShow is set last,
        /// which lets UpdateCheck start working from that position.
        /// </summary>
        private void ResetRectState()
        {
            // Both origins come from the groups after their InitGroup call, so they follow the
            // height of the loaded content.
            this._oriMoveContentPos = Vector2.up * this._contentGroupWidget.oriMovePosY;
            this._referMoveContentRect.anchoredPosition = this._oriMoveContentPos;
            this._oriMenuAllPos = Vector2.up * this._menuGroupWidget.oriAllPosY;
            this._currentMenuAllPos = this._oriMenuAllPos;
            this._menuAllRect.anchoredPosition = this._currentMenuAllPos;
            _currentBackPos = _oriBackPos;
            _backRect.anchoredPosition = _oriBackPos;
            _currentHeadImagePos = _oriHeadImagePos;
            _headImageRect.anchoredPosition = _oriHeadImagePos;
            this._menuGroupWidget.SetOriState(0);
            _hasShow = true;
        }

        /// <summary>
        /// Full show for the area path: it turns on the head image, menu and back button, resets
        /// positions, adapts to the safe area and updates the market button.
        /// </summary>
        private void ShowAllDetailPanel()
        {
            this._titleImage.gameObject.SetActive(true);
            this._menuGroupWidget.gameObject.SetActive(true);
            this._closeButtonWidget.Show();
            this.gameObject.SetActive(true);
            this.ResetRectState();
            this.UpdateAdaptiveContainer();
            LoadPinyinButton();
        }

        /// <summary>
        /// Like ShowAllDetailPanel but with the menu bar off and no market button update, because a
        /// single album has no menu.
        /// </summary>
        public void ShowSinglePanel()
        {
            this._titleImage.gameObject.SetActive(true);
            this._menuGroupWidget.gameObject.SetActive(false);
            this._closeButtonWidget.Show();
            this.gameObject.SetActive(true);
            this.ResetRectState();
            this.UpdateAdaptiveContainer();
        }

        /// <summary>
        /// Forwards the selection to the content group; the index follows the order of
        /// _detailPanelDataLists.
        /// </summary>
        public void SelectMenuContentItem(int index)
        {
            this._contentGroupWidget.SelectContentBar(index);
        }

        public void ChangeMenuItemState(int index)
        {
            this._menuGroupWidget.ChangeMenuItemState(index);
        }

        /// <summary>
        /// Shows the panel again without resetting positions or _hasShow, so the scroll and layout
        /// stay as they were when it was hidden.
        /// </summary>
        public void NormalShow()
        {
            this.gameObject.SetActive(true);
            this._closeButtonWidget.Show();
            this.UpdateAdaptiveContainer();
        }

        /// <summary>
        /// Stops voice playback and hides the panel, but leaves _hasShow set and the loaded data in
        /// place for NormalShow.
        /// </summary>
        public void NormalHide()
        {
            Audio.Voice.StopAll(false, true);
            this.gameObject.SetActive(false);
            this._closeButtonWidget.Hide();
        }

        public bool CheckIsActive()
        {
            return this.gameObject.activeSelf;
        }
        
        /// <summary>
        /// Clears _hasShow first, which stops UpdateCheck, then stops voice playback and hides the
        /// panel. The cached keys remain, so reopening the same area or album only re-shows it.
        /// </summary>
        public void HidePanel()
        {
            this._hasShow = false;
            Audio.Voice.StopAll(false, true);
            this.gameObject.SetActive(false);
            this._closeButtonWidget.Hide();
        }

        /// <summary>
        /// Looks up the safe-area container on each call and sends it with the adapt notification;
        /// handling that notification is left to whatever receives it.
        /// </summary>
        private void UpdateAdaptiveContainer()
        {
            AppCore.Facade.SendNotification("screenadaptivecmds_adapt_ui", BaseView.FindObject("ReferSafeArea", this.transform).GetComponent<SafeAreaAdaptiveContainer>());
        }

        /// <summary>
        /// Turns on the click mask object; HideClick turns it off again.
        /// </summary>
        public void ShowClick()
        {
            this._clickMask.SetActive(true);
        }

        public void HideClick()
        {
            this._clickMask.SetActive(false);
        }
    }
}
