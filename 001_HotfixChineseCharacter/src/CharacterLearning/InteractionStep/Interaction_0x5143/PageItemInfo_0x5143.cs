/*
 * Builds a table of 25 page item settings keyed 0 to 24. All entries sit in the middle and are
 * shown with a scale effect, and they differ mainly in their show delays. The constructor fills
 * the table, so a new instance is ready to read. Entries 0 to 2 also set a 0.2-second linear
 * disappear tween, while the others keep the PageItemInfo defaults for those fields.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5143
{
    using DG.Tweening;
    using System.Collections.Generic;
    
    public class PageItemInfo_0x5143
    {
        /// <summary>
        /// Filled only by SetPageItemInfo, with keys 0 to 24 added in ascending order.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x5143()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Every entry is added with Dictionary.Add, so calling this a second time on the same
        /// instance throws an ArgumentException on the first existing key.
        /// </summary>
        public void SetPageItemInfo()
        {
            // The variable is reused, but each assignment creates a new object, so the entries do
            // not share state.
            PageItemInfo pageItemInfo = null;
            // Entry 0 is shown after 0.15 s and disappears over 0.2 s with a linear ease.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f,
                disappearDuration = 0.2f,
                disappearTweenEase = DG.Tweening.Ease.Linear
            };
            pageItemInfoDic.Add(0, pageItemInfo);
            // Entries 1 and 2 share a 0.25 s delay, the longest in the table.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f,
                disappearDuration = 0.2f,
                disappearTweenEase = DG.Tweening.Ease.Linear
            };
            pageItemInfoDic.Add(1, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f,
                disappearDuration = 0.2f,
                disappearTweenEase = DG.Tweening.Ease.Linear
            };
            pageItemInfoDic.Add(2, pageItemInfo);
            // From entry 3 on, only side, show type and delay are set.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
            };
            pageItemInfoDic.Add(3, pageItemInfo);
            // Entries 3 to 7 step up by 0.01 s each, from 0.20 to 0.24.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.21f,
            };
            pageItemInfoDic.Add(4, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.22f,
            };
            pageItemInfoDic.Add(5, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.23f,
            };
            pageItemInfoDic.Add(6, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.24f,
            };
            pageItemInfoDic.Add(7, pageItemInfo);
            // Entries 8 to 15 start a new run at 0.13 s and rise to 0.19 s, with entries 10 and 11
            // both at 0.15.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.13f,
            };
            pageItemInfoDic.Add(8, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.14f,
            };
            pageItemInfoDic.Add(9, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f,
            };
            pageItemInfoDic.Add(10, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f,
            };
            pageItemInfoDic.Add(11, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.16f,
            };
            pageItemInfoDic.Add(12, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.17f,
            };
            pageItemInfoDic.Add(13, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.18f,
            };
            pageItemInfoDic.Add(14, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,
            };
            pageItemInfoDic.Add(15, pageItemInfo);
            // Entries 16 and 17 restart lower, at 0.17 and 0.18 s.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.17f,
            };
            pageItemInfoDic.Add(16, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.18f,
            };
            pageItemInfoDic.Add(17, pageItemInfo);
            // Entries 18 to 24 use irregular delays between 0.14 and 0.23 s.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.21f,
            };
            pageItemInfoDic.Add(18, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.23f,
            };
            pageItemInfoDic.Add(19, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.20f,
            };
            pageItemInfoDic.Add(20, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.14f,
            };
            pageItemInfoDic.Add(21, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.21f,
            };
            pageItemInfoDic.Add(22, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.21f,
            };
            pageItemInfoDic.Add(23, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.20f,
            };
            // The last key is 24, which makes 25 entries in total.
            pageItemInfoDic.Add(24, pageItemInfo);
        }
    }
}
