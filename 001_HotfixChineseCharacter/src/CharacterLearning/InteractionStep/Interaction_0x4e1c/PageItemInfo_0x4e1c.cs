/*
 * Holds display settings for page items, keyed by item index. The constructor fills a 22-entry set
 * for keys 0 to 21. SetInteractionPageInfo clears the dictionary and fills a 26-entry set for keys
 * 0 to 25, so after either call the dictionary holds just that method's entries. Every entry uses
 * PageItemShowType.缩放; the two sets differ in sides, delays and which keys carry disappear
 * settings.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e1c
{
    /// <summary>
    /// 四目 - "东"_"去小树旁过家家"
    /// </summary>
    public class PageItemInfo_0x4e1c
    {
        /// <summary>
        /// key图片的序列，value图片对应的信息
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        /// <summary>
        /// Fills the first set at construction, so a new instance can hand out its dictionary
        /// without any further call.
        /// </summary>
        public PageItemInfo_0x4e1c()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Nothing is cleared first, and Dictionary.Add throws ArgumentException on a key already
        /// present, so this can run only once per instance, and the constructor already runs it.
        /// </summary>
        public void SetPageItemInfo()
        {
            // One variable is reused, but each line builds a new PageItemInfo, so no two keys
            // share an instance and editing one entry leaves the others unchanged.
            PageItemInfo info = null;
            // Keys 0 to 6 all use 中间, with delays between 0.15 and 0.2.
            info = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.2f };
            pageItemInfoDic.Add(0, info);
            info = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.18f };
            pageItemInfoDic.Add(1, info);
            info = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.15f };
            pageItemInfoDic.Add(2, info);
            info = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.16f };
            pageItemInfoDic.Add(3, info);
            info = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.17f };
            pageItemInfoDic.Add(4, info);
            info = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.18f };
            pageItemInfoDic.Add(5, info);
            info = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.18f };
            pageItemInfoDic.Add(6, info);
            // From key 7 to key 18 the side switches between 左面 and 右面: keys 7, 9 and 14 to 16 use
            // 左面, while keys 8, 10 to 13, 17 and 18 use 右面.
            info = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.12f };
            pageItemInfoDic.Add(7, info);
            info = new PageItemInfo() { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.11f };
            pageItemInfoDic.Add(8, info);
            info = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.18f };
            pageItemInfoDic.Add(9, info);
            // Key 10 has the smallest delay in this set, 0.1.
            info = new PageItemInfo() { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.1f };
            pageItemInfoDic.Add(10, info);
            info = new PageItemInfo() { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.13f };
            pageItemInfoDic.Add(11, info);
            info = new PageItemInfo() { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.13f };
            pageItemInfoDic.Add(12, info);
            info = new PageItemInfo() { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.15f };
            pageItemInfoDic.Add(13, info);
            info = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.18f };
            pageItemInfoDic.Add(14, info);
            info = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.16f };
            pageItemInfoDic.Add(15, info);
            info = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.13f };
            pageItemInfoDic.Add(16, info);
            info = new PageItemInfo() { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.17f };
            pageItemInfoDic.Add(17, info);
            info = new PageItemInfo() { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.17f };
            pageItemInfoDic.Add(18, info);
            // Key 19 is the only 中间 entry in this set after key 6.
            info = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.12f };
            pageItemInfoDic.Add(19, info);
            info = new PageItemInfo() { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.19f };
            pageItemInfoDic.Add(20, info);
            // Key 21 stands apart from the rest of this set: it has the longest delay, 0.4, and it
            // is the only entry that sets disappearDuration, disappearTweenEase and sizeRange (0
            // to 0.75576). The other entries keep PageItemInfo's defaults for those fields.
            info = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.4f, disappearDuration = 0.2f, disappearTweenEase = Ease.Linear, sizeRange = new Vector2(0f, 0.75576f) };
            pageItemInfoDic.Add(21, info);
        }

        /// <summary>
        /// Replaces the first set with a second one in which every entry uses 中间 and the delays run
        /// from 0.13 to 0.25.
        /// </summary>
        public void SetInteractionPageInfo()
        {
            // Clearing first lets this run after the constructor's set is loaded, without Add
            // throwing on keys 0 to 21.
            pageItemInfoDic.Clear();
            PageItemInfo info = null;
            // Keys 0 to 2 are the only entries in this set with a disappear duration of 0.2 and
            // linear easing.
            info = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.15f, disappearDuration = 0.2f, disappearTweenEase = Ease.Linear };
            pageItemInfoDic.Add(0, info);
            info = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.25f, disappearDuration = 0.2f, disappearTweenEase = Ease.Linear };
            pageItemInfoDic.Add(1, info);
            info = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.25f, disappearDuration = 0.2f, disappearTweenEase = Ease.Linear };
            pageItemInfoDic.Add(2, info);
            // Keys 3 to 7 raise their delay by 0.01 each, from 0.2 to 0.24.
            info = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.2f };
            pageItemInfoDic.Add(3, info);
            info = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.21f };
            pageItemInfoDic.Add(4, info);
            info = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.22f };
            pageItemInfoDic.Add(5, info);
            info = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.23f };
            pageItemInfoDic.Add(6, info);
            info = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.24f };
            pageItemInfoDic.Add(7, info);
            // Keys 8 to 15 climb again, from 0.13 to 0.19, with keys 10 and 11 both at 0.15.
            info = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.13f };
            pageItemInfoDic.Add(8, info);
            info = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.14f };
            pageItemInfoDic.Add(9, info);
            info = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.15f };
            pageItemInfoDic.Add(10, info);
            info = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.15f };
            pageItemInfoDic.Add(11, info);
            info = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.16f };
            pageItemInfoDic.Add(12, info);
            info = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.17f };
            pageItemInfoDic.Add(13, info);
            info = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.18f };
            pageItemInfoDic.Add(14, info);
            info = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.19f };
            pageItemInfoDic.Add(15, info);
            // Keys 16 to 25 vary with no steady step. Key 25 ends at 0.25, which ties keys 1 and 2
            // for the largest delay in this set.
            info = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.17f };
            pageItemInfoDic.Add(16, info);
            info = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.18f };
            pageItemInfoDic.Add(17, info);
            info = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.21f };
            pageItemInfoDic.Add(18, info);
            info = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.23f };
            pageItemInfoDic.Add(19, info);
            info = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.2f };
            pageItemInfoDic.Add(20, info);
            info = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.14f };
            pageItemInfoDic.Add(21, info);
            info = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.21f };
            pageItemInfoDic.Add(22, info);
            info = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.21f };
            pageItemInfoDic.Add(23, info);
            info = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.2f };
            pageItemInfoDic.Add(24, info);
            info = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.25f };
            pageItemInfoDic.Add(25, info);
        }
    }
}
