/*
 * Builds a table of five page items, keyed 0 to 4, that the interaction step uses to show items on
 * the book page. Every entry uses the 缩放 show type. Items 0 and 1 sit on the 右面 side, and items 2
 * to 4 on the 左面 side.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5dfe
{
    public class PageItemInfo_0x5dfe
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x5dfe()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo = null;
            // The delays are not in key order. Taken from shortest to longest, the items appear 0
            // (0.1), 1 (0.15), 3 (0.2), 2 (0.28), then 4 (0.3).
            pageItemInfo = new PageItemInfo() { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.1f };
            pageItemInfoDic.Add(0, pageItemInfo);
            pageItemInfo = new PageItemInfo() { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.15f };
            pageItemInfoDic.Add(1, pageItemInfo);
            pageItemInfo = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.28f };
            pageItemInfoDic.Add(2, pageItemInfo);
            pageItemInfo = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.2f };
            pageItemInfoDic.Add(3, pageItemInfo);
            pageItemInfo = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.3f };
            pageItemInfoDic.Add(4, pageItemInfo);
        }
    }
}
