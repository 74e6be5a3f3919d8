/*
 * Builds a fixed lookup of eight PageItemInfo entries keyed 0 to 7, filled once when the object is
 * constructed. Keys 0 to 3 get side 无 with a showDelay of 0.2, keys 4 to 7 get side 左面 with 0.1,
 * and every entry uses showType 缩放; callers read the table through pageItemInfoDic.
 */
using System.Collections.Generic;
using Babybus.Evo;
using Babybus.Evo.Gestures;
using Babybus.Evo.SubAppSys;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using ILRuntime.Redstone;
using UnityEngine;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8bfb
{
    public class PageItemInfo_0x8bfb
    {
        /// <summary>
        /// Keyed by item index; each value is its own PageItemInfo instance, so changing one entry
        /// leaves the others untouched.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x8bfb()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Uses Dictionary.Add, so a second call on the same instance throws ArgumentException on
        /// key 0 instead of overwriting; the constructor already fills the table, so any later call
        /// needs the dictionary cleared first.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo = null;
            pageItemInfo = new PageItemInfo() { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = 0.2f };
            pageItemInfoDic.Add(0, pageItemInfo);

            pageItemInfo = new PageItemInfo() { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = 0.2f };
            pageItemInfoDic.Add(1, pageItemInfo);

            pageItemInfo = new PageItemInfo() { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = 0.2f };
            pageItemInfoDic.Add(2, pageItemInfo);

            pageItemInfo = new PageItemInfo() { side = PageItemSide.无, showType = PageItemShowType.缩放, showDelay = 0.2f };
            pageItemInfoDic.Add(3, pageItemInfo);

            // From key 4 on, the side switches to 左面 and the delay halves to 0.1.
            pageItemInfo = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.1f }; 
            pageItemInfoDic.Add(4, pageItemInfo);

            pageItemInfo = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.1f };
            pageItemInfoDic.Add(5, pageItemInfo);

            pageItemInfo = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.1f };
            pageItemInfoDic.Add(6, pageItemInfo);

            pageItemInfo = new PageItemInfo() { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.1f };
            pageItemInfoDic.Add(7, pageItemInfo);
        }
    }
}
