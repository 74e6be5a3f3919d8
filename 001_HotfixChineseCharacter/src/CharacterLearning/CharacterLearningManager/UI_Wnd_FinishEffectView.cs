/*
 * View for the finish effect. InitFinder caches the "结算特效" child, and InitMediator creates the
 * mediator that shows, hides and resizes it.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.CharacterLearningManager
{
    public class UI_Wnd_FinishEffectView : WindowView
    {
        public const string AB = "_segment#characterlearningmanager/prefab/ui_wnd_finisheffect.prefab";

        // 结算特效 (widget)
        public GameObject FinishEffect { get; private set; }

        protected override void InitMediator()
        {
            var uI_Wnd_FinishEffectMediator = new UI_Wnd_FinishEffectMediator(this);
            PureMVCUtil.InitViewMediator(this, uI_Wnd_FinishEffectMediator);
        }

        protected override void InitFinder()
        {
            var tf = this.transform;
            // The mediator reads this object's RectTransform at registration and toggles it on and
            // off.
            FinishEffect = BaseView.FindObject("结算特效", tf);
        }
    }
}
