/*
 * Lists display settings for five page items, keyed 0 to 4, which the constructor fills once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x542c
{
    public class PageItemInfo_0x542c
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        public PageItemInfo_0x542c()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so calling this again on the same instance
        /// fails at key 0.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo temp = null;
            temp = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(0, temp);

            // Items 1 and 2 share the same side and show type, and their delays of 0.1 and 0.2
            // seconds stagger them.
            temp = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f
            };
            pageItemInfoDic.Add(1, temp);
            temp = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f
            };
            pageItemInfoDic.Add(2, temp);

            temp = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(3, temp);

            // Item 4 appears by moving rather than scaling, rising along y from −4 to −2.88 with x
            // and z fixed.
            temp = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                startPos = new Vector3(0.857f, -4f, 1.5f),
                endPos = new Vector3(0.857f, -2.88f, 1.5f)
            };
            pageItemInfoDic.Add(4, temp);
        }
    }
}
