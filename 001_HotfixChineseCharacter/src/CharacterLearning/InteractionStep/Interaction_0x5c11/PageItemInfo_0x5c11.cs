/*
 * Builds the display table for 17 page items of the 0x5c11 interaction, keyed 0 through 16. Every
 * entry has the same settings: side 无, shown by the 缩放 type, with a showDelay of 0.3. The table is
 * filled in the constructor, so a new instance is complete as soon as it exists.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c11
{
    public class PageItemInfo_0x5c11
    {
        /// <summary>
        /// The key is the page item index, with one PageItemInfo per key. Each is a separate
        /// object, so changing one entry does not affect the others.
        /// </summary>
        public Dictionary<int,PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x5c11()
        {
            // Filling here means callers never see a partly built table.
            SetPageItemInfo();
        }

        /// <summary>
        /// Adds keys 0 to 16 in order. Dictionary.Add throws ArgumentException on a duplicate key,
        /// so a second call on the same instance throws at key 0 and leaves the table as it was.
        /// </summary>
        public void SetPageItemInfo()
        {
            // Reused for each entry; every block below replaces it with a new object before adding
            // it.
            PageItemInfo tempPageItemInfo = null;
            
            tempPageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };
            // Entry for index 0. The blocks that follow repeat the same values, so an index whose
            // display should differ is edited in its own block.
            pageItemInfoDic.Add(0, tempPageItemInfo);
            
            tempPageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };
            pageItemInfoDic.Add(1, tempPageItemInfo);
            
            tempPageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };
            pageItemInfoDic.Add(2, tempPageItemInfo);
            
            tempPageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };
            pageItemInfoDic.Add(3, tempPageItemInfo);
            
            tempPageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };
            pageItemInfoDic.Add(4, tempPageItemInfo);
            
            tempPageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };
            pageItemInfoDic.Add(5, tempPageItemInfo);
            
            tempPageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };
            pageItemInfoDic.Add(6, tempPageItemInfo);
            
            tempPageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };
            pageItemInfoDic.Add(7, tempPageItemInfo);
            
            tempPageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };
            pageItemInfoDic.Add(8, tempPageItemInfo);
            
            tempPageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };
            pageItemInfoDic.Add(9, tempPageItemInfo);
            
            tempPageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };
            pageItemInfoDic.Add(10, tempPageItemInfo);
            
            tempPageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };
            pageItemInfoDic.Add(11, tempPageItemInfo);
            
            tempPageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };
            pageItemInfoDic.Add(12, tempPageItemInfo);
            
            tempPageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };
            pageItemInfoDic.Add(13, tempPageItemInfo);
            
            tempPageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };
            pageItemInfoDic.Add(14, tempPageItemInfo);
            
            tempPageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };
            pageItemInfoDic.Add(15, tempPageItemInfo);
            // Index 16 is the last key, so the table holds 17 entries.
            tempPageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };
            pageItemInfoDic.Add(16, tempPageItemInfo);
        }   
    }
}
