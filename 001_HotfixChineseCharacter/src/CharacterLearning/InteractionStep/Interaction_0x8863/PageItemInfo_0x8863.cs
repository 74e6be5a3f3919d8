/*
 * Holds display settings for five page items, keyed 0 to 4, each giving the side it appears on, a
 * scale show type and a show delay in seconds. The constructor fills the dictionary, and readers
 * look entries up by index.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8863
{
    public class PageItemInfo_0x8863
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        public PageItemInfo_0x8863()
        {
            SetPageItemInfo();
        }
        /// <summary>
        /// Dictionary.Add throws on a repeated key, so calling this again on the same instance
        /// throws.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo data = null;
            data = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f,
            };
            pageItemInfoDic.Add(0, data);
            data = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f,
            };
            pageItemInfoDic.Add(1, data);
            data = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.28f,
            };
            pageItemInfoDic.Add(2, data);
            data = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
            };
            pageItemInfoDic.Add(3, data);
            data = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(4, data);

        }
    }
}
