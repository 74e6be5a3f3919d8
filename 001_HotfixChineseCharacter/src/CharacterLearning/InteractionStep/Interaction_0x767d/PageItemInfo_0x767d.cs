/*
 * Builds the page layout for lesson 0x767d: three page items keyed 0, 1 and 2, shown on the right,
 * left and right sides, all using the scale show type. Dictionary.Add throws on a duplicate key,
 * so calling SetPageItemInfo a second time on the same instance throws.
 */
using Hotfix.ChineseCharacter.CharacterLearning;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x767d
{
    /// <summary>
    /// 当前课程的页面配置信息
    /// </summary>
    public class PageItemInfo_0x767d
    {
        /// <summary>
        /// Keyed by page-item index, starting at 0.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x767d()
        {
            // Filled once, on construction.
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo = null;
            pageItemInfo = new PageItemInfo() { side = PageItemSide.右面, showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(0, pageItemInfo);

            pageItemInfo = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(1, pageItemInfo);

            pageItemInfo = new PageItemInfo() { side = PageItemSide.右面, showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(2, pageItemInfo);
        }
    }
}
