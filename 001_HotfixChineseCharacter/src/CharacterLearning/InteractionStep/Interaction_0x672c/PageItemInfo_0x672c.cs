/*
 * Builds a fixed table of display settings for five page items, which the constructor fills once
 * and callers read by key through pageItemInfoDic. Key 0 is the only entry with the 位移 show type,
 * a start and end position, a 0.3 s duration and linear eases. Keys 1 to 4 use 缩放 and set only
 * side and delay, so every other field keeps whatever a new PageItemInfo starts with.
 */
using System;
using System.Collections.Generic;
using ILRuntime.Redstone;
using static Hotfix.AppCore;
using Babybus.Evo.AssetToolkit;
using Babybus.Evo.Gestures;
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x672c
{
    public class PageItemInfo_0x672c
    {
        /// <summary>
        /// Holds keys 0 to 4 after construction; reading any other key throws KeyNotFoundException.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x672c()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Uses Dictionary.Add, so calling this again on the same instance throws ArgumentException
        /// at key 0 rather than refreshing the entries.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo = null;

            pageItemInfo = new PageItemInfo();
            pageItemInfo.side = PageItemSide.左面;
            pageItemInfo.showType = PageItemShowType.位移;
            pageItemInfo.showDelay = 0.1f;
            pageItemInfo.showDuration = 0.3f;
            pageItemInfo.showTweenEase = Ease.Linear;
            pageItemInfo.disappearTweenEase = Ease.Linear;
            pageItemInfo.startPos = new Vector3(3.445971f, -3.38f, -0.26f);
            pageItemInfo.endPos = new Vector3(3.447993f, -2.946033f, -0.2329982f);
            pageItemInfoDic.Add(0, pageItemInfo);

            pageItemInfo = new PageItemInfo();
            pageItemInfo.side = PageItemSide.左面;
            pageItemInfo.showType = PageItemShowType.缩放;
            pageItemInfo.showDelay = 0.2f;
            pageItemInfoDic.Add(1, pageItemInfo);

            pageItemInfo = new PageItemInfo();
            pageItemInfo.side = PageItemSide.左面;
            pageItemInfo.showType = PageItemShowType.缩放;
            pageItemInfo.showDelay = 0.13f;
            pageItemInfoDic.Add(2, pageItemInfo);

            pageItemInfo = new PageItemInfo();
            pageItemInfo.side = PageItemSide.左面;
            pageItemInfo.showType = PageItemShowType.缩放;
            pageItemInfo.showDelay = 0.15f;
            pageItemInfoDic.Add(3, pageItemInfo);

            pageItemInfo = new PageItemInfo();
            pageItemInfo.side = PageItemSide.左面;
            pageItemInfo.showType = PageItemShowType.缩放;
            pageItemInfo.showDelay = 0.17f;
            pageItemInfoDic.Add(4, pageItemInfo);

        }

    }

    
}
