/*
 * Builds the page-item table for this step; the constructor adds one entry, key 0, with side 左面,
 * show type 缩放, delay 0.2 and duration 0.3.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e2d
{
    public class PageItemInfo_0x4e2d
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x4e2d()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo pii = null;
            pii = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                showDuration = 0.3f
            };
            // Dictionary.Add throws on a repeated key, so a second call to SetPageItemInfo on the
            // same instance throws.
            pageItemInfoDic.Add(0, pii);
        }
    }
}
