/*
 * Builds a fixed table of eleven page-item display settings, keyed 0 to 10. Every entry scales in
 * and takes 0.2 s to disappear. Entry 0 sits on the left, entries 1 to 3 on the right, and entries
 * 4 to 10 have no side. Show delays range from 0.1 to 0.35 s, so the items appear staggered.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x770b
{
    public class PageItemInfo_0x770b
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        public PageItemInfo_0x770b()
        {
            // The table is filled in the constructor, so a new instance is ready to read at once.
            SetPageItemInfo();
        }

        /// <summary>
        /// Uses Dictionary.Add, so calling this again on the same instance throws ArgumentException
        /// on the duplicate key 0.
        /// </summary>
        public void SetPageItemInfo()
        {
            // One variable is reused, but each block assigns a new object, so no two keys share an
            // instance.
            PageItemInfo temInfo = null;

            temInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f,
                showDuration = 0.3f,
                disappearDuration = 0.2f
            };
            // Only entries 0 to 2 set showDuration (0.3 s); the rest keep whatever default
            // PageItemInfo gives that field.
            pageItemInfoDic.Add(0, temInfo);

            temInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f,
                showDuration = 0.3f,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(1, temInfo);

            temInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                showDuration = 0.3f,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(2, temInfo);

            temInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(3, temInfo);

            // Entries 4 to 10 use the no-side value, unlike the left and right entries before
            // them.
            temInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(4, temInfo);

            temInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(5, temInfo);

            temInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(6, temInfo);

            temInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(7, temInfo);

            temInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(8, temInfo);

            temInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.35f,
                disappearDuration = 0.2f
            };
            // Entries 9 and 10 share the longest delay in the table, 0.35 s.
            pageItemInfoDic.Add(9, temInfo);

            temInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.35f,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(10, temInfo);
        }
    }
}
