/*
 * Builds the page layout for four page items, keyed 0 to 3: item 0 sits in the middle, and items 1
 * to 3 sit on the left with show delays of 0.1, 0.2 and 0.3 s; all of them scale in.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x864e
{
    public class PageItemInfo_0x864e
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        public PageItemInfo_0x864e()
        {
            // Each new instance fills its dictionary once; calling SetPageItemInfo again on the
            // same instance would throw, because Dictionary.Add rejects keys that already exist.
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo info = null;
            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(0, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f
            };
            pageItemInfoDic.Add(1, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f
            };
            pageItemInfoDic.Add(2, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };
            pageItemInfoDic.Add(3, info);
        }
    }
}
