/*
 * Builds a fixed table of seven page-item display settings, keyed 0 to 6, which the constructor
 * fills once. Each entry sets a side and a show type, and then either a show delay or show and
 * disappear durations.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e07
{
    public class PageItemInfo_0x4e07
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        /// <summary>
        /// Every new instance comes back with all seven entries already filled.
        /// </summary>
        public PageItemInfo_0x4e07()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Uses Dictionary.Add, so calling this a second time on the same instance throws
        /// ArgumentException, because keys 0 to 6 already exist.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo = null;

            // Keys 0 and 1 are identical: right side, scale-in, 0.2 s show delay.
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
            };
            pageItemInfoDic.Add(0, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
            };
            pageItemInfoDic.Add(1, pageItemInfo);

            // 中间   0,0.25s   0,0.25s，每个小素材出场之间间隔0.25s
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f,
            };
            pageItemInfoDic.Add(2, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f,
            };
            pageItemInfoDic.Add(3, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f,
            };
            pageItemInfoDic.Add(4, pageItemInfo);

            // Keys 5 and 6 set durations but no showDelay, so that field keeps whatever default
            // PageItemInfo gives it.
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDuration = 0.3f,
                disappearDuration = 0.2f,
            };
            pageItemInfoDic.Add(5, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDuration = 0.2f,
                disappearDuration = 0.2f,
            };
            pageItemInfoDic.Add(6, pageItemInfo);
        }
    }
}
