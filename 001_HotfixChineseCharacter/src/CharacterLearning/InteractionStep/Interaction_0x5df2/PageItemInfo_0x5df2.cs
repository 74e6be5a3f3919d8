/*
 * Builds the show settings for five page items, keyed 0 to 4. Each one uses side PageItemSide.左面
 * and show type PageItemShowType.缩放. The constructor fills the dictionary once, so every new
 * instance carries all five entries.
 */
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5df2;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5df2
{
    public class PageItemInfo_0x5df2
    {

        /// <summary>
        /// Keyed by page item index. A second call to SetPageItemInfo on the same instance would
        /// throw ArgumentException, because Dictionary.Add rejects keys that already exist.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x5df2()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo itemInfo = null;
            itemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            // Each index gets its own PageItemInfo object, so changing the settings for one index
            // leaves the others untouched.
            pageItemInfoDic.Add(0, itemInfo);

            itemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(1, itemInfo);

            itemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(2, itemInfo);

            itemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(3, itemInfo);

            itemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(4, itemInfo);
        }

    }
}
