/*
 * Builds a fixed table of six page-item display settings keyed 0 to 5, filled once by the
 * constructor. Every entry sits on the 左面 side and uses the 缩放 show type; only the show delay
 * differs. The delays do not rise with the key: key 2 waits 0.25 but key 3 only 0.2.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class PageItemInfo_MagicLiquid
    {
        /// <summary>
        /// Keys are page-item indices; the dictionary is created inline so the constructor can fill
        /// it straight away.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_MagicLiquid()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Uses Dictionary.Add, so calling this again on the same instance throws on the duplicate
        /// key 0.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo info = null;

            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f
            };

            pageItemInfoDic.Add(0, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f
            };
            pageItemInfoDic.Add(1, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f
            };
            pageItemInfoDic.Add(2, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f
            };
            pageItemInfoDic.Add(3, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.22f
            };
            pageItemInfoDic.Add(4, info);


            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.26f
            };
            pageItemInfoDic.Add(5, info);
        }


    }
}
