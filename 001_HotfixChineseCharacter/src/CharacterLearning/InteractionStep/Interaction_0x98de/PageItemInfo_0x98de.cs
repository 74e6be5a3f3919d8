/*
 * Builds a fixed table of 33 page item display settings keyed 0 to 32. Every entry uses the 缩放
 * show type. Keys 0–27 and 30–32 use PageItemSide.中间 with a 0.19 s show delay, while 28 and 29 use
 * PageItemSide.无, and 28 sets showDuration to 0 instead of a delay. The constructor fills the
 * table, so it is ready as soon as an instance exists.
 */
using System.Collections.Generic;
using Hotfix.ChineseCharacter;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x98de
{
    public class PageItemInfo_0x98de
    {
        /// <summary>
        /// Keys run from 0 with no gaps; each value is its own PageItemInfo instance, so changing
        /// one entry leaves the others alone.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x98de()
        {
            // Because the constructor already fills the table, calling SetPageItemInfo again on
            // the same instance makes Dictionary.Add throw ArgumentException on the repeated key
            // 0.
            this.SetPageItemInfo();
        }

        /// <summary>
        /// Each block creates a new PageItemInfo and adds it under the next key, so the order of
        /// the Add calls is the key order; fields left out of an initializer keep PageItemInfo's
        /// defaults.
        /// </summary>
        public void SetPageItemInfo()
        {
            // The variable is reused for every entry; reassigning it does not touch entries
            // already added to the dictionary.
            PageItemInfo pageItemInfo = null;
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,
            };
            // Key 0 starts a run of identical 中间 entries that continues through key 27.
            pageItemInfoDic.Add(0, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,
            };
            pageItemInfoDic.Add(1, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,
            };
            pageItemInfoDic.Add(2, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,
            };
            pageItemInfoDic.Add(3, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,
            };
            // The entries up to key 27 each repeat the same initializer, so changing their common
            // delay means editing all 28 blocks.
            pageItemInfoDic.Add(4, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,
            };
            pageItemInfoDic.Add(5, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,
            };
            pageItemInfoDic.Add(6, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,
            };
            pageItemInfoDic.Add(7, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,
            };
            pageItemInfoDic.Add(8, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,
            };
            pageItemInfoDic.Add(9, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,
            };
            pageItemInfoDic.Add(10, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,
            };
            pageItemInfoDic.Add(11, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,
            };
            pageItemInfoDic.Add(12, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,
            };
            pageItemInfoDic.Add(13, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,
            };
            pageItemInfoDic.Add(14, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,
            };
            pageItemInfoDic.Add(15, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,
            };
            pageItemInfoDic.Add(16, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,
            };
            pageItemInfoDic.Add(17, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,
            };
            pageItemInfoDic.Add(18, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,
            };
            pageItemInfoDic.Add(19, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,
            };
            pageItemInfoDic.Add(20, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,
            };
            pageItemInfoDic.Add(21, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,
            };
            pageItemInfoDic.Add(22, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,
            };
            pageItemInfoDic.Add(23, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,
            };
            pageItemInfoDic.Add(24, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,
            };
            pageItemInfoDic.Add(25, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,
            };
            pageItemInfoDic.Add(26, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,
            };
            // Key 27 closes the first 中间 run; the next two keys differ from it.
            pageItemInfoDic.Add(27, pageItemInfo);
            // Key 28 switches to PageItemSide.无 and sets showDuration to 0 without setting
            // showDelay, so its delay is PageItemInfo's default rather than 0.19.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDuration = 0,
            };
            pageItemInfoDic.Add(28, pageItemInfo);
            // Key 29 keeps the side 无 but returns to the 0.19 s delay and leaves showDuration at
            // its default.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,
            };
            pageItemInfoDic.Add(29, pageItemInfo);
            // Keys 30 to 32 return to the 中间 side with the shared 0.19 s delay.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,
            };
            pageItemInfoDic.Add(30, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,
            };
            pageItemInfoDic.Add(31, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,
            };
            // Key 32 is the last entry, giving 33 in total; a lookup for any key above 32 finds
            // nothing.
            pageItemInfoDic.Add(32, pageItemInfo);
        }
    }
}
