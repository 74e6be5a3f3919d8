/*
 * On construction, builds the display settings for the page's seven items, keyed 0 to 6 in the
 * order of the comments above each entry. Every item uses the same show type; key 1 uses a
 * different side from the rest, and only key 4 sets disappearDelay.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4ed6
{
    public class PageItemInfo_0x4ed6
    {
        /// <summary>
        /// Filled by the constructor. A second SetPageItemInfo call throws, because Dictionary.Add
        /// rejects the existing keys 0 to 6.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x4ed6()
        {
            SetPageItemInfo();
        }


        public void SetPageItemInfo()
        {
            // The variable is reused, but each entry gets a new PageItemInfo, so no two keys share
            // an instance.
            PageItemInfo itemInfo = null;
            //床
            itemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = .05f
            };
            pageItemInfoDic.Add(0, itemInfo);

            //床头柜
            itemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = .28f
            };
            pageItemInfoDic.Add(1, itemInfo);

            //衣柜
            itemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = .35f
            };
            pageItemInfoDic.Add(2, itemInfo);
            //箱子
            itemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = .35f
            };
            // Keys 2 and 3 hold identical settings, including the 0.35-second delay.
            pageItemInfoDic.Add(3, itemInfo);
            //洗衣篓
            itemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = .2f,
                disappearDelay = .1f
            };
            // This is the only entry with a disappearDelay; the others keep the field's initial
            // value.
            pageItemInfoDic.Add(4, itemInfo);
            //找男孩
            itemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = .25f
            };
            pageItemInfoDic.Add(5, itemInfo);
            //字特效对象池
            itemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = .38f
            };
            // The highest delay on the page (0.38 seconds); the delays across the entries range
            // from 0.05 to 0.38.
            pageItemInfoDic.Add(6, itemInfo);
        }

        
    }
    
    
}
