/*
 * An album list item that highlights itself for a matching composition id and keeps a
 * download-status sub-widget bound to its _readData. A click is routed down one path. If the item
 * needs VIP and the user lacks it, the purchase window opens. A picture-book item with too little
 * disk space shows a tip. A downloaded item loads its detail data, an item not yet downloaded
 * starts a download, and an item with no download widget sends the select notification at once.
 * Each async callback stops early if the widget was disposed while it waited.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using App.Main;
using Log = XPI.Log;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArBookAlbumItemWidget : ArMainContentItemLocalData
    {
        private Action _clickCallback;

        private GameObject _selectObj;

        protected ArBookAlbumItemWidget(Transform transform) : base(transform)
        {
           
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Looked up once here, so CheckIsSelect only toggles this cached object.
            _selectObj = FindObject("选中描边", transform);
        }

        public bool CheckIsTargetItem(string id)
        {
            return _readData.compositionId == id;
        }

        public void CheckIsSelect(string id)
        {
            // Called with the currently selected id, so after a refresh only an item whose
            // composition id equals it shows the highlight.
            if (_readData.compositionId == id)
            {
                _selectObj.SetActive(true);
            }
            else
            {
                _selectObj.SetActive(false);
            }
        }

        protected override void SetDownloadState(bool isDownload)
        {
            // The first call creates the sub-widget under the ARDownload_Normal child. Later calls
            // pass the existing one to RemovePicBookDownloadShow for the current age type, and
            // InitData then binds the same widget to the current _readData.
            if (_picBookDownloadShowWidget == null)
            {
                _picBookDownloadShowWidget = this.AddWidget<ARMainPanelPicBookDownloadShowWidget>(FindObject("ARDownload_Normal", transform).transform);
            }
            else
            {
                AgeReadingProxy.DownloadControl.RemovePicBookDownloadShow(_picBookDownloadShowWidget, AgeReadingProxy.GetCurrentAgeType());
            }
            _picBookDownloadShowWidget.InitData(_readData, AgeReadingProxy.ModeFrom.绘本二级);

            // When already downloaded the widget goes straight to its complete state. Otherwise it
            // is set to prepare, with the removal callback and age type.
            if (isDownload)
            {
                _picBookDownloadShowWidget.SetCompleteDownload();
            }
            else
            {
                _picBookDownloadShowWidget.SetPrepareDownloadState(RemoveDownloadShowWidgetCallback, AgeReadingProxy.GetCurrentAgeType());
            }
        }

        /// <summary>
        /// Public entry so another panel can trigger the same click flow as a direct tap.
        /// </summary>
        public void OnClickLeftPanelToRightPanel()
        {
            OnClickAction();
        }

        protected override void OnClickAction()
        {
            Log.Info("开始阅读");
            // All three must hold: the item is flagged VIP, the proxy says its album needs VIP,
            // and GameProxy reports no VIP. The click event is still sent, and the method returns
            // without any reading.
            if (_readData.isVip && AgeReadingProxy.CheckIsNeedVipFromAllFreeAlbum(_readData.albumId) && !AppCore.Facade.GetProxy<GameProxy>("GameProxy").IsVip())
            {
                AgeReadingProxy._isInVipPanel = true;
                AgeReadingProxy.sharjahEvent.SendAgeReadClick(_readData.albumId, _readData.albumName, _readData.compositionId, _readData.title, SharjahEventProxy.AgeReadFrom.二级列表);
                AppCore.Facade.SendNotification("appcmd_open_vip_window", MemberSource.分龄阅读, "agereadingcmds_buy_vip_suc", "agereadingcmds_close_vip_view");
                return;
            }

            // Recorded before the disk and download checks, so the origin is set even when a later
            // step returns early.
            ArCommonProxy.UpdateAgeReadFrom(SharjahEventProxy.AgeReadFrom.二级列表);
            if (_readData.playModuleType == AgeReadingProxy.PlayModuleType.绘本)
            {
                // Only picture-book modules check space. Unknown free space, or a value of 50 or
                // less in Sys.Info's units, shows the tip. For example, exactly 50 is refused.
                if (Sys.Info.HasFreeDiskSpace == false || Sys.Info.FreeDiskSpace <= 50)
                {
                    AppCore.Facade.SendNotification("appcmd_show_simple_tip", SimpleTipType.设备空间不足);
                    return;
                }
            }

            // Null means SetDownloadState never ran for this item, so nothing needs downloading
            // and the module is entered directly.
            if (_picBookDownloadShowWidget != null)
            {
                if (_picBookDownloadShowWidget.GetIsDownload())
                {
                    Log.Info("开始进入数据加载判断流程");
                    _picBookDownloadShowWidget.LoadBookDetailData(LoadDataEndCallback);
                    return;
                }
                else
                {
                    Log.Info("开始进入下载流程");
                    // With the ignore flag the download gets no completion callback, so finishing
                    // it does not enter the module.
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
                EnterTargetModule();
            }
        }

        /// <summary>
        /// On success, the select notification goes out only when auto-enter is not ignored. On
        /// failure the click ends with just a log line.
        /// </summary>
        private void LoadDataEndCallback(bool isSuccess)
        {
            if (IsDisposed)
            {
                return;
            }

            if (isSuccess)
            {
                if (!AgeReadingProxy.IsIgnoreDownloadAutoEnter)
                {
                    AppCore.Facade.SendNotification("agereadingcmds_select_picture_book", _readData.albumId, _readData.compositionId);
                }
            }
            else
            {
                XPI.Log.Info("数据加载失败 跳出本次点击");
            }
        }

        private void SimpleLoadDataEndCallback()
        {
            if (IsDisposed)
            {
                return;
            }

            AppCore.Facade.SendNotification("agereadingcmds_simple_select_picture_book", _readData.albumId, _readData.compositionId);
        }

        private void EnterTargetModule()
        {
            // Reached as the download completion callback, which can fire after the item was
            // disposed.
            if (IsDisposed)
            {
                return;
            }

            AppCore.Facade.SendNotification("agereadingcmds_select_picture_book", _readData.albumId, _readData.compositionId);
        }
    }
}
