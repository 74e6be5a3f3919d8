/*
 * Builds a fixed table of eleven page item display settings, keyed 0 to 10, filled by the
 * constructor. Every entry uses the scale show type with its own start delay, between 0.1 and 0.63
 * seconds. Keys 7 to 10 have no side, and only keys 9 and 10 set a size range.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x624b
{
    public class PageItemInfo_0x624b
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        
        public PageItemInfo_0x624b()
        {
            SetPageItemInfo();
        }
        
        /// <summary>
        /// Dictionary.Add rejects existing keys, so calling this a second time on the same instance
        /// throws on key 0.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo info = null;

            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.1f };
            pageItemInfoDic.Add(0, info);
            info = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.2f };
            pageItemInfoDic.Add(1, info);
            info = new PageItemInfo { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.3f };
            pageItemInfoDic.Add(2, info);
            info = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.25f };
            pageItemInfoDic.Add(3, info);
            info = new PageItemInfo { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.38f };
            pageItemInfoDic.Add(4, info);
            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.5f };
            pageItemInfoDic.Add(5, info);
            info = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.33f };
            pageItemInfoDic.Add(6, info);
            info = new PageItemInfo { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = 0.5f };
            pageItemInfoDic.Add(7, info);
            info = new PageItemInfo { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = 0.55f };
            pageItemInfoDic.Add(8, info);
            // A size range of 0 to 1.36 is set only for keys 9 and 10; the other entries leave
            // sizeRange at its default.
            info = new PageItemInfo { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = 0.6f, sizeRange = new Vector2(0, 1.36f)};
            pageItemInfoDic.Add(9, info);
            info = new PageItemInfo { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = 0.63f, sizeRange = new Vector2(0, 1.36f)};
            pageItemInfoDic.Add(10, info);
        }
    }
}
