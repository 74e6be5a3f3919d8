/*
 * Builds the layout table for seven page items, keyed 0 to 6, when the object is created. Every
 * entry has showType 缩放. Keys 0, 4, 5 and 6 get side 中间, keys 1 and 2 get 左面, and key 3 gets 右面.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9875
{
    public class PageItemInfo_0x9875
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x9875()
        {
            SetPageItemInfo();
        }
        /// <summary>
        /// Each key goes in through Dictionary.Add. The constructor already calls this once, so
        /// calling it again on the same instance throws ArgumentException at key 0.
        /// </summary>
        public void SetPageItemInfo()
        {
            // One variable is reused, but each entry is a new object, so no two keys share an
            // entry.
            PageItemInfo pageItemInfo = null;

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(0, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(1, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(2, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(3, pageItemInfo);


            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(4, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(5, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(6, pageItemInfo);
        }
    }
}
