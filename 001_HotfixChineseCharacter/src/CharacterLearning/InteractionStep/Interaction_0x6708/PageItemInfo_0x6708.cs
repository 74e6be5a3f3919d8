/*
 * Holds a fixed table of seven PageItemInfo entries, keyed 0 to 6, which the constructor fills in
 * once. Every entry sets a side and a showType. The 位移 entries also carry start and end positions,
 * the 缩放 entries carry only a delay, and key 6 alone has a sizeRange. Callers read the table by
 * key through pageItemInfoDic.
 */
using System.Collections.Generic;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using UnityEngine;
using Hotfix.ChineseCharacter.CharacterLearning;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6708
{
    public class PageItemInfo_0x6708
    {
        /// <summary>
        /// Keys are 0 through 6 and unique; Dictionary.Add throws on a repeated key, so calling
        /// SetPageItemInfo a second time on the same instance fails at key 0 instead of
        /// overwriting.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x6708()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo info = null;
            // Key 0 is the only entry that sets showDuration and showTweenEase; after a 0.2 s
            // delay it rises from y -5.93 to -2.916, about 3.01 units.
            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0.2f,
                showDuration = 0.3f,
                disappearDuration = 0.1f,
                startPos = new Vector3(0.857f, -5.93f, -0.226f),
                endPos = new Vector3(0.857f, -2.916f, -0.226f),
                showTweenEase = Ease.Linear
            };
            pageItemInfoDic.Add(0, info);
            
            // Key 1 sets no showDelay, unlike keys 0, 2 and 4; its rise is from -3.91 to -2.916,
            // about 0.99 units.
            info = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.位移,
                disappearDuration = 0.1f,
                startPos = new Vector3(-0.7614012f, -3.91f, -1.307295f),
                endPos = new Vector3(-0.7614012f, -2.916f, -1.307295f),
            };
            pageItemInfoDic.Add(1,info);
            
            // Key 2 rises from -4.41 to -2.916, about 1.49 units; every 位移 entry ends at height
            // -2.916 and keeps its x and z unchanged.
            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.位移,
                showDelay = 0.1f,
                disappearDuration = 0.1f,
                startPos = new Vector3(2.286521f, -4.41f, -1.499275f),
                endPos = new Vector3(2.286521f, -2.916f, -1.499275f)
            };
            pageItemInfoDic.Add(2,info);
            
            // Keys 3 and 5 set only a side, a showType and a 0.3 s delay, with no positions.
            info = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };
            pageItemInfoDic.Add(3,info);
            
            // Key 4 reuses key 0's x and z but starts higher, at -3.52, so it rises only about
            // 0.60 units; its 0.35 s wait is the longest delay in the table.
            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0.35f,
                disappearDuration = 0.1f,
                startPos = new Vector3(0.857f, -3.52f, -0.226f),
                endPos = new Vector3(0.857f, -2.916f, -0.226f)
            };
            pageItemInfoDic.Add(4,info);
            
            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };
            pageItemInfoDic.Add(5,info);
            
            // Key 6 is the only entry with side 无 and a sizeRange, which runs from 0 to 0.77178.
            info = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
                sizeRange = new Vector2(0f, 0.77178f)
            };
            pageItemInfoDic.Add(6,info);
        }
    }
}
