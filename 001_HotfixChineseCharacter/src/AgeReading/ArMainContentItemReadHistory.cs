/*
 * Reuses the local-data content item for the main page's read-history row. It tags the item's
 * source as viewing history and shows download state through a small download widget under
 * ARDownload_Small. It also skips releasing assets for 历史故事 items.
 */
using Hotfix.ChineseCharacter.AgeReading;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArMainContentItemReadHistory : ArMainContentItemLocalData
    {
        protected override void Initialize()
        {
            base.Initialize();
            // The base Initialize runs first, then the event source is overridden to 观看历史.
            _ageReadFrom = SharjahEventProxy.AgeReadFrom.观看历史;
        }

        public override void InitItemData(ReadHistoryData readHistoryData, bool isSmall = false)
        {
            base.InitItemData(readHistoryData, isSmall);
            // Set after the base init so that it replaces whatever from value the base assigned.
            _readData.from = "历史记录";
        }

        protected override void SetDownloadState(bool isDownload)
        {
            // The widget is created once. On later calls the existing widget is first passed to
            // RemovePicBookDownloadShow for the current age type, then initialized again.
            if (_picBookDownloadShowWidget == null)
            {
                _picBookDownloadShowWidget =
                    AddWidget<ARMainPanelPicBookDownloadShowWidget>(BaseView.FindObject("ARDownload_Small", transform)
                        .transform);
            }
            else
            {
                AgeReadingProxy.DownloadControl.RemovePicBookDownloadShow(_picBookDownloadShowWidget,
                    AgeReadingProxy.GetCurrentAgeType());
            }

            _picBookDownloadShowWidget.InitData(_readData, AgeReadingProxy.ModeFrom.首页历史记录);
            // A downloaded book shows the completed state. Otherwise the prepare state is
            // registered with RemoveDownloadShowWidgetCallback for the current age type.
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

        protected override void ReleaseAssets()
        {
            // Items of the 历史故事 module type skip the base release, so their assets are kept.
            if (_readData.playModuleType != AgeReadingProxy.PlayModuleType.历史故事)
            {
                base.ReleaseAssets();
            }
        }

        protected ArMainContentItemReadHistory(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
