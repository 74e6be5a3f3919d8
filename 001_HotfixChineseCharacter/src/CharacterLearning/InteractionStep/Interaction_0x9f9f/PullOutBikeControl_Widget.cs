/*
 * Runs a rope-pulling game in which the turtle pulls a scooter out with repeated rightward drags.
 * Init must come first: it binds the turtle, registers OnPullOutBike as its pull-out callback,
 * resets the count and adds the audio hint widget. StartInteraction then opens the screen-drag
 * check and the progress bar and starts the hints. OnDown, OnDragRight and OnUp share the turtle's
 * isReadyToPull flag together with _hasUp and _isReadyToUp, so each pull springs back only once
 * its delay has passed and the finger is lifted. The final pull leads through the turtle to
 * OnPullOutBike, which closes the UI and plays a voice, then hides the turtle and calls the finish
 * callback one second later.
 */
using System;
using UnityEngine;
using Hotfix.ChineseCharacter;
using DG.Tweening;
using Cinemachine;
using TMPro;
using UnityEngine.Timeline;
using Babybus.Evo.Caching;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9f9f
{
    public class PullOutBikeControl_Widget : BaseWidgetWithSObject
    {
        public bool isNeedGuide = false;
        public string character;
        /// <summary>
        /// Pull number that triggers the pull-out. With the default of 3, pull 1 uses level 1, pull
        /// 2 uses level 2 and pull 3 uses level 3.
        /// </summary>
        public int targetPullCount = 3;
        public float[] barBackDelays = new float[3];
        public float distance = 150;

        private int _pullCount;
        private TurtleControl_Widget _turtle;
        private Action _finishCallback;
        private Action _unBindTvButton;
        private Coroutine _waitToHintCor;

        private bool _isTv;
        /// <summary>
        /// _hasUp means the finger lifted before the pull's delay ran out; _isReadyToUp means the
        /// delay ran out first. Whichever event comes second runs UpAction.
        /// </summary>
        private bool _hasUp;
        private bool _isReadyToUp;


        private AudioHintManagerWidget _audioHintManagerWidget;

        protected PullOutBikeControl_Widget(Transform transform) : base(transform)
        {
        }

        public void Init(TurtleControl_Widget turtle, Action finish, Action unBindTvButton)
        {
            _isTv = Hotfix.ChineseCharacter.ChineseCharacterUtility.IsTV();
            _turtle = turtle;
            _turtle.SetPullOutCallback(OnPullOutBike);

            _pullCount = 0;
            _finishCallback = finish;
            _unBindTvButton = unBindTvButton;


            _audioHintManagerWidget = AddWidget<AudioHintManagerWidget>(transform);
        }

        public void StartInteraction()
        {
            _turtle.isReadyToPull = true;
            AppCore.UI.Show(UIs.FrmScreenDownCheck);
            AppCore.Facade.SendNotification("screendowncmds_register_drag_screen_event_2d");
            AppCore.UI.Show(UIs.WndCompetitionBar);
            // Anchors the bar 1.5 units left of and 1.5 units above the turtle's position.
            AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar", new object[] { _turtle.transform.position + new Vector3(-1.5f, 1.5f, 0), 3 });
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar");
            Audio.Voice.Play("z_0x9f9f.seg/audio/voice/vxzgui003.ogg");


            // Shows the drag guide at once; the hint callback set below shows it again each time
            // the hint widget fires.
            Finger();
            _audioHintManagerWidget.StartHint("z_0x9f9f.seg/audio/voice/vxzgui003.ogg", 0f);
            _audioHintManagerWidget.SetHintCallback(Finger,false);

        }

        public void OnDown()
        {
            App.Main.EffectManager.HideHolders("拉车回", _turtle.gameObject);
            App.Main.EffectManager.HideHolders("拉车回02", _turtle.gameObject);

            // Both flags reset only when a new pull may start, so a press during a pending pull
            // does not lose that pull's state.
            if (_turtle.isReadyToPull)
            {
                _isReadyToUp = false;
                _hasUp = false;
            }
            AppCore.Facade.SendNotification("guidecmds_hide_guide");


            _audioHintManagerWidget.StopHint(false);

        }

        public void OnDragRight()
        {
            if (_turtle.isReadyToPull)
            {
                App.Main.EffectManager.ShowHolders("拉滑板车", _turtle.gameObject);

                // A reused interaction replays the interaction character; otherwise this step
                // plays its own voice and sends the character feedback notification.
                if (AppCore.Facade.GetProxy<InteractionStepProxy>("InteractionStepProxy").CheckIsReuseInteraction(character))
                {
                    AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
                }
                else
                {
                    Audio.Voice.Play("z_0x9f9f.seg/audio/voice/vxzgui004.ogg");
                    AppCore.Facade.SendNotification("interactionstepcmds_interaction_character_feedback");
                }



                // Clearing the gate stops further drags from counting until UpAction reopens it
                // 0.25 seconds after the spring-back.
                _turtle.isReadyToPull = false;
                _pullCount++;

              

                AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");
                if (_pullCount < 2)
                {
                    _turtle.PlayPull(1);
                }
                else if (_pullCount < targetPullCount)
                {
                    _turtle.PlayPull(2);
                }
                else
                {
                    _turtle.PlayPull(3);
                }

                // The wait before a spring-back is allowed grows with the count: 0.6, 1.0 and 1.08
                // seconds for pulls 1 to 3, and any higher count falls back to 0.6.
                float d = 0.6f;
                switch (_pullCount)
                {
                    case 1:
                        d = 0.6f;
                        break;
                    case 2:
                        d = 1.0f;
                        break;
                    case 3:
                        d = 1.08f;
                        break;
                }

                // After d seconds, springs back now if the finger is already up, otherwise leaves
                // OnUp to do it.
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    
                    if(_hasUp)
                    {
                        UpAction();
                    }
                    else
                    {
                        _isReadyToUp = true;
                    }                    
                }, d);
            }
        }

        /// <summary>
        /// Chooses the spring-back level by the same count thresholds as the pull. At the final
        /// level it also unbinds the TV button, stops the hints and shows the return effects, and
        /// PlayPullUpBack(3) leads through the turtle's PullOut to OnPullOutBike.
        /// </summary>
        private void UpAction()
        {
            if (_pullCount < 2)
            {
                _turtle.PlayPullUpBack(1);
            }
            else if (_pullCount < targetPullCount)
            {
                _turtle.PlayPullUpBack(2);
            }
            else
            {
                
                if (_unBindTvButton != null)
                {
                    _unBindTvButton.Invoke();
                }
                _audioHintManagerWidget.StopHint(false);
                App.Main.EffectManager.ShowHolders("拉车回", _turtle.gameObject);
                App.Main.EffectManager.ShowHolders("拉车回02", _turtle.gameObject);                
                _turtle.PlayPullUpBack(3);
            }
            App.Main.EffectManager.HideHolders("拉滑板车", _turtle.gameObject);
          
            AppCore.Facade.SendNotification("interactionstepcmds_back_progress_bar");

            // The gate reopens even after the final pull.
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                _turtle.isReadyToPull = true;
            }, 0.25f);
        }

        public void OnUp()
        {
            // Every release restarts the hint timer, with null passed as the audio.
            _audioHintManagerWidget.StartHint(null, 0);

            if (_isReadyToUp)
            {
                UpAction();
                return;
            }

            _hasUp = true;
        }

        private void Finger()
        {
            // The guide runs from 1 to 2 units right of this widget, matching the rightward drag.
            Vector3 from = transform.position + new Vector3(1f, 0, 0);
            Vector3 to = transform.position + new Vector3(2f, 0, 0);
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", from, to);
        }

        private void OnPullOutBike()
        {
            _audioHintManagerWidget.StopHint(false);
            AppCore.UI.Close(UIs.FrmScreenDownCheck);
            AppCore.UI.Close(UIs.WndCompetitionBar);
            AppCore.Facade.SendNotification("interactionstepcmds_hide_progress_bar");



            // Both later actions are timed from the clip length t: the finish effect and turtle
            // hide at t seconds, and the finish callback at t + 1.
            var t = Audio.Voice.Play("z_0x9f9f.seg/audio/voice/vxzgui002.ogg").Length;
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
                _turtle.Hide();
            }, t);

            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                if (_finishCallback != null)
                {
                    _finishCallback.Invoke();
                }
            }, t + 1);
        }

        /// <summary>
        /// Closes the progress bar and both UIs opened by StartInteraction, whether or not
        /// OnPullOutBike already closed them.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            AppCore.Facade.SendNotification("interactionstepcmds_hide_progress_bar");
            AppCore.UI.Close(UIs.WndCompetitionBar);
            AppCore.UI.Close(UIs.FrmScreenDownCheck);
        }
    }
}
