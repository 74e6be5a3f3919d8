/*
 * Builds the display settings for eight page items, keyed 0 to 7. Each entry gives a side, a show
 * type and timing, and for moving items a start and end position. The constructor fills the table
 * once. Calling SetPageItemInfo again on the same instance throws, because Dictionary.Add rejects
 * keys that are already present.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5b50
{
    public class PageItemInfo_0x5b50
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x5b50()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo = null;

            // Items 0 to 4 use the 缩放 show type and differ only in side and delay. Items 0 and 3
            // are on 左面 with 0.15 s, items 1 and 2 are on 右面 with 0.18 s, and item 4 is on 中间 with
            // 0.2 s.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f
            };
            pageItemInfoDic.Add(0, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.18f
            };
            pageItemInfoDic.Add(1, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.18f
            };
            pageItemInfoDic.Add(2, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f
            };
            pageItemInfoDic.Add(3, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f
            };
            pageItemInfoDic.Add(4, pageItemInfo);

            // The only entry with its own showDuration and eases, and it sets no delay. Only y
            // changes, rising by 0.344, from -3.26 to -2.916.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDuration = 0.2f,
                showTweenEase = Ease.Linear,
                disappearTweenEase = Ease.Linear,
                startPos = new Vector3(0.857f, -3.26f, -0.08f),
                endPos = new Vector3(0.857f, -2.916f, -0.08f)
            };
            pageItemInfoDic.Add(5, pageItemInfo);
            // Moves straight down by 1.82, from y 0.32 to -1.5. x and z stay fixed.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0.2f,
                startPos = new Vector3(-0.33f, 0.32f, 2.7f),
                endPos = new Vector3(-0.33f, -1.5f, 2.7f)
            };
            pageItemInfoDic.Add(6, pageItemInfo);
            // Drops the furthest, by 5.31, from y 5.06 to -0.25, after a 0.25 s delay.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0.25f,
                startPos = new Vector3(0.7781017f, 5.06f, -0.14f),
                endPos = new Vector3(0.7781017f, -0.25f, -0.14f)
            };
            pageItemInfoDic.Add(7, pageItemInfo);
        }
    }
}
