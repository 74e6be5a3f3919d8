/*
 * Builds the page layout table for one interaction: four entries keyed 0 to 3, each with a side
 * and the 缩放 show type. Pages 0, 1 and 3 are on 左面 and page 2 is on 右面. The constructor fills the
 * table, so each new instance already holds all four entries.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7ea2
{
    public class PageItemInfo_0x7ea2
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x7ea2()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo = null;
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            // Dictionary.Add throws on a key that is already present, so a second SetPageItemInfo
            // call on the same instance throws ArgumentException instead of refreshing the
            // entries.
            pageItemInfoDic.Add(0, pageItemInfo);
            
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(1, pageItemInfo);
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(2,pageItemInfo);     
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(3, pageItemInfo);
        }
    }
}
