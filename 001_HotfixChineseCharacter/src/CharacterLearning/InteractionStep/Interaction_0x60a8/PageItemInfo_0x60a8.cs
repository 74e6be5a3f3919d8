/*
 * Builds the layout for a different step's single page item, key 0. It scales in from
 * PageItemSide.左面 after 0.5 s and has a 0.3 s disappearDuration. As with the other layouts, a
 * second SetPageItemInfo call on one instance would throw on the duplicate key.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x60a8
{
    public class PageItemInfo_0x60a8
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x60a8()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo info = null;
            info = new PageItemInfo()
            { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.5f, disappearDuration = 0.3f };
            pageItemInfoDic.Add(0, info);
        }
    }
}
