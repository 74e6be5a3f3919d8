/*
 * Builds a fixed table of eight page layout entries, keyed 0 to 7, when an instance is
 * constructed. Each entry is a PageItemInfo with side PageItemSide.左面 and show type
 * PageItemShowType.缩放. Callers read pageItemInfoDic by page index after construction.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6211
{
    /// <summary>
    /// 页面信息
    /// </summary>
    public class PageItemInfo_0x6211
    {
        /// <summary>
        /// 页面信息配置
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x6211()
        {
            // Filling the table here means a new instance already holds keys 0 to 7. Calling
            // SetPageItemInfo again on the same instance would throw at key 0, because
            // Dictionary.Add rejects duplicate keys.
            SetPageItemInfo();
        }

        /// <summary>
        /// 设置页面信息
        /// </summary>
        public void SetPageItemInfo()
        {
            // One local variable is reused for every entry. Each Add stores the object just
            // created, so reassigning the variable later leaves earlier entries unchanged.
            PageItemInfo pageItemInfo = null;
            // 第1页：新字教学
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(0, pageItemInfo);
            // 第2页：练字贴（单页）
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(1, pageItemInfo);
            // 第3页：认字（左一）
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(2, pageItemInfo);
            // 第4页：识字 （左二）
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(3, pageItemInfo);
            // 第5页：认字 （右一）
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(4, pageItemInfo);
            // 第6页：识字 （右二）
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(5, pageItemInfo);
            // 第7页：认字 （右一）
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(6, pageItemInfo);
            // 第8页：识字 （右二）
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(7, pageItemInfo);
        }
    }
}
