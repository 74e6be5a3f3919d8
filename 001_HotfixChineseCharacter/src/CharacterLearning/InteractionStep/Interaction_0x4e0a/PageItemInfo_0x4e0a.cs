/*
 * Fills, at construction, a dictionary with keys 0 and 1. Each key holds a page item with side 无,
 * show type 缩放 and a 0.3 second show delay.
 */
using System.Collections.Generic;
using XPI;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e0a
{
    public class PageItemInfo_0x4e0a
    {
		public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
		
        public PageItemInfo_0x4e0a()
        {
			SetPageItemInfo();
            
        }

        public void SetPageItemInfo()
        {
			PageItemInfo pii = null;
			pii = new PageItemInfo();
			pii.side = PageItemSide.无;
			pii.showType = PageItemShowType.缩放;
			pii.showDelay = 0.3f;
			// Dictionary.Add throws on a duplicate key, so calling SetPageItemInfo again on an
			// instance the constructor already filled throws.
			pageItemInfoDic.Add(0, pii);
			
			pii = new PageItemInfo();
			pii.side = PageItemSide.无;
			pii.showType = PageItemShowType.缩放;
			pii.showDelay = 0.3f;
			pageItemInfoDic.Add(1, pii);
        }
    }
}
