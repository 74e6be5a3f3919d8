/*
 * Builds a fixed table of four page-item settings, keyed 0 to 3, as soon as the object is
 * constructed; each entry gives a side, a show type and a show delay.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x516b
{
    public class PageItemInfo_0x516b
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x516b()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            // All four entries share one show type and differ only in side and delay: key 1 shows
            // at 0, key 0 at 0.1, key 2 at 0.2 and key 3 at 0.25. Dictionary.Add throws on a
            // repeated key, so calling SetPageItemInfo a second time on the same object fails at
            // key 0.
            PageItemInfo pageItemInfo = null;
            pageItemInfo = new PageItemInfo();
            pageItemInfo.side = PageItemSide.右面;
            pageItemInfo.showType = PageItemShowType.缩放;
            pageItemInfo.showDelay = 0.1f;
            pageItemInfoDic.Add(0, pageItemInfo);
            pageItemInfo = new PageItemInfo();
            pageItemInfo.side = PageItemSide.中间;
            pageItemInfo.showType = PageItemShowType.缩放;
            pageItemInfo.showDelay = 0f;
            pageItemInfoDic.Add(1, pageItemInfo);
            pageItemInfo = new PageItemInfo();
            pageItemInfo.side = PageItemSide.左面;
            pageItemInfo.showType = PageItemShowType.缩放;
            pageItemInfo.showDelay = 0.2f;
            pageItemInfoDic.Add(2, pageItemInfo);
            pageItemInfo = new PageItemInfo();
            pageItemInfo.side = PageItemSide.无;
            pageItemInfo.showType = PageItemShowType.缩放;
            pageItemInfo.showDelay = 0.25f;
            pageItemInfoDic.Add(3, pageItemInfo);
        }
    }
}
