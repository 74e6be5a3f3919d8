/*
 * A window view whose prefab lives at AB. It creates its mediator and finds the "bg" and "Content"
 * children, which the mediator resizes and slides to show or hide the option bar.
 */
using UnityEngine;

namespace  Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    /// <summary>
    /// 通用选项栏View
    /// </summary>
    public class UI_Wnd_CommonOptionBarView : WindowView
    {
        public const string AB = "interactionstep.seg/prefab/ui_wnd_commonoptionbar.prefab";

        public RectTransform Bg_RectTransform { get; private set; }       //选项栏背景
        public RectTransform Content_RectTransform { get; private set; }       //总Content
        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_CommonOptionBarMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            Bg_RectTransform = BaseView.FindObject("bg", transform).GetComponent<RectTransform>();
            Content_RectTransform = BaseView.FindObject("Content", transform).GetComponent<RectTransform>();
        }
    }
}
