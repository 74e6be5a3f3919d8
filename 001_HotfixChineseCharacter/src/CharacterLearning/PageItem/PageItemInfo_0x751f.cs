/*
 * Builds the page item layout table for this interaction. Key 0 is a centre item that slides up
 * after a short delay, and keys 1 to 7 are left-side items shown by scaling. The constructor fills
 * the dictionary once, so a new instance always holds these eight entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.PageItem
{
    public class PageItemInfo_0x751f
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x751f()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Uses Dictionary.Add, so a second call on the same instance throws ArgumentException at
        /// key 0.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo info = null;
            // The centre item moves only on y, from -3.8 to -2.916, which is 0.884 up, starting
            // 0.1 s after the page shows.
            info = new PageItemInfo()
            {
                side     = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0.1F,
                startPos = new Vector3(0.382042F, -3.8F, -1.263869F),
                endPos   = new Vector3(0.382042F, -2.916F, -1.263869F),
            };
            pageItemInfoDic.Add(0, info);

            // Left items set only side and show type; every other field keeps the default from the
            // PageItemInfo initialiser.
            info = new PageItemInfo()
            {
                side     = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(1, info);

            info = new PageItemInfo()
            {
                side     = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(2, info);
            
            info = new PageItemInfo()
            {
                side     = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(3, info);
            
            info = new PageItemInfo()
            {
                side     = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(4, info);
            
            info = new PageItemInfo()
            {
                side     = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(5, info);
            
            info = new PageItemInfo()
            {
                side     = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(6, info);
            
            info = new PageItemInfo()
            {
                side     = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(7, info);
        }
    }
}
