/*
 * Builds a fixed table of display settings for eleven page items, keyed 0 to 10, which the
 * constructor fills. Every entry uses the same show type, 缩放. Only the side and the show delay
 * vary, with delays ranging from 0.1 to 0.3.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x529b
{
    public class PageItemInfo_0x529b
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        public PageItemInfo_0x529b()
        {
            SetPageItemInfo();
        }
        /// <summary>
        /// Entries are added with Dictionary.Add, so calling this again on the same instance throws
        /// ArgumentException, because keys 0 to 10 already exist.
        /// </summary>
        public void SetPageItemInfo()
        {
            // The variable is reused, but each key gets a new PageItemInfo, so no two entries
            // share an object.
            PageItemInfo pageItemInfo = null;
            pageItemInfo = new PageItemInfo();
            pageItemInfo.side = PageItemSide.左面;
            pageItemInfo.showType = PageItemShowType.缩放;
            pageItemInfo.showDelay = 0.25f;
            pageItemInfoDic.Add(0, pageItemInfo);

            pageItemInfo = new PageItemInfo();
            pageItemInfo.side = PageItemSide.右面;
            pageItemInfo.showType = PageItemShowType.缩放;
            pageItemInfo.showDelay = 0.3f;
            pageItemInfoDic.Add(1, pageItemInfo);


            pageItemInfo = new PageItemInfo();
            pageItemInfo.side = PageItemSide.中间;
            pageItemInfo.showType = PageItemShowType.缩放;
            pageItemInfo.showDelay = 0.2f;
            pageItemInfoDic.Add(2, pageItemInfo);

            pageItemInfo = new PageItemInfo();
            pageItemInfo.side = PageItemSide.右面;
            pageItemInfo.showType = PageItemShowType.缩放;
            pageItemInfo.showDelay = 0.2f;
            pageItemInfoDic.Add(3, pageItemInfo);

            pageItemInfo = new PageItemInfo();
            pageItemInfo.side = PageItemSide.左面;
            pageItemInfo.showType = PageItemShowType.缩放;
            pageItemInfo.showDelay = 0.25f;
            pageItemInfoDic.Add(4, pageItemInfo);


            // Keys 5, 6 and 7 all use side 无 and differ only in delay.
            pageItemInfo = new PageItemInfo();
            pageItemInfo.side = PageItemSide.无;
            pageItemInfo.showType = PageItemShowType.缩放;
            pageItemInfo.showDelay = 0.2f;
            pageItemInfoDic.Add(5, pageItemInfo);
            pageItemInfo = new PageItemInfo();
            pageItemInfo.side = PageItemSide.无;
            pageItemInfo.showType = PageItemShowType.缩放;
            pageItemInfo.showDelay = 0.2f;
            pageItemInfoDic.Add(6, pageItemInfo);
            pageItemInfo = new PageItemInfo();
            pageItemInfo.side = PageItemSide.无;
            pageItemInfo.showType = PageItemShowType.缩放;
            pageItemInfo.showDelay = 0.3f;
            pageItemInfoDic.Add(7, pageItemInfo);

            // Keys 8, 9 and 10 are all 中间, as is key 2.
            pageItemInfo = new PageItemInfo();
            pageItemInfo.side = PageItemSide.中间;
            pageItemInfo.showType = PageItemShowType.缩放;
            pageItemInfo.showDelay = 0.1f;
            pageItemInfoDic.Add(8, pageItemInfo);

            pageItemInfo = new PageItemInfo();
            pageItemInfo.side = PageItemSide.中间;
            pageItemInfo.showType = PageItemShowType.缩放;
            pageItemInfo.showDelay = 0.1f;
            pageItemInfoDic.Add(9, pageItemInfo);
            pageItemInfo = new PageItemInfo();
            pageItemInfo.side = PageItemSide.中间;
            pageItemInfo.showType = PageItemShowType.缩放;
            pageItemInfo.showDelay = 0.2f;
            pageItemInfoDic.Add(10, pageItemInfo);
        }
    }
}
