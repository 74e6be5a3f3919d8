/*
 * Builds, in its constructor, the page-item layout table for one interaction step. Key 0 is a
 * centre item that moves from startPos to endPos after a 0.1 second delay. Keys 1 to 7 are
 * left-side items that are shown by scaling.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7ad9
{
	public class PageItemInfo_0x7ad9
	{
		public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

		public PageItemInfo_0x7ad9()
		{
			SetPageItemInfo();
		}
		
		/// <summary>
		/// This method is public, but the constructor already calls it. A second call on the same
		/// instance reaches Dictionary.Add with existing keys and throws ArgumentException.
		/// </summary>
		public void SetPageItemInfo()
		{
			PageItemInfo pageItemInfo = null;
			// Only y differs between startPos and endPos, so the item rises 0.884 units, from -3.8
			// to -2.916.
			pageItemInfo = new PageItemInfo()
			{
				side = PageItemSide.中间,
				showType = PageItemShowType.位移,
				showDelay = 0.1f,
				startPos = new Vector3(0.382042f, -3.8f, -1.263869f),
				endPos = new Vector3(0.382042f, -2.916f, -1.263869f)
			};
			pageItemInfoDic.Add(0, pageItemInfo);

			// Items 1 to 7 set no delay or positions, so they keep whatever defaults PageItemInfo
			// gives.
			pageItemInfo = new PageItemInfo()
			{
				side = PageItemSide.左面,
				showType = PageItemShowType.缩放,
			};
			pageItemInfoDic.Add(1, pageItemInfo);
			
			pageItemInfo = new PageItemInfo()
			{
				side = PageItemSide.左面,
				showType = PageItemShowType.缩放,
			};
			pageItemInfoDic.Add(2, pageItemInfo);
			
			pageItemInfo = new PageItemInfo()
			{
				side = PageItemSide.左面,
				showType = PageItemShowType.缩放,
			};
			pageItemInfoDic.Add(3, pageItemInfo);
			
			pageItemInfo = new PageItemInfo()
			{
				side = PageItemSide.左面,
				showType = PageItemShowType.缩放,
			};
			pageItemInfoDic.Add(4, pageItemInfo);
			
			pageItemInfo = new PageItemInfo()
			{
				side = PageItemSide.左面,
				showType = PageItemShowType.缩放,
			};
			pageItemInfoDic.Add(5, pageItemInfo);
			
			pageItemInfo = new PageItemInfo()
			{
				side = PageItemSide.左面,
				showType = PageItemShowType.缩放,
			};
			pageItemInfoDic.Add(6, pageItemInfo);
			
			pageItemInfo = new PageItemInfo()
			{
				side = PageItemSide.左面,
				showType = PageItemShowType.缩放,
			};
			pageItemInfoDic.Add(7, pageItemInfo);
		}
	}
}
