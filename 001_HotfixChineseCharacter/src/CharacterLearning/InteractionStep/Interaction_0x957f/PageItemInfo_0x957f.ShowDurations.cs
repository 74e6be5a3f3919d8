/*
 * Builds a fixed table of 18 page item settings, keys 0 to 17, when the object is constructed.
 * Every entry uses the scale show type; keys 1 to 10 are on the left, 11 to 13 on the right, and 0
 * and 14 to 17 have no side, with show durations between 0.1 and 0.45.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x957f
{
    using System.Collections.Generic;

    public class PageItemInfo_0x957f
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x957f()
        {
            // The table is filled here, so calling SetPageItemInfo again on the same object
            // throws, because Dictionary.Add rejects the existing keys.
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            // One variable is reused, but each entry is a new object, so the table holds 18
            // distinct instances.
            PageItemInfo info = null;
            info = new PageItemInfo { side = PageItemSide.无, showType = PageItemShowType.缩放, showDuration = 0.1f };
            pageItemInfoDic.Add(0, info);
            // Left-side durations climb from 0.25 at key 1 to 0.35 at key 8, then drop to 0.32 and
            // 0.34 for keys 9 and 10.
            info = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDuration = 0.25f };
            pageItemInfoDic.Add(1, info);
            info = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDuration = 0.26f };
            pageItemInfoDic.Add(2, info);
            info = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDuration = 0.27f };
            pageItemInfoDic.Add(3, info);
            info = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDuration = 0.28f };
            pageItemInfoDic.Add(4, info);
            info = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDuration = 0.29f };
            pageItemInfoDic.Add(5, info);
            info = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDuration = 0.3f };
            pageItemInfoDic.Add(6, info);
            info = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDuration = 0.3f };
            pageItemInfoDic.Add(7, info);
            info = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDuration = 0.35f };
            pageItemInfoDic.Add(8, info);
            info = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDuration = 0.32f };
            pageItemInfoDic.Add(9, info);
            info = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDuration = 0.34f };
            pageItemInfoDic.Add(10, info);
            // The three right-side items take 0.4, 0.42 and 0.45.
            info = new PageItemInfo { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDuration = 0.4f };
            pageItemInfoDic.Add(11, info);
            info = new PageItemInfo { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDuration = 0.42f };
            pageItemInfoDic.Add(12, info);
            info = new PageItemInfo { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDuration = 0.45f };
            pageItemInfoDic.Add(13, info);
            // Keys 14 to 17 have no side, like key 0, with durations 0.4, 0.2, 0.3 and 0.4.
            info = new PageItemInfo { side = PageItemSide.无, showType = PageItemShowType.缩放, showDuration = 0.4f };
            pageItemInfoDic.Add(14, info);
            info = new PageItemInfo { side = PageItemSide.无, showType = PageItemShowType.缩放, showDuration = 0.2f };
            pageItemInfoDic.Add(15, info);
            info = new PageItemInfo { side = PageItemSide.无, showType = PageItemShowType.缩放, showDuration = 0.3f };
            pageItemInfoDic.Add(16, info);
            info = new PageItemInfo { side = PageItemSide.无, showType = PageItemShowType.缩放, showDuration = 0.4f };
            pageItemInfoDic.Add(17, info);
        }
    }
}
