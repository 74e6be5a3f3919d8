/*
 * Builds the fixed table of seven page items (keys 0 to 6) for this step's book page.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c71 {
    public class PageItemInfo_0x5c71 {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        /// <summary>
        /// The constructor fills the table. Calling SetPageItemInfo again on the same instance
        /// makes Dictionary.Add throw an ArgumentException on key 0.
        /// </summary>
        public PageItemInfo_0x5c71() {
            SetPageItemInfo();
        }

        public void SetPageItemInfo() {
            PageItemInfo pageItemInfo = null;

            // All entries use the same show type and a 0.2 s disappear duration. Only key 1 has a
            // longer 0.3 s show delay; every other key uses 0.2 s.
            pageItemInfo = new PageItemInfo() {
                side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.2f, disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(0, pageItemInfo);

            pageItemInfo = new PageItemInfo() {
                side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.3f, disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(1, pageItemInfo);

            pageItemInfo = new PageItemInfo() {
                side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.2f, disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(2, pageItemInfo);

            // Keys 0–2 share one side value, 3–5 a second and 6 a third.
            pageItemInfo = new PageItemInfo() {
                side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.2f, disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(3, pageItemInfo);

            pageItemInfo = new PageItemInfo() {
                side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.2f, disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(4, pageItemInfo);

            pageItemInfo = new PageItemInfo() {
                side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.2f, disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(5, pageItemInfo);

            pageItemInfo = new PageItemInfo() {
                side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.2f, disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(6, pageItemInfo);
        }
    }
}
