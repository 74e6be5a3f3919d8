/*
 * Holds the page item display settings for the 0x6735 step: nine entries keyed 0 to 8, built once
 * in the constructor. Every entry uses the left side and the scale show type, and the show delays
 * rise from 0.1 to 0.26 seconds, with keys 0-1 and 7-8 each sharing a delay.
 */
using System.Collections.Generic;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6735
{
    public class PageItemInfo_0x6735
    {
        /// <summary>
        /// Public and filled by the constructor, so a new instance can be passed on without further
        /// calls.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new();

        public PageItemInfo_0x6735()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            // Only entry 0 sets showDuration (0.3s) and a linear disappear ease; the other entries
            // keep PageItemInfo's own values for these.
            var pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f,
                showDuration = 0.3f,
                disappearTweenEase = Ease.Linear,
            };
            // Dictionary.Add throws on an existing key, so calling SetPageItemInfo a second time
            // on the same instance fails here.
            pageItemInfoDic.Add(0, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f,
            };
            pageItemInfoDic.Add(1, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f,
            };
            pageItemInfoDic.Add(2, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.17f,
            };
            pageItemInfoDic.Add(3, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f,
            };
            pageItemInfoDic.Add(4, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.21f,
            };
            pageItemInfoDic.Add(5, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.23f,
            };
            pageItemInfoDic.Add(6, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.26f,
            };
            pageItemInfoDic.Add(7, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.26f,
            };
            pageItemInfoDic.Add(8, pageItemInfo);
        }
    }
}
