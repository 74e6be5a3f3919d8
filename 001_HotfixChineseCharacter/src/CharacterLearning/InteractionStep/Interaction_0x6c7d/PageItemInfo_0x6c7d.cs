/*
 * Holds display settings for four page items, keyed 0 to 3. The constructor fills the dictionary,
 * so every new instance comes ready to use. All four entries use the same show type and differ
 * only in side and delay.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6c7d
{
    /// <summary>
    /// 溜了索引页信息
    /// </summary>
    public class PageItemInfo_0x6c7d
    {
        /// <summary>
        /// 页信息
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x6c7d()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// 设置索引的页详细信息
        /// </summary>
        public void SetPageItemInfo()
        {
            // Each block makes a new object, so entries never share one instance.
            PageItemInfo pageItemInfo = null;
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f
            };
            pageItemInfoDic.Add(0, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f
            };
            pageItemInfoDic.Add(1, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay=0.32f
            };
            pageItemInfoDic.Add(2, pageItemInfo);
            // Delays do not follow key order: key 3 has 0.28 while key 2 has 0.32.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.28f
            };
            pageItemInfoDic.Add(3, pageItemInfo);
        }
    }
}
