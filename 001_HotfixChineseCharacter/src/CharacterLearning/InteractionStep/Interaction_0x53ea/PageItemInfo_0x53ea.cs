/*
 * Builds a fixed table of twelve page-item display settings, keyed 0 to 11. Every entry uses the
 * scale show type; keys 7 and 8 are centred, key 11 is on the right, and all others are on the
 * left. The constructor fills the table once.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53ea
{
    public class PageItemInfo_0x53ea
    {
        /// <summary>
        /// Keys are consecutive integers from 0, each mapped to its own PageItemInfo instance.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x53ea()
        {
            // The table is full as soon as the object exists; calling SetPageItemInfo again on the
            // same instance makes Dictionary.Add throw on the existing key 0.
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            // The variable is reused for each entry, but every Add stores a freshly created
            // object, so entries share no state.
            PageItemInfo itemInfo = null;

            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(0, itemInfo);

            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(1, itemInfo);

            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(2, itemInfo);

            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(3, itemInfo);

            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(4, itemInfo);

            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(5, itemInfo);

            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(6, itemInfo);

            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
            };
            // Key 7 is the first of the two centred items, 7 and 8.
            pageItemInfoDic.Add(7, itemInfo);

            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(8, itemInfo);

            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(9, itemInfo);

            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(10, itemInfo);

            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
            };
            // Key 11 is the only right-side item and the last entry.
            pageItemInfoDic.Add(11, itemInfo);
        }
    }
}
