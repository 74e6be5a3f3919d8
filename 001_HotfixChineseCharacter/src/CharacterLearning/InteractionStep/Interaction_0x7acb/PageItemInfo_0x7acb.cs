/*
 * Holds enter-animation settings for six page items, keyed 0 to 5, filled once when the object is
 * built. Each item either moves from startPos to endPos or scales in, with its own side, delay and
 * durations. Fields left out of an initializer keep the defaults of PageItemInfo.
 */
using System.Collections.Generic;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7acb
{
    /// <summary>
    /// 第32课进入章节动画位置信息
    /// </summary>
    public class PageItemInfo_0x7acb
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x7acb()
        {
            SetPageItemInfo();
        }
        
        /// <summary>
        /// Dictionary.Add throws on an existing key, so a second call on the same instance fails at
        /// key 0.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo info = null;
            // Key 0 rises 3 units, from y -3 to y 0, after 0.2 s over 0.3 s.
            info = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0.2f,
                showDuration = 0.3f,
                disappearDuration = 0.1f,
                startPos = new Vector3(0.000000f, -3.000000f, 0.000000f),
                endPos = new Vector3(0.000000f, 0.000000f, 0.000000f),
            };
            pageItemInfoDic.Add(0, info);
            
            // Keys 1 and 2 each rise 2 units to y 0 while keeping their own x and z.
            info = new PageItemInfo
            {
                //路图
                side = PageItemSide.右面,
                showType = PageItemShowType.位移,
                disappearDuration = 0.1f,
                startPos = new Vector3(-1.487f, -2.000000f, -0.734f),
                endPos = new Vector3(-1.487f, 0.000000f, -0.734f),
            };
            pageItemInfoDic.Add(1, info);
            
            info = new PageItemInfo
            {
                 //右图
                side = PageItemSide.左面,
                showType = PageItemShowType.位移,
                showDelay = 0.1f,
                disappearDuration = 0.1f,
                startPos = new Vector3(1.429521f, -2.000000f, -1.273275f),
                endPos = new Vector3(1.429521f, 0.000000f, -1.273275f),
            };
            pageItemInfoDic.Add(2, info);
            
            // The scale entries set no positions, only side and delay.
            info = new PageItemInfo
            {
                //装饰图
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(3, info);
            
            // Key 4 rises 1 unit to y 0 after 0.35 s.
            info = new PageItemInfo
            {
                //字位置
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0.35f,
                disappearDuration = 0.1f,
                startPos = new Vector3(0.0000f, -1.0000f, 0.0000f),
                endPos = new Vector3(0.0000f, 0.0000f, 0.0000f),
            };
            pageItemInfoDic.Add(4, info);
            
            info = new PageItemInfo
            {
                //矮深字
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(5, info);
        }
    }
}
