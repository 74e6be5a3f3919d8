/*
 * Builds a fixed table of six page-item settings, keyed 0 to 5, in pageItemInfoDic. Every entry
 * uses the 缩放 show type. Keys 0 to 2 are 中间, 3 and 4 are 右面, and 5 is 左面.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53bb
{
    public class PageItemInfo_0x53bb
    {
        /// <summary>
        ///     翻页物体信息dic
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x53bb()
        {
            // The table is filled as soon as the object is constructed.
            SetPageItemInfo();
        }

        /// <summary>
        ///     设置翻页物体信息
        /// </summary>
        public void SetPageItemInfo()
        {
            // Dictionary.Add throws on an existing key, so calling this method a second time on
            // the same instance fails at key 0.
            PageItemInfo info = null;
            info = new PageItemInfo {side = PageItemSide.中间, showType = PageItemShowType.缩放};
            pageItemInfoDic.Add(0, info);
            info = new PageItemInfo {side = PageItemSide.中间, showType = PageItemShowType.缩放};
            pageItemInfoDic.Add(1, info);
            info = new PageItemInfo {side = PageItemSide.中间, showType = PageItemShowType.缩放};
            pageItemInfoDic.Add(2, info);
            info = new PageItemInfo {side = PageItemSide.右面, showType = PageItemShowType.缩放};
            pageItemInfoDic.Add(3, info);
            info = new PageItemInfo {side = PageItemSide.右面, showType = PageItemShowType.缩放};
            pageItemInfoDic.Add(4, info);
            info = new PageItemInfo {side = PageItemSide.左面, showType = PageItemShowType.缩放};
            pageItemInfoDic.Add(5, info);
        }
    }
}
