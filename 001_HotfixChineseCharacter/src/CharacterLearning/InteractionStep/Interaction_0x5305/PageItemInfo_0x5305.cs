/*
 * Builds the page-item table for this step. The constructor fills it with one entry under key 0: a
 * centred item shown by scaling that disappears in 0.2 s.
 */
using System.Collections.Generic;
using UnityEngine;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5305;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5305
{
    public class PageItemInfo_0x5305
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x5305()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo = null;
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                disappearDuration = 0.2f
            };
            // Dictionary.Add throws on a duplicate key, so calling SetPageItemInfo a second time
            // on the same instance throws.
            pageItemInfoDic.Add(0, pageItemInfo);
        }
    }
}
