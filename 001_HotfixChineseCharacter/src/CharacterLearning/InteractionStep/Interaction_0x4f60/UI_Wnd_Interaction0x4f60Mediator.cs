/*
 * Drives the interaction window's four numbered slots, each with a think box, its content, and an
 * arrow. HandleNotices reads a slot number from args[0] (1 to 4), picks that slot's view objects
 * and calls the matching helper; any other number is ignored. Think boxes pop in by scale and then
 * pulse, and their content shows one child chosen by NiFruitType. Arrows bob in a looping tween
 * that is built once per arrow and reused. Once a slot is disabled through
 * DISABLE_SHOW_ARROW_IMAGE, later show or hide requests leave that arrow as it is. ShowTips
 * attaches a shake hint widget to a slot's content.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4f60
{
    public class UI_Wnd_Interaction0x4f60Mediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_Interaction0x4f60Mediator";
        private readonly UI_Wnd_Interaction0x4f60View _view;
        
        /// <summary>
        /// One looping arrow tween per slot, null until PlayAnim first builds it; it is passed by
        /// ref so the build is kept in the field.
        /// </summary>
        private Tween _hintTween1;
        private Tween _hintTween2;
        private Tween _hintTween3;
        private Tween _hintTween4;

        /// <summary>
        /// Set to true per slot by DISABLE_SHOW_ARROW_IMAGE; this class never sets them back to
        /// false, so a disabled arrow stays frozen in its last shown or hidden state.
        /// </summary>
        private bool _isArrowShow1;
        private bool _isArrowShow2;
        private bool _isArrowShow3;
        private bool _isArrowShow4;

        public UI_Wnd_Interaction0x4f60Mediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_Interaction0x4f60View;
        }

        /// <summary>
        /// Only these notice names reach HandleNotices; every case below matches one of them.
        /// </summary>
        public override List<string> ListenNotices()
        {
            return new List<string>
            {
                Z_0x4f60Cmds.INIT_THINK_BOX,
                Z_0x4f60Cmds.SHOW_THINK_BOX,
                Z_0x4f60Cmds.HIDE_THINK_BOX,
                Z_0x4f60Cmds.SHOW_THINK_CONTEXT,
                Z_0x4f60Cmds.IS_SHOW_ARROW_IMAGE,
                Z_0x4f60Cmds.DISABLE_SHOW_ARROW_IMAGE,
                Z_0x4f60Cmds.SHOW_TIPS
            };
        }
        
         public override void HandleNotices(string name, params object[] args)
        {
            switch (name)
            {
                case Z_0x4f60Cmds.INIT_THINK_BOX:
                
                    // args[0] must be a boxed int; the unboxing cast fails for any other type, and
                    // numbers other than 1 to 4 do nothing.
                    switch ((int)args[0])
                    {
                        case 1:
                            InitThinkBox(_view.ThinkBox1.transform, _view.ThinkContext1.transform);
                            break;
                        case 2:
                            InitThinkBox(_view.ThinkBox2.transform, _view.ThinkContext2.transform);
                            break;
                        case 3:
                            InitThinkBox(_view.ThinkBox3.transform, _view.ThinkContext3.transform);
                            break;
                        case 4:
                            InitThinkBox(_view.ThinkBox4.transform, _view.ThinkContext4.transform);
                            break;
                    }
                    break;
                case Z_0x4f60Cmds.SHOW_THINK_BOX:
                    switch ((int)args[0])
                    {
                        case 1:
                            ShowThinkBox(_view.ThinkBox1.transform);
                            break;
                        case 2:
                            ShowThinkBox(_view.ThinkBox2.transform);
                            break;
                        case 3:
                            ShowThinkBox(_view.ThinkBox3.transform);
                            break;
                        case 4:
                            ShowThinkBox(_view.ThinkBox4.transform);
                            break;
                    }
                    break;
                case Z_0x4f60Cmds.HIDE_THINK_BOX:
                    switch ((int)args[0])
                    {
                        case 1:
                            HideThinkBox(_view.ThinkBox1.transform);
                            break;
                        case 2:
                            HideThinkBox(_view.ThinkBox2.transform);
                            break;
                        case 3:
                            HideThinkBox(_view.ThinkBox3.transform);
                            break;
                        case 4:
                            HideThinkBox(_view.ThinkBox4.transform);
                            break;
                    }
                    break;
                    
                case Z_0x4f60Cmds.SHOW_THINK_CONTEXT:
                    // SHOW_THINK_CONTEXT carries two arguments: the slot number in args[0] and the
                    // fruit in args[1], which must be a boxed NiFruitType.
                    NiFruitType type = (NiFruitType)args[1];
                    switch ((int)args[0])
                    {
                        case 1:
                            ShowThinkContext(_view.ThinkContext1.transform, type);
                            break;
                        case 2:
                            ShowThinkContext(_view.ThinkContext2.transform, type);
                            break;
                        case 3:
                            ShowThinkContext(_view.ThinkContext3.transform,type);
                            break;
                        case 4:
                            ShowThinkContext(_view.ThinkContext4.transform,type);
                            break;
                    }
                    break;
                 case Z_0x4f60Cmds.IS_SHOW_ARROW_IMAGE:
                     // This notice acts on all four arrows at once and takes its show/hide flag
                     // from args[1]; args[0] is not read here. Slots already disabled are skipped.
                     if (_isArrowShow1 == false)
                         ShowArrow(_view.Arrow1.gameObject, ref _hintTween1, (bool)args[1]);
                     if (_isArrowShow2 == false)
                         ShowArrow(_view.Arrow2.gameObject, ref _hintTween2, (bool)args[1]);
                     if (_isArrowShow3 == false)
                         ShowArrow(_view.Arrow3.gameObject, ref _hintTween3, (bool)args[1]);
                     if (_isArrowShow4 == false)
                         ShowArrow(_view.Arrow4.gameObject, ref _hintTween4, (bool)args[1]);
                     break;
                 case Z_0x4f60Cmds.DISABLE_SHOW_ARROW_IMAGE:
                     // Disabling only sets the flag and leaves the arrow in whatever state it was
                     // last put in.
                     switch ((int)args[0])
                     {
                         case 1:
                             _isArrowShow1 = true;
                             break;
                         case 2:
                             _isArrowShow2 = true;
                             break;
                         case 3:
                             _isArrowShow3 = true;
                             break;
                         case 4:
                             _isArrowShow4 = true;
                             break;
                     }
                     break;
                    
                case Z_0x4f60Cmds.SHOW_TIPS:
                    switch ((int)args[0])
                    {
                        case 1:
                            ShowTips(_view.ThinkContext1.transform);
                            break;
                        case 2:
                            ShowTips(_view.ThinkContext2.transform);
                            break;
                        case 3:
                            ShowTips(_view.ThinkContext3.transform);
                            break;
                        case 4:
                            ShowTips(_view.ThinkContext4.transform);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Showing activates the arrow and restarts its bob from the beginning. Hiding deactivates
        /// it and rewinds an existing tween to time 0 without playing, so the next show starts from
        /// the rest position.
        /// </summary>
        void ShowArrow(GameObject gameObject, ref Tween hitTween, bool isShow)
        {
            gameObject.SetActive(isShow);
            if (isShow)
            {
                PlayAnim(gameObject, ref hitTween);
            }
            else
            {
                if (hitTween != null)
                {
                    hitTween.Pause();
                    hitTween.Goto(0.0f, false);
                }
            }
        }

        public void InitThinkBox(Transform thinkBox,Transform thinkContext)
        {
            // A zero scale hides the box until ShowThinkBox grows it, and all content children
            // start inactive until ShowThinkContext picks one.
            thinkBox.localScale = Vector3.zero;
            for (int i = 0; i < thinkContext.childCount; i++)
            {
                thinkContext.GetChild(i).gameObject.SetActive(false);
            }
        }
        
        public void ShowThinkBox(Transform thinkBox,float time = 0.2f)
        {
            // Killing first drops any running grow, pulse or shrink, so repeated shows do not
            // stack tweens on the same transform.
            thinkBox.DOKill();
            thinkBox.DOScale(Vector3.one, time).SetLink(thinkBox.gameObject).OnComplete(() =>
            {
                // After the grow completes, the box pulses between scale 1 and 1.05 every 0.8 s
                // with no end. Only DOKill in a later show or hide, or the destruction of the
                // linked object, stops it.
                thinkBox.DOScale(Vector3.one * 1.05f,0.8f).SetEase(Ease.Linear).SetLoops(-1,LoopType.Yoyo).SetLink(thinkBox.gameObject);
            });
        }
        
        public void HideThinkBox(Transform thinkBox,float time = 0.2f)
        {
            // The kill also stops the endless pulse that ShowThinkBox started; without it, the
            // pulse would fight the shrink.
            thinkBox.DOKill();
            thinkBox.DOScale(Vector3.zero, time).SetLink(thinkBox.gameObject);
        }

        public void ShowThinkContext(Transform thinkContext,NiFruitType type)
        {
            for (int i = 0; i < thinkContext.childCount; i++)
            {
                // Child index and enum value must line up. For example, Apple is 2, so only the
                // third child is active; a value at or above childCount leaves every child hidden.
                if (i == (int)type)
                {
                    thinkContext.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    thinkContext.GetChild(i).gameObject.SetActive(false);
                }
            }
        }

        public void ShowTips(Transform thinkContext)
        {
            // A new hint widget is added on every call, tuned to a 15° turn, 0.06 s per shake, two
            // shakes and audio on, then fired once.
            DragShakeTipHint_Widget dragShakeTipHintWidget = AddWidget<DragShakeTipHint_Widget>(thinkContext);
            dragShakeTipHintWidget.hintRotate = 15;
            dragShakeTipHintWidget.hintTime = 0.06f;
            dragShakeTipHintWidget.shakeNum = 2;
            dragShakeTipHintWidget.isPlayAudio = true;
            dragShakeTipHintWidget.HintOnce();
        }

        /// <summary>
        /// upDir sets the bob distance: the arrow moves down by 2 × upDir (50 units by default) and
        /// back, so each loop ends where it started.
        /// </summary>
        public void PlayAnim(GameObject arrow, ref Tween hintTween, float upDir = 25f)
        {
            // The tween is built only once per arrow. Auto-kill is off so it survives completion
            // and can be rewound, and a null check is enough to tell whether it exists.
            if (hintTween == null)
            {
                RectTransform component = arrow.GetComponent<RectTransform>();
                // One loop is 0.5 s down, 0.2 s pause, 0.5 s up and 0.1 s pause, 1.3 s in all. The
                // relative blendable moves keep the arrow's base position, and SetLink ties the
                // tween's life to the arrow.
                hintTween = DOTween.Sequence().SetLink(arrow).Append(component.DOBlendableLocalMoveBy(Vector3.up * -upDir * 2f, 0.5f).SetEase(Ease.Linear).SetLink(arrow)).AppendInterval(0.2f)
                    .Append(component.DOBlendableLocalMoveBy(Vector3.up * upDir * 2f, 0.5f).SetEase(Ease.Linear).SetLink(arrow))
                    .AppendInterval(0.1f)
                    .SetLoops(-1)
                    .SetAutoKill(autoKillOnCompletion: false);
            }
            // Pausing and then Goto(0, true) restarts the bob from its first frame on every show,
            // instead of continuing mid-loop.
            hintTween.Pause();
            hintTween.Goto(0.0f, true);
        }
    }
}
