/*
 * Window view for the draw-card background prefab at the AB path. InitMediator pairs the view with
 * its mediator, and InitFinder caches the _Bg child and its SpriteRenderer, which the mediator's
 * fade tweens depend on.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class UI_Frm_DrawCardBackgroundView : WindowView
    {
        public const string AB = "settlement.seg/prefab/ui_frm_drawcardbackground.prefab";

        public GameObject Bg { get; private set; }

        public SpriteRenderer Bg_SpriteRenderer { get; private set; }

        protected override void InitMediator()
        {
            var mediator = new UI_Frm_DrawCardBackgroundMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            Bg = BaseView.FindObject("_Bg", transform);
            Bg_SpriteRenderer = Bg.GetComponent<SpriteRenderer>();
        }
    }
}
