/*
 * Builds show settings for five page items, keyed 0 to 4, in the constructor. Every entry is
 * centered and shown by scaling, and the entries differ only in their delay.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class PageItemInfo_AssamblyToy
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        public PageItemInfo_AssamblyToy()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Uses Dictionary.Add, so a second call on the same instance throws ArgumentException on
        /// the duplicate key 0.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo info = null;

            // 0
            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f,
            };
            // Delays by key are 0.1, 0.1, 0.25, 0.15 and 0.2 seconds.
            pageItemInfoDic.Add(0, info);

            // 1
            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f,
            };
            pageItemInfoDic.Add(1, info);

            // 2
            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f,
            };
            pageItemInfoDic.Add(2, info);

            // 3
            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f,
            };
            pageItemInfoDic.Add(3, info);

            // 4
            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
            };
            pageItemInfoDic.Add(4, info);
        }

    }
}
