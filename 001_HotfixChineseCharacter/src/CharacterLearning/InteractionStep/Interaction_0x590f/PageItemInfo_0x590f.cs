/*
 * Holds display settings for nine page items, keyed 0 to 8, and fills them once when the object is
 * constructed. Every entry uses side 中间 and show type 缩放. Only entry 0 sets a show duration and
 * eases; the others differ only in a staggered show delay.
 */
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x590f
{
    public class PageItemInfo_0x590f
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        /// <summary>
        /// Since Dictionary.Add throws on a key that already exists, calling SetPageItemInfo again
        /// on the same instance raises an ArgumentException.
        /// </summary>
        public PageItemInfo_0x590f()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo itemInfo = null;
            // Entry 0 sets no delay; it shows over 0.3 s with linear show and disappear eases.
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDuration = 0.3f,
                showTweenEase = Ease.Linear,
                disappearTweenEase = Ease.Linear,
            };
            pageItemInfoDic.Add(0, itemInfo);
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.08f,
            };
            // Delays rise from 0.08 s for entry 1 to 0.15 s for entry 7, so the items appear in
            // quick succession after entry 0.
            pageItemInfoDic.Add(1, itemInfo);
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f,
            };
            pageItemInfoDic.Add(2, itemInfo);
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.11f,
            };
            pageItemInfoDic.Add(3, itemInfo);
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.12f,
            };
            pageItemInfoDic.Add(4, itemInfo);
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.13f,
            };
            pageItemInfoDic.Add(5, itemInfo);
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.14f,
            };
            pageItemInfoDic.Add(6, itemInfo);
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f,
            };
            pageItemInfoDic.Add(7, itemInfo);
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f,
            };
            // Entry 8 repeats entry 7's 0.15 s delay, so the last two items appear together.
            pageItemInfoDic.Add(8, itemInfo);
        }
    }
}
