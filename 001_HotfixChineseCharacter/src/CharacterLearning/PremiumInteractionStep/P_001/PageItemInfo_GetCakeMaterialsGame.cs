/*
 * Builds the show configuration for twelve page items, keyed 0 to 11, once in the constructor. Key
 * 0 sits in the middle and uses a translation with identical start and end positions over 0.01 s.
 * The other eleven scale in over 0.3 s on the left or right side with staggered delays. A second
 * call to SetPageItemInfo would throw, because Dictionary.Add rejects keys already present.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001
{
    public class PageItemInfo_GetCakeMaterialsGame
    {
        /// <summary>
        /// The key is the page item index; each value is that item's side, animation type and
        /// timing.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_GetCakeMaterialsGame()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// The entries are added in key order. Seven items go on the right (1, 2, 3, 7, 9, 10, 11)
        /// and four on the left (4, 5, 6, 8).
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo info = null;
            // Start and end positions are equal, so this translation has no distance to cover;
            // with a 0.01 s duration and no delay it lands on that position at once.
            info = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0,
                showDuration = 0.01f,
                startPos = new Vector3(0, 0.049f, 0.0067f),
                endPos = new Vector3(0, 0.049f, 0.0067f),
            };
            pageItemInfoDic.Add(0, info);
            
            // No showDelay is set, so key 1 keeps PageItemInfo's default for that field.
            info = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDuration = 0.3f,
            };
            pageItemInfoDic.Add(1, info);
            
            // At 0.5 s, key 2 has the longest delay in the table. The delays range from 0.1 to 0.5
            // s and don't rise with the key.
            info = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.5f,
                showDuration = 0.3f,
            };
            pageItemInfoDic.Add(2, info);
            
            info = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
                showDuration = 0.3f,
            };
            pageItemInfoDic.Add(3, info);
            
            // From here the left-side items begin, with the shortest delays of 0.1 to 0.2 s among
            // keys 4 to 6.
            info = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                showDuration = 0.3f,
            };
            pageItemInfoDic.Add(4, info);
            
            info = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f,
                showDuration = 0.3f,
            };
            pageItemInfoDic.Add(5, info);
            
            info = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f,
                showDuration = 0.3f,
            };
            pageItemInfoDic.Add(6, info);
            
            info = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.35f,
                showDuration = 0.3f,
            };
            pageItemInfoDic.Add(7, info);
            
            info = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.32f,
                showDuration = 0.3f,
            };
            pageItemInfoDic.Add(8, info);
            
            // Keys 9 to 11 all sit on the right, with delays close together (0.26, 0.28, 0.27 s).
            info = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.26f,
                showDuration = 0.3f,
            };
            pageItemInfoDic.Add(9, info);
            
            info = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.28f,
                showDuration = 0.3f,
            };
            pageItemInfoDic.Add(10, info);
            
            info = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.27f,
                showDuration = 0.3f,
            };
            pageItemInfoDic.Add(11, info);
        }
    }
}
