/*
 * Builds the layout table for 20 page items, keys 0 to 19, once in the constructor. Keys 0 to 12
 * are shown by 位移, each moving from startPos to endPos. Keys 13 to 19 are shown by 缩放 with a
 * showDelay and no positions. Dictionary.Add throws on a repeated key, so calling SetPageItemInfo
 * again on the same instance throws instead of refreshing the table.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7532
{
    public class PageItemInfo_0x7532
    {
        /// <summary>
        /// Filled by the constructor; readers take it straight from this public field.
        /// </summary>
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x7532()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            // One variable is reused for every entry; each Add stores the newly created object, so
            // earlier entries are not overwritten.
            PageItemInfo itemInfo = null;

            // Keys 0 to 4 and 6 to 10 form one row at x = -0.27. Each rises 0.3 (y -0.3 to 0) and
            // steps about -0.47 in z: -0.21, -0.68, -1.15 and so on to -4.43.
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间, showType = PageItemShowType.位移,
                startPos = new Vector3(-0.27f, -0.3f, -0.21f), endPos = new Vector3(-0.27f, 0f, -0.21f)
            };
            pageItemInfoDic.Add(0, itemInfo);
            
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间, showType = PageItemShowType.位移,
                startPos = new Vector3(-0.27f, -0.3f, -0.68f), endPos = new Vector3(-0.27f, 0f, -0.68f)
            };
            pageItemInfoDic.Add(1, itemInfo);
            
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间, showType = PageItemShowType.位移,
                startPos = new Vector3(-0.27f, -0.3f, -1.15f), endPos = new Vector3(-0.27f, 0f, -1.15f)
            };
            pageItemInfoDic.Add(2, itemInfo);
            
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间, showType = PageItemShowType.位移,
                startPos = new Vector3(-0.27f, -0.3f, -1.62f), endPos = new Vector3(-0.27f, 0f, -1.62f)
            };
            pageItemInfoDic.Add(3, itemInfo);
            
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间, showType = PageItemShowType.位移,
                startPos = new Vector3(-0.27f, -0.3f, -2.09f), endPos = new Vector3(-0.27f, 0f, -2.09f)
            };
            pageItemInfoDic.Add(4, itemInfo);
            
            // Key 5 breaks the row: it sits on side 左面 at x = 0.88, y near -3, and rises only 0.27
            // (-3.1 to -2.83).
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面, showType = PageItemShowType.位移, 
                startPos = new Vector3(0.88f, -3.1f, -0.21f), endPos = new Vector3(0.88f, -2.83f, -0.21f)
            };
            pageItemInfoDic.Add(5, itemInfo);
            
            // The row resumes here at z = -2.56; the step to key 7 is 0.46 rather than 0.47.
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间, showType = PageItemShowType.位移,
                startPos = new Vector3(-0.27f, -0.3f, -2.56f), endPos = new Vector3(-0.27f, 0f, -2.56f)
            };
            pageItemInfoDic.Add(6, itemInfo);
            
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间, showType = PageItemShowType.位移,
                startPos = new Vector3(-0.27f, -0.3f, -3.02f), endPos = new Vector3(-0.27f, 0f, -3.02f)
            };
            pageItemInfoDic.Add(7, itemInfo);
            
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间, showType = PageItemShowType.位移,
                startPos = new Vector3(-0.27f, -0.3f, -3.49f), endPos = new Vector3(-0.27f, 0f, -3.49f)
            };
            pageItemInfoDic.Add(8, itemInfo);
            
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间, showType = PageItemShowType.位移,
                startPos = new Vector3(-0.27f, -0.3f, -3.96f), endPos = new Vector3(-0.27f, 0f, -3.96f)
            };
            pageItemInfoDic.Add(9, itemInfo);
            
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间, showType = PageItemShowType.位移,
                startPos = new Vector3(-0.27f, -0.3f, -4.43f), endPos = new Vector3(-0.27f, 0f, -4.43f)
            };
            pageItemInfoDic.Add(10, itemInfo);
            
            // Key 11 sits at the origin and rises the same 0.3 as the row.
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间, showType = PageItemShowType.位移, 
                startPos = new Vector3(0f, -0.3f, 0f), endPos = new Vector3(0f, 0f, 0f)
            };
            pageItemInfoDic.Add(11, itemInfo);
            
            // Key 12 lies close to key 5 in x and z but rises 0.884 (-3.8 to -2.916), and it is
            // the only entry that sets disappearTweenEase, to Ease.Linear.
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间, showType = PageItemShowType.位移, disappearTweenEase = Ease.Linear,
                startPos = new Vector3(0.88f, -3.8f, -0.226f), endPos = new Vector3(0.88f, -2.916f, -0.226f)
            };
            pageItemInfoDic.Add(12, itemInfo);
            
            // From key 13 on, entries use 缩放 and carry only side and showDelay. Delays run from
            // 0.16 to 0.2 s, and keys 15 and 18 are the only entries on side 右面.
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面, showType = PageItemShowType.缩放, 
                showDelay = 0.16f
            };
            pageItemInfoDic.Add(13, itemInfo);
            
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面, showType = PageItemShowType.缩放, 
                showDelay = 0.18f
            };
            pageItemInfoDic.Add(14, itemInfo);
            
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面, showType = PageItemShowType.缩放, 
                showDelay = 0.17f
            };
            pageItemInfoDic.Add(15, itemInfo);
            
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面, showType = PageItemShowType.缩放, 
                showDelay = 0.17f
            };
            pageItemInfoDic.Add(16, itemInfo);
            
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面, showType = PageItemShowType.缩放, 
                showDelay = 0.17f
            };
            pageItemInfoDic.Add(17, itemInfo);
            
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面, showType = PageItemShowType.缩放, 
                showDelay = 0.2f
            };
            pageItemInfoDic.Add(18, itemInfo);
            
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面, showType = PageItemShowType.缩放, 
                showDelay = 0.2f
            };
            pageItemInfoDic.Add(19, itemInfo);
        }
    }
}
