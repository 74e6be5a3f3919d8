/*
 * Builds a fixed table of page-item display settings for this step, keyed by item index 0 to 3.
 * Every entry scales in; the items differ in side and start delay.
 */
using System.Collections.Generic;
using App.Main;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8033
{
    public class PageItemInfo_0x8033
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x8033()
        {
            // Fills the table on construction; calling SetPageItemInfo a second time would throw,
            // because Dictionary.Add rejects keys that already exist.
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo info = null;
            info = new PageItemInfo();
            // Entry 0 leaves showDelay at PageItemInfo's default; entries 1 to 3 are delayed by
            // 0.35, 0.2 and 0.3 seconds.
            info.side = PageItemSide.左面;
            info.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add(0, info);
            info = new PageItemInfo();
            info.side = PageItemSide.左面;
            info.showType = PageItemShowType.缩放;
            info.showDelay = 0.35f;
            pageItemInfoDic.Add(1, info);
            info = new PageItemInfo();
            info.side = PageItemSide.右面;
            info.showType = PageItemShowType.缩放;
            info.showDelay = 0.2f;
            pageItemInfoDic.Add(2, info);
            info = new PageItemInfo();
            info.side = PageItemSide.中间;
            info.showType = PageItemShowType.缩放;
            info.showDelay = 0.3f;
            pageItemInfoDic.Add(3, info);
        }
    }
}
