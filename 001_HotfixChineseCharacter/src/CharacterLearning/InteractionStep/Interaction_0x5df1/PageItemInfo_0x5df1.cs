/*
 * Builds seven page item entries, keyed 0 to 6, in the constructor. Each uses the scale show type
 * with its own side and delay, and the middle ones also set a linear disappear ease.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5df1
{
    public class PageItemInfo_0x5df1
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x5df1()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Uses Dictionary.Add, so calling it a second time on the same object throws on the
        /// duplicate keys.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo info = null;
            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f,
                disappearTweenEase = Ease.Linear
            };
            // Show delays run 0.15, 0.1, 0.2, 0.25, 0.25, 0.3 and 0.35 s for keys 0 to 6.
            pageItemInfoDic.Add(0, info);
            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f,
                disappearTweenEase = Ease.Linear
            };
            pageItemInfoDic.Add(1, info);
            // Entries 2 and 3 sit on the right and left sides and leave disappearTweenEase at its
            // default.
            info = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f
            };
            pageItemInfoDic.Add(2, info);
            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f
            };
            pageItemInfoDic.Add(3, info);
            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f,
                disappearTweenEase = Ease.Linear
            };
            pageItemInfoDic.Add(4, info);
            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
                disappearTweenEase = Ease.Linear
            };
            pageItemInfoDic.Add(5, info);
            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.35f,
                disappearTweenEase = Ease.Linear
            };
            pageItemInfoDic.Add(6, info);
        }
    }
}
