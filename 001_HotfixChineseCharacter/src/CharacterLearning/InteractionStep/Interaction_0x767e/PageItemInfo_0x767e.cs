/*
 * Builds the page item layout for this step: five entries keyed 0 to 4, each shown with
 * PageItemShowType.缩放 and disappearing in 0.2 s. The sides run 右面, 左面, 右面, 左面, 中间. The constructor
 * fills the dictionary, so every new instance is complete at once.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x767e
{
    public class PageItemInfo_0x767e
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        /// <summary>
        /// Calling SetPageItemInfo again on the same instance would make Dictionary.Add throw on
        /// the existing keys.
        /// </summary>
        public PageItemInfo_0x767e() => SetPageItemInfo();

        public void SetPageItemInfo()
        {
            PageItemInfo _pageItemInfo = null;

            _pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                disappearDuration = 0.2f,
            };
            pageItemInfoDic.Add(0, _pageItemInfo);

            _pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                disappearDuration = 0.2f,
            };
            pageItemInfoDic.Add(1, _pageItemInfo);

            _pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                disappearDuration = 0.2f,
            };
            pageItemInfoDic.Add(2, _pageItemInfo);

            _pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                disappearDuration = 0.2f,
            };
            pageItemInfoDic.Add(3, _pageItemInfo);

            _pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                disappearDuration = 0.2f,
            };
            pageItemInfoDic.Add(4, _pageItemInfo);
        }
    }
}
