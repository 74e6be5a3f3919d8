/*
 * A search result card. It tags itself and its read records as coming from search, and it turns
 * searched video and audio entries into ReadHistoryData before handing them to the base. It can
 * wrap the searched word in a colour tag inside the title text. It also creates or resets a small
 * download indicator found under the card.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using static Hotfix.ChineseCharacter.AgeReading.AgeReadingProxy;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArSearchResultItemNormal : ArMainContentItemLocalData
    {
        protected override void Initialize()
        {
            base.Initialize();
            // Set after base.Initialize, so this source value is what the item keeps.
            _ageReadFrom = SharjahEventProxy.AgeReadFrom.搜索;
        }
        
        public override void InitItemData(ReadHistoryData readHistoryData, bool isSmall = false)
        {
            base.InitItemData(readHistoryData,isSmall);

            // Overwrites the record's from field after the base has taken the record; both typed
            // overloads below end up here.
            _readData.from = "搜索记录";
        }
        
        /// <summary>
        /// A searched video, shown as a reading record.
        /// </summary>
        public void InitItemData(ArSearchMediaData mediaData)
        {
            InitItemData(new ReadHistoryData(PlayModuleType.视频, mediaData.name, mediaData.albumID,
                mediaData.albumName, mediaData.mediaID, mediaData.coverUrl, mediaData.CheckIsNeedVip()));
        }

        /// <summary>
        /// A searched audio; audioType 0 plays as audio, any other value opens as a picture book.
        /// </summary>
        public void InitItemData(ArSearchAudioData audioData)
        {
            InitItemData(new ReadHistoryData(audioData.audioType == 0 ? PlayModuleType.音频 : PlayModuleType.绘本,
                audioData.name, audioData.albumID, audioData.albumName, audioData.audioID, audioData.coverUrl,
                audioData.CheckIsNeedVip()));
        }

        /// <summary>
        /// Marks the searched word in the title in the highlight colour.
        /// </summary>
        public void SetSearchResultTipFlag(string keyWord)
        {
            // Returns early for an empty keyword, because string.Replace throws on an empty old
            // value. It also returns when the card has no title text.
            if (string.IsNullOrEmpty(keyWord) || _titleText == null)
            {
                return;
            }

            // Replaces every occurrence, matching case exactly. For example, the keyword "cat" in
            // "cat and cat" gets both occurrences wrapped in the colour tag.
            _titleText.text = _titleText.text.Replace(keyWord, "<color=#FB5C1E>" + keyWord + "</color>");
        }

        /// <summary>
        /// Puts the item at the given place among its siblings in the result grid.
        /// </summary>
        public void SetResultItemIndex(int index)
        {
            transform.SetSiblingIndex(index);
        }

        /// <summary>
        /// Returns an empty string when no record has been set.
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
        /// The first call creates the indicator from the "ARDownload_Small" child. Later calls
        /// first remove the existing indicator from the download control for the current age type,
        /// then re-initialise it. A downloaded item shows as complete; otherwise the indicator is
        /// set to prepare, with a removal callback.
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
