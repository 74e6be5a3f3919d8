/*
 * Holds the page item settings for this character as a dictionary keyed by item index, filled once
 * by the constructor. Keys 0 to 7 use 缩放 with short show delays. Keys 8 to 14 use 位移 and carry
 * start and end positions, all ending at height -2.916. Every entry has side 中间, and any field not
 * set here keeps the default of PageItemInfo.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e91
{
    using System.Collections.Generic;
    using UnityEngine;
    // PageItemInfor数据（命名规则以汉字Hex命名）

    /// <summary>
    /// 汉字 云 的交互算法（存储Item信息）
    /// </summary>
    public class PageItemInfo_0x4e91
    {
        /// <summary>
        /// Holds keys 0 to 14, one per item, filled by SetPageItemInfo.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo> ();
        public PageItemInfo_0x4e91 ()
        {
            SetPageItemInfo ();
        }
        /// <summary>
        /// Called by the constructor; a second call would throw, since Dictionary.Add rejects keys
        /// that are already present.
        /// </summary>
        public void SetPageItemInfo ()
        {
            // One variable is reused, but each entry is a new object, so the entries share
            // nothing.
            PageItemInfo pageItemInfo = null;

            // Entry 0 sets no show delay, only a 0.2 s disappear duration.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                disappearDuration = 0.2f,
            };
            pageItemInfoDic.Add (0, pageItemInfo);

            // Show delays for keys 1 to 6 grow in pairs: 0.15, 0.2, 0.2, 0.25, 0.25, 0.3 s.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f,
            };
            pageItemInfoDic.Add (1, pageItemInfo);

            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
            };
            pageItemInfoDic.Add (2, pageItemInfo);
            
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
            };
            pageItemInfoDic.Add (3, pageItemInfo);
            
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f,
            };
            pageItemInfoDic.Add (4, pageItemInfo);
            
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f,
            };
            pageItemInfoDic.Add (5, pageItemInfo);
            
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add (6, pageItemInfo);
            
            // Key 7 shows after 0.1 s and disappears in 0.1 s, the same disappear duration as
            // every entry after it.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f,
                disappearDuration = 0.1f,
            };
            pageItemInfoDic.Add (7, pageItemInfo);
            
            // Key 8 rises from -4.57 to -2.916, which is 1.654 units and further than any later
            // entry.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0.2f,
                disappearDuration = 0.1f,
                startPos = new Vector3 (2.534151f, -4.57f, -1.39f),
                endPos = new Vector3 (2.534151f, -2.916f, -1.39f),
            };
            pageItemInfoDic.Add (8, pageItemInfo);

            // Keys 9 to 14 each rise 0.324 units, from -3.24 to -2.916, at x 2.73, 0.88 or -0.97.
            // Keys 9 to 11 sit at z -1 and show after 0.3 s; keys 12 to 14 sit at z 0.86 and show
            // after 0.4 s.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0.3f,
                disappearDuration = 0.1f,
                startPos = new Vector3 (2.73f, -3.24f, -1f),
                endPos = new Vector3 (2.73f, -2.916f, -1f),
            };
            pageItemInfoDic.Add (9, pageItemInfo);
            
            // Key 10 matches key 9 except for x, which moves from 2.73 to 0.88.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0.3f,
                disappearDuration = 0.1f,
                startPos = new Vector3 (0.88f, -3.24f, -1f),
                endPos = new Vector3 (0.88f, -2.916f, -1f),
            };
            pageItemInfoDic.Add (10, pageItemInfo);
            
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0.3f,
                disappearDuration = 0.1f,
                startPos = new Vector3 (-0.97f, -3.24f, -1f),
                endPos = new Vector3 (-0.97f, -2.916f, -1f),
            };
            pageItemInfoDic.Add (11, pageItemInfo);
            
            // The z 0.86 row shows 0.1 s after the z -1 row, with the same three x positions.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0.4f,
                disappearDuration = 0.1f,
                startPos = new Vector3 (2.73f, -3.24f, 0.86f),
                endPos = new Vector3 (2.73f, -2.916f, 0.86f),
            };
            pageItemInfoDic.Add (12, pageItemInfo);
            
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0.4f,
                disappearDuration = 0.1f,
                startPos = new Vector3 (0.88f, -3.24f, 0.86f),
                endPos = new Vector3 (0.88f, -2.916f, 0.86f),
            };
            pageItemInfoDic.Add (13, pageItemInfo);
            
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0.4f,
                disappearDuration = 0.1f,
                startPos = new Vector3 (-0.97f, -3.24f, 0.86f),
                endPos = new Vector3 (-0.97f, -2.916f, 0.86f),
            };
            pageItemInfoDic.Add (14, pageItemInfo);
        }
    }
}
