/*
 * Guide frame view. InitFinder finds the child 正确提示特效 under the frame and caches it together with
 * its RectTransform. This is the object the guide mediator moves, plays and hides. InitMediator
 * creates UI_Frm_GuideMediator and registers it with this view.
 */
using PureMVC.Core;
using System;
using XPI;
using UnityEngine;
using Random = UnityEngine.Random;
using Vector3 = UnityEngine.Vector3;

namespace Hotfix.ChineseCharacter.History
{
    public class UI_Frm_GuideView : WindowView
    {
        public const string AB = "historystory.seg/prefab/ui_frm_guide.prefab";

        public GameObject RightTipEffect { get; private set; }

        public RectTransform RightTipEffect_RectTransform { get; private set; }

        protected override void InitMediator()
        {
            var mediator = new UI_Frm_GuideMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            RightTipEffect = BaseView.FindObject("正确提示特效", transform);
            RightTipEffect_RectTransform = RightTipEffect.GetComponent<RectTransform>();
        }

    }
}
