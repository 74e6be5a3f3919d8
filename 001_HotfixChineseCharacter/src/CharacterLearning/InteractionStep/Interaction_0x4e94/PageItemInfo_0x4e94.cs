/*
 * Builds the show and hide settings for the six page items of this interaction, keyed 0 to 5.
 * Items 0 and 1 use side 右面 and items 2 to 4 use 左面, all with the 缩放 show type and staggered
 * delays. Item 5 has side 无 and also sets a 0.2 s linear disappear.
 */
using System.Collections.Generic;
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e91;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e94
{
    public class PageItemInfo_0x4e94
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        public PageItemInfo_0x4e94()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Called from the constructor. Dictionary.Add throws ArgumentException on an existing key,
        /// so calling this again on the same instance throws.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo info = null;
            
            // The delays do not follow key order: item 3 (0.2) has a shorter delay than item 2
            // (0.28).
            info = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f,
            };
            pageItemInfoDic.Add(0, info);
            
            info = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f,
            };
            pageItemInfoDic.Add(1, info);
            
            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.28f,
            };
            pageItemInfoDic.Add(2, info);
            
            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
            };
            pageItemInfoDic.Add(3, info);
            
            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(4, info);
            
            info = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
                disappearDuration = 0.2f,
                disappearTweenEase = Ease.Linear
            };
            pageItemInfoDic.Add(5, info);
        }
    }
}
