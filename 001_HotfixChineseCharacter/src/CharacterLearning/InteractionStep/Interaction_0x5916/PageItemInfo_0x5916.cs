/*
 * Holds page item display settings keyed by page index. The constructor adds one entry under key
 * 0, set to the middle side, scale show type and a 0.1-second delay.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5916
{
    public class PageItemInfo_0x5916
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x5916()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo item;
            item = new PageItemInfo();
            item.side = PageItemSide.中间;
            item.showType = PageItemShowType.缩放;
            item.showDelay = 0.1f;
            // Dictionary.Add throws on a duplicate key, so calling SetPageItemInfo again on the
            // same instance fails at key 0.
            pageItemInfoDic.Add(0, item);
        }
    }
}
