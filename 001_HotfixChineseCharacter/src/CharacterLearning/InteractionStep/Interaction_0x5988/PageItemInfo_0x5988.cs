/*
 * Fills a dictionary with seven page item entries, keyed 0 to 6, and the constructor fills it.
 * Every entry is a new PageItemInfo with side 左面 and show type 缩放, so the entries share no
 * instance. Calling SetPageItemInfo again on the same object throws, because Dictionary.Add
 * rejects keys that already exist.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5988
{
    public class PageItemInfo_0x5988
    {
        //存储书页PageItem信息
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        public PageItemInfo_0x5988()
        {
            SetPageItemInfo();
        }
        /// <summary>
        /// 设置书页PageItem信息
        /// </summary>
        public void SetPageItemInfo()
        {
            // info is reassigned before each Add, so every key gets its own object and not a
            // shared reference.
            PageItemInfo info = null;

            info = new PageItemInfo();
            info.side = PageItemSide.左面;
            info.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add(0, info);

            info = new PageItemInfo();
            info.side = PageItemSide.左面;
            info.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add(1, info);
            info = new PageItemInfo();
            info.side = PageItemSide.左面;
            info.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add(2, info);

            info = new PageItemInfo();
            info.side = PageItemSide.左面;
            info.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add(3, info);
            info = new PageItemInfo();
            info.side = PageItemSide.左面;
            info.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add(4, info);

            info = new PageItemInfo();
            info.side = PageItemSide.左面;
            info.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add(5, info);

            info = new PageItemInfo();
            info.side = PageItemSide.左面;
            info.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add(6, info);
        }
    }
}
