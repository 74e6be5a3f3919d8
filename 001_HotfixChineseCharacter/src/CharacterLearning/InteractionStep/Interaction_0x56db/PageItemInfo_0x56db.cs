/*
 * Builds the show-order table for the book page items of this interaction. Keys 0 to 4 each map to
 * a side, a scale show type and a delay. Items 0 and 1 are on the right and appear first, at 0.1s
 * and 0.15s. Items 2 to 4 are on the left at 0.28s, 0.2s and 0.3s, so item 3 appears before item
 * 2.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x56db
{
    public class PageItemInfo_0x56db
    {
        public Dictionary<int,PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x56db()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Runs from the constructor. Calling it again on the same instance throws, because
        /// Dictionary.Add rejects keys that already exist.
        /// </summary>
        public void SetPageItemInfo()
        {
            // One variable is reused for every entry, and each Add stores its own new object.
            PageItemInfo pageItemInfo = null;
            
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f
            };
            pageItemInfoDic.Add(0,pageItemInfo);
            
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f
            };
            pageItemInfoDic.Add(1,pageItemInfo);
            
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.28f
            };
            pageItemInfoDic.Add(2,pageItemInfo);
            
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f
            };
            pageItemInfoDic.Add(3,pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };
            pageItemInfoDic.Add(4,pageItemInfo);
        }
    }
}
