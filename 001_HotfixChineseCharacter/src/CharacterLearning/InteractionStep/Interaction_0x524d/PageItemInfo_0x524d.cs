/*
 * Builds display settings for five page items, keyed 0 to 4. Each uses the scaling show type and
 * no side, and they differ in show delay; some also set a duration or an ease.
 */
using DG.Tweening;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x524d 
{
    public class PageItemInfo_0x524d
    {
        /// <summary>
        /// Filled once by the constructor; calling SetPageItemInfo a second time would throw,
        /// because Add rejects keys already present.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x524d()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo info = null;
            info = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f,
                showDuration = 0.3f,
            };
            pageItemInfoDic.Add(0, info);
            // Entries that leave showDuration or showTweenEase unset keep the default from
            // PageItemInfo.
            info = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.22f,
            };
            pageItemInfoDic.Add(1, info);
            info = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f,
                showTweenEase = Ease.InBack
            };
            pageItemInfoDic.Add(2, info);
            info = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.18f,
                showDuration = 0.3f,
            };
            pageItemInfoDic.Add(3, info);
            info = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.22f,
            };
            pageItemInfoDic.Add(4, info);
        }
    }
}
