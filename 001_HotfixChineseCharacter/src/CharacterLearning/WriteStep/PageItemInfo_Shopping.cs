/*
 * Builds a fixed table of four page item display settings for the shopping write step, keyed 0 to
 * 3, all with side 中间 and show type 缩放. W_ShoppingBlock sends a fresh instance's table, together
 * with the widget's page items, in its page item configuration notification.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    //写一写页面顺序
    public class PageItemInfo_Shopping
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new ();
        public PageItemInfo_Shopping()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Delays for keys 0 to 3 are 0.1, 0.2, 0.15 and 0.1 seconds. The constructor already runs
        /// this, so a second call on the same instance throws on the duplicate key 0.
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
            pageItemInfoDic.Add(0, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f
            };
            pageItemInfoDic.Add(1, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f
            };
            pageItemInfoDic.Add(2, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f
            };
            pageItemInfoDic.Add(3, pageItemInfo);
        }
    }
}
