/*
 * Holds a fixed table of six page item settings with keys 0 to 5, filled once by the constructor.
 * Each entry gives a side, the scale-in show type and a show delay between 0.05 and 0.25 s.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class PageItemInfo_Embroider
    {
        #region fields

        /// <summary>
        /// Filled by the constructor; readers look up entries by integer key.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        #endregion

        public PageItemInfo_Embroider()
        {
            SetPageItemInfo();
        }


        #region setMethod

        /// <summary>
        /// Uses Dictionary.Add, so calling this again on the same object throws on the duplicate
        /// key 0.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo info = null;

            info = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f
            };
            pageItemInfoDic.Add(0, info);


            info = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f
            };
            pageItemInfoDic.Add(1, info);


            info = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f
            };
            pageItemInfoDic.Add(2, info);


            info = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f
            };
            pageItemInfoDic.Add(3, info);

            // Key 4 is the only left-side entry; keys 1 and 2 use the right side and keys 0, 3 and
            // 5 the middle.
            info = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f
            };
            pageItemInfoDic.Add(4, info);

            info = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.05f
            };
            pageItemInfoDic.Add(5, info);
        }

        #endregion
    }
}
