/*
 * Builds the fixed show settings for five page items, keyed 0 to 4, in the same shape as the table
 * for the other interaction. Every entry uses the 缩放 show type. Keys 0 and 1 are on 右面, and keys 2
 * to 4 are on 左面.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x95e8
{
    public class PageItemInfo_0x95e8
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x95e8()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Called by the constructor. Calling it again on the same instance throws, because
        /// Dictionary.Add rejects keys 0 to 4 when they are already present.
        /// </summary>
        public void SetPageItemInfo()
        {
            // 0
            PageItemInfo pageItemInfo = null;
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f,
            };
            pageItemInfoDic.Add(0, pageItemInfo);

            // 1
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f,
            };
            pageItemInfoDic.Add(1, pageItemInfo);

            // 2
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.28f,
            };
            // The delays don't rise with the key: key 2 has 0.28, while key 3 has 0.2 and key 4
            // has 0.3.
            pageItemInfoDic.Add(2, pageItemInfo);
            
            // 3
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
            };
            pageItemInfoDic.Add(3, pageItemInfo);
            
            // 4
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(4, pageItemInfo);
        }
    }
}
