/*
 * Builds the page-item settings for interaction 0x8f66, keyed by index and filled when the object
 * is constructed. It holds a single entry: a centred item that moves from y = -3.73 to y = -2.846
 * over 0.3 s after a 0.2 s delay.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8f66
{
    public class PageItemInfo_0x8f66
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_0x8f66()
        {
            SetPageItemInfo();
        }
        
        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo = null;
            pageItemInfo = new PageItemInfo
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0.2f,
                showDuration = 0.3f,
                showTweenEase = Ease.Linear,
                startPos = new Vector3(0, -3.73f, 0),
                endPos = new Vector3(0, -2.846f, 0)
            };
            // `Dictionary.Add` throws on a duplicate key, so calling `SetPageItemInfo` a second
            // time on the same instance throws.
            pageItemInfoDic.Add(0,pageItemInfo);
        }
    }

}
