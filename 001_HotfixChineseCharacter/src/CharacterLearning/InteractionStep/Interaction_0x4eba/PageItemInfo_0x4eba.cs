/*
 * Holds the show settings for the thirteen page items of this step, keyed 0 to 12 and filled by
 * the constructor. Each entry gives a side, the scale show type and a delay in seconds. Every
 * entry uses the same show type, so only the side and the delay vary. Keys are the page numbers in
 * the comments minus one.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4eba
{
    public class PageItemInfo_0x4eba
    {
        /// <summary>
        /// Maps a zero-based page index to its settings; this is the dictionary another step's
        /// block passes in its configuration notification.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x4eba()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            // One variable is reused for every entry; each assignment creates a new object, so no
            // entries share an instance.
            PageItemInfo pageItemInfo = null;
            //第1页
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f,
            };
            // Dictionary.Add throws on a duplicate key, so calling SetPageItemInfo a second time
            // on the same instance fails at key 0.
            pageItemInfoDic.Add(0, pageItemInfo);
            //第2页
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.65f
            };
            // Delays do not rise with page order. For example, page 2 waits 0.65 s while page 3
            // waits 0.45 s.
            pageItemInfoDic.Add(1, pageItemInfo);
            //第3页
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.45f
            };
            pageItemInfoDic.Add(2, pageItemInfo);
            //第4页
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.55f
            };
            pageItemInfoDic.Add(3, pageItemInfo);
            //第5页
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.4f,
            };
            pageItemInfoDic.Add(4, pageItemInfo);
            //第6页
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.35f
            };
            pageItemInfoDic.Add(5, pageItemInfo);
            //第7页
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.78f
            };
            // The delays run from 0.1 s on key 0 up to 0.92 s on key 9.
            pageItemInfoDic.Add(6, pageItemInfo);
            //第8页
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
            };
            pageItemInfoDic.Add(7, pageItemInfo);
            //第9页
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.87f
            };
            pageItemInfoDic.Add(8, pageItemInfo);
            //第10页
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.92f
            };
            pageItemInfoDic.Add(9, pageItemInfo);
            //第11页
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.82f
            };
            pageItemInfoDic.Add(10, pageItemInfo);
            //第12页
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.9f
            };
            pageItemInfoDic.Add(11, pageItemInfo);
            //第13页
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.4f,
            };
            // Key 12 is the last entry, which gives thirteen entries in all.
            pageItemInfoDic.Add(12, pageItemInfo);
        }
    }
}
