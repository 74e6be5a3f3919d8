/*
 * Builds the fixed show settings for the four page items of this interaction, keyed 0 to 3. The
 * block sends this table with the widget's PageItems when page items are configured. Every entry
 * uses the 缩放 show type. The sides alternate 左面 and 右面, and the delays run 0, 0.25, 0.1, 0.25.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x957f
{
    public class PageItemInfo_0x957f
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x957f()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// The constructor already calls this. A second call on the same instance throws, because
        /// Dictionary.Add rejects keys that already exist.
        /// </summary>
        public void SetPageItemInfo()
        {
            // 0
            PageItemInfo pageItemInfo = null;
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0f,
            };
            pageItemInfoDic.Add(0, pageItemInfo);

            // 1
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f,
            };
            pageItemInfoDic.Add(1, pageItemInfo);

            // 2
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f,
            };
            pageItemInfoDic.Add(2, pageItemInfo);
            
            // 3
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f,
            };
            pageItemInfoDic.Add(3, pageItemInfo);
        }
    }
}
