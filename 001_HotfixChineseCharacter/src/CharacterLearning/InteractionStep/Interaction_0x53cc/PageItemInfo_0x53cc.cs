/*
 * Builds the display settings for this step's page items, keyed 0, 1 and 2. All three scale in
 * with a linear ease. Items 0 and 1 go on the left side and item 2 on the right.
 */
using System.Collections.Generic;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53cc
{
    //模块信息-如字展示动画等
    public class PageItemInfo_0x53cc
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        public PageItemInfo_0x53cc()
        {
            SetPageItemInfo();
        }
        /// <summary>
        /// The constructor already calls this. Because Dictionary.Add throws ArgumentException on a
        /// key that already exists, a second call on the same instance would throw.
        /// </summary>
        public void SetPageItemInfo()
        {
            //如字帖
            PageItemInfo ruZiTie1 = null;
            ruZiTie1 = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showTweenEase = Ease.Linear
            };
            pageItemInfoDic.Add(0, ruZiTie1);
            //拼音
            PageItemInfo pinYin1 = null;
            pinYin1 = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showTweenEase = Ease.Linear
            };
            pageItemInfoDic.Add(1, pinYin1);
            //英文单词
            PageItemInfo word = null;
            word = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showTweenEase = Ease.Linear
            };
            pageItemInfoDic.Add(2, word);
        }
    }
}
