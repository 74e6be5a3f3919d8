/*
 * Holds the page layout table for this step, filled once by the constructor. It has four entries
 * keyed 0 to 3, and each gives a page side and a scale show type; three of them also set a show
 * delay.
 */
using System.Collections.Generic;
using System.Reflection.Emit;
using System.Timers;
using static Hotfix.AppCore;
using XPI;
using static XPI.Res;
using ILRuntime.Redstone;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5934
{
    public class PageItemInfo_0x5934
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        public PageItemInfo_0x5934()
        {
            SetPageItemInfo();
        }
        /// <summary>
        /// Calling this again throws, because Dictionary.Add rejects keys 0 to 3 once they are
        /// present.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo;

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.35f
            };
            pageItemInfoDic.Add(0,pageItemInfo);
            // Entry 1 sets no showDelay, so it keeps PageItemInfo's default.
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(1, pageItemInfo);
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };
            pageItemInfoDic.Add(2, pageItemInfo);
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f
            };
            pageItemInfoDic.Add(3, pageItemInfo);
        }
    }
}
