/*
 * Holds the page item configuration, keyed by index, that the constructor fills with one entry:
 * key 0, side 左面, show type 缩放.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x89c1
{
    public class PageItemInfo_0x89c1
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x89c1()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo1 = null;
            pageItemInfo1 = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            // Dictionary.Add throws ArgumentException when key 0 already exists, so a second
            // SetPageItemInfo call on the same instance fails.
            pageItemInfoDic.Add(0, pageItemInfo1);
        }
    }
}
