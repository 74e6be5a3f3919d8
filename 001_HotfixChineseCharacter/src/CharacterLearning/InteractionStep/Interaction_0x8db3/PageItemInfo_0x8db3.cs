/*
 * Holds the display settings for four page items, keyed 0 to 3 and filled in the constructor. Each
 * entry gives a page side, the show type 缩放 and a show delay in seconds. Keys 2 and 3 share the
 * side 左面 and differ only in delay (0.0 s and 0.3 s); key 0 uses 中间 with 0.35 s and key 1 uses 右面
 * with 0.2 s.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8db3
{
    public class PageItemInfo_0x8db3
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x8db3()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Uses Dictionary.Add, so calling this again on the same instance throws ArgumentException
        /// because keys 0 to 3 already exist.
        /// </summary>
        public void SetPageItemInfo()
        {
            var itemInfo = new PageItemInfo();
            itemInfo.side = PageItemSide.中间;
            itemInfo.showType = PageItemShowType.缩放;
            itemInfo.showDelay = 0.35f;
            pageItemInfoDic.Add(0, itemInfo);

            itemInfo = new PageItemInfo();
            itemInfo.side = PageItemSide.右面;
            itemInfo.showType = PageItemShowType.缩放;
            itemInfo.showDelay = 0.2f;
            pageItemInfoDic.Add(1, itemInfo);

            itemInfo = new PageItemInfo();
            itemInfo.side = PageItemSide.左面;
            itemInfo.showType = PageItemShowType.缩放;
            itemInfo.showDelay = 0.0f;
            pageItemInfoDic.Add(2, itemInfo);

            itemInfo = new PageItemInfo();
            itemInfo.side = PageItemSide.左面;
            itemInfo.showType = PageItemShowType.缩放;
            itemInfo.showDelay = 0.3f;
            pageItemInfoDic.Add(3, itemInfo);
        }
    }
}
