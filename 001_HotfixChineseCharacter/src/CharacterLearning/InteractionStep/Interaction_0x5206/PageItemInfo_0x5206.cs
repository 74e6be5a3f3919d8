/*
 * Builds the page-item reveal settings for the 0x5206 step. The constructor fills pageItemInfoDic
 * with one entry, key 0, which has no side, uses a scale reveal and starts after a 0.2 s delay.
 */
using System.Collections.Generic;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5206
{
    public class PageItemInfo_0x5206
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        public PageItemInfo_0x5206()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// 设置页面遮罩信息
        /// </summary>
        public void SetPageItemInfo()
        {

            PageItemInfo info = default;

            info = new PageItemInfo { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = 0.2f };
            // Dictionary.Add throws on a duplicate key. A second SetPageItemInfo call on the same
            // instance would therefore fail here.
            pageItemInfoDic.Add(0, info);

        }
    }
}
