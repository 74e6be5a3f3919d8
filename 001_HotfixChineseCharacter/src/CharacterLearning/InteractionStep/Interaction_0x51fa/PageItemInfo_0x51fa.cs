/*
 * Builds the page item table for interaction 0x51fa: items 0 and 1 both scale in with no side, and
 * their delays of 0.2 and 0.4 s put the second 0.2 s after the first.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51fa
{
	public class PageItemInfo_0x51fa
	{
		public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

		public PageItemInfo_0x51fa()
		{
			SetPageItemInfo();
		}

		public void SetPageItemInfo()
		{
			PageItemInfo tempItemInfo = null;

			tempItemInfo = new PageItemInfo
			{
				side = PageItemSide.无,
				showType = PageItemShowType.缩放,
				showDelay = 0.2f
			};

			pageItemInfoDic.Add(0, tempItemInfo);

			tempItemInfo = new PageItemInfo
			{
				side = PageItemSide.无,
				showType = PageItemShowType.缩放,
				showDelay = 0.4f
			};

			pageItemInfoDic.Add(1, tempItemInfo);

		}
	}
}
