/*
 * Builds the page item layout for the 0x5979 step. The constructor fills a dictionary of thirteen
 * entries, keyed 0 through 12, each with side 左面 and show type 缩放.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5979
{
    public class PageItemInfo_0x5979
    {
        /// <summary>
        /// Filled by the constructor, with keys 0 to 12 as page item indices.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x5979()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a duplicate key, so calling this a second
        /// time on the same instance throws at key 0.
        /// </summary>
        public void SetPageItemInfo()
        {
            // Each entry is a separate new instance, so changing the fields of one entry leaves
            // the others unchanged.
            PageItemInfo info = null;
            info = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(0, info);

            info = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(1, info);

            info = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(2, info);

            info = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(3, info);

            info = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(4, info);

            info = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(5, info);

            info = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(6, info);

            info = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(7, info);

            info = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(8, info);

            info = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(9, info);

            info = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(10, info);

            info = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(11, info);

            info = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(12, info);
        }
    }
}
