/*
 * Builds the page item display settings for another step, keyed by item index 0 to 5. Items 0 to 4
 * scale in with delays from 0.1 s to 0.23 s, each on its given side. Item 5 instead moves from
 * startPos to endPos, rising 0.21 in y while x and z stay fixed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x91d1
{
    public class PageItemInfo_0x91d1
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x91d1()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Uses Dictionary.Add, so calling this again after the constructor throws on the existing
        /// key 0.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo info = null;
            //塘塘 > 中间塔
            info = new PageItemInfo { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.1f };
            pageItemInfoDic.Add(0, info);
            //粉红积木 > 右边
            info = new PageItemInfo { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.15f };
            pageItemInfoDic.Add(1, info);
            //紫色积木 > 左边
            info = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.16f };
            pageItemInfoDic.Add(2, info);
            //绿色积木 > 左边
            info = new PageItemInfo { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.2f };
            pageItemInfoDic.Add(3, info);
            //橙色积木 > 右边
            info = new PageItemInfo { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.23f };
            pageItemInfoDic.Add(4, info);
            //【洞洞吃一切】（右边）
            info = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                startPos = new Vector3(2.457f, -3.08f, 1.42f),
                endPos = new Vector3(2.457f, -2.87f, 1.42f)
            };
            pageItemInfoDic.Add(5, info);

        }
    }
}
