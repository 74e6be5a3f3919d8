/*
 * Display settings for the ten page items of the 0x591a step, keyed 0 to 9 and built once in the
 * constructor. Each entry gives a side, the scale show type and a 0.2 s disappear time; item 0
 * alone sets a 0.2 s show duration instead of a delay, item 8 uses side 无, and the rest stagger
 * their appearance with delays from 0.1 to 0.25 s.
 */
using System.Collections.Generic;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x591a
{
    public class PageItemInfo_0x591a
    {
        public Dictionary<int,PageItemInfo>pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x591a()
        {
            SetPageItemInfo();
        }

        /// <summary>
        /// Dictionary.Add throws on a repeated key, so calling this again on the same instance
        /// throws ArgumentException at key 0.
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo info = null;
            info = new PageItemInfo{side = PageItemSide.中间,showType = PageItemShowType.缩放,showDuration = 0.2f,disappearDuration = 0.2f};
            pageItemInfoDic.Add(0,info);
            info = new PageItemInfo{side = PageItemSide.右面,showType = PageItemShowType.缩放,showDelay = 0.15f,disappearDuration = 0.2f};
            pageItemInfoDic.Add(1,info);
            info = new PageItemInfo{side = PageItemSide.左面,showType = PageItemShowType.缩放,showDelay = 0.1f,disappearDuration = 0.2f};
            pageItemInfoDic.Add(2,info);
            info = new PageItemInfo{side = PageItemSide.左面,showType = PageItemShowType.缩放,showDelay = 0.18f,disappearDuration = 0.2f};
            pageItemInfoDic.Add(3,info);
            info = new PageItemInfo{side = PageItemSide.右面,showType = PageItemShowType.缩放,showDelay = 0.2f,disappearDuration = 0.2f};
            pageItemInfoDic.Add(4,info);
            info = new PageItemInfo{side = PageItemSide.右面,showType = PageItemShowType.缩放,showDelay = 0.22f,disappearDuration = 0.2f};
            pageItemInfoDic.Add(5,info);
            info = new PageItemInfo{side = PageItemSide.左面,showType = PageItemShowType.缩放,showDelay = 0.25f,disappearDuration = 0.2f};
            pageItemInfoDic.Add(6,info);
            info = new PageItemInfo{side = PageItemSide.左面,showType = PageItemShowType.缩放,showDelay = 0.18f,disappearDuration = 0.2f};
            pageItemInfoDic.Add(7,info);
            info = new PageItemInfo{side = PageItemSide.无,showType = PageItemShowType.缩放,showDelay = 0.1f,disappearDuration = 0.2f};
            pageItemInfoDic.Add(8,info);
            info = new PageItemInfo{side = PageItemSide.右面,showType = PageItemShowType.缩放,showDelay = 0.12f,disappearDuration = 0.2f};
            pageItemInfoDic.Add(9,info);
        }
    }
}
