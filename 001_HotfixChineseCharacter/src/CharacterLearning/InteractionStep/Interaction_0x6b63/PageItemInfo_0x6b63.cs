/*
 * Builds a fixed table of six page-item display settings keyed 0 to 5, filled once by the
 * constructor. All six use the 缩放 show type and differ in side, delay, duration and sizeRange.
 * Entry 0 sets no sizeRange and entry 2 sets no showDuration, so those fields keep PageItemInfo's
 * defaults. Calling SetPageItemInfo a second time on the same object throws, because
 * Dictionary.Add rejects keys that are already present.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6b63
{
    public class PageItemInfo_0x6b63
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x6b63()
        {
            SetPageItemInfo();
        }
        
        public void SetPageItemInfo()
        {
            var info = default(PageItemInfo);
            info = new PageItemInfo() {side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.25f, showDuration = 0.3f};
            pageItemInfoDic.Add(0, info);

            info = new PageItemInfo() {side = PageItemSide.左面, showType = PageItemShowType.缩放, showDelay = 0.1f, showDuration = 0.4f, sizeRange = new Vector2(0, 0.75f)};
            pageItemInfoDic.Add(1, info);
            
            info = new PageItemInfo() {side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.1f, sizeRange = new Vector2(0, 0.75f)};
            pageItemInfoDic.Add(2, info);
            
            info = new PageItemInfo() {side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.1f, showDuration = 0.4f, sizeRange = new Vector2(0, 0.75f)};
            pageItemInfoDic.Add(3, info);
            
            info = new PageItemInfo() {side = PageItemSide.右面, showType = PageItemShowType.缩放, showDelay = 0.1f, showDuration = 0.3f, sizeRange = new Vector2(0, 0.75f)};
            pageItemInfoDic.Add(4, info);

            info = new PageItemInfo() {side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = 0.1f, showDuration = 0.5f, sizeRange = new Vector2(0, 0.75f)};
            pageItemInfoDic.Add(5, info);
        }
    }
}
