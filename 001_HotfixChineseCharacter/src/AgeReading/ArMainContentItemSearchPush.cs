/*
 * Search-result version of a main-page content item. It keeps the base item-data setup, then marks
 * later album loads as coming from search. It also places its download display under the
 * "ARDownload_Small" child and initialises that display with the search mode source.
 */
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArMainContentItemSearchPush : ArMainContentItemNormal
    {
        private ChineseHistoryData _data;

        public override void InitItemData(AgeReadingContentItemData itemData, bool isSmall = false)
        {
            base.InitItemData(itemData, isSmall);
            // Set after the base call, so whatever the base setup assigns to the read source is
            // replaced by the search source.
            _ageReadFrom = SharjahEventProxy.AgeReadFrom.搜索;
        }
        
        /// <summary>
        /// On the first call this creates the download display under the small anchor. On later
        /// calls it first unregisters the existing display from the download control for the
        /// current age type. Then it reinitialises the display with the search mode source and
        /// shows it either as downloaded or as ready to download.
        /// </summary>
        protected override void SetDownloadState(bool isDownload)
        {
            if (_picBookDownloadShowWidget == null)
            {
                _picBookDownloadShowWidget =
                    this.AddWidget<ARMainPanelPicBookDownloadShowWidget>(BaseView
                        .FindObject("ARDownload_Small", transform).transform);
            }
            else
            {
                AgeReadingProxy.DownloadControl.RemovePicBookDownloadShow(_picBookDownloadShowWidget,
                    AgeReadingProxy.GetCurrentAgeType());
            }

            _picBookDownloadShowWidget.InitData(_readData, AgeReadingProxy.ModeFrom.搜索);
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

        protected ArMainContentItemSearchPush(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
