/*
 * Builds a fixed table of eight page item display settings keyed 0 to 7. Each entry gives a side,
 * whether the item appears by scaling or by moving, and a show delay between 0.18 and 0.3 s. Only
 * item 1 moves: it rises from 0.1 below its place to its place, and it also sets a 0.2 s disappear
 * duration.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c0f
{
    public class PageItemInfo_0x5c0f
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        /// <summary>
        /// The table is filled once here. Calling SetPageItemInfo again on the same instance
        /// throws, because Dictionary.Add rejects keys already present.
        /// </summary>
        public PageItemInfo_0x5c0f()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo temp = null;
            
            temp = new PageItemInfo()
                { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.2f };
            pageItemInfoDic.Add(0, temp);

            temp = new PageItemInfo()
            {
                side = PageItemSide.中间, showType = PageItemShowType.位移, showDelay = 0.3f, disappearDuration = 0.2f, startPos = new Vector3(0, -0.1f, 0) ,endPos = Vector3.zero
            };
            pageItemInfoDic.Add(1, temp);
            
            temp = new PageItemInfo()
                { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.25f };
            pageItemInfoDic.Add(2, temp);
            
            temp = new PageItemInfo()
                { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.18f };
            pageItemInfoDic.Add(3, temp);
            
            temp = new PageItemInfo()
                { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.2f };
            pageItemInfoDic.Add(4, temp);
            
            temp = new PageItemInfo()
                { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.24f };
            pageItemInfoDic.Add(5, temp);
            
            temp = new PageItemInfo()
                { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay =0.3f };
            pageItemInfoDic.Add(6, temp);
            
            temp = new PageItemInfo()
                { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay=0.3f };
            pageItemInfoDic.Add(7, temp);
        }
    }
}
