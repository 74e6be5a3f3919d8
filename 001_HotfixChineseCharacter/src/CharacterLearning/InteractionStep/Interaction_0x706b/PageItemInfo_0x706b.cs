/*
 * Fills a dictionary with display settings for five page items, keyed 0 to 4, each giving a page
 * side, a show style and timings. The constructor runs the setup, so a new instance is ready to
 * pass on as soon as it is built.
 */
using System.Collections.Generic;
using UnityEngine;
using Hotfix;
using static Hotfix.AppCore;
using static ILRuntime.Redstone.ILRSCoroutine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x706b
{
    public class PageItemInfo_0x706b
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x706b()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo = null;

            // Item 0 sets no showDelay, so it keeps that field's default value.
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,  
                showType = PageItemShowType.缩放, 
                disappearDuration = 0.4f,
            };
            // Dictionary.Add throws ArgumentException on a duplicate key, so calling
            // SetPageItemInfo a second time on the same instance throws at key 0.
            pageItemInfoDic.Add(0, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,  
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                disappearDuration = 0.5f,
            };
            pageItemInfoDic.Add(1, pageItemInfo);

            // Item 2 moves instead of scaling: y rises from -3.16 to -2.890048 (about 0.27) with x
            // and z fixed. The move takes 0.3 s and starts after a 0.3 s delay.
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,  
                showType = PageItemShowType.位移,
                showDelay = 0.3f,
                showDuration = 0.3f,
                disappearDuration = 0.1f,
                startPos = new Vector3(0.8515003f, -3.16f, -0.2797232f),
                endPos = new Vector3(0.8515003f, -2.890048f, -0.2797232f),
            };
            pageItemInfoDic.Add(2, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,  
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
                disappearDuration = 0.4f,
            };
            pageItemInfoDic.Add(3, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,  
                showType = PageItemShowType.缩放,
                showDelay = 0.35f,
                disappearDuration = 0.5f,
            };
            pageItemInfoDic.Add(4, pageItemInfo);
        }

    }

}
