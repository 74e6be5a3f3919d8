/*
 * Builds a table of four page-item display settings, keyed 0 to 3, when the object is constructed.
 * All four use the same show type, key 0 has a different side from the rest, and key 3 alone sets
 * a size range and a shorter delay.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e00
{
    public class PageItemInfo_0x4e00
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        public PageItemInfo_0x4e00()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// This method is public and adds fixed keys, so a second call on the same instance throws,
        /// because Dictionary.Add rejects a key that is already present.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo = null;

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f
            };
            pageItemInfoDic.Add(0, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f
            };
            pageItemInfoDic.Add(1, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f
            };
            pageItemInfoDic.Add(2, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f,
                sizeRange = new Vector2(0,2.2f),
            };
            pageItemInfoDic.Add(3, pageItemInfo);
        }
    }
}
