/*
 * Window view for the finish effect. InitFinder finds the child named 结算特效 and caches its
 * RectTransform. InitMediator registers a mediator that reads both of these values when it shows
 * the effect.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UI_Wnd_FinishEffectView : WindowView
    {
        /// <summary>
        /// 资源地址
        /// </summary>
        public const string AB =
            "unittestingskewer.seg/prefab/ui_wnd_finisheffect.prefab";

        public GameObject Jie_suan_te_xiao { get; private set; }

        public RectTransform Jie_suan_te_xiao_RectTransform { get; private set; }
        protected override void InitMediator()
        {
            UI_Wnd_FinishEffectMediator mediator = new UI_Wnd_FinishEffectMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            Jie_suan_te_xiao = BaseView.FindObject("结算特效", transform);
            // The mediator changes offsets and scale through this cached RectTransform, so it must
            // be set before the finish notice is handled.
            Jie_suan_te_xiao_RectTransform = Jie_suan_te_xiao.GetComponent<RectTransform>();
        }
    }
}
