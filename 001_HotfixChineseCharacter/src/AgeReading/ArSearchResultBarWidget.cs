/*
 * Builds the search result bar from three sources: video results, audio results and
 * keyword-matched read history. UpdateResultBar and UpdateChineseHistoryDataData store these
 * sources. LoadBarState chooses a total cap from which sources are present, trims with CheckCount
 * and creates one result item per entry, in the order video, audio, history. It marks the keyword
 * in each title and loads the items one by one. ResetCurrentBar clears the stored data and
 * disposes the items; without it, the items from a previous search stay in the list.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using static Hotfix.ChineseCharacter.AgeReading.AgeReadingProxy;
using Log = XPI.Log;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArSearchResultBarWidget:ArSearchContentBarWidget
    {
        private ArSearchMediaServerResult _mediaServerResults;
        
        private ArSearchAudioServerResult _audioServerResults;
        
        /// <summary>
        /// History records that match the keyword; UpdateChineseHistoryDataData replaces this list
        /// on each call.
        /// </summary>
        private List<ReadHistoryData> _chineseDataLists = new List<ReadHistoryData>();

        /// <summary>
        /// Does not call the base version. The bar is narrowed by _tempMoveContentWidth, and the
        /// mask and grid content take that size. Scrolling is turned off, so items stay fixed in
        /// the grid.
        /// </summary>
        public override void InitBarState(Vector2 sizeDelta)
        {
            _barRectTrans.sizeDelta = new Vector2(sizeDelta.x - _tempMoveContentWidth, sizeDelta.y);
            
            RectTransform maskRectTransform = BaseView.FindObject("Mask", transform).GetComponent<RectTransform>();
            maskRectTransform.sizeDelta = _barRectTrans.sizeDelta;
            maskRectTransform.anchoredPosition =Vector2.zero;
            
            
            GridLayoutGroup group = _moveContent.GetComponent<GridLayoutGroup>();
            
            
            group.padding.left = _itemLeftSpacing;

            group.spacing = new Vector2(_itemSpacing, _itemSpacing);
            
            _moveContent.sizeDelta = _barRectTrans.sizeDelta;

            _barScroll.enabled = false;

            // Sets the content's centre half its width right and half its height down, plus 78
            // more down (53 + 25). For example, a 1000 by 400 content gets the position (500,
            // -278).
            _moveContent.anchoredPosition = new Vector2( 0.5f* _moveContent.sizeDelta.x,  -0.5f* _moveContent.sizeDelta.y-53 - 25);
        }

        /// <summary>
        /// Items created by LoadBarState, in creation order: video, then audio, then history.
        /// </summary>
        private List<ArSearchResultItemNormal> _arSearchResultItemList = new List<ArSearchResultItemNormal>();
        
        public void ResetCurrentBar()
        {
            _mediaServerResults = null;
            _audioServerResults = null;
            _chineseDataLists.Clear();
            // Each pass disposes and removes the current head at index 0, so Count passes empty
            // the list. The counter only sets how many passes run.
            for (int i = _arSearchResultItemList.Count - 1; i >= 0; i--)
            {
                _arSearchResultItemList[0].Dispose(true);
                _arSearchResultItemList.RemoveAt(0);
            }
            _arSearchResultItemList.Clear();
        }
        
        /// <summary>
        /// A result is stored only when it is non-null and CheckHasValue is true. Otherwise the
        /// field keeps its earlier value, which is null right after ResetCurrentBar.
        /// </summary>
        public void UpdateResultBar(ArSearchMediaServerResult mediaServerResult,ArSearchAudioServerResult audioServerResult)
        {
            if (mediaServerResult != null &&mediaServerResult.CheckHasValue())
            {
                _mediaServerResults = mediaServerResult;
                for (int i = 0; i < _mediaServerResults.mediaList.Count; i++)
                {
                    Log.Info($"更新检索视频：{_mediaServerResults.mediaList[i].name}");
                }
            }
            if (audioServerResult != null && audioServerResult.CheckHasValue())
            {
                _audioServerResults = audioServerResult;
                for (int i = 0; i < _audioServerResults.audioList.Count; i++)
                {
                    Log.Info($"更新检索音频：{_audioServerResults.audioList[i].name}");
                }
            }
        }

        public void UpdateChineseHistoryDataData(string keyWord)
        {
            _chineseDataLists = AgeReadingProxy.GetKeyWordChineseHistoryData(keyWord);
        }
        
        /// <summary>
        /// Removes one entry per pass until the total equals maxCount. Each pass trims the largest
        /// source. Ties go to video over audio and over history, and to audio over history; history
        /// is trimmed only when it is strictly larger. For example, with history 4, video 3, audio
        /// 2 and a cap of 6, three passes remove a history record, then a video, then a history
        /// record, leaving 2 of each.
        /// </summary>
        private void CheckCount(int maxCount)
        {
            int mediaCount = _mediaServerResults == null ? 0 : _mediaServerResults.mediaList.Count;
            
            int audioCount = _audioServerResults == null ? 0 : _audioServerResults.audioList.Count;

            // History records count toward the cap in every case, including the cases where only
            // video or only audio is present.
            int currentCount = _chineseDataLists.Count + mediaCount + audioCount;

            if (currentCount > maxCount)
            {
                for (int i = currentCount - maxCount; i > 0; i--)
                {
                    if (mediaCount >= audioCount)
                    {
                        if (mediaCount >= _chineseDataLists.Count)
                        {
                            Log.Info("视频多了 删除");
                            _mediaServerResults.RemoveLast();
                            mediaCount -= 1;
                        }
                        else
                        {
                            Log.Info("历史故事多了 删除");
                            _chineseDataLists.RemoveAt(_chineseDataLists.Count - 1);
                        }
                    }
                    else
                    {
                        if (audioCount >= _chineseDataLists.Count)
                        {
                            Log.Info("音频多了 删除");
                            _audioServerResults.RemoveLast();
                            audioCount -= 1;
                        }
                        else
                        {
                            Log.Info("历史故事多了 删除");
                            _chineseDataLists.RemoveAt(_chineseDataLists.Count - 1);
                        }
                    }
                }
            }
        }

        public async void LoadBarState(string keyWord)
        {
            PlayModuleType[] types;
            int[] randomIndexs;

            // Chooses the cap from which results are stored. It is 6 when both video and audio
            // have values, 3 for audio only, 5 for video only, and 3 when only history records
            // exist. In any other state it logs and returns without creating items.
            if (_mediaServerResults != null &&
                _mediaServerResults.CheckHasValue() && _audioServerResults != null &&
                _audioServerResults.CheckHasValue())
            {
                types = new[] {PlayModuleType.历史故事, PlayModuleType.视频, PlayModuleType.音频};

                randomIndexs = RandomLength(6, 3);

                CheckCount(6);
            }
            else if (_mediaServerResults == null && _audioServerResults != null && _audioServerResults.CheckHasValue())
            {
                types = new[] { PlayModuleType.音频};
                
                randomIndexs = RandomLength(3, 2);

                CheckCount(3);
            }
            else if (_audioServerResults == null && _mediaServerResults != null &&
                     _mediaServerResults.CheckHasValue())
            {
                types = new[] { PlayModuleType.历史故事,PlayModuleType.视频 };
                
                randomIndexs = RandomLength(5, 2);
                
                CheckCount(5);
            }
            else if ((_mediaServerResults == null || _mediaServerResults.CheckHasValue() == false) &&
                     (_audioServerResults == null || _audioServerResults.CheckHasValue() == false) &&
                     _chineseDataLists.Count >0)
            {
                types = new[] { PlayModuleType.历史故事 };
                
                randomIndexs = RandomLength(3, 2);
                
                CheckCount(3);
            }
            else
            {
                Log.Info("ar_main_panel_searchResult_bar：未知状态");
                return;
            }
            // Snapshot of the history list taken after CheckCount has trimmed it.
            ReadHistoryData[] chineseObjects = _chineseDataLists.ToArray();
            // Item creation starts on the next frame.
            await UniTask.NextFrame();
            for (int i = 0; _mediaServerResults != null && i < _mediaServerResults.mediaList.Count; i++)
            {
                _arSearchResultItemList.Add(CreateItem(ContentItemType.缩小八一四小图_其他));
                _arSearchResultItemList[_arSearchResultItemList.Count - 1].InitItemData(_mediaServerResults.mediaList[i]);
                _arSearchResultItemList[_arSearchResultItemList.Count - 1].SetSearchResultTipFlag(keyWord);
                // The item just added asks for sibling index Count + 2, for example 3 for the
                // first item and 4 for the second, so later items sort after earlier ones.
                _arSearchResultItemList[_arSearchResultItemList.Count - 1].SetResultItemIndex(_arSearchResultItemList.Count + 2);
            }
            for (int i = 0; _audioServerResults != null && i < _audioServerResults.audioList.Count; i++)
            {
                // audioType 0 gets the small audio prefab and any other value gets the small 绘本
                // prefab. This matches the module type chosen in
                // ArSearchResultItemNormal.InitItemData.
                _arSearchResultItemList.Add(CreateItem(_audioServerResults.audioList[i].audioType == 0
                    ? ContentItemType.缩小八一四小图_音频
                    : ContentItemType.缩小八一四小图_绘本));
                _arSearchResultItemList[_arSearchResultItemList.Count - 1].InitItemData(_audioServerResults.audioList[i]);
                _arSearchResultItemList[_arSearchResultItemList.Count - 1].SetSearchResultTipFlag(keyWord);
                _arSearchResultItemList[_arSearchResultItemList.Count - 1].SetResultItemIndex(_arSearchResultItemList.Count + 2);
            }
            for (int i = 0; i < chineseObjects.Length; i++)
            {
                _arSearchResultItemList.Add(CreateItem(ContentItemType.缩小八一四小图_其他));
                _arSearchResultItemList[_arSearchResultItemList.Count - 1].InitItemData(chineseObjects[i]);
                _arSearchResultItemList[_arSearchResultItemList.Count - 1].SetSearchResultTipFlag(keyWord);
                _arSearchResultItemList[_arSearchResultItemList.Count - 1].SetResultItemIndex(_arSearchResultItemList.Count + 2);
            }

            // Loads items one after another. A cancelled load does not throw, and loading stops
            // once the widget is disposed or its GameObject is gone.
            for (int i = 0; i < _arSearchResultItemList.Count; i++)
            {
                await _arSearchResultItemList[i].LoadContentItem().SuppressCancellationThrow();

                if (IsDisposed||gameObject == null)
                {
                    break;
                }
            }

        }
        /// <summary>
        /// A result item made from the age reading's small item prefab of the given type, placed in
        /// the bar's grid.
        /// </summary>
        private ArSearchResultItemNormal CreateItem(ContentItemType itemType)
        {
            var itemObj = AgeReadingProxy.GetTargetTypeItemPrefabFast(itemType, _moveContent);
            return AddWidget<ArSearchResultItemNormal>(itemObj.transform);
        }

        /// <summary>
        /// count distinct indices drawn at random from 0 to length - 1 (count is capped at length).
        /// </summary>
        private int[] RandomLength(int length, int count)
        {
            List<int> indexs = new List<int>();
            for (int i = 0; i < length; i++)
            {
                indexs.Add(i);
            }

            ChineseCharacterUtility.OutOfOrder(indexs);
            // For example, RandomLength(6, 3) shuffles [0..5] and returns the first three entries
            // of the shuffled list.
            return indexs.GetRange(0, Mathf.Min(count, length)).ToArray();
        }

        /// <summary>
        /// Has no body, so calls made through this override do nothing for this bar; the bar's size
        /// is set only in InitBarState.
        /// </summary>
        protected override void UpdateBarRectTrans()
        {
        }

        /// <summary>
        /// Returns false only when neither video nor audio results are stored and no history
        /// records exist.
        /// </summary>
        public bool CheckIsGetResult()
        {
            
            Log.Info($"判定当前检索状态：_mediaServerResults是否为空:{_mediaServerResults ==null} +++ _audioServerResults是否为空{_audioServerResults == null }  +++ 历史故事是否为空{_chineseDataLists == null || _chineseDataLists.Count == 0 }",Color.green);
            if (_mediaServerResults ==null && _audioServerResults == null && _chineseDataLists.Count == 0 )
            {
                return false;
            }
            return true;
        }
        
        
        protected ArSearchResultBarWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
