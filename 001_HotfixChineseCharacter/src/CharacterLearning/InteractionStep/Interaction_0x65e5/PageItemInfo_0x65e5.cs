/*
 * Builds a fixed table of display settings for fifteen page items, keyed 0 to 14. The constructor
 * fills the table at once, so a new instance is ready to read with no further calls. Each entry
 * sets a side, a show type and mostly a show delay, and a few entries also set movement positions
 * or a size range. Keys are added with Dictionary.Add, so the table can be filled only once per
 * instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x65e5
{
    public class PageItemInfo_0x65e5
    {
        /// <summary>
        /// Filled by the constructor with keys 0 to 14. Readers look entries up by item index, and
        /// any key outside that range is missing.
        /// </summary>
        public Dictionary<int,PageItemInfo> pageItemInfoDic = new Dictionary<int,PageItemInfo>();

        /// <summary>
        /// Fills the table straight away, so callers never see an empty dictionary.
        /// </summary>
        public PageItemInfo_0x65e5()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// The constructor has already called this. Calling it again on the same instance throws
        /// ArgumentException on key 0, because Dictionary.Add rejects a key that is already
        /// present.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo = null;
            // Entry 0 is the only one with show type 位移, so it is the only one that gets start and
            // end positions. The two vectors differ only in y, moving from -3.58 to -2.916, a rise
            // of 0.664.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间, showType = PageItemShowType.位移, showDelay = 0.3f, 
                startPos = new Vector3(0.857f, -3.58f, -0.226f), endPos = new Vector3(0.857f, -2.916f, -0.226f),
            };
            pageItemInfoDic.Add(0,pageItemInfo);
            
            pageItemInfo = new PageItemInfo
                { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.2f };
            pageItemInfoDic.Add(1,pageItemInfo);
            
            pageItemInfo = new PageItemInfo
                { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.15f };
            pageItemInfoDic.Add(2,pageItemInfo);
            
        
            pageItemInfo = new PageItemInfo
                { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.1f };
            pageItemInfoDic.Add(3,pageItemInfo);
            
            pageItemInfo = new PageItemInfo
                { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.1f };
            pageItemInfoDic.Add(4,pageItemInfo);
            
            pageItemInfo = new PageItemInfo
                { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.35f };
            pageItemInfoDic.Add(5,pageItemInfo);
            
            // Entry 6 sets no showDelay, so it keeps whatever default PageItemInfo gives that
            // field.
            pageItemInfo = new PageItemInfo
                { side = PageItemSide.左面, showType = PageItemShowType.缩放 };
            pageItemInfoDic.Add(6,pageItemInfo);
            
            pageItemInfo = new PageItemInfo
                { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.2f };
            pageItemInfoDic.Add(7,pageItemInfo);
            
            pageItemInfo = new PageItemInfo
                { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.25f };
            pageItemInfoDic.Add(8,pageItemInfo);
            
            pageItemInfo = new PageItemInfo
                { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.28f };
            pageItemInfoDic.Add(9,pageItemInfo);
            
            pageItemInfo = new PageItemInfo
                { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.3f };
            pageItemInfoDic.Add(10,pageItemInfo);
            
            // Entries 11 to 14 are the only ones that set sizeRange, from 0 to 1.28. Their delays
            // climb in steps of 0.05, from 0.35 up to 0.5.
            pageItemInfo = new PageItemInfo  
                { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.35f,sizeRange = new Vector2(0,1.28f)};
            pageItemInfoDic.Add(11,pageItemInfo);
            
            pageItemInfo = new PageItemInfo
                { side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.4f,sizeRange = new Vector2(0,1.28f)};
            pageItemInfoDic.Add(12,pageItemInfo);
            
            pageItemInfo = new PageItemInfo
                { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.45f,sizeRange = new Vector2(0,1.28f)};
            pageItemInfoDic.Add(13,pageItemInfo);
            
            pageItemInfo = new PageItemInfo
                { side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.5f,sizeRange = new Vector2(0,1.28f)};
            pageItemInfoDic.Add(14,pageItemInfo);
        }
    }
}
