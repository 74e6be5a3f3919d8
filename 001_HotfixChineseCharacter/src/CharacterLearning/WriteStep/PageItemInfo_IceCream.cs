/*
 * Builds the fixed appearance table for the four page items of the ice-cream writing step, keyed 0
 * to 3. The constructor fills it at once, so pageItemInfoDic is ready as soon as an instance
 * exists. All entries sit in the middle and appear by scaling, differing only in delay.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class PageItemInfo_IceCream
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_IceCream()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// The constructor already calls this, so another call would pass keys 0 to 3 to
        /// Dictionary.Add again and throw ArgumentException.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo info = null;
            // Delays run 0.25, 0.3, 0.25 and 0.2 seconds for keys 0 to 3.
            info = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f
            };
            pageItemInfoDic.Add(0, info);
            
            info = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };
            pageItemInfoDic.Add(1, info);
            
            info = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f
            };
            pageItemInfoDic.Add(2, info);
            
            info = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f
            };
            pageItemInfoDic.Add(3, info);
        }
    }
}
