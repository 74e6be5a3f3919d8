/*
 * Builds the page item table for step 0x5199 once, in the constructor. Items 0 to 2 appear on the
 * left by scaling. Item 3 appears on the left by moving from y -1 to y 0 at x 0.99, z 0.15.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5199
{
    public class PageItemInfo_0x5199
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        public PageItemInfo_0x5199()
        {
            SetPageItemInfo();
        }
        /// <summary>
        /// Calling this again on the same instance throws, since Dictionary.Add rejects keys that
        /// already exist.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo info = null;
            info = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(0, info);

            info = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(1, info);

            info = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(2, info);

            info = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.位移, startPos = new Vector3(0.99f, -1.0f, 0.15f), endPos = new Vector3(0.99f, 0f, 0.15f) };
            pageItemInfoDic.Add(3, info);
        }
    }
}
