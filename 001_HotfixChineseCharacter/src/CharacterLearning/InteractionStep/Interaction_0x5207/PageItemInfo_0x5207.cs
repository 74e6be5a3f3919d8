/*
 * Builds the page item configuration for the 0x5207 step. The constructor fills pageItemInfoDic
 * with nine entries, one for each listed value of Page_0x5207.传送带背景. Each entry is a new
 * PageItemInfo with side 左面 and show type 缩放, keyed by its enum value cast to int.
 */
using System.Collections.Generic;
using Hotfix.ChineseCharacter;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5207
{
    public class PageItemInfo_0x5207
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x5207()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo info = null;
            // A new object is created for each entry, so the entries stay independent even though
            // the same variable is reused.
            info = new PageItemInfo();
            info.side = PageItemSide.左面;
            info.showType = PageItemShowType.缩放;
            // Dictionary.Add throws on a repeated key, so the nine enum values must map to
            // distinct ints. Calling SetPageItemInfo a second time on the same instance throws at
            // the first Add.
            pageItemInfoDic.Add((int)Page_0x5207.传送带背景.绿框, info);

            info = new PageItemInfo();
            info.side = PageItemSide.左面;
            info.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add((int)Page_0x5207.传送带背景.粉红框, info);

            info = new PageItemInfo();
            info.side = PageItemSide.左面;
            info.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add((int)Page_0x5207.传送带背景.橙框, info);

            info = new PageItemInfo();
            info.side = PageItemSide.左面;
            info.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add((int)Page_0x5207.传送带背景.黄框, info);

            info = new PageItemInfo();
            info.side = PageItemSide.左面;
            info.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add((int)Page_0x5207.传送带背景.紫框, info);

            info = new PageItemInfo();
            info.side = PageItemSide.左面;
            info.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add((int)Page_0x5207.传送带背景.桃红框, info);

            info = new PageItemInfo();
            info.side = PageItemSide.左面;
            info.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add((int)Page_0x5207.传送带背景.橙框0, info);

            info = new PageItemInfo();
            info.side = PageItemSide.左面;
            info.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add((int)Page_0x5207.传送带背景.蓝框, info);

            info = new PageItemInfo();
            info.side = PageItemSide.左面;
            info.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add((int)Page_0x5207.传送带背景.橙框1, info);
        }
    }
}
