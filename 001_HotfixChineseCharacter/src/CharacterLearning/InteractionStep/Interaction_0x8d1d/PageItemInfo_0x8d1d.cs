/*
 * Builds a lookup of seven page-item display settings keyed 0 through 6, filled once by the
 * constructor through SetPageItemInfo. Every entry uses the 缩放 show type and a 0.2 disappear
 * duration. The entries differ in side and show delay, and entry 5 alone has a 0.1 show duration
 * instead of 0.3.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8d1d
{
    public class PageItemInfo_0x8d1d
    {
        /// <summary>
        /// Keyed by item index 0 to 6; an index outside that range has no entry.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        public PageItemInfo_0x8d1d()
        {
            SetPageItemInfo();
        }
        /// <summary>
        /// Uses Dictionary.Add, so a second call on the same instance throws on the keys already
        /// present. The single call from the constructor is what fills the table.
        /// </summary>
        public void SetPageItemInfo()
        {
            // One variable is reused, but each block assigns a fresh PageItemInfo before storing
            // it, so no two keys share an object.
            PageItemInfo itemInfo = null;

            itemInfo = new PageItemInfo();//0
            itemInfo.side = PageItemSide.右面;
            itemInfo.showType = PageItemShowType.缩放;
            itemInfo.showDelay = 0.2f;
            itemInfo.showDuration = 0.3f;
            itemInfo.disappearDuration = 0.2f;
            pageItemInfoDic.Add(0, itemInfo);

            itemInfo = new PageItemInfo();//1
            itemInfo.side = PageItemSide.中间;
            itemInfo.showType = PageItemShowType.缩放;
            itemInfo.showDelay = 0.25f;
            itemInfo.showDuration = 0.3f;
            itemInfo.disappearDuration = 0.2f;
            pageItemInfoDic.Add(1, itemInfo);

            itemInfo = new PageItemInfo();//2
            itemInfo.side = PageItemSide.左面;
            itemInfo.showType = PageItemShowType.缩放;
            itemInfo.showDelay = 0.2f;
            itemInfo.showDuration = 0.3f;
            itemInfo.disappearDuration = 0.2f;
            pageItemInfoDic.Add(2, itemInfo);

            itemInfo = new PageItemInfo();//3
            itemInfo.side = PageItemSide.左面;
            itemInfo.showType = PageItemShowType.缩放;
            itemInfo.showDelay = 0.15f;
            itemInfo.showDuration = 0.3f;
            itemInfo.disappearDuration = 0.2f;
            pageItemInfoDic.Add(3, itemInfo);

            itemInfo = new PageItemInfo();//4
            itemInfo.side = PageItemSide.左面;
            itemInfo.showType = PageItemShowType.缩放;
            itemInfo.showDelay = 0.1f;
            itemInfo.showDuration = 0.3f;
            itemInfo.disappearDuration = 0.2f;
            pageItemInfoDic.Add(4, itemInfo);

            // Entry 5 is the only one with a 0.1 show duration, and it pairs this with the longest
            // delay, 0.3.
            itemInfo = new PageItemInfo();//5
            itemInfo.side = PageItemSide.右面;
            itemInfo.showType = PageItemShowType.缩放;
            itemInfo.showDelay = 0.3f;
            itemInfo.showDuration = 0.1f;
            itemInfo.disappearDuration = 0.2f;
            pageItemInfoDic.Add(5, itemInfo);

            // Entry 6 is the only one with side 无; all others are 左面, 中间 or 右面.
            itemInfo = new PageItemInfo();//6
            itemInfo.side = PageItemSide.无;
            itemInfo.showType = PageItemShowType.缩放;
            itemInfo.showDelay = 0.25f;
            itemInfo.showDuration = 0.3f;
            itemInfo.disappearDuration = 0.2f;
            pageItemInfoDic.Add(6, itemInfo);
        }
    }
}
