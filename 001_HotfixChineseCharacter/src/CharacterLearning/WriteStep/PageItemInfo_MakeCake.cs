/*
 * Holds a fixed layout for four page items keyed 0 to 3. It gives the side each item sits on,
 * shows each one by scaling, and sets its delay. The constructor fills the dictionary, so a new
 * instance is ready to use.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class PageItemInfo_MakeCake
    {
        #region 页面分布
        
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_MakeCake()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Dictionary.Add throws on keys already present, so calling this a second time on the same
        /// instance throws ArgumentException.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo = null;
            
            pageItemInfo = new PageItemInfo();
            pageItemInfo.side = PageItemSide.中间;
            pageItemInfo.showType = PageItemShowType.缩放;
            pageItemInfo.showDelay = 0f;
            pageItemInfoDic.Add(0, pageItemInfo);
            
            pageItemInfo = new PageItemInfo();
            pageItemInfo.side = PageItemSide.左面;
            pageItemInfo.showType = PageItemShowType.缩放;
            pageItemInfo.showDelay = 0.2f;
            pageItemInfoDic.Add(1, pageItemInfo);

            pageItemInfo = new PageItemInfo();
            pageItemInfo.side = PageItemSide.右面;
            pageItemInfo.showType = PageItemShowType.缩放;
            pageItemInfo.showDelay = 0.35f;
            pageItemInfoDic.Add(2, pageItemInfo);
            
            pageItemInfo = new PageItemInfo();
            pageItemInfo.side = PageItemSide.左面;
            pageItemInfo.showType = PageItemShowType.缩放;
            // Delays do not rise with the key: 0 is at 0 s, 3 at 0.15 s, 1 at 0.2 s and 2 at 0.35
            // s.
            pageItemInfo.showDelay = 0.15f;
            pageItemInfoDic.Add(3, pageItemInfo);
        }
        #endregion
    }
}
