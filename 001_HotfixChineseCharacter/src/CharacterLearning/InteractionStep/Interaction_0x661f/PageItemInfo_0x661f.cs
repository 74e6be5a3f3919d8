/*
 * Holds the page item animation table for the 0x661f step: six entries keyed 0 to 5, filled once
 * in the constructor. Each entry gives a PageItemSide, a PageItemShowType and timing, and the 位移
 * entries also give start and end positions. Fields that an entry does not set keep whatever
 * PageItemInfo gives them by default.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x661f
{
    public class PageItemInfo_0x661f
    {
        /// <summary>
        /// Keys are page item indices. Each key is added exactly once, so calling SetPageItemInfo
        /// again on the same instance throws, because Dictionary.Add rejects duplicate keys.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x661f()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// 设置互动中所有PageItem动效信息
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo tempInfo = null;
            //0
            tempInfo = new PageItemInfo();
            tempInfo.side = PageItemSide.中间;
            tempInfo.showType = PageItemShowType.位移;
            tempInfo.showDelay = 0.2f;
            tempInfo.showDuration = 0.3f;
            tempInfo.disappearDuration = 0.1f;
            // The start and end positions differ only in y. Item 0 travels from -5.93 to -2.916, a
            // distance of 3.014, and every 位移 entry here ends at y -2.916.
            tempInfo.startPos =  new Vector3(0.857f, -5.93f, -0.226f);
            tempInfo.endPos =  new Vector3(0.857f, -2.916f, -0.226f);
            pageItemInfoDic.Add(0, tempInfo);
            //1
            tempInfo = new PageItemInfo();
            tempInfo.side = PageItemSide.右面;
            tempInfo.showType = PageItemShowType.位移;
            tempInfo.disappearDuration = 0.1f;
            tempInfo.startPos = new Vector3(-0.7614012f, -3.91f, -1.307295f);
            // Item 1 sets no showDelay, so it keeps the default delay.
            tempInfo.endPos = new Vector3(-0.7614012f, -2.916f, -1.307295f);
            pageItemInfoDic.Add(1, tempInfo);
            //2
            tempInfo = new PageItemInfo();
            tempInfo.side = PageItemSide.左面;
            tempInfo.showType = PageItemShowType.位移;
            tempInfo.showDelay = 0.1f;
            tempInfo.disappearDuration = 0.1f;
            tempInfo.startPos = new Vector3(2.286521f, -4.41f, -1.499275f);
            tempInfo.endPos = new Vector3(2.286521f, -2.916f, -1.499275f);
            pageItemInfoDic.Add(2, tempInfo);
            //3
            tempInfo = new PageItemInfo();
            tempInfo.side = PageItemSide.右面;
            // The 缩放 entries give no positions. Only the side, the type and the delay are set for
            // them.
            tempInfo.showType = PageItemShowType.缩放;
            tempInfo.showDelay = 0.3f;
            pageItemInfoDic.Add(3, tempInfo);
            //4
            tempInfo = new PageItemInfo();
            tempInfo.side = PageItemSide.中间;
            tempInfo.showType = PageItemShowType.位移;
            tempInfo.showDelay = 0.35f;
            tempInfo.disappearDuration = 0.1f;
            // Item 4 starts closest to its end point, only 0.604 below -2.916 on y.
            tempInfo.startPos = new Vector3(0.857f, -3.52f, -0.226f);
            tempInfo.endPos = new Vector3(0.857f, -2.916f, -0.226f);
            pageItemInfoDic.Add(4, tempInfo);
            //5
            tempInfo = new PageItemInfo();
            tempInfo.side = PageItemSide.左面;
            tempInfo.showType = PageItemShowType.缩放;
            tempInfo.showDelay = 0.3f;
            pageItemInfoDic.Add(5, tempInfo);
        }
    }
}
