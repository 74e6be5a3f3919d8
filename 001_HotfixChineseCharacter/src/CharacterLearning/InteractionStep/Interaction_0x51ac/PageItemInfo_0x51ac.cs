/*
 * Builds a fixed table of show settings for the 0x51ac page items, keyed 0 to 10. Key 0 is the
 * centre snowball, which slides into place. Keys 1 to 10 are snowmen that scale in after their own
 * delays: five on the right (1, 2, 4, 5, 8) and five on the left (3, 6, 7, 9, 10). The constructor
 * fills the table once. Calling SetPageItemInfo again on the same instance throws
 * ArgumentException, because Dictionary.Add rejects keys that already exist.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51ac
{
    public class PageItemInfo_0x51ac
    {
        /// <summary>
        /// Filled by the constructor; every key from 0 to 10 is present exactly once.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x51ac()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            // One variable is reused: each entry is a new object, so each key keeps its own
            // settings.
            PageItemInfo itemInfo = null;
            //页面1
            //中心的雪球
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDuration = 0.15f,
                showTweenEase = Ease.Linear,
                disappearTweenEase = Ease.Linear,
                startPos = new Vector3(0.857f, -3.2f, -0.239f),
                endPos = new Vector3(0.857f, -2.937f, -0.239f),
            };
            // Only y changes between the two positions, from -3.2 to -2.937, so the snowball rises
            // 0.263 units over 0.15 s with linear easing.
            pageItemInfoDic.Add(0, itemInfo);

            //右边第一个雪人
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f,
            };
            // Snowman entries set only side, show type and delay; every other PageItemInfo field
            // keeps its default.
            pageItemInfoDic.Add(1, itemInfo);
            
            //右边第二个雪人
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
            };
            pageItemInfoDic.Add(2, itemInfo);
            
            //左边第一个雪人
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f,
                
            };
            pageItemInfoDic.Add(3, itemInfo);
            
            //右边第三个雪人
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
            };
            pageItemInfoDic.Add(4, itemInfo);
            
            //右边第四个雪人
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
            };
            pageItemInfoDic.Add(5, itemInfo);
            
            //左边第二个雪人
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f,
            };
            pageItemInfoDic.Add(6, itemInfo);
            
            //左边第三个雪人
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f,
            };
            pageItemInfoDic.Add(7, itemInfo);
            
            //右边第五个雪人
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f,
            };
            pageItemInfoDic.Add(8, itemInfo);
            
            //左边第四个雪人
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f,
            };
            pageItemInfoDic.Add(9, itemInfo);
            
            //左边第五个雪人
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.24f,
            };
            // This delay of 0.24 s is the one value that differs from the 0.15, 0.2 and 0.25 s
            // used by the other snowmen.
            pageItemInfoDic.Add(10, itemInfo);

        }
    }
}
