/*
 * Specializes the history item for the history detail list. It tags the read data with this panel
 * as its source, drives a picture book download indicator, and keeps assets loaded on release for
 * 历史故事 items.
 */
using Babybus.Evo.DrawMask;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using UnityEngine;
using UnityEngine.UI;
using XPI.Impl;
using static Hotfix.ChineseCharacter.AgeReading.AgeReadingProxy;

namespace Hotfix.ChineseCharacter.AgeReading
{
    /// <summary>
    /// 历史记录详情列表单个显示对象
    /// </summary>
    public class ArHistoryDetailContentItemWidget : ArMainContentItemReadHistory
    {
        protected ArHistoryDetailContentItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
        /// <summary>
        /// 初始化item的数据
        /// </summary>
        public override void InitItemData(ReadHistoryData readHistoryData, bool isSmall = false)
        {
            base.InitItemData(readHistoryData, isSmall);

            // Replaces whatever source label the base set, so reads started from here are tagged
            // with this panel.
            this._readData.from = "历史记录详情面板";
        }
        /// <summary>
        /// 设置下载效果
        /// </summary>
        protected override void SetDownloadState(bool isDownload)
        {
            if (this._picBookDownloadShowWidget == null)
            {
                // The indicator is created on the first call. Later calls first unregister the
                // existing indicator from DownloadControl under the current age type, then
                // initialize it again.
                this._picBookDownloadShowWidget = AddWidget<ARMainPanelPicBookDownloadShowWidget>(FindObject("ARDownload_Normal", transform).transform);
            }
            else
            {
                AgeReadingProxy.DownloadControl.RemovePicBookDownloadShow(this._picBookDownloadShowWidget, AgeReadingProxy.GetCurrentAgeType());
            }
            this._picBookDownloadShowWidget.InitData(this._readData, AgeReadingProxy.ModeFrom.历史记录详情页);
            if (isDownload == true)
            {
                this._picBookDownloadShowWidget.SetCompleteDownload();
            }
            else
            {
                this._picBookDownloadShowWidget.SetPrepareDownloadState(RemoveDownloadShowWidgetCallback, AgeReadingProxy.GetCurrentAgeType());

            }
        }

        /// <summary>
        /// Items whose type is 历史故事 skip the base release, so their assets stay loaded.
        /// </summary>
        protected override void ReleaseAssets()
        {
            if (_readData.playModuleType != PlayModuleType.历史故事)
            {
                base.ReleaseAssets();
            }
            
        }
    }
}
