/*
 * The constructor builds a fixed table of five page items keyed 0 to 4. Each item gives its page
 * side, the 缩放 show type and a show delay. Keys 0 and 1 use 右面, and keys 2 to 4 use 左面.
 */
using DG.Tweening;
using DG.Tweening.Core;
using System.Collections.Generic;
using DG.Tweening.Plugins.Options;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Babybus.Evo.RemoteControl;
using App.Main;
using Babybus.CodingTools;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51e0
{
    public class PageItemInfo_0x51e0
    {
        /// <summary>
        /// 页面物件信息的字典
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary< int, PageItemInfo>();

        public PageItemInfo_0x51e0()
        {
            // Calling SetPageItemInfo again on the same instance throws, because Dictionary.Add
            // rejects keys that already exist.
            SetPageItemInfo();
        }

        /// <summary>
        /// 设置页面物品信息
        /// </summary>
        public void SetPageItemInfo()
        {
            // 页面物件
            PageItemInfo pageItemInfo = null;
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.1f
            };
            pageItemInfoDic.Add(0, pageItemInfo);
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.15f
            };
            pageItemInfoDic.Add(1, pageItemInfo);
            
            // Delays are not ordered by key: item 3 (0.2) shows before item 2 (0.28), and item 4
            // shows last at 0.3.
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.28f
            };
            pageItemInfoDic.Add(2, pageItemInfo);
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.2f
            };
            pageItemInfoDic.Add(3, pageItemInfo);
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.3f
            };
            pageItemInfoDic.Add(4, pageItemInfo);
        }
    }
}
