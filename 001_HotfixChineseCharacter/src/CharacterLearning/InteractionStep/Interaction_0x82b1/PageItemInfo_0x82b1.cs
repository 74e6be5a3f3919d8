/*
 * Holds the show settings for four page items, keyed 0 to 3, which the constructor fills once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x82b1
{
    public class PageItemInfo_0x82b1
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        public PageItemInfo_0x82b1()
        {
            SetPageItemInfo();
        }
        /// <summary>
        /// Every entry uses the 缩放 show type for 0.3 s and alternates 左面 and 右面 by key. Delays are
        /// not in key order: item 3 (0.2 s) starts before item 1 (0.25 s), and item 0 runs from
        /// 0.15 s to 0.45 s. A second call throws, because Dictionary.Add rejects keys already
        /// present.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo info = null;

            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f,
                showDuration = 0.3f,
            };
            pageItemInfoDic.Add(0, info);
            info = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f,
                showDuration = 0.3f,
            };
            pageItemInfoDic.Add(1, info);
            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.35f,
                showDuration = 0.3f,
            };
            pageItemInfoDic.Add(2, info);
            info = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                showDuration = 0.3f,
            };
            pageItemInfoDic.Add(3, info);
        }
    }
}
