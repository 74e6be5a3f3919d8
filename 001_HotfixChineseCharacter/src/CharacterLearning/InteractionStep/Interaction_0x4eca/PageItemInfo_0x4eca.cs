/*
 * Builds the page-item layout table used when an interaction configures its book page. The
 * constructor fills the dictionary once, keyed by page item index 0 to 5. Every entry uses the 缩放
 * show type; entries 0 to 3 and 5 sit on the 左面 side and entry 4 on the 中间 side.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4eca
{
    public class PageItemInfo_0x4eca
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x4eca()
        {
            SetPageItemInfo();
        }
        
        /// <summary>
        /// Uses Dictionary.Add, so calling this a second time on the same instance throws on the
        /// duplicate key 0.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo info = null;
            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(0, info);
            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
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
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(3, info);
            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(4, info);
            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(5, info);
        }
    }
}
