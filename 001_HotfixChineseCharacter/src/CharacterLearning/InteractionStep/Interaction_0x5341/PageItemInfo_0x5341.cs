/*
 * Holds the show-animation settings for the items of the 0x5341 page, keyed 0 to 11. The
 * constructor fills the table once. Every entry scales in from one side and has its own delay.
 */
using System.Collections.Generic;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5341
{
    public class PageItemInfo_0x5341
    {
        /// <summary>
        /// One entry for each key from 0 to 11; any field not set below keeps PageItemInfo's
        /// default.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x5341()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Uses Dictionary.Add, and the constructor already calls this method once. A second call
        /// on the same instance throws on the first key that already exists.
        /// </summary>
        public void SetPageItemInfo()
        {
            // Entries 0 and 7 are the only ones that set showDuration (0.3 s). At 0.35 s, entry 0
            // also has the longest delay in the table.
            var pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.35f,
                showDuration = 0.3f,
            };
            pageItemInfoDic.Add(0, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f,
            };
            pageItemInfoDic.Add(1, pageItemInfo);

            // Entry 2 has the shortest delay, 0.15 s. All delays fall between 0.15 and 0.35 s, so
            // the items appear staggered rather than all together.
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f,
            };
            pageItemInfoDic.Add(2, pageItemInfo);


            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f,
            };
            pageItemInfoDic.Add(3, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.27f,
            };
            pageItemInfoDic.Add(4, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.17f,
            };
            pageItemInfoDic.Add(5, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f,
            };
            pageItemInfoDic.Add(6, pageItemInfo);

            // Entry 7 is the only one that also sets an ease, using Ease.Linear.
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.28f,
                showDuration = 0.3f,
                showTweenEase = Ease.Linear,
            };
            pageItemInfoDic.Add(7, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.17f,
            };
            pageItemInfoDic.Add(8, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,

            };
            pageItemInfoDic.Add(9, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.17f,

            };
            pageItemInfoDic.Add(10, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.22f,

            };
            pageItemInfoDic.Add(11, pageItemInfo);
        }
    }
}
