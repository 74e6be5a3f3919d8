/*
 * Builds the show and hide settings for twelve page items, keyed 0 to 11, when the object is
 * constructed. Every entry uses the 缩放 show type and sets a side (中间, 右面 or 左面) and a show delay
 * between 0.1 and 0.3. Some entries also set a linear show or disappear ease, a 0.3 show duration
 * or a sizeRange, and fields left unset keep PageItemInfo's defaults. The constructor already
 * fills the dictionary, so calling SetPageItemInfo again on the same object makes Dictionary.Add
 * throw on key 0.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e86
{
    public class PageItemInfo_0x4e86
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x4e86()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            // One variable is reused: each entry is a new object assigned to p before it is added,
            // so the entries do not share state.
            PageItemInfo p = null;
            p = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.1f, disappearTweenEase = Ease.Linear };
            pageItemInfoDic.Add(0, p);

            p = new PageItemInfo() { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.15f };
            pageItemInfoDic.Add(1, p);

            p = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.15f, disappearTweenEase = Ease.Linear };
            pageItemInfoDic.Add(2, p);

            // sizeRange is set only for keys 3 (0 to 0.9) and 4 (0 to 1.2).
            p = new PageItemInfo() { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.2f, sizeRange = new Vector2(0f, 0.9f) };
            pageItemInfoDic.Add(3, p);

            // Keys 4, 5 and 6 share a 0.3 show duration with a linear show ease.
            p = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.22f, showDuration = 0.3f, showTweenEase = Ease.Linear, sizeRange = new Vector2(0f, 1.2f) };
            pageItemInfoDic.Add(4, p);

            p = new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.27f, showDuration = 0.3f, showTweenEase = Ease.Linear };
            pageItemInfoDic.Add(5, p);

            p = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.2f, showDuration = 0.3f, showTweenEase = Ease.Linear, disappearTweenEase = Ease.Linear };
            pageItemInfoDic.Add(6, p);

            p = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.3f };
            pageItemInfoDic.Add(7, p);

            p = new PageItemInfo() { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.23f };
            pageItemInfoDic.Add(8, p);

            p = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.18f };
            pageItemInfoDic.Add(9, p);

            p = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.2f };
            pageItemInfoDic.Add(10, p);

            p = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.3f };
            pageItemInfoDic.Add(11, p);
        }
    }
}
