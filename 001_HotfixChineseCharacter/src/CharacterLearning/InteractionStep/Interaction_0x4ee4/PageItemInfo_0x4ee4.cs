/*
 * Fixed layout table for six page items, keys 0 to 5: every item uses the scaling show type, key 1
 * sits in the middle and the rest sit on the left. The table is filled once in the constructor.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4ee4
{
    public class PageItemInfo_0x4ee4
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        public PageItemInfo_0x4ee4()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so calling this again on the same instance
        /// throws ArgumentException.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo info = null;

            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(0, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(1, info);                   

            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(2, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(3, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(4, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(5, info);         
        }

      
    }
}
