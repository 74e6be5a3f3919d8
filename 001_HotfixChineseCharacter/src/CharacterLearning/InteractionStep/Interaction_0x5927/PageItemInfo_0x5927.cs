/*
 * Builds the show settings for the step's two page items, keyed 0 and 1, when constructed. Item 0
 * is on side 左面 and scales in after 0.2 s over 0.3 s. Item 1 has side 无 and scales in over 0.2 s
 * with the default delay.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5927
{
    public class PageItemInfo_0x5927
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x5927()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Dictionary.Add throws when a key is already present, so this can run only once per
        /// instance, and the constructor already calls it.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo temp = null;
            
            temp = new PageItemInfo()
                   {
                       side = PageItemSide.左面,
                       showType = PageItemShowType.缩放,
                       showDelay = 0.2f,
                       showDuration = 0.3f
                   };
            pageItemInfoDic.Add(0, temp);
            
            temp = new PageItemInfo()
                   {
                       side = PageItemSide.无,
                       showType = PageItemShowType.缩放,
                       showDuration = 0.2f,
                      
                   };
            pageItemInfoDic.Add(1, temp);
            


        }
    }
}
