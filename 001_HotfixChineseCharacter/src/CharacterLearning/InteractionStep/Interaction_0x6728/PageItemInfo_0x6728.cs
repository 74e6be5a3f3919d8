/*
 * Builds a fixed lookup of page-item settings keyed by index 0 through 8, filled once by the
 * constructor. Every entry gets the same side (左面) and show type (缩放). Callers read entries from
 * pageItemInfoDic by index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6728
{
    public class PageItemInfo_0x6728
    {
        /// <summary>
        /// Keys run 0 to 8 and each value is its own PageItemInfo instance, so changing one entry
        /// does not affect the others.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();



        public PageItemInfo_0x6728()
        {
            // The table is ready as soon as the object is constructed, and SetPageItemInfo is not
            // called again here.
            SetPageItemInfo();
        }

        /// <summary>
        /// 设置内容的左右面 和 显示类型
        /// </summary>
        public void SetPageItemInfo()
        {
            // One variable is reused, but each Add gets a freshly constructed object.
            PageItemInfo pageItemInfo = null;
            pageItemInfo = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(0, pageItemInfo);
            pageItemInfo = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(1, pageItemInfo);
            pageItemInfo = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(2, pageItemInfo);
            pageItemInfo = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(3, pageItemInfo);

            pageItemInfo = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(4, pageItemInfo);
            pageItemInfo = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(5, pageItemInfo);
            pageItemInfo = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(6, pageItemInfo);

            pageItemInfo = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(7, pageItemInfo);
            pageItemInfo = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(8, pageItemInfo);

        }

    }
}
