/*
 * Builds a fixed table of timing and placement settings for this interaction's page items, keyed
 * by item index 0 to 10. The constructor fills the table, so each new instance holds its own
 * complete copy. Calling SetPageItemInfo a second time on the same instance throws, because
 * Dictionary.Add rejects keys that are already present. All entries share one show type and a 0.2
 * s disappear duration; only the side and the show delay differ.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9ec4
{
    public class PageItemInfo_0x9ec4
    {
        /// <summary>
        /// Key is the page item index and value is that item's settings.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x9ec4()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            // Each entry is a new PageItemInfo object, so no two keys share one settings instance.
            PageItemInfo tmp = null;

            tmp = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.5f,
                disappearDuration = 0.2f
            };
            // Items 0 and 1 have the longest show delays, 0.5 s and 0.56 s, and no side value.
            pageItemInfoDic.Add( 0, tmp );

            tmp = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.56f,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add( 1, tmp );

            // Items 2 and 3 share one side value and item 4 has another, with show delays of 0.15,
            // 0.2 and 0.12 s.
            tmp = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add( 2, tmp );

            tmp = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add( 3, tmp );

            tmp = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.12f,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add( 4, tmp );

            // Items 5 through 10 are identical: no side and a 0.2 s show delay.
            tmp = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add( 5, tmp );

            tmp = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add( 6, tmp );

            tmp = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add( 7, tmp );

            tmp = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add( 8, tmp );

            tmp = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add( 9, tmp );

            tmp = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add( 10, tmp );
        }
    }
}
