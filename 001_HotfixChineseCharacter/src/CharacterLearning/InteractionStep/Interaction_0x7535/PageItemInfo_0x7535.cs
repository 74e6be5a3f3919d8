/*
 * Builds a fixed table of 20 page item presets, keys 0 to 19, that describe how each prop appears
 * on the page. Keys 0 to 12 use the 位移 show type and move from a start position to an end
 * position. Keys 13 to 19 use the 缩放 show type and carry only a side and a show delay. The
 * constructor fills the table once, and it is read through the public dictionary.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7535 {
	public class PageItemInfo_0x7535 {
		public  Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

		public PageItemInfo_0x7535() {
			SetPageItemInfo();
		}

		/// <summary>
		/// Dictionary.Add throws on a key that already exists, so calling this again on the same
		/// instance throws at key 0. The local variable is reused, but each entry gets its own new
		/// object.
		/// </summary>
		public void SetPageItemInfo() {
			PageItemInfo pageItemInfo = null;
			
			// Keys 0 to 4 and 6 to 10 share x -0.27 and rise 0.3 along y, from -0.3 to 0. Only z
			// changes, stepping back by about 0.47 per item, for example -0.21, -0.68, -1.15.
			pageItemInfo = new PageItemInfo {
				side = PageItemSide.中间, showType = PageItemShowType.位移, startPos = new Vector3(-0.27f, -0.3f, -0.21f),
				endPos = new Vector3(-0.27f, 0f, -0.21f),
			};
			pageItemInfoDic.Add(0, pageItemInfo);
			
			pageItemInfo = new PageItemInfo {
				side = PageItemSide.中间, showType = PageItemShowType.位移, startPos = new Vector3(-0.27f, -0.3f, -0.68f),
				endPos = new Vector3(-0.27f, 0f, -0.68f),
			};
			pageItemInfoDic.Add(1, pageItemInfo);
			
			pageItemInfo = new PageItemInfo {
				side = PageItemSide.中间, showType = PageItemShowType.位移, startPos = new Vector3(-0.27f, -0.3f, -1.15f),
				endPos = new Vector3(-0.27f, 0f, -1.15f),
			};
			pageItemInfoDic.Add(2, pageItemInfo);
			
			pageItemInfo = new PageItemInfo {
				side = PageItemSide.中间, showType = PageItemShowType.位移, startPos = new Vector3(-0.27f, -0.3f, -1.62f),
				endPos = new Vector3(-0.27f, 0f, -1.62f),
			};
			pageItemInfoDic.Add(3, pageItemInfo);
			
			pageItemInfo = new PageItemInfo {
				side = PageItemSide.中间, showType = PageItemShowType.位移, startPos = new Vector3(-0.27f, -0.3f, -2.09f),
				endPos = new Vector3(-0.27f, 0f, -2.09f),
			};
			pageItemInfoDic.Add(4, pageItemInfo);
			
			// Key 5 sits on the 左面 side at a different height and rises 0.27, from y -3.1 to
			// -2.83.
			pageItemInfo = new PageItemInfo {
				side = PageItemSide.左面, showType = PageItemShowType.位移, startPos = new Vector3(0.88f, -3.1f, -0.21f),
				endPos = new Vector3(0.88f, -2.83f, -0.21f),
			};
			pageItemInfoDic.Add(5, pageItemInfo);
			
			pageItemInfo = new PageItemInfo {
				side = PageItemSide.中间, showType = PageItemShowType.位移, startPos = new Vector3(-0.27f, -0.3f, -2.56f),
				endPos = new Vector3(-0.27f, 0f, -2.56f),
			};
			pageItemInfoDic.Add(6, pageItemInfo);
			
			pageItemInfo = new PageItemInfo {
				side = PageItemSide.中间, showType = PageItemShowType.位移, startPos = new Vector3(-0.27f, -0.3f, -3.02f),
				endPos = new Vector3(-0.27f, 0f, -3.02f),
			};
			pageItemInfoDic.Add(7, pageItemInfo);
			
			pageItemInfo = new PageItemInfo {
				side = PageItemSide.中间, showType = PageItemShowType.位移, startPos = new Vector3(-0.27f, -0.3f, -3.49f),
				endPos = new Vector3(-0.27f, 0f, -3.49f),
			};
			pageItemInfoDic.Add(8, pageItemInfo);
			
			pageItemInfo = new PageItemInfo {
				side = PageItemSide.中间, showType = PageItemShowType.位移, startPos = new Vector3(-0.27f, -0.3f, -3.96f),
				endPos = new Vector3(-0.27f, 0f, -3.96f),
			};
			pageItemInfoDic.Add(9, pageItemInfo);
			
			pageItemInfo = new PageItemInfo {
				side = PageItemSide.中间, showType = PageItemShowType.位移, startPos = new Vector3(-0.27f, -0.3f, -4.43f),
				endPos = new Vector3(-0.27f, 0f, -4.43f),
			};
			pageItemInfoDic.Add(10, pageItemInfo);


			// Key 11 rises 0.3 to the local origin.
			pageItemInfo = new PageItemInfo {
				side = PageItemSide.中间, showType = PageItemShowType.位移, startPos = new Vector3(0, -0.3f, 0),
				endPos = new Vector3(0, 0, 0),
			};
			pageItemInfoDic.Add(11, pageItemInfo);
			
			// Key 12 travels farther, 0.884 from y -3.8 to -2.916, and also sets a linear ease for
			// its disappear tween.
			pageItemInfo = new PageItemInfo {
				side = PageItemSide.中间, showType = PageItemShowType.位移, startPos = new Vector3(0.88f, -3.8f, -0.226f),
				endPos = new Vector3(0.88f, -2.916f, -0.226f), disappearTweenEase = Ease.Linear
			};
			pageItemInfoDic.Add(12, pageItemInfo);
			
			
			// From here no positions are given; the entries differ only in side and in show delays
			// between 0.16 and 0.2 s.
			pageItemInfo = new PageItemInfo() {
				side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.16f
			};
			pageItemInfoDic.Add(13, pageItemInfo);
			
			pageItemInfo = new PageItemInfo() {
				side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.18f
			};
			pageItemInfoDic.Add(14, pageItemInfo);
			
			pageItemInfo = new PageItemInfo() {
				side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.17f
			};
			pageItemInfoDic.Add(15, pageItemInfo);
			
			pageItemInfo = new PageItemInfo() {
				side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.17f
			};
			pageItemInfoDic.Add(16, pageItemInfo);
			
			pageItemInfo = new PageItemInfo() {
				side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.17f
			};
			pageItemInfoDic.Add(17, pageItemInfo);
			
			pageItemInfo = new PageItemInfo() {
				side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.2f
			};
			pageItemInfoDic.Add(18, pageItemInfo);
			
			pageItemInfo = new PageItemInfo() {
				side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.2f
			};
			pageItemInfoDic.Add(19, pageItemInfo);
		}
	}
}
