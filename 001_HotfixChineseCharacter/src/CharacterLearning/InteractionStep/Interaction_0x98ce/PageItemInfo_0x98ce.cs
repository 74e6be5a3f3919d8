/*
 * Builds a fixed table of five page item settings keyed 0 to 4. All are shown by scaling, with
 * sides right, left, left, right, left in key order. The constructor fills the table once.
 */
using System.Collections.Generic;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x98ce
{
    public class PageItemInfo_0x98ce
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x98ce()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on an existing key. Calling this again on the
        /// same instance therefore fails at key 0 instead of refreshing the table.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo tempPageItemInfo = null;
            tempPageItemInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(0, tempPageItemInfo);

            tempPageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(1, tempPageItemInfo);


            tempPageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(2, tempPageItemInfo);


            tempPageItemInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(3, tempPageItemInfo);


            tempPageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(4, tempPageItemInfo);
        }

    }
}
