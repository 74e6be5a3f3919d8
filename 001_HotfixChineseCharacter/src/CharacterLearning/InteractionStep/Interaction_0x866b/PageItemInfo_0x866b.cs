/*
 * Builds this step's page item layout when constructed: six entries keyed 0 to 5. Each entry gives
 * the side the item sits on, whether it appears by sliding (位移) or scaling (缩放), and its timing.
 * Sliding entries rise to their end position from a point 1 to 3 units lower, and settings left
 * out take PageItemInfo's defaults.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x866b
{
    public class PageItemInfo_0x866b
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x866b()
        {
            // SetPageItemInfo uses Dictionary.Add, so calling it again on the same instance throws
            // on the existing keys.
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo = null;
            pageItemInfo = new PageItemInfo()
            {
                //字
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0.2f,
                showDuration = 0.3f,
                disappearDuration = 0.1f,
                startPos = new Vector3(0f, -3f, 0f),
                endPos = new Vector3(0f, 0f, 0f),
            };
            // Rises 3 units over 0.3 s after a 0.2 s delay.
            pageItemInfoDic.Add(0, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                //拼音、重叠音节说明。
                side = PageItemSide.右面,
                showType = PageItemShowType.位移,
                disappearDuration = 0.1f,
                startPos = new Vector3(-1.487f, -2f, -0.734f),
                endPos = new Vector3(-1.487f, 0f, -0.734f),
            };
            // No delay or duration is set here, so this entry uses the defaults.
            pageItemInfoDic.Add(1, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                //叠部、音节汉字
                side = PageItemSide.左面,
                showType = PageItemShowType.位移,
                showDelay = 0.1f,
                disappearDuration = 0.1f,
                startPos = new Vector3(1.429521f, -2f, -1.273275f),
                endPos = new Vector3(1.429521f, 0f, -1.273275f),
            };
            pageItemInfoDic.Add(2, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                //默写按钮
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            // Scaling entries set no positions, only side and delay.
            pageItemInfoDic.Add(3, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                //识字历程
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0.35f,
                disappearDuration = 0.1f,
                startPos = new Vector3(0f, -1f, 0f),
                endPos = new Vector3(0f, 0f, 0f),
            };
            // The latest sliding entry starts 0.35 s in and rises by 1 unit.
            pageItemInfoDic.Add(4, pageItemInfo);
            
            pageItemInfo = new PageItemInfo()
            {
                //控制盘
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(5, pageItemInfo);
        }
    }
}
