/*
 * Builds a fixed table of page item settings keyed 0 to 6, filled once by the constructor. Even
 * keys use PageItemSide.左面 and odd keys PageItemSide.右面, and every entry uses PageItemShowType.缩放.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5165
{
    /// <summary>
    /// 配置书页的动画效果信息
    /// </summary>
    public class PageItemInfo_0x5165
    {
        public Dictionary<int,PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();  

        public PageItemInfo_0x5165()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Uses Dictionary.Add, so calling this a second time on the same instance throws
        /// ArgumentException on the duplicate key 0.
        /// </summary>
        public void SetPageItemInfo()
        {
            
            // One variable is reused, but each Add stores its own new object, so earlier entries
            // are not changed.
            PageItemInfo info = null;

            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(0, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(1, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(2, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(3, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(4, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(5, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(6, info);
        }
    }
}
