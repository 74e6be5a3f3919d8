/*
 * Holds two small pieces for the interaction step. One is a widget that resolves a single child
 * object of the interaction prefab. The other is a table of display timings for nine page items,
 * keyed 0 to 8.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x516c
{
    public class Interaction_0x516c_Widget : InteractionBaseWidget
    {
        public const string AB = null;

        /// <summary>
        /// Set in InitFinder; null until that has run.
        /// </summary>
        public GameObject Ji_qun_ji_he { get; private set; }

        protected Interaction_0x516c_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Resolved relative to this widget's own transform.
            Ji_qun_ji_he = BaseView.FindObject("公_小游戏/鸡群集合", transform);
        }
    }

    /// <summary>
    /// Builds its table in the constructor, so a new instance is ready to be sent with the page
    /// items.
    /// </summary>
    public class PageItemInfo_0x516c
    {
        /// <summary>
        /// Keys are page item indices 0 to 8. Dictionary.Add throws on a duplicate key, so calling
        /// SetPageItemInfo a second time on the same instance throws.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x516c()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo info = null;
            // Each entry is a new object, so changing one item's settings later does not affect
            // the others.
            info = new PageItemInfo();
            {
                info.side = PageItemSide.无;
                info.showType = PageItemShowType.缩放;
                // Show delays run 0.7 s for items 0 and 1, 0.6 s for item 2, 0.4 s for item 3, 0.2
                // s for items 4 and 5, and 0.8 s for items 6 to 8. Every item uses side 无 and show
                // type 缩放, appears over 0.3 s and disappears in 0.1 s.
                info.showDelay = 0.7f;
                info.showDuration = 0.3f;
                info.disappearDuration = 0.1f;
            }
            pageItemInfoDic.Add(0, info);

            info = new PageItemInfo();
            {
                info.side = PageItemSide.无;
                info.showType = PageItemShowType.缩放;
                info.showDelay = 0.7f;
                info.showDuration = 0.3f;
                info.disappearDuration = 0.1f;
            }
            pageItemInfoDic.Add(1, info);

            info = new PageItemInfo();
            {
                info.side = PageItemSide.无;
                info.showType = PageItemShowType.缩放;
                info.showDelay = 0.6f;
                info.showDuration = 0.3f;
                info.disappearDuration = 0.1f;
            }
            pageItemInfoDic.Add(2, info);

            info = new PageItemInfo();
            {
                info.side = PageItemSide.无;
                info.showType = PageItemShowType.缩放;
                info.showDelay = 0.4f;
                info.showDuration = 0.3f;
                info.disappearDuration = 0.1f;
            }
            pageItemInfoDic.Add(3, info);

            info = new PageItemInfo();
            {
                info.side = PageItemSide.无;
                info.showType = PageItemShowType.缩放;
                info.showDelay = 0.2f;
                info.showDuration = 0.3f;
                info.disappearDuration = 0.1f;
            }
            pageItemInfoDic.Add(4, info);

            info = new PageItemInfo();
            {
                info.side = PageItemSide.无;
                info.showType = PageItemShowType.缩放;
                info.showDelay = 0.2f;
                info.showDuration = 0.3f;
                info.disappearDuration = 0.1f;
            }
            pageItemInfoDic.Add(5, info);

            info = new PageItemInfo();
            {
                info.side = PageItemSide.无;
                info.showType = PageItemShowType.缩放;
                info.showDelay = 0.8f;
                info.showDuration = 0.3f;
                info.disappearDuration = 0.1f;
            }
            pageItemInfoDic.Add(6, info);

            info = new PageItemInfo();
            {
                info.side = PageItemSide.无;
                info.showType = PageItemShowType.缩放;
                info.showDelay = 0.8f;
                info.showDuration = 0.3f;
                info.disappearDuration = 0.1f;
            }
            pageItemInfoDic.Add(7, info);

            info = new PageItemInfo();
            {
                info.side = PageItemSide.无;
                info.showType = PageItemShowType.缩放;
                info.showDelay = 0.8f;
                info.showDuration = 0.3f;
                info.disappearDuration = 0.1f;
            }
            pageItemInfoDic.Add(8, info);
        }
    }
}
