/*
 * Holds the page item settings for the 0x540e step, built once in the constructor. There are eight
 * entries keyed 0 to 7, each on side 中间 with a 0.19 s show delay. Every key uses show type 缩放
 * except key 1, which uses 位移 with the same start and end position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x540e
{
    public class PageItemInfo_0x540e
    {
        /// <summary>
        /// SetPageItemInfo fills this with Dictionary.Add, so a second call on the same instance
        /// throws ArgumentException at key 0.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        public PageItemInfo_0x540e()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            // Each block assigns a new object to info, so no two entries share an instance.
            PageItemInfo info = null;

            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f
            };
            pageItemInfoDic.Add(0, info);

            // Key 1 starts and ends at (-7.8441, 0, 0), so its 位移 show begins and ends at the same
            // point; this x has the same size as MovingWaterAndShore's endPos and distance.
            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0.19f,
                startPos = new Vector3(-7.8441f,0,0),
                endPos = new Vector3(-7.8441f, 0, 0)
            };
            pageItemInfoDic.Add(1, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f
            };
            pageItemInfoDic.Add(2, info);


            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f
            };
            pageItemInfoDic.Add(3, info);


            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f
            };
            pageItemInfoDic.Add(4, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f
            };
            pageItemInfoDic.Add(5, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f
            };
            pageItemInfoDic.Add(6, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.19f
            };
            pageItemInfoDic.Add(7, info);
        }
    }
}
