/*
 * Builds a fixed table of eleven page-item display settings, keyed 0 through 10 and filled once by
 * the constructor. Every entry uses the 缩放 show type and a 0.2 s disappearDuration; entries differ
 * only in side, showDelay and whether showDuration is set.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7247
{
    public class PageItemInfo_0x7247
    {
        /// <summary>
        /// Holds exactly the keys 0 to 10 after construction.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        /// <summary>
        /// Filling happens here, so calling SetPageItemInfo again on the same instance throws,
        /// because Dictionary.Add rejects keys already present.
        /// </summary>
        public PageItemInfo_0x7247() { SetPageItemInfo(); }
        public void SetPageItemInfo()
        {
            // The variable is reused, but each assignment creates a new PageItemInfo, so no two
            // keys share an object.
            PageItemInfo item = null;
            item = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.23f,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(0, item);
            item = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(1, item);
            item = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.22f,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(2, item);
            // Entries 3 and 4 set showDuration to 0.2; entries that omit it keep PageItemInfo's
            // default value.
            item = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f,
                showDuration = 0.2f,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(3, item);
            item = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f,
                showDuration = 0.2f,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(4, item);
            item = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(5, item);
            item = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(6, item);
            // Entry 7 is the only one placed on the 中间 side.
            item = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(7, item);
            // Entries 8, 9 and 10 are identical: 无 side, 0.2 s delay and the table's longest
            // showDuration, 0.3 s.
            item = new PageItemInfo
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                showDuration = 0.3f,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(8, item);
            item = new PageItemInfo
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                showDuration = 0.3f,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(9, item);
            item = new PageItemInfo
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                showDuration = 0.3f,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(10, item);
        }
    }
}
