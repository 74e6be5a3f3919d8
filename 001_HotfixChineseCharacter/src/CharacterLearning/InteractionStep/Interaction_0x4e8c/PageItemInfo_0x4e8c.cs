/*
 * Builds display settings for fourteen page items, keyed 0 to 13, when the object is constructed.
 * Every entry is a separate PageItemInfo with side 左面 and showType 缩放. All the items therefore
 * share the same side and show style while remaining independent objects.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e8c
{
    using System.Collections.Generic;

    public class PageItemInfo_0x4e8c
    {
        /// <summary>
        /// Keys run from 0 to 13 with no gaps, one entry per key.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        
        public PageItemInfo_0x4e8c()
        {
            // Called once here. Dictionary.Add throws ArgumentException on an existing key, so a
            // second call to SetPageItemInfo on the same instance fails at key 0 after the table
            // is already full.
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            // One variable is reused for every entry, but a new object is created before each Add.
            // No two keys share an instance, so changing one entry leaves the others untouched.
            PageItemInfo pageItemInfo = null;
            pageItemInfo = new PageItemInfo() {side = PageItemSide.左面, showType = PageItemShowType.缩放};
            pageItemInfoDic.Add(0,pageItemInfo);
            pageItemInfo = new PageItemInfo() {side = PageItemSide.左面, showType = PageItemShowType.缩放};
            pageItemInfoDic.Add(1,pageItemInfo);
            pageItemInfo = new PageItemInfo() {side = PageItemSide.左面, showType = PageItemShowType.缩放};
            pageItemInfoDic.Add(2,pageItemInfo);
            pageItemInfo = new PageItemInfo() {side = PageItemSide.左面, showType = PageItemShowType.缩放};
            pageItemInfoDic.Add(3,pageItemInfo);
            pageItemInfo = new PageItemInfo() {side = PageItemSide.左面, showType = PageItemShowType.缩放};
            pageItemInfoDic.Add(4,pageItemInfo);
            pageItemInfo = new PageItemInfo() {side = PageItemSide.左面, showType = PageItemShowType.缩放};
            pageItemInfoDic.Add(5,pageItemInfo);
            pageItemInfo = new PageItemInfo() {side = PageItemSide.左面, showType = PageItemShowType.缩放};
            pageItemInfoDic.Add(6,pageItemInfo);
            pageItemInfo = new PageItemInfo() {side = PageItemSide.左面, showType = PageItemShowType.缩放};
            pageItemInfoDic.Add(7,pageItemInfo);
            pageItemInfo = new PageItemInfo() {side = PageItemSide.左面, showType = PageItemShowType.缩放};
            pageItemInfoDic.Add(8,pageItemInfo);
            pageItemInfo = new PageItemInfo() {side = PageItemSide.左面, showType = PageItemShowType.缩放};
            pageItemInfoDic.Add(9,pageItemInfo);
            pageItemInfo = new PageItemInfo() {side = PageItemSide.左面, showType = PageItemShowType.缩放};
            pageItemInfoDic.Add(10,pageItemInfo);
            pageItemInfo = new PageItemInfo() {side = PageItemSide.左面, showType = PageItemShowType.缩放};
            pageItemInfoDic.Add(11,pageItemInfo);
            pageItemInfo = new PageItemInfo() {side = PageItemSide.左面, showType = PageItemShowType.缩放};
            pageItemInfoDic.Add(12,pageItemInfo);
            pageItemInfo = new PageItemInfo() {side = PageItemSide.左面, showType = PageItemShowType.缩放};
            pageItemInfoDic.Add(13,pageItemInfo);
        }
    }
}
