/*
 * Builds a fixed table of nine page-item display settings, keyed 0 through 8, and the constructor
 * fills it once. Every entry uses side PageItemSide.无, show type PageItemShowType.缩放 and a 0.3
 * second show delay. Key 1 is the only entry that also sets a sizeRange.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e03
{
    public class PageItemInfo_0x4e03
    {
        /// <summary>
        /// The constructor fills this table. Callers look up an entry by its integer key, and any
        /// key outside 0 to 8 is absent.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        
        public PageItemInfo_0x4e03()
        {
            SetPageItemInfo();
        }
        //只有一面，显示效果为缩放
        public void SetPageItemInfo()
        {
            // Each block reuses this one variable but assigns a new instance to it, so every key
            // holds its own object. Dictionary.Add throws when a key already exists, so calling
            // this method a second time on the same instance fails at key 0.
            PageItemInfo pageItemInfo = null;
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(0, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
                sizeRange = new Vector2(0,1.1f),
            };
            // Key 1 gets sizeRange (0, 1.1). The other keys leave that field at whatever
            // PageItemInfo starts it with.
            pageItemInfoDic.Add(1, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(2, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(3, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(4, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(5, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(6, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(7, pageItemInfo);
            
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(8, pageItemInfo);
        }
    }
}
