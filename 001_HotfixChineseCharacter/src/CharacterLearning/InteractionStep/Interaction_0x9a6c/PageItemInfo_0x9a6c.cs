/*
 * Builds the show settings for seven page items, keyed 0 to 6, when the object is constructed.
 * Each entry gives the page side (左面, 中间 or 右面), the show type (缩放 or 位移) and a show delay in
 * seconds. The delays are not in key order: 0.1, 0.4, 0.35, 0.3, 0.15, 0.25 and 0.45. Entry 2 is
 * the only one that moves, and entry 6 is the only one with its own ease. Calling SetPageItemInfo
 * a second time on the same instance throws, because Dictionary.Add rejects keys that already
 * exist.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9a6c
{
    public class PageItemInfo_0x9a6c
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        
        public PageItemInfo_0x9a6c()
        {
            SetPageItemInfo();
        }
        
        /// <summary>
        /// 设置页面信息
        /// </summary>
        public void SetPageItemInfo()
        {
            // One variable is reused for every entry; each Add stores the new object, so earlier
            // entries are not changed.
            PageItemInfo pageItemInfo = null;
            
                pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f,
                
            };
            pageItemInfoDic.Add(0, pageItemInfo);
            
            
            
                pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.4f,
                
            };
            pageItemInfoDic.Add(1, pageItemInfo);
            
            
            
                // Moves at a fixed x and z from y -1.8 up to y -1.061165, a rise of 0.738835, and
                // uses a 0.15 s disappear duration that no other entry sets.
                pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0.35f,
                disappearDuration = 0.15f,
                startPos = new Vector3(0.9670834f, -1.8f, 0.03918345f),
                endPos = new Vector3(0.9670834f, -1.061165f, 0.03918345f)
            };
            pageItemInfoDic.Add(2, pageItemInfo);
            
            
            
                pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
                
            };
            pageItemInfoDic.Add(3, pageItemInfo);
            
            
            
                pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f,
                
            };
            pageItemInfoDic.Add(4, pageItemInfo);
            
            
                pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f,
                
            };
            pageItemInfoDic.Add(5, pageItemInfo);
            
            
                // Only this entry sets showTweenEase; the others keep PageItemInfo's default.
                pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.45f,
                showTweenEase = Ease.Linear
            };
            pageItemInfoDic.Add(6, pageItemInfo);
            
            
        }
    }
}
