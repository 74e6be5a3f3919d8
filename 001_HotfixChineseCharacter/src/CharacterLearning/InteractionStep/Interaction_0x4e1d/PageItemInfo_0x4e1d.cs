/*
 * Builds a page-item layout: the constructor fills keys 0 and 1, each with a side, a show type and
 * a show delay.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e1d
{
	public class PageItemInfo_0x4e1d
	{
		public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

		public PageItemInfo_0x4e1d()
		{
			SetPageItemInfo();
		}

		/// <summary>
		/// Uses Dictionary.Add, so a second call on the same instance throws on the duplicate key
		/// 0.
		/// </summary>
		public void SetPageItemInfo()
		{
			PageItemInfo info = null;
			info = new PageItemInfo
			{
				side = PageItemSide.中间,
				showType = PageItemShowType.缩放,
				showDelay = 0.15f
			};
			pageItemInfoDic.Add(0,info);
			
			info = new PageItemInfo
			{
				side = PageItemSide.左面,
				showType = PageItemShowType.缩放,
				showDelay = 0.2f,
			};
			pageItemInfoDic.Add(1, info);
		}
	}
}
