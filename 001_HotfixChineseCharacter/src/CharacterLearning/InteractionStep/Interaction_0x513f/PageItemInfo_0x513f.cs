/*
 * Builds the page item settings for this interaction, keyed 0 to 12, filled once by the
 * constructor.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x513f
{
    /// <summary>
    /// The constructor fills pageItemInfoDic, so every new instance holds all 13 entries and is
    /// ready to be passed on.
    /// </summary>
    public class PageItemInfo_0x513f
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x513f()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Entries are added with Dictionary.Add. Calling this a second time on the same instance
        /// throws ArgumentException at key 0, which is already present.
        /// </summary>
        public void SetPageItemInfo()
        {
            // One local is reused; each Add stores the new object just built, so every key gets
            // its own PageItemInfo.
            PageItemInfo value = null;
            value = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(0, value);
            value = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(1, value);
            value = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(2, value);
            value = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(3, value);
            value = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(4, value);
            value = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(5, value);
            value = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(6, value);
            value = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(7, value);
            value = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(8, value);
            value = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放
            };
            pageItemInfoDic.Add(9, value);
            // Keys 10 and 11 keep the left-side scale setup and also set a sizeRange; keys 0 to 9
            // leave sizeRange at its default.
            value = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                sizeRange = new Vector2(0f, 1.5f)
            };
            pageItemInfoDic.Add(10, value);
            value = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                sizeRange = new Vector2(0f, 0.58f)
            };
            pageItemInfoDic.Add(11, value);
            // Key 12 is the only entry with side 中间, and it also carries its own sizeRange.
            value = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                sizeRange = new Vector2(0f, 1.4f)
            };
            pageItemInfoDic.Add(12, value);
        }
    }
}
