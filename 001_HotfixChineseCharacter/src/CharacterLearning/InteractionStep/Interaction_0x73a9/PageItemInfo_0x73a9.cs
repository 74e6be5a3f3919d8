/*
 * Builds the page-item show settings for the 0x73a9 book page as a dictionary keyed by item index
 * 0 to 4. Items 0 and 1 on the right and items 2 and 3 on the left appear by scaling after their
 * own delays, and item 4 in the middle slides in.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x73a9
{
    public class PageItemInfo_0x73a9
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x73a9()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo info = null;

            info = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
            };
            // Dictionary.Add throws on an existing key, so calling SetPageItemInfo again on the
            // same instance fails rather than overwriting.
            pageItemInfoDic.Add(0, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.4f,
            };
            pageItemInfoDic.Add(1, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.28f,
            };
            pageItemInfoDic.Add(2, info);

            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f,
            };
            pageItemInfoDic.Add(3, info);

            // Rises from y -0.5 to y 0 at fixed x and z, with a 0.1 disappear duration.
            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0.35f,
                disappearDuration = 0.1f,
                startPos = new Vector3(-0.857f, -0.5f, 0.226f),
                endPos = new Vector3(-0.857f, 0, 0.226f),
            };
            pageItemInfoDic.Add(4, info);
        }
    }
}
