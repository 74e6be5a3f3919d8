/*
 * Builds the layout for the nine page items of this step, keyed 0 to 8, as soon as an instance is
 * created. Item 0 sits at 中间 and moves from a start position to an end position, while items 1 to
 * 8 scale in on the 左面 or 右面 side with delays between 0.16 and 0.2 s.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6c34
{
    public class PageItemInfo_0x6c34
    {
        /// <summary>
        /// Keys match the index of each page item; Add throws on a duplicate key, so a second
        /// SetPageItemInfo call on the same instance raises an ArgumentException.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x6c34()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            //pageItem
            PageItemInfo item = null;

            // Only this item uses 位移, so only it needs startPos and endPos; it rises 0.884 units
            // in y (from -3.8 to -2.916) over 0.3 s after a 0.15 s delay, with x and z unchanged.
            item = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0.15f,
                showDuration = 0.3f,
                showTweenEase = DG.Tweening.Ease.Linear,
                disappearTweenEase = DG.Tweening.Ease.Linear,
                startPos = new Vector3(1.047f, -3.8f, -0.226f),
                endPos = new Vector3(1.047f, -2.916f, -0.226f)
            };
            pageItemInfoDic.Add(0, item);

            // The 缩放 items set only side, type and delay, so every other field keeps the
            // PageItemInfo default.
            item = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.16f
            };
            pageItemInfoDic.Add(1, item);

            item = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.17f
            };
            pageItemInfoDic.Add(2, item);

            item = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.18f
            };
            pageItemInfoDic.Add(3, item);

            item = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.17f
            };
            pageItemInfoDic.Add(4, item);

            item = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.17f
            };
            pageItemInfoDic.Add(5, item);

            // Items 5 and 6 both use 左面 with the same 0.17 s delay, so they appear together.
            item = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.17f
            };
            pageItemInfoDic.Add(6, item);

            item = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f
            };
            pageItemInfoDic.Add(7, item);

            item = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f
            };
            pageItemInfoDic.Add(8, item);
        }
    }
}
