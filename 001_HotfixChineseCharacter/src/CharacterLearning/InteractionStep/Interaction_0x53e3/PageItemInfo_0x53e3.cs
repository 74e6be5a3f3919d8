/*
 * Builds the page-item layout for this segment: keys 0 to 3 each map to a side, a show type and an
 * optional show delay. The constructor fills the table once.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53e3
{
    public class PageItemInfo_0x53e3
    {
        /// <summary>
        /// Keys are the page-item indices the layout is matched against.
        /// </summary>
        public  Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x53e3()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Dictionary.Add throws on an existing key, so calling this again on the same instance
        /// raises an ArgumentException.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo info = null;
            info = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            // No showDelay is set here, so item 0 keeps the default of PageItemInfo.
            pageItemInfoDic.Add(0, info);

            info = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };
            pageItemInfoDic.Add(1, info);
            
            info = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.35f
            };
            pageItemInfoDic.Add(2, info);
            
            info = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f
            };
            pageItemInfoDic.Add(3, info);
        }
    }
}
