/*
 * Fades the draw-card background in and out in response to two notice names. The mediator gets its
 * view in the constructor, and HandleNotices acts only on the names that ListenNotices returns,
 * tweening the view's background SpriteRenderer with DOTween. The remaining lifecycle overrides
 * add no behaviour of their own.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class UI_Frm_DrawCardBackgroundMediator : ViewMediator
    {
        public const string NAME = "UI_Frm_DrawCardBackgroundMediator";
        private readonly UI_Frm_DrawCardBackgroundView _view;

        public UI_Frm_DrawCardBackgroundMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // The as cast leaves _view null when the component is not a
            // UI_Frm_DrawCardBackgroundView.
            _view = viewComponent as UI_Frm_DrawCardBackgroundView;
        }

        public override List<string> ListenNotices()
        {
            var list = new List<string>();
            list.Add("settlementcmds_change_background");
            list.Add("settlementcmds_hide_background");
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "settlementcmds_change_background":
                    // Fade and colour run together for 1.5 seconds and both end fully opaque
                    // white. SetLink ties each tween to the background object, so the tween is
                    // killed when that object is destroyed.
                    _view.Bg_SpriteRenderer.DOFade(1f, 1.5f).SetLink(_view.Bg);
                    _view.Bg_SpriteRenderer.DOColor(Color.white, 1.5f).SetLink(_view.Bg);
                    break;
                case "settlementcmds_hide_background":
                    _view.Bg_SpriteRenderer.DOFade(0f, 1f).SetLink(_view.Bg_SpriteRenderer.gameObject);
                    break;
            }
        }

        public override void OnShowed()
        {
            base.OnShowed();
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }
    }
}
