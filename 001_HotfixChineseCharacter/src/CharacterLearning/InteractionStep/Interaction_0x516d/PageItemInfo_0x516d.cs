/*
 * Builds a table of show and disappear settings for seven page items, keyed 0 to 6. The
 * constructor fills it, so every new instance holds the full table. Fields left out of an entry
 * keep PageItemInfo's defaults. Calling SetPageItemInfo a second time on the same instance throws,
 * because Dictionary.Add rejects an existing key.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x516d
{
    public class PageItemInfo_0x516d
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x516d()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo info = null;

            //饼干
            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                disappearDuration = 0.4f,
            };
            // Index 0 sets no showDelay, so it uses the default delay.
            pageItemInfoDic.Add(0, info);
            
            //肉棒  
            info = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                disappearDuration = 0.5f,
            };
            pageItemInfoDic.Add(1, info);            
            
            //盘子
            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0.3f,
                showDuration = 0.3f,
                disappearDuration = 0.1f,
                startPos = new Vector3(0.8515003f, -3.16f, -0.2797232f),
                endPos = new Vector3(0.8515003f, -2.890048f, -0.2797232f),
            };
            // This is the only entry that moves instead of scaling. It rises from y -3.16 to about
            // -2.89, roughly 0.27 units, over 0.3 seconds after a 0.3 second delay, with x and z
            // unchanged.
            pageItemInfoDic.Add(2, info);
            
            //老鼠
            info = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
                disappearDuration = 0.4f,
             };
            pageItemInfoDic.Add(3, info);           
            
            //兔子 
            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.4f,
                disappearDuration = 0.5f,
             };
            pageItemInfoDic.Add(4, info);            
            
            //牛丸子
            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.35f,
                disappearDuration = 0.5f,
            };
            pageItemInfoDic.Add(5, info);

            
            //汉字新字教学@丁达尔特效_NOani
            info = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.缩放,
                showDelay = 0.35f,
                disappearDuration = 0.25f,
                disappearTweenEase = Ease.Linear,
            };
            // This is the only entry given a linear disappear ease. Its side is 无, unlike the
            // left, right and middle values used above.
            pageItemInfoDic.Add(6, info);
        }


    }
}
