/*
 * Drives the dotted-line images of the UI_Wnd_0x4e2dView window from notices. There are two
 * groups, biscuit and cake, with three lines each, indexed 0 to 2. A show notice enables one line
 * and starts an endless fade-in and fade-out on it. A hide notice disables all three lines in the
 * group, kills their tweens and resets their colour.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e2d
{
    public class UI_Wnd_0x4e2dMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_0x4e2dMediator";

        /// <summary>
        /// Set with an "as" cast in the constructor; it is null if the view component is not a
        /// UI_Wnd_0x4e2dView, and every handler would then throw.
        /// </summary>
        private readonly UI_Wnd_0x4e2dView _view;

        public UI_Wnd_0x4e2dMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_0x4e2dView;
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }

        /// <summary>
        /// A new list is built on each call, so repeated calls do not add duplicate names.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> noticeNames = new List<string>();
            noticeNames.Add("interaction_0x4e2dcmds_show_biscuit_dot_line");
            noticeNames.Add("interaction_0x4e2dcmds_show_cake_dot_line");
            noticeNames.Add("interaction_0x4e2dcmds_hide_biscuit_dot_line");
            noticeNames.Add("interaction_0x4e2dcmds_hide_cake_dot_line");

            return noticeNames;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "interaction_0x4e2dcmds_show_biscuit_dot_line":
                {
                    // args[0] must be a boxed int from 0 to 2 that chooses the line.
                    ShowBiscuitImage((int)args[0]);
                    break;
                }
                case "interaction_0x4e2dcmds_show_cake_dot_line":
                {
                    ShowCakeImage((int)args[0]);
                    break;
                }
                case "interaction_0x4e2dcmds_hide_biscuit_dot_line":
                {
                    HideBiscuitImage();
                    break;
                }
                case "interaction_0x4e2dcmds_hide_cake_dot_line":
                {
                    HideCakeImage();
                    break;
                }
            }
        }

        /// <summary>
        /// Any index other than 0, 1 or 2 does nothing.
        /// </summary>
        private void ShowBiscuitImage(int i)
        {
            switch (i)
            {
                case 0:
                {
                    _view.BiscuitLine0_Image.enabled = true;
                    IsShowTip(_view.BiscuitLine0_Image);
                    break;
                }
                case 1:
                {
                    _view.BiscuitLine1_Image.enabled = true;
                    IsShowTip(_view.BiscuitLine1_Image);
                    break;
                }
                case 2:
                {
                    _view.BiscuitLine2_Image.enabled = true;
                    IsShowTip(_view.BiscuitLine2_Image);
                    break;
                }
            }
        }

        /// <summary>
        /// Maps indices to lines in the same way as ShowBiscuitImage, using the cake images.
        /// </summary>
        private void ShowCakeImage(int i)
        {
            switch (i)
            {
                case 0:
                {
                    _view.CakeLine0_Image.enabled = true;
                    IsShowTip(_view.CakeLine0_Image);
                    break;
                }
                case 1:
                {
                    _view.CakeLine1_Image.enabled = true;
                    IsShowTip(_view.CakeLine1_Image);
                    break;
                }
                case 2:
                {
                    _view.CakeLine2_Image.enabled = true;
                    IsShowTip(_view.CakeLine2_Image);
                    break;
                }
            }
        }

        /// <summary>
        /// Hides every biscuit line, whichever ones were shown.
        /// </summary>
        private void HideBiscuitImage()
        {
            _view.BiscuitLine0_Image.enabled = false;
            IsShowTip(_view.BiscuitLine0_Image, false);
            _view.BiscuitLine1_Image.enabled = false;
            IsShowTip(_view.BiscuitLine1_Image, false);
            _view.BiscuitLine2_Image.enabled = false;
            IsShowTip(_view.BiscuitLine2_Image, false);
        }

        private void HideCakeImage()
        {
            _view.CakeLine0_Image.enabled = false;
            IsShowTip(_view.CakeLine0_Image, false);
            _view.CakeLine1_Image.enabled = false;
            IsShowTip(_view.CakeLine1_Image, false);
            _view.CakeLine2_Image.enabled = false;
            IsShowTip(_view.CakeLine2_Image, false);
        }

        /// <summary>
        /// With isShow true, this starts an endless blink: 1 s fade to alpha 0, then 1 s back to 1,
        /// then a 0.1 s pause, so each loop is 2.1 s. SetTarget(img) makes img.DOKill() reach the
        /// sequence, and SetLink ends it when the image's GameObject is destroyed.
        /// </summary>
        private void IsShowTip(Image img, bool isShow=true)
        {
            if (isShow)
            {
                DOTween.Sequence()
                    .Append(img.DOFade(0f, 1f).SetEase(Ease.Linear).SetLink(img.gameObject))
                    .Append(img.DOFade(1f, 1f).SetEase(Ease.Linear).SetLink(img.gameObject))
                    .AppendInterval(0.1f)
                    .SetLoops(-1)
                    .SetTarget(img)
                    .SetLink(img.gameObject);
            }
            else
            {
                // Stops the blink sequence and the nested fades, which all target img.
                img.DOKill();
                // Sets the full colour to white, not only alpha 1, so any tint on the image is
                // replaced.
                img.color = Color.white;
            }
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
        }
    }
}
