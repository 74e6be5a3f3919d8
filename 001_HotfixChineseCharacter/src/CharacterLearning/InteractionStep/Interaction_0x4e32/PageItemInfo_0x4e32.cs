/*
 * Builds a table of four page-item display settings keyed 0 to 3, filled once when the object is
 * constructed.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e32
{
    public class PageItemInfo_0x4e32 
    {
        /// <summary>
        /// SetPageItemInfo is public and uses Add, so a second call on the same instance throws an
        /// ArgumentException on key 0.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x4e32()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// 设置装饰元素的初始化信息
        /// </summary>
        /// 顺序很重要，索引和Hierarchy层级中从上往下的PageItem对应
        public void SetPageItemInfo()
        {
            PageItemInfo folder = null;

            // All four entries share the same side, show type and 0.2 delay. A new object per key
            // means editing one entry leaves the others unchanged.
            folder = new PageItemInfo() { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = 0.2f };
            pageItemInfoDic.Add(0, folder);
            folder = new PageItemInfo() { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = 0.2f };
            pageItemInfoDic.Add(1, folder);
            folder = new PageItemInfo() { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = 0.2f };
            pageItemInfoDic.Add(2, folder);
            folder = new PageItemInfo() { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = 0.2f };
            pageItemInfoDic.Add(3, folder);
        }
    }
}
