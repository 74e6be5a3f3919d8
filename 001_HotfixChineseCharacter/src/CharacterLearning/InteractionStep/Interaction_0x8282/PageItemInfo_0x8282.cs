/*
 * Builds a fixed table of page item display settings keyed by index 0 to 8, filled once in the
 * constructor. Entry 0 is a centre item that moves from startPos to endPos. Entries 1 to 8 scale
 * in on the left or right side with small staggered delays, and entry 6 alone also sets a size
 * range.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8282
{
    public class PageItemInfo_0x8282
    {
        /// <summary>
        /// Keys are item indices. Dictionary.Add throws on a duplicate key, so calling
        /// SetPageItemInfo a second time on the same instance throws at key 0.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x8282()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo = null;
            #region 中间的objs

            // Only Y changes: the item rises from -3.8 to -2.916, a distance of 0.884 units, over
            // 0.3 s with linear easing, after a 0.15 s delay.
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0.15f,
                showDuration = 0.3f,
                showTweenEase = Ease.Linear,
                disappearTweenEase = Ease.Linear,
                startPos = new Vector3(1.047f, -3.8f, -0.226f),
                endPos = new Vector3(1.047f, -2.916f, -0.226f)
            };
            pageItemInfoDic.Add(0, pageItemInfo);
            #endregion



            #region 左侧部分

            // The entries alternate sides irregularly: 1, 3, 5, 6 and 8 use 左面, while 2, 4 and 7
            // use 右面. Delays run from 0.16 s to 0.2 s.
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.16f
            };
            pageItemInfoDic.Add(1, pageItemInfo);
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.17f
            };
            pageItemInfoDic.Add(2, pageItemInfo);
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.18f
            };
            pageItemInfoDic.Add(3, pageItemInfo);
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.17f
            };
            pageItemInfoDic.Add(4, pageItemInfo);
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.17f
            };
            pageItemInfoDic.Add(5, pageItemInfo);
            // This is the only entry that sets sizeRange, here 0 to 0.6; every other entry keeps
            // the PageItemInfo default.
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.17f,
                sizeRange = new Vector2(0.0f, 0.6f)
            };
            pageItemInfoDic.Add(6, pageItemInfo);
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f
            };
            pageItemInfoDic.Add(7, pageItemInfo);
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f
            };
            pageItemInfoDic.Add(8, pageItemInfo);
            #endregion
        }
    }
}
