/*
 * Builds a fixed table of page-item display settings keyed by item index: two left-side items and
 * one centre item. Each item is shown by scaling, with its own show delay. The constructor fills
 * the table, so a new instance is ready to read.
 */
using System.Collections.Generic;
using UnityEngine;
using Hotfix;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class PageItemInfo_DigSand
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_DigSand()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo = null;

            //左边第一个
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f
            };
            // Key 0 is the first left item. Dictionary.Add throws if SetPageItemInfo runs again on
            // the same instance, because the keys already exist.
            pageItemInfoDic.Add(0, pageItemInfo);

            //左边第二个
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f
            };
            pageItemInfoDic.Add(1, pageItemInfo);

            //中间一个
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f
            };
            // The centre item waits longest, 0.25 s, against 0.15 s and 0.1 s for the two left
            // items.
            pageItemInfoDic.Add(2, pageItemInfo);
        }
    }
}
