/*
 * Builds the page item layout table for interaction 0x53cd. The constructor calls SetPageItemInfo,
 * which adds five entries keyed 0 to 4. Each entry is a separate PageItemInfo object, and all five
 * use the same side and show type. Calling SetPageItemInfo again on the same instance throws,
 * because Dictionary.Add rejects keys that are already present.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53cd
{
    public class PageItemInfo_0x53cd
    {

        #region PageItemInfo_0x53cd 页面元素系统配置类，新增了一种可配置出现位置类型时需要到这里配置它对应的所有类型
        
        /// <summary>
        /// Filled once when the object is built; keys are 0 to 4 in order.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        public PageItemInfo_0x53cd()
        {
            SetPageItemInfo();
        }
        /// <summary>
        /// 互动步骤中页面元素的配置显示及动画等方式填此方法中
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo1 = null;
            pageItemInfo1 = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            // Add, not the indexer, so a repeated key raises an exception instead of replacing the
            // entry.
            pageItemInfoDic.Add(0, pageItemInfo1);


            PageItemInfo pageItemInfo2 = null;
            pageItemInfo2 = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(1, pageItemInfo2);

            PageItemInfo pageItemInfo3 = null;
            pageItemInfo3 = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(2, pageItemInfo3);

            PageItemInfo pageItemInfo4 = null;
            pageItemInfo4 = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(3, pageItemInfo4);

            PageItemInfo pageItemInfo5 = null;
            pageItemInfo5 = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            // The last entry uses key 4, so the table holds five items in all.
            pageItemInfoDic.Add(4, pageItemInfo5);
        }

        #endregion


    }
}
