/*
 * Supplies page-item layout settings for the 0x51e1 step. The constructor fills pageItemInfoDic
 * with keys 0 to 4, each a separate PageItemInfo with the same side and show type.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51e1
{
    public class PageItemInfo_0x51e1
    {

        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x51e1()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo = null;
            // Each key gets its own PageItemInfo object, so changing one entry later leaves the
            // others unchanged.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            // Dictionary.Add throws ArgumentException on an existing key, so calling
            // SetPageItemInfo a second time on the same instance throws at key 0.
            pageItemInfoDic.Add(0, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(1, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(2, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(3, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(4, pageItemInfo);
        }
    }
}
