/*
 * Builds show settings for five page items keyed 0 to 4: keys 0 and 1 on the right side and 2 to 4
 * on the left, all shown by scaling with their own delays. The table is filled in the constructor,
 * so a new instance is ready to read.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5e03
{
    public class PageItemInfo_0x5e03
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x5e03()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo = null;

            //右面
            pageItemInfo = new PageItemInfo { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.1f };
            // Dictionary.Add throws on a repeated key, so calling SetPageItemInfo a second time on
            // the same instance stops at key 0.
            pageItemInfoDic.Add(0,pageItemInfo);
            
            pageItemInfo = new PageItemInfo { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.15f };
            pageItemInfoDic.Add(1,pageItemInfo);

            //左面
            pageItemInfo = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.28f };
            pageItemInfoDic.Add(2,pageItemInfo);
            
            pageItemInfo = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.2f };
            pageItemInfoDic.Add(3,pageItemInfo);
            
            pageItemInfo = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.3f };
            pageItemInfoDic.Add(4,pageItemInfo);
        }
    }
}
