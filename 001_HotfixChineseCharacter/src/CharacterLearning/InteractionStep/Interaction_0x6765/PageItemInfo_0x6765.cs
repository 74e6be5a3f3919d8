/*
 * Builds a fixed table of eleven page-item settings keyed 0 to 10, filled once by the constructor.
 * Every entry has side 无 and show type 缩放 and differs only in showDelay, which runs from 0.1 to
 * 0.25. Calling SetPageItemInfo a second time on the same instance throws, because Dictionary.Add
 * rejects keys that are already present.
 */
using System.Collections.Generic;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6765
{
    public class PageItemInfo_0x6765
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x6765()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            // The variable is reused, but each Add stores a newly created object, so entries share
            // no state.
            PageItemInfo itemInfo = null;
            itemInfo = new PageItemInfo { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = 0.2f};
            pageItemInfoDic.Add(0, itemInfo);
            // Key 1 holds the largest delay, 0.25.
            itemInfo = new PageItemInfo { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = 0.25f};
            pageItemInfoDic.Add(1, itemInfo);
            itemInfo = new PageItemInfo { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = 0.2f};
            pageItemInfoDic.Add(2, itemInfo);
            itemInfo = new PageItemInfo { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = 0.18f};
            pageItemInfoDic.Add(3, itemInfo);
            itemInfo = new PageItemInfo { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = 0.18f};
            pageItemInfoDic.Add(4, itemInfo);
            itemInfo = new PageItemInfo { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = 0.2f};
            pageItemInfoDic.Add(5, itemInfo);
            itemInfo = new PageItemInfo { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = 0.18f};
            pageItemInfoDic.Add(6, itemInfo);
            itemInfo = new PageItemInfo { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = 0.2f};
            pageItemInfoDic.Add(7, itemInfo);
            // Keys 8 and 9 use 0.15 and key 10 the smallest, 0.1.
            itemInfo = new PageItemInfo { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = 0.15f};
            pageItemInfoDic.Add(8, itemInfo);
            itemInfo = new PageItemInfo { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = 0.15f};
            pageItemInfoDic.Add(9, itemInfo);
            itemInfo = new PageItemInfo { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = 0.1f};
            pageItemInfoDic.Add(10, itemInfo);
            
        }
    }
}
