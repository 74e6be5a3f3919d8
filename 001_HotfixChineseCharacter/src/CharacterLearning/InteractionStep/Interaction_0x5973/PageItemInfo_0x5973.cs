/*
 * Builds a fixed table of nine page item layouts, keyed 0 to 8, which is filled once when an
 * instance is created. Keys 0 to 7 use side 左面 and key 8 uses side 中间; every entry uses show type
 * 缩放.
 */
using XPI;
using static XPI.Aud;
using static Hotfix.AppCore;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5973
{
    public class PageItemInfo_0x5973
    {
        /// <summary>
        /// PageItem的信息字典
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x5973()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a key that already exists. The constructor
        /// has already filled the table, so calling this again on the same instance throws at key
        /// 0.
        /// </summary>
        public void SetPageItemInfo()
        {
            // Each key gets its own PageItemInfo object, so changing one entry leaves the others
            // unchanged.
            PageItemInfo info = null;
            info = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(0, info);

            info = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(1, info);

            info = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(2, info);

            info = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(3, info);

            info = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(4, info);

            info = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(5, info);

            info = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(6, info);

            info = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(7, info);

            // Only the last entry differs: it places item 8 on side 中间.
            info = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(8, info);
        }
    }
}
