/*
 * Builds the page-item table for step 0x7259: keys 0 to 3, each with a side, the 缩放 show type and
 * a show delay, passed to the page-item setup by key.
 */
using System.Collections.Generic;
using UnityEngine;
using Log = XPI.Log;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7259
{
    public class PageItemInfo_0x7259
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x7259()
        {
            SetPageItemInfo();
        }
        /// <summary>
        /// The constructor already calls this method, so calling it again on the same instance
        /// makes Dictionary.Add throw on the duplicate key 0.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo = null;
            pageItemInfo = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.35f };
            pageItemInfoDic.Add(0, pageItemInfo);
            pageItemInfo = new PageItemInfo() { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.2f };
            pageItemInfoDic.Add(1, pageItemInfo);
            // No showDelay is given for key 2, so it keeps whatever default PageItemInfo holds.
            pageItemInfo = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(2, pageItemInfo);
            pageItemInfo = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.3f };
            pageItemInfoDic.Add(3, pageItemInfo);
        }
    }
}
