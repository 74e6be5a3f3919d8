/*
 * Builds a fixed table of twelve page item settings keyed 0 to 11, each with a side, a show type
 * and a delay. The constructor fills the table once. Entry 0 is the only one with show type 位移 and
 * start and end positions, and entry 11 is the only one with side 无 and a sizeRange.
 */
using System.Collections.Generic;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x71d5
{
    public class PageItemInfo_0x71d5
    {
        /// <summary>
        /// Filled in key order by SetPageItemInfo, called from the constructor.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x71d5()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Uses Dictionary.Add, so a second call on the same instance throws ArgumentException for
        /// keys already present.
        /// </summary>
        public void SetPageItemInfo()
        {
            // This local is reassigned to a new object before each Add, so no two entries share an
            // instance.
            PageItemInfo pageInfo = null;

            // Only Y changes between start and end, from −3.58 to −2.916, a rise of 0.664, while X
            // stays 0.857 and Z stays −0.226.
            pageInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0.3f,
                disappearDuration = 0.15f,
                startPos = new Vector3(0.857f, -3.58f, -0.226f),
                endPos = new Vector3(0.857f, -2.916f, -0.226f),
            };
            pageItemInfoDic.Add(0, pageInfo);

            // Keys 1 to 10 all use 缩放 and set only side and showDelay, leaving other fields at
            // their defaults. Their delays range from 0.1 s to 0.35 s.
            pageInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f,
            };
            pageItemInfoDic.Add(1, pageInfo);

            pageInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f,
            };
            pageItemInfoDic.Add(2, pageInfo);

            pageInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f,
            };
            pageItemInfoDic.Add(3, pageInfo);

            pageInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f,
            };
            pageItemInfoDic.Add(4, pageInfo);

            pageInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.35f,
            };
            pageItemInfoDic.Add(5, pageInfo);

            pageInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
            };
            pageItemInfoDic.Add(6, pageInfo);

            pageInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
            };
            pageItemInfoDic.Add(7, pageInfo);

            pageInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f,
            };
            pageItemInfoDic.Add(8, pageInfo);

            pageInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.35f,
            };
            pageItemInfoDic.Add(9, pageInfo);

            pageInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(10, pageInfo);

            // The last entry has the longest delay, 0.4 s, and a sizeRange from 0 to 4.266672.
            pageInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.4f,
                sizeRange = new Vector2(0, 4.266672f),
            };
            pageItemInfoDic.Add(11, pageInfo);
        }
    }
}
