/*
 * Describes the page-item layout for this step. The constructor fills one entry, key 0: a centre
 * item that moves from (0.84, -5, -0.36) to the origin.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5347
{
    public class PageItemInfo_0x5347
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x5347()
        {
            SetPageItemInfo();
        }
        
        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo = null;
            pageItemInfo = new PageItemInfo {side = PageItemSide.中间, showType = PageItemShowType.位移, startPos = new Vector3(0.84f, -5, -0.36f), endPos = Vector3.zero};
            // Dictionary.Add throws on a duplicate key, so calling SetPageItemInfo again on the
            // same instance fails.
            pageItemInfoDic.Add(0, pageItemInfo);
        }
    }
}
