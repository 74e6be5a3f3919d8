/*
 * Builds the show settings for this step's page items as a dictionary keyed by item index. The
 * constructor fills 22 entries, keys 0 to 21, all using the 缩放 show type with per-item delays and
 * split between the 中间, 左面 and 右面 sides. SetInteractionPageInfo instead replaces the whole table
 * with one entry that moves into place.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5357
{
    public class PageItemInfo_0x5357
    {
        /// <summary>
        /// Keys are item indices. Dictionary.Add throws on a repeated key, so SetPageItemInfo can
        /// only fill an empty dictionary, while SetInteractionPageInfo clears first and may be
        /// called again.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x5357()
        {
            // Filling the table here means the dictionary is complete as soon as the object
            // exists.
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            // Each entry is a fresh PageItemInfo assigned to this one variable and added at once,
            // so no two keys share an object. Up to key 20 only side and showDelay vary, with
            // delays from 0.1 to 0.19 s.
            PageItemInfo pageItem = null;
            pageItem = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f
            };
            pageItemInfoDic.Add(0, pageItem);

            pageItem = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.18f
            };
            pageItemInfoDic.Add(1, pageItem);

            pageItem = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f
            };
            pageItemInfoDic.Add(2, pageItem);

            pageItem = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.16f
            };
            pageItemInfoDic.Add(3, pageItem);

            pageItem = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.17f
            };
            pageItemInfoDic.Add(4, pageItem);

            pageItem = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.18f
            };
            pageItemInfoDic.Add(5, pageItem);

            pageItem = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.18f
            };
            pageItemInfoDic.Add(6, pageItem);

            // Keys 0 to 6 are all 中间. From key 7 on the sides alternate between 左面 and 右面, and key
            // 19 returns to 中间.
            pageItem = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.12f
            };
            pageItemInfoDic.Add(7, pageItem);

            pageItem = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.11f
            };
            pageItemInfoDic.Add(8, pageItem);

            pageItem = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.18f
            };
            pageItemInfoDic.Add(9, pageItem);

            pageItem = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f
            };
            pageItemInfoDic.Add(10, pageItem);

            pageItem = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.13f
            };
            pageItemInfoDic.Add(11, pageItem);

            pageItem = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.13f
            };
            pageItemInfoDic.Add(12, pageItem);

            pageItem = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f
            };
            pageItemInfoDic.Add(13, pageItem);

            pageItem = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.18f
            };
            pageItemInfoDic.Add(14, pageItem);

            pageItem = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.16f
            };
            pageItemInfoDic.Add(15, pageItem);

            pageItem = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.13f
            };
            pageItemInfoDic.Add(16, pageItem);

            pageItem = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.17f
            };
            pageItemInfoDic.Add(17, pageItem);

            pageItem = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.17f
            };
            pageItemInfoDic.Add(18, pageItem);

            pageItem = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.12f
            };
            pageItemInfoDic.Add(19, pageItem);

            pageItem = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f
            };
            pageItemInfoDic.Add(20, pageItem);

            // The last entry has the longest delay, 0.4 s. It is the only entry here with
            // disappear settings (0.2 s, linear) and a sizeRange, which runs from 0 to 0.75576.
            pageItem = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.4f,
                disappearDuration = 0.2f,
                disappearTweenEase = Ease.Linear,
                sizeRange = new Vector2(0, 0.75576f)
            };
            pageItemInfoDic.Add(21, pageItem);
        }

        /// <summary>
        /// Swaps the whole scale-in table for a single 位移 entry at key 0, so the table then holds
        /// only that one item.
        /// </summary>
        public void SetInteractionPageInfo()
        {
            pageItemInfoDic.Clear();
            PageItemInfo pageItem = null;
            // Only y differs between startPos and endPos: -4.82 to -2.916, a rise of 1.904 units
            // over 0.3 s after a 0.1 s delay. It then disappears in 0.2 s, and both tweens are
            // linear.
            pageItem = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0.1f,
                showDuration = 0.3f,
                disappearDuration = 0.2f,
                showTweenEase = Ease.Linear,
                disappearTweenEase = Ease.Linear,
                startPos = new Vector3(0.857f, -4.82f, -0.226f),
                endPos = new Vector3(0.857f, -2.916f, -0.226f)
            };
            pageItemInfoDic.Add(0, pageItem);
        }
    }
}
