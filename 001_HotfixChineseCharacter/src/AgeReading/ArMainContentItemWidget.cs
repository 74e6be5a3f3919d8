/*
 * Base for main-page content items that show a cover image. InitItemData turns an
 * AgeReadingContentItemData into a ReadHistoryData according to its dataCode. OnClickAction then
 * checks VIP status and disk space before it loads book details, starts a download or enters the
 * album through AgeReadingProxy. SetDownloadState creates and registers a download display, which
 * OnDispose unregisters and frees along with the cover texture. Subclasses fill in the empty
 * virtual hooks for loading, state checks, video pause and resume, and per-frame updates.
 * InitItemData must run before a click, because every click path reads _readData.
 */
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using XPI;
using System;
using ILRuntime.Redstone;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.AgeReading
{
    /// <summary>
    /// 主界面中内容项目 用于显示图片与封面文字
    /// </summary>
    public class ArMainContentItemWidget : ArOptionItemBaseWidget
    {
        public void UpdateAgeReadFrom(SharjahEventProxy.AgeReadFrom ageReadFrom)
        {
            _ageReadFrom = ageReadFrom;
        }
        
        protected readonly Color _selecetColor = new Color(1, 0.965f, 0.043f, 255);
        
        /// <summary>
        /// 图片更新的目标
        /// </summary>
        protected RawImage _coverImage;

        /// <summary>
        /// 是否是主内容项
        /// </summary>
        public bool isMainContent = false;
        
        /// <summary>
        /// Public flag for video items, set to true by default.
        /// </summary>
        public bool _hasPlayVideo = true;

        public AgeReadingProxy.PlayModuleType moduleType;
        protected AgeReadingContentItemData _currentItemData;

        protected bool _isSmall;

        /// <summary>
        /// Built by InitItemData and read by every click, download and album-load path.
        /// </summary>
        protected ReadHistoryData _readData;

        /// <summary>
        /// Stays null until SetDownloadState runs. OnClickAction uses null to mean "no download
        /// step, enter directly".
        /// </summary>
        protected ARMainPanelPicBookDownloadShowWidget _picBookDownloadShowWidget;

        /// <summary>
        /// Set when UpdateCheck has been hooked to the update event, so OnDispose only unhooks what
        /// was hooked.
        /// </summary>
        protected bool _isUpdateCheck;

        /// <summary>
        /// Source passed to LoadAlbumInfoData. Subclasses or UpdateAgeReadFrom replace this
        /// default.
        /// </summary>
        protected SharjahEventProxy.AgeReadFrom _ageReadFrom = SharjahEventProxy.AgeReadFrom.首页非推荐;
        
        
        public virtual void InitItemData(ReadHistoryData readHistoryData, bool isSmall = false)
        {
        }

        /// <summary>
        /// Album codes use the item id as the album id and "-1" as the composition. Info codes take
        /// the audio or media id and the album id from fieldData, and also set the VIP flag. Every
        /// matched case reports to UpdateAllFreeAlbumId whether all prices are free. UrlInfo and
        /// unknown codes leave _readData as the constructor made it. CheckIsNeedDownload runs last
        /// in every case.
        /// </summary>
        public virtual void InitItemData(AgeReadingContentItemData itemData, bool isSmall = false)
        {
            _currentItemData = itemData;
            _isSmall = isSmall;
            // A fresh object on each call, so fields from a previously shown item never carry
            // over.
            _readData = new ReadHistoryData();
            switch (_currentItemData.dataCode)
            {
                case "Audio_Album":
                    AgeReadingProxy.UpdateAllFreeAlbumId(_currentItemData.fieldData.CheckIsAllPriceInfoFree_Album(), _currentItemData.id);
                    _readData.title = _currentItemData.title;
                    _readData.playModuleType = AgeReadingProxy.PlayModuleType.音频;
                    // "-1" marks a whole album rather than a single composition.
                    // CheckIsNeedDownload compares against this same value.
                    _readData.compositionId = "-1";
                    _readData.albumId = _currentItemData.id;
                    _readData.albumName = _currentItemData.title;
                    break;
                case "Audio_Album_PictureBook":
                    AgeReadingProxy.UpdateAllFreeAlbumId(_currentItemData.fieldData.CheckIsAllPriceInfoFree_Album(), _currentItemData.id);
                    _readData.title = _currentItemData.title;
                    _readData.playModuleType = AgeReadingProxy.PlayModuleType.绘本;
                    _readData.compositionId = "-1";
                    _readData.albumId = _currentItemData.id;
                    _readData.albumName = _currentItemData.title;
                    break;
                case "Media_Album":
                    AgeReadingProxy.UpdateAllFreeAlbumId(_currentItemData.fieldData.CheckIsAllPriceInfoFree_Album(), _currentItemData.id);
                    _readData.title = _currentItemData.title;
                    _readData.playModuleType = AgeReadingProxy.PlayModuleType.视频;
                    _readData.compositionId = "-1";
                    _readData.albumId = _currentItemData.id;
                    _readData.albumName = _currentItemData.title;
                    break;
                case "AudioInfo":
                    AgeReadingProxy.UpdateAllFreeAlbumId(_currentItemData.fieldData.CheckIsAllPriceInfoFree_info(), _currentItemData.fieldData.albumID);
                    _readData.title = _currentItemData.title;
                    _readData.compositionId = _currentItemData.fieldData.audioID;
                    _readData.albumId = _currentItemData.fieldData.albumID;
                    _readData.albumName = _currentItemData.title;
                    _readData.isVip = _currentItemData.fieldData.CheckIsNeedVip();
                    // audioType 0 means plain audio. Any other value, for example 1 or 2, is
                    // treated as a picture book.
                    if (_currentItemData.fieldData.audioType == 0)
                    {
                        _readData.playModuleType = AgeReadingProxy.PlayModuleType.音频;
                    }
                    else
                    {
                        _readData.playModuleType = AgeReadingProxy.PlayModuleType.绘本;
                    }

                    break;
                case "MediaInfo":
                    AgeReadingProxy.UpdateAllFreeAlbumId(_currentItemData.fieldData.CheckIsAllPriceInfoFree_info(), _currentItemData.fieldData.albumID);
                    _readData.title = _currentItemData.title;
                    _readData.isVip = _currentItemData.fieldData.CheckIsNeedVip();
                    _readData.playModuleType = AgeReadingProxy.PlayModuleType.视频;
                    _readData.compositionId = _currentItemData.fieldData.mediaID;
                    _readData.albumId = _currentItemData.fieldData.albumID;
                    _readData.albumName = _currentItemData.title;
                    break;
                case "UrlInfo":
                    // UrlInfo is only logged and gets no mapping, so its _readData keeps its
                    // default fields.
                    Log.Info("没有配置的东西 跳出来");
                    break;
                default:
                    Log.Error($"未找到目标对象  {_currentItemData.dataCode}   匹配值 检查");
                    break;
            }

            CheckIsNeedDownload();
        }

        /// <summary>
        /// 检测是否需要打开下载显示控件
        /// </summary>
        protected void CheckIsNeedDownload()
        {
            // Returns early when the proxy is missing, when there is no item data, or when the
            // album's albumSwitch is anything other than 1.
            if (AgeReadingProxy == null)
            {
                return;
            }
            

            if (_currentItemData == null)
            {
                return;
            }

            if (_currentItemData.fieldData.albumSwitch != 1)
            {
                return; 
            }

            if (_readData.playModuleType == AgeReadingProxy.PlayModuleType.绘本)
            {
                if (_readData.compositionId != "-1")
                {
                }
            }
        }

        /// <summary>
        /// On the first call this creates the download display under "ARDownload_Normal". Otherwise
        /// it unregisters the existing display from the download control for the current age type
        /// before reinitialising it. A true argument shows the display as downloaded. A false
        /// argument shows it as ready to download, with RemoveDownloadShowWidgetCallback as its
        /// callback.
        /// </summary>
        protected virtual void SetDownloadState(bool isDownload)
        {
            if (_picBookDownloadShowWidget == null)
            {
                _picBookDownloadShowWidget =
                    this.AddWidget<ARMainPanelPicBookDownloadShowWidget>(BaseView
                        .FindObject("ARDownload_Normal", transform).transform);
            }
            else
            {
                AgeReadingProxy.DownloadControl.RemovePicBookDownloadShow(_picBookDownloadShowWidget,
                    AgeReadingProxy.GetCurrentAgeType());
            }

            _picBookDownloadShowWidget.InitData(_readData, AgeReadingProxy.ModeFrom.首页单项);
            if (isDownload)
            {
                _picBookDownloadShowWidget.SetCompleteDownload();
            }
            else
            {
                _picBookDownloadShowWidget.SetPrepareDownloadState(RemoveDownloadShowWidgetCallback,
                    AgeReadingProxy.GetCurrentAgeType());
            }
        }

        /// <summary>
        /// The checks run in this order: a null guard, stopping voice audio, the VIP gate, and the
        /// disk-space gate for picture books. Only a click that passes all of them reaches the base
        /// click handling and the download or entry step.
        /// </summary>
        protected override void OnClickAction()
        {
            if (_readData == null)
            {
                Log.Error("_readData为空  检查检查");
                return;
            }

            Audio.Voice.StopAll();

            // The VIP window opens only when all three hold: the item needs VIP, the proxy says
            // the album needs VIP despite the all-free list, and the user is not VIP. The proxy's
            // in-VIP-panel flag is set before the notification is sent.
            if (_readData.isVip &&
                AgeReadingProxy.CheckIsNeedVipFromAllFreeAlbum(_readData.albumId) &&
                !AppCore.Facade.GetProxy<GameProxy>("GameProxy").IsVip())
            {
                AgeReadingProxy._isInVipPanel = true;
                AppCore.Facade.SendNotification("appcmd_open_vip_window", MemberSource.分龄阅读, "agereadingcmds_buy_vip_suc", "agereadingcmds_close_vip_view");
                return;
            }

            if (_readData.playModuleType == AgeReadingProxy.PlayModuleType.绘本)
            {
                // Picture books need local storage. The click is blocked when free space cannot be
                // read or is at most 50.
                if (!XPI.Sys.Info.HasFreeDiskSpace || XPI.Sys.Info.FreeDiskSpace <= 50)
                {
                    AppCore.Facade.SendNotification("appcmd_show_simple_tip",
                        SimpleTipType.设备空间不足);
                    return;
                }
            }

            base.OnClickAction();
            if (_picBookDownloadShowWidget != null)
            {
                // If the book is already downloaded, its detail data is loaded and
                // LoadDataEndCallback continues. Otherwise a download starts, and the module is
                // entered on completion only when IsIgnoreDownloadAutoEnter is false.
                if (_picBookDownloadShowWidget.GetIsDownload())
                {
                    Log.Info("开始进入数据加载判断流程");
                    _picBookDownloadShowWidget.LoadBookDetailData(LoadDataEndCallback);
                }
                else
                {
                    Log.Info("开始进入下载流程");
                    if (AgeReadingProxy.IsIgnoreDownloadAutoEnter)
                    {
                        AgeReadingProxy.DownloadControl.StartDownload(_readData, null, null);
                    }
                    else
                    {
                        AgeReadingProxy.DownloadControl.StartDownload(_readData, null, EnterTargetModule);
                    }
                }
            }
            else
            {
                // With no download display, the item enters the album at once.
                EnterTargetModule();
            }
        }

        /// <summary>
        /// Guards against the item having been disposed before the load finishes. On success it
        /// opens the album unless auto-enter is ignored. Unlike EnterTargetModule, it does not call
        /// ClickSuccessCallback.
        /// </summary>
        void LoadDataEndCallback(bool isSuccess)
        {
            if (IsDisposed)
            {
                return;
            }

            if (isSuccess)
            {
                if (AgeReadingProxy.IsIgnoreDownloadAutoEnter == false)
                {
                    AgeReadingProxy.LoadAlbumInfoData(_readData, _ageReadFrom);
                }
            }
            else
            {
                Log.Info("数据加载失败 跳出本次点击");
            }
        }
        
        /// <summary>
        /// Skipped after disposal. Otherwise it reports the click as successful, then loads the
        /// album with the current read source.
        /// </summary>
        void EnterTargetModule()
        {
            if (IsDisposed)
            {
                return;
            }
            
            ClickSuccessCallback();
            AgeReadingProxy.LoadAlbumInfoData(_readData, _ageReadFrom);
        }

        /// <summary>
        /// The base version completes at once. Subclasses override it to load their content.
        /// </summary>
        public virtual async UniTask LoadContentItem()
        {
            await System.Threading.Tasks.Task.CompletedTask.AsUniTask().SuppressCancellationThrow();
        }

        public virtual async UniTask CheckItemState()
        {
            await System.Threading.Tasks.Task.CompletedTask.AsUniTask().SuppressCancellationThrow();
        }

        /// <summary>
        /// 检测目标对象是否是同一个数据  做全部图片刷新使用
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public virtual bool CheckIsTheSameData(ReadHistoryData data)
        {
            // The base item never matches, so a full image refresh treats it as different data
            // unless a subclass overrides this.
            return false;
        }

        /// <summary>
        /// Handed to SetPrepareDownloadState as its callback. The base version does nothing.
        /// </summary>
        public void RemoveDownloadShowWidgetCallback()
        {
        }

        /// <summary>
        /// Unregisters the download display, destroys the cover texture, and unhooks UpdateCheck
        /// only if _isUpdateCheck shows it was hooked.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            
            if (_picBookDownloadShowWidget != null)
            {
                AgeReadingProxy.DownloadControl.RemovePicBookDownloadShow(_picBookDownloadShowWidget,
                    AgeReadingProxy.GetCurrentAgeType());
            }

            ReleaseAssets();
            if (_isUpdateCheck)
            {
                gameObject.UnHandleUpdateEvent(UpdateCheck);
            }
            
        }

        public virtual void CheckVideoPlayState()
        {
            
        }

        public virtual void PauseInHide()
        {
            
        }

        public virtual void ContinueInShow()
        {
            
        }

        /// <summary>
        /// Destroys the texture held by the cover image, then clears the reference so the RawImage
        /// no longer points at a destroyed object.
        /// </summary>
        protected virtual void ReleaseAssets()
        {
            if (_coverImage != null)
            {
                if (_coverImage.texture != null)
                {
                    GameObject.Destroy(_coverImage.texture);
                }

                _coverImage.texture = null;
            }
        }
        
        protected virtual void UpdateCheck()
        {
        }


        /// <summary>
        /// Returns true when any of the four world corners projects inside the screen, bounds
        /// included, so a partly visible element counts as visible. Example: corners at screen x =
        /// -20 and x = 60 on a 1080-wide screen: 60 lies in 0..1080, so the result is true. An
        /// element whose corners all fall outside the screen returns false, even if its middle
        /// covers the view.
        /// </summary>
        protected bool IsUIInCameraView(RectTransform uiElement, Camera camera)
        {
            Vector3[] corners = new Vector3[4];
            uiElement.GetWorldCorners(corners);

            for (int i = 0; i < 4; i++)
            {
                Vector3 screenPoint = camera.WorldToScreenPoint(corners[i]);
                if (screenPoint.x >= 0 && screenPoint.x <= Screen.width && screenPoint.y >= 0 &&
                    screenPoint.y <= Screen.height)
                {
                    return true;
                }
            }

            return false;
        }

        protected ArMainContentItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
