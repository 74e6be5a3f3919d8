/*
 * Builds the layout table for this step's page items: seven entries keyed 0 to 6, filled by the
 * constructor. Entry 0 moves into place. Entries 1 to 3 and entries 4 to 6 each share one side
 * value and a scale show type, and differ only in delay.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9c7c
{
	public class PageItemInfo_0x9c7c
	{
		public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
		public PageItemInfo_0x9c7c()
		{
			// SetPageItemInfo uses Dictionary.Add, so calling it again on the same instance throws
			// on duplicate keys.
			SetPageItemInfo();
		}

		public void SetPageItemInfo()
		{
			PageItemInfo info = null;

			info = new PageItemInfo();
			info.side = PageItemSide.中间;
			info.showType = PageItemShowType.位移;
			info.showDelay = 0.1f;
			info.showDuration = 0.3f;
			info.showTweenEase = DG.Tweening.Ease.Linear;
			info.disappearDuration = 0.15f;
			// Only y changes, rising 0.484 from -3.4 to -2.916 over 0.3 s after a 0.1 s delay.
			info.startPos = new Vector3(0.857f, -3.4f, -1.629f);
			info.endPos = new Vector3(0.857f, -2.916f, -1.629f);
			pageItemInfoDic.Add(0, info);

			info = new PageItemInfo();
			info.side = PageItemSide.右面;
			info.showType = PageItemShowType.缩放;
			info.showDelay = 0.3f;
			pageItemInfoDic.Add(1, info);

			info = new PageItemInfo();
			info.side = PageItemSide.右面;
			info.showType = PageItemShowType.缩放;
			info.showDelay = 0.4f;
			pageItemInfoDic.Add(2, info);

			info = new PageItemInfo();
			info.side = PageItemSide.右面;
			info.showType = PageItemShowType.缩放;
			info.showDelay = 0.5f;
			pageItemInfoDic.Add(3, info);

			info = new PageItemInfo();
			info.side = PageItemSide.左面;
			info.showType = PageItemShowType.缩放;
			info.showDelay = 0.45f;
			pageItemInfoDic.Add(4, info);

			info = new PageItemInfo();
			info.side = PageItemSide.左面;
			info.showType = PageItemShowType.缩放;
			info.showDelay = 0.35f;
			pageItemInfoDic.Add(5, info);

			info = new PageItemInfo();
			info.side = PageItemSide.左面;
			info.showType = PageItemShowType.缩放;
			info.showDelay = 0.2f;
			pageItemInfoDic.Add(6, info);
		}
	}
}
