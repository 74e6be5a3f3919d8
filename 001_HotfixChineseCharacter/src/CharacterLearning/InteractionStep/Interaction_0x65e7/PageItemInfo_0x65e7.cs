/*
 * Builds a fixed table of page item layouts, keyed 0 to 25, for an interaction step. Each entry
 * gives a PageItemSide and a PageItemShowType. Every entry uses PageItemShowType.缩放. The sides are
 * 4 with PageItemSide.中间, 12 with 右面 and 10 with 左面. The constructor fills the table, so a new
 * instance is ready to send.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x65e7
{
    public class PageItemInfo_0x65e7
    {
        /// <summary>
        /// The key is the page item's index. Keys run 0 to 25 with no gaps, 26 entries in all, and
        /// each key holds its own PageItemInfo object.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x65e7()
        {
            // The table is filled here, so callers read pageItemInfoDic right after new and never
            // call SetPageItemInfo themselves.
            SetPageItemInfo();
        }
        
        /// <summary>
        /// Dictionary.Add throws ArgumentException on a key that already exists. Calling this a
        /// second time on the same instance throws at key 0, so it is only safe to run once, from
        /// the constructor.
        /// </summary>
        public void SetPageItemInfo()
        {
            // One variable is reused for every entry, but each block makes a new PageItemInfo
            // first. The stored entries are separate objects, and changing one does not affect
            // another.
            PageItemInfo pin = null;

            // Each block follows the same pattern: create, set side, set showType, add under the
            // next index. To add an item, use key 26 so the range stays unbroken.
            pin = new PageItemInfo();
            pin.side = PageItemSide.中间;
            pin.showType = PageItemShowType.缩放;
            // Index 0 is one of the four 中间 entries. The others are 3, 19 and 22.
            pageItemInfoDic.Add(0, pin);

            pin = new PageItemInfo();
            pin.side = PageItemSide.右面;
            pin.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add(1, pin);

            pin = new PageItemInfo();
            pin.side = PageItemSide.左面;
            pin.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add(2, pin);
            
            pin = new PageItemInfo();
            pin.side = PageItemSide.中间;
            pin.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add(3, pin);

            pin = new PageItemInfo();
            pin.side = PageItemSide.右面;
            pin.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add(4, pin);

            pin = new PageItemInfo();
            pin.side = PageItemSide.左面;
            pin.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add(5, pin);

            pin = new PageItemInfo();
            pin.side = PageItemSide.左面;
            pin.showType = PageItemShowType.缩放;
            // Indices 5 and 6 are next to each other and both 左面. Neighbouring items do not switch
            // sides in a fixed pattern, so read each entry on its own.
            pageItemInfoDic.Add(6, pin);

            pin = new PageItemInfo();
            pin.side = PageItemSide.右面;
            pin.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add(7, pin);

            pin = new PageItemInfo();
            pin.side = PageItemSide.右面;
            pin.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add(8, pin);

            pin = new PageItemInfo();
            pin.side = PageItemSide.右面;
            pin.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add(9, pin);

            pin = new PageItemInfo();
            pin.side = PageItemSide.右面;
            pin.showType = PageItemShowType.缩放;
            // Indices 7 to 10 are four 右面 entries in a row.
            pageItemInfoDic.Add(10, pin);

            pin = new PageItemInfo();
            pin.side = PageItemSide.左面;
            pin.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add(11, pin);

            pin = new PageItemInfo();
            pin.side = PageItemSide.左面;
            pin.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add(12, pin);

            pin = new PageItemInfo();
            pin.side = PageItemSide.右面;
            pin.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add(13, pin);

            pin = new PageItemInfo();
            pin.side = PageItemSide.左面;
            pin.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add(14, pin);

            pin = new PageItemInfo();
            pin.side = PageItemSide.左面;
            pin.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add(15, pin);
            
            pin = new PageItemInfo();
            pin.side = PageItemSide.左面;
            pin.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add(16, pin);

            pin = new PageItemInfo();
            pin.side = PageItemSide.左面;
            pin.showType = PageItemShowType.缩放;
            // Indices 14 to 17 are four 左面 entries in a row.
            pageItemInfoDic.Add(17, pin);

            pin = new PageItemInfo();
            pin.side = PageItemSide.右面;
            pin.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add(18, pin);

            pin = new PageItemInfo();
            pin.side = PageItemSide.中间;
            pin.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add(19, pin);

            pin = new PageItemInfo();
            pin.side = PageItemSide.右面;
            pin.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add(20, pin);

            pin = new PageItemInfo();
            pin.side = PageItemSide.左面;
            pin.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add(21, pin);

            pin = new PageItemInfo();
            pin.side = PageItemSide.中间;
            pin.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add(22, pin);

            pin = new PageItemInfo();
            pin.side = PageItemSide.右面;
            pin.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add(23, pin);
            
            pin = new PageItemInfo();
            pin.side = PageItemSide.右面;
            pin.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add(24, pin);

            pin = new PageItemInfo();
            pin.side = PageItemSide.右面;
            pin.showType = PageItemShowType.缩放;
            // Index 25 is the last entry. Any consumer that walks items by index should stop at
            // 25.
            pageItemInfoDic.Add(25, pin);
        }
    }
}
