/*
 * Builds the page-item layout for this step: the constructor fills pageItemInfoDic with four
 * entries keyed 0 to 3, each with the 缩放 show type and its own side and delay.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x76ee 
    {
        public class PageItemInfo_0x76ee
        {
            public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

            public PageItemInfo_0x76ee()
            {
                SetPageItemInfo();
            }

            /// <summary>
            /// Dictionary.Add throws on a duplicate key, so calling this again on an instance whose
            /// constructor already filled the dictionary fails at key 0.
            /// </summary>
            public void SetPageItemInfo()
            {
                PageItemInfo p = null;
                // Entry 0 sets no showDelay, so it keeps PageItemInfo's default.
                p = new PageItemInfo
                {
                    side = PageItemSide.左面,
                    showType = PageItemShowType.缩放
                };
                pageItemInfoDic.Add(0, p);
                p = new PageItemInfo
                {
                    side = PageItemSide.左面,
                    showType = PageItemShowType.缩放,
                    showDelay = 0.3f
                };
                pageItemInfoDic.Add(1, p);
                p = new PageItemInfo
                {
                    side = PageItemSide.中间,
                    showType = PageItemShowType.缩放,
                    showDelay = 0.35f
                };
                pageItemInfoDic.Add(2, p);
                p = new PageItemInfo
                {
                    side = PageItemSide.右面,
                    showType = PageItemShowType.缩放,
                    showDelay = 0.2f
                };
                pageItemInfoDic.Add(3, p);
            }
        }
    }
