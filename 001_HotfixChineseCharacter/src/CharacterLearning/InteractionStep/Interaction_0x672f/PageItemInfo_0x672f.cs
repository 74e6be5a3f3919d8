/*
 * Holds the appearance settings for six page items, keyed 0 to 5 and built once in the
 * constructor. Item 0 slides up from (0, -0.7, 0) to the origin, starting after 0.15 s and taking
 * 0.3 s with linear easing. Items 1 to 5 scale in, with delays rising from 0.12 s to 0.22 s, on
 * the centre, left, left, right and left sides in turn.
 */
using System.Collections.Generic;
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x672f
{
    public class PageItemInfo_0x672f
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        
        public PageItemInfo_0x672f()
        {
            // Because Dictionary.Add rejects an existing key, calling SetPageItemInfo a second
            // time on the same instance throws ArgumentException.
            SetPageItemInfo();
        }

        /// <summary>
        /// 组件设置
        /// </summary>
        public void SetPageItemInfo()
        {
            // pii is reused only as a variable: each entry gets its own new object, so reassigning
            // pii leaves earlier entries unchanged.
            PageItemInfo pii = null;
            //第一个组件
            pii = new PageItemInfo(){
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDelay = 0.15f,
                showDuration = 0.3f,
                showTweenEase = Ease.Linear,
                disappearTweenEase = Ease.Linear,
                startPos = new UnityEngine.Vector3(0, -0.7f, 0),
                endPos = new UnityEngine.Vector3(0, 0, 0)
            };
            pageItemInfoDic.Add(0,pii);

            //第二个组件
            pii = new PageItemInfo(){
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.12f
            };
            pageItemInfoDic.Add(1,pii);

            //第三个组件
            pii = new PageItemInfo(){
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.16f
            };
            pageItemInfoDic.Add(2,pii);

            //第四个组件
            pii = new PageItemInfo(){
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.18f
            };
            pageItemInfoDic.Add(3,pii);

            //第五个组件
            pii = new PageItemInfo(){
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f
            };
            pageItemInfoDic.Add(4,pii);

            //第六个个组件
            pii = new PageItemInfo(){
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.22f
            };
            pageItemInfoDic.Add(5,pii);

        }

    }
}
