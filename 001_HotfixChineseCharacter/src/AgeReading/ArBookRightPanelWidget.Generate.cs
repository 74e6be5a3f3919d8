using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public partial class ArBookRightPanelWidget
    {
        /// <summary>
        /// Fills the grid with one tile per book of the album. Tiles are copies of the template
        /// tile in the prefab, which stays hidden; tiles built for an earlier album are reused and
        /// only the extra ones are made. Then lays the grid out and loads the covers.
        /// </summary>
        private void GenerateAlbumLists(AlbumAudioServerResult audioServerResult)
        {
            _itemPrefab.SetActive(false);
            int count = audioServerResult?.albumAudioData == null ? 0 : audioServerResult.albumAudioData.Length;
            for (int i = 0; i < count; i++)
            {
                var audioData = audioServerResult.albumAudioData[i];
                if (i >= _items.Count)
                {
                    var itemObj = Object.Instantiate(_itemPrefab, _moveContentRect);
                    _items.Add(AddWidget<ArBookAlbumItemWidget>(itemObj.transform));
                }

                _items[i].InitItemData(new ReadHistoryData(AgeReadingProxy.PlayModuleType.绘本, audioData.audioName,
                    _albumId, null, audioData.audioID, audioData.GetCoverUrl(), audioData.CheckIsNeedVip()));
                _items[i].ShowItem();
            }

            _currentLength = count;
            LoadItemState(count);
        }
    }
}
