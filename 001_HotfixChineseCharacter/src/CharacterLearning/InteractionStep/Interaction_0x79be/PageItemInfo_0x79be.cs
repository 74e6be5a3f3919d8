/*
 * Builds a fixed table of seven page-item display settings, keyed 0 to 6 and filled by the
 * constructor. Each entry sets a side and a show type, plus optional delays and durations. Fields
 * that are left out keep the PageItemInfo defaults. Entry 2 is the only one using 位移, so it is the
 * only one with start and end positions.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x79be
{
    using System.Collections.Generic;
    using UnityEngine;

    public class PageItemInfo_0x79be
    {
        public Dictionary<int,PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x79be()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Uses Dictionary.Add, so calling this again after construction throws on the duplicate
        /// keys.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo = null;
            // Entry 0 has no showDelay, so it uses the default.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                disappearDuration = 0.4f
            };
            pageItemInfoDic.Add(0,pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
                disappearDuration = 0.5f
            };
            pageItemInfoDic.Add(1,pageItemInfo);
            // Only y changes, from -3.16 to about -2.89: a rise of about 0.27 units over 0.3 s,
            // after a 0.3 s delay.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0.3f,
                showDuration = 0.3f,
                disappearDuration = 0.1f,
                startPos = new Vector3(0.8515003f,-3.16f,-0.2797232f),
                endPos = new Vector3(0.8515003f, -2.890048f, -0.2797232f)
            };
            pageItemInfoDic.Add(2,pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
                disappearDuration = 0.4f
            };
            pageItemInfoDic.Add(3,pageItemInfo);
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.4f,
                disappearDuration = 0.5f
            };
            pageItemInfoDic.Add(4,pageItemInfo);  
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.35f,
                disappearDuration = 0.5f
            };
            pageItemInfoDic.Add(5,pageItemInfo);  
            // Entry 6 sets no disappearDuration, so it keeps the PageItemInfo default.
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.38f
            };
            pageItemInfoDic.Add(6,pageItemInfo);  
        }
    }
}
