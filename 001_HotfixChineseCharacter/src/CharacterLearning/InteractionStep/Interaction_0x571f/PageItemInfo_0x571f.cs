/*
 * Builds a fixed table of five page-item animation settings keyed 0 to 4. The table is filled
 * once, when the object is constructed. All entries share one show type and differ only in side
 * and show delay. Only entry 0 also sets a size range, from 0 to 0.85.
 */
using Babybus.Evo.Product;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x571f
{

    public class PageItemInfo_0x571f {

        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x571f()
        {
            // The table is complete as soon as the constructor returns. Calling SetPageItemInfo a
            // second time would throw, because Dictionary.Add rejects keys that already exist.
            SetPageItemInfo();
        }

        /// <summary>
        /// pageitem 动画信息，主要针对目前这个岛的特殊对象实体
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo temp = null;

            temp = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                sizeRange = new Vector2(0.0f, 0.85f)
            };
            pageItemInfoDic.Add(0, temp);

            temp = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.12f
            };
            pageItemInfoDic.Add(1, temp);


            temp = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay= 0.15f
            };
            pageItemInfoDic.Add(2, temp);


            temp = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.17f
            };
            pageItemInfoDic.Add(3, temp);

            temp = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.18f
            };
            pageItemInfoDic.Add(4, temp);
        }

    }


}
