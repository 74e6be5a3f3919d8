/*
 * Builds a fixed table of four PageItemInfo entries under keys 0 to 3, filled by the constructor
 * so it is ready as soon as the object exists. Key 0 uses side 中间 with showDelay 0.4, and keys 1
 * to 3 use 左面 with delays 0.1, 0.3 and 0.1; every entry uses 缩放.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9f99
{
    public class PageItemInfo_0x9f99
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x9f99()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo pif = null;
        
            pif = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.4f
            };
            // Dictionary.Add throws ArgumentException on an existing key, so calling
            // SetPageItemInfo a second time on the same instance throws here instead of
            // overwriting.
            pageItemInfoDic.Add(0,pif);

            pif = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f
            };
            pageItemInfoDic.Add(1,pif);

            pif = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };
            pageItemInfoDic.Add(2,pif);
            
            pif = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f
            };
            pageItemInfoDic.Add(3,pif);
        }
    }
}
