/*
 * Builds the display settings for the step's page items, keyed by item index. Item 0 has side
 * PageItemSide.无 and item 1 has side PageItemSide.中间, and both use the PageItemShowType.缩放 show
 * type.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5b83
{
    public class PageItemInfo_0x5b83
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x5b83()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// The constructor already calls this method, and Dictionary.Add throws on the existing
        /// keys 0 and 1, so calling it a second time fails.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo tempPageItemInfo = null;
            // 0
            tempPageItemInfo = new PageItemInfo();
            tempPageItemInfo.side = PageItemSide.无;
            tempPageItemInfo.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add(0, tempPageItemInfo);
            // 1
            tempPageItemInfo = new PageItemInfo();
            tempPageItemInfo.side = PageItemSide.中间;
            tempPageItemInfo.showType = PageItemShowType.缩放;
            // Only item 1 sets a duration. Item 0 keeps the PageItemInfo default.
            tempPageItemInfo.showDuration = 0.3f;
            pageItemInfoDic.Add(1, tempPageItemInfo);
        }
    }
}
