/*
 * Builds display settings for six page items of this step, keyed 0 to 5. Each item gets a side of
 * the page, a show style and its timings. The constructor fills the dictionary once; calling
 * SetPageItemInfo again would throw, since Dictionary.Add rejects keys already present.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x725b
{
    /// <summary>
    /// Page物体配置参数
    /// </summary>
    public class PageItemInfo_0x725b
    {
        /// <summary>
        /// Keys are page item indices, and the values are created fresh in SetPageItemInfo.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x725b()
        {
            SetPageItemInfo();
        }
        /// <summary>
        /// 设置参数
        /// </summary>
        public void SetPageItemInfo()
        {
            // One variable is reused, but each entry gets its own new PageItemInfo, so the
            // dictionary holds six distinct objects.
            PageItemInfo pageItemInfo = null;
            const int i_0 = 0;
            //垃圾桶
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                disappearDuration = 0.4f,
            };
            // The first item sets no showDelay, so it keeps the type's default.
            pageItemInfoDic.Add(i_0, pageItemInfo);

            const int i_1 = 1;
            //球
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                disappearDuration = 0.5f,
            };
            pageItemInfoDic.Add(i_1, pageItemInfo);

            // This is the only item shown by moving rather than scaling. After a 0.3s delay it
            // rises about 0.27 units over 0.3s, from y -3.16 to -2.890048, with x and z fixed.
            const int i_2 = 2;
            //钩子
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0.3f,
                showDuration = 0.3f,
                disappearDuration = 0.1f,
                startPos = new Vector3(0.8515003f, -3.16f, -0.2797232f),
                endPos = new Vector3(0.8515003f, -2.890048f, -0.2797232f),
            };
            pageItemInfoDic.Add(i_2, pageItemInfo);

            const int i_3 = 3;
            //牙齿1
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
                disappearDuration = 0.4f,
            };
            pageItemInfoDic.Add(i_3, pageItemInfo);

            const int i_4 = 4;
            //牙齿2
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.4f,
                disappearDuration = 0.5f,
            };
            pageItemInfoDic.Add(i_4, pageItemInfo);

            const int i_5 = 5;
            //牙齿3
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.35f,
                disappearDuration = 0.5f,
            };
            pageItemInfoDic.Add(i_5, pageItemInfo);
        }
    }
}
