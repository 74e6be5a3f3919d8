/*
 * Builds the page-item table for this step. The constructor fills pageItemInfoDic with keys 0, 1
 * and 2, each a new PageItemInfo with side 左面 and show type 缩放. The keys are positions on the
 * card.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5f13
{
    /// <summary>
    /// 故事书是否使用是要由对应识字互动步骤的PageItemInfo_#字数#来操作的
    /// </summary>
    public class PageItemInfo_0x5f13
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new();

        public PageItemInfo_0x5f13()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            // 数字对应逐卡中的位置
            PageItemInfo info = null;
            info = new() { side = PageItemSide.左面, showType = PageItemShowType.缩放 };
            // Dictionary.Add throws on a duplicate key, so calling SetPageItemInfo a second time
            // on the same instance throws at key 0.
            pageItemInfoDic.Add(0, info);
            info = new() { side = PageItemSide.左面, showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(1, info);
            info = new() { side = PageItemSide.左面, showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(2, info);
        }
    }
}
