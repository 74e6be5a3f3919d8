/*
 * Builds display settings for three page items keyed 0 to 2: centre, right and left. All three
 * scale in, with the two side items delayed 0.15 s. The constructor fills the dictionary, so each
 * instance is ready at once. A second SetPageItemInfo call on the same instance makes
 * Dictionary.Add throw on the repeated keys.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5915
{
    public class PageItemInfo_0x5915
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        
        public PageItemInfo_0x5915()
        {
            SetPageItemInfo();
        }
        
        /// <summary>
        /// 设置地图页面上页面物品的设置信息
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo info = null;

            info          = new PageItemInfo();
            info.side     = PageItemSide.中间;
            info.showType = PageItemShowType.缩放;
            pageItemInfoDic.Add(0, info);

            info          = new PageItemInfo();
            info.side     = PageItemSide.右面;
            info.showType = PageItemShowType.缩放;
            info.showDelay  = 0.15f;
            pageItemInfoDic.Add(1, info);

            info          = new PageItemInfo();
            info.side     = PageItemSide.左面;
            info.showType = PageItemShowType.缩放;
            info.showDelay  = 0.15f;
            pageItemInfoDic.Add(2, info);


        }

    }
}
