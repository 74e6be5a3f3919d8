/*
 * Builds the display settings for the page items of this step, keyed 0 to 10. Entry 0 is the only
 * one shown by 位移 and carries its own positions, ease and disappear time. The rest are shown by 缩放
 * and differ only in side and show delay.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x672b
{
    public class PageItemInfo_0x672b
    {
        /// <summary>
        /// Filled by the constructor; keys run without gaps from 0, giving 11 entries.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        //字典key 对应页面组件
        public PageItemInfo_0x672b()
        {
            // SetPageItemInfo uses Dictionary.Add, so calling it again on the same instance throws
            // ArgumentException because key 0 is already present.
            SetPageItemInfo();
        }

        /// <summary>
        /// 各个形状自身的位置以及旋转缩放等状态
        /// </summary>
        public void SetPageItemInfo()
        {
            // The one local is reused, but each block assigns a new PageItemInfo before setting
            // fields, so no two entries share an object.
            PageItemInfo tmpItem = null;

            tmpItem = new PageItemInfo();
            tmpItem.side = PageItemSide.中间;
            tmpItem.showType = PageItemShowType.位移;
            tmpItem.showDelay = 0.3f;
            tmpItem.showTweenEase = Ease.Linear;
            tmpItem.disappearDuration = 0.1f;
            // Start and end differ only in Y, so entry 0 moves straight along Y by 0.68, from
            // -3.58 to -2.9. It starts after a 0.3 s delay and uses a linear ease.
            tmpItem.startPos = new Vector3(0.857f, -3.58f, -0.226f);
            tmpItem.endPos = new Vector3(0.857f, -2.9f, -0.226f);
            pageItemInfoDic.Add(0, tmpItem);
            

            tmpItem = new PageItemInfo();
            tmpItem.side = PageItemSide.右面;
            tmpItem.showType = PageItemShowType.缩放;
            tmpItem.showDelay = 0.2f;
            pageItemInfoDic.Add(1, tmpItem);

            tmpItem = new PageItemInfo();
            tmpItem.side = PageItemSide.右面;
            tmpItem.showType = PageItemShowType.缩放;
            tmpItem.showDelay = 0.15f;
            pageItemInfoDic.Add(2, tmpItem);

            tmpItem = new PageItemInfo();
            tmpItem.side = PageItemSide.左面;
            tmpItem.showType = PageItemShowType.缩放;
            tmpItem.showDelay = 0.1f;
            pageItemInfoDic.Add(3, tmpItem);

            tmpItem = new PageItemInfo();
            tmpItem.side = PageItemSide.右面;
            tmpItem.showType = PageItemShowType.缩放;
            tmpItem.showDelay = 0.1f;
            pageItemInfoDic.Add(4, tmpItem);

            tmpItem = new PageItemInfo();
            tmpItem.side = PageItemSide.左面;
            tmpItem.showType = PageItemShowType.缩放;
            tmpItem.showDelay = 0.35f;
            pageItemInfoDic.Add(5, tmpItem);

            tmpItem = new PageItemInfo();
            tmpItem.side = PageItemSide.左面;
            tmpItem.showType = PageItemShowType.缩放;
            // Entry 6 sets no showDelay, so it keeps whatever default PageItemInfo gives that
            // field.
            pageItemInfoDic.Add(6, tmpItem);

            tmpItem = new PageItemInfo();
            tmpItem.side = PageItemSide.中间;
            tmpItem.showType = PageItemShowType.缩放;
            tmpItem.showDelay = 0.2f;
            pageItemInfoDic.Add(7, tmpItem);

            tmpItem = new PageItemInfo();
            tmpItem.side = PageItemSide.中间;
            tmpItem.showType = PageItemShowType.缩放;
            tmpItem.showDelay = 0.25f;
            pageItemInfoDic.Add(8, tmpItem);

            tmpItem = new PageItemInfo();
            tmpItem.side = PageItemSide.中间;
            tmpItem.showType = PageItemShowType.缩放;
            tmpItem.showDelay = 0.28f;
            pageItemInfoDic.Add(9, tmpItem);

            tmpItem = new PageItemInfo();
            tmpItem.side = PageItemSide.中间;
            tmpItem.showType = PageItemShowType.缩放;
            tmpItem.showDelay = 0.3f;
            pageItemInfoDic.Add(10, tmpItem);
        }
    }
}
