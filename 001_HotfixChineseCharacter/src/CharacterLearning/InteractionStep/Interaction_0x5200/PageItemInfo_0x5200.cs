/*
 * Builds the page item display settings for this step, keyed 0 to 11, as soon as an instance is
 * constructed. Every entry uses the same side and show type. The entries differ in show delay,
 * disappear delay and durations, and entry 11 has a zero-length linear show. Fields that are not
 * given keep PageItemInfo's defaults.
 */
using System.Collections.Generic;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5200
{
    public class PageItemInfo_0x5200
    {
        /// <summary>
        /// Keys are entry indexes 0 to 11, filled in by SetPageItemInfo.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x5200()
        {
            // The constructor fills the dictionary, so a new instance is ready to pass on without
            // further calls.
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            // Each entry gets a new object, so no two keys share settings even though one local
            // variable is reused.
            PageItemInfo pageItemInfo = null;
            //蓝色刀
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.4f,
                disappearDuration = 0.2f,
            };
            // Dictionary.Add throws on a duplicate key, so calling SetPageItemInfo again on the
            // same instance fails at key 0.
            pageItemInfoDic.Add(0, pageItemInfo);
            //红色刀
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.4f,
                disappearDuration = 0.2f,
            };
            pageItemInfoDic.Add(1, pageItemInfo);
            //大树刀
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                disappearDelay = 0.2f,
                disappearDuration = 0.2f,
            };
            // Key 2 is the only entry that also sets disappearDelay, to 0.2s.
            pageItemInfoDic.Add(2, pageItemInfo);
            //黄色刀
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                disappearDuration = 0.2f,
            };
            // Keys 3, 4, 5 and 7 set no showDelay and so take the default value.
            pageItemInfoDic.Add(3, pageItemInfo);
            //树
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                disappearDuration = 0.2f,
            };
            pageItemInfoDic.Add(4, pageItemInfo);
            //太阳伞
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                disappearDuration = 0.2f,
            };
            pageItemInfoDic.Add(5, pageItemInfo);
            //滑梯
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.4f,
                disappearDuration = 0.2f,
            };
            pageItemInfoDic.Add(6, pageItemInfo);
            //石头
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                disappearDuration = 0.2f,
            };
            pageItemInfoDic.Add(7, pageItemInfo);
            //场景刀
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                disappearDuration = 0.2f,
            };
            pageItemInfoDic.Add(8, pageItemInfo);
            //城堡刀
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                disappearDuration = 0.2f,
            };
            pageItemInfoDic.Add(9, pageItemInfo);

            //水枪
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.4f,
                disappearDuration = 0.2f,
            };
            // Key 10 matches keys 0, 1 and 6: a 0.4s show delay and a 0.2s disappear duration.
            pageItemInfoDic.Add(10, pageItemInfo);

            // Key 11 sets showDuration to 0 with a linear show ease and leaves disappearDuration
            // at its default.
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDuration = 0,
                showTweenEase = Ease.Linear,
            };
            pageItemInfoDic.Add(11, pageItemInfo);
        }
    }
}
