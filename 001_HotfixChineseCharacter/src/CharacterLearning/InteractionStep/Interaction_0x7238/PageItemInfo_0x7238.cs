/*
 * Builds a table from page-item index to display settings, filled once by the constructor. Indexes
 * 0–5 use the 缩放 show type; 6 and 7 use 位移 with start and end positions.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7238
{
	public class PageItemInfo_0x7238
    {
	    public Dictionary<int, PageItemInfo> pageItemInfoDic=new Dictionary<int, PageItemInfo>();

	    public PageItemInfo_0x7238()
	    {
		    SetPageItemInfo();
	    }

		public void SetPageItemInfo()
		{
			//中间的土地
			PageItemInfo pageItemInfo = null;
			pageItemInfo = new PageItemInfo();
			pageItemInfo.side = PageItemSide.中间;
			pageItemInfo.showType = PageItemShowType.缩放;
			// Dictionary.Add throws on a duplicate key, so calling SetPageItemInfo a second time
			// on the same instance throws.
			pageItemInfoDic.Add(0, pageItemInfo);
			//左边的树
			pageItemInfo = new PageItemInfo();
			pageItemInfo.side = PageItemSide.左面;
			pageItemInfo.showType = PageItemShowType.缩放;
			pageItemInfoDic.Add(1, pageItemInfo);
			//左边的树 
			pageItemInfo = new PageItemInfo();
			pageItemInfo.side = PageItemSide.左面;
			pageItemInfo.showType = PageItemShowType.缩放;
			pageItemInfoDic.Add(2, pageItemInfo);
			
			//山体
			pageItemInfo = new PageItemInfo();
			pageItemInfo.side = PageItemSide.中间;
			pageItemInfo.showType = PageItemShowType.缩放;
			pageItemInfoDic.Add(3, pageItemInfo);
			//房子
			pageItemInfo = new PageItemInfo();
			pageItemInfo.side = PageItemSide.中间;
			pageItemInfo.showType = PageItemShowType.缩放;
			pageItemInfoDic.Add(4, pageItemInfo);
			//房子
			pageItemInfo = new PageItemInfo();
			pageItemInfo.side = PageItemSide.中间;
			pageItemInfo.showType = PageItemShowType.缩放;
			pageItemInfoDic.Add(5, pageItemInfo);
			//路灯
			pageItemInfo = new PageItemInfo();
			pageItemInfo.side = PageItemSide.左面;
			pageItemInfo.showType = PageItemShowType.位移;
			// Item 6 moves only 0.03 up in y, from -2.9 to -2.87.
			pageItemInfo.startPos=new Vector3(0.85f,-2.9f,-0.16f);
			pageItemInfo.endPos=new Vector3(0.85f,-2.87f,-0.16f);
			pageItemInfoDic.Add(6, pageItemInfo);
			//水池
			pageItemInfo = new PageItemInfo();
			pageItemInfo.side = PageItemSide.左面;
			pageItemInfo.showType = PageItemShowType.位移;
			// Item 7 rises 0.1 in y, ending at the origin.
			pageItemInfo.startPos=new Vector3(0,-0.1f,0);
			pageItemInfo.endPos=new Vector3(0f,0f,0f);
			pageItemInfoDic.Add(7, pageItemInfo);
		}
    }
}
