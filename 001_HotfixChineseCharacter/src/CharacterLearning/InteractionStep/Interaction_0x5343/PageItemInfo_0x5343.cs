/*
 * Builds a fixed table of ten page-item settings, keyed 0 to 9, as soon as an instance is
 * constructed. Every entry uses PageItemShowType.缩放 with a 0.2 s disappear duration. Keys 0–3 are
 * on PageItemSide.左面, keys 4–8 on PageItemSide.右面, and key 9 alone on PageItemSide.中间.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5343
{
    /// <summary>
    /// PageItem配置信息
    /// </summary>
    public class PageItemInfo_0x5343
    {
        /// <summary>
        /// Entries are added with Dictionary.Add, so calling SetPageItemInfo a second time on the
        /// same instance throws ArgumentException on the duplicate key 0.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x5343()
        {
            // The table is filled here, so a freshly constructed instance can be handed straight
            // to a notification, as the 0x5341 block does.
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            // Each entry below gets a new PageItemInfo, so changing one key's settings never
            // affects another key.
            PageItemInfo tmpInfo = null;
            tmpInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(0, tmpInfo);
            tmpInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(1, tmpInfo);
            tmpInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(2, tmpInfo);
            tmpInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(3, tmpInfo);
            // From key 4 onward the side switches to PageItemSide.右面; only the side differs from
            // the first four entries.
            tmpInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(4, tmpInfo);
            tmpInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(5, tmpInfo);
            tmpInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(6, tmpInfo);
            tmpInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(7, tmpInfo);
            tmpInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(8, tmpInfo);
            // Key 9 is the only entry placed on PageItemSide.中间.
            tmpInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(9, tmpInfo);
        }
    }
}
