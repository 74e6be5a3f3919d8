/*
 * Holds page item display settings keyed by index. The constructor fills entry 0 with a centered
 * item that moves from (0, -2, 0) up to the origin.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x84dd
{
    public class PageItemInfo_0x84dd
    {
        /// <summary>
        /// key   索引
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x84dd()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo info = null;
            info = new PageItemInfo()
            {
                side = PageItemSide.中间, 
                showType = PageItemShowType.位移,
                startPos = new Vector3(0, -2f, 0),
                endPos = new Vector3(0, 0, 0),
            };
            // Dictionary.Add throws on a duplicate key, so calling SetPageItemInfo a second time
            // on the same instance fails because key 0 already exists.
            pageItemInfoDic.Add(0, info);
        }
    }
}
