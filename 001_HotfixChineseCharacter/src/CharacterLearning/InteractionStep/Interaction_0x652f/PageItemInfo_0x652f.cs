/*
 * Builds, on construction, a fixed map from page-item index 0 to 4 to that item's side, scale-in
 * show type and delay. The shelf, candies, sticks, dotted lines and character effect are the
 * items.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x652f
{
    /// <summary>
    /// 0x652f互动 物件相关信息
    /// </summary>
    public class PageItemInfo_0x652f
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x652f()
        {

            SetPageItemInfo();
        }

        /// <summary>
        /// Public, but adds fixed keys with Dictionary.Add, so a second call throws on the
        /// duplicate keys.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo = null;

            // 糖果架
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.4f
            };
            // Delays run sticks 0.2, candies 0.3, shelf 0.4, then dotted lines and effect 0.5.
            pageItemInfoDic.Add(0, pageItemInfo);

            // 糖果
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };
            pageItemInfoDic.Add(1, pageItemInfo);

            // 木棍
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f
            };
            pageItemInfoDic.Add(2, pageItemInfo);

            // 糖果虚线
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.5f,
                sizeRange = new Vector2(0, 0.85f)
            };
            // Only the dotted-line entry sets a sizeRange, from 0 to 0.85.
            pageItemInfoDic.Add(3, pageItemInfo);
            // 角色特效
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.5f
            };
            pageItemInfoDic.Add(4, pageItemInfo);
        }
    }
}
