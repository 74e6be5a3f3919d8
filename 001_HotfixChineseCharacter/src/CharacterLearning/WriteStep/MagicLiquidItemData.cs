/*
 * Picks the next fixed gift type for the magic-liquid writing step and keeps a history of types
 * already given, so no type repeats until every enum name has been used. SetGiftItemData replaces
 * itemTypeList with a single pick from WriteStepProxy.MultiRangeEnum, passing the history, then
 * records that pick.
 */
using System;
using System.Collections.Generic;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.WriteStep;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class MagicLiquidItemData
    {
        /// <summary>
        /// Result of the latest SetGiftItemData call; read at index 0 by callers.
        /// </summary>
        public List<MagicLiquidFixedItemType> itemTypeList;
        private bool _isTest = false;//测试用

        public void SetGiftItemData(WriteStepProxy writeStepProxy)
        {
            if (null == itemTypeList)
            {
                itemTypeList = new List<MagicLiquidFixedItemType>();
            }

            itemTypeList.Clear();
            if (_isTest)
            {
                itemTypeList.Add(MagicLiquidFixedItemType.多彩气球);
                return;
            }

            // A full history starts a new round: the last type is kept aside, the history is
            // cleared, and picks are redrawn while they equal that type, so a round never opens
            // with the type that closed the previous one.
            if (_useItemTypeList.Count== Enum.GetNames(typeof(MagicLiquidFixedItemType)).Length)
            {
                var curType = _useItemTypeList[^1];
                _useItemTypeList.Clear();
                itemTypeList = writeStepProxy.MultiRangeEnum<MagicLiquidFixedItemType>(1,_useItemTypeList.ToArray());
                while (curType==itemTypeList[0])
                {
                    itemTypeList.Clear();
                    itemTypeList = writeStepProxy.MultiRangeEnum<MagicLiquidFixedItemType>(1,_useItemTypeList.ToArray());
                }
            }
            else
            {
                itemTypeList = writeStepProxy.MultiRangeEnum<MagicLiquidFixedItemType>(1,_useItemTypeList.ToArray());
            }

            // Recorded after every non-test pick, including the first pick of a new round.
            _useItemTypeList.AddRange(itemTypeList);
        }

        /// <summary>
        /// History of types given in the current round; its count is compared with the enum's name
        /// count.
        /// </summary>
        private List<MagicLiquidFixedItemType> _useItemTypeList = new List<MagicLiquidFixedItemType>();
    }
}
