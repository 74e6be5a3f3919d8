/*
 * Builds the page-item layout table for this character step. The constructor fills entries 0 to 6.
 * Each entry is placed on the 左面 side with the 缩放 show type, and entry 4 also gets a size range of
 * 0 to 1.05. Other code reads the table through pageItemInfoDic.
 */
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5173
{
    public class PageItemInfo_0x5173
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        /// <summary>
        /// The table is filled during construction, so a new instance is ready to read straight
        /// away.
        /// </summary>
        public PageItemInfo_0x5173()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Uses Dictionary.Add, so calling this again on a filled instance throws ArgumentException
        /// on key 0.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo = null;

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(0, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(1, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(2, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(3, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                sizeRange = new Vector2(0,1.05f)
            };
            pageItemInfoDic.Add(4, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(5, pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(6, pageItemInfo); 
        }
    }
    
}
