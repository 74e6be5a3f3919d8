/*
 * Builds a table of four page-item display settings keyed 0 to 3, filled once in the constructor.
 * Every entry has no side, the 缩放 show type and a 0.3 s show delay.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e0b
{
    public class PageItemInfo_0x4e0b
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x4e0b()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo;
            pageItemInfo = new PageItemInfo {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };
            // A second call to the public SetPageItemInfo on the same instance would throw
            // ArgumentException here, because Dictionary.Add rejects a key that is already
            // present.
            pageItemInfoDic.Add(0, pageItemInfo);
            
            pageItemInfo = new PageItemInfo {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
                sizeRange = new Vector2(0,1)
            };
            pageItemInfoDic.Add(1, pageItemInfo);
            
            pageItemInfo = new PageItemInfo {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };
            pageItemInfoDic.Add(2, pageItemInfo);
            
            pageItemInfo = new PageItemInfo {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };
            pageItemInfoDic.Add(3, pageItemInfo);
        }
    }
}
