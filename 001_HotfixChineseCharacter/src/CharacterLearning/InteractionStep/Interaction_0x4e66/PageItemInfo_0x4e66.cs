/*
 * Builds the display settings for this interaction's items as a table keyed 0 to 6, and fills it
 * once when the object is constructed. Every entry uses the scaling show type, no side and a 0.2
 * disappear duration. The entries differ only in showDelay, and key 6 also carries a size range.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e66
{
    public class PageItemInfo_0x4e66
    {
        /// <summary>
        /// Holds the seven entries added by SetPageItemInfo, keyed by the item numbers 0 through 6.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x4e66()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Uses Dictionary.Add, so it may run only once per instance: the constructor already calls
        /// it, and a second call throws on the first duplicate key, 0.
        /// </summary>
        public void SetPageItemInfo()
        {
            // 架子
            PageItemInfo info = null;
            info = new PageItemInfo() { side = PageItemSide.无, showType = PageItemShowType.缩放, disappearDuration = 0.2f };
            pageItemInfoDic.Add(0, info);

            //箱子
            info = new PageItemInfo() { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = .4f, disappearDuration = 0.2f };
            pageItemInfoDic.Add(1, info);

            //正确卡片
            info = new PageItemInfo() { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = .6f, disappearDuration = 0.2f };
            pageItemInfoDic.Add(2, info);

            // 背景
            info = new PageItemInfo() { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = .2f, disappearDuration = 0.2f };
            pageItemInfoDic.Add(3, info);
            
            // 蜜蜂
            info = new PageItemInfo() { side = PageItemSide.无, showType = PageItemShowType.缩放,disappearDuration = 0.2f };
            pageItemInfoDic.Add(4, info);
            
            // 书本
            info = new PageItemInfo() { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = 0.2f, disappearDuration = 0.2f };
            pageItemInfoDic.Add(5, info);

            //文字
            info = new PageItemInfo() { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = .2f, disappearDuration = 0.2f ,sizeRange = new Vector2(0,1.2f) };
            pageItemInfoDic.Add(6, info);

        }
    }
}
