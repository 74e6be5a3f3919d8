/*
 * Drives the turtle-pull interaction. The turtle scales in and a voice line plays while it talks;
 * then the pull control is created, initialised and started so player input can act on it. Screen
 * events from the block and, on TV devices, remote buttons are all funnelled into OnScreenDown,
 * OnScreenDrag and OnScreenUp, which ignore input until pullControl exists. A shadow widget
 * follows the turtle's pelvis from Init onward. The sequence built after the scale-in is kept in
 * _tweens so OnDispose can kill it, and OnDispose also removes the remote-control handlers when
 * they were bound.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using XPI;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9f9f
{
    public class Interaction_0x9f9f_Widget : InteractionBaseWidget
    {
        public TurtleControl_Widget turtle;
        public PullOutBikeControl_Widget pullControl;
        public UpdateShadowWidget shadowWidget;
        public string character;

        /// <summary>
        /// Position of the last screen-down, the origin that OnScreenDrag measures against; it is
        /// zero until the first down.
        /// </summary>
        private Vector2 _downPos;
        private Action _finish;
        private List<Tween> _tweens;
        /// <summary>
        /// Set only once the pull control has started; both the pull control's callback and
        /// OnDispose read it to decide whether to remove the remote handlers.
        /// </summary>
        private bool _isTv;

        public override void Init(Action finishCallBack)
        {
            // Created before anything else so the list exists for the sequence added later;
            // OnDispose also guards against null.
            _tweens = new List<Tween>();
            base.Init(finishCallBack);
            _finish = finishCallBack;
            turtle = AddWidget<TurtleControl_Widget>(turtleTrans);
            shadowWidget = this.AddWidget<UpdateShadowWidget>(shadow);
            shadowWidget.SetFollowTarget(shadowTarget);
            shadowWidget.StartFollow();
            // The scale-in runs 0.3 s with an overshooting ease after a 0.8 s delay, so the pull
            // control appears about 1.1 s after Init. SetLink ties the tween to the turtle's
            // GameObject, so it is killed along with that object.
            turtle.transform.DOScale(1, 0.3f).SetLink(turtle.gameObject).SetEase(Ease.OutBack).SetDelay(0.8f)
                .OnComplete(delegate()
                {
                    pullControl = AddWidget<PullOutBikeControl_Widget>(pullOutBikeTrans);
                    pullControl.character = character;

                    turtle.PlayIdle();
                    // The sequence starts the talk animation and waits exactly the length of the
                    // clip returned by Audio.Voice.Play. It then returns the turtle to idle and
                    // starts the pull.
                    Sequence seq = DOTween.Sequence();
                    seq.AppendCallback(delegate()
                    {
                        turtle.PlayTalk();
                    }).AppendInterval(Audio.Voice.Play("z_0x9f9f.seg/audio/voice/vxzgui001.ogg", false).Length).AppendCallback(
                        delegate()
                        {
                            turtle.PlayIdle();
                            turtle.PlayPullOutIdle();
                            // The third argument is a callback from the pull control that removes
                            // the remote handlers when they were bound.
                            pullControl.Init(turtle, _finish, delegate()
                            {
                                if (_isTv)
                                {
                                    UnBindTvButton();
                                }
                            });
                            
                            pullControl.StartInteraction();

                            // TV detection happens after StartInteraction, so remote buttons only
                            // begin to drive the pull once it is running.
                            _isTv = Hotfix.ChineseCharacter.ChineseCharacterUtility.IsTV();
                            if (_isTv) {
                                BindTvButton();
                            }
                        }).SetLink(turtle.gameObject);
                    _tweens.Add(seq);
                });
        }

        /// <summary>
        /// OK and Down on the remote count as a screen-down at the origin.
        /// </summary>
        private void OnPressButton(object button)
        {
            var arg = (Babybus.Evo.RemoteControl.RemoteControlButton)button;
            if (arg == Babybus.Evo.RemoteControl.RemoteControlButton.ok
             || arg == Babybus.Evo.RemoteControl.RemoteControlButton.Down)
            {
                OnScreenDown(Vector2.zero);
            }
            
        }
        private void OnHoldButton(object button)
        {
            var arg = (Babybus.Evo.RemoteControl.RemoteControlButton)button;
            if (arg == Babybus.Evo.RemoteControl.RemoteControlButton.ok
             || arg == Babybus.Evo.RemoteControl.RemoteControlButton.Down)
            {
                // A fixed (2, 0) against the (0, 0) stored by OnPressButton gives moveDis.x = 2.
                // That clears the threshold of 1 in OnScreenDrag, so holding the button keeps
                // pulling right.
                OnScreenDrag(new Vector2(2, 0));
            }


        }
        private void OnReleaseButton(object button)
        {
            var arg = (Babybus.Evo.RemoteControl.RemoteControlButton)button;
            if (arg == Babybus.Evo.RemoteControl.RemoteControlButton.ok
             || arg == Babybus.Evo.RemoteControl.RemoteControlButton.Down)
            {
                OnScreenUp(Vector2.zero);
            }
            
        }

        public void OnScreenDown(Vector2 downPos)
        {
            // Input that arrives before the scale-in finishes is dropped, because pullControl is
            // created only then.
            if (pullControl == null) return;
            pullControl.OnDown();
            _downPos = downPos;
        }

        public void OnScreenDrag(Vector2 dragPos)
        {
            // Only rightward movement counts. For example, a down at (100, 50) and a drag at
            // (101.5, 80) give x = 1.5 > 1, which calls OnDragRight, while the vertical change is
            // ignored. Every drag event past the threshold calls it again.
            Vector2 moveDis = dragPos - _downPos;
            if (moveDis.x > 1 && pullControl != null)
            {
                pullControl.OnDragRight();
            }
        }

        public void OnScreenUp(Vector3 endPos)
        {
            if (pullControl == null) return;
            pullControl.OnUp();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Kills every stored tween, skipping nulls, and clears the list so that a second
            // dispose finds nothing to kill.
            if (_tweens != null && _tweens.Count > 0)
            {
                for (int i = 0; i < _tweens.Count; i++)
                {
                    Tween tween = _tweens[i];
                    if (tween == null)
                    {
                        continue;
                    }

                    tween.Kill();
                }

                _tweens.Clear();
            }

            if (_isTv)
            {
                UnBindTvButton();
            }
        }
        private void BindTvButton()
        {
            // These three registrations must match the Remove calls in UnBindTvButton, event for
            // event and handler for handler, or the handlers stay attached.
            Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Add("HandlePress", OnPressButton);
            Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Add("HandlePressOrHold", OnHoldButton);
            Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Add("HandleRelease", OnReleaseButton);
        }

        private void UnBindTvButton()
        {
            Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Remove("HandlePress", OnPressButton);
            Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Remove("HandlePressOrHold", OnHoldButton);
            Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Remove("HandleRelease", OnReleaseButton);
        }

        public Transform turtleTrans;
        public Transform pullOutBikeTrans;
        public Transform shadow;
        public Transform shadowTarget;

        protected Interaction_0x9f9f_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Lookups are by child path under this widget's transform. The shadow and its follow
            // target both sit under the same node beneath 乌龟.
            turtleTrans = BaseView.FindObject("乌龟", transform).transform;
            pullOutBikeTrans = BaseView.FindObject("[龟拉车]", transform).transform;
            shadow = BaseView.FindObject("乌龟/龟车绳子_NOani_0/乌龟影子", transform).transform;
            shadowTarget = BaseView.FindObject("乌龟/龟车绳子_NOani_0/pelvis", transform).transform;
        }
    }
}
