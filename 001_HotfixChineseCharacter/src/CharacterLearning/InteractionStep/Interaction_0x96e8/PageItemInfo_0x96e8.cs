/*
 * Builds a fixed table of page item display settings keyed 0 to 14, for an interaction step to
 * pass on when it configures its page items. The constructor fills the table at once, so a new
 * instance is ready to read. Entry 0 is the only one using 位移 with start and end positions. The
 * rest use 缩放, each with its own side and show delay, and the last four also set sizeRange.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x96e8
{
    public class PageItemInfo_0x96e8
    {
        /// <summary>
        /// Public and filled by the constructor; callers read entries by the integer keys 0 to 14.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x96e8()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a duplicate key, so a second call on the same
        /// instance fails at key 0.
        /// </summary>
        public void SetPageItemInfo()
        {
            // One variable is reused, but each entry is a new object, so no two keys share
            // settings.
            PageItemInfo pageItemInfo = null;
            
            
            // Entry 0, on the 中间 side, uses 位移 with a 0.3 s delay and a 0.1 s disappearDuration;
            // its y goes from -3.58 to -2.916 while x and z stay fixed.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0.3f,
                disappearDuration = 0.1f,
                
                startPos = new Vector3(0.857f, -3.58f, -0.226f),
                endPos = new Vector3(0.857f, -2.916f, -0.226f),
            };
            pageItemInfoDic.Add(0, pageItemInfo);

            
            // Entries 1 to 5 use 缩放 with delays of 0.2, 0.15, 0.1, 0.1 and 0.35 s; 1, 2 and 4 are
            // on 右面, and 3 and 5 are on 左面.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f
            };
            pageItemInfoDic.Add(1,pageItemInfo );
            
            
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f
            };
            pageItemInfoDic.Add(2,pageItemInfo );
            
            
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f
            };
            pageItemInfoDic.Add(3,pageItemInfo );
            
            
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f
            };
            pageItemInfoDic.Add(4,pageItemInfo );
            
            
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.35f
            };
            pageItemInfoDic.Add(5,pageItemInfo );
            
            
            // Entry 6 sets no showDelay, so it keeps whatever default PageItemInfo gives that
            // field.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
            };
            pageItemInfoDic.Add(6,pageItemInfo );
            
            
            // Entries 7 to 10 are on 中间, with delays rising 0.2, 0.25, 0.28 and 0.3 s.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f
            };
            pageItemInfoDic.Add(7,pageItemInfo );
            
            
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f
            };
            pageItemInfoDic.Add(8,pageItemInfo );
            
            
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.28f
            };
            pageItemInfoDic.Add(9,pageItemInfo );
            
            
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };
            pageItemInfoDic.Add(10,pageItemInfo );
             
            
            // Entries 11 to 14 add sizeRange (0, 1.28) and step their delays by 0.05 s from 0.35
            // to 0.5; 11 and 12 are on 左面, and 13 and 14 are on 右面.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.35f,
                sizeRange = new Vector2(0,1.28f)
            };
            pageItemInfoDic.Add(11,pageItemInfo );
            
            
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.4f,
                sizeRange = new Vector2(0,1.28f)
            };
            pageItemInfoDic.Add(12,pageItemInfo );
            
            
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.45f,
                sizeRange = new Vector2(0,1.28f)
            };
            pageItemInfoDic.Add(13,pageItemInfo );
            
            
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.5f,
                sizeRange = new Vector2(0,1.28f)
            };
            pageItemInfoDic.Add(14,pageItemInfo );
        }
    }
} 
