/*
 * Chooses the fixed feedback item for a character from one of three enum pools, picked by stroke
 * count: up to 7 strokes, 8 to 14, and more than 14. Each pool has a public result list and a
 * private history of drawn values. The history is passed to WriteStepProxy.MultiRangeEnum on every
 * draw. When the history holds as many entries as the enum has names, it is cleared, and the draw
 * is repeated until it differs from the last value drawn, so the same item is not shown twice in a
 * row across the reset.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    /// <summary>
    /// 绣花反馈物数据
    /// </summary>
    public class EmbroiderItemData
    {
        /// <summary>
        /// Result list for the up-to-7-stroke band; it is replaced on each call for that band, and
        /// W_EmbroiderProxy reads only its first element.
        /// </summary>
        public List<EmbroiderFixedItemType1> itemType1List;
        public List<EmbroiderFixedItemType2> itemType2List;
        public List<EmbroiderFixedItemType3> itemType3List;

        //搞一个已经用过的列表，1～7笔学习的反馈物加入该列表，之后再随机时，如果列表数量小于己学总笔画的反馈物，从没使用列过表里随机，如果学习到的笔画反馈物全部使用过了，则从所有反馈物列表随机，随机到的反馈物加入到已经用过的列表，稍微过一下另外两个反馈物
        List<EmbroiderFixedItemType1> _useItemType1List = new List<EmbroiderFixedItemType1>();
        List<EmbroiderFixedItemType2> _useItemType2List = new List<EmbroiderFixedItemType2>();
        List<EmbroiderFixedItemType3> _useItemType3List = new List<EmbroiderFixedItemType3>();

        /// <summary>
        /// When true, each band yields one fixed named item and returns before the history is
        /// updated, so test runs leave the history unchanged.
        /// </summary>
        private bool _isTest = false;

        /**
         * 1～7笔的反馈物放在itemType1List列表，依次放入他的反馈物
         * 7～14笔的反馈物放在itemType2List列表，依次放入他的反馈物
         * 大于14笔的反馈物放在itemType3List列表，依次放入他的反馈物
         */
        public void SetGiftItemData(WriteStepProxy writeStepProxy, int strokeCount)
        {
            // Bands: strokeCount 7 lands here, 14 goes to the final else (type 2), and 15 goes to
            // the type 3 branch.
            if (strokeCount <= 7)
            {
                itemType1List ??= new();
                itemType1List.Clear();
                if (_isTest)
                {
                    itemType1List.Add(EmbroiderFixedItemType1.公主裙);
                    return;
                }
                else
                {
                    // Example: if the enum has four names and four draws have been recorded, the
                    // history is full and a new cycle starts.
                    if (_useItemType1List.Count == System.Enum.GetNames(typeof(EmbroiderFixedItemType1)).Length)
                    {
                        // Saved before clearing so the first draw of the new cycle can be compared
                        // against it.
                        var removeValue = _useItemType1List[^1];
                        _useItemType1List.Clear();
                        // The history was just cleared, so the exclusion array passed here is
                        // empty.
                        itemType1List = writeStepProxy.MultiRangeEnum<EmbroiderFixedItemType1>(1, _useItemType1List.ToArray());
                        // Redraws until the first value differs from removeValue; this can only
                        // end if the enum has a second value to draw.
                        while (removeValue == itemType1List[0])
                        {
                            itemType1List.Clear();
                            itemType1List = writeStepProxy.MultiRangeEnum<EmbroiderFixedItemType1>(1, _useItemType1List.ToArray());
                        }
                    }
                    else
                    {
                        itemType1List = writeStepProxy.MultiRangeEnum<EmbroiderFixedItemType1>(1, _useItemType1List.ToArray());
                    }
                }

                // Records what was drawn so the next call in this band counts it toward the
                // full-cycle check.
                _useItemType1List.AddRange(itemType1List);
            }
            else if (strokeCount > 14)
            {
                itemType3List ??= new();
                itemType3List.Clear();
                if (_isTest)
                {
                    itemType3List.Add(EmbroiderFixedItemType3.宇航员);
                    return;
                }
                else
                {
                    // Same cycle logic as the type 1 branch, applied to the more-than-14 band.
                    if (_useItemType3List.Count == System.Enum.GetNames(typeof(EmbroiderFixedItemType3)).Length)
                    {
                        var removeValue = _useItemType3List[^1];
                        _useItemType3List.Clear();
                        itemType3List = writeStepProxy.MultiRangeEnum<EmbroiderFixedItemType3>(1, _useItemType3List.ToArray());
                        while (removeValue == itemType3List[0])
                        {
                            itemType3List.Clear();
                            itemType3List = writeStepProxy.MultiRangeEnum<EmbroiderFixedItemType3>(1, _useItemType3List.ToArray());
                        }
                    }
                    else
                    {
                        itemType3List = writeStepProxy.MultiRangeEnum<EmbroiderFixedItemType3>(1, _useItemType3List.ToArray());
                    }
                }

                _useItemType3List.AddRange(itemType3List);
            }
            else
            {
                itemType2List ??= new();
                itemType2List.Clear();
                if (_isTest)
                {
                    itemType2List.Add(EmbroiderFixedItemType2.坐月亮的兔子);
                    return;
                }
                else
                {
                    // Same cycle logic for the 8 to 14 band.
                    if (_useItemType2List.Count == System.Enum.GetNames(typeof(EmbroiderFixedItemType2)).Length)
                    {
                        var removeValue = _useItemType2List[^1];
                        _useItemType2List.Clear();
                        itemType2List = writeStepProxy.MultiRangeEnum<EmbroiderFixedItemType2>(1, _useItemType2List.ToArray());
                        while (removeValue == itemType2List[0])
                        {
                            itemType2List.Clear();
                            itemType2List = writeStepProxy.MultiRangeEnum<EmbroiderFixedItemType2>(1, _useItemType2List.ToArray());
                        }
                    }
                    else
                    {
                        itemType2List = writeStepProxy.MultiRangeEnum<EmbroiderFixedItemType2>(1, _useItemType2List.ToArray());
                    }
                }

                _useItemType2List.AddRange(itemType2List);
            }
        }
    }
}
