/*
 * Builds the page-item display table for interaction 0x7f8a. Keys 0, 1 and 2 each get a
 * PageItemInfo on the right, left and middle side, all using the scale show type. Item 1 also gets
 * show and disappear delays, and item 2 gets a show delay and a size range.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7f8a
{
    public class PageItemInfo_0x7f8a
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x7f8a()
        {
            // The constructor fills the table, so every new instance holds the three entries.
            // Calling SetPageItemInfo again on the same instance would throw, because
            // Dictionary.Add rejects keys 0–2 that already exist.
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo = null;
            pageItemInfo = new PageItemInfo();
            pageItemInfo.side = PageItemSide.右面;
            pageItemInfo.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add(0, pageItemInfo);
            pageItemInfo = new PageItemInfo();
            pageItemInfo.side = PageItemSide.左面;
            pageItemInfo.showType = PageItemShowType.缩放;
            pageItemInfo.showDelay = 0.2f;
            pageItemInfo.disappearDelay = 0.12f;
            pageItemInfoDic.Add(1, pageItemInfo);
            pageItemInfo = new PageItemInfo();
            pageItemInfo.side = PageItemSide.中间;
            pageItemInfo.showType = PageItemShowType.缩放;
            pageItemInfo.showDelay = 0.25f;
            // Only the middle item sets sizeRange, here from 0 to 0.8.
            pageItemInfo.sizeRange = new Vector2(0, 0.8f);
            pageItemInfoDic.Add(2, pageItemInfo);
        }
    } 
}
