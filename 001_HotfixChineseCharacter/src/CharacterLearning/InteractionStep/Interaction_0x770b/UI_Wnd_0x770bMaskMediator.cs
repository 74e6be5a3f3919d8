/*
 * Mediator for the 0x770b mask window. It listens for one notice, z_0x770bcmds_mask_change, and
 * fades the view's mask image in or out with DOTween.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x770b
{
    public class UI_Wnd_0x770bMaskMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_0x770bMaskMediator";
        private readonly UI_Wnd_0x770bMaskView _view;
        public UI_Wnd_0x770bMaskMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_0x770bMaskView;
        }
        public override List<string> ListenNotices()
        {
            var res = new List<string>();
            res.Add("z_0x770bcmds_mask_change");
            return res;
        }

        /// <summary>
        /// Notice layout: one argument is just the show flag; any other count must carry the flag
        /// followed by two floats, the fade time and the delay, which are cast directly.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            if (name == "z_0x770bcmds_mask_change")
            {
                if (args.Length == 1)
                {
                    IsShowMask((bool)args[0]);
                }
                else
                {
                    IsShowMask((bool)args[0], (float)args[1], (float)args[2]);
                }
            }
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

        /// <summary>
        /// Showing always fades to alpha 0.4 over 0.5 s, so time and delatTime only shape the fade
        /// out. Example: IsShowMask(false) waits 0.5 s, then fades to 0 over 0.3 s with InQuad
        /// easing. SetLink ties each tween to the image's GameObject, so destroying it kills the
        /// tween.
        /// </summary>
        public void IsShowMask(bool isShow, float time = 0.3f, float delatTime = 0.5f)
        {
            if (isShow)
            {
                _view.Mask__2_Image.DOFade(0.4f, 0.5f).SetLink(_view.Mask__2_Image.gameObject);
            }
            else
            {
                _view.Mask__2_Image.DOFade(0, time).SetEase(Ease.InQuad).SetDelay(delatTime).SetLink(_view.Mask__2_Image.gameObject);
            }

        }
    }
}
