using Cysharp.Threading.Tasks;
using UnityEngine;
using static Hotfix.ChineseCharacter.AgeReading.AgeReadingProxy;

namespace Hotfix.ChineseCharacter.AgeReading
{
    /// <summary>
    /// Reading-history item shown in search results, with its source marked as search.
    /// </summary>
    public class ArSearchResultItemNormal : ArMainContentItemLocalData
    {
        protected override void Initialize()
        {
            base.Initialize();
            _ageReadFrom = SharjahEventProxy.AgeReadFrom.搜索;
        }
        
        public override void InitItemData(ReadHistoryData readHistoryData, bool isSmall = false)
        {
            base.InitItemData(readHistoryData,isSmall);

            // Set after the base init so the base value cannot overwrite it.
            _readData.from = "搜索记录";
        }
        
        /// <summary>
        /// Returns an empty string when no data has been set.
        /// </summary>
        public string GetItemName()
        {
            if (_readData == null)
            {
                return "";
            }

            return _readData.title;
        }

        /// <summary>
        /// The download widget is created once and reused. On later calls its old registration with
        /// the download control, for the current age type, is removed before it is set up again.
        /// </summary>
        protected override void SetDownloadState(bool isDownload)
        {
            if (_picBookDownloadShowWidget == null)
            {
                _picBookDownloadShowWidget = AddWidget<ARMainPanelPicBookDownloadShowWidget>(
                    BaseView.FindObject("ARDownload_Small", transform).transform);
            }
            else
            {
                AgeReadingProxy.DownloadControl.RemovePicBookDownloadShow(_picBookDownloadShowWidget,AgeReadingProxy.GetCurrentAgeType());
            }
            _picBookDownloadShowWidget.InitData(_readData, ModeFrom.搜索);

            if (isDownload)
            {
                _picBookDownloadShowWidget.SetCompleteDownload();
            }
            else
            {
                _picBookDownloadShowWidget.SetPrepareDownloadState(RemoveDownloadShowWidgetCallback,AgeReadingProxy.GetCurrentAgeType());
            }
        }
        
        protected ArSearchResultItemNormal(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
