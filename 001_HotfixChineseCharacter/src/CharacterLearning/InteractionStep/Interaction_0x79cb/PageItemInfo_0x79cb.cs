/*
 * Builds a fixed table of eight page items, keyed 0 through 7, each placed on the left side and
 * shown by scaling. The constructor fills the table, so every new instance carries the full set.
 * Calling SetPageItemInfo again on the same instance throws, because Dictionary.Add rejects keys
 * that are already present.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x79cb
{
    public class PageItemInfo_0x79cb
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        public PageItemInfo_0x79cb()
        {
            SetPageItemInfo();
        }
        
        public void SetPageItemInfo()
        {
            PageItemInfo info = null;
            // Each key gets its own new object, so changing one entry later does not affect the
            // others.
            info =  new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(0,info);
            info =  new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(1,info);
            info =  new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(2,info);
            info =  new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(3,info);
            info =  new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(4,info);
            info =  new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(5,info);
            info =  new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(6,info);
            info =  new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(7,info);
        }
    }
}
