/*
 * Builds a fixed table of three page item display settings, keyed 0 to 2, each with side 中间 and
 * show type 缩放, and with delays of 0.1, 0.15 and 0.25 seconds.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    //写一写页面顺序
   public class PageItemInfo_PlayGiftModify
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new ();
        public PageItemInfo_PlayGiftModify()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// The constructor already calls this. Because Dictionary.Add throws on a duplicate key,
        /// calling it again on the same instance throws at key 0.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo = null;
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f
            };
            pageItemInfoDic.Add(0,pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay =0.15f
            };
            pageItemInfoDic.Add(1,pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f
            };
            pageItemInfoDic.Add(2,pageItemInfo);
        }
    }
}
