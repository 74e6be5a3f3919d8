/*
 * Builds a fixed table of per-page display settings for this interaction: twelve PageItemInfo
 * entries keyed 0 to 11, each with PageItemSide.左面 and PageItemShowType.缩放.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8bf4
{
    
    public class PageItemInfo_0x8bf4
    {
        /// <summary>
        /// Keyed by page index and filled by the constructor.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x8bf4()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on an existing key, so a second call on the same
        /// instance fails at key 0 rather than overwriting. Each key gets its own object with
        /// identical settings, so one page's entry can be changed without affecting the others.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo p = null;
            p = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, };
            pageItemInfoDic.Add(0, p);
            p = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, };
            pageItemInfoDic.Add(1, p);
            p = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, };
            pageItemInfoDic.Add(2, p);
            p = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, };
            pageItemInfoDic.Add(3, p);
            p = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, };
            pageItemInfoDic.Add(4, p);
            p = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, };
            pageItemInfoDic.Add(5, p);
            p = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, };
            pageItemInfoDic.Add(6, p);
            p = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, };
            pageItemInfoDic.Add(7, p);
            p = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, };
            pageItemInfoDic.Add(8, p);
            p = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, };
            pageItemInfoDic.Add(9, p);
            p = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, };
            pageItemInfoDic.Add(10, p);
            p = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, };
            pageItemInfoDic.Add(11, p);
        }
    }
}
