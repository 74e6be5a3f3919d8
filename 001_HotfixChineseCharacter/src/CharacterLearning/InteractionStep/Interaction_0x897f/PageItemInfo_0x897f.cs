/*
 * Holds the show settings for each numbered page item of one interaction in pageItemInfoDic. The
 * constructor fills it with the 22-entry page set, keys 0 to 21. SetInteractionPageInfo replaces
 * that with a 14-entry set, keys 0 to 13, for the interaction flow. Both methods clear the table
 * first, so whichever ran last decides its contents. Every entry uses the 缩放 show type, and
 * entries differ in side, delay and a few extra tween fields. The trailing comments name the item
 * behind each key.
 */
using System.Collections.Generic;

using UnityEngine;

using DG.Tweening;

using static Hotfix.AppCore;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x897f
{
	/// <summary>
	/// 页面物体数据，所有交互逻辑通用
	/// </summary>
	public class PageItemInfo_0x897f
	{
		//交互页面参数信息
		public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

		/// <summary>
		/// Calling SetPageItemInfo here means a new instance is filled and ready to send with no
		/// further call.
		/// </summary>
		public PageItemInfo_0x897f()
		{
			SetPageItemInfo();
		}

		/// <summary>
		/// 设置页面物体数据参数，需要排列顺序。
		/// 具体填哪些可直接参考原始unity类：PageItemInfo
		/// </summary>
		public void SetPageItemInfo()
		{
			// Clearing is required because Dictionary.Add throws ArgumentException on a key that
			// already exists. Without it, a second call to either method would fail at key 0.
			pageItemInfoDic.Clear();

			// One variable is reused, but each entry gets a new PageItemInfo object, so no two
			// keys share a settings object.
			PageItemInfo info = null;

			info = new PageItemInfo()
			{
				side = PageItemSide.中间,
				showType = PageItemShowType.缩放,
				showDelay = 0.2f
			};
			// Keys are added from 0 upward with no gaps, following the order the summary asks for.
			// Adding a key a second time would throw. Show delays in this set lie between 0.1 s
			// and 0.4 s; for example, key 0 waits 0.2 s and key 10 waits 0.1 s.
			pageItemInfoDic.Add(0, info);//背景

			info = new PageItemInfo()
			{
				side = PageItemSide.中间,
				showType = PageItemShowType.缩放,
				showDelay = 0.18f
			};
			pageItemInfoDic.Add(1, info);//阴影

			info = new PageItemInfo()
			{
				side = PageItemSide.中间,
				showType = PageItemShowType.缩放,
				showDelay = 0.15f
			};
			pageItemInfoDic.Add(2, info);//白玉兔

			info = new PageItemInfo()
			{
				side = PageItemSide.中间,
				showType = PageItemShowType.缩放,
				showDelay = 0.16f
			};
			pageItemInfoDic.Add(3, info);//彩玉兔

			info = new PageItemInfo()
			{
				side = PageItemSide.中间,
				showType = PageItemShowType.缩放,
				showDelay = 0.17f
			};
			pageItemInfoDic.Add(4, info);//云朵

			info = new PageItemInfo()
			{
				side = PageItemSide.中间,
				showType = PageItemShowType.缩放,
				showDelay = 0.18f
			};
			pageItemInfoDic.Add(5, info);//月亮餅

			info = new PageItemInfo()
			{
				side = PageItemSide.中间,
				showType = PageItemShowType.缩放,
				showDelay = 0.18f
			};
			pageItemInfoDic.Add(6, info);//花朵

			// Keys 0 to 6 all use 中间. From key 7 on, most items use 左面 or 右面 instead. Keys 7, 9,
			// 14, 15 and 16 use 左面. Keys 8, 10 to 13, 17, 18, 20 and 21 use 右面.
			info = new PageItemInfo()
			{
				side = PageItemSide.左面,
				showType = PageItemShowType.缩放,
				showDelay = 0.12f
			};
			pageItemInfoDic.Add(7, info);//穿心陶白玉傻瓜兔

			info = new PageItemInfo()
			{
				side = PageItemSide.右面,
				showType = PageItemShowType.缩放,
				showDelay = 0.11f
			};
			pageItemInfoDic.Add(8, info);//穿心陶彩玉傻瓜兔

			info = new PageItemInfo()
			{
				side = PageItemSide.左面,
				showType = PageItemShowType.缩放,
				showDelay = 0.18f
			};
			pageItemInfoDic.Add(9, info);//笨兔抹茶月饼

			info = new PageItemInfo()
			{
				side = PageItemSide.右面,
				showType = PageItemShowType.缩放,
				showDelay = 0.1f
			};
			pageItemInfoDic.Add(10, info);//笨兔表情

			info = new PageItemInfo()
			{
				side = PageItemSide.右面,
				showType = PageItemShowType.缩放,
				showDelay = 0.13f
			};
			pageItemInfoDic.Add(11, info);//笨兔队长

			info = new PageItemInfo()
			{
				side = PageItemSide.右面,
				showType = PageItemShowType.缩放,
				showDelay = 0.13f
			};
			pageItemInfoDic.Add(12, info);//笨兔招财猫

			info = new PageItemInfo()
			{
				side = PageItemSide.右面,
				showType = PageItemShowType.缩放,
				showDelay = 0.15f
			};
			pageItemInfoDic.Add(13, info);//笨兔鸳鸯杯

			info = new PageItemInfo()
			{
				side = PageItemSide.左面,
				showType = PageItemShowType.缩放,
				showDelay = 0.18f
			};
			pageItemInfoDic.Add(14, info);//鸡醉奇兔玉

			info = new PageItemInfo()
			{
				side = PageItemSide.左面,
				showType = PageItemShowType.缩放,
				showDelay = 0.16f
			};
			pageItemInfoDic.Add(15, info);//招财猫

			info = new PageItemInfo()
			{
				side = PageItemSide.左面,
				showType = PageItemShowType.缩放,
				showDelay = 0.13f
			};
			pageItemInfoDic.Add(16, info);//鸳鸯杯

			info = new PageItemInfo()
			{
				side = PageItemSide.右面,
				showType = PageItemShowType.缩放,
				showDelay = 0.17f
			};
			pageItemInfoDic.Add(17, info);//完整穿心金陶白玉傻瓜兔

			info = new PageItemInfo()
			{
				side = PageItemSide.右面,
				showType = PageItemShowType.缩放,
				showDelay = 0.17f
			};
			pageItemInfoDic.Add(18, info);//完整穿心金陶彩玉傻瓜兔

			info = new PageItemInfo()
			{
				side = PageItemSide.中间,
				showType = PageItemShowType.缩放,
				showDelay = 0.12f
			};
			// Key 19 goes back to 中间 and is the only centred item after key 6.
			pageItemInfoDic.Add(19, info);//点赞框

			info = new PageItemInfo()
			{
				side = PageItemSide.右面,
				showType = PageItemShowType.缩放,
				showDelay = 0.19f
			};
			pageItemInfoDic.Add(20, info);//点赞

			// Key 21 is the only entry in this set that also configures disappearing. It uses a
			// 0.2 s linear disappear tween and a sizeRange from 0 to 0.75576. Its 0.4 s delay is
			// the longest in the set.
			info = new PageItemInfo()
			{
				side = PageItemSide.右面,
				showType = PageItemShowType.缩放,
				showDelay = 0.4f,
				disappearDuration = 0.2f,
				disappearTweenEase = DG.Tweening.Ease.Linear,
				sizeRange = new Vector2(0,0.75576f),
			};
			pageItemInfoDic.Add(21, info);//关闭
		}

		/// <summary>
		/// 设置页面物体数据参数，需要排列顺序。
		/// 具体填哪些可直接参考原始unity类：PageItemInfo
		/// （交互流程中的参数）
		/// </summary>
		public void SetInteractionPageInfo()
		{
			// Clearing follows the same rule as above. After this call the 22-entry set is gone,
			// and keys 14 to 21 stay absent until SetPageItemInfo runs again.
			pageItemInfoDic.Clear();

			PageItemInfo info = null;

			// Key 0 sets a 0.2 s show duration with a linear ease and no show delay. No other key
			// in either set does this.
			info = new PageItemInfo()
			{
				side = PageItemSide.右面,
				showType = PageItemShowType.缩放,
				showDuration = 0.2f,
				showTweenEase = DG.Tweening.Ease.Linear
			};
			pageItemInfoDic.Add(0, info);//背景

			// Keys 0 to 3 use 右面 and keys 4 to 13 use 中间. Delays in this set run from 0.1 s at key
			// 9 to 0.3 s here at key 1.
			info = new PageItemInfo()
			{
				side = PageItemSide.右面,
				showType = PageItemShowType.缩放,
				showDelay = 0.3f
			};
			pageItemInfoDic.Add(1, info);//妹子1

			info = new PageItemInfo()
			{
				side = PageItemSide.右面,
				showType = PageItemShowType.缩放,
				showDelay = 0.15f
			};
			pageItemInfoDic.Add(2, info);//衣服人台背景

			info = new PageItemInfo()
			{
				side = PageItemSide.右面,
				showType = PageItemShowType.缩放,
				showDelay = 0.25f
			};
			pageItemInfoDic.Add(3, info);//服饰贴纸

			info = new PageItemInfo()
			{
				side = PageItemSide.中间,
				showType = PageItemShowType.缩放,
				showDelay = 0.18f
			};
			pageItemInfoDic.Add(4, info);//杯子蛋糕草莓

			info = new PageItemInfo()
			{
				side = PageItemSide.中间,
				showType = PageItemShowType.缩放,
				showDelay = 0.23f
			};
			pageItemInfoDic.Add(5, info);//人台底座

			info = new PageItemInfo()
			{
				side = PageItemSide.中间,
				showType = PageItemShowType.缩放,
				showDelay = 0.12f
			};
			pageItemInfoDic.Add(6, info);//人台

			info = new PageItemInfo()
			{
				side = PageItemSide.中间,
				showType = PageItemShowType.缩放,
				showDelay = 0.17f
			};
			pageItemInfoDic.Add(7, info);//荷包蛋

			info = new PageItemInfo()
			{
				side = PageItemSide.中间,
				showType = PageItemShowType.缩放,
				showDelay = 0.26f
			};
			pageItemInfoDic.Add(8, info);//花朵

			info = new PageItemInfo()
			{
				side = PageItemSide.中间,
				showType = PageItemShowType.缩放,
				showDelay = 0.1f
			};
			pageItemInfoDic.Add(9, info);//荔枝

			info = new PageItemInfo()
			{
				side = PageItemSide.中间,
				showType = PageItemShowType.缩放,
				showDelay = 0.16f
			};
			pageItemInfoDic.Add(10, info);//蝴蝶结

			info = new PageItemInfo()
			{
				side = PageItemSide.中间,
				showType = PageItemShowType.缩放,
				showDelay = 0.26f
			};
			// Key 11 shares the set's longest delay after key 1, 0.26 s, with key 8.
			pageItemInfoDic.Add(11, info);//全部展示按钮

			info = new PageItemInfo()
			{
				side = PageItemSide.中间,
				showType = PageItemShowType.缩放,
				showDelay = 0.24f
			};
			pageItemInfoDic.Add(12, info);//山竹

			info = new PageItemInfo()
			{
				side = PageItemSide.中间,
				showType = PageItemShowType.缩放,
				showDelay = 0.13f
			};
			pageItemInfoDic.Add(13, info);//荧光星星
		}
	}
}
