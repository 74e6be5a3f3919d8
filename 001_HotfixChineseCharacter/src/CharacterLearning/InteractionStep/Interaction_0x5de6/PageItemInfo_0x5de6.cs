/*
 * Holds the fixed layout for the eight page items of the 0x5de6 step, built once in the
 * constructor. Each entry gives the side of the page the item belongs to and how it is shown.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5de6
{
    public class PageItemInfo_0x5de6
    {
        /// <summary>
        /// Keys 0 to 7 are page item indices.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x5de6()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Dictionary.Add throws on an existing key, so calling this again after construction
        /// throws an exception.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo = null;

            // Items 0 to 2 run left, right, middle, and items 3 to 5 repeat that order.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(0, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(1, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(2, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(3, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(4, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(5, pageItemInfo);

            // Items 6 and 7 both sit in the middle. Every entry uses the 缩放 show type.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(6, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(7, pageItemInfo);
        }
    }
}
