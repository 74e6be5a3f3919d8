/*
 * Holds a fixed table of eleven page item entries keyed 0 to 10, built by the constructor. Every
 * entry uses showType 缩放 with a 0.3 s duration and differs only in side and showDelay. Delays
 * range from 0.1 s for keys 3 and 7 up to 0.35 s for key 0.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine.Playables;
using App.Main;
using UnityEngine.Assertions;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5929
{
    public class PageItemInfo_0x5929
    {
        /// <summary>
        /// Filled once when the object is constructed; consumers look entries up by integer key.
        /// </summary>
        public Dictionary<int,PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        
        public PageItemInfo_0x5929()
        {
            SetPageItemInfo();
        }
        
        /// <summary>
        /// Uses Dictionary.Add, which throws ArgumentException on a key that is already present.
        /// Calling this again on an already constructed instance therefore throws at key 0.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo = null;
            // The "* 1" factor leaves the delay unchanged; this entry appears after 0.35 s and
            // then scales in over 0.3 s.
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.35f * 1,
                showDuration = 0.3f,
            };
            pageItemInfoDic.Add(0, pageItemInfo);
            
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f * 1,
                showDuration = 0.3f,
            };
            pageItemInfoDic.Add(1, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f * 1,
                showDuration = 0.3f,
            };
            pageItemInfoDic.Add(2, pageItemInfo);
            
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f * 1,
                showDuration = 0.3f,
            };
            pageItemInfoDic.Add(3, pageItemInfo);
            
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f * 1,
                showDuration = 0.3f,
            };
            pageItemInfoDic.Add(4, pageItemInfo);
            
                
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f * 1,
                showDuration = 0.3f,
            };
            pageItemInfoDic.Add(5, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f * 1,
                showDuration = 0.3f,
            };
            pageItemInfoDic.Add(6, pageItemInfo);


            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f * 1,
                showDuration = 0.3f,
            };
            pageItemInfoDic.Add(7, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f * 1,
                showDuration = 0.3f,
            };
            pageItemInfoDic.Add(8, pageItemInfo);
            
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f * 1,
                showDuration = 0.3f,
            };
            pageItemInfoDic.Add(9, pageItemInfo);
            
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f * 1,
                showDuration = 0.3f,
            };
            pageItemInfoDic.Add(10, pageItemInfo);
            
        }

    }
}
