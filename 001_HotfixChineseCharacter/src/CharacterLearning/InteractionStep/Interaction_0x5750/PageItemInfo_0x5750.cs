/*
 * Builds the show and hide settings for six page items, keyed 0 to 5, when constructed. The block
 * passes this table along when the page items are configured.
 */
using System;
using System.Collections.Generic;
using static Hotfix.AppCore;
using UnityEngine;
using DG.Tweening;
using XPI;
using Hotfix.ChineseCharacter;
using ILRuntime.Redstone;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5750
{
    /// <summary>
    /// 页面元素配置信息
    /// </summary>
    public class PageItemInfo_0x5750
    {
        /// <summary>
        /// The constructor fills this, so the table is complete once the object exists.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        public PageItemInfo_0x5750()
        {
            SetPageItemInfo();
        }
        /// <summary>
        /// Dictionary.Add throws on an existing key, so calling this again on the same instance
        /// fails.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo info = null;

            // Keys 0 and 1 are centred and scaled, with no show delay set.
            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(0, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(1, info);


            // Keys 2 to 5 use side 无 and a 0.1 s show delay. All six entries disappear over 0.2 s.
            info = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(2, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(3, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(4, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f,
                disappearDuration = 0.2f
            };
            pageItemInfoDic.Add(5, info);
        }
    }
}
