/*
 * Builds the show settings for 23 page items, keyed 0 to 22 in the order of the Add calls. Key 0
 * is a centre item shown with an instant scale. Keys 1–5 are centre items that slide between fixed
 * positions. Keys 6–17 are left-side items and keys 18–22 are right-side items, each shown by
 * scale after a 0.3 s delay. The constructor fills the dictionary, so a new instance is ready to
 * pass on without further calls.
 */
using System.Collections.Generic;
using Hotfix.ChineseCharacter;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53f3
{
    public class PageItemInfo_0x53f3
    {
        /// <summary>
        /// Each key is the entry count at insertion time, so keys run densely from 0 with no gaps.
        /// </summary>
        public Dictionary<int,PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        public PageItemInfo_0x53f3()
        {
            // Calling SetPageItemInfo again on the same instance would not throw: Count would then
            // be 23, so a second set would be added under keys 23 to 45.
            SetPageItemInfo();
        }
        
        public void SetPageItemInfo()
        {
            // One variable is reused for every entry; each block assigns a new object before Add,
            // so no two keys share an instance.
            PageItemInfo pageItemInfo = null;
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDuration = 0f,
                showTweenEase = DG.Tweening.Ease.Linear,
            };
            // Key 0: centre, 缩放, showDuration 0, so the scale is applied with no visible tween.
            pageItemInfoDic.Add((int)pageItemInfoDic.Count,pageItemInfo);
            //-------------------------------------------------
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDuration = .3f,
                showTweenEase = DG.Tweening.Ease.Linear,
                startPos = new Vector3(0.84f, -3.8f, -1.25f),
                endPos = new Vector3(.84f, -2.8f, -1.25f),
            };
            // Key 1: slides up one unit, y -3.8 to -2.8 at x 0.84, over 0.3 s with linear ease.
            pageItemInfoDic.Add((int)pageItemInfoDic.Count,pageItemInfo);
            //-------------------------------------------------
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDuration = .3f,
                showTweenEase = DG.Tweening.Ease.Linear,
                startPos = new Vector3(-6.91f, -3.8f, -1.25f),
                endPos = new Vector3(-6.91f, -2.8f, -1.25f),
            };
            // Key 2: the same one-unit rise over 0.3 s as key 1, but at x -6.91.
            pageItemInfoDic.Add((int)pageItemInfoDic.Count,pageItemInfo);
            //-------------------------------------------------
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = .8f,
                showTweenEase = DG.Tweening.Ease.Linear,
                startPos = new Vector3(5.8f, -1f, .51f),
                endPos = new Vector3(5.8f, -1.9f, .51f),
            };
            // Key 3: starts after a 0.8 s delay and moves down from y -1 to -1.9 at x 5.8. No
            // showDuration is set here, so the class default applies.
            pageItemInfoDic.Add((int)pageItemInfoDic.Count,pageItemInfo);
            //-------------------------------------------------
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = .8f,
                showTweenEase = DG.Tweening.Ease.Linear,
                startPos = new Vector3(-.97f, -1f, .51f),
                endPos = new Vector3(-.97f, -1.83f, .51f),
            };
            // Key 4: after a 0.8 s delay, drops from y -1 to -1.83 at x -0.97. That is a shorter
            // drop than key 3's 0.9 units.
            pageItemInfoDic.Add((int)pageItemInfoDic.Count,pageItemInfo);
            //-------------------------------------------------
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = .8f,
                showTweenEase = DG.Tweening.Ease.Linear,
                startPos = new Vector3(-7.77f, -1f, .51f),
                endPos = new Vector3(-7.77f, -1.83f, .51f),
            };
            // Key 5: matches key 4's 0.83-unit drop and 0.8 s delay, but at x -7.77.
            pageItemInfoDic.Add((int)pageItemInfoDic.Count,pageItemInfo);
            //------------------------------------------------
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = .3f
            };
            // Key 6: the first of twelve left-side (左面) entries, each set only by side, 缩放 and a
            // 0.3 s showDelay.
            pageItemInfoDic.Add((int)pageItemInfoDic.Count,pageItemInfo);
            //------------------------------------------------
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = .3f
            };
            // Key 7: left, scale, 0.3 s delay.
            pageItemInfoDic.Add((int)pageItemInfoDic.Count,pageItemInfo);
            //------------------------------------------------
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = .3f
            };
            // Key 8: left, scale, 0.3 s delay.
            pageItemInfoDic.Add((int)pageItemInfoDic.Count,pageItemInfo);
            //------------------------------------------------
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = .3f
            };
            // Key 9: left, scale, 0.3 s delay.
            pageItemInfoDic.Add((int)pageItemInfoDic.Count,pageItemInfo);
            //------------------------------------------------
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = .3f
            };
            // Key 10: left, scale, 0.3 s delay.
            pageItemInfoDic.Add((int)pageItemInfoDic.Count,pageItemInfo);
            //------------------------------------------------
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = .3f
            };
            // Key 11: left, scale, 0.3 s delay.
            pageItemInfoDic.Add((int)pageItemInfoDic.Count,pageItemInfo);
            //------------------------------------------------
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = .3f
            };
            // Key 12: left, scale, 0.3 s delay.
            pageItemInfoDic.Add((int)pageItemInfoDic.Count,pageItemInfo);
            //------------------------------------------------
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = .3f
            };
            // Key 13: left, scale, 0.3 s delay.
            pageItemInfoDic.Add((int)pageItemInfoDic.Count,pageItemInfo);
            //------------------------------------------------
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = .3f
            };
            // Key 14: left, scale, 0.3 s delay.
            pageItemInfoDic.Add((int)pageItemInfoDic.Count,pageItemInfo);
            //------------------------------------------------
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = .3f
            };
            // Key 15: left, scale, 0.3 s delay.
            pageItemInfoDic.Add((int)pageItemInfoDic.Count,pageItemInfo);
            //------------------------------------------------
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = .3f
            };
            // Key 16: left, scale, 0.3 s delay.
            pageItemInfoDic.Add((int)pageItemInfoDic.Count,pageItemInfo);
            //------------------------------------------------
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = .3f
            };
            // Key 17: the last left-side entry.
            pageItemInfoDic.Add((int)pageItemInfoDic.Count,pageItemInfo);
            //------------------------------------------------
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = .3f
            };
            // Key 18: the first of five right-side (右面) entries, each with the same scale and 0.3
            // s delay as the left-side ones.
            pageItemInfoDic.Add((int)pageItemInfoDic.Count,pageItemInfo);
            //------------------------------------------------
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = .3f
            };
            // Key 19: right, scale, 0.3 s delay.
            pageItemInfoDic.Add((int)pageItemInfoDic.Count,pageItemInfo);
            //------------------------------------------------
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = .3f
            };
            // Key 20: right, scale, 0.3 s delay.
            pageItemInfoDic.Add((int)pageItemInfoDic.Count,pageItemInfo);
            //------------------------------------------------
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = .3f
            };
            // Key 21: right, scale, 0.3 s delay.
            pageItemInfoDic.Add((int)pageItemInfoDic.Count,pageItemInfo);
            //------------------------------------------------
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = .3f
            };
            // Key 22: the final entry, so Count ends at 23.
            pageItemInfoDic.Add((int)pageItemInfoDic.Count,pageItemInfo);
        }
    }
    
}
