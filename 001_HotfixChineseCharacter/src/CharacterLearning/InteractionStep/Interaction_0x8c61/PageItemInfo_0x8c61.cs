/*
 * Fills, at construction, the layout table for five page items keyed 0 to 4. Each entry gives the
 * page side, the show style (缩放 or 位移) and a show delay. Items 1, 2 and 3 wait 0.45, 0.3 and 0.15
 * s, while item 0 sets no delay. Calling SetPageItemInfo a second time would throw, because
 * Dictionary.Add rejects keys that already exist.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8c61
{
    public class PageItemInfo_0x8c61
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x8c61()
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
            };
            pageItemInfoDic.Add(0, info);
            
            info = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.45f,
            };
            pageItemInfoDic.Add(1, info);
            
            info = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(2, info);
            
            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f,
            };
            pageItemInfoDic.Add(3, info);

            // This is the only middle item and the only one using 位移. It travels 0.474 units up in
            // y, from -3.390 to -2.916, with x and z fixed, and it also sets its own 0.15 s
            // disappearDuration.
            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0.4f,
                disappearDuration = 0.15f,
                startPos = new Vector3(1.742941f, -3.390f, -0.2821878f),
                endPos = new Vector3(1.742941f, -2.916f, -0.2821878f),

            };
            pageItemInfoDic.Add(4, info);
        }
    }
}
