/*
 * Builds display settings for nine page items keyed 0 to 8 and holds them in pageItemInfoDic.
 * Every entry uses the 缩放 show type with a 0.2 s delay and a 0.3 s duration. Only the side
 * differs: keys 0 and 1 use 右面, keys 2 and 3 use 左面, and keys 4 to 8 use 无.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x592b
{
    public class PageItemInfo_0x592b
    {
        /// <summary>
        /// Filled by the constructor, with a separate PageItemInfo instance for each key.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x592b()
        {
            // Dictionary.Add throws ArgumentException on an existing key. Because the constructor
            // has already filled keys 0 to 8, calling SetPageItemInfo again on the same instance
            // fails at key 0.
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            var pageItemInfo = default(PageItemInfo);

            // Entries 0 and 1 are placed on the 右面 side.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                showDuration = 0.3f
            };
            pageItemInfoDic.Add(0, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                showDuration = 0.3f
            };
            pageItemInfoDic.Add(1, pageItemInfo);
            // Entries 2 and 3 use the 左面 side.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                showDuration = 0.3f
            };
            pageItemInfoDic.Add(2, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                showDuration = 0.3f
            };
            pageItemInfoDic.Add(3, pageItemInfo);
            // Entries 4 to 8 use 无 as their side and keep the same timing as the others.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                showDuration = 0.3f
            };
            pageItemInfoDic.Add(4, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                showDuration = 0.3f
            };
            pageItemInfoDic.Add(5, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                showDuration = 0.3f
            };
            pageItemInfoDic.Add(6, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                showDuration = 0.3f
            };
            pageItemInfoDic.Add(7, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                showDuration = 0.3f
            };
            pageItemInfoDic.Add(8, pageItemInfo);
        }
    }
}
