/*
 * Builds, on construction, a fixed table of five page-item display settings keyed 0 to 4. Keys 0
 * to 3 use the scaling show type with differing sides and delays, and key 4 uses the moving show
 * type between a start and end position.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5154
{
    public class PageItemInfo_0x5154
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        public PageItemInfo_0x5154()
        {
            SetPageItemInfo();
        }
        /// <summary>
        /// Dictionary.Add throws on an existing key, so calling this again on the same instance
        /// fails; the constructor has already called it once.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo info = null;
            info = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showDelay = 0.2f,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(0, info);
            info = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showDelay = 0.4f,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(1, info);
            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showDelay = 0.28f,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(2, info);
            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showDelay = 0.25f,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(3, info);
            // Positions are pixel values divided by 100, so the item moves from y = −3.37 to y =
            // −2.916 units.
            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showDelay = 0.35f,
                showType = PageItemShowType.位移,
                disappearDuration = 0.1f,
                startPos = new Vector3(0, -337f / 100, 0),
                endPos = new Vector3(0, -291.6f / 100, 0)
            };
            pageItemInfoDic.Add(4, info);

        }
    }
}
