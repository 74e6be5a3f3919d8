/*
 * Builds a fixed table of seven page-item display settings keyed 0 to 6. Each entry gives a side,
 * the 缩放 show type and a show delay from 0.08 to 0.25.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class PageItemInfo_Painting
    {
        /// <summary>
        /// Only side and delay differ between entries; keys 4 and 5 hold identical settings.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_Painting()
        {
            this.SetPageItemInfo();
        }

        /// <summary>
        /// Run by the constructor; a second call throws, because Dictionary.Add rejects the keys
        /// already present.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo = null;

            pageItemInfo = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.15f };
            this.pageItemInfoDic.Add(0, pageItemInfo);

            pageItemInfo = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.1f };
            this.pageItemInfoDic.Add(1, pageItemInfo);
            
            pageItemInfo = new PageItemInfo { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.25f };
            this.pageItemInfoDic.Add(2, pageItemInfo);
            
            pageItemInfo = new PageItemInfo { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.2f };
            this.pageItemInfoDic.Add(3, pageItemInfo);
            
            pageItemInfo = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.25f };
            this.pageItemInfoDic.Add(4, pageItemInfo);

            pageItemInfo = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.25f };
            this.pageItemInfoDic.Add(5, pageItemInfo);
            
            pageItemInfo = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.08f };
            this.pageItemInfoDic.Add(6, pageItemInfo);
        }
    }
}
