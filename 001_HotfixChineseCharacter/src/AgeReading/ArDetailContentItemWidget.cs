/*
 * Shows one album entry of the 视频, 音频 or 绘本 module type as a card and opens that album when the
 * card is tapped. One of the two Init methods stores the album data and builds a ReadHistoryData
 * record. LoadState and the click path both read that record, so an Init call must come before
 * either of them. LoadState fills the title, the SVIP badge and a cover texture, and the widget
 * holds that texture until ReleaseAssets destroys it. A click passes a VIP gate, then a disk-space
 * gate for 绘本, then either goes through the picture-book download widget or loads the album detail
 * straight away.
 */
using System;
using System.Runtime.CompilerServices;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using XPI;
using ArabicSupport;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;
using Object = UnityEngine.Object;
using RectTransform = UnityEngine.RectTransform;
using TMPro;

namespace Hotfix.ChineseCharacter.AgeReading {
    public class ArDetailContentItemWidget : ArOptionItemBaseWidget {
        #region 变量

        /// <summary>
        /// Set by the last Init call; it decides which album fields InitData reads and which title
        /// and icon parent LoadState uses.
        /// </summary>
        private AgeReadingProxy.PlayModuleType _moduleType;
        private GameProxy _gameProxy;
        private RawImage _coverImage;
        private string _albumId;
        private string _albumName;
        /// <summary>
        /// Only one of _albumAudioData and _albumMediaData is set by each Init call, and InitData
        /// reads only the one that matches _moduleType.
        /// </summary>
        private AlbumAudioData _albumAudioData;
        private AlbumMediaData _albumMediaData;
        /// <summary>
        /// Rebuilt by every Init call and read by LoadState, the click path and the download
        /// widget, so it is null until an Init method has run.
        /// </summary>
        private ReadHistoryData _readHistoryData;
        /// <summary>
        /// Created lazily by SetDownloadState under ARDownload_Normal; while it stays null, a click
        /// enters the album directly with no download step.
        /// </summary>
        protected ARMainPanelPicBookDownloadShowWidget _picBookDownloadShowWidget;
        /// <summary>
        /// Bumped by each LoadState call; an awaited cover load whose captured number no longer
        /// matches has been overtaken by a newer call and drops its result.
        /// </summary>
        private int _loadVersion;
        #endregion
        #region base

        protected ArDetailContentItemWidget(Transform transform) : base(transform) {
        }

        protected override void Initialize() {
            base.Initialize();
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
        }
        #endregion

        #region 方法

        /// <summary>
        /// The 音频 and 绘本 cases of InitData read _albumAudioData, and only this method sets it; the
        /// shared fields are stored before the record is rebuilt.
        /// </summary>
        public void InitAudioData(AgeReadingProxy.PlayModuleType moduleType, string albumId, string albumName, AlbumAudioData albumAudioData) {
            _moduleType = moduleType;
            _albumId = albumId;
            _albumName = albumName;
            _albumAudioData = albumAudioData;
            InitData();
        }

        /// <summary>
        /// Same as InitAudioData, but it sets _albumMediaData, which only the 视频 case of InitData
        /// reads.
        /// </summary>
        public void InitMediaData(AgeReadingProxy.PlayModuleType moduleType, string albumId, string albumName, AlbumMediaData albumMediaData) {
            _moduleType = moduleType;
            _albumId = albumId;
            _albumName = albumName;
            _albumMediaData = albumMediaData;
            InitData();
        }

        /// <summary>
        /// Copies the title, ids, cover path and VIP flag from the album item into a new record;
        /// for 历史故事 the record keeps its default values.
        /// </summary>
        private void InitData() {
            _readHistoryData = new ReadHistoryData();
            switch (_moduleType) {
                case AgeReadingProxy.PlayModuleType.视频:
                    _readHistoryData.playModuleType = AgeReadingProxy.PlayModuleType.视频;
                    _readHistoryData.title = _albumMediaData.name;
                    _readHistoryData.albumId = _albumId;
                    _readHistoryData.albumName = _albumName;
                    _readHistoryData.compositionId = _albumMediaData.mediaID;
                    _readHistoryData.coverPath = _albumMediaData.coverUrl;
                    _readHistoryData.isVip = _albumMediaData.CheckIsNeedVip();
                    break;
                case AgeReadingProxy.PlayModuleType.音频:
                    _readHistoryData.playModuleType = AgeReadingProxy.PlayModuleType.音频;
                    _readHistoryData.title = _albumAudioData.audioName;
                    _readHistoryData.albumId = _albumId;
                    _readHistoryData.albumName = _albumName;
                    _readHistoryData.compositionId = _albumAudioData.audioID;
                    _readHistoryData.coverPath = _albumAudioData.GetCoverUrl();
                    _readHistoryData.isVip = _albumAudioData.CheckIsNeedVip();
                    break;
                case AgeReadingProxy.PlayModuleType.绘本:
                    _readHistoryData.playModuleType = AgeReadingProxy.PlayModuleType.绘本;
                    _readHistoryData.title = _albumAudioData.audioName;
                    _readHistoryData.albumId = _albumId;
                    _readHistoryData.albumName = _albumName;
                    _readHistoryData.compositionId = _albumAudioData.audioID;
                    _readHistoryData.coverPath = _albumAudioData.GetCoverUrl();
                    _readHistoryData.isVip = _albumAudioData.CheckIsNeedVip();
                    // Only the 绘本 case runs the download check, and it runs after the record has
                    // been filled.
                    CheckIsNeedDownload();
                    break;
                case AgeReadingProxy.PlayModuleType.历史故事:
                    break;
            }
        }

        /// <summary>
        /// Returns an empty string instead of null before any Init call.
        /// </summary>
        public string GetCoverPath() {
            if (_readHistoryData == null) {
                return String.Empty;
            }

            return _readHistoryData.coverPath;
        }

        public async UniTask LoadState(Texture2D texture2D = null) {
            // The counter is bumped before the early-out checks, so even a call that returns at
            // once invalidates any cover load still in flight.
            int loadVersion = ++_loadVersion;
            // A disposed or inactive item is not loaded; a later LoadState call has to fill it.
            if (IsDisposed || gameObject == null || !gameObject.activeSelf) {
                return;
            }

            string titleText;
            string coverPath;
            GameObject iconParentObj;
            // 音频 and 绘本 each have their own icon parent under 普通图, while 视频 and every other type
            // share 普通图/其他.
            switch (_moduleType) {
                case AgeReadingProxy.PlayModuleType.音频:
                    titleText = AgeReadingProxy.UpdateText(_moduleType, _readHistoryData.title);
                    coverPath = _readHistoryData.coverPath;
                    iconParentObj = FindObject("普通图/音频", transform);
                    break;
                case AgeReadingProxy.PlayModuleType.绘本:
                    titleText = AgeReadingProxy.UpdateText(_moduleType, _readHistoryData.title);
                    coverPath = _readHistoryData.coverPath;
                    iconParentObj = FindObject("普通图/绘本", transform);
                    break;
                case AgeReadingProxy.PlayModuleType.视频:
                    titleText = AgeReadingProxy.UpdateText(_moduleType, _readHistoryData.title);
                    coverPath = _readHistoryData.coverPath;
                    iconParentObj = FindObject("普通图/其他", transform);
                    break;
                default:
                    // Any other type gets a fixed title and an empty cover path.
                    titleText = "这是历史故事占位符啊";
                    coverPath = "";
                    iconParentObj = FindObject("普通图/其他", transform);
                    break;
            }

            //需要显示会员标签的话,检测当前专辑是否为一般会员专辑, 是否免费时间, 是的话需要关闭底板上的会员标签显示
            if (_readHistoryData.isVip && AgeReadingProxy.CheckIsNeedVipFromAllFreeAlbum(_readHistoryData.albumId)) {
                FindObject("SVIP", transform).SetActive(true);
            } else {
                FindObject("SVIP", transform).SetActive(false);
            }

            FindObject("文字底框/Text (TMP)", transform).GetComponent<TMPro.TMP_Text>().text = titleText;
            // The RawImage is looked up once and cached. On later calls the previous cover texture
            // is destroyed first, so a reload never keeps two textures.
            if (_coverImage == null) {
                _coverImage = FindObject("Mask/封面", iconParentObj.transform).GetComponent<RawImage>();
            }
            else {
                ReleaseAssets();
            }

            // A texture passed in is used as it is. Like a fetched texture, it is destroyed by
            // ReleaseAssets on the next load or on dispose, so the caller hands ownership to this
            // widget.
            if (texture2D == null) {
                var (isError, texture) = await AgeReadingProxy.ageReadingCommonProxy.LoadServerTexture(coverPath, titleText).SuppressCancellationThrow();
                // If the item was disposed or a newer LoadState started during the await, nothing
                // else holds the fetched texture, so it is destroyed here and the image is left
                // alone.
                if (IsDisposed || loadVersion != _loadVersion) {
                    if (texture != null) {
                        Object.Destroy(texture);
                    }
                    return;
                }
                // On error or an empty result, the method returns before the 普通图/缺省图 swap, and the
                // image keeps the null texture that ReleaseAssets left.
                if (isError || texture == null) {
                    return;
                }

                _coverImage.texture = texture;
            }
            else {
                _coverImage.texture = texture2D;
            }

            // The image first takes the texture's pixel size; AdaptTextureSize then gets the
            // parent mask's sizeDelta as the target width and height.
            _coverImage.SetNativeSize();
            var rectTransform = _coverImage.transform.parent.GetComponent<RectTransform>();
            var sizeDelta = rectTransform.sizeDelta;
            AppCore.Facade.GetProxy<AgeReadingCommonProxy>("AgeReadingCommonProxy")
                .AdaptTextureSize(_coverImage, sizeDelta.x, sizeDelta.y);
            _coverImage.gameObject.SetActive(true);

            // Only a finished load swaps 缺省图 for 普通图; HideItem swaps them back.
            FindObject("普通图", transform).SetActive(true);
            FindObject("缺省图", transform).SetActive(false);
        }

        private void CheckIsNeedDownload() {
        }

        /// <summary>
        /// The first call creates the download widget. A repeat call first removes the existing
        /// widget from DownloadControl for the current age type. Both paths then re-initialise it
        /// with the current record and set either the completed state or the prepare state.
        /// </summary>
        private void SetDownloadState(bool isDownload) {
            if (_picBookDownloadShowWidget == null) {
                _picBookDownloadShowWidget = AddWidget<ARMainPanelPicBookDownloadShowWidget>(BaseView.FindObject("ARDownload_Normal", transform).transform);
            }
            else {
                AgeReadingProxy.DownloadControl.RemovePicBookDownloadShow(_picBookDownloadShowWidget, AgeReadingProxy.GetCurrentAgeType());
            }

            _picBookDownloadShowWidget.InitData(_readHistoryData, AgeReadingProxy.ModeFrom.更多面板);
            if (isDownload) {
                _picBookDownloadShowWidget.SetCompleteDownload();
            }
            else {
                _picBookDownloadShowWidget.SetPrepareDownloadState(RemoveDownloadShowWidgetCallback, AgeReadingProxy.GetCurrentAgeType());
            }
        }

        public void RemoveDownloadShowWidgetCallback() {
        }

        #endregion
        #region Override
        /// <summary>
        /// Returns early when the item is already inactive, so the 普通图/缺省图 swap happens once per
        /// hide.
        /// </summary>
        public override void HideItem() {
            if (!gameObject.activeSelf) {
                return;
            }

            base.HideItem();
            FindObject("普通图", transform).SetActive(false);
            FindObject("缺省图", transform).SetActive(true);
        }

        /// <summary>
        /// The checks run in a fixed order and any failing one ends the click: the VIP gate, then
        /// disk space for 绘本, then the download flow or direct entry.
        /// </summary>
        protected override void OnClickAction() {
            base.OnClickAction();
            
            //埋点，重置当前进入方式
            ArCommonProxy.UpdateAgeReadFrom(SharjahEventProxy.AgeReadFrom.更多);
            //检查当前专辑是否需要会员
            if (_readHistoryData.isVip && AgeReadingProxy.CheckIsNeedVipFromAllFreeAlbum(_readHistoryData.albumId) && !AppCore.Facade.GetProxy<GameProxy>("GameProxy").IsVip()) {
                //设置当前在会员界面
                AgeReadingProxy._isInVipPanel = true;
                //埋点--点击会员
                AgeReadingProxy.sharjahEvent.SendAgeReadClick(_readHistoryData.albumId, _readHistoryData.albumName, _readHistoryData.compositionId, _readHistoryData.title, SharjahEventProxy.AgeReadFrom.更多);
                // Opens the VIP window and passes the two agereadingcmds names along; the click
                // stops here without entering the album.
                AppCore.Facade.SendNotification("appcmd_open_vip_window", MemberSource.分龄阅读, "agereadingcmds_buy_vip_suc", "agereadingcmds_close_vip_view");
                return;
            }

            //检查是否空间充足，绘本的话需要剩余50M以上的空间才继续当前操作
            if (_readHistoryData.playModuleType == AgeReadingProxy.PlayModuleType.绘本) {
                // Also blocks when HasFreeDiskSpace is false, whatever FreeDiskSpace reports; for
                // example, a value of 50 blocks and 51 passes.
                if (!Sys.Info.HasFreeDiskSpace || Sys.Info.FreeDiskSpace <= 50) {
                    AppCore.Facade.SendNotification("appcmd_show_simple_tip", SimpleTipType.设备空间不足);
                    return;
                }
            }

            if (_picBookDownloadShowWidget != null) {
                //播放前，优先检查当前的路径检测下载状态，流程接着往下
                if (_picBookDownloadShowWidget.GetIsDownload()) {
                    Log.Info("开始进入数据加载判断流程");
                    // Already downloaded: the book detail data is loaded, and LoadDataEndCallback
                    // decides whether the album opens.
                    _picBookDownloadShowWidget.LoadBookDetailData(LoadDataEndCallback);
                }
                else {
                    Log.Info("开始进入下载流程");
                    // With IsIgnoreDownloadAutoEnter set, StartDownload gets no final callback.
                    // Otherwise EnterTargetModule is passed as that callback.
                    if (AgeReadingProxy.IsIgnoreDownloadAutoEnter) {
                        //开始下载
                        AgeReadingProxy.DownloadControl.StartDownload(_readHistoryData, null, null);
                    }
                    else {
                        //开始下载
                        AgeReadingProxy.DownloadControl.StartDownload(_readHistoryData, null, EnterTargetModule);
                    }
                }
            }
            else {
                // No download widget exists for this item, so the album detail loads immediately.
                EnterTargetModule();
            }
        }

        /// <summary>
        /// Guards on IsDisposed because the data load may finish after the item is gone. The album
        /// opens only on success, and only when IsIgnoreDownloadAutoEnter is false.
        /// </summary>
        private void LoadDataEndCallback(bool isSuccess) {
            if (IsDisposed) {
                return;
            }

            if (isSuccess) {
                if (!AgeReadingProxy.IsIgnoreDownloadAutoEnter) {
                    //调用加载专辑详情方法
                    AgeReadingProxy.LoadAlbumInfoData(_readHistoryData, SharjahEventProxy.AgeReadFrom.更多);
                }
            }
            else {
                Log.Info("数据加载失败 跳出本次点击");
            }
        }

        /// <summary>
        /// Also guarded against dispose, since DownloadControl may call it back after the item has
        /// been destroyed.
        /// </summary>
        private void EnterTargetModule() {
            if (IsDisposed) {
                return;
            }

            //调用加载专辑详情方法
            AgeReadingProxy.LoadAlbumInfoData(_readHistoryData, SharjahEventProxy.AgeReadFrom.更多);
        }

        /// <summary>
        /// The cover texture is destroyed before base disposal, and the download widget is then
        /// removed from DownloadControl for the current age type.
        /// </summary>
        protected override void OnDispose() {
            ReleaseAssets();
            base.OnDispose();
            //销毁时，移除对下载对象的操作的关联
            if (_picBookDownloadShowWidget != null) {
                AgeReadingProxy.DownloadControl.RemovePicBookDownloadShow(_picBookDownloadShowWidget, AgeReadingProxy.GetCurrentAgeType());
            }
        }

        /// <summary>
        /// Destroys whatever texture the RawImage holds, fetched or passed into LoadState, and
        /// clears the reference so that a second call does nothing.
        /// </summary>
        private void ReleaseAssets() {
            //释动态加载的图片资源
            if (_coverImage != null) {
                if (_coverImage.texture != null) {
                    Object.Destroy(_coverImage.texture);
                }
                _coverImage.texture = null;
            }
        }
        #endregion
    }
}
